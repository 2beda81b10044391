/*
 * Builds SOR orders either from explicit arguments for a new order or from a delimited report row.
 * Report codes are mapped onto the base Order's side, time-in-force, price type, position effect,
 * fill totals and state. ParseFields looks up each column by name through SorFields to get its
 * index in the row. AddDealDetail appends individual fills afterwards.
 */
using System;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Core.BaseBroker;
using Core.BaseBroker.BaseSorBroker.SorCsApi;
using Logger;
using Timer = System.Timers.Timer;

namespace Core.BaseBroker.BaseSorBroker
{
    public class SorOrder : Order
    {
        /// <summary>
        /// Shared by all instances and advanced only by the argument constructor. The first order
        /// built that way gets WorkID 1, while orders built from reports keep WorkID 0.
        /// </summary>
        private static uint WorkNum = 0;


        public uint WorkID;


        public TSorOrderSt SorOrderState = TSorOrderSt.None;


        public SorOrder()
        {
            Symbol.SetOMonthFormat(MonthFormat.mY);
        }

        public SorOrder(AccRec acc, Symbol symb, double pri, int qty, OrderPType ptype, OrderEType etype,
                        TimeInForce tif, string log)
            : base(acc, symb, pri, qty, ptype, etype, tif, log)
        {
            WorkNum++;
            WorkID = WorkNum;
            Symbol.SetOMonthFormat(MonthFormat.mY);
        }

        public SorOrder(Symbol symb, string[] flds, SorFields fields, AccRec acc)
        {
            AccRec = acc;
            Symbol = symb;
            Symbol.SetOMonthFormat(MonthFormat.mY);
            ParseFields(symb, flds, fields);
        }


        /// <summary>
        /// Reads the sequence number from index 0, the quantity from index 2 and the price from
        /// index 3, and each failed parse yields 0. The sequence number is turned back into a
        /// string, so "007" becomes "7" and non-numeric text becomes "0".
        /// </summary>
        public void AddDealDetail(string[] flds)
        {
            int seqNo;
            int.TryParse(flds[0], out seqNo);
            int qty;
            int.TryParse(flds[2], out qty);
            double price;
            double.TryParse(flds[3], out price);
            AddDeal(DealReplyData.BuildDealbySingle(seqNo.ToString(), price, qty));
        }

        private void ParseFields(Symbol symb, string[] flds, SorFields fields)
        {
            OrigOrderKey = flds[fields["OrgSorRID"].Index];
            OrderNo = flds[fields["OrdNo"].Index];
            RegID = flds[fields["OrgClOrdID"].Index];
            // Any side code other than "S" is taken as buy.
            O_Side1 = (flds[fields["Side"].Index] == "S" ? OrderSide.Sell : OrderSide.Buy);


            // Codes other than I, R and F leave O_TIF as it was.
            switch (flds[fields["OrgTIF"].Index])
            {
                case "I":
                    O_TIF = TimeInForce.IOC;
                    break;
                case "R":
                    O_TIF = TimeInForce.ROD;
                    break;
                case "F":
                    O_TIF = TimeInForce.FOK;
                    break;
            }

            // "S" is stop and "s" is stop limit, as sent, so this match must stay case-sensitive.
            // Unknown codes leave O_PType unchanged.
            switch (flds[fields["OrgPriType"].Index])
            {
                case "L":
                    O_PType = OrderPType.Limit;
                    break;
                case "S":
                    O_PType = OrderPType.Stop;
                    break;
                case "M":
                    O_PType = OrderPType.Market;
                    break;
                case "s":
                    O_PType = OrderPType.StopLimit;
                    break;
            }
            // An empty or unparsable price or quantity becomes 0.
            double pri = 0;
            double.TryParse(flds[fields["OrgPri"].Index], out pri);
            O_Price = pri;
            int qty = 0;
            int.TryParse(flds[fields["OrgQty"].Index], out qty);
            O_Quantity = qty;

            // Position effect is read only for TwFut-market symbols or option-category symbols. A
            // null symbol skips it, and unknown codes leave O_EType unchanged.
            if ((symb != null && symb.Market == MarketType.TwFut) ||
                (symb != null && symb.Cate == CommodityCategory.Option))
            {
                switch (flds[fields["OrgPosEff"].Index])
                {
                    case "A":
                        O_EType = OrderEType.Auto;
                        break;
                    case "O":
                        O_EType = OrderEType.Entry;
                        break;
                    case "C":
                        O_EType = OrderEType.Exit;
                        break;
                    case "D":
                        O_EType = OrderEType.DayTrade;
                        break;
                }
            }


            int dealHHMMSS = 0;
            int filledQty = 0;
            double filledAmt = 0;
            int.TryParse(flds[fields["LastDealHHMMSSsss"].Index], out dealHHMMSS);
            int.TryParse(flds[fields["CumQty"].Index], out filledQty);
            double.TryParse(flds[fields["CumAmt"].Index], out filledAmt);


            // The time passes through int, so leading zeros are lost: "093001500" becomes
            // "93001500".
            FTime = dealHHMMSS.ToString();
            FilledQuantity = filledQty;
            FilledAmount = filledAmt;

            int ordSt = 0;
            int.TryParse(flds[fields["OrderSt"].Index], out ordSt);
            // The numeric state is cast straight to TSorOrderSt. States not listed below leave
            // State unchanged.
            SorOrderState = (TSorOrderSt) ordSt;
            switch (SorOrderState)
            {
                case TSorOrderSt.NewUnknownFail:
                    State = OrderState.OrderFail;
                    break;
                case TSorOrderSt.NewReject:
                    State = OrderState.OrderFail;
                    break;
                case TSorOrderSt.Accepted:
                    // An accepted order whose OrgQty parsed to 0 is reported as cancelled rather
                    // than open.
                    State = (O_Quantity == 0 ? OrderState.CancelOk : OrderState.OrderOk);
                    break;
                case TSorOrderSt.PartFilled:
                    State = OrderState.PartDeal;
                    break;
                case TSorOrderSt.FullFilled:
                    State = OrderState.DealAll;
                    break;
                case TSorOrderSt.ExchgKilled:
                    State = OrderState.CancelOk;
                    break;
            }
        }
    }
}
