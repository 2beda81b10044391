using System.Collections.Generic;

namespace Core.Setting.PriceMultiple
{
    /// <summary>
    /// Price multiple by symbol, written as "symbol=multiple|symbol2=multiple2|" (registry value
    /// PriceMultiple).
    /// </summary>
    public class PriceMultipleGroup : Dictionary<string, double>, ISettingItemSerializable
    {
        public PriceMultipleGroup() : base() { }

        /// <summary>
        /// Clear runs first; pieces without exactly one '=' or with an unparsable multiple are
        /// skipped.
        /// </summary>
        public void FromString(string txt)
        {
            Clear();
            foreach (string item in txt.Split('|'))
            {
                string[] kv = item.Split('=');
                if (kv.Length == 2 && double.TryParse(kv[1], out double multiple))
                {
                    this[kv[0]] = multiple;
                }
            }
        }

        public string ToSerialize()
        {
            string txt = "";
            foreach (KeyValuePair<string, double> kv in this)
            {
                txt += $"{kv.Key}={kv.Value}|";
            }
            return txt;
        }

        public override string ToString()
        {
            return ToSerialize();
        }
    }
}
