/*
 * Holds named strike price modes and saves them all as one text. Each entry ends in '|', and a ':'
 * separates its name from its price list. FromString rebuilds the whole set from that text and
 * replaces whatever was there before.
 */
using System;
using System.Collections.Generic;

namespace Core.Setting.Future.StrikePrice
{
    //型態 名稱:價格,價格|名稱:價格
    public class StrikePriceModeGroup : Dictionary<string, StrikePriceMode>, IMode, ISettingItemSerializable
    {
        public StrikePriceModeGroup()
        {
        }

        public StrikePriceModeGroup(string txt)
        {
            this.FromString(txt);
        }

        public void FromString(string txt)
        {
            this.Clear();
            string[] modeAry = txt.Split('|');
            foreach (string modeStr in modeAry)
            {
                // An entry needs exactly one ':'. The empty piece after the final '|' is skipped,
                // and a name that appears twice makes Add throw.
                string[] sectionAry = modeStr.Split(':');
                if (2 == sectionAry.Length)
                {
                    StrikePriceMode mode = new StrikePriceMode(sectionAry[1]);
                    this.Add(sectionAry[0], mode);
                }
            }
        }

        public string ToSerialize()
        {
            string txt = "";
            foreach (KeyValuePair<string, StrikePriceMode> kvp in this)
            {
                txt += string.Format("{0}:{1}|", kvp.Key, kvp.Value.ToString());
            }
            return txt;
        }

        public void Add(string modeName)
        {
            this.Add(modeName, new StrikePriceMode());
        }

        public void Delete(string modeName)
        {
            // Removing a name that is not present does nothing.
            this.Remove(modeName);
        }

        public override string ToString()
        {
            return this.ToSerialize();
        }
    }
}
