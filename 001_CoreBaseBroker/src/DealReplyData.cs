/*
 * Carries one fill report whose fields are set only through two factories. One takes this fill's
 * own quantity. The other takes a running filled total and derives this fill's quantity as the
 * difference from the previous total. Both store the amount as price times quantity, which
 * Order.AddDeal adds into its totals.
 */
namespace Core.BaseBroker
{
    /// <summary>
    /// 代表成交回報資料
    /// </summary>
    public struct DealReplyData
    {
        /// <summary>
        /// 成交時間
        /// </summary>
        public string Time { get; private set; }
        /// <summary>
        /// 本次成交金額
        /// </summary>
        public double ThisAmount { get; private set; }
        /// <summary>
        /// 本次成交量
        /// </summary>
        public int ThisQty { get; private set; }
        /// <summary>
        /// 代表成交價
        /// </summary>
        public double ThisDealPrice { get; private set; }

        /// <summary>
        /// 成交均價
        /// </summary>
        public double ThisAvgPrice
        {
            get
            {
                // Zero quantity returns 0 instead of dividing. For example, amount 201 over
                // quantity 2 gives 100.5.
                if(ThisQty != 0)
                {
                    return ThisAmount / ThisQty;
                }
                return 0;
            }
        }
        
        /// <summary>
        /// 輸出成交回報資料的相關字串。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("Time={0}, Price={1}, ThisQty={2}", Time, ThisDealPrice, ThisQty);
        }

        /// <summary>
        /// 適用於單一成交回報：成交時間、本次成交價、本次成交數量
        /// </summary>
        public static DealReplyData BuildDealbySingle(string dealTime, double thisDealPrice, int thisQty)
        {
            // The amount is computed rather than passed in. For example, price 100.5 and quantity
            // 2 give amount 201.
            return new DealReplyData()
            {
                Time = dealTime,
                ThisDealPrice = thisDealPrice,
                ThisAmount = thisQty * thisDealPrice,
                ThisQty = thisQty
            };
        }

        /// <summary>
        /// 適用於彙總成交回報：本次成交數量 = 新成交總量 - 上次成交總量
        /// </summary>
        public static DealReplyData BuildDealbySummary(string dealTime, double thisDealPrice, int newFilledQty, int orderFilledQty)
        {
            // For example, a new total of 5 and a previous total of 3 give this quantity 2.
            // Nothing checks the sign, so a smaller new total yields a negative quantity and
            // amount.
            int thisDealQty = newFilledQty - orderFilledQty; //兩者比較相對差異==本次成交數量

            return new DealReplyData()
            {
                Time = dealTime,
                ThisDealPrice = thisDealPrice,
                ThisAmount = thisDealPrice * thisDealQty,
                ThisQty = thisDealQty
            };
        }
    }
}
