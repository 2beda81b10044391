/*
 * Keeps an ordered chain of SwitchMonth entries for one month mode together with a daily switch
 * time, and answers which entry applies now or which entry follows a given delivery month. The
 * text form is an optional "HH:mm" prefix, a '-', then '|'-terminated SwitchMonth lines; without
 * the prefix FromString uses "13:26". FindNowSwitchMonth walks backward from the last entry, while
 * FindSymbolSwitchMonth walks forward from the first.
 */
using System;
using System.Collections.Generic;

namespace Core.Setting.Future.SwitchMonth
{
    public class SwitchMonthGroup : LinkedList<SwitchMonth>
    {
        public string SwitchTime {
            get; internal set;
        }

        public SwitchMonthGroup()
        {
            
        }
        
        public SwitchMonthGroup(string txt)
        {
            FromString(txt);
        }

        public void Add(SwitchMonth value)
        {
            AddLast(value);
        }

        public SwitchMonth FindNowSwitchMonth()
        {
            DateTime _now = DateTime.Now;

            // Date and time become plain integers for numeric comparison: year*10000+month*100+day
            // for the date, and hour*100+minute for the time, so 14:05 gives 1405.
            int _d = _now.Year * 10000 + _now.Month * 100 + _now.Day,
                _t = _now.Hour * 100 + _now.Minute;
            // SwitchTime "13:26" becomes 1326 once the colon is removed; text that is not a number
            // falls back to the same 1326.
            if(!int.TryParse(SwitchTime.Replace(":",""), out var _switchTime))
            {
                _switchTime = 1326;
            }

            // The test below is strictly "less than", so before the switch time only entries dated
            // before today qualify; once the switch time has passed, raising the cutoff by one
            // lets entries dated today qualify too.
            if (_t >= _switchTime) //已過今天換月時間 , 往下一天看
            {
                _d += 1;
            }
            
            
            for (var node = this.Last     ; node != null; node = node.Previous)
            {
                var sm = node.Value;
                // Uses NewStartDate when set, otherwise RollOverDate, with slashes removed so
                // "yyyy/MM/dd" text compares as a yyyyMMdd number; Convert.ToInt32 throws on any
                // other text.
                int dnow = Convert.ToInt32((
                    string.IsNullOrEmpty(sm.NewStartDate) ? sm.RollOverDate : sm.NewStartDate)
                    .Replace("/", ""));

                if (dnow<_d)
                {
                    return sm;
                }
            }

            return null;
        }

        public SwitchMonth FindSymbolSwitchMonth(int yyyyMM)
        {
       
            // yyyyMM is split by integer division and formatted as "yyyy/MM", with the month
            // padded, so month 7 gives "07", to match NewMonth text.
            int year = yyyyMM / 100, month = yyyyMM % 100;
            string _ym = $"{year:0000}/{month:00}";

            for (var node = this.First; node != null; node = node.Next)
            {
                if (node.Value.NewMonth == _ym)
                {
                    // Returns the entry after the one whose NewMonth equals the given month, that
                    // is the schedule for rolling out of it; when the matching entry is the last
                    // one the result is null.
                    return node.Next?.Value;
                }
            }

            return null;
             
            
        }
        
        public override string ToString()
        {
            string group = "";
            
            group += $"{SwitchTime}";
            group += $"-";
            foreach (var sm in this)
            {
                group += $"{sm.ToString()}|";
            }

            group.TrimEnd('|');
            
            return group;
        }

        public void FromString(string txt)
        {
            string[] arr = txt.Split('-');

            string info;
            // With more than one '-' in the text, the method returns without touching SwitchTime
            // or the entries.
            if (arr.Length == 1)
            {
                SwitchTime = "13:26";
                info = arr[0];
            }
            else if (arr.Length == 2)
            {
                SwitchTime = arr[0];
                info = arr[1];
            }
            else
            {
                return;
            }
            
            foreach (string g in info.Split('|'))
            {
                // The trailing '|' written by ToString leaves an empty last piece, which is
                // skipped here.
                if (g != "")
                {
                    Add(new SwitchMonth(g));
                }
            }
            

            


            
        }
    }
}
