/*
 * Keeps a list of SwitchInventory items and stores them as one text, with items separated by '|'
 * and each written in SwitchInventory's own format.
 */
using System;
using System.Collections.Generic;

namespace Core.Setting.Future.SwitchInventory
{
    public class SwitchInventoryGroup : List<SwitchInventory>, ISettingItemSerializable
    {
        public SwitchInventoryGroup()
        {
        }

        public SwitchInventoryGroup(string txt)
        {
            this.FromString(txt);
        }

        public override string ToString()
        {
            return this.ToSerialize();
        }

       
        public void FromString(string txt)
        {
            this.Clear();
            string[] strAry = txt.Split('|');
            foreach (string symbolStr in strAry)
            {
                // Empty pieces, such as those from an empty text or doubled separators, are
                // skipped rather than added as blank items.
                if (symbolStr != "")
                {
                    this.Add(new SwitchInventory(symbolStr));
                }
            }
        }

        public string ToSerialize()
        {
            string txt = "";
            foreach (SwitchInventory binder in this)
            {
                txt += string.Format("{0}|", binder.ToString());
            }
            // TrimEnd drops the separator after the last item. An empty list yields an empty
            // string.
            txt = txt.TrimEnd('|');
            return txt;
        }
    }
}
