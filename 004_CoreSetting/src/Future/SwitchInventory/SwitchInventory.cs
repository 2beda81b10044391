/*
 * Describes one inventory switch setting: an account, symbol, month mode and switch time, plus a
 * switch mode and a market. It reads and writes this as comma-separated key=value pairs, storing
 * the two enums as their integer values. ToString returns the text that FromString parses, so the
 * string constructor can rebuild an item from it.
 */
using System;

namespace Core.Setting.Future.SwitchInventory
{
    public class SwitchInventory : ISettingItemSerializable
    {
        public SiSwitchMode SwitchMode;
        public SiMarket Market;
        public string Account = "";
        public string Symbol = "";
        public string MonthMode = "";
        public string SwitchTime = "";

        public SwitchInventory()
        {
        }

        public SwitchInventory(string txt)
        {
            this.FromString(txt);
        }

        public override string ToString()
        {
            return this.ToSerialize();
        }

        public void FromString(string txt)
        {
            // Keys may come in any order but must match exactly. Unknown keys and pieces without a
            // single '=' are ignored, and fields that are not named keep their current values.
            string[] strAry = txt.Split(',');
            foreach (string paramStr in strAry)
            {
                string[] sectionAry = paramStr.Split('=');
                if (2 == sectionAry.Length)
                {
                    switch (sectionAry[0])
                    {
                        case "Account":
                            Account = sectionAry[1];
                            break;
                        case "Symbol":
                            Symbol = sectionAry[1];
                            break;
                        case "MonthMode":
                            MonthMode = sectionAry[1];
                            break;
                        case "SwitchMode":
                            int tmpInt = 0;
                            // A value that is not an integer leaves SwitchMode unchanged. Any
                            // integer is cast to the enum as it is, so "2" gives (SiSwitchMode)2.
                            if (int.TryParse(sectionAry[1], out tmpInt))
                            {
                                SwitchMode = (SiSwitchMode)tmpInt;
                            }
                            break;
                        case "Market":
                            int tmpInt1 = 0;
                            if (int.TryParse(sectionAry[1], out tmpInt1))
                            {
                                Market = (SiMarket)tmpInt1;
                            }
                            break;
                        case "SwitchTime":
                            SwitchTime = sectionAry[1];
                            break;
                    }
                }
            }
        }

        public string ToSerialize()
        {
            // Example: Account A1, Symbol TX, SwitchMode 1 and Market 0, with the other strings
            // empty, give "Account=A1,Symbol=TX,MonthMode=,SwitchMode=1,Market=0,SwitchTime=".
            return string.Format("Account={0},Symbol={1},MonthMode={2},SwitchMode={3},Market={4},SwitchTime={5}",
                                    Account,
                                    Symbol,
                                    MonthMode,
                                    (int)SwitchMode,
                                    (int)Market,
                                    SwitchTime);
        }
    }
}
