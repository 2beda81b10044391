/*
 * Holds the alarm settings and counters for one trading account, with a backing field per property
 * and a setter that raises PropertyChanged under that property's name. ToSerialize writes all ten
 * fields as comma-separated key=value pairs. FromString, which the string constructor also runs,
 * reads them back by key, so both methods must use the same key names and formats. The QtyCount
 * and RefuseCount setters cap values at int.MaxValue, and this cap also applies to values that
 * arrive through AddCount and FromString.
 */
using System;

namespace Core.Setting.Alarm
{
    /// <summary>
    /// 警示 - 帳號警示設定與累計結構
    /// </summary>
    public class AccountAlarmInfo : AAlarmInfo
    {
        #region 屬性

        DateTime _lastTraceDate;
        /// <summary>
        /// 最後統計日期
        /// </summary>
        public override DateTime LastTraceDate
        {
            get { return _lastTraceDate; }
            set { _lastTraceDate = value; OnPropertyChanged("LastTraceDate"); }
        }
        bool _enable;
        /// <summary>
        /// 啟動警示
        /// </summary>
        public override bool Enable
        {
            get { return _enable; }
            set { _enable = value; OnPropertyChanged("Enable"); }
        }
        string _account = "";
        /// <summary>
        /// 交易帳號
        /// </summary>
        public string Account
        {
            get { return _account; }
            set { _account = value; OnPropertyChanged("Account"); }
        }
        uint _orderCount;
        /// <summary>
        /// 委託次數
        /// </summary>
        public override uint OrderCount
        {
            get { return _orderCount; }
            set { _orderCount = value; OnPropertyChanged("OrderCount"); }
        }
        uint _orderLimit;
        /// <summary>
        /// 委託次數上限
        /// </summary>
        public override uint OrderLimit
        {
            get { return _orderLimit; }
            set { _orderLimit = value; OnPropertyChanged("OrderLimit"); }
        }
        uint _qtyCount;
        /// <summary>
        /// 委託口數
        /// </summary>
        public override uint QtyCount
        {
            get { return _qtyCount; }
            set
            {
                // The cap is int.MaxValue even though the field is uint. When AddCount pins a sum
                // to uint.MaxValue, the stored value becomes 2147483647, and parsed text
                // "QtyCount=3000000000" ends up the same way. OrderCount has no such cap.
                if (value >= int.MaxValue)
                    _qtyCount = int.MaxValue;
                else
                    _qtyCount = value;

                OnPropertyChanged("QtyCount");
            }
        }
        uint _qtyLimit;
        /// <summary>
        /// 委託口數上限
        /// </summary>
        public override uint QtyLimit
        {
            get { return _qtyLimit; }
            set { _qtyLimit = value; OnPropertyChanged("QtyLimit"); }
        }
        uint _refuseCount;
        /// <summary>
        /// 回報次數
        /// </summary>
        public override uint RefuseCount
        {
            get { return _refuseCount; }
            set
            {
                // Uses the same int.MaxValue cap as QtyCount, so RefuseCount never holds more than
                // 2147483647.
                if (value >= int.MaxValue)
                    _refuseCount = int.MaxValue;
                else
                    _refuseCount = value;

                OnPropertyChanged("RefuseCount");
            }
        }
        uint _refuseLimit;
        /// <summary>
        /// 回報次數上限
        /// </summary>
        public override uint RefuseLimit
        {
            get { return _refuseLimit; }
            set { _refuseLimit = value; OnPropertyChanged("RefuseLimit"); }
        }
        bool _midnightClear;
        /// <summary>
        /// 跨日歸零
        /// </summary>
        public override bool MidnightClear
        {
            get { return _midnightClear; }
            set { _midnightClear = value; OnPropertyChanged("MidnightClear"); }
        }
        #endregion
        public AccountAlarmInfo()
            : base()
        {

        }
        public AccountAlarmInfo(string txt)
            : base()
        {
            // Parsing starts from the defaults (empty Account, zero counters, false flags), so any
            // key missing from txt keeps its default.
            FromString(txt);
        }
        public override string ToString()
        {
            return ToSerialize();
        }

        public override void FromString(string txt)
        {
            // txt must not be null, because Split is called on it directly. Text is split on every
            // ',' and every '=', so an Account value containing either character would not read
            // back as it was written.
            foreach (var ss in txt.Split(new char[] { ',' }))
            {
                string[] strs = ss.Split(new char[] { '=' });
                // Pieces without exactly one '=', such as an empty piece or "a=b=c", are skipped,
                // and unknown keys fall through the switch unused.
                if (strs.Length != 2)
                    continue;
                switch (strs[0])
                {
                    case "LastTraceDate":
                        DateTime lastTraceDate;
                        // Expects the yyyyMMdd form that ToSerialize writes. If the value fails to
                        // parse, LastTraceDate keeps its current value and the continue moves on
                        // to the next piece.
                        if (!DateTime.TryParseExact(strs[1], "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out lastTraceDate))
                            continue;
                        LastTraceDate = lastTraceDate;
                        break;
                    case "Enable":
                        // Only the exact text "True", which is how bool values are formatted,
                        // turns the flag on. "true", "1" or anything else sets it to false rather
                        // than leaving it unchanged.
                        Enable = strs[1] == "True" ? true : false;
                        break;
                    case "Account":
                        Account = strs[1];
                        break;
                    case "OrderCount":
                        uint orderCount;
                        // A negative or too-large number fails uint.TryParse, so the current value
                        // is kept and nothing is thrown.
                        if (!uint.TryParse(strs[1], out orderCount))
                            continue;
                        OrderCount = orderCount;
                        break;
                    case "OrderLimit":
                        uint orderLimit;
                        if (!uint.TryParse(strs[1], out orderLimit))
                            continue;
                        OrderLimit = orderLimit;
                        break;
                    case "QtyCount":
                        uint qtyCount;
                        if (!uint.TryParse(strs[1], out qtyCount))
                            continue;
                        QtyCount = qtyCount;
                        break;
                    case "QtyLimit":
                        uint qtyLimit;
                        if (!uint.TryParse(strs[1], out qtyLimit))
                            continue;
                        QtyLimit = qtyLimit;
                        break;
                    case "RefuseCount":
                        uint refuseCount;
                        if (!uint.TryParse(strs[1], out refuseCount))
                            continue;
                        RefuseCount = refuseCount;
                        break;
                    case "RefuseLimit":
                        uint refuseLimit;
                        if (!uint.TryParse(strs[1], out refuseLimit))
                            continue;
                        RefuseLimit = refuseLimit;
                        break;
                    case "MidnightClear":
                        MidnightClear = strs[1] == "True" ? true : false;
                        break;

                }
            }
        }

        public override string ToSerialize()
        {
            // FromString matches keys by name, so the order here does not matter to it. Only the
            // date part of LastTraceDate is written, so any time part is lost on a round trip. A
            // fresh record writes Enable=False and 0 for each number.
            return string.Format("{0}={1}", "LastTraceDate", LastTraceDate.ToString("yyyyMMdd")) + "," +
                    string.Format("{0}={1}", "Enable", Enable) + "," +
                    string.Format("{0}={1}", "Account", Account) + "," +
                    string.Format("{0}={1}", "OrderCount", OrderCount) + "," +
                    string.Format("{0}={1}", "OrderLimit", OrderLimit) + "," +
                    string.Format("{0}={1}", "QtyCount", QtyCount) + "," +
                    string.Format("{0}={1}", "QtyLimit", QtyLimit) + "," +
                    string.Format("{0}={1}", "RefuseCount", RefuseCount) + "," +
                    string.Format("{0}={1}", "RefuseLimit", RefuseLimit) + "," +
                    string.Format("{0}={1}", "MidnightClear", MidnightClear);
        }
    }
}
