/*
 * Holds a schedule of connection jobs keyed by time of day as an int hhmm, so 08:30 is stored as
 * 830, and SortedList keeps the keys in order. JobString gives each Job value its display text by
 * index. The text form is "hh:mm=text" entries joined by ','.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Core.Setting.BrokerConnect
{
    public class BrokerConnectTimeJobs:SortedList<int,BrokerConnectTimeJobs.Job>
    {
        public enum Job
        {
            [EnumMember]Reconnect
        }
        public static string[] JobString = new string[]{"重新連線"};
        /// <summary>
        /// 建構BrokerConnectTimeJobs
        /// </summary>
        public BrokerConnectTimeJobs():base()
        {

        }

        public BrokerConnectTimeJobs(string txt)
            : base()
        {
            if (!string.IsNullOrEmpty(txt))
                FromString(txt);
        }

        public override string ToString()
        {
            List<int> deleteKeyList = new List<int>();
            string txt = "";
            foreach (var pair in this)
            {
               // Values with no Job name are left out of the text and removed after the loop,
               // because the list cannot change while it is being enumerated.
               int allJobs=Enum.GetNames(typeof(Job)).Count();
                if ((int)pair.Value >= allJobs)
                {
                    deleteKeyList.Add(pair.Key);
                    continue;                    
                }
                // Splits the key back into hour and minute: 830 prints as "08:30".
                txt += string.Format("{0:00}:{1:00}={2},", pair.Key / 100, pair.Key % 100, JobString[(int)pair.Value]);
            }

            foreach (int k in deleteKeyList)
            {
                Remove(k);
            }
            return txt.TrimEnd(new char[]{','});
        }

        public void FromString(string txt)
        {
            foreach (string jobString in txt.Split(new char[] { ',' }))
            {
                var strs = jobString.Split(new char[] { '=' });
                if (strs.Length == 2 && JobString.Contains(strs[1].Trim()))
                {
                    int t = -1;
                    // "08:30" becomes "0830" and then 830. No hour or minute range check is made
                    // here, and a time already present makes SortedList.Add throw.
                    if (int.TryParse(strs[0].Replace(":", ""), out t))
                        Add(t, StringToJob(strs[1]));
                }
            }
        }

        private Job StringToJob(string job)
        {
            for (int i = 0; i < JobString.Length; i++)
                if (JobString[i] == job)
                    return (Job)i;
            // Any text that matches no JobString entry becomes Reconnect.
            return Job.Reconnect;
        }

        public bool Add(string key, string value)
        {
            if (key.Split(new char[] { ':' }).Length != 2)
                return false;
            string hs = key.Split(new char[] { ':' })[0];
            string ms = key.Split(new char[] { ':' })[1];
            int h = -1,m=-1;
            // A failed parse sets the out value to 0, so "ab:30" passes the range check and is
            // only rejected later, when "ab30" fails the combined parse.
            int.TryParse(hs, out h);
            int.TryParse(ms, out m);

            if(h<0||h>23||m<0||m>59)
                return false;  

            int k = -1;
            if (int.TryParse(hs + ms, out k))
            {
                // The key is rebuilt from h and m, so "12:5" gives 1205. An existing key makes Add
                // throw, and the value text is not checked.
                k = h * 100 + m;
                Job v = StringToJob(value);
                Add(k, v);
                return true;
            }
            else
                return false;
        }

    }
}
