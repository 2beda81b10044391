/*
 * Maps month-mode names to SwitchMonthGroup schedules and resolves roll-over lookups for one mode,
 * returning null when the mode is unknown. It serializes as repeated "name[group]" blocks, and
 * SwitchSymbol uses the schedule following a delivery month to build the rolled symbol code.
 */
using System.Collections.Generic;

namespace Core.Setting.Future.SwitchMonth
{
    
    public class SwitchMonthGroupList : Dictionary<string, SwitchMonthGroup>, ISettingItemSerializable
    {
        public SwitchMonthGroupList()
        {
            
        }
        
        public SwitchMonthGroupList(string txt)
        {
            FromString(txt);
        }

        public SwitchMonth FindSymbolSwitchMonth(string mode, int yyyyMM)
        {
            SwitchMonthGroup group = null;
            if (TryGetValue(mode, out group))
            {
                return group.FindSymbolSwitchMonth(yyyyMM);
            }

            return null;
             
        }

        public SwitchMonth FindNowSwitchMonth(string mode)
        {
            SwitchMonthGroup group = null;
            if (TryGetValue(mode, out group))
            {
                return group.FindNowSwitchMonth();
            }

            return null;
        }

        public string SwitchSymbol(string symbol, int oldYm, string mode)
        {
            string sn = "";
            var sm = FindSymbolSwitchMonth(mode,oldYm);
            if (sm != null)
            {
                // NewMonth "yyyy/MM" becomes six digits, and the two-digit year plus month is
                // appended after a dot, giving "symbol.yyMM"; any other length, or no following
                // entry, yields an empty string.
                string ym = sm.NewMonth.Replace("/", "");
                if (ym.Length == 6)
                {
                    sn = $"{symbol}.{ym.Substring(2)}";
                }
            }

            return sn;
        }

        
        public override string ToString()
        {
            return ToSerialize();
        }

        [System.Obsolete("SwitchMonthGroup應採用 Setting 中的方法")]
        public void FromString(string txt)
        {
            // Clears first, so a reload replaces every mode. Splitting on ']' leaves an empty last
            // piece, which fails the two-part test and is skipped; a repeated mode name makes
            // Dictionary.Add throw.
            Clear();
            
            foreach (string part in txt.Split(']'))
            {
                string[] kvp = part.Split('[');
                if (kvp.Length == 2)
                {
                    Add(kvp[0], new SwitchMonthGroup(kvp[1]));
                }

            }
        }
        
        public string ToSerialize()
        {
            string model = "";
            foreach (var kvp in this)
            {
                model += $"{kvp.Key}[{kvp.Value.ToString()}]";
            }
            return model;
        }
    }
}
