/*
 * Builds one logical order and tracks its state while it fans out into broker child orders.
 * GenerateOrders pairs every account in AccountInfos with every leg in OrderSymbolInfos. For each
 * pair it resolves the leg's template symbol name, adjusts the price for concession and
 * multipliers, scales the quantity and splits it into batches, then has the account's broker
 * create the child orders. The reply handlers work out the next MasterOrderState from the current
 * State, the reply flag and the DealedQty/CanceledQty counters, which are set outside this class.
 * Setting, OrderSetting, AccountInfos and OrderSymbolInfos must be assigned before GenerateOrders
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.BaseBroker;
using Core.Setting;
using Core.Setting.Future;
using Core.Setting.OrderAccount;
using Core.Setting.OrderGroupList;
using Core.PELRATOR.SettingList;
using Core.BusinessLogic.Concession;


namespace Core.PELRATOR
{
    public class MasterOrder
    {
        public delegate void MasterOrderLogEvent(string msg);
        /// <summary>
        /// Optional log sinks. Every call site uses ?.Invoke, so leaving one null silently drops
        /// its messages.
        /// </summary>
        public MasterOrderLogEvent InfoLog = null;
        public MasterOrderLogEvent WarningLog = null;
        public MasterOrderLogEvent ErrorLog = null;

        /// <summary>
        /// Set once in the constructor from a fresh Guid and has no setter outside the class.
        /// </summary>
        public string AppOrdKey { get; private set; }

        // ===========以下組成本次委託單的特徵===============
        public string OrderGroupName { get; set; }
        public int TradeID { get; set; }
        public int OrderID { get; set; }       
        public string Account { get; set; }
        public string Exchange { get; set; }
        public string MC_SymbolName { get; set; }
        /// <summary>
        /// Price multiplier for the order as a whole. GenerateOrders multiplies it by each leg's
        /// own MultiplePrice, so the default of 1 leaves prices unchanged.
        /// </summary>
        public double MultiplePrice { get; set; } = 1;
        public BuySell Action { get; set; }        
        public OrderPType OriginalPtype { get; set; }
        public OrderPType Ptype { get; set; }
        public OrderEType Etype { get; set; }
        public TimeInForce Tif { get; set; }

        public double OrigOrderPrice { get; set; }
        public double OrigOrderTriggerPrice { get; set; }
        public double Price { get; set; }
        public double TriggerPrice { get; set; }
        public int OrigOrderQty { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// Filled and cancelled counts, set outside this class. The reply handlers compare Quantity
        /// - DealedQty - CanceledQty with zero to decide whether anything is still open.
        /// </summary>
        public int DealedQty { get; set; }
        public int CanceledQty { get; set; }
        // ==================================================

        public MasterOrderState State;

        /// <summary>
        /// Looked up by OrderGroupName in Setting.Base on every read, so Setting must be assigned
        /// first.
        /// </summary>
        public OrderGroup OrderGroup
        {
            get
            {
                return Setting.Base.OrderGroup(OrderGroupName);
            }
        }

        /// <summary>
        /// Read through OrderGroup, so it needs Setting as well.
        /// </summary>
        public EAutoMarketOrderMode AutoMarketOrderMode
        {
            get
            {
                return OrderGroup.AutoMarketOrderMode;
            }
        }

        /// <summary>
        /// Per-order options. GenerateOrders reads AutoSpliteOrder, AllowancePoint and PreDeal from
        /// it, and IsPreOrder reads PreDeal.
        /// </summary>
        public Core.Setting.OrderGroupList.OrderSetting OrderSetting;

        /// <summary>組合下單用</summary>
        public SettingList.Setting Setting;
        /// <summary>一般下單用</summary>
        public OrderAccountInfo[] AccountInfos;
        public OrderSymbolInfo[] OrderSymbolInfos;
        public SettingType SettingType;

        public ModifyParam? ModifyingData;
        /// <summary>
        /// Child orders. GenerateOrders replaces the whole list only after every child has been
        /// created, so a failure leaves the previous list in place.
        /// </summary>
        public List<Order> Orders { get; set; } = new List<Order>();
        /// <summary>
        /// Built up by RecordLog and passed to each child order when it is created. It starts as
        /// null, which string concatenation treats as empty.
        /// </summary>
        public string Log { get; protected set; }

        /// <summary>
        /// True when there are two or more child orders, whether from batch splitting or from
        /// several accounts or legs.
        /// </summary>
        public bool IsMergeOrder
        {
            get { return Orders.Count > 1; }
        }

        public bool IsGroupSymbol { get; set; }
        public bool IsAccountGroup { get; set; }

        /// <summary>
        /// True when there is more than one child order and neither group flag is set.
        /// </summary>
        public bool IsSplitedOrder
        {
            get
            {
                return !IsAccountGroup && !IsGroupSymbol && IsMergeOrder;
            }
        }

        /// <summary>
        /// Needs OrderSetting to be assigned.
        /// </summary>
        public bool IsPreOrder
        {
            get
            {
                return OrderSetting.PreDeal;
            }
        }

        /// <summary>
        /// Only Canceled, DealAll and Rejected count as terminal.
        /// </summary>
        public bool Finished
        {
            get
            {
                switch (State)
                {
                    case MasterOrderState.Canceled:
                    case MasterOrderState.DealAll:
                    case MasterOrderState.Rejected:
                        return true;
                }
                return false;
            }
        }

        /// <summary>沖銷交易</summary>
        public bool DoWash;
        /// <summary>讓價交易</summary>
        public bool DoAllowance;
        public bool IsAutoOrder;

        public DateTime? FirstSendTime;
        public bool AutoMarketChanged;

        /// <summary>
        /// Sum of the broker-returned filled quantity over all child orders; 0 when Orders is
        /// empty.
        /// </summary>
        public double OrigFilledQty
        {
            get
            {
                double sum = 0;
                foreach (var order in Orders)
                {
                    sum += order.ReturnedFilledQuantity;
                }
                return sum;
            }
        }

        /// <summary>
        /// Same sum, taken over each child order's returned filled amount.
        /// </summary>
        public double OrigTotalAmount
        {
            get
            {
                double sum = 0;
                foreach (var order in Orders)
                {
                    sum += order.ReturnedFilledAmount;
                }
                return sum;
            }
        }

        private static string GenerateShortGuid()
        {
            // Reads the first 8 bytes of a new Guid as an Int64 and takes it modulo int.MaxValue.
            // The C# remainder keeps the sign of the dividend, so the text can start with '-'.
            var id = BitConverter.ToInt64(Guid.NewGuid().ToByteArray(), 0) % int.MaxValue;
            return id.ToString();
        }

        public MasterOrder()
        {
            AppOrdKey = GenerateShortGuid();
        }

        /// <summary>
        /// Returns false with errMsg set on the first failure: symbol translation, zero quantity,
        /// missing broker or any exception. Children built before the failure are discarded.
        /// Children are produced account by account, and leg by leg within each account, in array
        /// order.
        /// </summary>
        public bool GenerateOrders(out string errMsg)
        {
            List<Order> orders = new List<Order>();
            errMsg = string.Empty;
            try
            {
                //先產生帳號
                foreach (var acctInfo in AccountInfos)
                {
                    //掃描商品
                    foreach (var symInfo in OrderSymbolInfos)
                    {
                        //轉換特徵週月份及履約價
                        string symbolName;
                        // Resolves symInfo.SymbolMod using this.Price. The strike lookup works on
                        // a copy of the price, so this.Price itself is not changed.
                        if (!TryTransSymbolName(this.Setting.Base, 
                                symInfo.SymbolMod, 
                                this.Price,
                                out symbolName))
                        {
                            errMsg = string.Format("下單失敗-無法轉換商品商品名稱: 商品模組={0}", OrderSetting.SymbolMod.Original);
                            WarningLog?.Invoke(errMsg);
                            return false;
                        }
                        InfoLog?.Invoke(string.Format("建立委託單(PELRATOR) 處理商品名稱: {0}=>{1}", symInfo.SymbolName, symbolName));
                        // Overwrites the leg's name in place, so later ToString calls and log
                        // lines show the resolved symbol.
                        symInfo.SymbolName = symbolName;

                        Symbol symbol = new Symbol(symInfo.SymbolName, Exchange, symInfo.Market, CommodityCategory.Unknow);
                        double symMultiplePrice = 0;
                        double price = 0;
                        double basePrice = 0;
                        double adjPrice = 0;
                        double adjTriggerPrice = 0;
                        price = Price;
                        adjPrice = price;
                        basePrice = adjPrice;
                        adjTriggerPrice = TriggerPrice;

                        //處理OrderGroup top(ptr)的倍數
                        symMultiplePrice = MultiplePrice * symInfo.MultiplePrice;

                        //處理讓價
                        if (DoAllowance)
                        {
                            // The concession is applied before the multipliers, and the last
                            // argument is true for any action other than a sell. The trigger price
                            // is not shifted by the concession.
                            adjPrice = Setting.ConcessionCalculator.GetConcessionPrice(symbol.SymbolID, price,
                                OrderSetting.AllowancePoint,
                                Action != BuySell.Sell);
                            basePrice = adjPrice;
                            InfoLog?.Invoke(string.Format("建立委託單(PELRATOR) 處理讓價點數: 商品={0}, 讓價前價格={1}, 讓價後價格={2}", symInfo.SymbolName, price, adjPrice));
                        }

                        //根據ptr調整價格
                        if (symMultiplePrice != 1)
                        {
                            // Example: an order multiple of 2 and a leg multiple of 3 give 6,
                            // turning a price of 10 into 60. Multiples of 2 and 0.5 give 1, so
                            // this block is skipped.
                            adjPrice = adjPrice * symMultiplePrice;
                            adjTriggerPrice = adjTriggerPrice * symMultiplePrice;
                            InfoLog?.Invoke(string.Format("建立委託單(PELRATOR) 委託價格倍數: 商品={0}, 價格倍數={1}(組合商品倍數:{2}*委託商品倍數:{3}), 價格調整={4}=>{5} ,觸發價={6}=>{7}",
                                    symInfo.SymbolName, symMultiplePrice, symInfo.MultiplePrice, MultiplePrice, basePrice, adjPrice, TriggerPrice, adjTriggerPrice));
                        }

                        //根據qty調整數量
                        int qty;
                        // Quantity times the account multiple times the leg quantity, cast to int,
                        // so any fractional part is dropped. Example: 3 × 2 × 1 = 6.
                        qty = (int)(Quantity * acctInfo.MultipleQty * symInfo.Qty);
                        InfoLog?.Invoke(string.Format("建立委託單(PELRATOR) 組合下單數量: 商品={0}, 商品數量倍數={1}, 委託數量={2}, 帳號={3}, 帳號數量倍數={4}",
                            symInfo.SymbolName, symInfo.Qty, Quantity, acctInfo.Key, acctInfo.MultipleQty));

                        //處理下單自動分批
                        int autoSpliteOrderQty;
                        autoSpliteOrderQty = OrderSetting.AutoSpliteOrder;

                        // When no batch size is configured, a limit order on a symbol whose
                        // category is Option is split into batches of 5.
                        if (Ptype == OrderPType.Limit && symbol.Cate == CommodityCategory.Option && autoSpliteOrderQty == 0)
                        {
                            autoSpliteOrderQty = 5;
                        }

                        // Checked after the cast, so a product below 1 fails the whole master
                        // order.
                        if (qty <= 0)
                        {
                            errMsg = "下單失敗，原因:實際送單數量為0";
                            WarningLog?.Invoke(errMsg);
                            return false;
                        }

                        // Example: qty 12 with a batch size of 5 produces children of 5, 5 and 2.
                        // With a batch size of 0, a single child of 12 is produced.
                        while (qty > 0)
                        {
                            if (acctInfo.Broker == null)
                            {
                                errMsg = string.Format("下單失敗--[{0}] 無法取得連線", acctInfo.Key);
                                WarningLog?.Invoke(errMsg);
                                return false;
                            }

                            int orderQty = qty;
                            if (autoSpliteOrderQty > 0)
                            {
                                if (autoSpliteOrderQty < qty)
                                    orderQty = autoSpliteOrderQty;

                                qty = qty - orderQty;
                            }
                            else
                            {
                                qty = 0;
                            }

                            //如果是賣就把qty轉成負的
                            if (symInfo.BS == BuySell.Sell)
                            {
                                // The sign comes from the leg's own BS, not from Action, so a sell
                                // leg inside a buy order still gets negative quantities.
                                orderQty = -orderQty;
                            }

                            Symbol tempsymbol = symbol;

                            // Uses the price after concession and multipliers; OrigPrice below
                            // keeps the caller's original price.
                            Order order = acctInfo.Broker.CreateOrder(AccRec.FetchAccRec(acctInfo.Key), tempsymbol, adjPrice, orderQty,
                                Ptype, this.Etype, this.Tif, Log);
                            order.OrderGroupName = OrderGroupName;
                            order.TradeID = TradeID;
                            order.OrderID = OrderID;
                            order.O_TriggerPrice = adjTriggerPrice;
                            // Records the combined quantity multiplier used for this child.
                            order.MultipleQty = acctInfo.MultipleQty * symInfo.Qty;
                            order.MultiplePrice = symMultiplePrice;
                            order.OrigPrice = OrigOrderPrice;
                            order.Broker = acctInfo.Broker;
                            order.PreDeal = OrderSetting.PreDeal;
                            order.OrigQuantity = OrigOrderQty;
                            orders.Add(order);
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                errMsg = string.Format("下單失敗，原因:{0}", ex.Message);
                WarningLog?.Invoke(errMsg);
                return false;
            }

            // Assigned only after both loops finish without error.
            Orders = orders;

            return true;
        }

        /// <summary>
        /// Returns the total quantity across all account-and-leg pairs, not the number of child
        /// orders, and ignores batch splitting. Example: Quantity 3, two accounts with multiple 1
        /// and two legs with Qty 1 give 12.
        /// </summary>
        public int GetTrueOrderCount()
        {
            int orderCount = 0;
            //先產生帳號
            foreach (var acctInfo in AccountInfos)
            {
                //掃描商品
                foreach (var symInfo in OrderSymbolInfos)
                {                   
                    int qty = 0;
                    qty = (int)(Quantity * acctInfo.MultipleQty * symInfo.Qty);
                    orderCount = orderCount + qty;
                }
            }
            return orderCount;
        }

        /// <summary>
        /// Turns a leg template into a concrete symbol name. Weekly option prefixes are rewritten
        /// first. Then each entry in Modes replaces its delimited placeholder, and an unknown mode
        /// or a failed lookup returns false. With no Modes, the prefix-rewritten text is returned.
        /// </summary>
        private bool TryTransSymbolName(Core.Setting.BaseSetting setting, 
            SymbolMod symbolMod, 
            double price, 
            out string symbolName)
        {
            symbolName = "";
            string symbol = symbolMod.Original;

            if (symbol.StartsWith("TXOW."))
            {
                DateTime now = DateTime.Now;
                // Before 14:40 local time a TXOW. template uses the expiring-week rule; from 14:40
                // on it uses the current-week rule.
                if (now.Hour*100+ now.Minute < 1440)
                {
                    symbol = TransToExpiringWeekOptionSymbol(symbol);
                }
                else
                {
                    symbol = TransToNowWeekOptionSymbol(symbol);
                }
            }

            // A TXOW. template has already become TXO. or TX<n>. by this point, so only templates
            // that began with TXON. match here.
            if (symbol.StartsWith("TXON."))
            {
                symbol = TransToNowWeekOptionSymbol(symbol);
            }

            //轉換特徵週月份及履約價
            foreach (var kvp in symbolMod.Modes)
            {
                switch (kvp.Key)
                {
                    case SymbolSettingType.SwitchMonth:
                        string newMonth;
                        if (
                            !setting.TryGetSwitchMonthModeYM(kvp.Value, //kvp.Value是候選商品的名稱
                                out newMonth))
                        {
                            WarningLog?.Invoke(string.Format("商品名稱轉換-無法轉換商品月份: 商品模組={0}", symbolMod.Original));
                            return false;
                        }

                        // The placeholder is the mode value wrapped on both sides by
                        // CHARACTER_SWITCH_MONTH, and every occurrence is replaced.
                        string key = string.Format("{0}{1}{2}", SymbolMod.CHARACTER_SWITCH_MONTH, kvp.Value, SymbolMod.CHARACTER_SWITCH_MONTH);
                        symbol = symbol.Replace(key, newMonth);
                        symbolName = symbol;
                        break;

                    case SymbolSettingType.StrikePrice:
                        string mode = kvp.Value;
                        int offset = 0;

                        char[] symbols = new char[] { '+', '-' };
                        // A value such as "name+2" or "name-2" splits into the base "name" and an
                        // offset of 2 or -2. Without a sign the offset stays 0, and an offset that
                        // fails to parse also becomes 0.
                        string[] pars = mode.Split(symbols);
                        if (pars.Count() == 2)
                        {
                            int.TryParse(pars[1], out offset);
                            if (mode.Contains("-"))
                                offset = -offset;
                            mode = pars[0];
                        }

                        Core.Setting.Future.StrikePrice.StrikePriceMode spMode;
                        // Find receives price by ref and may move it to the selected strike before
                        // ToTwNormal formats it.
                        if (!((Dictionary<string, Core.Setting.Future.StrikePrice.StrikePriceMode>)setting.StrikePriceModelGroup).TryGetValue(mode,
                            out spMode)
                            || !spMode.Find(ref price, offset)) 
                        {
                            WarningLog?.Invoke(string.Format("商品名稱轉換-無法轉換履約價模組: 商品模組={0}", symbolMod.Original));
                            return false;
                        }

                        key = string.Format("{0}{1}{2}", SymbolMod.CHARACTER_STRIKE_PRICE, kvp.Value, SymbolMod.CHARACTER_STRIKE_PRICE);
                        symbol = symbol.Replace(key, spMode.ToTwNormal(price));
                        symbolName = symbol;
                        break;

                    // Any other mode kind, including group legs, stops the translation.
                    default:
                        WarningLog?.Invoke(string.Format("商品名稱轉換-組合商品或未知的商品模組: {0}:{1}", kvp.Key, kvp.Value));
                        return false;
                }
            }

            symbolName = symbol;
            return true;
        }
        /// <summary>
        /// Counts today's option week within the current month, moving to the next week only on the
        /// day after each Wednesday. Week 3 produces "TXO."; any other week produces
        /// "TX&lt;wk&gt;.". The template text after its five-character prefix is appended.
        /// </summary>
        private string TransToExpiringWeekOptionSymbol(string symbol)
        {
            //當今年月
            DateTime now = DateTime.Now;

            //做起始日與結束日, -> DayOfWeek Enume:
            //Sunday = 0; Monday = 1; Tuesday = 2; Wednesday = 3;
            //Thursday = 4; Friday = 5; Saturday = 6
            DateTime dateStart = new DateTime(now.Year, now.Month, 1, 0, 0, 0);
            DateTime dateEnd = dateStart.AddMonths(1).AddDays(-1);

            //週，即將到期(<=【最近1天】)即往下一週
            int wk = 1;
            bool nextDayIsExpiringWeek = false ;//下一天到期星期
            // Steps day by day from the 1st of the month up to today. It always stops, because
            // today falls in the same month.
            while (true)
            {
                // Example: if the month starts on a Monday, the first Wednesday is the 3rd. On the
                // 3rd wk is still 1 (TX1); on the 4th it becomes 2.
                if (nextDayIsExpiringWeek)
                {
                    wk++;
                    nextDayIsExpiringWeek = false;
                    // Measured from the Thursday being processed. Example: a 31-day month with
                    // Wednesdays on 1, 8, 15, 22 and 29. wk reaches 5 on the 23rd with 8 days left
                    // and is kept. It reaches 6 on the 30th with 1 day left and is reset to 1.
                    if (wk >= 5)//預防錯誤，曾有 TX5 之例
                    {
                        if ( (dateEnd - dateStart).TotalDays< 6 ) //如果最後一個禮拜本身不滿 6 天，改算成第一週
                        {
                            wk = 1;
                        }
                    }
                }

                //週三
                if (dateStart.DayOfWeek == DayOfWeek.Wednesday)
                {
                    nextDayIsExpiringWeek = true;
                }

                //比較同一號的週幾 
                if (dateStart.Day == now.Day)
                {
                    break;
                }

                dateStart = dateStart.AddDays(1);
            }
            //改日期
            if (wk == 3)
            {                                               
                symbol = string.Format("TXO.{0}", symbol.Substring(5));
            }
            else
            {
                symbol = string.Format("TX{0}.{1}", wk, symbol.Substring(5));
            }

            return symbol;
        }


        /// <summary>
        /// Same walk as the expiring-week rule, except the week count rises on each Wednesday
        /// itself. On a Wednesday the result therefore already names the following week.
        /// </summary>
        private string TransToNowWeekOptionSymbol(string symbol)
        {
            //當今年月
            DateTime now = DateTime.Now;

            //做起始日與結束日, -> DayOfWeek Enume:
            //Sunday = 0; Monday = 1; Tuesday = 2; Wednesday = 3;
            //Thursday = 4; Friday = 5; Saturday = 6
            DateTime dateStart = new DateTime(now.Year, now.Month, 1, 0, 0, 0);
            DateTime dateEnd = dateStart.AddMonths(1).AddDays(-1);

            //週
            int wk = 1;
            while (true)
            {
                //週三
                if (dateStart.DayOfWeek == DayOfWeek.Wednesday)
                {
                    wk++;
                    if (wk >= 5)//預防錯誤，曾有 TX5 之例
                    {
                        // Resets when fewer than 7 days remain from that Wednesday to the last day
                        // of the month. Otherwise wk can reach 5 or more.
                        if ((dateEnd - dateStart).TotalDays < 7) //本該下週卻是本月最後一週
                        {
                            wk = 1;
                        }
                    }
                }

                //比較同一號的週幾 
                if (dateStart.Day == now.Day)
                {
                    break;
                }

                dateStart = dateStart.AddDays(1);
            }
            //改日期
            if (wk == 3)
            {
                // Same naming rule: week 3 becomes TXO., and any other week becomes TX<wk>.
                symbol = string.Format("TXO.{0}", symbol.Substring(5));
            }
            else
            {
                symbol = string.Format("TX{0}.{1}", wk, symbol.Substring(5));
            }           

            return symbol;
        }

        /// <summary>
        /// Works out the next state from an order reply. It does not assign State, except in the
        /// AutoSwitching full-fill branch. Checks run in order and the first match wins, so a
        /// SendOK received in Cancelling, Modify_Cancelling or AutoSwitching keeps that state.
        /// </summary>
        public MasterOrderState GetUpdateStateByOrderReply(OrderReplyFlag flag)
        {
            if (State == MasterOrderState.Washing)
            {
                // 沖銷單狀態為正在沖銷時，由沖銷檢查才能判定 
                return MasterOrderState.Washing;
            }

            if (State == MasterOrderState.Sending)
            {
                if (flag == OrderReplyFlag.SendOK)
                {
                    return MasterOrderState.SendOK;
                }
            }

            if (State == MasterOrderState.Cancelling)
            {
                if (flag == OrderReplyFlag.SendOK)
                {
                    return MasterOrderState.Cancelling;
                }
            }

            if (State == MasterOrderState.Modify_Cancelling)
            {
                if (flag == OrderReplyFlag.SendOK)
                {
                    return MasterOrderState.Modify_Cancelling;
                }
            }

            if (State == MasterOrderState.AutoSwitching)
            {
                if (flag == OrderReplyFlag.SendOK)
                {
                    return MasterOrderState.AutoSwitching;
                }
            }

            // Applies only to a single child order: a failure or system delete with nothing filled
            // rejects the master order.
            if (IsMergeOrder == false)
            {
                // Reject 只會發生再IB方，子單只要整體遭Reject，表示其他委託也Reject(即使人工單送出也一樣)
                if (flag == OrderReplyFlag.OrderFail || flag == OrderReplyFlag.SystemDelete)
                {
                    if (DealedQty == 0)       //因要考慮new, new, change, change, change_reject, rst 的狀況(暫時容許子單全遭拒，造成部份成交)

                    {
                        return MasterOrderState.Rejected;
                    }
                }
            }

            if (State == MasterOrderState.AutoSwitching)
            {
                // Stays AutoSwitching while part remains open and some has been cancelled. Fully
                // filled with nothing cancelled is DealAll. Otherwise, TurnMarket on a non-group
                // order returns to PreOrder, and anything else closes as DealAll or Canceled
                // depending on whether anything filled.
                if ((Quantity - DealedQty - CanceledQty) > 0 && CanceledQty > 0)
                {
                    return MasterOrderState.AutoSwitching;
                }
                else if ((Quantity - DealedQty) <= 0 && CanceledQty <= 0)
                {
                    return State = MasterOrderState.DealAll;
                }
                else
                {
                    if (AutoMarketOrderMode == EAutoMarketOrderMode.TurnMarket
                        && !IsGroupSymbol && !IsAccountGroup)
                    {
                        return MasterOrderState.PreOrder;
                    }
                    else
                    {
                        if (DealedQty > 0)
                        {
                            return MasterOrderState.DealAll;
                        }
                        else
                        {
                            return MasterOrderState.Canceled;
                        }
                    }
                }
            }
            else
            {
                if (flag == OrderReplyFlag.CancelOK
                    || flag == OrderReplyFlag.OrderFail || flag == OrderReplyFlag.SystemDelete)
                {
                    // Example: Quantity 5, DealedQty 2, CanceledQty 3 on CancelOK leaves nothing
                    // open, and 3 < 5 gives DealAll. With DealedQty 0 and CanceledQty 5 the result
                    // is Canceled.
                    if ((Quantity - DealedQty - CanceledQty) <= 0)
                    {
                        if (CanceledQty >= Quantity)
                        {
                            return MasterOrderState.Canceled;
                        }
                        else
                        {
                            return MasterOrderState.DealAll;
                        }
                    }
                }



                // 組合商品與帳號群組單，因IB回報為copy，不採用原本的成交數量相減做判斷
                if (IsAccountGroup || IsGroupSymbol)
                {
                    // For group orders, any fill closes the order as DealAll.
                    if (DealedQty > 0)
                    {
                        InfoLog?.Invoke("成交處理(MasterOrder): 組合商品或帳號群組單-設置完全成交");
                        return MasterOrderState.DealAll;
                    }
                }

            }

            // Fallback for every other case, including replies other than SendOK while in Sending.
            if (DealedQty == 0)
            {
                return MasterOrderState.OrderOK;
            }
            else
            {
                return MasterOrderState.PartDeal;
            }
        }

        /// <summary>
        /// Same rules for deal replies, except the flag is never examined and the full-fill or
        /// full-cancel branches also write State.
        /// </summary>
        public MasterOrderState GetUpdateStateByDealReply(DealReplyFlag flag)
        {
            if (State == MasterOrderState.Washing)
            {
                // 沖銷單狀態為正在沖銷時，由沖銷檢查才能判定 
                return MasterOrderState.Washing;
            }

            if (State == MasterOrderState.AutoSwitching)
            {
                if ((Quantity - DealedQty - CanceledQty) > 0 && CanceledQty > 0)
                {
                    return MasterOrderState.AutoSwitching;
                }
                else if ((Quantity - DealedQty) <= 0 && CanceledQty <= 0)
                {
                    return State = MasterOrderState.DealAll;
                }
                else
                {
                    if (AutoMarketOrderMode == EAutoMarketOrderMode.TurnMarket
                        && !IsGroupSymbol && !IsAccountGroup)
                    {
                        return MasterOrderState.PreOrder;
                    }
                    else
                    {
                        if (DealedQty > 0)
                        {
                            return MasterOrderState.DealAll;
                        }
                        else
                        {
                            return MasterOrderState.Canceled;
                        }
                    }
                }
            }
            else
            {
                if ((Quantity - DealedQty - CanceledQty) <= 0)
                {
                    if (CanceledQty >= Quantity)
                    {
                        return State = MasterOrderState.Canceled;
                    }
                    else
                    {
                        return State = MasterOrderState.DealAll;
                    }
                }

                if (IsAccountGroup || IsGroupSymbol)
                {
                    if (DealedQty > 0)
                    {
                        InfoLog?.Invoke("成交處理(MasterOrder): 組合商品或帳號群組單-設置完全成交");
                        return MasterOrderState.DealAll;
                    }
                }
            }

            if (DealedQty == 0)
            {
                return MasterOrderState.OrderOK;
            }
            else
            {
                return MasterOrderState.PartDeal;
            }
        }

        public void RecordLog(string txt)
        {
            // Appends one line stamped to microsecond precision, ending in a newline.
            Log += string.Format("{0:yyyy/MM/dd HH:mm:ss:ffffff} {1}\n", DateTime.Now, txt);
        }

        /// <summary>
        /// Joins account keys, and leg descriptions, with "|". Each leg shows its name, side, price
        /// multiple and quantity multiple.
        /// </summary>
        public override string ToString()
        {
            string accountInfo = "";
            string tempStr = "";
            foreach (var accountInfoTemp in AccountInfos)
            {
                accountInfo += tempStr + accountInfoTemp.Key;
                tempStr = "|";
            }

            string symbolInfo = "";

            tempStr = "";
            foreach (var symInfoTemp in OrderSymbolInfos)
            {
                symbolInfo = symbolInfo + tempStr + symInfoTemp.SymbolName + "(" + symInfoTemp.BS + ", " + symInfoTemp.MultiplePrice + ", " + symInfoTemp.Qty + ")";
                tempStr = "|";
            }

            return string.Format("OrderGroupName={0}, TradeID={1}, OrderID={2}, Account={3}, AcctInfos={4}, Exch={5}, MC_Symbol={6}, SymbolInfos={7}",
                OrderGroupName, TradeID, OrderID, Account, accountInfo, Exchange, MC_SymbolName, symbolInfo);
        }

    }
}
