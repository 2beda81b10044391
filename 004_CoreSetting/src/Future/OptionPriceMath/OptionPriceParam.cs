/*
 * Holds one named set of option pricing inputs, a risk-free rate plus separate buy and sell
 * volatilities, and converts it to and from comma-separated key=value text. ToSerialize writes the
 * format that FromString and the string constructor read back, and ToString returns that same
 * text.
 */
using System;

namespace Core.Setting.Future.OptionPriceMath
{
    public class OptionPriceParam : ISettingItemSerializable
    {
        public string ModeName;
        public double RiskFreeRate;
        public double BuyVolatility;
        public double SellVolatility;

        public OptionPriceParam()
        {
        }

        public OptionPriceParam(string txt)
        {
            this.FromString(txt);
        }

        public override string ToString()
        {
            return this.ToSerialize();
        }

        public void FromString(string txt)
        {


            // Keys must match exactly, including case. Unknown keys are skipped, as are pieces
            // with no '=' or more than one. Fields whose key is absent keep their current values.
            string[] strAry = txt.Split(',');
            foreach (string paramStr in strAry)
            {
                string[] sectionAry = paramStr.Split('=');
                if (2 == sectionAry.Length)
                {
                    switch (sectionAry[0])
                    {
                        case "ModeName":
                            ModeName = sectionAry[1];
                            break;
                        case "RiskFreeRate":
                            // If parsing fails, TryParse writes 0 into the field, so a bad number
                            // replaces any earlier value.
                            double.TryParse(sectionAry[1], out RiskFreeRate);
                            break;
                        case "BuyVolatility":
                            double.TryParse(sectionAry[1], out BuyVolatility);
                            break;
                        case "SellVolatility":
                            double.TryParse(sectionAry[1], out SellVolatility);
                            break;
                    }
                }
            }
        }
        public string ToSerialize()
        {
            return string.Format("ModeName={0},RiskFreeRate={1},BuyVolatility={2},SellVolatility={3}",
                                   ModeName,
                                   RiskFreeRate,
                                   BuyVolatility,
                                   SellVolatility);
        }
    }
}
