/*
 * Times the stages of one pass with a single Stopwatch. SetStart begins a measurement and SetEnd
 * closes it under a name, so the calls must alternate and stages cannot overlap. Per-name
 * milliseconds build up in CostTimes. CompeleteRound adds their current sum into TotalCostTime and
 * counts the round, and SpeedDetial renders everything as text.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Core.BaseBroker
{
    /// <summary>
    /// 用來測每一筆交易過程各階段所花費的時間（毫秒）。
    /// </summary>
    public class EfficientTester
    {
        public Dictionary<string, double> CostTimes = new Dictionary<string, double>();
        Stopwatch watch = new Stopwatch();
        /// <summary>
        /// Counts completed measurements; Reset does not zero it.
        /// </summary>
        public int setCount = 0;
        /// <summary>
        /// Set by SetStart and cleared by SetEnd, so a SetEnd without a preceding SetStart records
        /// nothing.
        /// </summary>
        bool hasSet = false;
        public int Round { get; set; }
        public double TotalCostTime { get; set; }

        public void Reset()
        {
            CostTimes.Clear();
            TotalCostTime = 0;
            Round = 0;
        }

        /// <summary>
        /// CostTimes is not cleared here, so each call adds the running totals again. With {A:2,
        /// B:3}, two calls leave TotalCostTime at 10.
        /// </summary>
        public void CompeleteRound()
        {
            Round++;
            foreach (KeyValuePair<string, double> kv in CostTimes)
            {
                TotalCostTime += kv.Value;
            }
        }

        public void SetStart()
        {
            // Resetting before Start makes the next elapsed time begin at zero instead of
            // continuing the previous measurement.
            watch.Reset();
            watch.Start();
            hasSet = true;
        }

        public void SetEnd(string recordName, bool append = true)
        {
            if (hasSet)
            {
                watch.Stop();
                if (CostTimes.ContainsKey(recordName))
                {
                    // With append, a repeated name adds to its stored time; otherwise the old
                    // value is dropped and replaced by this measurement.
                    if (append)
                    {
                        CostTimes[recordName] += watch.Elapsed.TotalMilliseconds;
                    }
                    else
                    {
                        CostTimes.Remove(recordName);
                        CostTimes.Add(recordName, watch.Elapsed.TotalMilliseconds);
                    }
                }
                else
                {
                    CostTimes.Add(recordName, watch.Elapsed.TotalMilliseconds);
                }

                hasSet = false;
                setCount++;

            }
        }

        public string SpeedDetial()
        {
            var txt = "";
            txt = string.Format("效能測試狀態:\nTotalCostTime={0}\nRound={1}\n", TotalCostTime, Round);
            foreach (var kv in CostTimes)
            {
                txt += string.Format("{0}:{1}\n", kv.Key, kv.Value);
            }
            return txt;
        }
    }

}
