/*
 * Maps a key to an OptionPriceParam and stores the whole map as concatenated key[params] entries.
 * The part inside each pair of brackets uses OptionPriceParam's own text format.
 */
using System;
using System.Collections.Generic;

namespace Core.Setting.Future.OptionPriceMath
{
    public class OptionPriceParamList : Dictionary<string, OptionPriceParam>
    {
        public OptionPriceParamList()
        {
        }
        public OptionPriceParamList(string txt)
        {
            this.FromString(txt);
        }

        public override string ToString()
        {
            string txt = "";
            foreach (KeyValuePair<string, OptionPriceParam> item in this)
            {
                txt += string.Format("{0}[{1}]", item.Key, item.Value.ToString());
            }
            return txt;
        }

        public void FromString(string txt)
        {
            this.Clear();
            // Splitting on ']' leaves an empty piece at the end, which has no '[' and is skipped.
            // A key that appears twice in the text makes Add throw.
            string[] strAry = txt.Split(']');
            foreach (string symbolStr in strAry)
            {
                string[] symolAry = symbolStr.Split('[');
                if (2 == symolAry.Length)
                {
                    this.Add(symolAry[0], new OptionPriceParam(symolAry[1]));
                }
            }

        }
    }
}
