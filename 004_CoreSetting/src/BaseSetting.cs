/*
 * Holds one kind of trading setting (its Type) and stores it in the current user's registry.
 * Values shared by every kind (log path, reconnect options, alarms, AppSend) sit under the root
 * key. Data for one kind sits under root\Type, with AccList and InventoryGroup subkeys. The
 * constructor adds each instance to a static set, then opens the logger, initializes, opens the
 * keys and loads from the registry, in that order. Inventory edits are written back through the
 * inventory group's change event, except during loading. SyncConnectInformationTimeJobs copies
 * reconnect, log and broker time-job values from one instance to every other registered instance
 * and saves each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using Logger;
using System.Windows.Forms;
using System.Data;
using Core.Setting.OrderGroupList;
using Core.Setting.OrderAccount;
using Core.Setting.Alarm;
using Core.Setting.Inventory;
using Core.Setting.Future.StrikePrice;
using Core.Setting.Future.SwitchInventory;
using Core.Setting.Future.OptionPriceMath;

namespace Core.Setting
{
    using BaseBroker;
    using BrokerConnect;
    using Stock;
    using PriceMultiple;
    using SymbolGroup;
    using Future.SwitchMonth;
    using EvbeLia.JsonSupport;

    public abstract class BaseSetting : IDisposable
    {
        /// <summary>
        /// Guards the static _SETTINGS set, which every instance registers into from its
        /// constructor.
        /// </summary>
        private static object _LOCK = new object();
        /// <summary>
        /// Set by LockFormOpen. When true, ShowDialogAndBringToFront refuses to open a dialog
        /// unless the caller passes checkLock = false.
        /// </summary>
        private static bool _FORM_LOCK = false;

        #region 關鍵回報
        /// <summary>
        /// Static, so every instance shares it through AppSetting. LoadRegistry may replace it with
        /// a new object when no AppSend value is stored, and every instance then sees the
        /// replacement.
        /// </summary>
        protected static AppSetting _appSetting = new AppSetting("");
        #endregion 關鍵回報

        #region 追價拉回相關 OnWashParamChanged
        /// <summary>
        /// OnBeginWashOrder raises OnWashParamChanged with add = true and the model.
        /// OnCancelWashOrder raises it with add = false and null data.
        /// </summary>
        public delegate void OnWashParamChangedEvent(bool add, int orderID, WashParamViewModel data);
        public OnWashParamChangedEvent OnWashParamChanged;
        public delegate void OnWashParamRecieveEvent(int orderID, double price);
        public OnWashParamRecieveEvent OnWashPriceRecieve;
        #endregion 追價拉回相關 OnWashParamChanged

        #region 集中註冊使用
        //集中管理，以便修改連線資訊時同步修改其他視窗
        private static HashSet<BaseSetting> _SETTINGS = new HashSet<BaseSetting>();
        /// <summary>
        /// True only while LoadInventoryState rebuilds the group. SaveInventoryState deletes
        /// registry values missing from the in-memory list, so saving from a partial list mid-load
        /// would erase entries not yet read.
        /// </summary>
        private bool _loadInventorying = false;
        #endregion 集中註冊使用
        /// <summary>
        /// Replaced each time LoadLogger runs, which happens on construction, on LoadRegistry and
        /// at the end of SaveRegistry. InfoLog, WarningLog and ErrorLog assume it is set.
        /// </summary>
        protected Logger.MCLogger _logger;

        /// <summary>
        /// Names the subkey root\Type that holds this kind's values, and tags log events passed to
        /// OnSettingWrittenLog. The base constructor reads it through InitializeRegistry, so an
        /// override cannot depend on state set in a derived constructor body.
        /// </summary>
        public abstract SettingType Type { get; }

        /// <summary>
        /// 設定是否「鎖定參數視窗」：IsStrategyRunning == True 時鎖定, 反之則解除
        /// </summary>
        /// <param name="enable"></param>
        public static void LockFormOpen(bool enable) { _FORM_LOCK = enable; }

        #region Local Variable
        public string MCTPCaption { get; protected set; } = "";
        public string DefaultLogPath { get; protected set; } = "";
        /// <summary>
        /// _root is the path passed to InitializeRegistry, and _regPath is that path plus "\Type".
        /// </summary>
        protected string _root;
        protected string _regPath;
        /// <summary>
        /// Root key for the shared values. Opened in InitializeRegistry.
        /// </summary>
        private RegistryKey _regRoot;
        /// <summary>
        /// Key at root\Type for this kind's values: Alarm, Connect, OrderGroup and the rest.
        /// </summary>
        private RegistryKey _regKey;

        /// <summary>
        /// AccList value names are AccRec persistent strings with empty data. InventoryGroup value
        /// names are inventory state keys, each with its quantity as data.
        /// </summary>
        private RegistryKey _regAccListKey;
        private RegistryKey _regInventoryKey;

        #region 斷線重連相關設定
        /// <summary>
        /// These four properties are stored under the root key and are copied to every registered
        /// instance by SyncConnectInformationTimeJobs.
        /// </summary>
        public bool ReconnectEnable { get; set; }
        public int ReconnectWaitSeconds { get; set; }
        public bool EnableClearOrder { get; set; } //20221202 Add 讓用戶指定時間清除歷史委託紀錄
        public string TimeToClearOrder { get; set; } = "";
        #endregion 斷線重連相關設定

        #region Log相關
        public int LogKeepDays { get; set; } //LOG保存天數　如果０表示不做超過日期自動刪除，１表示只保留當天
        public bool WriteWashLog { get; set; } //是否寫入洗價資訊log
        public string LogPath { get; set; } = "";
        /// <summary>
        /// The defaults below are replaced in LoadLogInformation only when the root key holds a
        /// value of the same name.
        /// </summary>
        public string SmtpHost { get; set; } = "smtp.gmail.com"; //Log上傳寄信主機
        public int SmtpPort { get; set; } = 587;
        public bool SmtpEnableSsl { get; set; } = true;
        public string LogUploadFtp { get; set; } = "ftp://logupload.example/array1/AppLogs/"; //Log上傳目的位置
        public string LogZipPath { get; set; } = @"C:\temp\"; //Log壓縮檔目錄
        #endregion Log相關

        protected Alarm.AlarmSetting _alarmSetting = new Alarm.AlarmSetting();
        protected Alarm.AlarmManager _alarmManager;
        /// <summary>
        /// Tracks the live broker connections added through AddBrokerConnectState, keyed by broker
        /// key.
        /// </summary>
        protected BrokerConnectStateList _connStateList = new BrokerConnectStateList();
        internal BrokerConnectStateList BrokerConnectStateList { get { return _connStateList; } }
        public virtual MCKind MultiChartsKind { get; protected set; }
        /// <summary>
        /// Guards inventory changes and saves. Monitor locks are re-entrant, so UpdateInventory can
        /// recurse and SetInventory can call SaveInventoryState while holding it.
        /// </summary>
        internal object _lock = new object();

        protected BrokerConnectInformationList _connInfoList = new BrokerConnectInformationList();
        protected OrderAccountGroupList _orderAccountList = new OrderAccountGroupList();
        protected List<AccRec> _accList = new List<AccRec>();
        protected OrderGroupList.OrderGroupList _orderGroupList = new OrderGroupList.OrderGroupList();
        protected LogSetting _logSetting = new LogSetting("");
        protected PriceMultipleGroup _priceMultipleGroup = new PriceMultipleGroup();
        protected Inventory.InventoryGroup _inventoryGrop = new Inventory.InventoryGroup();
        protected CommonSetting _commonSetting = new CommonSetting();
        protected SymbolGroupList _symbolGroupList = new SymbolGroupList();
        protected StrikePriceModeGroup _strikePriceModeGroup = new StrikePriceModeGroup();
        protected SwitchMonthGroupList _switchMonthGroupList = new SwitchMonthGroupList();
        protected Future.SwitchInventory.SwitchInventoryGroup _switchInventoryGroup = new Future.SwitchInventory.SwitchInventoryGroup();
        protected InventoryCommonSetting _inventoryCommonSetting = new InventoryCommonSetting();
        protected OptionPriceParamList _optionPriceParamList = new OptionPriceParamList();

        /// <summary>
        /// Wash (chase) parameters keyed by order ID. OnBeginWashOrder adds or replaces an entry
        /// and OnCancelWashOrder removes it.
        /// </summary>
        public ThreadSafeCollections.ThreadSafeDictionary<int, WashParamViewModel> WashParamModels = new ThreadSafeCollections.ThreadSafeDictionary<int, WashParamViewModel>();
        #endregion Local Variable

        #region Internal Utility & Delegate
        public delegate void AccountGroupEvent(OrderAccountGroupList list);
        public event AccountGroupEvent OnAccountGroup;
        public event SettingWrittenLog OnSettingWrittenLog;
        public delegate void SettingWrittenLog(SettingType sType, ELogType logType, string channel, string path, string origin, string log);

        /// <summary>
        /// Runs before the public constructor's body. It hooks inventory changes to
        /// SaveInventoryState and adds this instance to the shared set, so the instance is
        /// reachable by SyncConnectInformationTimeJobs before its keys are opened.
        /// </summary>
        protected BaseSetting() {
            _inventoryGrop.OnInventoryCollectionChanged += OnInventoryCollectionChanged;
            RegistrySetting(this);
        }
        /// <summary>
        /// The order matters. The logger comes first so ErrorLog works inside InitializeRegistry.
        /// Initialize creates _alarmManager, which LoadAlarm needs. The keys must be open before
        /// LoadRegistry reads them.
        /// </summary>
        public BaseSetting(MCKind kind, string regPath, string caption, string defaultLogPath) : this() {
            this.MCTPCaption = caption;
            this.MultiChartsKind = kind;
            this.DefaultLogPath = defaultLogPath;

            LoadLogger();
            Initialize();
            InitializeRegistry(regPath);
            LoadRegistry();
        }

        /// <summary>
        /// An override must still create _alarmManager (for example by calling base), because
        /// LoadRegistry → LoadAlarm calls FromString on it.
        /// </summary>
        protected virtual void Initialize() {
            this._alarmManager = new Alarm.AlarmManager(this);
        }
        /// <summary>
        /// Creates or opens four keys in sequence, stopping at the first failure with the later
        /// keys left unset. Example: root "R" and Type T give "R", "R\T", "R\T\AccList" and
        /// "R\T\InventoryGroup".
        /// </summary>
        protected virtual void InitializeRegistry(string root) {
            this._root = root;
            this._regRoot = Registry.CurrentUser.CreateSubKey(this._root);
            if (this._regRoot == null)
            {
                ErrorLog($"載入註冊碼失敗: {this._regRoot}");
                return;
            }
            this._regPath = $"{root}\\{Type}";
            this._regKey = Registry.CurrentUser.CreateSubKey(this._regPath);
            if (this._regKey == null)
            {
                ErrorLog($"載入註冊碼失敗: {this._regPath}");
                return;
            }
            var accList = $"{this._regPath}\\AccList";
            this._regAccListKey = Registry.CurrentUser.CreateSubKey(accList);
            if (this._regAccListKey == null)
            {
                ErrorLog($"載入註冊碼失敗： {accList}");
                return;
            }

            var inventoryGroup = $"{this._regPath}\\InventoryGroup";
            this._regInventoryKey = Registry.CurrentUser.CreateSubKey(inventoryGroup);
            if (this._regInventoryKey == null)
            {
                ErrorLog($"載入註冊碼失敗： {inventoryGroup}");
                return;
            }
        }
        #endregion Internal Utility & Delegate

        #region 集中管理 (store in static HashSet)
        /// <summary>
        /// Adding an instance already in the HashSet has no effect.
        /// </summary>
        private static void RegistrySetting(BaseSetting setting)
        {
            lock (_LOCK)
            {
                _SETTINGS.Add(setting);
            }
        }
        /// <summary>
        /// Checked again inside the lock so that a concurrent removal between the two checks cannot
        /// matter.
        /// </summary>
        private static void UnregisterSetting(BaseSetting setting)
        {
            if (_SETTINGS.Contains(setting))
            {
                lock (_LOCK)
                {
                    if (_SETTINGS.Contains(setting))
                    {
                        _SETTINGS.Remove(setting);
                    }
                }
            }
        }
        /// <summary>
        /// 進行 [apply] 動作，MC 與 CS 同步 basic 參數
        /// <para>需要同步參數包含: BrokerConnect.TimeJob, 追價拉回, 斷線自動重連等</para>
        /// </summary>
        /// <param name="basic"></param>
        internal static void SyncConnectInformationTimeJobs(BaseSetting basic)
        {
            //========================================
            // 同步所有 Setting 的以下6個項目
            //1. Connect                ：basic 資訊
            //2. ReconnectWaitSeconds   ：basic 資訊
            //3. ReconnectEnable        ：basic 資訊
            //4. EnableClearOrder       ：basic 資訊
            //5. WriteWashLog           ：basic 資訊
            //6. TimeToClearOrder       ：basic 資訊
            //========================================
            if (basic == null) return;
            // A snapshot is taken under the lock so that the per-instance saves below run without
            // holding _LOCK.
            BaseSetting[] _registeredSetting;
            BrokerConnectInformationList delete;
            lock (_LOCK)
            {
                // The source instance is excluded; only the other instances are overwritten.
                _registeredSetting = _SETTINGS.Where(o => o != basic).ToArray();
            }
            // The source connection list whose time jobs are copied out.
            delete = basic.BrokerConnectInformations;
            foreach (var setting in _registeredSetting)
            {
                setting.ReconnectEnable = basic.ReconnectEnable;
                setting.ReconnectWaitSeconds = basic.ReconnectWaitSeconds;
                setting.EnableClearOrder = basic.EnableClearOrder;
                setting.TimeToClearOrder = basic.TimeToClearOrder;
                setting.WriteWashLog = basic.WriteWashLog;
                //========================================
                // 同步 Setting 的 BrokerConnectInformations
                //========================================
                var newer = setting.BrokerConnectInformations;
                // Entries are matched on both Broker and ID. A source entry with no match in the
                // target is not added, and a target entry with no source match keeps its own
                // TimeJobs.
                foreach (var info in delete)
                {
                    var set = newer.FirstOrDefault(o => o.Broker == info.Broker && o.ID == info.ID);
                    if (set != null)
                    {
                        set.TimeJobs = info.TimeJobs;
                    }
                }
                // Writes each target's whole state, not only the synced values, through its
                // (possibly overridden) SaveRegistry.
                setting.SaveRegistry();
            }
        }
        #endregion 集中管理 (store in static HashSet)

        #region > AlarmSetting
        public AlarmSetting AlarmSetting => _alarmSetting;
        public AlarmManager AlarmManager => _alarmManager;
        /// <summary>
        /// Reads both values from the type subkey. A missing value leaves the current alarm state
        /// as it is.
        /// </summary>
        public void LoadAlarm()
        {
            var key = this._regKey;
            object o = key.GetValue("Alarm");
            if (o != null)
                _alarmSetting.FromString(o.ToString());

            o = key.GetValue("AlarmManager");
            if (o != null)
                _alarmManager.FromString(o.ToString());
        }
        /// <summary>
        /// Writes to the same two value names that LoadAlarm reads.
        /// </summary>
        public void SaveAlarm()
        {
            var key = this._regKey;
            key.SetValue("Alarm", _alarmSetting.ToString());
            key.SetValue("AlarmManager", _alarmManager.ToString());
        }
        #endregion < AlarmSetting

        #region > BrokerConnect

        public BrokerConnectInformationList BrokerConnectInformations { get { return this._connInfoList; } }
        public delegate void evntBrokerConnectTest(BrokerConnectInformation info);
        public event evntBrokerConnectTest OnBrokerConnectTest;
        /// <summary>
        /// Lets derived classes raise OnBrokerConnectTest. The event is skipped when it has no
        /// subscribers.
        /// </summary>
        protected void RaiseBrokerConnectTest(BrokerConnectInformation info)
        {
            OnBrokerConnectTest?.Invoke(info);
        }

        public void AddBrokerConnectState(string brokerKey, Core.BaseBroker.BaseBroker broker)
        {
            _connStateList.AddBrokerConnect(brokerKey, broker);
            InfoLog($"{brokerKey} Add Broker Connect State");
        }

        /// <summary>
        /// Updates the connection state and logs the broker key with the flag and message.
        /// </summary>
        public void SetBrokerConnectState(string brokerKey, StateFlag flag, string message)
        {
            _connStateList.SetState(brokerKey, flag, message);
            InfoLog($"{brokerKey} [{flag}] {message}");
        }

        /// <summary>
        /// Returns the broker stored in the connection-state entry, or false and null when the key
        /// is unknown.
        /// </summary>
        public bool TryGetBroker(string brokerKey, out Core.BaseBroker.BaseBroker broker)
        {
            BrokerConnectState state;
            if (_connStateList.TryGetValue(brokerKey, out state))
            {
                broker = state.Broker;
                return true;
            }

            broker = null;
            return false;
        }
        public bool ContainsBroker(string brokerKey) { return _connStateList.ContainsKey(brokerKey); }
        #endregion < BrokerConnect

        #region > OrderAccount
        /// <summary>
        /// Returns null when no account group has that name.
        /// </summary>
        public OrderAccountGroup OrderAccountGroup(string groupName)
        {
            OrderAccountGroup group;
            if (_orderAccountList.TryGetValue(groupName, out group))
            {
                return group;
            }

            return null;
        }

        /// <summary>
        /// Searches the flattened AllList rather than one group, and returns null when no account
        /// has that name.
        /// </summary>
        public OrderAccountInfo OrderAccount(string name)
        {
            OrderAccountInfo acct;
            if (_orderAccountList.AllList.TryGetValue(name, out acct))
            {
                return acct;
            }
            return null;
        }

        public OrderAccountGroupList OrderAccountList
        {
            get { return this._orderAccountList; }
            private set { this._orderAccountList = value; OnAccountGroup?.Invoke(_orderAccountList); }
        }
        /// <summary>
        /// Fills AllList on the account group list from the broker. A derived class may add to
        /// this.
        /// </summary>
        public virtual void MakeAllOrderAccountList(Core.BaseBroker.BaseBroker broker)
        {
            this._orderAccountList.MakeAllList(broker);
        }

        public List<AccRec> AccList { get { return _accList; } }
        #endregion < OrderAccount

        #region > OrderGroup
        public OrderGroupList.OrderGroupList OrderGroupList
        {
            get { return this._orderGroupList; }
            private set { this._orderGroupList = value; }
        }

        /// <summary>
        /// Returns null when the key is unknown.
        /// </summary>
        public OrderGroup OrderGroup(string key)
        {
            OrderGroup group = null;
            this._orderGroupList.TryGetValue(key, out group);
            return group;
        }

        /// <summary>
        /// Returns null when either the order group or the symbol inside it is missing.
        /// </summary>
        public OrderSetting OrderSetting(string key, string symbol)
        {
            OrderGroup group = null;
            OrderSetting setting = null;
            if (this._orderGroupList.TryGetValue(key, out group))
            {
                group.TryGetValue(symbol, out setting);
            }
            return setting;
        }
        public string[] OrderModeNames { get { return _orderGroupList.Keys.ToArray(); } }

        /// <summary>
        /// The base kind has no switch-month modes, so it always returns false with an empty YM.
        /// Future settings override this.
        /// </summary>
        public virtual bool TryGetSwitchMonthModeYM(string mod, out string YM)
        {
            YM = "";
            return false;
        }
        #endregion < OrderGroup

        #region > Log
        public LogSetting LogSetting => _logSetting;

        public void InfoLog(string txt)
        {
            _logger.Info(txt);
        }

        public void WarningLog(string txt)
        {
            _logger.Warn(txt);
        }

        public void ErrorLog(string txt)
        {
            _logger.Error(txt);
        }
        #endregion < Log

        #region >> Inventory
        public Inventory.InventoryGroup InventoryGroup { get { return this._inventoryGrop; } }

        /// <summary>
        /// Removes only entries whose quantity is zero, under the inventory lock.
        /// </summary>
        public void ClearEmptyInventory()
        {
            lock(_lock)
            {
                this.InventoryGroup.ClearQty0();
            }
        }

        public void ClearAllInventory()
        {
            lock(_lock)
            {
                this.InventoryGroup.Clear();
            }
        }

        /// <summary>
        /// A new state is created with qty and added to the group. An existing state gets the new
        /// symbol object and an absolute quantity, and the whole inventory is then saved.
        /// </summary>
        public virtual void SetInventory(AccRec acct, Symbol symbol, InventoryKind kind, int qty = 0)
        {
            lock (_lock)
            {
                var state = this.InventoryGroup.GetInventoryState(acct.AccKey, symbol.SymbolCode, kind);
                if (state == null)
                {
                    state = new InventoryState(this, acct, symbol, kind, qty);
                    this.InventoryGroup.AddInventory(state);
                }
                else
                {
                    state.Symbol = symbol;
                    state.SetQuantity(qty);
                    this.SaveInventoryState();
                }
            }
        }

        public void UpdateInventory(AccRec acct, Symbol symbol, InventoryKind kind, int qty, Order originOrder = null)
        {
            lock (_lock)
            {
                // A spread order on a two-sided symbol is split into two single legs. Each leg
                // recurses with the same originOrder, so a leg symbol whose Side2 is None ends
                // the recursion in the else branch.
                if ((originOrder != null) && (originOrder.O_Side2 != OrderSide.Unknow) && (symbol.Side2 != BrokerSymbolSide2.None))
                {
                    //價差處理 
                    var lg = new Symbol(symbol.M_Code, symbol.M_Exchange, symbol.Market, symbol.Cate);
                    // Example: O_Side1 Buy and O_Side2 Sell with qty 2 give +2 on the first leg
                    // and -2 on the second. If both sides match, both legs get +2.
                    var lqty = (qty);
                    UpdateInventory(acct, lg, kind, lqty, originOrder);

                    var rg = new Symbol(symbol.M_Code2, symbol.M_Exchange, symbol.Market, symbol.Cate2);
                    var rqty = (originOrder.O_Side1 == originOrder.O_Side2) ? qty : -qty;
                    UpdateInventory(acct, rg, kind, rqty, originOrder);
                }
                else
                {
                    // For a missing state, one is created with no starting quantity and added
                    // before the quantity change is applied.
                    var state = this.InventoryGroup.GetInventoryState(acct.AccKey, symbol.SymbolCode, kind);
                    if (state == null)
                    {
                        state = new InventoryState(this, acct, symbol, kind);
                        this.InventoryGroup.AddInventory(state);
                    }

                    // The B/S label comes only from the sign, so a qty of 0 is logged as S.
                    InfoLog($"寫入庫存資訊({this.Type}Setting): Acct={acct.AccKey}, Symbol={symbol.SymbolCode},BS={((qty > 0) ? "B" : "S")} ,Qty={qty}");
                    state.Symbol = symbol;
                    // Goes through the virtual hook so derived kinds can apply the order
                    // differently. The full inventory is saved after every single-leg change.
                    UpdateInventoryQuantity(state, qty, originOrder);
                    this.SaveInventoryState();
                }
            }
        }

        /// <summary>
        /// Base behaviour: adds qty as a signed delta to the state's quantity.
        /// </summary>
        protected virtual void UpdateInventoryQuantity(InventoryState state, int qty, Order order = null)
        {
            state.AddQuantity(qty, false);
        }

        public virtual void ChangeInventoryKey(InventoryState state, AccRec newAcct, Symbol newSymbol, InventoryKind newKind)
        {
            lock (_lock)
            {
                this.InventoryGroup.ChangeInventoryKey(state, newAcct, newSymbol, newKind);
            }
        }

        /// <summary>
        /// Reads without taking _lock.
        /// </summary>
        public virtual InventoryState GetInventoryState(string acct, string symbol, InventoryKind kind)
        {
            return this.InventoryGroup.GetInventoryState(acct, symbol, kind);
        }

        /// <summary>
        /// Each value name must be "account/symbol/kind" with an integer kind. Example: "a/b/2"
        /// with data 5 loads kind 2 with quantity 5. Names without exactly three parts, or with a
        /// non-integer kind, are skipped. Data that is not an integer loads as 0.
        /// </summary>
        private void LoadInventoryState()
        {
            _loadInventorying = true;
            var key = _regInventoryKey;
            var valueNames = key.GetValueNames();
            // Cleared first so the group matches the registry exactly. The group's change
            // notifications are ignored while _loadInventorying is set.
            this.InventoryGroup.Clear();
            foreach (var valueName in valueNames)
            {
                try
                {
                    var subs = valueName.Split('/');
                    if (subs.Length != 3)
                    {
                        continue;
                    }

                    int kind;

                    if (!int.TryParse(subs[2], out kind))
                    {
                        continue;
                    }

                    int qty;
                    if (!int.TryParse(key.GetValue(valueName)?.ToString(), out qty))
                    {
                        qty = 0;
                    }

                    var acct = AccRec.FetchAccRec(subs[0]);
                    var symbol = new Symbol(subs[1], null, 0);
                    this.SetInventory(acct, symbol, (InventoryKind)kind, qty);
                }
                catch (Exception ex)
                {
                    // A failure in one entry is logged and skipped, and loading goes on with the
                    // next value name.
                    this.WarningLog($"載入庫存失敗，原因:{ex.Message}");
                }
            }
            _loadInventorying = false;

        }

        /// <summary>
        /// Makes the InventoryGroup subkey mirror the in-memory list. Stored names with no matching
        /// state key are deleted, then every state's RealQuantity is written under its Key.
        /// </summary>
        public void SaveInventoryState()
        {
            lock (_lock)
            {
                var key = _regInventoryKey;
                var valueNames = key.GetValueNames();
                var cur = this.InventoryGroup.InventoryList;
                foreach (var name in valueNames)
                {
                    if (!cur.Any(o => o.Key == name))
                    {
                        key.DeleteValue(name);
                    }
                }

                foreach (var c in cur)
                {
                    key.SetValue(c.Key, c.RealQuantity);
                }
            }
        }

        /// <summary>
        /// Saves after any add or remove in the group, except while LoadInventoryState is running.
        /// </summary>
        void OnInventoryCollectionChanged(InventoryState[] adds, InventoryState[] removes)
        {
            if (!_loadInventorying)
            {
                this.SaveInventoryState();
            }
        }
        #endregion << Inventory

        #region >> Common Setting
        public CommonSetting Common { get { return this._commonSetting; } }
        public AppSetting AppSetting => _appSetting;
        #endregion << Common Setting

        #region Symbol Group
        public SymbolGroupList SymbolGroupList
        {
            get { return _symbolGroupList; }
            private set { _symbolGroupList = value; }
        }

        /// <summary>
        /// This lookup, and the strike-price and option-price lookups below, return null when the
        /// mode is unknown.
        /// </summary>
        public SymbolGroup.SymbolGroup GetSymbolGroup(string mode)
        {
            SymbolGroup.SymbolGroup result = null;
            _symbolGroupList.TryGetValue(mode, out result);
            return result;
        }
        #endregion Symbol Group

        #region Strike Price Mode
        public StrikePriceModeGroup StrikePriceModelGroup
        {
            get { return _strikePriceModeGroup; }
            private set { _strikePriceModeGroup = value; }
        }

        public StrikePriceMode GetStrikePriceMode(string modeName)
        {
            StrikePriceMode result = null;
            _strikePriceModeGroup.TryGetValue(modeName, out result);
            return result;
        }
        #endregion Strike Price Mode

        #region Switch Month Mode
        public SwitchMonthGroupList SwitchMonthGroupList
        {
            get { return _switchMonthGroupList; }
            private set { _switchMonthGroupList = value; }
        }
        #endregion Switch Month Mode
        #region Switch Inventory

        /// <summary>
        /// Returns the first entry matching both account and symbol, or the list's default (null
        /// for reference types) when none matches.
        /// </summary>
        public Future.SwitchInventory.SwitchInventory GetSwitchtInventory(string account, string symbol)
        {
            return _switchInventoryGroup.Find(m => (m.Account == account) && (m.Symbol == symbol));
        }

        #endregion Switch Inventory

        #region Inventory Common
        public InventoryCommonSetting InventoryCommonSetting
        {
            get { return _inventoryCommonSetting; }
        }

        public Future.SwitchInventory.SwitchInventoryGroup SwitchInventoryGroup
        {
            get { return _switchInventoryGroup; }
            private set { _switchInventoryGroup = value; }
        }
        #endregion Inventory Common
        #region Option Price Math Param

        public OptionPriceParamList OptionPriceParamList
        {
            get { return _optionPriceParamList; }
            private set { _optionPriceParamList = value; }
        }

        public OptionPriceParam GetOptionPriceParam(string mode)
        {
            OptionPriceParam result = null;
            _optionPriceParamList.TryGetValue(mode, out result);
            return result;
        }
        #endregion Option Price Math Param

        #region Regsitry

        #region Load
        /// <summary>
        /// Log settings are read before LoadLogger so a stored LogPath takes effect at once.
        /// Root-level options come next, then alarms, then the hook and the type-specific sections.
        /// Inventory loads last, and the wash-log flag is published to GlobalData.
        /// </summary>
        public virtual void LoadRegistry()
        {
            LoadLogInformation();
            LoadLogger();
            RegistryKey key = this._regRoot;

            #region 斷線重連相關

            if (bool.TryParse(key.GetValue("ReconnectEnable")?.ToString(), out bool reconnectEnable))
            {
                this.ReconnectEnable = reconnectEnable;
            }

            // A missing or non-integer value becomes 10 and is written back at once.
            if (int.TryParse(key.GetValue("ReconnectWaitSeconds")?.ToString(), out int reconnectWait))
            {
                this.ReconnectWaitSeconds = reconnectWait;
            }
            else
            {
                this.ReconnectWaitSeconds = 10;
                key.SetValue("ReconnectWaitSeconds", this.ReconnectWaitSeconds);
            }

            // Stored values below 10 are raised to 10 and saved, after a notification that quotes
            // the old value. Example: a stored 5 becomes 10.
            if (ReconnectWaitSeconds < 10)
            {
                PopupNotification.NotificationManager.Information($"斷線重連秒數設定值有誤 (您的設定為: {ReconnectWaitSeconds} 秒)\n此版本需設定為至少 10 秒", 5000);
                ReconnectWaitSeconds = 10;
                key.SetValue("ReconnectWaitSeconds", this.ReconnectWaitSeconds);
            }
            if (bool.TryParse(key.GetValue("EnableClearOrder")?.ToString(), out bool clearOrder))
            {
                this.EnableClearOrder = clearOrder;
            }
            // A missing value becomes an empty string, not null.
            this.TimeToClearOrder = key.GetValue("TimeToClearOrder")?.ToString() ?? "";
            #endregion 斷線重連相關

            LoadAlarm();

            key = this._regKey;
            // Runs on the type subkey before any shared section is read, so a derived kind can
            // load its own values first.
            LoadRegistryHook(key);
            object val = key.GetValue("Connect");
            if (val != null)
            {
                var json = val.ToString();
                try
                {
                    // JSON is tried first, and a null result is replaced with an empty list. If
                    // deserializing throws, the text is parsed with the list's own FromString
                    // format instead, into the existing list.
                    this._connInfoList = JsonHelper.Deserialize<BrokerConnectInformationList>(json);
                    if (_connInfoList == null)
                    {
                        _connInfoList = new BrokerConnectInformationList();
                    }
                }
                catch (Exception)
                {
                    this._connInfoList.FromString(val.ToString());
                }
            }
            val = key.GetValue("OrderAccount");
            if (val != null)
            {
                this._orderAccountList.FromString(val.ToString());
                // Subscribers are told the account groups were reloaded. This happens only when a
                // value was stored.
                OnAccountGroup?.Invoke(_orderAccountList);
            }

            LoadAccList();

            val = key.GetValue("OrderGroup");
            InfoLog($"Load Registry[OrderGroup]: {val}");
            if (val != null)
            {
                this._orderGroupList.FromString(val.ToString());
            }

            val = key.GetValue("PriceMultiple");
            if (val != null)
            {
                this._priceMultipleGroup.FromString(val.ToString());
            }

            val = key.GetValue("SymbolGroup");
            if (val != null)
            {
                this._symbolGroupList.FromString(val.ToString());
            }
            val = key.GetValue("CommonSetting");
            if (val != null)
            {
                this._commonSetting.FromString(val.ToString());
            }
            // AppSend is read from the root key, so every kind shares it. When it is absent, a
            // fresh shared AppSetting takes SendApp from CommonSetting, which is why CommonSetting
            // is read just before.
            val = this._regRoot.GetValue("AppSend");
            if (val != null)
            {
                _appSetting.FromString(val.ToString());
            }
            else
            {
                _appSetting = new AppSetting();
                _appSetting.AppSend = this._commonSetting.SendApp;
            }

            val = key.GetValue("InventoryCommon");
            if (val != null)
            {
                this._inventoryCommonSetting.FromString(val.ToString());
            }
            val = key.GetValue("Log");
            if (val != null)
            {
                this._logSetting.FromString(val.ToString());
            }

            val = _regRoot.GetValue("WriteWashLog");
            if (val != null)
            {
                // SaveRegistry stores a bool through RegistryKey.SetValue, which writes its text
                // form "True" or "False". Only the exact text "True" counts as enabled.
                this.WriteWashLog = ((string)val == "True");
            }
            else
            {
                this.WriteWashLog = false;
            }

            // Runs last, after every section is loaded, and replaces the whole inventory group
            // from the registry.
            this.LoadInventoryState();
            GlobalData.GetInstance().IsWriteWashLog = this.WriteWashLog;
        }

        /// <summary>
        /// The handler is detached from the old logger before the new one is fetched, so
        /// Logger_OnWritten is not attached to both. The log goes to LogPath, or to DefaultLogPath
        /// when LogPath is empty. Its name carries "x64" or "x86" from the process pointer size.
        /// </summary>
        private void LoadLogger()
        {
            //先關舊的
            if (_logger != null) { _logger.OnWritten -= Logger_OnWritten; }
            string txtLogPath;
            if (string.IsNullOrEmpty(this.LogPath))
            {
                txtLogPath = this.DefaultLogPath;
            }
            else
            {
                txtLogPath = this.LogPath;
            }
            var plat = IntPtr.Size == 8 ? "x64" : "x86";
            this._logger = MCLogger.GetInstance($"PELRATOR_{plat}", txtLogPath, 500);
            _logger.OnWritten += Logger_OnWritten;
        }
        /// <summary>
        /// Re-raises every written log line as OnSettingWrittenLog, tagged with this setting's
        /// Type.
        /// </summary>
        private void Logger_OnWritten(ELogType type, string channel, string path, string o_message, string message)
        {
            OnSettingWrittenLog?.Invoke(Type, type, channel, path, o_message, message);
        }
        /// <summary>
        /// Reads from the root key. A missing or non-integer LogKeepDays becomes 0; the SMTP port
        /// and SSL flag change only when their stored text parses.
        /// </summary>
        public void LoadLogInformation()
        {
            RegistryKey key = this._regRoot;
            var val = key.GetValue("LogPath");
            if (val != null)
            {
                this.LogPath = val.ToString();
            }
            int n = 0;
            if (int.TryParse(key.GetValue("LogKeepDays")?.ToString(), out n))
            {
                this.LogKeepDays = n;
            }
            else
            {
                this.LogKeepDays = 0;
            }
            // The log upload servers keep their defaults unless a value is stored.
            this.SmtpHost = key.GetValue("SmtpHost")?.ToString() ?? this.SmtpHost;
            if (int.TryParse(key.GetValue("SmtpPort")?.ToString(), out n))
            {
                this.SmtpPort = n;
            }
            if (bool.TryParse(key.GetValue("SmtpEnableSsl")?.ToString(), out bool ssl))
            {
                this.SmtpEnableSsl = ssl;
            }
            this.LogUploadFtp = key.GetValue("LogUploadFtp")?.ToString() ?? this.LogUploadFtp;
            this.LogZipPath = key.GetValue("LogZipPath")?.ToString() ?? this.LogZipPath;
        }

        /// <summary>
        /// Reloads only the shared AppSend flag. As in LoadRegistry, only the text "True" enables
        /// it.
        /// </summary>
        public void LoadAppSend()
        {
            var val = this._regRoot.GetValue("AppSend");
            if (val != null)
            {
                this.AppSetting.AppSend = ((string)val == "True");
            }
        }

        public void LoadWriteWashLog()
        {
            var val = this._regRoot.GetValue("WriteWashLog");
            if (val != null)
            {
                this.WriteWashLog = ((string)val == "True");
            }
        }

        /// <summary>
        /// Replaces the account list with one AccRec per value name under the AccList subkey. The
        /// value data is not read.
        /// </summary>
        public void LoadAccList()
        {
            var key = _regAccListKey;
            this._accList.Clear();
            var valueNames = key.GetValueNames();
            foreach (var valueName in valueNames)
            {
                this._accList.Add(AccRec.FetchAccRec(valueName));
            }
        }

        /// <summary>
        /// Rewrites the AccList subkey: every existing value is deleted, then each account is
        /// written with its PersistentString as the name and empty data. An exception while
        /// deleting is caught, and writing goes on.
        /// </summary>
        public void SaveAccList()
        {
            var key = _regAccListKey;
            try
            {
                string[] delNames = key.GetValueNames();
                foreach (string v in delNames)
                {
                    key.DeleteValue(v);
                }
            }
            catch (Exception)
            {

            }
            if (this._accList != null)
            {
                var valueNames = this._accList.ToArray();
                foreach (var valueName in valueNames)
                {
                    key.SetValue(valueName.PersistentString, "");
                }
            }
        }

        /// <summary>
        /// Called by LoadRegistry with the type subkey, before the shared sections are read.
        /// </summary>
        protected virtual void LoadRegistryHook(RegistryKey key) { }

        #endregion Load

        #region Save
        /// <summary>
        /// Shared options go to the root key and everything else to the type subkey. Connect is
        /// saved as JSON, the format LoadRegistry tries first. The logger is reopened at the end so
        /// a changed LogPath takes effect, and the wash-log flag is published to GlobalData.
        /// SyncConnectInformationTimeJobs calls this on every other registered instance.
        /// </summary>
        public virtual void SaveRegistry()
        {
            #region Save Common

            RegistryKey key = this._regRoot;
            key.SetValue("LogPath", this.LogPath);
            key.SetValue("LogKeepDays", this.LogKeepDays);
            key.SetValue("WriteWashLog", this.WriteWashLog);

            key.SetValue("ReconnectEnable", this.ReconnectEnable);
            key.SetValue("ReconnectWaitSeconds", this.ReconnectWaitSeconds);
            key.SetValue("EnableClearOrder", this.EnableClearOrder);
            key.SetValue("TimeToClearOrder", this.TimeToClearOrder);

            #endregion Save Common

            key = this._regKey;

            SaveInventoryState();
            SaveAlarm();
            key.SetValue("Connect", JsonHelper.Serialize(this._connInfoList));
            key.SetValue("OrderAccount", this._orderAccountList.ToString());
            SaveAccList();
            WarningLog($"Save Registry [OrderGroup]: {this._orderGroupList.ToString()}");
            key.SetValue("OrderGroup", this._orderGroupList.ToString());
            key.SetValue("PriceMultiple", this._priceMultipleGroup.ToString());
            key.SetValue("SymbolGroup", this._symbolGroupList.ToString());
            key.SetValue("CommonSetting", this._commonSetting.ToString());
            _regRoot.SetValue("AppSend", _appSetting.ToString());
            key.SetValue("Log", this._logSetting.ToString());
            //工具設定
            key.SetValue("InventoryCommon", _inventoryCommonSetting.ToString());
            // Runs after the base sections are written, with the type subkey, so derived kinds can
            // store extra values.
            SaveRegistryHook(key);
            LoadLogger();
            GlobalData.GetInstance().IsWriteWashLog = this.WriteWashLog;
        }

        /// <summary>
        /// Base version writes nothing; derived kinds override it to store their own values.
        /// </summary>
        protected virtual void SaveRegistryHook(RegistryKey key) { }
        #endregion Save
        #endregion Regsitry

        #region WashOrder
        /// <summary>
        /// Indexer assignment replaces any model already stored for the same order ID before
        /// listeners are told.
        /// </summary>
        public void OnBeginWashOrder(int orderID, WashParamViewModel washParam)
        {
            WashParamModels[orderID] = washParam;
            OnWashParamChanged?.Invoke(true, orderID, washParam);
        }

        // 取消
        public void OnCancelWashOrder(int orderID)
        {
            // Listeners get add = false and null data.
            WashParamModels.Remove(orderID);
            OnWashParamChanged?.Invoke(false, orderID, null);
        }
        #endregion WashOrder

        #region DisconnectBroker
        public delegate void DisconnectBrokerEvent(string[] brokers);
        public event DisconnectBrokerEvent OnDisconnectBroker;
        /// <summary>
        /// Only raises OnDisconnectBroker with the given broker keys; any disconnect work happens
        /// in the subscribers.
        /// </summary>
        internal void DisconnectBroker(string[] brokers)
        {
            OnDisconnectBroker?.Invoke(brokers);
        }
        #endregion DisconnectBroker

        #region Form Show

        /// <summary>
        /// While a strategy lock is set and checkLock is true, an error box is shown and nothing
        /// opens. A form that is already open is restored and raised. Otherwise ShowDialog runs
        /// modally and blocks until the form closes, and any exception is logged.
        /// </summary>
        protected void ShowDialogAndBringToFront(Form form, bool checkLock = true)
        {
            if (form == null) return;

            //如果其他 strategy 已經在執行中，則鎖定, 不開啟參數視窗
            if (checkLock && _FORM_LOCK)
            {
                MessageBox.Show("為了避免修改參數, 影響 [執行中的策略], 所以您必須:\n[結束正在執行的策略] 或 [手動切斷連線]", MCTPCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            form.TopMost = true;
            if (CheckFormOpen(form))
            {
                form.WindowState = FormWindowState.Normal;
                form.BringToFront();
            }
            else
            {
                try
                {
                    DialogResult r = form.ShowDialog();
                }
                catch (Exception ex)
                {
                    ErrorLog($"產生未知錯誤: {ex.Message}\n{ex.StackTrace}");
                }
            }
        }

        /// <summary>
        /// Opens the form modelessly. It ignores the strategy lock, and a form that is already open
        /// is made visible, restored and brought to the front.
        /// </summary>
        protected void ShowAndBringToFront(Form form)
        {
            if (form == null) return;

            form.TopMost = true;
            if (CheckFormOpen(form))
            {
                form.WindowState = FormWindowState.Normal;
                form.Visible = true;
                form.BringToFront();
            }
            else
            {
                try
                {
                    form.Show();
                }
                catch (Exception ex)
                {
                    ErrorLog($"產生未知錯誤: {ex.Message}\n{ex.StackTrace}");
                }
            }
        }

         /// <summary>
         /// A form counts as open when Application.OpenForms holds an entry equal to it.
         /// </summary>
         private bool CheckFormOpen(Form form)
        {
            foreach (var opened in Application.OpenForms)
                if (opened.Equals(form))
                    return true;

            return false;
        }
        #endregion Form Show
        #region IDisposable Support
        /// <summary>
        /// Makes a second Dispose call do nothing.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// With disposing true it closes the AccList key and the type subkey. The flag is set in
        /// both cases, so cleanup runs once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_regAccListKey != null)
                    {
                        _regAccListKey.Close();
                    }
                    if (this._regKey != null)
                    {
                        this._regKey.Close();
                    }
                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// The finalizer removes the instance from the shared set, then calls Dispose(false), which
        /// closes no keys.
        /// </summary>
        ~BaseSetting()
        {
            UnregisterSetting(this);
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion
    }
}
