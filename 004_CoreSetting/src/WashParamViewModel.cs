using Core.BaseBroker;

namespace Core.Setting
{
    /// <summary>
    /// washorder 數據模型
    /// </summary>
    public class WashParamViewModel
    {
        /// <summary>
        /// -1 is the starting value until another number is assigned.
        /// </summary>
        public int OrderID { get; set; } = -1;
        /// <summary>
        /// 商品名稱
        /// </summary>
        public string Symbol { get; set; } = "";
        /// <summary>
        /// 委託種類 (IOC FOK ROD)
        /// </summary>
        public Core.BaseBroker.OrderPType pType { get; set; } = Core.BaseBroker.OrderPType.Limit;
        /// <summary>
        /// 委託數量
        /// </summary>
        public int Qty { get; set; }
        /// <summary>
        /// 委託價格
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// 洗價方向
        /// </summary>
        public EWashDirection WashDirection { get; set; } = EWashDirection.Unknow;
        /// <summary>
        /// 顯示用洗價方向
        /// </summary>
        public string WashPriceDisplay
        {
            get
            {
                // Price uses the current culture's default format, so the decimal separator can
                // differ between machines.
                if (this.WashDirection == EWashDirection.Up) return "市價高於:" + Price.ToString();
                if (this.WashDirection == EWashDirection.Down) return "市價低於:" + Price.ToString();
                // Any direction other than Up or Down, including Unknow, gives null instead of an
                // empty string.
                return null;
            }
        }

        /// <summary>
        /// 洗價範圍
        /// </summary>
        public double WashRange { get; set; }
        /// <summary>
        /// 委託方向 (買 賣)
        /// </summary>
        public Core.BaseBroker.BuySell buySell { get; set; }

    }
} 
