/*
 * Extends the base setting object for futures trading: it builds a tray-icon menu whose items open
 * settings, inventory, log and status windows, keeps a per-module map of the current target
 * contract month, and drives inventory roll-over by sending market FOK orders. Initialize starts a
 * 1-second WinForms timer that calls DoSwitchInventory for states flagged for automatic or
 * user-requested switching. Fills come back through UpdateInventoryQuantity, which decides from
 * the order's set membership whether they close old positions or open new ones, and queues the
 * second step. A background thread refreshes the month map every 30 seconds. The registry hooks
 * store strike-price, option-parameter, switch-inventory and switch-month settings, with
 * switch-month groups kept as separate values under a SwitchMonth subkey.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Core.Setting.Future.Forms;
using Microsoft.Win32;
using System.Windows.Forms;
using Core.BaseBroker;
using Core.Setting.BrokerConnect;
using Core.Setting.Inventory;
using Core.Setting.Future;
using Core.Setting.Properties;
using Core.Setting.Future.SwitchMonth;
using System.Drawing;
using Core.Setting.Future.Forms.LogUpload;
using Core.Setting.Future.SwitchInventory;

namespace Core.Setting
{
    /// <summary>
    /// Most settings windows are created on first access through private properties and then
    /// reused. The connection-state, log-view and wash-state windows are instead created in
    /// Initialize, so their properties return null before that call.
    /// </summary>
    public class FutureSetting : BaseSetting
    {

        #region 視窗集合
        /// <summary>
        /// Lazily created on the first read of the property below and reused afterwards, so window
        /// state survives between menu clicks.
        /// </summary>
        private AlarmSettingForm _alarmSettingForm;
        private AlarmSettingForm _AlarmSettingForm
        {
            get
            {
                if (_alarmSettingForm == null)
                {
                    _alarmSettingForm = new AlarmSettingForm(this);
                }
                return _alarmSettingForm;
            }
        }
        private BrokerConnectForm _brokerConnectForm;
        private BrokerConnectForm _BrokerConnectForm
        {
            get
            {
                if (_brokerConnectForm == null)
                {
                    _brokerConnectForm = new BrokerConnectForm(this, BrokerManager.Manager.FutureTypeInfos);
                }
                return _brokerConnectForm;
            }
        }
        /// <summary>
        /// Assigned only in Initialize; unlike the lazy properties, this getter never creates the
        /// window.
        /// </summary>
        private BrokerConnectStateForm _brokerConnectStateForm;
        private BrokerConnectStateForm _BrokerConnectStateForm
        {
            get
            {
                return _brokerConnectStateForm;
            }
        }
        private OrderSettingForm _orderSettingForm;
        private OrderSettingForm _OrderSettingForm
        {
            get
            {
                if (_orderSettingForm == null)
                {
                    _orderSettingForm = new OrderSettingForm(this);
                }
                return _orderSettingForm;
            }
        }
        private CommonSettingForm _commonSettingForm;
        private CommonSettingForm _CommonSettingForm
        {
            get
            {
                if (_commonSettingForm == null)
                {
                    _commonSettingForm = new CommonSettingForm(this);
                    // The handler is attached only once, when the window is first built. Reading
                    // the property again does not subscribe a second time.
                    _commonSettingForm.OnCommonSettingChange +=
                        new CommonSettingForm.SettingChange(CommonSettingForm_OnCommonSettingChange);
                }
                return _commonSettingForm;
            }
        }
        private InventoryForm _inventoryForm;
        private InventoryForm _InventoryForm
        {
            get
            {
                if (_inventoryForm == null)
                {
                    _inventoryForm = new InventoryForm(this);
                }
                return _inventoryForm;
            }
        }
        private SwitchMonthForm _switchMonthForm;
        private SwitchMonthForm _SwitchMonthForm
        {
            get
            {
                if (_switchMonthForm == null)
                {
                    _switchMonthForm = new SwitchMonthForm(this);
                }
                return _switchMonthForm;
            }
        }
        private LogShowForm _logShowForm;
        private LogShowForm _LogShowForm
        {
            get
            {
                return _logShowForm;
            }
        }
        private LogUploadForm _logUploadForm;
        private LogUploadForm _LogUploadForm
        {
            get
            {
                if (_logUploadForm == null)
                {
                    _logUploadForm = new LogUploadForm(this);
                }
                return _logUploadForm;
            }
        }
        private WashStateForm _washStateForm;
        private WashStateForm _WashStateForm
        {
            get
            {
                return _washStateForm;
            }
        }
        #endregion
        #region 設定檔存取
        /// <summary>
        /// Subkey "&lt;regPath&gt;\SwitchMonth" under HKCU, opened in InitializeRegistry. Each
        /// switch-month group is stored there as its own named value.
        /// </summary>
        private RegistryKey _switchMonthKey;
        private void SettingForm_Saving(object sender, EventArgs e)
        {
            SaveRegistry();
        }
        #endregion

        /// <summary>
        /// Fills the month map right away from whatever switch-month groups exist when the
        /// constructor runs. The background thread started in Initialize keeps it current
        /// afterwards.
        /// </summary>
        public FutureSetting(MCKind kind, string regPath, string caption, string defaultLogPath) :
            base(kind, regPath, caption, defaultLogPath)
        {
            UpdateCurrentOrderSettingSymbol();
        }

        #region 螢幕左下角通知物件
        /// <summary>
        /// Tray icon and its context menu. They are built in InitializeNotifyICon, and every item
        /// opens a window or runs an action for this futures setting.
        /// </summary>
        private NotifyIcon nIcon = new NotifyIcon();
        private ContextMenuStrip nICMenu = new ContextMenuStrip();
        private ToolStripMenuItem nmDisconnect = new ToolStripMenuItem();
        private ToolStripMenuItem nmConnectSetting = new ToolStripMenuItem();
        private ToolStripMenuItem nmConnectState = new ToolStripMenuItem();
        private ToolStripMenuItem nmOrderSetting = new ToolStripMenuItem();
        private ToolStripMenuItem nmCommonSetting = new ToolStripMenuItem();
        private ToolStripMenuItem nmInventory = new ToolStripMenuItem();
        private ToolStripMenuItem nmAlarmSetting = new ToolStripMenuItem();
        private ToolStripMenuItem nmLogShow = new ToolStripMenuItem();
        private ToolStripMenuItem nmLogUpload = new ToolStripMenuItem();
        private ToolStripMenuItem nmWashState = new ToolStripMenuItem();

        public override SettingType Type { get; } = SettingType.Future;

        /// <summary>
        /// Creates the three eagerly built windows before the timer and thread start, so their menu
        /// handlers and getters never return null afterwards.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            InitializeNotifyICon();
            _brokerConnectStateForm = new BrokerConnectStateForm(this);
            _logShowForm = new LogShowForm(this);
            _washStateForm = new WashStateForm(this, "【期】洗價狀態視窗");


            // Tick fires every second on the UI thread because this is a WinForms timer. Each tick
            // runs one roll-over pass in Timer_AutoSwitchInventory.
            _inventoryTimer.Interval = 1000;
            _inventoryTimer.Tick += Timer_AutoSwitchInventory;
            _inventoryTimer.Start();

            // Marked as a background thread, so it does not keep the process alive after the UI
            // exits.
            System.Threading.Thread thd_RenewCurrentOrderSettingSymbol = new System.Threading.Thread(Thread_RenewCurrentOrderSettingSymbol);
            thd_RenewCurrentOrderSettingSymbol.IsBackground = true;
            thd_RenewCurrentOrderSettingSymbol.Start();
        }

        /// <summary>
        /// Runs for the life of the process: it refreshes the month map, then sleeps 30 seconds,
        /// with no exit condition.
        /// </summary>
        private void Thread_RenewCurrentOrderSettingSymbol()
        {
            while (true)
            {
                UpdateCurrentOrderSettingSymbol();
                System.Threading.Thread.Sleep(30000);
            }
        }

        #endregion
        #region 換月套利
        object _symbolMonthLock = new object();
        /// <summary>
        /// Maps a switch-month group key to the four-character year-month it currently targets.
        /// Written under a lock in UpdateCurrentOrderSettingSymbol and read by
        /// TryGetSwitchMonthModeYM.
        /// </summary>
        Dictionary<string, string> _symbolMonthMods = new Dictionary<string, string>();
        /// <summary>
        /// Re-entry flag for UpdateCurrentOrderSettingSymbol, which can be called from both the
        /// constructor and the refresh thread.
        /// </summary>
        bool _isSymbolNameTraning;

        /// <summary>
        /// Returns false and leaves YM null when the module key has no entry yet, for example
        /// before the first refresh has seen a matching group.
        /// </summary>
        public override bool TryGetSwitchMonthModeYM(string mod, out string YM)
        {
            string mod2 = mod;
            if (_symbolMonthMods.TryGetValue(mod2, out YM))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// For each switch-month group, finds its current switch entry and records the new month in
        /// short form. For example, a "YYYY/MM" value becomes "YYYYMM" after removing the slash,
        /// and then its last four characters. Entries whose stripped value is not six characters
        /// are skipped.
        /// </summary>
        public void UpdateCurrentOrderSettingSymbol()
        {
            // If a run is already in progress, this call returns immediately instead of waiting.
            if (_isSymbolNameTraning)
            {
                return;
            }
            _isSymbolNameTraning = true;
            foreach (KeyValuePair<string, SwitchMonthGroup> pair in _switchMonthGroupList)
            {
                // A null result means the group has no applicable switch entry right now, so the
                // module keeps its previous mapping or stays absent.
                Future.SwitchMonth.SwitchMonth nowMonth = pair.Value.FindNowSwitchMonth();
                if (nowMonth != null)
                {
                    string newMonth = nowMonth.NewMonth.Replace("/", "");
                    if (newMonth.Length == 6)
                    {
                        // Drops the first two characters of the six, so only the two-digit year
                        // and the month remain.
                        newMonth = newMonth.Substring(2);

                        lock (_symbolMonthMods)
                        {
                            string mod;
                            // The map is updated and logged only when the month actually changes.
                            // An unchanged value causes no log line.
                            if (_symbolMonthMods.TryGetValue(pair.Key, out mod))
                            {
                                if (mod != newMonth)
                                {
                                    _symbolMonthMods[pair.Key] = newMonth;
                                    InfoLog(string.Format("轉換換月模組[{0}]: {1}", pair.Key, nowMonth));
                                    InfoLog(string.Format("轉換換月模組[{0}]: {1} => {2}", pair.Key, mod, newMonth));
                                    continue;
                                }
                            }
                            else
                            {
                                // First sighting of a module. Add cannot collide here because the
                                // key was just checked inside the same lock.
                                _symbolMonthMods.Add(pair.Key, newMonth);
                                InfoLog(string.Format("載入換月模組[{0}]: {1}", pair.Key, nowMonth));
                                InfoLog(string.Format("載入換月模組[{0}]: {1} => {2}", pair.Key, mod, newMonth));
                            }
                        }
                    }
                }
            }
            // Cleared only on normal completion. An exception inside the loop would leave the flag
            // set and make later calls return early.
            _isSymbolNameTraning = false;
        }
        #endregion
        #region 庫存轉倉
        /// <summary>
        /// The timer that drives the roll-over passes.
        /// </summary>
        Timer _inventoryTimer = new Timer();
        Timer _symbolModelTimer = new Timer();
        /// <summary>
        /// States queued for switching by the user through SendSwitchInventory, or re-queued by
        /// UpdateInventoryQuantity for their second step. Each is processed once on the next tick
        /// and then removed.
        /// </summary>
        HashSet<InventoryState> _userSwitchInventory = new HashSet<InventoryState>();
        /// <summary>
        /// Orders that close old positions, or spread orders. A fill on any of these is counted
        /// against the old inventory in UpdateInventoryQuantity.
        /// </summary>
        HashSet<Order> _rollingOrders = new HashSet<Order>();
        /// <summary>
        /// New-position orders from the one-close-one-open mode, mapped back to the state they
        /// belong to, so their fills can reduce NewQuantity.
        /// </summary>
        Dictionary<Order, InventoryState> _newInventory = new Dictionary<Order, InventoryState>();

        /// <summary>
        /// Only enqueues the state. The actual orders go out on the next timer tick under the
        /// timer's lock.
        /// </summary>
        internal void SendSwitchInventory(InventoryState state)
        {
            _userSwitchInventory.Add(state);
        }


        /// <summary>
        /// Runs one step of a roll-over for a state. A state in None starts the close step with
        /// BookingQuantity, and a state in Processing starts the open step with NewQuantity. Any
        /// other state leaves the quantity at 0, so no order is sent.
        /// </summary>
        private void DoSwitchInventory(InventoryState state)
        {
            string accKey = state.Account.AccKey;
            // Resolves the broker through the account key. A missing account, a missing broker or
            // a disconnected broker all abort with a warning, before the state's process status is
            // touched.
            BaseBroker.BaseBroker broker = OrderAccount(accKey)?.Broker;
            if (broker?.IsConnected != true)
            {
                string msg = string.Format("轉倉失敗: [{0}] 無可用連線。", state.Key);
                WarningLog(msg);
                return;
            }
            // Checked before BeginSwitchInventory, so a state with no module stays in its current
            // process state.
            if (state.SwitchInventory == null)
            {
                string msg = string.Format("轉倉失敗: [{0}]無轉倉模組。", state.Key);
                WarningLog(msg);
                return;
            }
            // Copies the module's market onto the symbol. The TW futures market is what enables
            // lot slicing further down.
            if (state.SwitchInventory.Market == SiMarket.TwFut)
            {
                state.Symbol.Market = MarketType.TwFut;
            }
            if (state.SwitchInventory.Market == SiMarket.FrFut)
            {
                state.Symbol.Market = MarketType.FrFut;
            }
            int qty = 0;
            bool firstStep = false;
            // The step is chosen from ProcessState. The quantity is read after the Begin call, so
            // these two lines must stay in this order.
            if (state.ProcessState == EProcessState.None)
            {
                firstStep = true;
                state.BeginSwitchInventory();
                qty = state.BookingQuantity;
            }
            else if (state.ProcessState == EProcessState.Processing)
            {
                qty = state.NewQuantity;
                state.BeginNewInventory();
            }
            // Log label only. It shows the open-step text for any state that is not in its first
            // step, including states that send nothing.
            string first = firstStep ? "平舊倉" : "下新倉";
            InfoLog(string.Format("轉倉開始[{0}]{1}: 轉倉模式={2}, 轉倉帳號={3}, 商品={4}, 庫存種類={5}, 實際數量={6}, 預扣數量={7}, 待轉新倉數量={8}",
                state.Key, first,
                state.SwitchInventory.SwitchMode, state.Account.AccKey, state.Symbol.SymbolCode, state.Kind,
                state.RealQuantity, state.BookingQuantity, state.NewQuantity));

            // The slice size keeps the sign of qty, so sells (negative) are cut into -5 lots and
            // buys into +5 lots.
            int lot = qty > 0 ? 5 : -5;
            while (qty != 0)
            {
                // Example: qty 12 on TW futures sends slices of 5, 5 and 2. With qty -7 it sends
                // -5 and -2. With 12 on foreign futures it sends one order of 12.
                int doqty = qty;
                // Only Taiwan futures are sliced. For foreign futures, or when |qty| is 5 or less, the whole
                // remainder goes in one order and the loop ends after one pass.
                if (Math.Abs(doqty) > 5 && state.Symbol.Market == MarketType.TwFut)
                {
                    doqty = lot;
                }
                // qty is the quantity still unsent after this slice, and it is what the per-slice
                // log lines report.
                qty -= doqty;

                switch (state.SwitchInventory.SwitchMode)
                {
                    // Two-step mode. The first step closes on the old contract, and the later open
                    // step buys or sells the same quantity on the contract for the next month.
                    case SiSwitchMode.OneExitOntEntery:
                        if (firstStep)
                        {
                            Order order = broker.CreateOrder(state.Account, state.Symbol, 0, doqty, OrderPType.Market,
                                InventoryCommonSetting.ExitType, TimeInForce.FOK, "");
                            _rollingOrders.Add(order);
                            broker.SendOrder(order);
                            InfoLog(string.Format("轉倉[{0}]一平一新-平舊倉: 帳號{1}, 商品={2}, 平舊倉數量={3}, 待轉數量={4}",
                                state.Key, state.Account, state.SymbolCode, doqty, qty));
                        }
                        //==============下新倉==================
                        else
                        {
                            // The new contract is resolved from the symbol ID, its current month
                            // and the state's month model.
                            Symbol symbol = new Symbol(
                                SwitchMonthGroupList.SwitchSymbol(state.Symbol.SymbolID, state.Symbol.YYYYMM, state.MonthModel));
                            symbol.Market = state.Symbol.Market;
                            symbol.O_Exchange = state.Symbol.O_Exchange; //一平一新時一定要取得新商品的下單交易所代碼

                            Order order = broker.CreateOrder(state.Account, symbol, 0, doqty, OrderPType.Market,
                                 InventoryCommonSetting.ExitType, TimeInForce.FOK, "");

                            // Add throws on a duplicate key. Each CreateOrder result is a fresh
                            // key here.
                            _newInventory.Add(order, state);
                            broker.SendOrder(order);
                            InfoLog(string.Format("轉倉[{0}]一平一新-下新倉: 帳號{1}, 商品={2}, 下新倉數量={3}, 待轉數量={4}",
                                state.Key, state.Account, state.SymbolCode, doqty, qty));
                        }
                        break;
                    // Spread mode: one spread order per slice covers both legs. It runs the same
                    // way in either step, and its fills are counted as old-inventory fills.
                    case SiSwitchMode.OverMonth:
                        {
                            Symbol symbol = new Symbol(state.Symbol);
                            // Looks up the switch entry for the symbol's current month. Without a
                            // six-character target month, the method logs and returns, and any
                            // remaining slices are not sent.
                            var symbolSwitchMonth = SwitchMonthGroupList.FindSymbolSwitchMonth(state.MonthModel, symbol.YYYYMM);
                            int dstYYYYMM;

                            string dstYYYYMMS = symbolSwitchMonth?.NewMonth.Replace("/", "");
                            if (dstYYYYMMS != null && dstYYYYMMS.Length == 6)
                            {
                                dstYYYYMM = int.Parse(dstYYYYMMS);
                            }
                            else
                            {
                                WarningLog(string.Format("轉倉[{0}]: 跨月價差-無法取得新約年月{1}", state.Key, symbolSwitchMonth));
                                return;
                            }
                            // The second leg uses the same product at the destination month. The
                            // order quantity is the negated slice (-doqty), so the spread's
                            // direction is opposite to the original position.
                            symbol.SymbolID2 = symbol.SymbolID;
                            symbol.YYYYMM2 = dstYYYYMM;
                            symbol.Side2 = BrokerSymbolSide2.SideIsLeg1;

                            InfoLog(string.Format("轉倉[{0}]跨月價差: 帳號{1}, 商品={2}, 價差數量={3}, 待轉數量={4}",
                                state.Key, state.Account, symbol.O_SymbolCode, -doqty, qty));
                            Order order = broker.CreateOrder(state.Account, symbol, 0, -doqty, OrderPType.Market,
                                 InventoryCommonSetting.ExitType, TimeInForce.FOK, "");
                            _rollingOrders.Add(order);
                            broker.SendOrder(order);
                        }
                        break;
                    // Close-only mode: sends exit orders on the current contract and opens nothing
                    // new.
                    case SiSwitchMode.ThisDayExit:
                        InfoLog(string.Format("轉倉[{0}]當日平倉: 帳號{1}, 商品={2}, 平倉數量={3}, 待轉數量={4}",
                            state.Key, state.Account, state.SymbolCode, doqty, qty));

                        var exitOrder = broker.CreateOrder(state.Account, state.Symbol, 0, doqty, OrderPType.Market,
                            InventoryCommonSetting.ExitType, TimeInForce.FOK, "");
                        _rollingOrders.Add(exitOrder);
                        broker.SendOrder(exitOrder);

                        break;
                    default:
                        break;
                }
            }
        }



        /// <summary>
        /// Receives a filled quantity for a state, possibly with the order that caused it. The
        /// quantity is first credited as old or new inventory. Then the tracking collections are
        /// pruned and the roll-over is finished or moved to its open step.
        /// </summary>
        protected override void UpdateInventoryQuantity(InventoryState state, int qty, Order order = null)
        {

            // A null order, or an order this class did not send as a close or spread, counts as
            // ordinary new inventory.
            bool isOldInventory = _rollingOrders.Contains(order);
            state.AddQuantity(qty, isOldInventory);
            if (isOldInventory)
            {
                InfoLog(string.Format("轉倉[{0}] : 舊倉庫存更新 Order={1}", state.Key, order.ToString()));
                // A partially filled order stays tracked, so later partial fills are still counted
                // as old inventory.
                if (order.State == OrderState.DealAll)
                {
                    _rollingOrders.Remove(order);
                }
                // The close step is finished when nothing remains booked. A non-zero NewQuantity
                // means positions still have to be reopened.
                if (state.BookingQuantity == 0)
                {
                    if (state.NewQuantity == 0)
                    {
                        InfoLog(string.Format("轉倉[{0}] : 轉倉結束", state.Key));
                        state.EndSwitchInventory();
                    }
                    else
                    {
                        InfoLog(string.Format("轉倉[{0}] : 平舊倉結束，開始下新倉", state.Key));
                        // Re-queues the state. The next tick calls DoSwitchInventory with the
                        // state in Processing, which sends the open step.
                        _userSwitchInventory.Add(state);
                    }
                }
            }
            InventoryState state2;
            // This check is separate from the old-inventory branch, so an order found in neither
            // collection only goes through AddQuantity.
            if (order != null && _newInventory.TryGetValue(order, out state2))
            {
                InfoLog(string.Format("轉倉[{0}] : 新倉庫存更新 Order={1}", state.Key, order.ToString()));
                if (order.State == OrderState.DealAll)
                {
                    _newInventory.Remove(order);
                }
                // Reduces the outstanding new quantity by this fill. The roll-over ends when it
                // reaches zero.
                state2.AlreadySwitchNew(qty);
                if (state2.NewQuantity == 0)
                {
                    InfoLog(string.Format("轉倉[{0}] : 轉倉結束", state.Key));
                    state2.EndSwitchInventory();
                }
            }

        }

        /// <summary>
        /// One roll-over pass per tick: automatic states first, then the user or re-queue set. Both
        /// run under the base class's _lock.
        /// </summary>
        private void Timer_AutoSwitchInventory(object sender, EventArgs e)
        {
            lock (_lock)
            {
                try
                {
                    // Iterates over a snapshot array so that the inventory list can change during
                    // the pass without breaking the enumeration.
                    foreach (InventoryState state in InventoryGroup.InventoryList.ToArray())
                    {
                        if (state.NeedAutoSwitch)
                        {
                            DoSwitchInventory(state);
                        }
                    }
                    // Also iterates over a snapshot, because the set is modified in the same loop.
                    foreach (var state in _userSwitchInventory.ToArray())
                    {
                        DoSwitchInventory(state);
                        // Removed only after DoSwitchInventory returns. If it throws, the catch
                        // below runs, the state stays queued, and it is retried on the next tick.
                        _userSwitchInventory.Remove(state);
                    }
                }
                catch (Exception ex)
                {
                    WarningLog(string.Format("轉倉程序錯誤，原因{0}", ex.Message));
                }
            }
        }
        #endregion
        #region OnBrokerConnect

        private void BrokerConnectForm_OnBrokerConnectTest(BrokerConnectInformation info)
        {
            RaiseBrokerConnectTest(info);
        }



        #endregion
        #region 系統參數設定事件

        /// <summary>
        /// Reading the property creates the upload window if it does not exist yet, and passes it
        /// the current log path.
        /// </summary>
        private void CommonSettingForm_OnCommonSettingChange(CommonSetting setting)
        {
            _LogUploadForm.LogPath = LogPath;
        }

        #endregion

        #region
        /// <summary>
        /// Rebuilds the base account list, then pushes it into the order settings window only if
        /// that window exists and is open.
        /// </summary>
        public override void MakeAllOrderAccountList(BaseBroker.BaseBroker broker)
        {
            base.MakeAllOrderAccountList(broker);
            if (_orderSettingForm != null && _orderSettingForm.Visible)
            {
                _orderSettingForm.MakeAllOrderAccountList(OrderAccountList.AllList);
            }
        }
        #endregion
        #region 強迫改善換月套利
        internal void ShowSwitchMonthFormDialog()
        {
            ShowDialogAndBringToFront(_SwitchMonthForm, true);
        }
        #endregion
        #region 註冊碼
        /// <summary>
        /// When the main key still holds a combined "SwitchMonth" value, that value is parsed and
        /// written into the subkey as separate values, then deleted, so later loads read only the
        /// subkey.
        /// </summary>
        private void LoadSwitchMonthModel(RegistryKey key)
        {
            string switchMonthName = "SwitchMonth";
            object registrySwitchMonth = key.GetValue(switchMonthName);
            if (registrySwitchMonth != null)
            {
                InfoLog(string.Format("Load Registry[{0}]: {1}", switchMonthName, registrySwitchMonth));
                _switchMonthGroupList.FromString(registrySwitchMonth.ToString());
                // If the subkey already has a value for the default group, it replaces the parsed
                // entry before everything is saved.
                string defaultSwitchMonth = _switchMonthKey.GetValue("預設轉倉") as string;
                if (_switchMonthGroupList.ContainsKey("預設轉倉") && !string.IsNullOrEmpty(defaultSwitchMonth))
                {
                    //使用預設值修改設定值最後存下來
                    _switchMonthGroupList["預設轉倉"] = new SwitchMonthGroup(defaultSwitchMonth);
                }
                // Saving first and deleting afterwards means a failed save leaves the combined
                // value in place for the next load.
                SaveSwitchMonthGroupNew();
                //刪除註冊碼
                key.DeleteValue(switchMonthName);
            }
            else
            {
                // Requires _switchMonthKey, which InitializeRegistry opens.
                LoadSwitchMonthGroupFromRegistry();
            }
        }


        /// <summary>
        /// Replaces the in-memory groups with exactly the values found in the subkey. Each value
        /// name becomes a group key.
        /// </summary>
        private void LoadSwitchMonthGroupFromRegistry()
        {
            RegistryKey key = _switchMonthKey;
            string[] keys = key.GetValueNames();
            _switchMonthGroupList.Clear();
            foreach (string item in keys)
            {
                SwitchMonthGroup switchMonth = new SwitchMonthGroup(key.GetValue(item) as string);
                _switchMonthGroupList[item] = switchMonth;
                InfoLog(string.Format("載入換月模組[{0}]: {1}", item, switchMonth));
            }
        }
        /// <summary>
        /// Mirrors the in-memory groups into the subkey. Values with no matching group are deleted
        /// first, then every group is written, so renamed or removed groups do not linger.
        /// </summary>
        private void SaveSwitchMonthGroupNew()
        {
            RegistryKey key = _switchMonthKey;
            string[] keys = key.GetValueNames();
            Dictionary<string, SwitchMonthGroup> all = _switchMonthGroupList.ToDictionary(k => k.Key, v => v.Value);
            foreach (string item in keys.Except(all.Keys))
            {
                key.DeleteValue(item);
            }
            foreach (var item in all)
            {
                key.SetValue(item.Key, item.Value.ToString());
            }
        }

        /// <summary>
        /// Opens the SwitchMonth subkey, creating it if needed. If that fails, it only logs, and
        /// _switchMonthKey stays null.
        /// </summary>
        protected override void InitializeRegistry(string root)
        {
            base.InitializeRegistry(root);
            string regRouteSwitchMonth = string.Format("{0}\\SwitchMonth", _regPath);
            _switchMonthKey = Registry.CurrentUser.CreateSubKey(regRouteSwitchMonth);
            if (_switchMonthKey == null)
            {
                ErrorLog(string.Format("載入註冊碼失敗： {0}", regRouteSwitchMonth));
                return;
            }
        }
        /// <summary>
        /// Each setting string is applied only if present, so missing values keep their in-memory
        /// defaults. The switch-month load runs last because it may migrate data and write to the
        /// subkey.
        /// </summary>
        protected override void LoadRegistryHook(RegistryKey key)
        {
            base.LoadRegistryHook(key);
            object registry = key.GetValue("StrikePrice");
            if (registry != null)
            {
                _strikePriceModeGroup.FromString(registry.ToString());
            }
            registry = key.GetValue("OptionPriceParam");
            if (registry != null)
            {
                _optionPriceParamList.FromString(registry.ToString());
            }
            registry = key.GetValue("SwitchInventory");
            if (registry != null)
            {
                _switchInventoryGroup.FromString(registry.ToString());
            }
            LoadSwitchMonthModel(key);
        }
        /// <summary>
        /// After saving, the connection settings window is reloaded, but only if it has already
        /// been created.
        /// </summary>
        protected override void SaveRegistryHook(RegistryKey key)
        {
            base.SaveRegistryHook(key);
            key.SetValue("StrikePrice", _strikePriceModeGroup.ToString());
            key.SetValue("OptionPriceParam", _optionPriceParamList.ToString());
            key.SetValue("SwitchInventory", _switchInventoryGroup.ToString());
            SaveSwitchMonthGroupNew();
            _brokerConnectForm?.Reload();
        }
        #endregion

        #region 螢幕左下角
        /// <summary>
        /// Configures every menu item's text, image and click handler, fills the menu in display
        /// order with one separator, then makes the icon visible and picks its label and image by
        /// kind.
        /// </summary>
        private void InitializeNotifyICon()
        {
            this.nmDisconnect.Name = "nmDisconnect";
            this.nmDisconnect.Text = "【期】切斷交易連線";
            this.nmDisconnect.Image = Resources.Disconnect;
            this.nmDisconnect.Click += new EventHandler(this.NmDisconnect_Click);
            this.nmConnectState.Name = "nmConnectState";
            this.nmConnectState.Text = "【期】連線狀態";
            this.nmConnectState.Image = Resources.GvMonitorViewer;
            this.nmConnectState.Click += new EventHandler(this.NmConnectState_Click);
            this.nmConnectSetting.Name = "nmConnectSetting";
            this.nmConnectSetting.Text = "【期】連線參數設定";
            this.nmConnectSetting.Image = Resources.ConnParams;
            this.nmConnectSetting.Click += new EventHandler(this.NmConnectSetting_Click);
            this.nmOrderSetting.Name = "OrderSetting";
            this.nmOrderSetting.Text = "【期】委託參數設定";
            this.nmOrderSetting.Image = Resources.OrderManager;
            this.nmOrderSetting.Click += new EventHandler(this.NmOrderSetting_Click);
            this.nmCommonSetting.Name = "CommonSetting";
            this.nmCommonSetting.Text = "【期】一般參數設定";
            this.nmCommonSetting.Image = Resources.CommonSettings;
            this.nmCommonSetting.Click += new EventHandler(this.NmCommonSetting_Click);
            this.nmInventory.Name = "nmInventory";
            this.nmInventory.Text = "【期】庫存部位 及 轉倉";
            this.nmInventory.Image = Resources.InventoryRollOver;
            this.nmInventory.Click += new EventHandler(this.NmInventory_Click);
            this.nmAlarmSetting.Name = "nmAlarmSetting";
            this.nmAlarmSetting.Text = "【期】警示狀態 及 設定";
            this.nmAlarmSetting.Image = Resources.AlarmSetting;
            this.nmAlarmSetting.Click += new EventHandler(this.NmAlarmSetting_Click);
            this.nmLogShow.Name = "nmLogShow";
            this.nmLogShow.Text = "【期】Log 檢視器";
            this.nmLogShow.Image = Resources.LogViewer;
            this.nmLogShow.Click += new EventHandler(this.NmLogShow_Click);
            this.nmLogUpload.Name = "nmLogUpload";
            this.nmLogUpload.Text = "【期】Log上傳";
            this.nmLogUpload.Image = Resources.LogViewer;
            this.nmLogUpload.Click += new EventHandler(this.NmLogUpload_Click);
            this.nmWashState.Name = "nmWashState";
            this.nmWashState.Text = "【期】檢查洗價狀態";
            this.nmWashState.Image = Resources.LogViewer;
            this.nmWashState.Click += new EventHandler(this.NmWashState_Click);
            this.nICMenu.Items.AddRange(new ToolStripItem[]{
            this.nmDisconnect,
            this.nmConnectState,
            this.nmConnectSetting,
            this.nmOrderSetting,
            new  ToolStripSeparator(),
            this.nmCommonSetting,
            this.nmInventory,
            this.nmWashState,
            this.nmAlarmSetting,
            this.nmLogShow,
            this.nmLogUpload});
            this.nIcon.ContextMenuStrip = this.nICMenu;
            this.nIcon.Visible = true;
            SetNotifyIconByMCKind(this.nIcon, this.MultiChartsKind);
        }
        /// <summary>
        /// Sets the tray label and icon for the broker kind. The first case and the default both
        /// use the same icon resource, with different labels.
        /// </summary>
        private void SetNotifyIconByMCKind(NotifyIcon icon, MCKind kind)
        {
            Icon fenvivia = Resources.FenviviaFuture;
            switch (kind)
            {
                case MCKind.Capital:
                    icon.Text = "【期】群益下單機";
                    icon.Icon = fenvivia;
                    break;
                case MCKind.Concord:
                    icon.Text = "【期】康和下單機";
                    icon.Icon = Resources.ConcordsLogo;
                    break;
                case MCKind.Huanan:
                    icon.Text = "【期】華南下單機";
                    icon.Icon = Resources.HNMCLogo;
                    break;
                case MCKind.President:
                    icon.Text = "【期】統一下單機";
                    icon.Icon = Resources.PresidentICon;
                    break;
                case MCKind.Yuanta:
                    icon.Text = "【期】元大下單機";
                    icon.Icon = Resources.YuantaICon;
                    break;
                case MCKind.KGI:
                    icon.Text = "【期】凱基下單機";
                    icon.Icon = Resources.KGI_logo_F;
                    break;
                default:
                    icon.Text = "【期】示例下單機";
                    icon.Icon = fenvivia;
                    break;
            }
        }

        private void NmConnectState_Click(object sender, EventArgs e)
        {
            BrokerConnectStateForm form = this._BrokerConnectStateForm;
            ShowAndBringToFront(form);
        }
        /// <summary>
        /// Disconnects only connections that are enabled and have a broker name. Disabled or blank
        /// entries are left alone.
        /// </summary>
        private void NmDisconnect_Click(object sender, EventArgs e)
        {

            List<string> keys = new List<string>();
            foreach (BrokerConnectInformation info in BrokerConnectInformations)
            {
                if (info.Enable && !string.IsNullOrEmpty(info.Broker))
                {
                    keys.Add(info.BrokerKey);
                }
            }
            DisconnectBroker(keys.ToArray());
        }
        private void NmConnectSetting_Click(object sender, EventArgs e)
        {
            BrokerConnectForm form = this._BrokerConnectForm;
            ShowDialogAndBringToFront(form, true);
        }
        private void NmOrderSetting_Click(object sender, EventArgs e)
        {
            OrderSettingForm form = this._OrderSettingForm;
            ShowDialogAndBringToFront(form, true);
        }

        private void NmCommonSetting_Click(object sender, EventArgs e)
        {
            CommonSettingForm form = this._CommonSettingForm;
            ShowDialogAndBringToFront(form, false);
        }
        private void NmInventory_Click(object sender, EventArgs e)
        {
            InventoryForm form = this._InventoryForm;
            ShowAndBringToFront(form);
        }
        private void NmAlarmSetting_Click(object sender, EventArgs e)
        {
            AlarmSettingForm form = this._AlarmSettingForm;
            ShowDialogAndBringToFront(form, true);
        }

        private void NmLogShow_Click(object sender, EventArgs e)
        {
            LogShowForm form = this._LogShowForm;
            ShowAndBringToFront(form);
        }
        private void NmLogUpload_Click(object sender, EventArgs e)
        {
            LogUploadForm form = this._LogUploadForm;
            ShowDialogAndBringToFront(form, false);
        }
        /// <summary>
        /// Records whether the wash-state window was already visible, then calls Reload only when
        /// this click has just made it visible, not when an open window is brought to the front.
        /// </summary>
        private void NmWashState_Click(object sender, EventArgs e)
        {
            bool isBefore = false;
            var form = this._WashStateForm;
            if (form != null)
            {
                isBefore = form.Visible;
            }
            ShowAndBringToFront(form);
            if (!isBefore && form.Visible)
            {
                form.Reload();
            }
        }


        #endregion
    }
}
