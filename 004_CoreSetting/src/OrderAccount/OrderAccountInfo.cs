/*
 * Describes one order account by branch, account and sub number, with its market and an order
 * quantity multiple, and converts it to and from a comma-separated key=value line. The three
 * numbers joined by '-' form Key, which groups use as the dictionary key and which is passed to
 * AccRec.FetchAccRec on each read of AccRec.
 */
using System.Linq;
using Core.BaseBroker;

namespace Core.Setting.OrderAccount
{
    public class OrderAccountInfo
    {
        public string BranchNo;
        public string AccNo;
        public string SubNo;
        public AccRec AccRec => AccRec.FetchAccRec(Key);

        public MarketType Market;
        public double MultipleQty = 1;
        public BaseBroker.BaseBroker Broker;

        public OrderAccountInfo()
        {
            
        }
        
        public OrderAccountInfo(string txt)
        {
            FromString(txt);
        }



        public string Key
        {
            get => $"{BranchNo}-{AccNo}-{SubNo}";

            set
            {
                // Accepts only text with exactly two '-'; anything else leaves all three parts
                // unchanged, so a part that itself contains '-' does not round-trip.
                string[] key = value.Split('-');
                if(key.Count() == 3)
                {
                    BranchNo = key[0];
                    AccNo = key[1];
                    SubNo = key[2];
                }
            }
        }

        public override string ToString()
        {
            // Market is written as its enum number, and MultipleQty in the current culture's
            // number format, which is also the format double.TryParse reads back.
            return $"Account={Key},Market={(int)Market},OrderMultiple={MultipleQty}";
        }
        
        public void FromString(string txt)
        {
            foreach (string kv in txt.Split(','))
            {
                string[] kvp = kv.Split('=');
                if (kvp.Length == 2)
                {
                    switch (kvp[0])
                    {
                        case "Account":
                            Key = kvp[1];
                            break;
                        case "Market":
                            if (!int.TryParse(kvp[1], out var v))
                                continue;
                            Market = (MarketType)v;
                            break;
                        case "OrderMultiple":
                            // A failed parse sets MultipleQty to 0, not back to 1, because
                            // TryParse writes its out value even on failure.
                            double.TryParse(kvp[1], out MultipleQty);
                            break;
                    }
                }
            }
        }
    }
}
