/*
 * Holds one order's identity together with its accumulated fills. From these it derives the
 * absolute fill size, the average fill price and a key built from account and symbol.
 */
using ATPluginInterface;
using System;
using System.Windows.Forms;

namespace Core.BaseImplMCTP
{
    internal class TempOrder
    {
        public string Symbol;       //某一品种(主引用)，用于排序
        public MTPA_MCSymbolInfo2 SymbolInfo; //与 Symbol 对应的 SymbolInfo

        //** 只有正式委托单才有 AccNo, OrderID, Order
        public string Account;
        public int OrderID;
        public MTPA_SOrder3 Order;

        /// <summary>
        /// 对应OrderID 的委托价格
        /// </summary>
        public double OrderPrice;
        /// <summary>
        /// 对应OrderID 的触发价格
        /// </summary>
        public double TriggerPrice;

        //** 小于0 为委出 ， 大于0为委入，等于0为无成交
        public double DealQty;
        public double TotalAmount;

        public double LastDealPrice; //成交的最近价格

        /// <summary>
        /// 成交手数(绝对)
        /// </summary>
        public int DealQty_Track
        {
            get
            {
                // Casts before taking the absolute value, so fractions are dropped: DealQty -2.7
                // gives 2.
                return Math.Abs((int)DealQty);
            }
        }

        /// <summary>
        /// 成交均价(绝对)
        /// </summary>
        public double AvgPrice
        {
            get
            {
                // Guards the division; without it an order with no fill would yield NaN or
                // infinity.
                if (!HasDeal) return 0;
                // Example: TotalAmount -3000 and DealQty -3 give 1000; the signs of both fields
                // are dropped.
                return Math.Abs(TotalAmount / DealQty);
            }
        }


        /// <summary>
        /// 成交的最近价格（绝对）
        /// </summary>
        public double LastDealPrice_Track
        {
            get
            {
                return Math.Abs(LastDealPrice);
            }
        }

        public bool HasDeal
        {
            get
            {
                return (DealQty != 0);
            }
        }

        public TempOrder(string symbol, MTPA_MCSymbolInfo2 symbolinfo, string account, int orderID, MTPA_SOrder3 order)
        {
            this.Symbol = symbol;
            this.SymbolInfo = symbolinfo;

            this.Account = account;
            this.OrderID = orderID;
            // Prices and fill fields start at zero, so a new order reports HasDeal false and
            // AvgPrice 0.
            this.Order = order;
        }


        public string Key
        {
            get
            {
                // Example: account "A1" and symbol "IF" give "A1_IF", so orders with the same
                // account and symbol share a key.
                return string.Format("{0}_{1}", this.Account, this.Symbol);
            }
        }
    }
}
