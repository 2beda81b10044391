/*
 * Models an order and the work items passed around while its replies are handled. Order holds the
 * order's parameters and derives both legs' sides from a signed quantity and the symbol's Side2
 * rule. It keeps one reply key per ReplyType and adds fills from DealReplyData into totals used
 * for average price, remaining quantity and display-unit figures. AOrderWork stamps each work item
 * with a receive time. OrderRegisterWork ties a key to an order and a target pool. The ReplyWork
 * factories build send, order, deal and cancel replies whose NextPoolTypes list which reply kinds
 * may follow.
 */
using System;
using System.Collections.Generic;

namespace Core.BaseBroker
{
    /// <summary>
    /// 步驟類別基底
    /// </summary>
    public abstract class AOrderWork
    {
        /// <summary>
        /// 該工作進入佇列時間
        /// </summary>
        public DateTime ReceivedTime { get; private set; }

        /// <summary>
        /// Takes an explicit receive time. ReplyWork measures its expiry from this value.
        /// </summary>
        public AOrderWork(DateTime recivedTime)
        {
            this.ReceivedTime = recivedTime;
        }

        /// <summary>
        /// Uses the local current time when no receive time is given; every derived class shown
        /// calls this overload.
        /// </summary>
        public AOrderWork()
            : this(System.DateTime.Now)
        {

        }
    }

    /// <summary>
    /// 代表一筆新的委託的相關資訊
    /// </summary>
    public class Order
    {
        /// <summary>
        /// 代表該新委託相關帳戶資訊
        /// </summary>
        public AccRec AccRec { get; set; }

        /// <summary>
        /// 代表該新委託的商品資訊，有可能為組合單物件。
        /// </summary>
        public Symbol Symbol { get; set; }

        /// <summary>
        /// 代表該新委託的券商子系統
        /// </summary>
        public BaseBroker Broker { get; set; }

        /// <summary>
        /// 新委託的交易日YYYYMMDD，未填則為0
        /// </summary>
        public int TDayYYYYMMDD { get; set; } = 0;
        /// <summary>
        /// 新委託的交易時間，格式HHmmss
        /// </summary>
        public string TTime { get; set; }
        /// <summary>
        /// 新委託的委託方向一，買/賣
        /// </summary>
        public OrderSide O_Side1 { get; set; }

        /// <summary>
        /// 新委託的委託方向二，買/賣
        /// </summary>
        public OrderSide O_Side2 { get; set; }

        /// <summary>
        /// 代表新委託買賣別一，B/S
        /// </summary>
        public string O_BSCode1
        {
            get
            {
                // Buy maps to "B" and Sell to "S"; any other side value gives an empty string.
                switch (O_Side1)
                {
                    case OrderSide.Buy:
                        return "B";
                    case OrderSide.Sell:
                        return "S";
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// 代表新委託買賣別二，B/S
        /// </summary>
        public string O_BSCode2
        {
            get
            {
                // Same mapping as O_BSCode1, applied to the second leg's side.
                switch (O_Side2)
                {
                    case OrderSide.Buy:
                        return "B";
                    case OrderSide.Sell:
                        return "S";
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// 新委託的委託價格
        /// </summary>
        public double O_Price { get; set; }

        /// <summary>
        /// 如果為停損單，則代表停損指定參考價
        /// </summary>
        public double O_TriggerPrice { get; set; }

        /// <summary>
        /// 新委託的委託數量
        /// </summary>
        public int O_Quantity { get; set; }

        /// <summary>
        /// 新委託的委託型態
        /// </summary>
        public OrderPType O_PType { get; set; }

        /// <summary>
        /// 新委託的交易性質
        /// </summary>
        public OrderEType O_EType { get; set; } = OrderEType.Auto;

        /// <summary>
        /// 新委託的單式條件
        /// </summary>
        public TimeInForce O_TIF { get; set; }

        /// <summary>
        /// 最後異動時間
        /// </summary>
        public DateTime LastTime { get; set; }

        /// <summary>
        /// 組合單的全名, 搜尋時用此欄做搜尋.
        /// </summary>
        public string OrderGroupName { get; set; }

        /// <summary>
        /// 券商 API 使用之交易編號
        /// </summary>
        public int TradeID { get; set; } = -1;
        /// <summary>
        /// 券商 API 使用之委託編號
        /// </summary>
        public int OrderID { get; set; } = -1;
        /// <summary>
        /// 委託註冊編號
        /// </summary>
        public string RegID { get; set; } = "";

        /// <summary>
        /// 原始委託鍵值
        /// </summary>
        public string OrigOrderKey { get; set; } = "";
        /// <summary>
        /// 委託書號
        /// </summary>
        public string OrderNo { get; set; } = "";

        /// <summary>
        /// 改單鍵值
        /// </summary>
        public string AmendOrderKey { get; set; } = "";

        /// <summary>
        /// 新委託的價格放大倍數
        /// </summary>
        public double MultiplePrice { get; set; } = 1;
        /// <summary>
        /// 新委託的數量放大倍數 
        /// </summary>
        public double MultipleQty { get; set; } = 1;

        /// <summary>
        /// 代表新委託的狀態
        /// </summary>
        public OrderState State { get; set; } = OrderState.None;

        /// <summary>
        /// 代表新委託的原始委託價格
        /// </summary>
        public double OrigPrice { get; set; }

        /// <summary>
        /// 代表新委託之原始委託數量
        /// </summary>
        public int OrigQuantity { get; set; }

        /// <summary>
        /// 代表新委託是屬於自營、代客還是一般 
        /// </summary>
        public InventoryKind InvKind { get; set; }

        /// <summary>
        /// 最後一筆成交回報的成交時間
        /// </summary>
        public string FTime { get; set; }

        /// <summary>
        /// 代表新委託相關錯誤訊息
        /// </summary>
        public string LastMsg { get; set; } = "";

        /// <summary>
        /// 委託建立時間
        /// </summary>
        public DateTime CreatedTime { get; protected set; }

        /// <summary>
        /// 代表新委託相關之回報鍵值
        /// </summary>
        public Dictionary<ReplyType, string> ReplyKeys = new Dictionary<ReplyType, string>() { { ReplyType.Send, "" }, { ReplyType.Order, "" }, { ReplyType.Deal, "" }, { ReplyType.Cancel, "" } };

        /// <summary>
        /// 預成交 (可能是預平倉或預對腳)
        /// </summary>
        public bool PreDeal { get; set; }

        /// <summary>
        /// 取消數量
        /// </summary>
        public int CanceledQuantity { get; set; }

        /// <summary>
        /// 成交總數量
        /// </summary>
        public int FilledQuantity { get; set; }

        /// <summary>
        /// 代表新委託成交總成交額
        /// </summary>
        public double FilledAmount { get; set; }

        /// <summary>
        /// 代表新委託成交之均價
        /// </summary>
        public double FilledAvgPrice
        {
            get
            {
                // Zero filled quantity returns 0 instead of dividing. For example, a filled amount
                // of 300000 over 3000 gives 100.
                if (FilledQuantity != 0)
                {
                    return FilledAmount / FilledQuantity;
                }
                return 0;
            }
        }

        /// <summary>
        /// 返回下單成交數量 (台股以張為單位)
        /// </summary>
        public double ReturnedFilledQuantity
        {
            get
            {
                double result = FilledQuantity;
                // TwStk quantities are divided by 1000 before the MultipleQty step; every market
                // is divided by MultipleQty. For example, 3000 shares with MultipleQty 1 return 3.
                // Symbol must be set for this to run.
                if (Symbol.Market == MarketType.TwStk) result /= 1000;
                result /= MultipleQty;
                return result;
            }
        }

        /// <summary>
        /// 返回下單成交金額 (台股以元為單位)
        /// </summary>
        public double ReturnedFilledAmount
        {
            get
            {
                // The amount is divided by MultiplePrice for every market, then by 1000 for TwStk.
                double result = FilledAmount / MultiplePrice;
                if (Symbol.Market == MarketType.TwStk) result /= 1000;
                return result;
            }
        }

        /// <summary>
        /// 返回下單成交均價 (台股以元為單位)
        /// </summary>
        public double ReturnedAvgPrice
        {
            get
            {
                // The guard tests the raw FilledQuantity, then divides the two converted figures.
                // For example, a TwStk fill of 3000 shares for 150000 with both multipliers 1
                // gives 150 / 3 = 50.
                if (FilledQuantity != 0)
                {
                    return ReturnedFilledAmount / ReturnedFilledQuantity;
                }
                return 0;
            }

        }

        /// <summary>
        /// 代表尚未成交數量
        /// </summary>
        public int RemainingQuantity
        {
            get
            {
                // Not clamped. For example, 10 ordered, 2 canceled and 5 filled leave 3; fills or
                // cancels beyond the ordered quantity give a negative value.
                return O_Quantity - CanceledQuantity - FilledQuantity;
            }
        }

        /// <summary>
        /// 代表送單的回報鍵值
        /// </summary>
        public string SendingKey
        {
            get
            {
                // Each key property reads and writes one entry of ReplyKeys, which starts seeded
                // with Send, Order, Deal and Cancel as empty strings. The dictionary is public,
                // and its indexer throws KeyNotFoundException if an entry is removed before a get.
                return ReplyKeys[ReplyType.Send];
            }
            set
            {
                ReplyKeys[ReplyType.Send] = value;
            }
        }

        /// <summary>
        /// 代表委託的回報鍵值
        /// </summary>
        public string AckKey
        {
            get
            {
                return ReplyKeys[ReplyType.Order];
            }
            set
            {
                ReplyKeys[ReplyType.Order] = value;
            }
        }

        /// <summary>
        /// 代表成交的回報鍵值
        /// </summary>
        public string ReplyKey
        {
            get
            {
                return ReplyKeys[ReplyType.Deal];
            }
            set
            {
                ReplyKeys[ReplyType.Deal] = value;
            }
        }

        /// <summary>
        /// 代表刪單/改量的回報鍵值
        /// </summary>
        public string CancelKey
        {
            get
            {
                return ReplyKeys[ReplyType.Cancel];
            }
            set
            {
                ReplyKeys[ReplyType.Cancel] = value;
            }
        }

        /// <summary>
        /// Holds every deal passed to AddDeal; only ToString reads it.
        /// </summary>
        private List<DealReplyData> _dealList = new List<DealReplyData>();

        /// <summary>
        /// 代表該委託的發送時間
        /// </summary>
        public DateTime SendingTime { get; set; }

        // 建構式
        public Order()
        {

        }

        /// <summary>
        /// Order 建構式
        /// </summary>
        /// <param name="symb"></param>
        /// <param name="pri"></param>
        /// <param name="qty"></param>
        public Order(AccRec acc, Symbol symb, double pri, int qty, OrderPType ptype, OrderEType etype, TimeInForce tif = TimeInForce.None, string logtxt = "")
        {
            this.AccRec = acc;
            // Stores a new Symbol constructed from symb rather than keeping the caller's object.
            Symbol = new Symbol(symb);
            O_Price = pri;
            // Must run before the switch, which reads the first-leg side that SetQty derives from
            // the sign of qty.
            SetQty(qty);
            O_PType = ptype;
            O_EType = etype;
            O_TIF = tif;

            // For example, qty -3 with SideIsLeg2: SetQty sets Sell and quantity 3, then leg two
            // takes Sell and leg one flips to Buy. Side2 values not listed leave O_Side2 at its
            // default.
            switch (symb.Side2)
            {
                case BrokerSymbolSide2.SameSide:
                    O_Side2 = O_Side1;
                    break;
                case BrokerSymbolSide2.SideIsLeg1:
                    // The second leg takes the opposite side of the first; for example, Buy on leg
                    // one gives Sell on leg two.
                    O_Side2 = (O_Side1 == OrderSide.Buy) ? OrderSide.Sell : OrderSide.Buy;
                    break;
                case BrokerSymbolSide2.SideIsLeg2:
                    // The signed side belongs to leg two, so it is copied there first, and then
                    // leg one is flipped.
                    O_Side2 = O_Side1;
                    O_Side1 = (O_Side1 == OrderSide.Buy) ? OrderSide.Sell : OrderSide.Buy;
                    break;
            }
        }


        /// <summary>
        /// 設定委託方向與委託數量
        /// </summary>
        /// <param name="qty"></param>
        private void SetQty(int qty)
        {
            // The sign picks the side and the stored quantity is always the absolute value. Zero
            // falls to Sell with quantity 0.
            if (qty > 0)
            {
                O_Side1 = OrderSide.Buy;
                O_Quantity = qty;
            }
            else
            {
                O_Side1 = OrderSide.Sell;
                O_Quantity = -qty;
            }

            // CreatedTime is stamped only here, so an Order made with the parameterless
            // constructor keeps its default value.
            CreatedTime = DateTime.Now;
        }

        /// <summary>
        /// 將成交回報加進新委託的成交項目中
        /// </summary>
        /// <param name="deal"></param>
        public void AddDeal(DealReplyData deal)
        {
            // Only accumulates: FTime takes this deal's time, and the totals grow by this fill.
            // Neither State nor the ordered quantity is checked, and RemainingQuantity drops by
            // ThisQty.
            FTime = deal.Time;
            FilledAmount += deal.ThisAmount;
            FilledQuantity += deal.ThisQty;
            _dealList.Add(deal);
        }

        /// <summary>
        /// 輸出新委託的相關資訊
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Reads AccRec.AccKey and Symbol.M_Code, so both must be set. Each recorded deal is
            // then appended on its own indented line.
            string message = string.Format("ID[{0}-{1}-{2}] State[{3}] Account[{4}] Symbol[{5}] Order[{6}, {7}, {8}-{9}]",RegID,OrigOrderKey,OrderNo, State, AccRec.AccKey, Symbol.M_Code, O_Side1, O_Price, O_Quantity, RemainingQuantity);

            foreach (DealReplyData deal in _dealList)
            {
                message += string.Format("\r\n        {0}", deal.ToString());
            }

            return message;
        }



    }

    /// <summary>
    /// 代表一個新委託註冊的步驟資訊
    /// </summary>
    public class OrderRegisterWork:AOrderWork
    {
        public string Key { get; private set; }
        /// <summary>
        /// 該工作所代表的新委託物件
        /// </summary>
        public Order LinkedOrder { get; private set; }

        /// <summary>
        /// 設定該工作目標註冊區的回報類別
        /// </summary>
        public ReplyType TargetPoolType { get; private set; }

        /// <summary>
        /// The receive time is the current time, taken through the parameterless base constructor.
        /// </summary>
        public OrderRegisterWork(string key, Order order, ReplyType targetPoolType):base()
        {
            Key = key;
            LinkedOrder = order;
            TargetPoolType = targetPoolType;
        }
    }

    /// <summary>
    /// 代表回報紀錄工作
    /// </summary>
    public class ReplyWork:AOrderWork
    {
        /// <summary>
        /// 控制該工作的截止時間，預設為接獲工作的120秒，即2分鐘。
        /// </summary>
        private const int ObsoleteSecond = 120;

        /// <summary>
        /// 代表該工作所屬的回報步驟類別
        /// </summary>
        public ReplyType ReplyType { get; private set; }

        /// <summary>
        /// 代表該工件所接獲的回報是否為正面的
        /// </summary>
        public bool RequestSuccess { get; set; }

        /// <summary>
        /// 代表該工作的截止時間
        /// </summary>
        public DateTime ObsoleteTime
        {
            get
            {
                // For example, a work item received at 10:00:00 becomes obsolete at 10:02:00.
                return this.ReceivedTime.AddSeconds(ObsoleteSecond);
            }
        }

        /// <summary>
        /// 如果是成交工件時，其代表之成交時間
        /// </summary>
        public string DealTime { get; set; }

        /// <summary>
        /// 當該工件為成交時，其代表之成交數量
        /// </summary>
        public int DealQty { get; set; }

        /// <summary>
        /// 當該工作為成交時，其成交價為多少
        /// </summary>
        public double DealPrice { get; set; }

        /// <summary>
        /// 如果為委託成功時，其委託代號為多少
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 代表該工件關聯之委託異動數量
        /// </summary>
        public int ChgQty { get; set; }

        /// <summary>
        /// 代表該工件關聯之委託異動價為多少
        /// </summary>
        public double ChgPrice { get; set; }

        /// <summary>
        /// 當該工件是送單、委託、成交、刪單改量時，以中文表示之類別
        /// </summary>
        public string TypeString
        {
            get
            {
                // Send, Order, Deal and Cancel each map to a fixed Chinese label; any other value
                // gives an empty string.
                switch (this.ReplyType)
                {
                    case ReplyType.Send:
                        return "送單";
                    case ReplyType.Order:
                        return "委託";
                    case ReplyType.Deal:
                        return "成交";
                    case ReplyType.Cancel:
                        return "刪單";
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// 代表該工件之相關訊息描述
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 該工件關聯到券商系統原始回報資料
        /// </summary>
        public Object OriginalData { get; set; }

        /// <summary>
        /// 該工件之報告鍵值
        /// </summary>
        public string ReportKey { get; private set; } = string.Empty;

        /// <summary>
        /// 該工件之搜尋鍵值清單
        /// </summary>
        public string[] SearchKeys { get; private set; } = new string[]{ };

        /// <summary>
        /// 該工件後續關聯之回報步驟
        /// </summary>
        public ReplyType[] NextPoolTypes { get; private set; } = new ReplyType[] { };

        /// <summary>
        /// Wraps the single search key in a one-element array and defers to the array constructor.
        /// </summary>
        public ReplyWork(ReplyType type, string searchKey, string reportKey, ReplyType[] nextPoolTypes) : this(type, new string[] { searchKey }, reportKey, nextPoolTypes)
        {
        }

        /// <summary>
        /// The arrays are stored as passed, not copied, so later changes by the caller show through
        /// SearchKeys and NextPoolTypes.
        /// </summary>
        public ReplyWork(ReplyType type, string[] searchKeys, string reportKey, ReplyType[] nextPoolTypes) : base()
        {
            this.ReportKey = reportKey;
            this.ReplyType = type;
            this.SearchKeys = searchKeys;
            this.NextPoolTypes = nextPoolTypes;
        }

        /// <summary>
        /// Single-key form that wraps searchKey in an array.
        /// </summary>
        public static ReplyWork BuildCancelOKReply(string searchKey
            ,int chgQty, double chgPrice,string msg, Object originalData)
        {
            return BuildCancelOKReply(new string[] { searchKey }, chgQty, chgPrice, msg, originalData);
        }

        public static ReplyWork BuildCancelOKReply(string[] searchKeys
            , int chgQty,double chgPrice, string msg, Object originalData)
        {
            // Cancel replies carry no report key and no follow-on pools. On success they record
            // the changed quantity and price.
            return new ReplyWork(ReplyType.Cancel, searchKeys, "", new ReplyType[] { })
            {
                ChgQty = chgQty,
                ChgPrice = chgPrice,
                RequestSuccess = true,
                Message = msg
                ,OriginalData = originalData
            };
        }

        /// <summary>
        /// Single-key form of the failed-cancel factory.
        /// </summary>
        public static ReplyWork BuildCancelFailedReply(string searchKey,string msg, Object originalData)
        {
            return BuildCancelFailedReply(new string[] { searchKey }, msg, originalData);
        }

        public static ReplyWork BuildCancelFailedReply(string[] searchKeys, string msg, Object originalData)
        {
            // A failed cancel leaves ChgQty and ChgPrice at zero and carries only the message and
            // raw data.
            return new ReplyWork(ReplyType.Cancel, searchKeys, "", new ReplyType[] { })
            {
                RequestSuccess = false,
                Message = msg,
                OriginalData = originalData
            };
        }

        /// <summary>
        /// Single-key form of the successful-send factory.
        /// </summary>
        public static ReplyWork BuildSendOKReply(string searchKey, string ackKey, string msg, Object originalData)
        {
            return BuildSendOKReply(new string[] { searchKey }, ackKey, msg, originalData);
        }
        /// <summary>
        /// 建立送單成功的回報工件，後續可接委託、成交及刪單回報
        /// </summary>
        public static ReplyWork BuildSendOKReply(string[] searchKeys, string ackKey, string msg, Object originalData)
        {
            // Reports under ackKey, and an order, deal or cancel reply may follow.
            return new ReplyWork(ReplyType.Send, searchKeys, ackKey, new ReplyType[] { ReplyType.Order, ReplyType.Deal, ReplyType.Cancel })
            {
                Message = msg,
                RequestSuccess = true,
                OriginalData = originalData
            };
        }

        /// <summary>
        /// Single-key form of the failed-send factory.
        /// </summary>
        public static ReplyWork BuildSendFailedReply(string searchKey, string ackKey, string msg, Object originalData)
        {
            return BuildSendFailedReply(new string[] { searchKey }, ackKey, msg, originalData);
        }

        public static ReplyWork BuildSendFailedReply(string[] searchKeys, string ackKey, string msg, Object originalData)
        {
            // Keeps the ackKey as report key but lists no follow-on pools.
            return new ReplyWork(ReplyType.Send, searchKeys, ackKey, new ReplyType[] { })
            {
                Message = msg,
                RequestSuccess = false,
                OriginalData = originalData
            };
        }

        /// <summary>
        /// Single-key form of the accepted-order factory.
        /// </summary>
        public static ReplyWork BuildOrderOKReply(string searchKey, string replyKey, string orderNo, string msg, Object originalData)
        {
            return BuildOrderOKReply(new string[] { searchKey }, replyKey, orderNo, msg, originalData);
        }

        public static ReplyWork BuildOrderOKReply(string[] searchKeys, string replyKey, string orderNo, string msg, Object originalData)
        {
            // Reports under replyKey and lists Order again among the follow-ons, along with Deal
            // and Cancel.
            return new ReplyWork(ReplyType.Order, searchKeys, replyKey, new ReplyType[] { ReplyType.Order, ReplyType.Deal, ReplyType.Cancel })
            {
                OrderNo = orderNo,
                Message = msg,
                RequestSuccess = true,
                OriginalData = originalData
            };
        }

        /// <summary>
        /// Single-key form of the rejected-order factory.
        /// </summary>
        public static ReplyWork BuildOrderFailedReply(string searchKey, string replyKey, string orderNo, string msg, Object originalData)
        {
            return BuildOrderFailedReply(new string[] { searchKey }, replyKey, orderNo, msg, originalData);
        }

        public static ReplyWork BuildOrderFailedReply(string[] searchKeys, string replyKey, string orderNo, string msg, Object originalData)
        {
            // A rejected order still records orderNo and replyKey, but lists no follow-on pools.
            return new ReplyWork(ReplyType.Order, searchKeys, replyKey, new ReplyType[] { })
            {
                OrderNo = orderNo,
                Message = msg,
                RequestSuccess = false,
                OriginalData  = originalData
            };
        }

        /// <summary>
        /// Single-key form of the deal factory.
        /// </summary>
        public static ReplyWork BuildDealReply(string searchKey, int dealQty, double dealPri, string dealTime, string msg, Object originalData)
        {
            return BuildDealReply(new string[] { searchKey }, dealQty, dealPri, dealTime, msg, originalData);
        }

        public static ReplyWork BuildDealReply(string[] searchKeys, int dealQty, double dealPri, string dealTime, string msg, Object originalData)
        {
            // Deal replies are always marked successful and have no report key or follow-on pools;
            // quantity, price and time are stored as given.
            return new ReplyWork(ReplyType.Deal, searchKeys, "", new ReplyType[] { })
            {
                RequestSuccess = true,
                DealQty = dealQty,
                DealPrice = dealPri,
                DealTime = dealTime, 
                OriginalData = originalData, 
                Message = msg
            };
        }
    }
}
