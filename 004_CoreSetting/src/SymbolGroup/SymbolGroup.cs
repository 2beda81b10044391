/*
 * Text serialization for per-mode symbol groups. SymbolGroupList maps a mode name to a SymbolGroup
 * and writes the pairs back to back as name[group]. Each SymbolGroup holds buy and sell-short
 * lists of SymbolSetting, written as b:…| and s:…| entries. Parsing splits on the same delimiters
 * and skips pieces that do not fit the shape.
 */
using System;
using System.Collections.Generic;

namespace Core.Setting.SymbolGroup
{
    public class SymbolGroup : ISettingItemSerializable
    {
        protected string setting;
        public string Setting
        {
            get { return setting; }
        }
        public List<SymbolSetting> BuySymbolGroup = new List<SymbolSetting>();
        public List<SymbolSetting> SellShortSymbolGroup = new List<SymbolSetting>();

        public SymbolGroup() { }
        public SymbolGroup(string txt)
        {
            FromString(txt);
        }

        public void Clear()
        {
            BuySymbolGroup.Clear();
            SellShortSymbolGroup.Clear();
        }
        public override string ToString()
        {
            return this.ToSerialize();
        }
        public void FromString(string txt)
        {
            // Splitting on '|' leaves an empty piece after the last entry; it fails the two-part
            // check and is ignored, as are prefixes other than b and s, and any entry text
            // containing ':'. FromString appends to the lists, so call Clear first to replace
            // their contents.
            string[] groupSetting = txt.Split('|');
            foreach (string set in groupSetting)
            {
                string[] settings = set.Split(':');
                if (settings.Length == 2)
                {
                    if (settings[0] == "b")
                    {
                        SymbolSetting symbolSetting = new SymbolSetting();
                        symbolSetting.FromString(settings[1]);
                        BuySymbolGroup.Add(symbolSetting);
                    }
                    else if (settings[0] == "s")
                    {
                        SymbolSetting symbolSetting = new SymbolSetting();
                        symbolSetting.FromString(settings[1]);
                        SellShortSymbolGroup.Add(symbolSetting);
                    }
                }
            }
        }

        /// <summary>
        /// Buy entries are always written before sell-short ones, each ending in '|'. For example,
        /// one of each gives "b:X|s:Y|", and empty lists give "".
        /// </summary>
        public string ToSerialize()
        {
            string strGroupSettings = "";
            foreach (SymbolSetting setting in BuySymbolGroup)
            {
                strGroupSettings += string.Format("b:{0}|", setting.ToString());
            }
            foreach (SymbolSetting setting in SellShortSymbolGroup)
            {
                strGroupSettings += string.Format("s:{0}|", setting.ToString());
            }
            return strGroupSettings;
        }
    }


    public class SymbolGroupList : Dictionary<string, SymbolGroup>, IMode, ISettingItemSerializable
    {
        public SymbolGroupList() : base() { }

        public void FromString(string txt)
        {
            // Example: "A[b:X|]B[]" splits on ']' into "A[b:X|", "B[" and "". Each piece then
            // splits on '[' into a name and group text, so B gets an empty group and the trailing
            // "" is skipped. A repeated mode name makes Dictionary.Add throw.
            string[] modes = txt.Split(']');
            foreach (string mode in modes)
            {
                string[] modeSet = mode.Split('[');
                if (modeSet.Length == 2)
                {
                    SymbolGroup symbolsSetting = new SymbolGroup(modeSet[1]);
                    this.Add(modeSet[0], symbolsSetting);
                }
            }
        }
        public string ToSerialize()
        {
            string strModes = "";
            foreach (KeyValuePair<string, SymbolGroup> mod in this)
            {
                strModes += string.Format("{0}[{1}]", mod.Key, mod.Value.ToString());
            }
            return strModes;
        }
        /// <summary>
        /// Adds an empty group under the name; this throws if the name already exists.
        /// </summary>
        public void Add(string modeName)
        {
            this.Add(modeName, new SymbolGroup());
        }
        public void Delete(string modeName)
        {
            // Dictionary.Remove returns false for an unknown name instead of throwing.
            this.Remove(modeName);
        }

        public override string ToString()
        {
            return ToSerialize();
        }
    }
}
