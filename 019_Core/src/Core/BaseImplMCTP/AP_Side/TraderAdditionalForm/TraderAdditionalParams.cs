using Core.BaseImplMCTP.Tools;

namespace Core.BaseImplMCTP.AP_Side.TraderAdditionalForm
{
    /// <summary>
    /// 一個參數值, 以 PersistentString 保存
    /// </summary>
    public class TraderAdditionalParam : IMod
    {
        public string PersistentString { get; set; } = "";
    }

    /// <summary>
    /// 每張圖表的下單參數 (帳號與交易模組), 由 MC 經 IMods 保存.
    /// </summary>
    public class TraderAdditionalParams : ModsBase<TraderAdditionalParam>
    {
        public TraderAdditionalParams()
        {
        }

        public TraderAdditionalParams(TraderAdditionalParams src)
            : base(src)
        {
        }

        public override object Clone()
        {
            return new TraderAdditionalParams(this);
        }

        /// <summary>
        /// 下單帳號 (PELRATOR 的帳號 AccKey)
        /// </summary>
        public string Account
        {
            get { return Get(nameof(Account))?.PersistentString ?? ""; }
            set { Fetch(nameof(Account)).PersistentString = value; }
        }

        /// <summary>
        /// 交易模組 (PELRATOR 下單的 orderGroupName)
        /// </summary>
        public string OrderModule
        {
            get { return Get(nameof(OrderModule))?.PersistentString ?? ""; }
            set { Fetch(nameof(OrderModule)).PersistentString = value; }
        }
    }
}
