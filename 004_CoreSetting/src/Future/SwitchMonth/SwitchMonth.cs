/*
 * Holds one roll-over schedule entry for a futures delivery month as three date strings, and
 * converts it to and from a comma-separated key=value line that SwitchMonthGroup splits out of its
 * own text.
 */
using System;

namespace Core.Setting.Future.SwitchMonth
{
    public class SwitchMonth
    {

        public string NewStartDate;
        public static readonly string NULLVIEW = "舊約強迫轉倉後";

        public string NewStartDate_View
        {
            // An empty NewStartDate is shown as the NULLVIEW text, and writing NULLVIEW back
            // stores an empty string, so the view round-trips; a null NewStartDate is not equal to
            // "" and is returned as null.
            get => NewStartDate == "" ? NULLVIEW : NewStartDate;
            set => this.NewStartDate = value == NULLVIEW ? "" : value;
        }

        public string RollOverDate;
        public string NewMonth;


        public SwitchMonth()
        {

        }

        public SwitchMonth(string txt)
        {
            FromString(txt);
        }

        public override string ToString()
        {
            return $"NewStartDate={NewStartDate},RollOverDate={RollOverDate},NewMonth={NewMonth}";
        }

        public void FromString(string txt)
        {
            foreach (string kv in txt.Split(','))
            {
                string[] kvp = kv.Split('=');
                // Pieces without exactly one '=' and unknown keys are ignored, so fields missing
                // from the text keep their previous values.
                if (kvp.Length == 2)
                {
                    switch (kvp[0])
                    {
                        case "NewStartDate":
                            NewStartDate = kvp[1];
                            break;
                        case "RollOverDate":
                            RollOverDate = kvp[1];
                            break;
                        case "NewMonth":
                            NewMonth = kvp[1];
                            break;
                    }
                }
            }
        }
    }
}
