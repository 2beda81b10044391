using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using ATPluginInterface;
using Core.BaseBroker;
using Core.BaseImplMCTP.AP_Side.TraderAdditionalForm;
using Core.BaseImplMCTP.Tools;
using Core.PELRATOR;
using libZENTEDEXQuoteApi;
using OrderSide = Core.BaseImplMCTP.Tools.OrderSide;

namespace Core.BaseImplMCTP
{
    /// <summary>
    /// The trading plug-in the host creates: it registers the broker, builds PELRATOR on the
    /// host's thread and turns the host's calls into PELRATOR's, and PELRATOR's replies into the
    /// host's callbacks.
    /// </summary>
    [ComVisible(true)]
    public abstract class BaseImplMCTP : MTPA_ITradingPlugin, MTPA_ITradingPluginInfo
    {
        /// <summary>
        /// The key PELRATOR hands to its verify and wash APIs, and the quote client checks.
        /// </summary>
        private const string API_ALLOW_KEY = "827A47D3-F6E8-4D77-A60A-08B022723A6A";
        /// <summary>
        /// The data feed's named pipe the quote client reads ticks from.
        /// </summary>
        public const string QUOTE_PIPE_NAME = "ZENTEDEXQuote";
        private const int QUOTE_CONNECT_TIMEOUT = 5000;

        private MTPA_HOST_ITradingPlugin _host;
        private Core.PELRATOR.PELRATOR _pelrator;
        private ZENTEDEXQuoteApi _quoteApi;
        private bool _wasConnected;

        private readonly object _tempLock = new object();
        private readonly Dictionary<int, TempOrder> _orders = new Dictionary<int, TempOrder>();
        private readonly SortedList<string, TempOrder> _positions = new SortedList<string, TempOrder>();

        protected abstract string _DefaultArkID { get; }

        public abstract string PropertyWindowCLSID { get; }

        protected abstract void RegisterBroker(BrokerManager manager);

        /// <param name="flag">Passed as true by both plug-ins; nothing in the tree reads it.</param>
        protected BaseImplMCTP(MCKind kind, string commonRegKey, string defaultLogPath, Icon appIcon, string caption, bool flag, params ETradeModule[] modules)
        {
            // Brokers are created by name when PELRATOR starts, so the type must be known first.
            RegisterBroker(BrokerManager.Manager);

            // The host creates the plug-in on its UI thread; PELRATOR's hidden control, and so every
            // reply it posts through BeginInvoke, belongs to this thread.
            _pelrator = new Core.PELRATOR.PELRATOR(kind, modules, commonRegKey, API_ALLOW_KEY, _DefaultArkID, defaultLogPath);
            _pelrator.OnBrokerState += Pelrator_OnBrokerState;
            _pelrator.OnOrderReply += Pelrator_OnOrderReply;
            _pelrator.OnDealReply += Pelrator_OnDealReply;
            _pelrator.OnModifyOrderFailed += Pelrator_OnModifyOrderFailed;
            _pelrator.OnAccountList += Pelrator_OnAccountList;
            _pelrator.OnQueryInventoryReply += Pelrator_OnQueryInventoryReply;

            // Wash and stop orders watch prices from the data feed.
            _quoteApi = new ZENTEDEXQuoteApi(API_ALLOW_KEY);
            _quoteApi.OnReceive += _pelrator.QuoteApi_OnReceive;
            _pelrator.OnWashSubscribeQuotation += (exch, symbol) => _quoteApi.FunSubscribeCommodity(exch, symbol, true, true);
            _pelrator.OnWashUnsubscribeQuotation += (exch, symbol) => _quoteApi.FunSubscribeCommodity(exch, symbol, false, true);
            _quoteApi.FunInitalQuot((int)libOrderVerifyApi.EnBrokerage.EB_PRESIDENT, QUOTE_PIPE_NAME);
            _quoteApi.Connect(QUOTE_CONNECT_TIMEOUT);
        }

        #region MTPA_ITradingPluginInfo

        public MTPA_OrdrsProcessingBasis OrdresProcessingBasis
        {
            get { return MTPA_OrdrsProcessingBasis.eMTPA_OPB_PerPositionBasis; }
        }

        #endregion

        #region MTPA_ITradingPlugin

        public void SetHost(MTPA_HOST_ITradingPlugin Host)
        {
            _host = Host;
        }

        public bool IsConnected
        {
            get { return _pelrator.IsConnected; }
        }

        public void Connect(object connectionParams)
        {
            _pelrator.Start();
        }

        public void Disconnect()
        {
            _pelrator.Close();
        }

        public string[] GetAccountList()
        {
            return _pelrator.GetAccountList();
        }

        public bool PlaceOrder(MTPA_SOrder3 Order, MTPA_MCSymbolInfo2 SymbolInfo)
        {
            // The chart's trader parameters pick the account and the order module.
            var param = _host?.TraderAdditionalParams as TraderAdditionalParams;
            string account = param?.Account ?? "";
            string orderGroupName = param?.OrderModule ?? "";
            string symbol = GetSymbol(SymbolInfo);

            var temp = new TempOrder(symbol, SymbolInfo, account, Order.OrderID, Order)
            {
                OrderPrice = Order.LimitPrice,
                TriggerPrice = Order.StopPrice
            };
            lock (_tempLock)
            {
                _orders[Order.OrderID] = temp;
            }

            BuySell action = Order.Side == OrderSide.Buy ? BuySell.Buy : BuySell.Sell;
            OrderEType etype = Order.EntryType == OrderEntryType.Exit ? OrderEType.Exit : OrderEType.Entry;
            TimeInForce tif = Order.Category == OrderPType.Market ? TimeInForce.IOC : TimeInForce.ROD;
            return _pelrator.PlaceOrder(Order.OrderID, account, SymbolInfo.Exchange, symbol, orderGroupName, Order.Category, tif, action, etype, Order.LimitPrice, Order.StopPrice, Order.Quantity);
        }

        public int ModifyOrder(int OrderID, double LimitPrice, double StopPrice, int Quantity)
        {
            return _pelrator.ModifyOrder(OrderID, LimitPrice, StopPrice, Quantity);
        }

        public void CancelOrder(int OrderID)
        {
            _pelrator.CancelOrder(OrderID);
        }

        public void CancelAllOrder()
        {
            _pelrator.CancelAllOrder();
        }

        public void QueryInventory()
        {
            _pelrator.QueryInventory();
        }

        public bool GetPosition(int Index, ref string Account, ref string Symbol, ref int Quantity, ref double AvgPrice)
        {
            lock (_tempLock)
            {
                if (Index < 0 || _positions.Count <= Index)
                    return false;

                TempOrder pos = _positions.Values[Index];
                Account = pos.Account;
                Symbol = pos.Symbol;
                Quantity = (int)pos.DealQty;
                AvgPrice = pos.AvgPrice;
                return true;
            }
        }

        #endregion

        /// <summary>
        /// The chart's futures symbol: the root, then the month letter and the last digit of the
        /// year of its expiry, e.g. TXF expiring in March 2027 gives TXFH7. A symbol with no expiry
        /// is its root.
        /// </summary>
        private static string GetSymbol(MTPA_MCSymbolInfo2 info)
        {
            if (info.Expiry == default(DateTime))
                return info.Root;
            return info.Root + (RFSymbolMonth)info.Expiry.Month + info.Expiry.Year % 10;
        }

        #region PELRATOR events

        private void Pelrator_OnBrokerState(StateFlag flag, string message)
        {
            MessageLevel level;
            switch (flag)
            {
                case StateFlag.ConnectOK:
                    level = MessageLevel.ConnectReady;
                    _wasConnected = true;
                    break;
                case StateFlag.Connecting:
                case StateFlag.LoginOK:
                    level = MessageLevel.ConnectRetrying;
                    break;
                case StateFlag.ConnectError:
                case StateFlag.Disconnect:
                case StateFlag.ConnectFail:
                    level = _wasConnected ? MessageLevel.ConnectBroken : MessageLevel.ConnectFail;
                    _wasConnected = false;
                    break;
                default:
                    level = MessageLevel.Information;
                    break;
            }
            _host?.Message(level, message);
        }

        private void Pelrator_OnOrderReply(MasterOrderState state, int orderId, string orderNo, double orderPrice, double triggerPrice, string message)
        {
            lock (_tempLock)
            {
                TempOrder temp;
                if (_orders.TryGetValue(orderId, out temp))
                {
                    temp.OrderPrice = orderPrice;
                    temp.TriggerPrice = triggerPrice;
                }
            }
            _host?.OnOrderReply(orderId, orderNo, state.ToString(), orderPrice, triggerPrice, message);
        }

        private void Pelrator_OnDealReply(MasterOrder masterOrder, string orderNo, DealReplyData deal, string message)
        {
            TempOrder temp;
            lock (_tempLock)
            {
                if (!_orders.TryGetValue(masterOrder.OrderID, out temp))
                    return;
                // Bought quantities count up and sold ones down, with the amount signed alike.
                int sign = masterOrder.Action == BuySell.Buy ? 1 : -1;
                temp.DealQty += sign * deal.ThisQty;
                temp.TotalAmount += sign * deal.ThisAmount;
                temp.LastDealPrice = deal.ThisDealPrice;
            }
            _host?.OnOrderFilled(temp.OrderID, temp.DealQty_Track, temp.AvgPrice, temp.LastDealPrice_Track);
        }

        private void Pelrator_OnModifyOrderFailed(int orderId, double oriPrice, double oriTriggerPrice, int oriQuantity)
        {
            _host?.OnModifyFailed(orderId, oriPrice, oriTriggerPrice, oriQuantity);
        }

        private void Pelrator_OnAccountList(string broker, string[] accounts, string msg)
        {
            _host?.Update(MTPA_UpdatableItems.eMTPA_UI_Accounts);
        }

        private void Pelrator_OnQueryInventoryReply(RpInventory[] deals, BrokerWrapper broker)
        {
            // Replies come one for each account and market (domestic, foreign); like PELRATOR's
            // own inventory, each sets the rows of the accounts and symbols it reports.
            var rows = new Dictionary<string, TempOrder>();
            foreach (var inv in deals)
            {
                var row = new TempOrder(inv.Symbol.SymbolCode, null, inv.Account.AccKey, 0, default(MTPA_SOrder3));
                TempOrder pos;
                if (!rows.TryGetValue(row.Key, out pos))
                    rows.Add(row.Key, pos = row);
                int sign = inv.BuySell == BuySell.Buy ? 1 : -1;
                pos.DealQty += sign * inv.Quantity;
                pos.TotalAmount += sign * inv.Quantity * inv.Price;
            }
            lock (_tempLock)
            {
                foreach (var kv in rows)
                    _positions[kv.Key] = kv.Value;
            }
            _host?.Update(MTPA_UpdatableItems.eMTPA_UI_Positions);
        }

        #endregion
    }
}
