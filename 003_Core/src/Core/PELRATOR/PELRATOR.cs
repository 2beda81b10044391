/*
 * Routes trading requests from its caller to broker connections. It loads per-module settings from
 * the registry, checks order-machine permissions through OrderVerifyApi and connects BrokerWrapper
 * instances. Each PlaceOrder call becomes a MasterOrder that may first wait in EVTEVIOApi
 * wash-price monitoring before SendOrderStep_1 to SendOrderStep_3 split it into broker Orders.
 * Broker order and deal replies come back through handlers that update the MasterOrder state,
 * raise the public events, push app messages and drop finished orders from _masterOrders. The
 * constructor's call order matters: the verify API sets the caption the settings need, logging
 * needs the settings, and the first permission check needs logging.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Core.BaseBroker;
using Core.PELRATOR.SettingList;
using Core.Setting;
using Core.Setting.Alarm;
using Core.Setting.BrokerConnect;
using Core.Setting.Future.StrikePrice;
using Core.Setting.Inventory;
using Core.Setting.OrderAccount;
using Core.Setting.OrderGroupList;
using Core.Setting.SymbolGroup;
using ExtLib.Enum;
using libEVTEVIOApi;
using libOrderVerifyApi;
using Logger;
using Microsoft.Win32;
using PopupNotification;
using Symbol = Core.BaseBroker.Symbol;
using Timer = System.Windows.Forms.Timer;
using ThreadSafeCollections;
using EnBrokerage = libOrderVerifyApi.EnBrokerage;

namespace Core.PELRATOR
{
    /// <summary>
    /// Public members are the entry points: Start connects, PlaceOrder, ModifyOrder and CancelOrder
    /// trade, Close disconnects and Dispose releases the APIs and broker wrappers. A background
    /// thread, a Windows Forms timer and a System.Timers timer run the automatic switch to market,
    /// the timed cancel of all orders and the daily log upkeep.
    /// </summary>
    public class PELRATOR : IDisposable
    {
        #region 宣告
        public delegate void BrokerState(StateFlag flag, string message);
        public delegate void OnExternalModifyOKEvent(int orderID, double newPrice, double newTriggerPrice, int newQuantity);
        public delegate void OnModifyOrderFailedEvent(int orderID, double oriPrice, double oriTriggerPrice, int oriQuantity);
        public delegate void DealReply(MasterOrder masterOrder, string orderNp, DealReplyData deal, string message);
        public delegate void OrderReply(MasterOrderState state, int orderId, string orderNo, double orderPrice, double triggerPrice, string message);
        public delegate void QueryInventoryReply(RpInventory[] deals, BrokerWrapper broker);
        public delegate void QueryOrderReply(Order[] orders, BrokerWrapper broker);
        public delegate void AccountList(string broker, string[] accounts, string msg);
        public delegate void WashSubscribeQuotation(string exch, string symbol);
        
        /// <summary>
        /// Read from the assembly that holds this class; SetDayChangeTimer writes it to the log
        /// each time it rebuilds the day-change timer.
        /// </summary>
        public Version Version => Assembly.GetAssembly(typeof(PELRATOR)).GetName().Version;
        public event OrderReply OnOrderReply;
        public event DealReply OnDealReply;
        public event BrokerState OnBrokerState;
        public event AccountList OnAccountList;
        public event QueryOrderReply OnQueryOrderReply;
        public event QueryInventoryReply OnQueryInventoryReply;
        public event OnModifyOrderFailedEvent OnModifyOrderFailed;
        public event OnExternalModifyOKEvent OnExternalModifyOK;

        /// <summary>
        /// Set by InitializeVerifyApi from the MCKind and passed to every setting in
        /// CreateSettings, so it must be assigned before the settings are built.
        /// </summary>
        private string _caption = "";

        private MCKind _mcKind;
        /// <summary>
        /// Replaced by a new instance on every day change rather than reused; see
        /// SetDayChangeTimer.
        /// </summary>
        private System.Timers.Timer _dayChangeLogTimer = new System.Timers.Timer();
        private MCLogger _logger;
        private MCLogger _quoteLogger;
        private MCLogger _washLogger;
        private OrderVerifyApi _verifyApi;
        private EVTEVIOApi _washApi;
        /// <summary>
        /// A Windows Forms timer, so Timer_TimeJob runs on the thread that pumps messages for it.
        /// CloseTimeJob sets this field to null and StartTimeJob creates a new one.
        /// </summary>
        private Timer _timer = new Timer();
        /// <summary>
        /// Given a handle in the constructor and used only as a BeginInvoke target, which queues
        /// modify resends, auto-switch scans, resent orders and modify-failure events onto the
        /// thread that built this object.
        /// </summary>
        private Control _ui_Control = new Control();
        private SettingList.SettingList _settingList;
        private string _registryPath = "";
        private string _defaultLogPath = "";
        private List<AccRec> _orderAccList = new List<AccRec>();
        /// <summary>
        /// Every BrokerWrapper loaded so far, keyed by BrokerKey. Entries survive across Start
        /// calls and are shared by all settings that name the same broker.
        /// </summary>
        private Dictionary<string, BrokerWrapper> _brokerWrapperDic = new Dictionary<string, BrokerWrapper>();
        /// <summary>
        /// Brokers enabled by the most recent Start. It is cleared at the top of each Start and is
        /// the set that state merging, account lists, inventory queries and Close work over.
        /// </summary>
        private Dictionary<string, BrokerWrapper> _enableBrokerDic = new Dictionary<string, BrokerWrapper>();
        /// <summary>
        /// Guards only the check-and-set of IsConnectionBusy in Start and Close and its reset in
        /// OnBrokerStateEvent.
        /// </summary>
        private object _connectionLocker = new object();
        /// <summary>
        /// Held by both broker reply handlers and by CancelOrders, so replies for the same order
        /// are applied one at a time and piece states do not change during a cancel scan.
        /// </summary>
        private object _brokerReplyLocker = new object();
        /// <summary>
        /// Serialises StartTimeJob and CloseTimeJob around the _timer field.
        /// </summary>
        private object _timeJobLocker = new object();
        /// <summary>
        /// Taken before _masterOrders.Lock when tick prices are pushed to the wash forms.
        /// </summary>
        private object _washFormLocker = new object();
        private AppMsgSender _appSender = new AppMsgSender();

        /// <summary>
        /// Sent as the order number in the PreOrder reply raised by SendOrderStep_1, before any
        /// broker order number exists.
        /// </summary>
        public const string PRE_ORDER_ORDERNUMBER_FLAG = "|-----|";
        /// <summary>
        /// An ark ID whose Verifyed entry in _arkVerifyList lets every broker connect without its
        /// own ark ID being verified; see CheckVerifyAndConnect.
        /// </summary>
        private const string _SUPER_ARK_ID = "ORDER_KW";
        /// <summary>
        /// Live MasterOrders keyed by OrderID. An entry is added in SendOrderStep_1 and removed on
        /// rejection, wash cancel, pre-deal fill or once CheckMasterOrdersRemove finds it finished.
        /// Replies for IDs not in here are ignored.
        /// </summary>
        private ThreadSafeDictionary<int, MasterOrder> _masterOrders = new ThreadSafeDictionary<int, MasterOrder>();
        private object _waitVerifyLock = new object();
        private object _arkVerifyLock = new object();
        /// <summary>
        /// Time of the last FunLogon call; VerifyPermissions uses it to keep calls at least 200 ms
        /// apart.
        /// </summary>
        private DateTime _lastVerifyTime = DateTime.MinValue;
        /// <summary>
        /// Brokers waiting for their ark ID to be verified. VerifyApi_OnLogonState connects and
        /// removes those whose ArkOrdID matches a verified reply.
        /// </summary>
        private List<BrokerWrapper> _waitVerifyBrokers = new List<BrokerWrapper>();
        /// <summary>
        /// Verification state per ark ID. VerifyPermissions creates an entry as Verifying, and each
        /// logon reply for a known ID overwrites it.
        /// </summary>
        private Dictionary<string, VerifyStateFlag> _arkVerifyList = new Dictionary<string, VerifyStateFlag>();

        #endregion

        #region 初始化設定
        public PELRATOR(MCKind kind, ETradeModule[] modules, string regPath, string apiAllowKey, string defaultArkID, string defaultLogPath)
        {
            _defaultLogPath = defaultLogPath;
            // The handle must exist before any BeginInvoke on _ui_Control can work; creating it
            // here binds those queued calls to the constructing thread.
            _ui_Control.CreateControl();
            _mcKind = kind;
            _registryPath = regPath;
            GlobalData.GetInstance().ApplicationRegPath = _registryPath;
            InitializeVerifyApi(apiAllowKey, kind);
            InitializeSettingLists(modules, kind, regPath, defaultLogPath);
            InitializeWashApi(apiAllowKey);
            InitializeLog(defaultLogPath);
            InitializeAppSender();
            // Checks the default ark ID with no broker attached, so a failure is only logged and
            // raises no broker state event.
            VerifyPermissions(defaultArkID);
            // Loops without end, but as a background thread it does not keep the process alive.
            new Thread(AutoMarketSwitchOrderThread) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Forwards with the arguments reordered into the (exch, symbol) order of the public event.
        /// </summary>
        private void MockQuote_OnSubscribe(string symbol, string exch)
        {
            OnWashSubscribeQuotation?.Invoke(exch, symbol);
        }

        private void MockQuote_OnUnsubscribeSymbol(string symbol, string exch)
        {
            OnWashUnsubscribeQuotation?.Invoke(exch, symbol);
        }

        private void InitializeAppSender()
        {
            _appSender = new AppMsgSender();
            _appSender.MsgNoticeEvent += AppSender_MsgNoticeEvent;
        }

        private void AppSender_MsgNoticeEvent(string notice)
        {
            InfoLog(notice);
        }

        /// <summary>
        /// Each MCKind chooses a brokerage code for OrderVerifyApi and a caption; any kind not
        /// listed gets the same pair as Profession.
        /// </summary>
        private void InitializeVerifyApi(string apiAllowKey, MCKind kind)
        {
            switch (kind)
            {
                case MCKind.Profession:
                    _verifyApi = new OrderVerifyApi(EnBrokerage.EB_FENVIVIA, apiAllowKey);
                    _caption = "MultiCharts";
                    break;
                case MCKind.Yuanta:
                    _verifyApi = new OrderVerifyApi(EnBrokerage.EB_OBBERA, apiAllowKey);
                    _caption = "元大MultiCharts";
                    break;
                case MCKind.Capital:
                    _verifyApi = new OrderVerifyApi(EnBrokerage.EB_CAPITAL, apiAllowKey);
                    _caption = "群益MultiCharts";
                    break;
                case MCKind.Concord:
                    _verifyApi = new OrderVerifyApi(EnBrokerage.EB_CONCORD, apiAllowKey);
                    _caption = "康和MultiCharts";
                    break;
                case MCKind.Huanan:
                    _verifyApi = new OrderVerifyApi(EnBrokerage.EB_TALLALIO, apiAllowKey);
                    _caption = "華南MultiCharts";
                    break;
                case MCKind.President:
                    _verifyApi = new OrderVerifyApi(EnBrokerage.EB_PRESIDENT, apiAllowKey);
                    _caption = "統一MultiCharts";
                    break;
                case MCKind.KGI:
                    _verifyApi = new OrderVerifyApi(EnBrokerage.EB_EVTAVIK, apiAllowKey);
                    _caption = "凱基MultiCharts";
                    break;
                default:
                    _verifyApi = new OrderVerifyApi(EnBrokerage.EB_FENVIVIA, apiAllowKey);
                    _caption = "MultiCharts";
                    break;
            }
            // Logon results arrive asynchronously through VerifyApi_OnLogonState;
            // VerifyPermissions only starts the check.
            _verifyApi.OnLogonState += VerifyApi_OnLogonState;
            _verifyApi.OnErrorLog += VerifyApi_OnErrorLog;
        }
        
        private void InitializeWashApi(string apiAllowKey)
        {
            _washApi = new EVTEVIOApi(apiAllowKey);
            _washApi.OnErrorLog += WashApi_OnErrorLog;
            _washApi.OnSubscribeWM += WashApi_OnSubscribeWM;
            _washApi.OnSubscribeWMState += WashApi_OnSubscribeWMState;
            _washApi.OnTraceLog += WashApi_OnTraceLog;
            _washApi.OnSubscribeQuote += WashApi_OnSubscribeQuote;
            _washApi.OnUnSubscribeQuote += WashApi_OnUnSubscribeQuote;
            // Trace logging follows GlobalData's IsWriteWashLog flag, read once here.
            _washApi.FunSetTraceLog(GlobalData.GetInstance().IsWriteWashLog);
        }

        private void InitializeSettingLists(ETradeModule[] modules, MCKind kind, string regPath, string defaultLogPath)
        {
            // A null module list is treated as empty, which produces an empty SettingList.
            modules = modules ?? new ETradeModule[0];
            _settingList = CreateSettings(modules, kind, regPath, defaultLogPath);
        }

        /// <summary>
        /// True from the moment Start or Close begins until OnBrokerStateEvent sees a merged
        /// ConnectOK or ConnectError; while true, both Start and Close refuse to run.
        /// </summary>
        public bool IsConnectionBusy { get; private set; }

        /// <summary>
        /// 檢查目錄LOG檔是否過期
        /// </summary>
        /// <param name="LogPath">檔案位置</param>
        /// <param name="keepDays">保留天數</param>
        private void DeleteObsoleteLogFile(string LogPath,int keepDays)
        {
            DateTime TradeDay = DateTime.Today;
            if (Directory.Exists(LogPath) && keepDays > 0)
            {
                foreach (var FileName in Directory.GetFiles(LogPath))
                {
                    FileInfo workFileInfo = new FileInfo(FileName);
                    // Only calendar dates are compared. With keepDays 7, a file last written 8
                    // days ago gives 8 > 7 and is deleted, while one written 7 days ago is kept.
                    if ((TradeDay - workFileInfo.LastWriteTime.Date).Days > keepDays) //檔案設定保留日小於現在日期
                    {
                        // The extension must match ".log" exactly; other files in the folder stay
                        // however old they are.
                        if(Path.GetExtension(workFileInfo.FullName) == ".log")
                        {
                            workFileInfo.Delete();
                        }
                    }
                }
            }
        }

        private void InitializeLog(string defaultLogPath)
        {
            // Only the first setting's log path and keep-days are used. With no settings the
            // default path is taken and keep-days is 0, so nothing is deleted.
            BaseSetting baseStting = _settingList.Values.FirstOrDefault()?.Base;
            string LogPath = string.IsNullOrEmpty(baseStting?.LogPath) ? defaultLogPath : baseStting.LogPath;
            DeleteObsoleteLogFile(LogPath, baseStting?.LogKeepDays??0);
            
            // With no path the three loggers stay null, and every log method below becomes a no-op
            // through its null-conditional call.
            if (LogPath != null)
            {
                GlobalData.GetInstance().LogDefaultPath = LogPath;
                // The process bitness goes into each logger name, so 32-bit and 64-bit processes
                // log under different names.
                string bits = IntPtr.Size == 8 ? "x64" : "x86";
                _logger = MCLogger.GetInstance(string.Format("PELRATOR_{0}", bits), LogPath, 500);
                _quoteLogger = MCLogger.GetInstance(string.Format("QuoteApi_{0}", bits), LogPath, 500);
                _logger.Info("主執行序ID :" + Thread.CurrentThread.ManagedThreadId);
                _washLogger = MCLogger.GetInstance(string.Format("WashApi_{0}", bits), LogPath, 500);
            }
        }

        private void VerifyApi_OnTraceLog(string cMsg)
        {
            InfoLog(cMsg);
        }

        private void VerifyApi_OnErrorLog(string cMsg)
        {
            ErrorLog(cMsg);
        }
        #endregion

        #region 多執行緒處理
        /// <summary>
        /// Runs Dispose(false), which does the same cleanup as Dispose(true); disposedValue keeps
        /// it from running twice after an explicit Dispose.
        /// </summary>
        ~PELRATOR()
        {
            Dispose(false);
        }

        /// <summary>
        /// The first Contains check avoids taking the lock when the broker is already queued; the
        /// second, inside the lock, stops two callers from adding the same broker.
        /// </summary>
        private void AddWaitVerifyBrokers_ThreadSafe(BrokerWrapper bk)
        {
            if (!_waitVerifyBrokers.Contains(bk))
            {
                lock (_waitVerifyLock)
                {
                    if (!_waitVerifyBrokers.Contains(bk))
                    {
                        _waitVerifyBrokers.Add(bk);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors AddWaitVerifyBrokers_ThreadSafe: check outside the lock, then check again inside
        /// it before removing.
        /// </summary>
        private void RemoveWaitVerifyBrokers_ThreadSafe(BrokerWrapper bk)
        {
            if (_waitVerifyBrokers.Contains(bk))
            {
                lock (_waitVerifyLock)
                {
                    if (_waitVerifyBrokers.Contains(bk))
                    {
                        _waitVerifyBrokers.Remove(bk);
                    }
                }
            }
        }
        #endregion

        #region 連線與驗證

        /// <summary>
        /// Returns the seconds from startTime to the next midnight plus 10. At 22:00:00 that is
        /// 7200 + 10 = 7210 seconds.
        /// </summary>
        private double GetNextDayRemainingSeconds(DateTime startTime)
        {
            var tradeDateTime =  startTime;
            // Truncates startTime to midnight of the same day by formatting it and parsing it
            // back; if the parse fails, the out variable is left at DateTime.MinValue.
            DateTime.TryParseExact(tradeDateTime.ToString("yyyy/MM/dd 00:00:00"), "yyyy/MM/dd HH:mm:ss", null, DateTimeStyles.None, out tradeDateTime);
            double totalSec = (tradeDateTime.AddDays(1) - startTime).TotalSeconds + 10;
            return totalSec;
        }

        /// <summary>
        /// Rebuilds the day-change timer for the next midnight, writes the version to the log and
        /// prunes old log files using the same path rules as InitializeLog. Start calls it on every
        /// connect.
        /// </summary>
        private void SetDayChangeTimer()
        {
            _dayChangeLogTimer.Stop();
            _dayChangeLogTimer.Dispose();
            _dayChangeLogTimer = new System.Timers.Timer(GetNextDayRemainingSeconds(DateTime.Now) * 1000); //下次Call為隔日加10s，讓時間日期正規化到同一日
            // Each elapse calls this method again, which stops and disposes the timer that fired
            // and schedules a new one from the current time, so the interval is recomputed each
            // day.
            _dayChangeLogTimer.Elapsed += (o, e) =>
            {
                SetDayChangeTimer();
            };
            _dayChangeLogTimer.AutoReset = true;
            _dayChangeLogTimer.Enabled = true;
            WritePELRATORVersionToLog();

            BaseSetting baseStting = _settingList.Values.FirstOrDefault()?.Base;
            string LogPath = string.IsNullOrEmpty(baseStting?.LogPath) ? _defaultLogPath : baseStting.LogPath;
            DeleteObsoleteLogFile(LogPath, baseStting?.LogKeepDays ?? 0);
        }

        private void WritePELRATORVersionToLog()
        {
            InfoLog($"[PELRATOR]  ---版本號:[ {Version} ]---");
        }
        
        /// <summary>
        /// 依啟動OrderBroker總開關與個別設定，建立連線
        /// 當無啟動任何帳號時傳回假
        /// </summary>
        public void Start(bool doTestConnect = false)
        {
            // Rejects overlapping Start or Close calls with a notice, without queuing them.
            lock (_connectionLocker)
            {
                if (IsConnectionBusy)
                {
                    InfoLog("連線或斷線執行中:禁止連線");
                    NotificationManager.Information("連線或斷線執行中:禁止連線", 3000);
                    return;
                }
                IsConnectionBusy = true;
            }

            SetDayChangeTimer();
            bool hasConnect = false;
            // Rebuilt from scratch on every Start, so brokers disabled since the last Start are
            // dropped from the enabled set.
            _enableBrokerDic.Clear();
            foreach (var kv in _settingList)
            {
                BaseSetting baseSetting = kv.Value.Base;
                // Account lists are emptied and saved before connecting; Broker_OnAccList fills
                // them again as each broker reports its accounts.
                baseSetting.AccList.Clear();
                baseSetting.SaveAccList();

                // Inventory is cleared only in Auto update mode, so it can be reloaded from broker
                // replies.
                if(baseSetting.InventoryCommonSetting.UpdateMode == InventoryUpdate.Auto)
                {
                    baseSetting.ClearAllInventory();
                }
                InfoLog($"[{kv.Key}] Start");
                
                if(kv.Value.Base is FutureSetting)
                {
                    FutureSetting baseStting = (FutureSetting)(kv.Value.Base);
                    InfoLog($"轉倉模組內容: {baseStting.SwitchMonthGroupList}");
                }

                // A broker shared by several settings goes through LoadBroker once per setting,
                // but only the first time is it added to _enableBrokerDic.
                foreach (var info in kv.Value.BrokerConnectInformations)
                {
                    string key = info.BrokerKey;
                    try
                    {
                        if (info.Enable)
                        {
                            var bk = LoadBroker(kv.Value, info);
                            if (!_enableBrokerDic.ContainsKey(key))
                            {
                                _enableBrokerDic.Add(key, bk);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        NotificationManager.Warning($"載入Broker失敗[{key}]： {ex.Message}", null, 5000);
                        WarningLog($"載入Broker失敗[{key}]： {ex.Message}, {ex.StackTrace}");
                        return;
                    }
                }
            }

            // Every enabled broker passes through verification first; the actual Connect happens
            // either in CheckVerifyAndConnect or later in VerifyApi_OnLogonState.
            foreach (var bk in _enableBrokerDic.Values.ToArray())
            {
                hasConnect = true;
                CheckVerifyAndConnect(bk);
            }

            if (_enableBrokerDic.Count > 0)
            {
                // The cancel-all schedule comes from the first setting only. A TimeToClearOrder of
                // "13:30:05" becomes 133005, the HHmmss number Timer_TimeJob compares against; a
                // value that does not parse turns the feature off.
                BaseSetting baseSetting = _settingList.First().Value.Base;
                _enableClearOrder = baseSetting.EnableClearOrder;
                TimeSpan time;
                if (TimeSpan.TryParse(baseSetting.TimeToClearOrder, out time))
                {
                    _timeToCloseOrder = time.Hours * 10000 + time.Minutes * 100 + time.Seconds;
                }
                else
                {
                    _enableClearOrder = false;
                }
                StartTimeJob();
            }


            // With no enabled broker, ConnectFail is raised from a separate thread after 300 ms,
            // so Start returns before listeners see it. OnBrokerStateEvent turns it into
            // ConnectError and clears IsConnectionBusy.
            if (!hasConnect)
            {
                var thread = new Thread(() =>
                {
                    Thread.Sleep(300);
                    InfoLog("無設定連線");
                    OnBrokerStateEvent(StateFlag.ConnectFail, null, "無設定連線");
                });
                thread.Start();
            }
        }

        /// <summary>
        /// Decides by the broker's current state whether to do nothing (already connecting), report
        /// LoginOK, connect at once, or queue the broker and start a permission check.
        /// </summary>
        private void CheckVerifyAndConnect(BrokerWrapper bk)
        {
            string arkID = bk.Broker.ArkOrdID;
            var flag = bk.State;
            switch (flag)
            {
                case StateFlag.Connecting:
                    break;
                case StateFlag.LoginOK:
                    OnBrokerStateEvent(StateFlag.LoginOK, bk, "已連線，正在取得帳號");
                    break;
                default:
                    bool hasBeVerifyed = false;
                    // A verified super ark ID is checked first and lets any broker connect
                    // whatever the state of its own ark ID.
                    if (_arkVerifyList.TryGetValue(_SUPER_ARK_ID, out VerifyStateFlag verifyState))
                    {
                        hasBeVerifyed = verifyState == VerifyStateFlag.Verifyed;
                    }

                    // If the super ID check did not succeed, this lookup replaces verifyState, so
                    // below it holds the broker's own ark ID entry, or the enum default when no
                    // entry exists.
                    if (!hasBeVerifyed && _arkVerifyList.TryGetValue(arkID, out verifyState))
                    {
                        hasBeVerifyed = verifyState == VerifyStateFlag.Verifyed;
                    }
                    if (hasBeVerifyed)
                    {
                        bk.VerifyState = VerifyStateFlag.Verifyed;
                        bk.Connect(true);
                        break;
                    }
                    AddWaitVerifyBrokers_ThreadSafe(bk);
                    // When its ark ID is already Verifying, the broker is only queued and waits
                    // for the pending logon reply; otherwise a new check is started for it.
                    if (verifyState != VerifyStateFlag.Verifying)
                    {
                        verifyState = VerifyStateFlag.Verifying;
                        bk.VerifyState = verifyState;
                        InfoLog($"下單機權限驗證[{bk.BrokerKey}]: {bk.Broker.ArkOrdID}");
                        OnBrokerStateEvent(StateFlag.Connecting, bk, "FENVIVIA 權限驗證中...");
                        VerifyPermissions(arkID, bk);
                    }
                    break;
            }
        }
        


        /// <summary>
        /// Records the ark ID as Verifying on first sight, returns early once it is Verifyed, and
        /// otherwise starts a logon. An existing entry in any other state, such as Disconnect,
        /// starts a new logon without being reset to Verifying.
        /// </summary>
        private void VerifyPermissions(string arkID, BrokerWrapper bk = null)
        {
            lock (_arkVerifyLock)
            {
                if (_arkVerifyList.TryGetValue(arkID, out var state))
                {
                    if (state == VerifyStateFlag.Verifyed)
                    {
                        InfoLog($"下單機驗證[{arkID}]: 權限已驗證");
                        return;
                    }
                }
                else
                {
                    _arkVerifyList.Add(arkID, VerifyStateFlag.Verifying);
                }
            }

            // Keeps FunLogon calls at least 200 ms apart: if the last call was 50 ms ago, this
            // thread sleeps 150 ms before calling.
            var sec = DateTime.Now - _lastVerifyTime;
            if (sec.TotalMilliseconds < 200)
            {
                Thread.Sleep((int)(200 - sec.TotalMilliseconds));
            }
            _lastVerifyTime = DateTime.Now;
            InfoLog($"下單機驗證[{arkID}]: 開始");
            // FunLogon only starts the check; a false return marks the ID Disconnect at once, and
            // when a broker is attached, a Disconnect state is reported for it.
            if (!_verifyApi.FunLogon(arkID))
            {
                _arkVerifyList[arkID] = VerifyStateFlag.Disconnect;
                WarningLog($"下單機驗證[{arkID}]: 權限驗證失敗");
                if (bk != null)
                {
                    OnBrokerStateEvent(StateFlag.Disconnect, bk, "FENVIVIA 權限驗證失敗");
                }
            }
        }
        
        /// <summary>
        /// Copied from the first setting by Start; Timer_TimeJob cancels all orders only while this
        /// is true.
        /// </summary>
        private bool _enableClearOrder;
        /// <summary>
        /// Time of day for the automatic cancel, stored as an HHmmss integer such as 133005.
        /// </summary>
        private int _timeToCloseOrder;

        /// <summary>
        /// Stops any running timer first, then detaches and reattaches Tick so repeated calls never
        /// attach the handler twice, and ticks once a second.
        /// </summary>
        private void StartTimeJob()
        {
            CloseTimeJob();
            lock (_timeJobLocker)
            {
                if (_timer == null)
                {
                    _timer = new Timer();
                }
                InfoLog($"---開始TimeJob----{DateTime.Now.ToShortTimeString()}");
                _timer.Tick -= Timer_TimeJob;
                _timer.Tick += Timer_TimeJob;
                _timer.Interval = 1000;
                _timer.Start();
            }
        }

        /// <summary>
        /// Builds the current time as HHmmss and cancels everything only on a tick whose value
        /// equals _timeToCloseOrder exactly; at 13:30:05 that value is 133005.
        /// </summary>
        private void Timer_TimeJob(object sender, EventArgs e)
        {
            DateTime dt = DateTime.Now;
            int now = dt.Hour * 10000 + dt.Minute * 100 + dt.Second;
            if(_enableClearOrder && (_timeToCloseOrder == now))
            {
                CancelAllOrder();
            }
        }

        /// <summary>
        /// Called by StartTimeJob and on a merged ConnectError, so the timed cancel stops when the
        /// connection is lost.
        /// </summary>
        private void CloseTimeJob()
        {
            InfoLog($"---中斷TimeJob----{DateTime.Now.ToShortTimeString()}");
            lock (_timeJobLocker)
            {
                if (_timer != null && _timer.Enabled)
                {
                    _timer.Stop();
                }
                _timer = null;
            }
        }
        #endregion

        #region 設定項目處理
        /// <summary>
        /// Builds a Setting for each requested module that is switched on in the registry and wires
        /// its account-group, connect-test, disconnect and alarm events to this class.
        /// </summary>
        private SettingList.SettingList CreateSettings(ETradeModule[] modules, MCKind kind, string regPath, string defaultLogPath)
        {
            SettingList.SettingList list = new SettingList.SettingList();
            using (RegistryKey key0 = Registry.CurrentUser.CreateSubKey(regPath))
            {
                foreach (var module in modules)
                {
                    // A module is built only when its registry value under regPath reads "1"; a
                    // missing value or any other text skips it.
                    if (key0.GetValue(module.ToString())?.ToString() != "1")
                        continue;
                    var setting = list.CreateSetting(module, kind, _caption, regPath, defaultLogPath);
                    setting.OnAccountGroup += Setting_OnAccountGroup;
                    setting.OnBrokerConnectTest += Setting_OnBrokerConnectTest;
                    setting.OnDisconnectBroker += Setting_OnDisconnectBroker;
                    setting.Base.AlarmManager.OnAlarmMsg += Setting_OnAlarmMsg;
                }
            }
            // Only MCKind.Profession reports an error when no module is enabled.
            if(kind == MCKind.Profession && list.Count == 0)
            {
                NotificationManager.Error("下單機找不到可使用的交易模組", 0);
            }
            return list;
        }
        
        /// <summary>
        /// Disconnects each named broker that is known. A broker used by more than one setting is
        /// closed only after the user confirms with Yes; one used by a single setting is closed
        /// without asking.
        /// </summary>
        private void Setting_OnDisconnectBroker(string[] brokers, bool checkOrder)
        {
            foreach (var broker in brokers)
            {
                if (_brokerWrapperDic.TryGetValue(broker, out var bw))
                {
                    if (bw.Settings.Count <= 1 || MessageBox.Show($"[{bw.BrokerKey}]在證券/期貨皆為啟動狀態\n若關閉後將無法進行交易\n\n是否中斷連線？", "切斷交易連線", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                    {
                        CloseBroker(bw, checkOrder);
                    }
                }
            }
        }

        private void Setting_OnAlarmMsg(int tradeId, string[] orderAccts, BaseSetting setting, OrderAlarmInfo orderAlarm, AccountAlarmInfo[] accountAlarms, string alarmMessage)
        {
        }
        
        private void Setting_OnBrokerConnectTest(SettingList.Setting set, BrokerConnectInformation info)
        {
        }

        private void Setting_OnAccountGroup(string settingName, Dictionary<string, OrderAccountGroup> list)
        {
        }

        /// <summary>
        /// Maps each loaded module to its order mode names; keys are the same modules
        /// CreateSettings built.
        /// </summary>
        public Dictionary<ETradeModule, string[]> GetSettingModeNames()
        {
            Dictionary<ETradeModule, string[]> result = new Dictionary<ETradeModule, string[]>();
            foreach (var kv in _settingList)
            {
                result.Add(kv.Key, kv.Value.Base.OrderModeNames);
            }
            return result;
        }

        /// <summary>
        /// Returns null when the module was not loaded.
        /// </summary>
        public string[] GetSettingModeNames(ETradeModule module)
        {
            SettingList.Setting value = null;
            if (_settingList.TryGetValue(module, out value))
            {
                return value.Base.OrderModeNames;
            }
            return null;
        }
        #endregion

        #region 連線處理與帳號
        /// <summary>
        /// Returns the wrapper for info.BrokerKey, creating and wiring it on first use, and links
        /// it to this setting once so deal and inventory replies also update the setting.
        /// </summary>
        private BrokerWrapper LoadBroker(SettingList.Setting setting, BrokerConnectInformation info)
        {
            InfoLog($"載入Broker {setting.Base.Type} {info.Broker}");
            BrokerWrapper bw;
            if (!_brokerWrapperDic.TryGetValue(info.BrokerKey, out bw))
            {
                // Broker-level handlers are attached only when the wrapper is created, so repeated
                // Start calls do not stack them.
                bw = new BrokerWrapper(info, _logger);
                bw.OnConnectState += Broker_OnConnectState;
                bw.OnAccList += Broker_OnAccList;
                bw.OnOrderReply += Borker_OnOrderReply;
                bw.OnDealReply += Bk_OnDealReply;
                bw.OnQueryInventoryReply += Broker_OnQueryInventoryReply;
                bw.OnQueryOrderReply += Broker_OnQueryOrderReply;
                _brokerWrapperDic.Add(bw.BrokerKey, bw);
            }
            else
            {
                // A wrapper that already exists takes the new connection details and merges the
                // new time jobs, keeping its existing event subscriptions.
                bw.ConnectInformation = info;
                bw.MergeTimeJobs(info.TimeJobs);
            }

            // The setting's inventory handlers are attached only while this setting is not yet in
            // bw.Settings, so one deal updates each setting's inventory once.
            if (!bw.Settings.Contains(setting))
            {
                setting.AddBrokerConnectState(bw.BrokerKey, bw);
                bw.OnDealReply += setting.UpdateInventory;
                bw.OnQueryInventoryReply += setting.LoadInventory;
            }

            return bw;
        }
        
        /// <summary>
        /// Every per-broker state change passes through OnBrokerStateEvent to be merged with the
        /// others.
        /// </summary>
        private void Broker_OnConnectState(StateFlag flag, string message, BrokerWrapper broker)
        {
            OnBrokerStateEvent(flag, broker, message);
        }

        /// <summary>
        /// Set true by the merged ConnectOK and false by the merged ConnectError; while true, later
        /// Connecting and LoginOK reports are not forwarded.
        /// </summary>
        public bool IsConnected { get; private set; }

        /// <summary>
        /// Merges the per-broker states into one state for listeners. ConnectOK is passed
        /// on only when every enabled broker has reached it. Connecting and LoginOK are
        /// swallowed once the router is connected.
        /// </summary>
        private void OnBrokerStateEvent(StateFlag flag, BrokerWrapper bw, string message)
        {
            string broker = "";
            string host = "";
            string id = "";
            if (bw != null)
            {
                broker = bw.BrokerKey;
                string brokerID = bw.Broker.BrokerID;
                host = bw.ConnectHost;
                id = bw.ConnectID;
            }
            InfoLog(string.Format("連線狀態[{0}]: BrokerKey={1}, ConnectHost={2}, ConnectID={3}, Msg={4}", flag, broker, host, id, message));
            // Evaluated lazily, so each Any below sees the brokers' states at that moment.
            var allEnable = _enableBrokerDic.Values.Where(b => b.ConnectInformation.Enable);

            switch (flag)
            {
                case StateFlag.ConnectOK:
                    // With two enabled brokers, the first ConnectOK returns here silently and only
                    // the second is forwarded as the merged ConnectOK.
                    if (allEnable.Any(b => b.State != StateFlag.ConnectOK))
                        return;
                    IsConnected = true;
                    break;
                case StateFlag.Connecting:
                case StateFlag.LoginOK:
                    if (IsConnected)
                        return;
                    break;
                // A failure while other brokers are still connecting only shows a warning. Once no
                // broker is in progress, any failure is reported as ConnectError, the time job
                // stops and wash orders are cancelled.
                case StateFlag.Disconnect:
                case StateFlag.ConnectFail:
                case StateFlag.NoResponse:
                case StateFlag.ConnectError:
                    if (allEnable.Any(o => o.State == StateFlag.Connecting || o.State == StateFlag.LoginOK || o.State == StateFlag.ConnectOK))
                    {
                        // No warning is shown when this broker or the new state is already
                        // ConnectError.
                        if(flag != StateFlag.ConnectError && bw.State != StateFlag.ConnectError)
                            NotificationManager.Warning($"{bw.Broker.BrokerDesc} 連線發生問題!: {message}", 30000);
                        return;
                    }
                    // Every failure kind reaches listeners as ConnectError. For example, the
                    // ConnectFail from Start's no-broker thread arrives with an empty enabled set,
                    // skips the check above and is forwarded as ConnectError.
                    flag = StateFlag.ConnectError;
                    CloseTimeJob();
                    CancelWashOrder();
                    IsConnected = false;
                    break;
            }
            // Setting forms are locked while connected or connecting, and unlocked on ConnectError.
            BaseSetting.LockFormOpen(flag != StateFlag.ConnectError);
            lock (_connectionLocker)
            {
                // IsConnectionBusy is set by Start and Close and cleared only here, when the
                // merged state reaches ConnectOK or ConnectError. Every other state keeps
                // new Start or Close calls blocked.
                IsConnectionBusy = !(flag == StateFlag.ConnectOK || flag == StateFlag.ConnectError);
            }
            OnBrokerState?.Invoke(flag, message);
        }

        /// <summary>
        /// Joins the account keys reported by enabled brokers with the order account keys of every
        /// setting; the HashSet removes duplicates, so a key present in both appears once and the
        /// order is not fixed.
        /// </summary>
        public string[] GetAccountList()
        {
            HashSet<string> set = new HashSet<string>();
            foreach (var kv in _enableBrokerDic)
            {
                if (kv.Value.Acclist == null)
                    continue;
                foreach (var r in kv.Value.Acclist)
                {
                    set.Add(r.AccKey);
                }
            }
            foreach (var kv in _settingList)
            {
                foreach (var o in kv.Value.Base.OrderAccountList.Keys)
                {
                    set.Add(o);
                }
            }

            return set.ToArray();
        }

        /// <summary>
        /// Handles a broker's account list: on success it pushes user info to the app where enabled
        /// and merges the accounts into each linked setting. OnAccountList is raised on both
        /// success and failure.
        /// </summary>
        private void Broker_OnAccList(AccRecs accs, string errmsg, BrokerWrapper broker)
        {
            string[] arrAccs = accs == null ? new string[] { } : accs.Select(a => a.AccKey).ToArray();
            // Success needs an empty error string and at least one account; a null message or an
            // empty list goes to the warning branch.
            if (errmsg == "" && arrAccs.Length != 0)
            {
                var userList = new List<AppUserInfo>();
                string KindStr = "";
                // Profession sends "0" and the other listed kinds send "1"; any kind not listed
                // leaves the field empty.
                switch (_mcKind)
                {
                    case MCKind.Profession:
                        KindStr = "0";
                        break;
                    case MCKind.Concord:
                    case MCKind.Yuanta:
                    case MCKind.Huanan:
                    case MCKind.President:
                    case MCKind.KGI:
                    case MCKind.Capital:
                        KindStr = "1";
                        break;
                }

                foreach (var item in arrAccs)
                {
                    AppUserInfo appInfo = new AppUserInfo();
                    appInfo.BrokerID = broker.Broker.BrokerID;
                    appInfo.ConnectionID = broker.Broker.ArkOrdID;
                    appInfo.userID = broker.ConnectID;
                    appInfo.PW = broker.SecurePwdForApp;
                    appInfo.userAccount = item;
                    appInfo.Kind = KindStr;
                    userList.Add(appInfo);
                }

                // The user list is pushed once for each setting of this broker with AppSend on, so
                // a broker shared by two such settings sends it twice.
                foreach (var s in broker.Settings)
                {
                    BaseSetting baseStting = s.Base;

                    if (baseStting.AppSetting.AppSend)
                    {
                        InfoLog($"App推播- AppSender.SendUserInfoMsg: UserListCount={userList.Count}");
                        var result = _appSender.SendUserInfoMsg(userList);
                        InfoLog($"App推播- AppSender.SendUserInfoMsg Result: {result}");
                    }

                    List<AccRec> accList = baseStting.AccList;
                    // Accounts are added only when the list does not already contain them, then
                    // the list is saved, so repeated reports do not duplicate entries.
                    foreach (var acc in accs)
                    {
                        if (!accList.Contains(acc))
                        {
                            accList.Add(acc);
                        }
                    }
                    baseStting.SaveAccList();
                }
            }
            else
            {
                WarningLog($"[{broker.BrokerKey}] 取得帳號錯誤: AcctCnt={arrAccs.Length}, Msg={errmsg}");
            }
            OnAccountList?.Invoke(broker.Broker.BrokerID, arrAccs, errmsg);
        }

        /// <summary>
        /// Receives the outcome of a FunLogon call. A verified ID connects the brokers waiting on
        /// it; three of the failure results disconnect every enabled broker; the rest are only
        /// recorded.
        /// </summary>
        private void VerifyApi_OnLogonState(string Account, string Pass, string sBrokerNo, int iState, string sMsg)
        {
            VerifyStateFlag verifyState;
            StateFlag stateFlag;
            string msg;
            // Maps the verify API's numeric state onto a verification flag, a connection flag and
            // a message; any code not listed is treated as Disconnect with ConnectFail.
            switch (iState)
            {
                case 5:
                    verifyState = VerifyStateFlag.Verifyed;
                    stateFlag = StateFlag.Connecting;
                    msg = "Broker 連線中...";
                    break;
                case 30:
                    verifyState = VerifyStateFlag.NoPermission;
                    stateFlag = StateFlag.ConnectFail;
                    msg = "FENVIVIA 權限失效";
                    break;
                case 33:
                    verifyState = VerifyStateFlag.TickOut;
                    stateFlag = StateFlag.ConnectError;
                    msg = "FENVIVIA 權限重複登入，遭剔除";
                    break;
                case -97:
                    verifyState = VerifyStateFlag.ServiceError;
                    stateFlag = StateFlag.ConnectError;
                    msg = "FENVIVIA 驗證伺服器錯誤";
                    break;
                case -98:
                    verifyState = VerifyStateFlag.Timeout;
                    stateFlag = StateFlag.ConnectError;
                    msg = "FENVIVIA 權限驗證逾時";
                    break;
                default:
                    verifyState = VerifyStateFlag.Disconnect;
                    stateFlag = StateFlag.ConnectFail;
                    msg = "FENVIVIA 權限無法連線";
                    break;
            }
            InfoLog($"下單機驗證 [{sBrokerNo}]：Account={Account}, BrokerNo={sBrokerNo}, iState={iState}, Msg={sMsg}");
            // The broker number in the reply is used as the ark ID key, and replies for IDs never
            // requested through VerifyPermissions are ignored.
            string arkId = sBrokerNo;
            if (!_arkVerifyList.ContainsKey(arkId))
                return;

            _arkVerifyList[arkId] = verifyState;
            // A snapshot, so removing brokers from the wait list inside the loop does not disturb
            // the iteration.
            BrokerWrapper[] waits = _waitVerifyBrokers.ToArray();
            if (verifyState == VerifyStateFlag.Verifyed)
            {
                InfoLog($"下單機驗證成功 [{sBrokerNo}]");
                foreach (var bw in waits)
                {
                    // Only waiting brokers whose ark ID matches this reply connect; brokers
                    // waiting on other IDs stay queued.
                    if (bw.Broker.ArkOrdID == arkId)
                    {
                        try
                        {
                            InfoLog($"下單機驗證成功[{sBrokerNo}]: {bw.BrokerKey} 開始連線, CurrentThread={Thread.CurrentThread.ManagedThreadId}");
                            bw.VerifyState = verifyState;
                            OnBrokerStateEvent(stateFlag, bw, msg);
                            // Each broker is removed from the wait list before Connect is called;
                            // an exception for one broker is logged and the rest still connect.
                            RemoveWaitVerifyBrokers_ThreadSafe(bw);
                            bw.Connect(true);
                        }
                        catch (Exception e)
                        {
                            WarningLog($"下單機連線錯誤[{sBrokerNo}]:BrokerNo={sBrokerNo}, CurrentThread={Thread.CurrentThread.ManagedThreadId}, {e.StackTrace}");
                        }
                    }
                }
                return;
            }

            // Only NoPermission, TickOut and ServiceError disconnect; a Timeout or Disconnect
            // result is just recorded, leaving matching brokers in the wait list.
            if (verifyState == VerifyStateFlag.NoPermission || verifyState == VerifyStateFlag.TickOut || verifyState == VerifyStateFlag.ServiceError)
            {
                var w = waits.FirstOrDefault(o => o.Broker.ArkOrdID == arkId);
                if (w != null)
                {
                    // The warning names only the first waiting broker with this ark ID; when none
                    // is waiting, no warning is shown.
                    NotificationManager.Warning($"{w.ConnectInformation.BrokerName} 下單機驗證失敗[{verifyState}]：Account={Account}, Msg={sMsg}", "中斷連線", 0);
                }
                // Every enabled broker is disconnected, not only those using the failing ark ID.
                foreach (var bw in _enableBrokerDic.Values)
                {
                    try
                    {
                        string log = $"下單機驗證失敗，中斷連線[{bw.BrokerKey}({verifyState})]：{sMsg}";
                        InfoLog(log);
                        bw.VerifyState = verifyState;
                        bw.Disconnect();
                    }
                    catch (Exception e)
                    {
                        WarningLog($"下單機離線錯誤:BrokerNo={sBrokerNo}, {e.StackTrace}");
                    }
                }
                // Raised directly, so it does not pass through the merging in OnBrokerStateEvent
                // and does not touch IsConnectionBusy.
                OnBrokerState?.Invoke(StateFlag.Disconnect, $"下單機驗證失敗: Account={Account}");
            }
        }
        #endregion

        #region 斷線處理
        /// <summary>
        /// Disconnects enabled brokers setting by setting, unless a setting forbids disconnecting
        /// from here; brokers of such a setting stay connected through it.
        /// </summary>
        public void Close()
        {
            lock (_connectionLocker)
            {
                if (IsConnectionBusy)
                {
                    InfoLog("連線或斷線執行中:禁止斷線");
                    NotificationManager.Information("連線或斷線執行中:禁止斷線", 3000);
                    return;
                }
                IsConnectionBusy = true;
            }

            BrokerWrapper[] brokers = _enableBrokerDic.Values.ToArray();
            foreach (var setting in _settingList.Values)
            {
                BaseSetting baseSetting = setting.Base;
                if (baseSetting.Common.DisconnectDeny)
                {
                    string str = $"{baseSetting.Type}-禁止MC切斷連線, 如有需要請手動斷線!";
                    InfoLog(str);
                    MessageBox.Show(str);
                    continue;
                }
                // Each setting decides whether open orders are checked before its brokers are
                // closed.
                bool checkOrder = baseSetting.Common.CheckOrderDisconnect;
                // A broker named by two settings is passed to CloseBroker once for each setting
                // that contains it.
                foreach (var bw in brokers)
                {
                    if (!baseSetting.ContainsBroker(bw.BrokerKey))
                        continue;
                    CloseBroker(bw, checkOrder);
                }
            }
        }

        /// <summary>
        /// Disconnects a broker; when asked to check orders and it still has orders, the user may
        /// choose to cancel them first and let a background thread wait for them to clear.
        /// </summary>
        private void CloseBroker(BrokerWrapper broker, bool checkOrder)
        {
            // Cancelling in the dialog, or having no orders, takes the else branch and disconnects
            // at once, leaving open orders at the broker.
            if (checkOrder && broker.OrderCount > 0 && MessageBox.Show($"[{broker.BrokerName}]尚有{broker.OrderCount}筆委託未成交，是否取消委託？\n保留的委託，將無法在MultiCharts內刪改", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly) == DialogResult.OK)
            {
                broker.CancelAllOrder();
                broker.Broker.SetBrokerClosing();
                new Thread(() =>
                {
                    double totalms = 0;
                    DateTime preTime = DateTime.Now;
                    DateTime nowTime = DateTime.Now;
                    // A 10,000 ms budget reduced by the measured time of each 100 ms sleep, so the
                    // thread polls roughly a hundred times before disconnecting anyway.
                    double s = 10000;
                    while (s >= 0)
                    {
                        preTime = DateTime.Now;
                        Thread.Sleep(100);
                        // Disconnects as soon as the broker reports no remaining orders, which can
                        // be well before the budget runs out.
                        if (broker.OrderCount <= 0)
                        {
                            InfoLog($"{broker.BrokerName}:已清空所有暫存委託單，執行斷線程序");
                            broker.Disconnect();
                            return;
                        }

                        totalms = (DateTime.Now - preTime).TotalMilliseconds;
                        s = s - totalms;
                    }

                    InfoLog($"{broker.BrokerName}:超過刪單等待時間，執行斷線程序");
                    broker.Disconnect();
                }) { IsBackground = true }.Start();
            }
            else
            {
                broker.Disconnect();
            }
        }

        #endregion

        #region 交易

        /// <summary>
        /// Checks and converts an order request, builds a MasterOrder and hands it to
        /// SendOrderStep_1. Every check failure raises OnOrderReply with Rejected and an empty
        /// order number, then returns false.
        /// </summary>
        public bool PlaceOrder(int orderId, string account, string exch, string symbol, string orderGroupName, OrderPType ptype, TimeInForce tif, BuySell action, OrderEType etype, double price, double triggerPrice, int quantity, bool isAutoOrder = true, bool inDealTime = true, int tradeID = -1)
        {
            try
            {
                InfoLog(string.Format("下單(PELRATOR): 主圖流水號={0}, 帳號={1}, 交易所={2}, 商品={3}, 交易模組={4}, 委託單別={5}, TIF={6}, 買賣別={7}, 進出場方式={8}, 委託價(市價/限價)={9}, 觸發價(停止價)={10}, 口數={11}, 自動交易={12}, 取得報價={13}",
                    tradeID, account, exch, symbol, orderGroupName, ptype, tif, action, etype, price, triggerPrice, quantity, isAutoOrder, inDealTime));

                // 檢查委託模組
                OrderSetting orderSetting;
                SettingList.Setting settingList;
                // orderGroupName is passed by ref and may be replaced by the name the lookup
                // settled on; the logs and the MasterOrder below use that value.
                TryGetOrderSettingFormSettingList(_settingList, symbol, ref orderGroupName, out orderSetting, out settingList);
                // A missing setting is the only lookup failure checked here.
                if (settingList == null)
                {
                    string msg = $"下單失敗-取得委託模組失敗";
                    WarningLog(msg);
                    OnOrderReply?.Invoke(MasterOrderState.Rejected, orderId, "", price, triggerPrice, msg);
                    return false;
                }

                InfoLog($"下單檢核-委託模組內容[{orderGroupName}:{symbol}]: 商品代碼={orderSetting.MasterSymbol}, 商品模組={orderSetting.SymbolMod.Original}, 市場別={orderSetting.Market}, 市價單模式={orderSetting.MarketOrder}, 限價單模式={orderSetting.LimitOrder}, 停止單模式={orderSetting.StopOrder}, 停止限價單模式={orderSetting.StopLimitOrder}, 洗價時段=({orderSetting.WashStartTime}~{orderSetting.WashEndTime}), 讓價點數={orderSetting.AllowancePoint}, 提前成交={orderSetting.PreDeal}, 自動拆單={orderSetting.AutoSpliteOrder}, 當沖={orderSetting.DayTrade}, 價格倍數={orderSetting.MultiplePrice}, 進出場模式(證)={orderSetting.StockMode}");
                BaseSetting baseSetting = settingList.Base;
                bool washOrder;
                bool allowanceOrder;
                // Decides from the order type and this group's modes whether the order first waits
                // for a wash price and whether it gets an allowance.
                orderSetting.GetOrderType(ptype, out washOrder, out allowanceOrder);
                
                InfoLog($"下單檢核-委託模組內容[{orderGroupName}:{symbol}]: 洗價={washOrder}, 讓價={allowanceOrder}, 讓價點數={orderSetting.AllowancePoint}");

                bool isAccountGroup = false;
                OrderAccountInfo orderAccInfo = settingList.GetOrderAccount(account);
                OrderAccountGroup orderAccGroup = settingList.GetOrderAccountGroup(account);
                OrderAccountInfo[] orderAccounts;
                // A direct account match wins over an account group of the same name; a group
                // expands into all its accounts, and an empty group is rejected.
                if (orderAccInfo != null)
                {
                    InfoLog($"下單檢核-載入下單帳號[{account}]: {orderAccInfo.Key}");
                    orderAccounts = new OrderAccountInfo[] { orderAccInfo };
                }
                else if (orderAccGroup != null)
                {
                    isAccountGroup = true;
                    if (orderAccGroup.Count <= 0)
                    {
                        string msg = $"下單失敗-無法從帳號群組載入帳號: {account}";
                        WarningLog(msg);
                        OnOrderReply?.Invoke(MasterOrderState.Rejected, orderId, "", price, triggerPrice, msg);
                        return false;
                    }
                    orderAccounts = orderAccGroup.Values.ToArray();
                    string accs = "";
                    string split = "";
                    foreach (var a in orderAccounts)
                    {
                        accs += $"{split}{a.Key}";
                        split = ", ";
                    }
                    InfoLog($"下單檢核-載入群組帳號[{account}]: {{ {accs} }}");
                }
                else
                {
                    string msg = $"下單失敗-找不到下單帳號(群組) {account}, {symbol}";
                    WarningLog(msg);
                    OnOrderReply?.Invoke(MasterOrderState.Rejected, orderId, "", price, triggerPrice, msg);
                    return false;
                }
                // 檢查並變更下單參數
                SettingType settingType = baseSetting.Type;
                // Stock orders have their entry/exit type and side rewritten by the stock mode;
                // for example, with 現股波段 a Buy Entry becomes StockGn Buy, and a Buy Exit is
                // rejected.
                if (settingType == SettingType.Stock)
                {
                    StockInOutMode stockMode = orderSetting.StockMode;
                    OrderEType oetype;
                    BuySell oaction;
                    if (!TrySetStockOrder(stockMode, etype, action, out oetype, out oaction))
                    {
                        string msg = $"下單失敗-證券市場更新交易參數失敗: 證券進出場模式={stockMode}, 進出場別={etype}, 買賣別={action}";
                        WarningLog(msg);
                        OnOrderReply?.Invoke(MasterOrderState.Rejected, orderId, "", price, triggerPrice, msg);
                        return false;
                    }
                    InfoLog($"下單檢核-證券市場更新交易參數: 進出場別={etype}=>{oetype}, 買賣別={action}=>{oaction}");
                    etype = oetype;
                    action = oaction;
                }
                else if (settingType == SettingType.Future)
                {
                    // Future orders ignore the incoming entry/exit type and take DayTrade or Entry
                    // from the group setting.
                    if (orderSetting.DayTrade)
                    {
                        InfoLog($"下單檢核-期貨市場更新交易參數: 當沖={orderSetting.DayTrade}, 進出場別={etype}=>{OrderEType.DayTrade}");
                        etype = OrderEType.DayTrade;
                    }
                    else
                    {
                        InfoLog($"下單檢核-期貨市場更新交易參數: 當沖={orderSetting.DayTrade}, 進出場別={etype}=>{OrderEType.Entry}");
                        etype = OrderEType.Entry; //期貨的自動交易當沖會送出不合法的IOC，改成新倉，如客戶有要求再改回來
                    }
                }

                // 檢查委託商品
                bool isGroupSymbol = false;
                string symbolName = symbol;
                var setting = orderSetting.SymbolMod;
                OrderSymbolInfo[] orderSymbolInfos = new OrderSymbolInfo[0];
                // A GroupSymbol mode turns one request into several legs taken from the named
                // symbol group.
                if (setting.Modes.ContainsKey(SymbolSettingType.GroupSymbol))
                {
                    isGroupSymbol = true;
                    string model = setting.Modes[SymbolSettingType.GroupSymbol];
                    SymbolGroup symbolGroup = baseSetting.GetSymbolGroup(model);
                    // Group orders accept only a quantity of 1; each leg's size comes from the
                    // group definition instead.
                    if (quantity != 1)
                    {
                        string msg = $"下單失敗-組合商品單次交易數量限制為 1";
                        WarningLog(msg);
                        OnOrderReply?.Invoke(MasterOrderState.Rejected, orderId, "", price, triggerPrice, msg);
                        return false;
                    }
                    if (symbolGroup == null)
                    {
                        string msg = $"下單失敗-未找到組合商品模組 {model}";
                        WarningLog(msg);
                        OnOrderReply?.Invoke(MasterOrderState.Rejected, orderId, "", price, triggerPrice, msg);
                        return false;
                    }
                    // Group symbols accept only a market order with OrderMarket mode or a limit or
                    // stop order with WashMarket mode.
                    if (!CheckGroupSymbolOrder(ptype, orderSetting))
                    {
                        string msg = string.Format($"下單失敗-組合商品設定錯誤(僅支援  [市價單/委託-市價]、[限價單/洗價-市價]、[停止單/洗價-市價]   ): 委託單別={ptype}, 限價單模式={orderSetting.LimitOrder}, 停止單模式={orderSetting.StopOrder}, 停止限價單模式={orderSetting.StopLimitOrder}");
                        WarningLog(msg);
                        OnOrderReply?.Invoke(MasterOrderState.Rejected, orderId, "", price, triggerPrice, msg);
                        return false;
                    }
                    
                    IList<SymbolSetting> symbolGroupSettings = null;
                    // A sell order uses the group's sell-short legs and any other action uses the
                    // buy legs.
                    if (action == BuySell.Sell)
                    {
                        symbolGroupSettings = symbolGroup.SellShortSymbolGroup;
                    }
                    else
                    {
                        symbolGroupSettings = symbolGroup.BuySymbolGroup;
                    }
                    InfoLog($"下單檢核-組合商品模組: 模組名稱={model}, 下單數量={quantity}");
                    List<OrderSymbolInfo> orderSymbolList = new List<OrderSymbolInfo>();
                    foreach (var ss in symbolGroupSettings)
                    {
                        var name = symbol;
                        BuySell bs;
                        int q;
                        // A leg's signed OrderQuantity sets its side and size: -2 becomes Sell 2
                        // and 3 becomes Buy 3. Each leg keeps the chart symbol as its name, plus
                        // its own market, price multiple and symbol mode.
                        if (ss.OrderQuantity >= 0)
                        {
                            bs = BuySell.Buy;
                            q = ss.OrderQuantity;
                        }
                        else
                        {
                            bs = BuySell.Sell;
                            q = -ss.OrderQuantity;
                        }

                        orderSymbolList.Add(new OrderSymbolInfo()
                        {
                            SymbolName = name,
                            BS = bs,
                            MultiplePrice = ss.MultiplePrice,
                            Qty = q,
                            Market = ss.Market,
                            SymbolMod = ss.SymbolMod
                        });
                    }
                    orderSymbolInfos = orderSymbolList.ToArray();
                }
                else
                {
                    // For a single symbol only a stop-limit order is restricted; see
                    // CheckNonGroupSymbolOrder.
                    if (!CheckNonGroupSymbolOrder(ptype, orderSetting))
                    {
                        string msg = string.Format($"下單失敗-一般商品設定錯誤(不支援 停止限價/洗價-市價): 委託單別={ptype}, 限價單模式={orderSetting.LimitOrder}, 停止單模式={orderSetting.StopOrder}, 停止限價單模式={orderSetting.StopLimitOrder}");
                        WarningLog(msg);
                        OnOrderReply?.Invoke(MasterOrderState.Rejected, orderId, "", price, triggerPrice, msg);
                        return false;
                    }
                    symbolName = symbol;
                    // A single symbol becomes one leg with the requested side, price multiple 1
                    // and quantity 1, taking the group's market and symbol mode.
                    orderSymbolInfos = new OrderSymbolInfo[] { new OrderSymbolInfo()
                        {
                            SymbolName = symbolName,
                            BS = action,
                            MultiplePrice = 1.0f,
                            Qty = 1,
                            Market = orderSetting.Market,
                            SymbolMod = setting
                        }
                    };
                }
                // Reached when a symbol group has no legs for this side.
                if (orderSymbolInfos.Length == 0)
                {
                    string msg = $"下單檢核-無可交易商品";
                    WarningLog(msg);
                    OnOrderReply?.Invoke(MasterOrderState.Rejected, orderId, "", price, triggerPrice, msg);
                    return false;
                }

                // 檢查警示設定
                int volume = isGroupSymbol ? 0 : quantity;
                bool alarmOk = baseSetting.AlarmManager.CheckOrder(orderId, orderGroupName, orderAccounts.Select(a => a.Key).ToArray(), volume);
                if (!alarmOk)
                {
                    string msg = $"下單失敗-超過警示設定，不可委託";
                    WarningLog(msg);
                    OnOrderReply?.Invoke(MasterOrderState.Rejected, orderId, "", price, triggerPrice, msg);
                    return false;
                }

                // 建立券商委託單
                int thisQty = quantity;
                // Taiwan stock quantities are scaled by 1000: a request for 3 becomes 3000, while
                // OrigOrderQty keeps 3.
                if (orderSetting.Market == MarketType.TwStk)
                {
                    thisQty = quantity * 1000;
                    InfoLog($"下單檢核-證券更新數量(*1000) {quantity} => {thisQty}");
                }
                // Automatic market orders are always sent as IOC, whatever TIF was requested.
                if (isAutoOrder == true && ptype == OrderPType.Market)
                {
                    InfoLog($"下單檢核-自動市價單轉單別 {tif} => {TimeInForce.IOC}");
                    tif = TimeInForce.IOC;
                }

                // Price and TriggerPrice start equal to the original values; the wash and
                // allowance steps later change Price, Ptype and Tif, while the Orig and
                // OriginalPtype fields keep the request.
                MasterOrder masterOrder = new MasterOrder();
                masterOrder.IsAutoOrder = isAutoOrder;
                masterOrder.OrderGroupName = orderGroupName;
                masterOrder.TradeID = tradeID;
                masterOrder.OrderID = orderId;
                masterOrder.Account = account;
                masterOrder.Exchange = exch;
                masterOrder.OrderSetting = orderSetting;
                masterOrder.DoWash = washOrder;
                masterOrder.DoAllowance = allowanceOrder;
                masterOrder.MC_SymbolName = symbol;
                masterOrder.Setting = settingList;
                masterOrder.Action = action;
                masterOrder.Ptype = ptype;
                masterOrder.OriginalPtype = ptype;
                masterOrder.Etype = etype;
                masterOrder.Tif = tif;
                masterOrder.OrigOrderPrice = price;
                masterOrder.OrigOrderTriggerPrice = triggerPrice;
                masterOrder.OrderSymbolInfos = orderSymbolInfos;
                masterOrder.SettingType = settingType;
                masterOrder.AccountInfos = orderAccounts;
                masterOrder.Price = price;
                masterOrder.TriggerPrice = triggerPrice;
                masterOrder.IsGroupSymbol = isGroupSymbol;
                masterOrder.IsAccountGroup = isAccountGroup;
                masterOrder.Quantity = thisQty;
                masterOrder.OrigOrderQty = quantity;
                masterOrder.InfoLog += InfoLog;
                masterOrder.WarningLog += WarningLog;
                masterOrder.ErrorLog += ErrorLog;
                // Checked after every field is set and before the order is registered; a total of
                // zero rejects the order.
                if (masterOrder.GetTrueOrderCount() <= 0)
                {
                    string msg = $"下單失敗-實際總委託數量為0";
                    WarningLog(msg);
                    OnOrderReply?.Invoke(MasterOrderState.Rejected, orderId, "", price, triggerPrice, msg);
                    return false;
                }
                InfoLog($"下單程序開始：{masterOrder.ToString()}");
                // A true result only means the order entered the pipeline; the broker outcome
                // arrives through OnOrderReply and OnDealReply.
                SendOrderStep_1(masterOrder);
                return true;
            }
            catch (Exception ex)
            {
                ErrorLog($"下單程序PlaceOrder發生錯誤：{ex.Message}|{ex.StackTrace}");
                return false;
            }
        }

        /// <summary>
        /// Registers the order, reports PreOrder, then either starts wash-price monitoring and
        /// waits for WashApi_OnSubscribeWM, or goes straight on to Step 2.
        /// </summary>
        private void SendOrderStep_1(MasterOrder masterOrder) // 是否真的需要送至洗價機
        {
            InfoLog(string.Format($"下單 Step 1(是否洗價轉送): TradeID={masterOrder.TradeID}, OrderID={masterOrder.OrderID}"));
            // Registering before any reply lets broker and wash callbacks find the order; a modify
            // resend reuses the same OrderID and overwrites its own entry.
            _masterOrders[masterOrder.OrderID] = masterOrder;
            masterOrder.State = MasterOrderState.PreOrder;
            OnOrderReply?.Invoke(masterOrder.State, masterOrder.OrderID, PRE_ORDER_ORDERNUMBER_FLAG, masterOrder.Price, masterOrder.TriggerPrice, "下單機-委託成功");
            SendAppOrderMsg(AppOrderStateEnum.Sending, "下單機接受委託", masterOrder);
            masterOrder.RecordLog("Step 1");
            if (masterOrder.DoWash)
            {
                masterOrder.State = MasterOrderState.Washing;
                double washPrice = 0;
                EnLimitStop lsType = EnLimitStop.LimitBuy;
                // The wash type follows OriginalPtype, so a resend after an earlier pass changed
                // Ptype washes the same way as the first send. A market order takes the default
                // branch: LimitBuy with a price of 0.
                switch (masterOrder.OriginalPtype)
                {
                    case OrderPType.Stop:
                        {
                            if (masterOrder.Action == BuySell.Buy)
                                lsType = EnLimitStop.StopBuy;
                            else
                                lsType = EnLimitStop.StopSell;
                            washPrice = masterOrder.TriggerPrice;
                        }
                        break;
                    case OrderPType.Limit:
                        {
                            if (masterOrder.Action == BuySell.Buy)
                                lsType = EnLimitStop.LimitBuy;
                            else
                                lsType = EnLimitStop.LimitSell;
                            washPrice = masterOrder.Price;
                        }
                        break;
                    case OrderPType.StopLimit:
                        {
                            if (masterOrder.Action == BuySell.Buy)
                                lsType = EnLimitStop.StopLimitBuy;
                            else
                                lsType = EnLimitStop.StopLimitSell;
                            washPrice = masterOrder.TriggerPrice;
                        }
                        break;
                    default:
                        break;
                }
                
                masterOrder.RecordLog("洗價作業");
                InfoLog(string.Format($"下單-(洗價作業 {masterOrder.Account}, {masterOrder.MC_SymbolName}): TradeID={masterOrder.TradeID}, OrderID={masterOrder.OrderID}"));

                var common = masterOrder.Setting.Common;
                // WashPriceRange is a percentage: 5 becomes 0.05; with the range check off, 0 is
                // passed.
                double limit = common.CheckWashPriceRange ? common.WashPriceRange * 0.01 : 0;

                WashParamViewModel washParam = new WashParamViewModel()
                                                {
                                                    OrderID = masterOrder.OrderID,  
                                                    Qty = masterOrder.Quantity,
                                                    Symbol = masterOrder.MC_SymbolName,
                                                    Price = washPrice,
                                                    pType = masterOrder.OriginalPtype,  
                                                    buySell = masterOrder.Action,
                                                    WashDirection = GetWashDirectCharFromType(lsType),
                                                    WashRange = limit
                                                };
                // The setting's wash form is told first, then the subscription starts; the wash
                // start and end times are multiplied by 100 before they are passed.
                masterOrder.Setting.Base.OnBeginWashOrder(masterOrder.OrderID, washParam);
                _washApi.FunSubscribeWM(masterOrder.OrderID, masterOrder.Exchange, masterOrder.MC_SymbolName, lsType, washPrice, limit, 0, masterOrder.OrderSetting.WashStartTime * 100, masterOrder.OrderSetting.WashEndTime * 100);
            }
            else
            {
                // An allowance market order is sent as a limit ROD at the order's own Price with
                // no trigger; orders without allowance keep their type.
                if (masterOrder.DoAllowance && masterOrder.OriginalPtype == OrderPType.Market)
                {
                    int n = masterOrder.OrderSetting.AllowancePoint;
                    InfoLog($"下單-更新(委託-讓價=>限價單): TradeID={masterOrder.TradeID}, OrderID={masterOrder.OrderID}, 商品名稱={masterOrder.MC_SymbolName}, 買賣別={masterOrder.Action}, 委託單類別={masterOrder.OriginalPtype}=>{OrderPType.Limit}, 時間條件={masterOrder.Tif}=>{TimeInForce.ROD}, 讓價點數={n}, 委託價={masterOrder.Price}=>{masterOrder.Price}, 觸發價={masterOrder.TriggerPrice}=>0");
                    masterOrder.Ptype = OrderPType.Limit;
                    masterOrder.Tif = TimeInForce.ROD;
                    masterOrder.TriggerPrice = 0;
                }
                SendOrderStep_2(masterOrder);
            }
        }

        /// <summary>
        /// The group's price multiple applies only to limit and stop-limit orders; any other type
        /// uses 1. It runs after any wash or allowance change to Ptype.
        /// </summary>
        private void SendOrderStep_2(MasterOrder masterOrder) // 依照前步驟決定是否改變價格倍數
        {
            InfoLog(string.Format($"下單 Step 2 (依轉出單別處理價格倍數): TradeID={masterOrder.TradeID}, OrderID={masterOrder.OrderID}"));
            masterOrder.RecordLog("Step 2");
            if (masterOrder.Ptype == OrderPType.Limit || masterOrder.Ptype == OrderPType.StopLimit)
                masterOrder.MultiplePrice = masterOrder.OrderSetting.MultiplePrice;
            else
                masterOrder.MultiplePrice = 1;
            SendOrderStep_3(masterOrder);
        }

        /// <summary>
        /// Splits the order into broker Orders and sends each one. If splitting fails, the order is
        /// rejected and unregistered.
        /// </summary>
        private void SendOrderStep_3(MasterOrder masterOrder)
        {
            InfoLog(string.Format($"下單 Step 3 (建立券商委託單): TradeID={masterOrder.TradeID}, OrderID={masterOrder.OrderID}"));
            masterOrder.RecordLog("Step 3");
            string errMsg;
            bool isOk = masterOrder.GenerateOrders(out errMsg);
            if (!isOk)
            {
                string msg = $"建立券商委託單失敗:{errMsg}";
                WarningLog(msg);
                OnOrderReply?.Invoke(MasterOrderState.Rejected, masterOrder.OrderID, "", masterOrder.Price, masterOrder.TriggerPrice, msg);
                SendAppOrderMsg(AppOrderStateEnum.Rejected, msg, masterOrder);
                masterOrder.State = MasterOrderState.Rejected;
                _masterOrders.Remove(masterOrder.OrderID);
                return;
            }
            masterOrder.State = MasterOrderState.Sending;
            // Quantity is recomputed as the sum of the pieces: two accounts at 3000 each give
            // 6000, the total that CancelOK replies are compared with during a modify.
            masterOrder.Quantity = 0;
            foreach (var o in masterOrder.Orders)
            {
                masterOrder.Quantity += o.O_Quantity;
                Func<Order, string> func;
                // Orders released by a wash go through SendOrderfromWashingprice; all others use
                // SendOrder.
                if (masterOrder.DoWash)
                    func = o.Broker.SendOrderfromWashingprice;
                else
                    func = o.Broker.SendOrder;
                string log = $"送單({o.Broker.BrokerDesc})-TreadeID={o.TradeID}, OrderID={o.OrderID}, RegID={o.RegID}, Account=[{o.AccRec}], Symbol={o.Symbol.O_Code}, Price={o.O_Price}, TriggerPrice={o.O_TriggerPrice}, Qty={o.O_Quantity}, PType={masterOrder.Ptype}, Etype={masterOrder.Etype}, TIF={masterOrder.Tif}";
                InfoLog(log);
                func(o);
            }
            // Set after all pieces are sent; this arms the auto-switch timeout in
            // AutoMarketSwitchOrderThread, and clearing AutoMarketChanged lets a resend be
            // switched again.
            masterOrder.FirstSendTime = DateTime.Now;
            masterOrder.AutoMarketChanged = false;
        }
        #endregion

        #region 洗價處理
        /// <summary>
        /// Raised once per requested count when the wash API needs quotes for a symbol, and
        /// likewise for unsubscribing.
        /// </summary>
        public event WashSubscribeQuotation OnWashSubscribeQuotation;
        public event WashSubscribeQuotation OnWashUnsubscribeQuotation;

        /// <summary>
        /// Feeds one tick to the wash API and also pushes the price to the wash forms of orders in
        /// Washing. A zero or NaN price is logged and returns false without reaching either.
        /// </summary>
        public bool QuoteApi_OnReceive(string exch, string symbol, int tickDate, int tickTime, double tickPrice)
        {
            // The exchange code is rewritten before it reaches the wash API; the symbol is passed
            // on unchanged.
            if (exch == "TWSE") exch = "TAISE";
            if (tickPrice == 0 || double.IsNaN(tickPrice))
            {
                WarningLog($"洗價行情不應為 0: 交易所={exch}, 商品={symbol}, Date={tickDate}, Time={tickTime}, Price={tickPrice}");
                return false;
            }
            // The form update runs on a new background thread for each tick, so the wash API call
            // below does not wait for it.
            new Thread(() =>
            {
                try
                {
                    lock (_washFormLocker)
                    {
                        lock (_masterOrders.Lock)
                        {
                            foreach (var mop in _masterOrders)
                            {
                                var mo = mop.Value;
                                // Matches on the chart symbol name only, so orders on the same
                                // symbol from any exchange get the price.
                                if (mo.MC_SymbolName == symbol && mo.State == MasterOrderState.Washing)
                                {
                                    mo.Setting.Base.OnWashPriceRecieve?.Invoke(mo.OrderID, tickPrice);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    WarningLog($"洗價資訊更新失敗 原因:{e.Message}|{e.StackTrace}");
                }
            }) { IsBackground = true }.Start();

            // Returns the wash API's own result for the tick insert.
            return _washApi.FunTickInsert(exch, symbol, tickDate, tickTime, tickPrice);
        }

        private void WashApi_OnTraceLog(string cMsg)
        {
            WashInfoLog(cMsg);
        }

        /// <summary>
        /// Any state other than 1 rejects the order if it is still washing: its form is closed, it
        /// is unregistered and a Rejected reply is raised. Orders in other states are left alone.
        /// </summary>
        private void WashApi_OnSubscribeWMState(int iOrderId, string symbol, int iADM, int iState)
        {
            if (iState != 1) //iState 1是正常 else是市場忙碌或QtMessage沒啟動
            {
                if (_masterOrders.TryGetValue(iOrderId, out MasterOrder mo) && mo.State == MasterOrderState.Washing)
                {
                    InfoLog(string.Format($"洗價失敗: TradeID={mo.TradeID}, OrderID={mo.OrderID}, Symbol={symbol}, State={iState}"));
                    mo.State = MasterOrderState.Rejected;
                    _masterOrders.Remove(iOrderId);
                    mo.Setting.Base.OnCancelWashOrder(iOrderId);
                    OnOrderReply?.Invoke(mo.State, mo.OrderID, "", mo.Price, mo.TriggerPrice, $"wash price fail, tradeID[{iOrderId}], symbol[{symbol}], state[{iState}]");
                }
            }
        }

        /// <summary>
        /// Called when the wash condition is met. It rewrites the order's type and price according
        /// to the group's mode and sends it on from Step 2; orders no longer in Washing are
        /// ignored.
        /// </summary>
        private void WashApi_OnSubscribeWM(int iOrderId, string symbol, double washPrice, EnLimitStop MakLimit)
        {
            if (_masterOrders.TryGetValue(iOrderId, out MasterOrder mo) && mo.State == MasterOrderState.Washing)
            {
                InfoLog(string.Format($"洗價結束，繼續送單: TradeID={mo.TradeID}, OrderID={mo.OrderID}, 商品名稱={symbol}, 價格={washPrice}"));
                // The wash form is closed before the mode is checked, so it is closed even when
                // the order is not sent on.
                mo.Setting.Base.OnCancelWashOrder(iOrderId);
                
                var cal = mo.Setting.ConcessionCalculator;
                int lessThenPossible = mo.OrderSetting.AllowancePoint;

                switch (MakLimit)
                {
                    case EnLimitStop.LimitBuy:
                    case EnLimitStop.LimitSell:
                        {
                            // WashMarket sends a market IOC order with price 0; WashAllowance
                            // sends a limit order at the wash price.
                            if (mo.OrderSetting.LimitOrder == LimitOrderType.WashMarket)
                            {
                                InfoLog($"限價單洗價-更新(洗價-市價=>市價單): TradeID={mo.TradeID}, OrderID={mo.OrderID}, 商品名稱={symbol}, 委託單類別={mo.Ptype}=>{OrderPType.Market}, TIF={mo.Tif}=>{TimeInForce.IOC}, 委託價={mo.Price}=>0, 觸發價={mo.TriggerPrice}=>0, 原始委託價={mo.OrigOrderPrice}=>{washPrice}");
                                mo.Ptype = OrderPType.Market;
                                mo.Tif = TimeInForce.IOC;
                                mo.Price = 0;
                                mo.TriggerPrice = 0;
                            }
                            else if (mo.OrderSetting.LimitOrder == LimitOrderType.WashAllowance)
                            {
                                InfoLog($"限價單洗價-更新(洗價-讓價=>限價單): TradeID={mo.TradeID}, OrderID={mo.OrderID}, 商品名稱={symbol}, 委託單類別={mo.Ptype}=>{OrderPType.Limit}, 委託價={mo.Price}=>{washPrice}, 觸發價={mo.TriggerPrice}=>0, 原始委託價={mo.OrigOrderPrice}=>{washPrice}");
                                mo.Ptype = OrderPType.Limit;
                                mo.Price = washPrice;
                                mo.TriggerPrice = 0;
                            }
                            else
                            {
                                // Any other limit mode returns without changing the order or
                                // sending it.
                                return;
                            }
                        }
                        break;
                    case EnLimitStop.StopBuy:
                    case EnLimitStop.StopSell:
                        {
                            // Stop orders follow the same two modes as limit orders, keyed on
                            // StopOrder.
                            if (mo.OrderSetting.StopOrder == StopOrderType.WashMarket)
                            {
                                InfoLog($"停止單洗價-更新(洗價-市價=>市價單): TradeID={mo.TradeID}, OrderID={mo.OrderID}, 商品名稱={symbol}, 委託單類別={mo.Ptype}=>{OrderPType.Market}, TIF={mo.Tif}=>{TimeInForce.IOC}, 委託價={mo.Price}=>0, 觸發價={mo.TriggerPrice}=>0, 原始委託價={mo.OrigOrderPrice}=>{washPrice}");
                                mo.Ptype = OrderPType.Market;
                                mo.Tif = TimeInForce.IOC;
                                mo.Price = 0;
                                mo.TriggerPrice = 0;
                            }
                            else if (mo.OrderSetting.StopOrder == StopOrderType.WashAllowance)
                            {
                                InfoLog($"停止單洗價-更新(洗價-讓價=>限價單): TradeID={mo.TradeID}, OrderID={mo.OrderID}, 商品名稱={symbol}, 委託單類別={mo.Ptype}=>{OrderPType.Limit}, 委託價={mo.Price}=>{washPrice}, 觸發價={mo.TriggerPrice}=>0, 原始委託價={mo.OrigOrderPrice}=>{washPrice}");
                                mo.Ptype = OrderPType.Limit;
                                mo.Price = washPrice;
                                mo.TriggerPrice = 0;
                            }
                            else
                            {
                                return;
                            }
                        }
                        break;
                    case EnLimitStop.StopLimitBuy:
                    case EnLimitStop.StopLimitSell:
                        {
                            // Stop-limit orders keep their current Price as the limit; the wash
                            // price is only logged.
                            double nowValue = mo.Price;
                            InfoLog($"停止限價單洗價-更新(洗價-讓價=>限價單): TradeID={mo.TradeID}, OrderID={mo.OrderID}, 商品名稱={symbol}, 委託單類別={mo.Ptype}=>{OrderPType.Limit}, 委託價={mo.Price}=>{nowValue}, 觸發價={mo.TriggerPrice}=>0, 原始委託價={mo.OrigOrderPrice}=>{nowValue}");
                            mo.Ptype = OrderPType.Limit;
                            mo.Price = nowValue;
                            mo.TriggerPrice = 0;
                        }
                        break;
                    default:
                        break;
                }
                // Goes back to PreOrder and continues from Step 2, skipping Step 1, so the order
                // is not registered again and no second PreOrder reply is raised.
                mo.State = MasterOrderState.PreOrder;
                SendOrderStep_2(mo);
            }
        }

        /// <summary>
        /// Errors are written to both the wash log and the main log.
        /// </summary>
        private void WashApi_OnErrorLog(string cMsg)
        {
            WashErrorLog(cMsg);
            ErrorLog($"WashApi OnErrorLog: {cMsg}");
        }

        private void WashApi_OnSubscribeQuote(string cExch, string cComm, int count)
        {
            // The wash API may ask for several subscriptions at once; a count of 3 raises the
            // event three times.
            for (int i = 0; i < count; i++)
            {
                OnWashSubscribeQuotation?.Invoke(cExch, cComm);
            }
        }

        private void WashApi_OnUnSubscribeQuote(string cExch, string cComm, int count)
        {
            for (int i = 0; i < count; i++)
            {
                OnWashUnsubscribeQuotation?.Invoke(cExch, cComm);
            }
        }

        /// <summary>
        /// Limit buys and stop or stop-limit sells wait for the price to move down; limit sells and
        /// stop or stop-limit buys wait for it to move up; any other type gives Unknow.
        /// </summary>
        private EWashDirection GetWashDirectCharFromType(EnLimitStop type)
        {
            switch (type)
            {
                case EnLimitStop.LimitBuy:
                case EnLimitStop.StopSell:
                case EnLimitStop.StopLimitSell:
                    return EWashDirection.Down;
                case EnLimitStop.LimitSell:
                case EnLimitStop.StopBuy:
                case EnLimitStop.StopLimitBuy:
                    return EWashDirection.Up;
                default:
                    return EWashDirection.Unknow;
            }
        }

        #endregion

        #region 委託、刪單與改單
        /// <summary>
        /// Logs the message, shows it as a warning and returns -4, the value ModifyOrder returns
        /// for every rejection.
        /// </summary>
        public int GetAndShowModifyRejectMessange(string Msg, int waitTime)
        {
            InfoLog(Msg);
            NotificationManager.Warning(Msg, waitTime);
            return -4;
        }

        /// <summary>
        /// Returns the OrderID when a change was started, or -4 after showing the reason. A washing
        /// order is re-washed with the new values; a live order is cancelled first and resent from
        /// the reply handler.
        /// </summary>
        public int ModifyOrder(int orderId, double price, double triggerPrice, int quantity)
        {
            InfoLog($"改單: OrderID={orderId}, 委託價={price}, 觸發價={triggerPrice}, 數量={quantity}");
            MasterOrder masterOrder = null;
            if(_masterOrders.TryGetValue(orderId, out masterOrder))
            {
                // A washing order has no broker pieces yet, so its wash is cancelled and it goes
                // through Step 1 again with the new price, trigger and quantity under the same
                // OrderID.
                if(masterOrder.State == MasterOrderState.Washing)
                {
                    InfoLog($"改單刪單(PELRATOR 洗價): TradeID={masterOrder.TradeID}, OrderID={orderId}, 原始委託價={masterOrder.Price}, 原始觸發價={masterOrder.TriggerPrice}, 原始數量={masterOrder.Quantity}");
                    masterOrder.RecordLog($"Modify price {price} stoplimit price {triggerPrice} quantity {quantity}");
                    masterOrder.Setting.Base.OnCancelWashOrder(orderId);
                    CancelWashMechineOrder(masterOrder);

                    // Stock quantities get the same ×1000 scaling as in PlaceOrder, and the scaled
                    // value is also stored as OrigOrderQty.
                    if(masterOrder.OrderSetting.Market == MarketType.TwStk)
                    {
                        int thisQty = quantity * 1000;
                        InfoLog($"改單-證券更新數量(*1000) {quantity} => {thisQty}");
                        quantity = thisQty;
                    }
                    masterOrder.Price = price;
                    masterOrder.TriggerPrice = triggerPrice;
                    masterOrder.Quantity = quantity;
                    masterOrder.OrigOrderQty = quantity;
                    masterOrder.OrigOrderPrice = price;
                    InfoLog($"改單送單(PELRATOR 洗價): TradeID={masterOrder.TradeID}, OrderID={orderId}, 下單帳號={masterOrder.Account}, 交易所={masterOrder.Exchange}, 商品={masterOrder.MC_SymbolName}, 委託模組={masterOrder.OrderGroupName}, 委託類別={masterOrder.Ptype}, 有效時間={masterOrder.Tif}, 買賣別={masterOrder.Action}, 進出場別={masterOrder.Etype}, 委託價={masterOrder.Price}, 觸發價={masterOrder.TriggerPrice}, 數量={masterOrder.Quantity}");
                    SendOrderStep_1(masterOrder);
                    return orderId;
                }

                if(masterOrder.State == MasterOrderState.OrderOK)
                {
                    InfoLog($"改單刪單(PELRATOR 委託): TradeID={masterOrder.TradeID}, OrderID={orderId}, 原始委託價={masterOrder.Price}, 原始觸發價={masterOrder.TriggerPrice}, 原始數量={masterOrder.Quantity}");
                    masterOrder.RecordLog($"Modify price {price} stoplimit price {triggerPrice} quantity {quantity}");

                    // Group-symbol, account-group, split and already-washed orders are refused, so
                    // only single-piece orders reach the cancel-and-resend path.
                    if (masterOrder.IsGroupSymbol)
                    {
                        return GetAndShowModifyRejectMessange("改單失敗:組合商品單不支援改量改價", 2000);
                    }

                    if (masterOrder.IsAccountGroup)
                    {
                        return GetAndShowModifyRejectMessange("改單失敗:帳號群組單不支援改量改價", 2000);
                    }

                    if (masterOrder.IsSplitedOrder)
                    {
                        return GetAndShowModifyRejectMessange("改單失敗:拆單過的委託不支援改量改價", 2000);
                    }

                    if(masterOrder.DoWash)
                    {
                        return GetAndShowModifyRejectMessange("改單失敗:已經觸價的洗價單不支援改單", 2000);
                    }

                    // The new values are parked in ModifyingData; Borker_OnOrderReply applies them
                    // once CancelOK replies cover the whole quantity.
                    masterOrder.State = MasterOrderState.Modify_Cancelling;
                    if (masterOrder.OrderSetting.Market == MarketType.TwStk)
                    {
                        int thisQty = quantity * 1000;
                        InfoLog($"改單-證券更新數量(*1000) {quantity} => {thisQty}");
                        quantity = thisQty;
                    }

                    masterOrder.ModifyingData = new ModifyParam()
                    {
                        Price = price,
                        TriggerPrice = triggerPrice,
                        Quantity = quantity
                    };

                    // true only means the cancels were sent; the resend waits for the broker
                    // replies.
                    if (CancelOrders(orderId, true))
                    {
                        return orderId;
                    }

                    // When the cancels could not be sent, the order goes back to OrderOK and the
                    // parked values are dropped.
                    masterOrder.State = MasterOrderState.OrderOK;
                    masterOrder.ModifyingData = null;
                    return GetAndShowModifyRejectMessange("改單失敗:刪單請求傳送至券商失敗", 2000);
                }
                return GetAndShowModifyRejectMessange($"改單失敗:此狀態不可更改委託({masterOrder.State.ToString()})", 2000);
            }

            return GetAndShowModifyRejectMessange($"改單失敗:找不到委託單 OrderID = {orderId}", 2000);
        }

        /// <summary>
        /// Replaces the cancelled order with the modified one: pieces and counters are reset, the
        /// parked values become the order's values, and Step 1 runs again under the same OrderID.
        /// </summary>
        private void ModifyResend(MasterOrder masterOrder)
        {
            masterOrder.Orders.Clear();
            masterOrder.DealedQty = 0;
            masterOrder.CanceledQty = 0;
            masterOrder.Price = masterOrder.ModifyingData.Value.Price;
            masterOrder.TriggerPrice = masterOrder.ModifyingData.Value.TriggerPrice;
            masterOrder.Quantity = masterOrder.ModifyingData.Value.Quantity;
            masterOrder.OrigOrderQty = masterOrder.ModifyingData.Value.Quantity;
            masterOrder.OrigOrderPrice = masterOrder.ModifyingData.Value.Price;
            masterOrder.ModifyingData = null;
            // Step 1 is queued on the UI control's thread instead of running inside the reply
            // handler, which holds _brokerReplyLocker.
            _ui_Control.BeginInvoke(new Action<MasterOrder>((o =>
            {
                InfoLog($"改單送單(PELRATOR 委託): TradeID={o.TradeID}, OrderID={o.OrderID}, 下單帳號={o.Account}, 交易所={o.Exchange}, 商品={o.MC_SymbolName}, 委託模組={o.OrderGroupName}, 委託類別={o.Ptype}, 有效時間={o.Tif}, 買賣別={o.Action}, 進出場別={o.Etype}, 委託價={o.Price}, 觸發價={o.TriggerPrice}, 數量={o.Quantity}");
                SendOrderStep_1(o);
            })), masterOrder);
        }

        /// <summary>
        /// Withdraws a wash subscription; it is used wherever a washing order is cancelled or
        /// modified.
        /// </summary>
        private void CancelWashMechineOrder(MasterOrder master)
        {
            master.RecordLog("Cancel");
            // The side type is rebuilt from OriginalPtype and Action the same way SendOrderStep_1
            // does, so it matches the original subscription.
            EnLimitStop irriType = EnLimitStop.LimitBuy;
            switch (master.OriginalPtype)
            {
                case OrderPType.Stop:
                    {
                        if (master.Action == BuySell.Buy)
                            irriType = EnLimitStop.StopBuy;
                        else
                            irriType = EnLimitStop.StopSell;
                    }
                    break;
                case OrderPType.Limit:
                    {
                        if (master.Action == BuySell.Buy)
                            irriType = EnLimitStop.LimitBuy;
                        else
                            irriType = EnLimitStop.LimitSell;
                    }
                    break;
                case OrderPType.StopLimit:
                    {
                        if (master.Action == BuySell.Buy)
                            irriType = EnLimitStop.StopLimitBuy;
                        else
                            irriType = EnLimitStop.StopLimitSell;
                    }
                    break;
                default:
                    break;
            }
            // Same order ID and side type as the subscribe call, with 1 where Step 1 passes 0 and
            // zero range and times; the return code is only logged.
            int iRtn = _washApi.FunSubscribeWM(master.OrderID, master.Exchange, master.MC_SymbolName, irriType, master.Price, 0, 1, 0, 0);
            InfoLog($"刪單(PELRATOR 洗價): 主圖流水號={master.TradeID}, 原始委託流水號={master.OrderID}, 商品名稱={master.MC_SymbolName}, Action={master.Action}, 委託單別={master.Ptype}, 委託價位={master.Price}, 委託口數={master.Quantity}, RTN={iRtn}");
        }

        /// <summary>
        /// Sends cancels for pieces still Sending, SendOk or OrderOk. Returns false when the order is
        /// missing, when it is not in OrderOK, Cancelling or Modify_Cancelling, or, outside a
        /// modify, when some piece is already filled. A false result does not undo cancels already
        /// sent.
        /// </summary>
        private bool CancelOrders(int orderId, bool isModify = false)
        {
            MasterOrder masterOrder;
            int cancelCount = 0;
            bool isOk = true;
            if (_masterOrders.TryGetValue(orderId, out masterOrder))
            {
                InfoLog($"刪單(PELRATOR 已委託)-OrderId={orderId}");
                // Cancelling, Modify_Cancelling and OrderOK are accepted so a repeated cancel or a
                // modify can call this again.
                if (masterOrder.State != MasterOrderState.OrderOK && masterOrder.State != MasterOrderState.Cancelling && masterOrder.State != MasterOrderState.Modify_Cancelling)
                {
                    var errMsg = $"刪單失敗:此狀態不可更改委託({masterOrder.State.ToString()})";
                    InfoLog(errMsg);
                    return false;
                }
                // The same lock as the reply handlers, so piece states cannot change during the
                // scan.
                lock (_brokerReplyLocker)
                {
                    foreach (var o in masterOrder.Orders)
                    {
                        if (o.State == OrderState.Sending || o.State == OrderState.SendOk || o.State == OrderState.OrderOk)
                        {
                            InfoLog($"刪單(PELRATOR 已委託): 主圖流水號={o.TradeID}, 原始委託流水號={o.OrderID}, 商品代碼={o.Symbol.M_Code}, 買賣別={o.O_BSCode1}, 委託單別={o.O_PType}, 委託價位={o.O_Price}, 委託口數={o.O_Quantity}");
                            o.Broker.CancelOrder(o);
                            cancelCount += 1;
                        }
                        else if (!isModify && (o.State == OrderState.PartDeal || o.State == OrderState.DealAll))
                        {
                            string filledStr = o?.State == OrderState.DealAll || o?.State == OrderState.PartDeal ? "已成交委託" : "未回報委託";
                            string log = $"刪單失敗-{filledStr}: 主圖流水號={o.TradeID}, 原始委託流水號={o.OrderID}, 商品代碼={o.Symbol.M_Code}, 狀態={o.State}";
                            InfoLog(log);
                            isOk = false;
                        }
                    }
                }
                
            }
            else
            {
                InfoLog("刪單失敗-找不到傳送中委託");
                isOk = false;
            }

            if (cancelCount <= 0)
            {
                InfoLog("刪單(PELRATOR):沒有委託單被刪除");
            }
            return isOk;
        }

        /// <summary>
        /// Cancels by state: a washing order is cancelled locally and reported Canceled at once; a
        /// live or partly filled order has its pieces cancelled and completes through broker
        /// replies; any other state only shows a warning.
        /// </summary>
        public void CancelOrder(int orderId)
        {
            InfoLog($"刪單(PELRATOR): OrderID={orderId}");

            try
            {
                MasterOrder mo = null;
                if (_masterOrders.TryGetValue(orderId, out mo))
                {
                    switch (mo.State)
                    {
                        case MasterOrderState.Washing:
                            // Cancelling is set only for the moment between the two calls; the
                            // order ends Canceled and is unregistered here.
                            mo.State = MasterOrderState.Cancelling;
                            mo.Setting.Base.OnCancelWashOrder(orderId);
                            CancelWashMechineOrder(mo);
                            mo.State = MasterOrderState.Canceled;
                            _masterOrders.Remove(orderId);
                            OnOrderReply?.Invoke(MasterOrderState.Canceled, mo.OrderID, "", mo.Price, mo.TriggerPrice, "洗價刪單");
                            break;
                        // A partly filled order goes through CancelOrders without the modify flag,
                        // so its filled pieces make the call return false and the warning is shown
                        // even though the open pieces were cancelled.
                        case MasterOrderState.PartDeal:
                        case MasterOrderState.OrderOK:
                            mo.State = MasterOrderState.Cancelling;
                            if (!CancelOrders(orderId))
                            {
                                InfoLog($"刪單警示:本刪除請求可能沒有完全刪除，請留意部位訊息 OrderID = {mo.OrderID}");
                                NotificationManager.Warning($"刪單警示:本刪除請求可能沒有完全刪除，請留意部位訊息 OrderID = {mo.OrderID}", 2000);
                            }
                            break;
                        default:
                            InfoLog($"刪單失敗:此狀態不可刪單 OrderID = {mo.OrderID} State = {mo.State}");
                            NotificationManager.Warning($"刪單失敗:此狀態不可刪單 OrderID = {mo.OrderID} State = {mo.State}", 2000);
                            break;
                    }
                    return;
                }
                InfoLog("刪單失敗-找不到傳送中委託");
            }
            catch(Exception ex)
            {
                InfoLog($"刪單失敗-發生錯誤，原因{ex.Message}|{ex.StackTrace}");
            }
        }

        /// <summary>
        /// Cancels every order still in Washing, working from a snapshot of the IDs so CancelOrder
        /// can remove entries during the loop.
        /// </summary>
        private void CancelWashOrder()
        {
            int[] orderIDs;
            lock (_masterOrders.Lock)
            {
                orderIDs = _masterOrders.Keys.ToArray();
            }

            foreach (var orderId in orderIDs)
            {
                try
                {
                    // An ID removed since the snapshot makes this lookup throw; the exception is
                    // caught and logged, and the loop goes on.
                    var mo = _masterOrders[orderId];
                    if (mo.State == MasterOrderState.Washing)
                    {
                        InfoLog($"清除洗價委託(PELRATOR): OrderID={orderId}");
                        CancelOrder(orderId);
                    }
                }
                catch (Exception e)
                {
                    ErrorLog($"清除所有洗價委託時發生錯誤:{e.Message}");
                }
            }
        }

        /// <summary>
        /// Calls CancelOrder for every registered order whatever its state; orders in states that
        /// cannot be cancelled only produce a warning.
        /// </summary>
        private void CancelBrokerOrder()
        {
            int[] orderIDs;
            lock (_masterOrders.Lock)
            {
                orderIDs = _masterOrders.Keys.ToArray();
            }

            foreach (var orderId in orderIDs)
            {
                try
                {
                    InfoLog($"清除券商委託(PELRATOR): OrderID={orderId}");
                    CancelOrder(orderId);

                }
                catch (Exception e)
                {
                    ErrorLog($"清除券商委託時發生錯誤:{e.Message}");
                }
            }
        }

        /// <summary>
        /// Wash orders go first, so they are already cancelled and unregistered when
        /// CancelBrokerOrder runs.
        /// </summary>
        public void CancelAllOrder()
        {
            InfoLog($"清除所有委託(PELRATOR):");
            CancelWashOrder();
            CancelBrokerOrder();
        }
        #endregion

        #region 委託回報, 成交回報及QueryInventory
        /// <summary>
        /// Applies one broker order reply to its MasterOrder under _brokerReplyLocker: pre-deal
        /// fills, rejection counts, modify completion and auto-switch resends are handled here
        /// before the common state update and reply.
        /// </summary>
        private void Borker_OnOrderReply(Core.BaseBroker.OrderReplyFlag flag, Order order, string message, BrokerWrapper broker, int? thisCancelQty = null)
        {
            lock (_brokerReplyLocker)
            {
                InfoLog($"下單/委託回報(PELRATOR): Flag={flag}, OrderID={order.OrderID}, RegID={order.RegID}, 委託書號={order.OrderNo}, Msg={message}");
                MasterOrder masterOrder;
                if (!_masterOrders.TryGetValue(order.OrderID, out masterOrder))
                {
                    InfoLog($"下單/委託回報(PELRATOR): 轉倉單或已結案的委託單 OrderID={order.OrderID}, 委託書號={order.OrderNo} ");
                    return;
                }

                var preState = masterOrder.State;
                int preQty = masterOrder.DealedQty;
                int preCcanceledQty = masterOrder.CanceledQty;

                // With PreDeal on, the first OrderOK becomes a full fill at the original price
                // (trigger price for a stop order) for OrigOrderQty; a limit of 2 at 100 reports a
                // deal of 2 at 100. The order is then unregistered, so later replies for it are
                // ignored.
                if (masterOrder.OrderSetting.PreDeal && flag == OrderReplyFlag.OrderOK)
                {
                    double dealPrice = masterOrder.OriginalPtype == OrderPType.Stop ? masterOrder.OrigOrderTriggerPrice : masterOrder.OrigOrderPrice;
                    int dealQty = masterOrder.OrigOrderQty;
                    DealReplyData preDeal = DealReplyData.BuildDealbySingle(DateTime.Now.ToString("HHmmssfff"), dealPrice, dealQty);
                    masterOrder.State = MasterOrderState.DealAll;
                    masterOrder.DealedQty += preDeal.ThisQty;
                    InfoLog($"委託回報(PELRATOR) 委託價回報成交: TraderID={order.TradeID}, OrderID={order.OrderID}, RegID={order.RegID}, 委託書號={order.OrderNo}, 模擬成交價={preDeal.ThisAvgPrice}, 模擬成交量={preDeal.ThisQty}");
                    OnDealReply?.Invoke(masterOrder, order.OrderNo, preDeal, "委託價回報成交");
                    if (_masterOrders.ContainsKey(masterOrder.OrderID))
                    {
                        _masterOrders.Remove(masterOrder.OrderID);
                    }
                    return;
                }

                switch (flag)
                {
                    case OrderReplyFlag.SendOK:
                        {
                            if (masterOrder.State == MasterOrderState.Modify_Cancelling)
                            {
                                InfoLog($"委託回報(PELRATOR) 改單刪舊單-已送單: OrderID={masterOrder.OrderID}");
                            }
                            if (masterOrder.State == MasterOrderState.Cancelling)
                            {
                                InfoLog($"委託回報(PELRATOR) 刪單請求送單OK: OrderID={masterOrder.OrderID}");
                            }
                        }
                        break;
                    case OrderReplyFlag.SendFail:
                    case OrderReplyFlag.OrderFail:
                        {
                            // The module is inferred from the symbol, so the rejection counts only
                            // against the alarm manager of the matching stock or future setting.
                            ETradeModule tradeModule = Symbol.IsTWStock(order.Symbol.SymbolID) ? ETradeModule.Stock : ETradeModule.Future;
                            foreach (var s in broker.Settings)
                            {
                                if (s.Module == tradeModule)
                                {
                                    s.Base.AlarmManager.UpdateRejectOrder(order.OrderGroupName, order.AccRec.AccKey);
                                }
                            }

                            // A rejected cancel during a modify drops the parked values and
                            // reports the old price, trigger and quantity on the UI thread.
                            if (masterOrder.State == MasterOrderState.Modify_Cancelling)
                            {
                                masterOrder.ModifyingData = null;
                                _ui_Control.BeginInvoke(new Action((() =>
                                {
                                    OnModifyOrderFailed?.Invoke(masterOrder.OrderID, masterOrder.Price, masterOrder.TriggerPrice, masterOrder.Quantity);
                                })));
                            }

                            // A failed cancel during an auto switch returns the order to OrderOK
                            // so it stays live without being resent.
                            if (masterOrder.State == MasterOrderState.AutoSwitching)
                            {
                                WarningLog($"下單/委託回報(PELRATOR): 轉單流程刪單不成功 OrderID={masterOrder.OrderID}");
                                masterOrder.State = MasterOrderState.OrderOK;
                            }

                            if (masterOrder.State != MasterOrderState.Modify_Cancelling)
                            {
                                // A rejection without a cancel quantity is logged and returns
                                // before the state update, so listeners get no reply for it.
                                if(thisCancelQty == null)
                                {
                                    WarningLog($"下單/委託回報(PELRATOR): 沒有CancelQty的委託拒絕:{order.ToString()}");
                                    return;
                                }
                                masterOrder.CanceledQty += thisCancelQty.Value;
                                WarningLog($"下單/委託回報(PELRATOR): 委託拒絕: OrderID={order.OrderID}, Msg={message}");
                            }
                        }
                        break;
                    case OrderReplyFlag.CancelOK:
                        {
                            if (thisCancelQty == null)
                            {
                                WarningLog($"下單/委託回報(PELRATOR): 沒有CancelQty的刪改成功:{order.ToString()}");
                                return;
                            }
                            masterOrder.CanceledQty += thisCancelQty.Value;
                            // CanceledQty adds up across pieces. With Quantity 6000 in two 3000
                            // pieces, the first CancelOK reaches 3000 and falls through to the
                            // normal update; the second reaches 6000 and triggers the resend.
                            if (masterOrder.State == MasterOrderState.Modify_Cancelling)
                            {
                                if (masterOrder.CanceledQty >= masterOrder.Quantity)
                                {
                                    InfoLog($"改單流程-刪單成功(PELRATOR): OrderID={order.OrderID}, RegID={order.RegID}");
                                    ModifyResend(masterOrder);
                                    // Raised after ModifyResend has queued Step 1, with the
                                    // cancelled piece's price and number.
                                    OnOrderReply?.Invoke(masterOrder.State, order.OrderID, order.OrderNo, order.O_Price, order.O_TriggerPrice, message);
                                    SendAppOrderMsg(TranToAppMsgOrderState(flag), message, order);
                                    return;
                                }
                            }
                            else if (masterOrder.State == MasterOrderState.AutoSwitching)
                            {
                                InfoLog($"應立即成交之讓價單轉單作業-建立委託單 OrderID = {masterOrder.OrderID}");
                                // The resend happens only when the state update returns PreOrder;
                                // any other result falls through to the common update below.
                                masterOrder.State = masterOrder.GetUpdateStateByOrderReply(flag);
                                if (masterOrder.State == MasterOrderState.PreOrder)
                                {
                                    List<Order> orders = new List<Order>();
                                    List<Order> resendOrders = new List<Order>();
                                    
                                    // Each piece is replaced by a new one for its unfilled
                                    // remainder; see GenerateResendOrder.
                                    for (int i = 0; i < masterOrder.Orders.Count; i++)
                                    {
                                        var o = masterOrder.Orders[i];
                                        var resendOrder = GenerateResendOrder(o);
                                        resendOrders.Add(resendOrder);
                                        orders.Add(o);
                                    }
                                    // CanceledQty is reset because the cancelled pieces are
                                    // replaced; fills already counted stay in DealedQty.
                                    masterOrder.CanceledQty = 0;
                                    InfoLog($"應立即成交之讓價單轉單作業-送新單 OrderID = {masterOrder.OrderID}");
                                    foreach (var o in orders)
                                    {
                                        masterOrder.Orders.Remove(o);
                                    }

                                    foreach (var ro in resendOrders)
                                    {
                                        masterOrder.Orders.Add(ro);
                                    }

                                    foreach (var o in resendOrders)
                                    {
                                        // Resent pieces are forced to market IOC and sent from the
                                        // UI control's thread.
                                        o.O_PType = OrderPType.Market;
                                        o.O_TIF = TimeInForce.IOC;
                                        _ui_Control.BeginInvoke(new Action((() =>
                                        {
                                            o.Broker.SendOrder(o);
                                        })));
                                    }
                                    return;
                                }
                            }
                        }
                        break;
                    // A rejected cancel outside a modify only falls through to the common state
                    // update.
                    case OrderReplyFlag.CancelFail:
                        {
                            if (masterOrder.State == MasterOrderState.Modify_Cancelling)
                            {
                                masterOrder.ModifyingData = null;
                                _ui_Control.BeginInvoke(new Action((() =>
                                {
                                    OnModifyOrderFailed?.Invoke(masterOrder.OrderID, masterOrder.Price, masterOrder.TriggerPrice, masterOrder.Quantity);
                                })));
                            }
                        }
                        break;
                }

                // The common path: the order's own rules set the new state, listeners and the app
                // are told, and the order is dropped once finished.
                masterOrder.State = masterOrder.GetUpdateStateByOrderReply(flag);
                InfoLog($"下單/委託回報(PELRATOR) MasterOrder處理後狀態: 狀態=[{preState}=>{masterOrder.State}],主圖代號={masterOrder.MC_SymbolName} , OrderID={masterOrder.OrderID}, 原始委託數量={masterOrder.OrigOrderQty}, 原始已成交數量={masterOrder.OrigFilledQty}, 實際委託數量={masterOrder.Quantity}, 實際已成交數量=[{preQty}=>{masterOrder.DealedQty}], 實際已取消/拒絕數量=[{preCcanceledQty}=>{masterOrder.CanceledQty}]");
                OnOrderReply?.Invoke(masterOrder.State, order.OrderID, order.OrderNo, order.O_Price, order.O_TriggerPrice, message);
                // The app message goes out before CheckMasterOrdersRemove, because the Order
                // overload of SendAppOrderMsg needs the master still registered.
                SendAppOrderMsg(TranToAppMsgOrderState(flag), message, order);
                CheckMasterOrdersRemove(masterOrder.OrderID);
            }
        }

        /// <summary>
        /// Applies one fill to its MasterOrder under _brokerReplyLocker, resending the unfilled
        /// remainder when an auto switch completes, then raises OnDealReply and drops the order
        /// once finished.
        /// </summary>
        private void Bk_OnDealReply(DealReplyFlag flag, Order order, DealReplyData deal, string message, BrokerWrapper broker)
        {
            lock (_brokerReplyLocker)
            {
                InfoLog($"成交回報(PELRATOR) Broker委託單回報: Flag={flag}, Msg={message}, TraderID={order.TradeID}, OrderID={order.OrderID}, RegID={order.RegID}, 委託書號={order.OrderNo}, 成交價={deal.ThisAvgPrice}, 單次成交量={deal.ThisQty}, 單次成交金額={deal.ThisAmount}, 總成交量(拆單後)={order.FilledQuantity}, 總成交金額(拆單後)={order.FilledAmount}");
                
                MasterOrder masterOrder;
                if (!_masterOrders.TryGetValue(order.OrderID, out masterOrder))
                {
                    InfoLog($"成交回報(PELRATOR): 轉倉單或已結案的委託單 OrderID={order.OrderID}, 委託書號={order.OrderNo} ");
                    return;
                }

                var preState = masterOrder.State;
                int preQty = masterOrder.DealedQty;
                int preCcanceledQty = masterOrder.CanceledQty;
                // The fill is counted before the auto-switch check, so a fill that lands during
                // the switch is kept even when the order is then resent.
                masterOrder.DealedQty += deal.ThisQty;

                if(masterOrder.State == MasterOrderState.AutoSwitching)
                {
                    masterOrder.State = masterOrder.GetUpdateStateByDealReply(flag);
                    // When the switch completes, the pieces are replaced by market IOC remainders
                    // exactly as in the CancelOK path, and the method returns without raising
                    // OnDealReply for this fill.
                    if(masterOrder.State == MasterOrderState.PreOrder)
                    {
                        List<Order> orders = new List<Order>();
                        List<Order> resendOrders = new List<Order>();
                        InfoLog($"應立即成交之讓價單轉單作業-送新單 OrderID = {masterOrder.OrderID}");
                        
                        for (int i = 0; i < masterOrder.Orders.Count; i++)
                        {
                            var o = masterOrder.Orders[i];
                            var resendOrder = GenerateResendOrder(o);
                            resendOrders.Add(resendOrder);
                            orders.Add(o);
                        }
                        masterOrder.CanceledQty = 0;
                        foreach(var o in orders)
                        {
                            masterOrder.Orders.Remove(o);
                        }

                        foreach(var ro in resendOrders)
                        {
                            masterOrder.Orders.Add(ro);
                        }

                        foreach(var o in resendOrders)
                        {
                            o.O_PType = OrderPType.Market;
                            o.O_TIF = TimeInForce.IOC;
                            _ui_Control.BeginInvoke(new Action((() =>
                            {
                                o.Broker.SendOrder(o);
                            })));
                        }
                        return;
                    }
                }

                masterOrder.State = masterOrder.GetUpdateStateByDealReply(flag);
                InfoLog($"成交回報(PELRATOR) MasterOrder處理後狀態: 狀態=[{preState}=>{masterOrder.State}],主圖代號={masterOrder.MC_SymbolName} , OrderID={masterOrder.OrderID}, 原始委託數量={masterOrder.OrigOrderQty}, 原始已成交數量={masterOrder.OrigFilledQty}, 實際委託數量={masterOrder.Quantity}, 實際已成交數量=[{preQty}=>{masterOrder.DealedQty}], 實際已取消/拒絕數量=[{preCcanceledQty}=>{masterOrder.CanceledQty}]");
                
                OnDealReply?.Invoke(masterOrder, order.OrderNo, deal, message);
                // The app state here comes from the updated MasterOrder state, not from the deal
                // flag.
                SendAppOrderMsg(TranToAppMsgOrderState(masterOrder.State), message, order, deal);
                CheckMasterOrdersRemove(masterOrder.OrderID);
            }
        }

        /// <summary>
        /// Queries every enabled broker; replies arrive through Broker_OnQueryInventoryReply.
        /// </summary>
        public void QueryInventory()
        {
            foreach (var bk in _enableBrokerDic)
            {
                QueryInventory(bk.Value);
            }
        }

        public void QueryInventory(BrokerWrapper broker)
        {
            broker?.QueryInventory();
        }

        /// <summary>
        /// Forwards the reply, then pushes it to the app once if any of the broker's settings has
        /// AppSend on.
        /// </summary>
        private void Broker_OnQueryInventoryReply(RpInventory[] deals, BrokerWrapper broker)
        {
            OnQueryInventoryReply?.Invoke(deals, broker);

            bool isSend = false;
            foreach (var setting in broker.Settings)
            {
                if (setting.Base.AppSetting.AppSend)
                {
                    isSend = true;
                }
            }
            if (!isSend)
            {
                return;
            }
            AppInventories appInventories = new AppInventories();

            appInventories.brokerID = broker.Broker.BrokerID;
            appInventories.status = "Connect";
            appInventories.userID = broker.ConnectInformation.ID;
            appInventories.inventories = new List<AppInventoryData>();
            // Each inventory row becomes one app entry with B or S for the side and the connection
            // ID as its user.
            foreach (var deal in deals)
            {
                AppInventoryData appDeal = new AppInventoryData();
                appDeal.accNo = deal.Account.AccKey;
                appDeal.bs = deal.BuySell == BuySell.Buy ? "B" : "S";
                appDeal.id = broker.ConnectInformation.ID;
                appDeal.kind = deal.Kind.ToString();
                appDeal.qty = deal.Quantity;
                appDeal.symbol = deal.Symbol.M_Code;
                InfoLog($"App推播- AppSender.SendInventMsg: Account={appDeal.accNo}, BS={appDeal.bs}, ID={appDeal.id}, Kind={appDeal.kind}, Qty={appDeal.qty}, Symbol={appDeal.symbol}");
                appInventories.inventories.Add(appDeal);
            }
            var result = _appSender.SendInventMsg(appInventories);
            InfoLog($"App推播- AppSender.SendInventMsg Result: {result}");
        }

        public void QueryOrder(BrokerWrapper broker, AccRec account)
        {
            broker.QueryOrder(account);
        }

        private void Broker_OnQueryOrderReply(Order[] orders, BrokerWrapper broker)
        {
            OnQueryOrderReply?.Invoke(orders, broker);
        }
        #endregion

        #region Log
        /// <summary>
        /// The log methods do nothing when InitializeLog had no path, since the loggers stay null.
        /// </summary>
        public void InfoLog(string msg)
        {
            _logger?.Info(msg);
        }

        public void WarningLog(string msg)
        {
            _logger?.Warn(msg);
        }

        public void ErrorLog(string msg)
        {
            _logger?.Error(msg);
        }


        public void QuoteInfoLog(string msg)
        {
            _quoteLogger?.Info(msg);
        }

        public void QuoteWarnLog(string msg)
        {
            _quoteLogger?.Warn(msg);
        }

        public void QuoteErrorLog(string msg)
        {
            _quoteLogger?.Error(msg);
        }

        public void WashInfoLog(string msg)
        {
            _washLogger?.Info(msg);
        }

        public void WashWarnLog(string msg)
        {
            _washLogger?.Warn(msg);
        }

        public void WashErrorLog(string msg)
        {
            _washLogger?.Error(msg);
        }
        #endregion
        
        #region IDisposable Support
        private bool disposedValue;

        /// <summary>
        /// Releases the settings, the wash API and every broker wrapper ever loaded. Both the
        /// finalizer and Dispose() take this path, and disposedValue makes any second call a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                _settingList.Dispose();
                _washApi.Dispose();
                foreach (var b in _brokerWrapperDic)
                {
                    b.Value.Dispose();
                }
                disposedValue = true;
            }
        }

        // 加入這個程式碼的目的在正確實作可處置的模式。
        public void Dispose()
        {
            Dispose(true);
        }
        
        #endregion

        #region 手機APP Message
        /// <summary>
        /// Maps a market to the app's short code; any market not listed gives an empty string.
        /// </summary>
        private string TranToAppMsgMarket(MarketType market)
        {
            switch (market)
            {
                case MarketType.TwStk:
                    return "S";
                case MarketType.TwFut:
                    return "F";
                case MarketType.FrStk:
                    return "RS";
                case MarketType.FrFut:
                    return  "RF";
            }
            return "";
        }

        /// <summary>
        /// Sent maps to PreSubmitted, accepted to Submitted and cancelled to Canceled; every other
        /// flag is reported as Rejected.
        /// </summary>
        private AppOrderStateEnum TranToAppMsgOrderState(OrderReplyFlag state)
        {
            switch (state)
            {
                case OrderReplyFlag.SendOK:
                    return AppOrderStateEnum.PreSubmitted;
                case OrderReplyFlag.OrderOK:
                    return AppOrderStateEnum.Submitted;
                case OrderReplyFlag.CancelOK:
                    return AppOrderStateEnum.Canceled;
                default:
                    return AppOrderStateEnum.Rejected;
            }
        }

        /// <summary>
        /// States not listed, such as Washing or PreOrder, are reported as Rejected.
        /// </summary>
        private AppOrderStateEnum TranToAppMsgOrderState(MasterOrderState state)
        {
            switch (state)
            {
                case MasterOrderState.Sending:
                    return AppOrderStateEnum.PreSubmitted;
                case MasterOrderState.OrderOK:
                    return AppOrderStateEnum.Submitted;
                case MasterOrderState.Canceled:
                    return AppOrderStateEnum.Canceled;
                case MasterOrderState.Rejected:
                    return AppOrderStateEnum.Rejected;
                case MasterOrderState.DealAll:
                    return AppOrderStateEnum.FullFilled;
                case MasterOrderState.PartDeal:
                    return AppOrderStateEnum.PartFilled;
                default:
                    return AppOrderStateEnum.Rejected;
            }
        }

        private AppOrderStateEnum TranToAppMsgOrderState(DealReplyFlag state)
        {
            switch (state)
            {
                case DealReplyFlag.PartDeal:
                    return AppOrderStateEnum.PartFilled;
                case DealReplyFlag.DealOK:
                    return AppOrderStateEnum.FullFilled;
                default:
                    return AppOrderStateEnum.Rejected;
            }
        }

        /// <summary>
        /// Sends only while the order's MasterOrder is still registered; replies for unregistered
        /// orders are not pushed.
        /// </summary>
        private void SendAppOrderMsg(AppOrderStateEnum state, string message, Order order, DealReplyData? deal = null)
        {
            if (_masterOrders.TryGetValue(order.OrderID, out MasterOrder masterOrder))
            {
                SendAppOrderMsg(state, message, masterOrder, order, deal);
            }
        }

        /// <summary>
        /// Builds one app order message and sends a copy per account of the order, doing nothing
        /// unless the order's setting has AppSend on. Every exception is logged as a warning and
        /// never reaches the caller.
        /// </summary>
        private void SendAppOrderMsg(AppOrderStateEnum state, string message, MasterOrder masterOrder,
            Order order = null, DealReplyData? deal = null, bool preDeal = false)
        {
            try
            {
                BaseSetting baseStting = masterOrder.Setting.Base;
                if (!baseStting.AppSetting.AppSend)
                {
                    return;
                }
                
                DateTime dt = DateTime.Now;
                // Dates are yyyyMMdd integers and times HHmmss, so 14:05:09 becomes 140509.
                int nowDate = dt.Year * 10000 + dt.Month * 100 + dt.Day;
                int firstTime = dt.Hour * 10000 + dt.Minute * 100 + dt.Second;

                AppOrdData appOrdData = new AppOrdData();
                appOrdData.orderKey = masterOrder.AppOrdKey;
                appOrdData.orderID = masterOrder.OrderID;
                appOrdData.Market = TranToAppMsgMarket(masterOrder.OrderSetting.Market);
                appOrdData.ordstatus = state.ToString();
                appOrdData.sendTime = firstTime;
                appOrdData.LastMsg = message;
                appOrdData.DisableOrder = masterOrder.DoWash;
                // Without an Order, as in Step 1 and the Step 3 rejection, the message describes
                // the whole MasterOrder; with one, it describes that broker piece.
                if (order == null)
                {
                    // A multi-leg order shows the chart symbol, and a single leg shows its own
                    // symbol name.
                    appOrdData.symbol = masterOrder.OrderSymbolInfos.Length > 1
                        ? masterOrder.MC_SymbolName
                        : masterOrder.OrderSymbolInfos.First().SymbolName;
                    appOrdData.bs = masterOrder.Action == BuySell.Buy ? "B" : "S";
                    appOrdData.orderQty = masterOrder.Quantity;
                    appOrdData.orderPType = masterOrder.Ptype.ToString();
                    appOrdData.eType = masterOrder.Etype.ToString();
                    appOrdData.limitPrice = masterOrder.OrigOrderPrice.ToString();
                    appOrdData.stopPrice = masterOrder.OrigOrderTriggerPrice.ToString();
                    appOrdData.orderDate = nowDate;
                    appOrdData.orderTime = firstTime;
                    if (string.IsNullOrEmpty(message))
                    {
                        appOrdData.LastMsg = masterOrder.Log;
                    }
                }
                else
                {
                    appOrdData.orderNo = order.OrderNo;
                    appOrdData.canceledQty = order.CanceledQuantity;
                    appOrdData.sigleFilledPrice = order.FilledAvgPrice.ToString();
                    appOrdData.sigleFilledQty = order.FilledQuantity;
                    appOrdData.orderDate =  order.SendingTime.Year * 10000 + order.SendingTime.Month * 100 + order.SendingTime.Day;
                    // Piece times are HHmm only: 14:05 becomes 1405, unlike sendTime, which keeps
                    // seconds.
                    appOrdData.orderTime = order.SendingTime.Hour * 100 + order.SendingTime.Minute;
                    appOrdData.symbol = order.Symbol.SymbolCode;
                    appOrdData.bs = (order.O_Side1 == OrderSide.Buy) ? "B" : "S";
                    appOrdData.orderQty = order.O_Quantity;
                    appOrdData.orderPType = order.O_PType.ToString();
                    appOrdData.eType = order.O_EType.ToString();
                    appOrdData.limitPrice = order.O_Price.ToString();
                    appOrdData.stopPrice = order.O_TriggerPrice.ToString();
                    if (string.IsNullOrEmpty(message))
                    {
                        appOrdData.LastMsg = order.LastMsg;
                    }
                }

                // Fill fields are read from the Order; the calls in this class pass a deal only
                // together with an Order.
                if (deal != null)
                {
                    appOrdData.filledPrice = order.FilledAvgPrice.ToString();
                    appOrdData.filledQty = order.FilledQuantity;
                    appOrdData.filledDate = order.LastTime.Year * 10000 + order.LastTime.Month * 100 + order.LastTime.Day;
                    appOrdData.filledTime = order.LastTime.Hour * 100 + order.LastTime.Minute;
                }

                // The same AppOrdData is reused with its user, account and broker fields
                // overwritten for each account, and a failure for one account does not stop the
                // rest.
                foreach (var orderAccInfo in masterOrder.AccountInfos)
                {
                    try
                    {
                        BaseBroker.BaseBroker baseBroker = orderAccInfo.Broker;
                        string userID = baseBroker.ConnectID;
                        string accNo = orderAccInfo.Key;
                        appOrdData.UserID = userID;
                        appOrdData.accNo = accNo;
                        appOrdData.brokerID = baseBroker.BrokerID;
                        // LastMsg is cut to its first 80 characters before sending.
                        if (appOrdData.LastMsg.Length > 80)
                        {
                            appOrdData.LastMsg = appOrdData.LastMsg.Substring(0, 80);
                        }
                        InfoLog($"APP推播- AppSender.SendOrdMsg: UserID={appOrdData.UserID}, OrderKey={appOrdData.orderKey}, BrokerID={appOrdData.brokerID}, OrderID={appOrdData.orderID}, AccNo={appOrdData.accNo}, Symbol={appOrdData.symbol}, OrderQty={appOrdData.orderQty}, Price={appOrdData.limitPrice}, TriggerPrice={appOrdData.stopPrice}, FilldQty={appOrdData.filledQty}, FilledPrice={appOrdData.filledPrice}, OrderTime={order?.SendingTime.ToString("yyyyMMddHHmmss")}, LastTime={order?.LastTime.ToString("yyyyMMddHHmmss")}");
                        var result = _appSender.SendOrdMsg(appOrdData);
                        InfoLog($"App推播- AppSender.SendOrdMsg Result: {result}");
                    }
                    catch (Exception e)
                    {
                        WarningLog($"APP推播- AppSender.SendOrdMsg: 傳送失敗-{e.Message}");
                    }
                }
            }
            catch (Exception e)
            {
                WarningLog($"APP推播- AppSender.SendOrdMsg: 傳送失敗-{e.Message}");
            }
        }
        #endregion

        /// <summary>
        /// Builds a new broker order for the unfilled part of oldOrder, with the same account,
        /// symbol, price, types, TIF and IDs, so replies map back to the same MasterOrder.
        /// </summary>
        private Order GenerateResendOrder(Order oldOrder)
        {
            // A sell of 5 with 2 filled passes -3 to CreateOrder, the sign carrying the side;
            // O_Quantity is then set back to the positive 3.
            int quantity = oldOrder.O_Quantity - oldOrder.FilledQuantity;
            if (oldOrder.O_Side1 == OrderSide.Sell)
            {
                quantity = -quantity;
            }
            Order resendOrder = oldOrder.Broker.CreateOrder(oldOrder.AccRec, oldOrder.Symbol, oldOrder.O_Price, quantity,
                                                oldOrder.O_PType, oldOrder.O_EType, oldOrder.O_TIF, "");
            resendOrder.OrderGroupName = oldOrder.OrderGroupName;
            resendOrder.TradeID = oldOrder.TradeID;
            resendOrder.OrderID = oldOrder.OrderID;
            resendOrder.O_TriggerPrice = oldOrder.O_TriggerPrice;
            resendOrder.MultiplePrice = oldOrder.MultiplePrice;
            resendOrder.OrigPrice = oldOrder.OrigPrice;
            resendOrder.Broker = oldOrder.Broker;
            resendOrder.PreDeal = oldOrder.PreDeal;
            resendOrder.O_Quantity = oldOrder.O_Quantity - oldOrder.FilledQuantity;
            resendOrder.OrigQuantity = resendOrder.O_Quantity;
            return resendOrder;
        }

        /// <summary>
        /// Every 500 ms posts a scan to the UI control's thread looking for allowance orders that
        /// have waited too long, and starts switching them to market orders by cancelling their
        /// live pieces.
        /// </summary>
        private void AutoMarketSwitchOrderThread()
        {
            while (true)
            {
                try
                {
                    if (_ui_Control != null)
                    {
                        _ui_Control.BeginInvoke(new Action(() =>
                        {
                            MasterOrder[] masterOrders;
                            lock (_masterOrders.Lock)
                            {
                                // The scan works on a snapshot, so replies may add or remove
                                // orders while it runs.
                                masterOrders = _masterOrders.Values.ToArray();
                            }

                            foreach (var o in masterOrders)
                            {
                                // FirstSendTime is set at the end of Step 3, so orders still
                                // washing or not yet sent are skipped; AutoMarketChanged allows
                                // one switch attempt per send.
                                if (o.OrderGroup.UseAutoMarket && o.FirstSendTime != null && !o.AutoMarketChanged)
                                {
                                    bool isSwitchReady = false;
                                    // Only allowance modes qualify: a market order in
                                    // OrderAllowance mode, or a limit or stop order in
                                    // WashAllowance mode.
                                    if (o.OriginalPtype == OrderPType.Market && o.OrderSetting.MarketOrder == MarketOrderType.OrderAllowance)
                                    {
                                        isSwitchReady = true;
                                    }
                                    else if (o.OriginalPtype == OrderPType.Limit && o.OrderSetting.LimitOrder == LimitOrderType.WashAllowance)
                                    {
                                        isSwitchReady = true;
                                    }
                                    else if (o.OriginalPtype == OrderPType.Stop && o.OrderSetting.StopOrder == StopOrderType.WashAllowance)
                                    {
                                        isSwitchReady = true;
                                    }

                                    if (isSwitchReady)
                                    {
                                        var span = DateTime.Now - (DateTime)o.FirstSendTime;
                                        // With AutoMarketSeconds 5, the switch starts on the first
                                        // scan more than 5000 ms after FirstSendTime, so within
                                        // about half a second after that.
                                        if (span.TotalMilliseconds > (o.OrderGroup.AutoMarketSeconds * 1000))
                                        {
                                            InfoLog($"應立即成交之讓價單轉單作業-開始 OrderID = {o.OrderID}");
                                            // Only pieces still Sending, SendOk or OrderOk are cancelled.
                                            // Pieces already filled or rejected are left as they
                                            // are.
                                            bool hasCancelOK = true;
                                            foreach (var order in o.Orders)
                                            {
                                                // Only pieces that are still sending or working are
                                                // cancelled; pieces already filled or rejected keep
                                                // their state.
                                                if (order.State == OrderState.Sending || order.State == OrderState.SendOk || order.State == OrderState.OrderOk)
                                                {
                                                    if (!order.Broker.CancelOrder(order))
                                                    {
                                                        InfoLog($"應立即成交之讓價單轉單作業-有刪單作業失敗，不進行轉單僅取消 OrderID = {o.OrderID}");
                                                        hasCancelOK = false;
                                                    }
                                                }
                                            }
                                            // The order moves to AutoSwitching only when every
                                            // cancel call was accepted; the reply handlers then
                                            // resend the unfilled remainder as market IOC.
                                            // Otherwise the cancels already sent stand and nothing
                                            // is resent.
                                            if (hasCancelOK)
                                            {
                                                o.State = MasterOrderState.AutoSwitching;
                                            }
                                            // Set in both outcomes, so a failed switch is not
                                            // retried for this send.
                                            o.AutoMarketChanged = true;
                                        }
                                    }
                                }
                            }
                        }));
                    }
                }
                catch(Exception ex)
                {
                    WarningLog($"應立即成交之讓價單轉單作業-轉單過程發生問題:Msg={ex.Message},StackTrace{ex.StackTrace}");
                }
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// The order group name may be rewritten by the lookup; the result comes from the
        /// _settingList field.
        /// </summary>
        private void TryGetOrderSettingFormSettingList(SettingList.SettingList settingList, string masterSymbol, ref string orderGroupName, out OrderSetting orderSetting, out SettingList.Setting setting)
        {
            InfoLog($"下單檢核-取得委託模組: {orderGroupName}:{masterSymbol}");
            orderSetting = _settingList.GetOrderSetting(ref orderGroupName, masterSymbol, out setting);
        }

        /// <summary>
        /// Builds a concrete symbol from a symbol mode: weekly option prefixes are rewritten first,
        /// then each SwitchMonth or StrikePrice placeholder is filled in. Any other mode, or a
        /// lookup that fails, returns false.
        /// </summary>
        private bool TryTransSymbolName(BaseSetting setting, SymbolMod symbolMod, double price, out string symbolName)
        {
            symbolName = "";
            var m_symbol = symbolMod.Original;
            if (m_symbol.StartsWith("TXOW."))
            {
                DateTime nowTime = DateTime.Now;
                int time = (nowTime.Hour * 100) + nowTime.Minute;
                // The time is compared as HHmm: at 14:39 (1439) the expiring week is used, and
                // from 14:40 (1440) on the current week.
                if (time < 1440) //紀錄:白天
                {
                    m_symbol = TransToExpiringWeekOptionSymbol(m_symbol);
                }
                else
                {
                    m_symbol = TransToNowWeekOptionSymbol(m_symbol);
                }
            }
            if (m_symbol.StartsWith("TXON."))
            {
                m_symbol = TransToNowWeekOptionSymbol(m_symbol);
            }

            foreach (var kvp in symbolMod.Modes)
            {
                switch (kvp.Key)
                {
                    case SymbolSettingType.SwitchMonth:
                        {
                            string yyyymm;
                            if (!setting.TryGetSwitchMonthModeYM(kvp.Value, out yyyymm))
                            {
                                WarningLog($"商品名稱轉換-無法轉換商品月份: 商品模組={symbolMod.Original}");
                                return false;
                            }
                            // The placeholder is the mode value wrapped in the switch-month marker
                            // on both sides, replaced by the yyyymm the setting returns.
                            string rep = $"{SymbolMod.CHARACTER_SWITCH_MONTH}{kvp.Value}{SymbolMod.CHARACTER_SWITCH_MONTH}";
                            m_symbol = m_symbol.Replace(rep, yyyymm);
                            symbolName = m_symbol;
                        }
                        break;
                    case SymbolSettingType.StrikePrice:
                        {
                            int mod = 0;
                            string key = kvp.Value;
                            char[] aKey = { '+', '-' };
                            // A strike key may carry one offset: "A+2" looks up model "A" with
                            // offset 2 and "A-1" with offset -1. A key without a sign keeps offset
                            // 0, and an offset that does not parse becomes 0.
                            string[] keys = key.Split(aKey);
                            if (keys.Count() == 2)
                            {
                                int.TryParse(keys[1], out mod);
                                if (key.Contains("-"))
                                {
                                    mod = -mod;
                                }
                                key = keys[0];
                            }
                            StrikePriceMode list;
                            // Find may move price to the chosen strike, which is then formatted
                            // into the symbol.
                            if (!setting.StrikePriceModelGroup.TryGetValue(key, out list) || !list.Find(ref price, mod))
                            {
                                WarningLog($"商品名稱轉換-無法轉換履約價模組: 商品模組={symbolMod.Original}");
                                return false;
                            }
                            string rep = $"{SymbolMod.CHARACTER_STRIKE_PRICE}{kvp.Value}{SymbolMod.CHARACTER_STRIKE_PRICE}";
                            m_symbol = m_symbol.Replace(rep, list.ToTwNormal(price));
                            symbolName = m_symbol;
                        }
                        break;
                    default:
                        WarningLog($"商品名稱轉換-組合商品或未知的商品模組: {kvp.Key}:{kvp.Value}");
                        return false;
                }
            }
            symbolName = m_symbol;
            return true;
        }

        /// <summary>
        /// Counts the weeks of the current month up to today, moving to the next week only on the
        /// day after a Wednesday, so a Wednesday still counts as its own week. Week 3 gives "TXO."
        /// and any other week "TX{n}.", followed by the symbol without its first five characters.
        /// </summary>
        private string TransToExpiringWeekOptionSymbol(string symbol)
        {
            DateTime nowTime = DateTime.Now;
            DateTime firstDayOfMonth = new DateTime(nowTime.Year, nowTime.Month, 1, 0, 0, 0);
            DateTime lastDayOfMonth = firstDayOfMonth.AddMonths(1).AddDays(-1);
            int weekNum = 1;
            bool isWeekAdd = false;
            // For a month starting on Monday, day 3 (a Wednesday) stays week 1, giving "TX1.", day
            // 4 becomes week 2, and day 17 stays week 3, giving "TXO.".
            while(true)
            {
                if(isWeekAdd)
                {
                    weekNum++;
                    isWeekAdd = false;
                    if(weekNum >= 5)
                    {
                        // From week 5 on, the count wraps to week 1 when fewer than 6 days of the
                        // month remain.
                        if((lastDayOfMonth - firstDayOfMonth).TotalDays < 6)
                        {
                            weekNum = 1;
                        }
                    }
                }
                if(firstDayOfMonth.DayOfWeek == DayOfWeek.Wednesday)
                {
                    isWeekAdd = true;
                }

                if(firstDayOfMonth.Day == nowTime.Day)
                {
                    break;
                }

                firstDayOfMonth = firstDayOfMonth.AddDays(1);
            }

            if(weekNum == 3)
            {
                symbol = $"TXO.{symbol.Substring(5)}";
            }    
            else
            {
                symbol = $"TX{weekNum}.{symbol.Substring(5)}";
            }
            return symbol;            
        }

        /// <summary>
        /// Like TransToExpiringWeekOptionSymbol, but the week number rises on the Wednesday itself:
        /// for a month starting on Monday, day 3 is already week 2, giving "TX2.", and day 10 gives
        /// "TXO.".
        /// </summary>
        private string TransToNowWeekOptionSymbol(string symbol)
        {
            DateTime nowTime = DateTime.Now;
            DateTime firstDayOfMonth = new DateTime(nowTime.Year, nowTime.Month, 1, 0, 0, 0);
            DateTime lastDayOfMonth = firstDayOfMonth.AddMonths(1).AddDays(-1);
            int weekNum = 1;
            while (true)
            {
                if (firstDayOfMonth.DayOfWeek == DayOfWeek.Wednesday)
                {
                    weekNum++;
                    if (weekNum >= 5)
                    {
                        // From week 5 on, the count wraps to week 1 when fewer than 7 days of the
                        // month remain.
                        if ((lastDayOfMonth - firstDayOfMonth).TotalDays < 7)
                        {
                            weekNum = 1;
                        }
                    }
                }

                if (firstDayOfMonth.Day == nowTime.Day)
                {
                    break;
                }

                firstDayOfMonth = firstDayOfMonth.AddDays(1);
            }

            if (weekNum == 3)
            {
                symbol = $"TXO.{symbol.Substring(5)}";
            }
            else
            {
                symbol = $"TX{weekNum}.{symbol.Substring(5)}";
            }
            return symbol;
        }

        /// <summary>
        /// A single symbol rejects only a stop-limit order whose mode is neither OrderStopLimit nor
        /// WashAllowance; all other types pass.
        /// </summary>
        private bool CheckNonGroupSymbolOrder(OrderPType ptype, OrderSetting oSetting)
        {
            if (ptype == OrderPType.StopLimit)
            {
                if(oSetting.StopLimitOrder != StopLimitOrderType.OrderStopLimit && oSetting.StopLimitOrder != StopLimitOrderType.WashAllowance)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A group symbol accepts only a market order with OrderMarket, a limit order with
        /// WashMarket or a stop order with WashMarket; anything else, including stop-limit, is
        /// rejected.
        /// </summary>
        private bool CheckGroupSymbolOrder(OrderPType ptype, OrderSetting oSetting)
        {
            if (ptype == OrderPType.Market)
            {
                if (oSetting.MarketOrder == MarketOrderType.OrderMarket)
                    return true;
            }
            else if (ptype == OrderPType.Limit)
            {
                if (oSetting.LimitOrder == LimitOrderType.WashMarket)
                    return true;
            }
            else if (ptype == OrderPType.Stop)
            {
                if (oSetting.StopOrder == StopOrderType.WashMarket)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Maps a generic entry/exit and side onto a stock order type for the given stock mode. The
        /// outputs start as the inputs, so a combination no branch matches is returned unchanged
        /// with true.
        /// </summary>
        private bool TrySetStockOrder(StockInOutMode type, OrderEType etype, BuySell action, out OrderEType o_etype, out BuySell o_action)
        {
            o_etype = etype;
            o_action = action;
            // Under 現股波段 only Buy Entry and Sell Exit are accepted, both as StockGn; any other
            // combination returns false.
            if (type == StockInOutMode.現股波段)
            {
                if (action == BuySell.Buy && etype == OrderEType.Entry)
                {
                    o_etype = OrderEType.StockGn;
                    o_action = BuySell.Buy;
                }
                else if (action == BuySell.Sell && etype == OrderEType.Exit)
                {
                    o_etype = OrderEType.StockGn;
                    o_action = BuySell.Sell;
                }
                else
                {
                    return false;
                }
            }
            else if (type == StockInOutMode.資券當沖)
            {
                if (action == BuySell.Buy && etype == OrderEType.Entry) //自買自賣
                {
                    o_etype = OrderEType.StockCr;
                    o_action = BuySell.Buy;
                }
                if (action == BuySell.Sell && etype == OrderEType.Exit) //同沖
                {
                    o_etype = OrderEType.StockCr;
                    o_action = BuySell.Sell;
                }
                if (action == BuySell.Sell && etype == OrderEType.Entry)//沖買
                {
                    o_etype = OrderEType.StockDb;
                    o_action = BuySell.Sell;
                }
                if (action == BuySell.Buy && etype == OrderEType.Exit) //現沖
                {
                    o_etype = OrderEType.StockDb;
                    o_action = BuySell.Buy;
                }
            }
            else if(type == StockInOutMode.現股當沖)
            {
                if(action == BuySell.Buy) 
                {
                    o_etype = OrderEType.StockGn;//現股買進
                    o_action = BuySell.Buy;
                }
                if (action == BuySell.Sell) // 資賣
                {
                    o_etype = OrderEType.StockDayTrade;
                    o_action = BuySell.Sell;
                }
            }
            else
            {
                if (action == BuySell.Buy)
                {
                    o_etype = OrderEType.StockCr;//資買(自買自賣)
                    o_action = BuySell.Buy;
                }
                if (action == BuySell.Sell) //同沖
                {
                    o_etype = OrderEType.StockDb;
                    o_action = BuySell.Sell;
                }
            }
            return true;
        }

        /// <summary>
        /// Requires every account to hold every leg's market; the first missing right, or a leg
        /// with no known market, fails with a message in errMsg.
        /// </summary>
        private bool CheckMarketPermission(OrderAccountInfo[] accs, OrderSymbolInfo[] orderSymbolInfos, out string errMsg)
        {
            errMsg = string.Empty;
            foreach (var acc in accs)
            {
                foreach (var info in orderSymbolInfos)
                {
                    switch (info.Market)
                    {
                        case MarketType.TwFut:
                            if (!acc.AccRec.AccMarket.IsContain(AccMarket.TwFut))
                            {
                                errMsg = "下單檢核-此帳號不具有內期權限";
                                return false;
                            }
                            break;
                        case MarketType.FrFut:
                            if (!acc.AccRec.AccMarket.IsContain(AccMarket.FrFut))
                            {
                                errMsg = "下單檢核-此帳號不具有外期權限";
                                return false;
                            }
                            break;
                        case MarketType.TwStk:
                            if (!acc.AccRec.AccMarket.IsContain(AccMarket.TwStk))
                            {
                                errMsg = "下單檢核-此帳號不具有國內證券權限";
                                return false;
                            }
                            break;
                        case MarketType.FrStk:
                            if (!acc.AccRec.AccMarket.IsContain(AccMarket.FrStk))
                            {
                                errMsg = "下單檢核-此帳號不具有國外證券權限";
                                return false;
                            }
                            break;
                        default:
                            errMsg = "下單檢核-下單商品無市場別";
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Unregisters the order only once its Finished flag is set, so later replies for it are
        /// ignored as unknown.
        /// </summary>
        private void CheckMasterOrdersRemove(int orderID)
        {
            if(_masterOrders.ContainsKey(orderID) && _masterOrders[orderID] != null && _masterOrders[orderID].Finished)
            {
                _masterOrders.Remove(orderID);
            }
        }
    }
}
