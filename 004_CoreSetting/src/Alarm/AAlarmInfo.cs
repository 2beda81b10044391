/*
 * Keeps running alarm counters for orders, quantity and refusals, checks them against optional
 * limits, and leaves storage, dates and serialization to subclasses. Callers add to the counters
 * with AddCount, reset them with Clear and poll IsOverLimit. Every counter write goes through the
 * abstract setters, so each subclass decides how values are stored, clamped and announced.
 * ToString returns the subclass's ToSerialize text, and the two OnPropertyChanged helpers let
 * subclasses raise PropertyChanged.
 */
using ExtLib.PropertyChanged;
using System;
using System.ComponentModel;

namespace Core.Setting.Alarm
{
    /// <summary>
    /// 警示 - 間諜類別的抽象基底類別
    /// </summary>
    public abstract class AAlarmInfo : ISettingItemSerializable,INotifyPropertyChanged
    {
        #region 屬性
        #region abstract
        /// <summary>
        /// 最後統計日期
        /// </summary>
        public abstract DateTime LastTraceDate { get; set; }
        /// <summary>
        /// 啟動警示
        /// </summary>
        public abstract bool Enable { get; set; }
        /// <summary>
        /// 委託次數
        /// </summary>
        public abstract uint OrderCount { get; set; }
        /// <summary>
        /// 委託次數上限
        /// </summary>
        public abstract uint OrderLimit { get; set; }
        /// <summary>
        /// 委託口數
        /// </summary>
        public abstract uint QtyCount { get; set; }
        /// <summary>
        /// 委託口數上限
        /// </summary>
        public abstract uint QtyLimit { get; set; }
        /// <summary>
        /// 回報次數
        /// </summary>
        public abstract uint RefuseCount { get; set; }
        /// <summary>
        /// 回報次數上限
        /// </summary>
        public abstract uint RefuseLimit { get; set; }
        /// <summary>
        /// 跨日歸零
        /// </summary>
        public abstract bool MidnightClear { get; set; }
        #endregion
        /// <summary>
        /// 是否超過上限
        /// </summary>
        public bool IsOverLimit
        {
            // A limit of 0 means that counter is not checked, and a count equal to its limit is
            // not over it. For example, OrderLimit 10 with OrderCount 10 gives false and
            // OrderCount 11 gives true; with OrderLimit 0, any OrderCount passes.
            get
            {
                if (OrderLimit == 0 || OrderCount <= OrderLimit)
                    if (QtyLimit == 0 || QtyCount <= QtyLimit)
                        if (RefuseLimit == 0 || RefuseCount <= RefuseLimit)
                            return false;

                return true;
            }
        }
        #endregion
        #region 方法
        #region abstract
        public abstract void FromString(string str);
        public abstract string ToSerialize();
        #endregion
        /// <summary>
        /// 新增或沖銷口數
        /// </summary>
        public void AddCount(int order, int qty, int refuse)
        {
            // Taking absolute values means every call only adds: AddCount(-2, 5, 0) raises
            // OrderCount by 2 rather than lowering it.
            order = Math.Abs(order);
            qty = Math.Abs(qty);
            refuse = Math.Abs(refuse);
            long l;
            // A uint counter plus an int is evaluated as a long, so the sum can go past
            // uint.MaxValue without wrapping. Such a sum is pinned to uint.MaxValue, and the
            // subclass setter may clamp it further.
            l = OrderCount + order;

            if (l > uint.MaxValue || l < 0)
                OrderCount = uint.MaxValue;
            else
                OrderCount = (uint)l;

            l = QtyCount + qty;
            if (l > uint.MaxValue || l < 0)
                QtyCount = uint.MaxValue;
            else
                QtyCount = (uint)l;

            l = RefuseCount + refuse ;

            if (l > uint.MaxValue || l < 0)
                RefuseCount = uint.MaxValue;
            else
                RefuseCount = (uint)l;
        }
        /// <summary>
        /// 所有累計值：委託單數、口數、回報單數歸零
        /// </summary>
        public void Clear()
        {
            // Only the running totals are reset; the limits, Enable, MidnightClear and
            // LastTraceDate keep their values.
            OrderCount = 0;
            QtyCount = 0;
            RefuseCount = 0;
        }
        #endregion

        #region INotifyPropertyChanged成員 和 屬性完善

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName = "")
        {
            if (PropertyChanged!=null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }        
        }

        /// <summary>
        /// Does the same as OnPropertyChanged, but raises the event through the InvokeExt extension
        /// instead of calling the delegate directly.
        /// </summary>
        protected void OnPropertyChangedExt(string propertyName = "")
        {
            if (PropertyChanged!=null)
            {
                PropertyChanged.InvokeExt(this, new PropertyChangedEventArgs(propertyName));
            }  
        }

        public override string ToString()
        {
            return ToSerialize();
        }

        #endregion
    }
}
