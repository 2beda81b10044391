/*
 * Setting wraps a FutureSetting or StockSetting chosen by ETradeModule, re-raises its events with
 * extra context and forwards account, order and inventory queries to it. Building a Setting also
 * starts a background thread that clears midnight-clear alarms once per calendar day. Inventory
 * arrives two ways, both filtered by a market predicate chosen per module: LoadInventory nets
 * broker records per account, symbol and kind, and UpdateInventory applies single fills.
 * SettingList holds one Setting per module, merges their account groups under a module-name prefix
 * and resolves order settings across modules.
 */
using Core.BaseBroker;
using Core.BusinessLogic.Concession;
using Core.Setting;
using Core.Setting.Alarm;
using Core.Setting.BrokerConnect;
using Core.Setting.Inventory;
using Core.Setting.OrderAccount;
using Core.Setting.OrderGroupList;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Core.PELRATOR.SettingList
{
    public class Setting : IDisposable
    {
        BaseSetting _setting;
        /// <summary>
        /// Defaults to 0, which is Future, until the constructor assigns the real module.
        /// </summary>
        ETradeModule _module = 0;
        /// <summary>
        /// Set in the constructor to the MarketType overload of CheckFutureInventorySymbol or
        /// CheckStockInventorySymbol; both inventory paths drop records whose market fails it.
        /// </summary>
        private Func<MarketType, bool> AllowInventorySymbol;

        public BaseSetting Base { get { return _setting; } }
        public ETradeModule Module { get { return _module; } }
        public ConcessionCalculator ConcessionCalculator { get; private set; }

        #region Create/Release

        public delegate void BrokerConnectTestEvent(Setting set, BrokerConnectInformation info);
        public delegate void AccountGroupEvent(string settingName, Dictionary<string, OrderAccountGroup> list);
        public delegate void DisconnectBrokerEvent(string[] brokers, bool checkOrder);

        /// <summary>
        /// Holds module.ToString(), e.g. "Stock"; sent as settingName with OnAccountGroup, where
        /// SettingList uses it as the key prefix.
        /// </summary>
        private string name = "";
        /// <summary>
        /// The BaseSetting must exist before its events are hooked and before its AlarmManager is
        /// handed to the reset thread. A module other than Future or Stock throws
        /// NotSupportedException before either step.
        /// </summary>
        public Setting(BaseBroker.MCKind kind, ETradeModule module, string caption, string regPath, string defaultLogPath)
        {
            this._module = module;
            name = module.ToString();
            switch (module)
            {
                case ETradeModule.Future: _setting = new FutureSetting(kind, regPath, caption, defaultLogPath);
                    this.AllowInventorySymbol = CheckFutureInventorySymbol;
                    this.ConcessionCalculator = new ConcessionCalculator(BusinessLogic.Concession.Module.Future);
                    break;
                case ETradeModule.Stock: _setting = new StockSetting(kind, regPath, caption, defaultLogPath);
                    this.AllowInventorySymbol = CheckStockInventorySymbol;
                    this.ConcessionCalculator = new ConcessionCalculator(BusinessLogic.Concession.Module.Stock);
                    break;
                default:
                    throw new NotSupportedException(string.Format("PELRATOR 並未支援{0}模組", module));
            }

            _setting.OnAccountGroup += Setting_OnAccountGroup;
            _setting.OnBrokerConnectTest += Setting_OnBrokerConnectTest;
            _setting.OnDisconnectBroker += Setting_OnDisconnectBroker;

            // A background thread, so it does not keep the process alive; it receives the
            // AlarmManager as its start argument.
            _resetAlarmThread = new Thread(ResetAlarm);
            _resetAlarmThread.IsBackground = true;
            _resetAlarmThread.Start(_setting.AlarmManager);
        }

        private Thread _resetAlarmThread;
        /// <summary>
        /// Loops without end: each pass clears every account and order alarm marked MidnightClear
        /// whose LastTraceDate is not today and stamps it with today, then sleeps until the next
        /// local midnight. Example: a pass at 23:30 sleeps 30 minutes; the pass at 00:00 finds
        /// yesterday's date on such alarms and clears them.
        /// </summary>
        private void ResetAlarm(object obj)
        {
            while (true)
            {
                var dnow = DateTime.Now;
                Log($"重設警示開始，執行時間：{dnow.ToString("yyyy/MM/dd HH:mm:ss")}");
                try
                {
                    var alarmManager = obj as AlarmManager;
                    // The continue still runs the finally block, so a missing manager waits until
                    // midnight instead of spinning.
                    if (alarmManager == null)
                        continue;

                    foreach (var info in alarmManager.AccountAlarms)
                    {
                        if (info.MidnightClear)
                        {
                            // Stamping today's date means a second pass on the same day leaves the
                            // alarm untouched.
                            if (info.LastTraceDate.Date != dnow.Date)
                            {
                                info.LastTraceDate = dnow.Date;
                                info.Clear();
                            }
                        }
                    }

                    foreach (var info in alarmManager.OrderAlarms)
                    {
                        if (info.MidnightClear)
                        {
                            if (info.LastTraceDate.Date != dnow.Date)
                            {
                                info.LastTraceDate = dnow.Date;
                                info.Clear();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and the loop carries on; the finally block still schedules
                    // the next pass.
                    WarningLog($"重設警示發生錯誤: {ex.Message}\n{ex.StackTrace}");
                }
                finally
                {
                    // The wait is measured from the pass's start time: a pass begun at 23:59:59
                    // sleeps one second.
                    var targetDate = dnow.Date.AddDays(1);
                    Log($"重設警示完成，下次執行時間：{targetDate.ToString("yyyy/MM/dd HH:mm:ss")}");
                    Thread.Sleep(targetDate - dnow);
                }
            }
        }

        /// <summary>
        /// Goes through the same Dispose path, so the registry is still saved if Dispose was never
        /// called.
        /// </summary>
        ~Setting()
        {
            Dispose(false);
        }

        public event BrokerConnectTestEvent OnBrokerConnectTest;

        /// <summary>
        /// Re-raised with this Setting as sender, so listeners can tell which module's broker was
        /// tested.
        /// </summary>
        private void Setting_OnBrokerConnectTest(BrokerConnectInformation info)
        {
            if (OnBrokerConnectTest != null)
                this.OnBrokerConnectTest(this, info);
        }

        public event AccountGroupEvent OnAccountGroup;

        private void Setting_OnAccountGroup(Dictionary<string, OrderAccountGroup> list)
        {
            if (OnAccountGroup != null)
                OnAccountGroup(this.name, list);
        }

        public event DisconnectBrokerEvent OnDisconnectBroker;

        /// <summary>
        /// Adds the current CheckOrderDisconnect flag from Common to the broker names.
        /// </summary>
        private void Setting_OnDisconnectBroker(string[] brokers)
        {
            if (OnDisconnectBroker != null)
                OnDisconnectBroker(brokers, Base.Common.CheckOrderDisconnect);
        }

        #endregion

        #region Brokers

        public BrokerConnectInformationList BrokerConnectInformations { get { return _setting.BrokerConnectInformations; } }
        /// <summary>
        /// The wrapper is linked to this Setting before its broker is registered for connect-state
        /// tracking.
        /// </summary>
        public void AddBrokerConnectState(string brokerName, BrokerWrapper bw)
        {
            bw.IncludeSetting(this);
            _setting.AddBrokerConnectState(brokerName, bw.Broker);
        }
        public void SetBrokerConnectState(string brokerName, BaseBroker.StateFlag flag, string message)
        {
            _setting.SetBrokerConnectState(brokerName, flag, message);
        }

        #endregion

        #region AccountGroup

        public void MakeAccountList(BaseBroker.BaseBroker broker)
        {
            _setting.MakeAllOrderAccountList(broker);
        }

        public OrderAccountGroup GetOrderAccountGroup(string groupName)
        {
            return _setting.OrderAccountGroup(groupName);
        }

        public OrderAccountInfo GetOrderAccount(string name)
        {
            return _setting.OrderAccount(name);
        }

        public OrderSetting OrderSetting(string groupName, string symbol)
        {
            return _setting.OrderSetting(groupName, symbol);
        }

        public OrderGroup OrderGroup(string groupName)
        {
            return _setting.OrderGroup(groupName);
        }

        #endregion

        #region Inventory

        public InventoryState GetInventoryState(string account, string symbol, InventoryKind kind = InventoryKind.Net)
        {
            return _setting.GetInventoryState(account, symbol, kind);
        }

        #endregion

        #region Log

        /// <summary>
        /// Logging is skipped while _setting is unset.
        /// </summary>
        public void Log(string txt)
        {
            if (_setting != null)
                _setting.InfoLog(txt);
        }

        public void WarningLog(string txt)
        {
            if (_setting != null)
                _setting.WarningLog(txt);
        }

        #endregion

        public CommonSetting Common { get { return _setting.Common; } }


        #region IDisposable Support

        /// <summary>
        /// Saves the registry once; later calls do nothing. The disposing flag is not read, so the
        /// finalizer path saves as well.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                _setting.SaveRegistry();

                disposedValue = true;
            }
        }

        // 加入這個程式碼正確執行處理，以允許處置 IDisposable。
        public void Dispose()
        {
            Dispose(true);
        }

        bool disposedValue = false;

        #endregion

        /// <summary>
        /// Groups records by account key, symbol ID, symbol code and kind, nets each group with
        /// sells negative, and passes the result to SetInventory. Example: buys of 3 and 2 and a
        /// sell of 4 give 3 + 2 - 4 = 1. Market, account and symbol are all taken from a group's
        /// first record.
        /// </summary>
        internal void LoadInventory(RpInventory[] deals, BrokerWrapper broker)
        {
            var model = deals.GroupBy(k => new { k.Account.AccKey, k.Symbol.SymbolID, k.Symbol.SymbolCode, k.Kind })
                .Select(k => new { k.Key, deals = k.Select(v => v).ToList() });
            foreach (var deal in model)
            {
                var market = deal.deals[0].Market;
                if (AllowInventorySymbol(market))
                {
                    var account = deal.deals.Select(o => o.Account).First();
                    var symbol = deal.deals.Select(o => o.Symbol).First();
                    var kind = deal.Key.Kind;
                    var qty = deal.deals.Sum(o => (o.BuySell == BaseBroker.BuySell.Sell) ? -o.Quantity : o.Quantity);

                    Log($"[{Module}]從券商載入庫存部位: 帳號={account.AccKey}, 商品={symbol.SymbolCode}, 類別={kind}, 數量={qty}");

                    _setting.SetInventory(account, symbol, kind, qty);
                }
            }
        }

        internal void UpdateInventory(DealReplyFlag flag, Order order, DealReplyData deal, string message, BrokerWrapper broker)
        {
            this.Base.InfoLog($"接收庫存更新({Base.Type}Setting): OrderID={order.OrderID},RegID={order.RegID}, DealReplyFlag={flag.ToString()}, DealReplyData={deal}, Msg={message}");

            // Only fills (part or whole) reach inventory. Every other reply flag is logged and
            // dropped.
            if (flag == DealReplyFlag.PartDeal || flag == DealReplyFlag.DealOK)
            {
                if (AllowInventorySymbol(order.Symbol.Market))
                {
                    // Only this fill's ThisQty is applied, signed by side: a sell fill of 2 passes
                    // -2, a buy fill of 2 passes +2.
                    var qty = (order.O_Side1 == OrderSide.Sell) ? -deal.ThisQty : deal.ThisQty;
                    this.Base.UpdateInventory(order.AccRec, order.Symbol, order.InvKind, qty, order);
                }
            }
        }

        /// <summary>
        /// Name-based variants: the future module accepts any symbol name IsTWStock rejects, the
        /// stock module exactly the names it accepts.
        /// </summary>
        private bool CheckFutureInventorySymbol(string symbolName)
        {
            return Symbol.IsTWStock(symbolName) == false;
        }

        /// <summary>
        /// The future module keeps inventory only for the TwFut and FrFut markets.
        /// </summary>
        private bool CheckFutureInventorySymbol(MarketType type)
        {
            return type == MarketType.TwFut || type == MarketType.FrFut;
        }

        private bool CheckStockInventorySymbol(string symbolName)
        {
            return Symbol.IsTWStock(symbolName);
        }

        /// <summary>
        /// The stock module keeps inventory only for the TwStk market.
        /// </summary>
        private bool CheckStockInventorySymbol(MarketType type)
        {
            return type == MarketType.TwStk;
        }
    }

    /// <summary>
    /// Keyed by module, so it holds at most one Setting per module; disposing the list disposes
    /// each Setting.
    /// </summary>
    public class SettingList : Dictionary<ETradeModule, Setting>, IDisposable
    {
        public delegate void BrokerConnectTestEvent(Setting set, BrokerConnectInformation info);
        private bool disposedValue = false;

        private Dictionary<string, OrderSetting> cacheOrderSettingList = new Dictionary<string, OrderSetting>();
        /// <summary>
        /// Account groups of all modules, keyed "[module]group", e.g. "[Future]G1"; each module's
        /// share is rebuilt whenever that module raises OnAccountGroup.
        /// </summary>
        private Dictionary<string, OrderAccountGroup> accountList = new Dictionary<string, OrderAccountGroup>();

        public SettingList()
        {

        }

        ~SettingList()
        {
            Dispose(false);
        }

        /// <summary>
        /// Add throws ArgumentException if a Setting for this module already exists.
        /// </summary>
        public Setting CreateSetting(ETradeModule module, MCKind kind, string caption, string regPath, string defaultLogPath)
        {
            var setting = new Setting(kind, module, caption, regPath, defaultLogPath);
            setting.OnAccountGroup += Set_OnAccountGroup;
            setting.OnBrokerConnectTest += Set_OnBrokerConnectTest;
            this.Add(module, setting);
            return setting;
        }

        public event BrokerConnectTestEvent OnBrokerConnectTest;

        private void Set_OnBrokerConnectTest(Setting set, BrokerConnectInformation info)
        {
            if (OnBrokerConnectTest != null)
                this.OnBrokerConnectTest(set, info);
        }

        /// <summary>
        /// First removes every key whose text right after the opening bracket matches the module
        /// name, then re-adds the new groups. Example: setting "Stock" with group "G1" replaces any
        /// "[Stock]..." entries and adds "[Stock]G1".
        /// </summary>
        private void Set_OnAccountGroup(string setting, Dictionary<string, OrderAccountGroup> list)
        {
            foreach (var o in accountList.ToList())
            {
                if (o.Key.Substring(1, setting.Length) == setting)
                    accountList.Remove(o.Key);
            }

            foreach (var o in list)
                accountList.Add(string.Format("[{1}]{0}", o.Key, setting), o.Value);
        }

        /// <summary>
        /// The name must carry the "[module]" prefix used in accountList; an unknown name returns
        /// null.
        /// </summary>
        public OrderAccountGroup GetAccountGroup(string groupName)
        {
            OrderAccountGroup account = null;
            accountList.TryGetValue(groupName, out account);

            return account;
        }

        /// <summary>
        /// A leading "[證]" or "[期]" limits the search to the stock or future setting and is cut off
        /// (three characters), which the caller sees through ref: "[證]G1" becomes "G1". Without a
        /// prefix every module is tried in dictionary order. The first explicit order setting for
        /// the symbol wins; failing that, a group with UseDefault yields a new OrderSetting built
        /// from its DefaultSetting text. Null, with setting null, when nothing matches.
        /// </summary>
        public OrderSetting GetOrderSetting(ref string groupName, string symbol, out Setting setting)
        {
            OrderSetting order = null;
            setting = null;

            Core.Setting.SettingType type = Core.Setting.SettingType.None;

            if (groupName.StartsWith("[證]"))
            {
                type = Core.Setting.SettingType.Stock;
                groupName = groupName.Substring(3);
            }
            else if (groupName.StartsWith("[期]"))
            {
                type = Core.Setting.SettingType.Future;
                groupName = groupName.Substring(3);
            }

            foreach (var set in this)
            {
                var t = set.Value.Base.Type;
                if (type == Core.Setting.SettingType.None || t == type)
                {
                    var groupFullName = groupName;
                    var group = set.Value.OrderGroup(groupFullName);
                    var s = set.Value.OrderSetting(groupName, symbol);
                    if (s != null)
                    {
                        order = s;
                        setting = set.Value;
                        break;
                    }
                    else if (s == null && group != null && group.UseDefault == true)
                    {
                        // The new OrderSetting is bound to the requested symbol, both as
                        // MasterSymbol and through SymbolMod.
                        order = new OrderSetting(group.DefaultSetting.ToString());
                        order.MasterSymbol = symbol;
                        order.SymbolMod = new SymbolMod(symbol, true);
                        setting = set.Value;
                        break;
                    }
                }
            }

            return order;
        }

        /// <summary>
        /// Disposes each Setting once, which saves its registry.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                foreach (var o in this)
                {
                    o.Value.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
