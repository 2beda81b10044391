/*
 * Wraps one broker instance built from connection information and re-raises its events with the
 * wrapper attached. The constructor creates the broker through BrokerManager, subscribes to its
 * connection, order, deal, account-list and query events, and calls Init. It then starts a
 * background thread that wakes at each minute boundary to run scheduled time jobs.
 * Connection-state changes update State, reach every registered setting and can schedule a
 * one-shot timer reconnect. When the broker reports connected, inventory is queried if any setting
 * uses automatic updates. The connect parameters behind ConnectHost and the related properties are
 * replaced only by Connect.
 */
using Core.BaseBroker;
using Core.Setting.BrokerConnect;
using Logger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Timers;
using static Core.Setting.BrokerConnect.BrokerConnectTimeJobs;
using Core.Setting.Inventory;
namespace Core.PELRATOR
{
    public class BrokerWrapper : IDisposable
    {
        MCLogger _logger = null;
        public delegate void evConnectState(StateFlag flag, string message, BrokerWrapper broker);
        public event evConnectState OnConnectState;

        public delegate void evAccList(AccRecs accs, string errmsg, BrokerWrapper broker);
        public event evAccList OnAccList;

        /// <summary>
        /// thisCancelQty is passed through from the broker's reply unchanged, and stays null when
        /// the broker omits it.
        /// </summary>
        public delegate void evOrderReply(OrderReplyFlag flag, Order order, string message, BrokerWrapper broker, int? thisCancelQty = null);
        public event evOrderReply OnOrderReply;

        public delegate void evDealReply(DealReplyFlag flag, Order order, DealReplyData deal, string message, BrokerWrapper broker);
        public event evDealReply OnDealReply;
        public delegate void evQueryInventoryReply(RpInventory[] deals, BrokerWrapper broker);
        public event evQueryInventoryReply OnQueryInventoryReply;
        public delegate void evQueryOrderReply(Order[] orders, BrokerWrapper broker);
        public event evQueryOrderReply OnQueryOrderReply;

        BrokerConnectInformation _connInfo = null;
        public BrokerConnectInformation ConnectInformation { get { return _connInfo; } internal set { _connInfo = value; } }

        /// <summary>
        /// Until Connect runs, these read a freshly constructed BrokerConnectParam. After that,
        /// they read the clone taken at the most recent Connect.
        /// </summary>
        public string ConnectHost { get { return _brokerConnectParam.ConnectHost; } }
        public string ConnectID { get { return _brokerConnectParam.ConnectID; } }
        public string ConnectPwd { get { return _brokerConnectParam.ConnectPwd; } }
        public string ConnectParam1 { get { return _brokerConnectParam.ConnectParam_1; } }
        public string ConnectParam2 { get { return _brokerConnectParam.ConnectParam_2; } }
        /// <summary>
        /// Computed on every read: ConnectPwd is encoded with the system default encoding, hashed
        /// with MD5, and the 16-byte digest is returned as a 24-character Base64 string.
        /// </summary>
        public string SecurePwdForApp
        {
            get
            {
                MD5 md5 = MD5.Create();
                byte[] bytes = Encoding.Default.GetBytes(this.ConnectPwd);
                // MD5 加密文字
                byte[] classhash = md5.ComputeHash(bytes);
                return Convert.ToBase64String(classhash);
            }
        }

        public VerifyStateFlag VerifyState { get; set; }

        public bool DoTest { get; set; }

        public int OrderCount { get { return Broker.OrderCount; } }

        /// <summary>
        /// The setter also pushes the logger to the broker when one exists. The constructor sets
        /// Logger before Broker is created, so it assigns Broker.Logger separately afterwards.
        /// </summary>
        internal MCLogger Logger
        {
            get { return _logger; }
            set
            {
                if (Broker != null)
                {
                    Broker.Logger = value;
                }
                _logger = value;
            }
        }

        void brokerClient_onConnectState(StateFlag flag, string message)
        {
            SetBrokerConnectState(flag, message);
        }

        /// <summary>
        /// Acclist is stored before OnAccList is raised, so handlers can read it. Settings rebuild
        /// their account lists only when errmsg is exactly the empty string and the list has
        /// entries.
        /// </summary>
        void brokerClient_onAccList(AccRecs accs, string errmsg)
        {
            Acclist = accs;
            OnAccList?.Invoke(accs, errmsg, this);
            if (errmsg == "" && Acclist.Count != 0)
            {
                foreach (var setting in Settings)
                {
                    setting.MakeAccountList(Broker);
                }
            }
        }

        /// <summary>
        /// LastMsg is overwritten before forwarding, so OnOrderReply handlers see the broker's
        /// latest message on the order.
        /// </summary>
        void brokerClient_onOrderReply(OrderReplyFlag flag, Order order, string message, int? thisCancelQty = null)
        {
            Logger.Info($"委託回報(BrokerWrapper)[{BrokerKey}]:  Flag={flag}, Msg={message}, TraderID={order.TradeID}, OrderID={order.OrderID}, RegID={order.RegID}, OrderNO={order.OrderNo}");
            order.LastMsg = message;
            OnOrderReply?.Invoke(flag, order, message, this, thisCancelQty);
        }

        void brokerClient_onDealReply(DealReplyFlag flag, Order order, DealReplyData deal, string message)
        {
            Logger.Info($"成交回報(BrokerWrapper)[{BrokerKey}]: Flag={flag}, Msg={message}, TraderID={order.TradeID}, OrderID={order.OrderID}, RegID={order.RegID}, OrderNO={order.OrderNo}, 成交價={deal.ThisAvgPrice}, 單次成交量={deal.ThisQty}, 單次成交金額={deal.ThisAmount}, 總成交量(拆單後)={order.FilledQuantity}/{order.O_Quantity}, 總成交金額(拆單後)={order.FilledAmount}");
            order.LastMsg = message;
            OnDealReply?.Invoke(flag, order, deal, message, this);
        }

        /// <summary>
        /// Handlers run while _inventoryLock is held, so inventory replies for this wrapper are
        /// handled one at a time.
        /// </summary>
        void brokerClient_onQueryInventoryReply(RpInventory[] deals)
        {
            lock (_inventoryLock)
            {
                OnQueryInventoryReply?.Invoke(deals, this);
            }
        }

        void brokerClient_onQueryOrderReply(Order[] orders)
        {
            OnQueryOrderReply?.Invoke(orders, this);
        }

        /// <summary>
        /// Own state is set first, which may schedule a reconnect and skip OnConnectState. Every
        /// setting is still told about the new state afterwards.
        /// </summary>
        void SetBrokerConnectState(StateFlag flag, string message)
        {
            SetConnectState(flag, message);
            foreach (var setting in Settings)
            {
                setting.SetBrokerConnectState(BrokerKey, flag, message);
            }
        }

        /// <summary>
        /// Keys are wall-clock times written as hour*100+minute, so 14:30 is 1430. RunTimeJobs
        /// compares them against the current time.
        /// </summary>
        public Dictionary<int, Job> TimeJobs { get; private set; } = new Dictionary<int, Job>();

        Thread _timeJobsThread;

        /// <summary>
        /// Set by Disconnect and cleared by Connect unless the caller passes false. While it is
        /// set, SetConnectState schedules no automatic reconnect.
        /// </summary>
        bool _manualDisconnect = false;

        /// <summary>
        /// Time jobs are merged before the job thread starts. Broker handlers are attached before
        /// Init, so events raised during Init are already routed.
        /// </summary>
        public BrokerWrapper(BrokerConnectInformation info, MCLogger logger)
        {
            _connInfo = info;
            MergeTimeJobs(info.TimeJobs);
            Logger = logger;
            var broker = info.Broker;
            var title = info.BrokerName;
            BrokerName = broker;
            Broker = BrokerManager.Manager.CreateBrokerInstance(broker);
            Broker.Logger = logger;
            Broker.OnConnectionState += brokerClient_onConnectState;
            Broker.OnOrderReply += brokerClient_onOrderReply;
            Broker.OnDealReply += brokerClient_onDealReply;
            Broker.OnCanTradeAccList += brokerClient_onAccList;
            Broker.OnQueryInventoryReply += brokerClient_onQueryInventoryReply;
            Broker.OnQueryOrderReply += brokerClient_onQueryOrderReply;

            Broker.Init(title);

            _timeJobsThread = new Thread(new ThreadStart(Thread_DoTimeJobs));
            _timeJobsThread.IsBackground = true;
            _timeJobsThread.Start();
        }

        /// <summary>
        /// At 12:00:45 the wait is 15 s, so the loop wakes near 12:01:00. At second 0 it waits the
        /// full 60 s. Jobs run only while State is ConnectOK.
        /// </summary>
        void Thread_DoTimeJobs()
        {
            while (true)
            {
                int sleep = 60 - DateTime.Now.Second;
                if (sleep == 0)
                {
                    sleep = 60;
                }
                sleep *= 1000;
                Thread.Sleep(sleep);

                if (this.State == StateFlag.ConnectOK)
                {
                    RunTimeJobs();
                }
            }
        }

        /// <summary>
        /// State becomes Connecting before the parameters are cloned. Timer and time-job reconnects
        /// pass false so an earlier manual disconnect stays in force.
        /// </summary>
        public bool Connect(bool resetManualDsconnect = true)
        {
            if (resetManualDsconnect)
            {
                _manualDisconnect = false;
            }
            SetConnectState(StateFlag.Connecting);
            _brokerConnectParam = _connInfo.CloneConnectParam();
            return Broker.Connect(_brokerConnectParam);
        }

        public void Disconnect()
        {
            _manualDisconnect = true;
            // Clearing the jobs keeps a scheduled Reconnect job from reconnecting after a
            // manual disconnect. Jobs come back only through MergeTimeJobs.
            TimeJobs.Clear();
            Broker.Disconnect();
        }

        /// <summary>
        /// Unlike Disconnect, this leaves _manualDisconnect and TimeJobs untouched, so the
        /// reconnect path in SetConnectState can still run.
        /// </summary>
        internal void DisconnectOnMistake()
        {
            Broker.Disconnect();
        }


        public StateFlag State { get; private set; } = StateFlag.NIL;
        HashSet<SettingList.Setting> _settings = new HashSet<SettingList.Setting>();
        public HashSet<SettingList.Setting> Settings { get { return _settings; } }

        /// <summary>
        /// Returns false when the same setting is already registered, because the set ignores
        /// duplicates.
        /// </summary>
        public bool IncludeSetting(SettingList.Setting setting)
        {
            return _settings.Add(setting);
        }

        private void SetConnectState(StateFlag flag, string message = null)
        {
            _logger.Info($"[{BrokerKey}]: {flag}, {message}");
            // Before any other state has been set, Disconnect and ConnectFail are only logged.
            // State, events and reconnect stay untouched.
            if (State == StateFlag.NIL && (flag == StateFlag.Disconnect || flag == StateFlag.ConnectFail))
            {
                _logger.Info($"[{BrokerKey}]:已經處於斷線狀態，不進行{flag}狀態更新");
                return;
            }
            State = flag;

            message = message ?? flag.ToString();
            switch (flag)
            {
                case StateFlag.Disconnect:
                case StateFlag.ConnectFail:
                case StateFlag.NIL:
                    // Reconnect options come only from the first setting in the set's enumeration
                    // order. With no settings, no reconnect happens.
                    SettingList.Setting stg = Settings.FirstOrDefault();
                    bool doReconnect = (!_manualDisconnect && stg != null && stg.Base.ReconnectEnable && stg.Base.ReconnectWaitSeconds > 0);
                    _logger.Info($"[{BrokerKey}]: 斷線重連程序判斷: 執行斷線重連={doReconnect} <= 強制斷線={_manualDisconnect}, 啟用斷線重連={stg?.Base.ReconnectEnable}, 斷線重連秒數={stg?.Base.ReconnectWaitSeconds}");
                    if (doReconnect)
                    {
                        // When the broker reconnects by itself, the method returns here, so
                        // OnConnectState is not raised for this change.
                        if (Broker.HasReconnect)
                        {
                            _logger.Info($"[{BrokerKey}]: 券商自動重連");
                            return;
                        }
                        // A pending reconnect makes later disconnect notices return here, so only
                        // one timer is outstanding and OnConnectState is not raised for them.
                        lock (_reconnLock)
                        {
                            if (_isReconnect) { return; }
                        }
                        _logger.Info($"[{BrokerKey}]: 斷線重新連線");
                        _isReconnect = true;
                        // A one-shot timer, for example ReconnectWaitSeconds = 5 gives Interval =
                        // 5000 ms and a single Elapsed.
                        System.Timers.Timer t = new System.Timers.Timer()
                        {
                            AutoReset = false,
                            Interval = stg.Base.ReconnectWaitSeconds * 1000,
                        };
                        // The pending flag is cleared under _reconnLock, and the callback exits if
                        // someone already cleared it. The connect is serialized on _reconnLock2
                        // and skipped if the broker is already connected.
                        t.Elapsed += (s, e) =>
                        {
                            lock (_reconnLock)
                            {
                                if (!_isReconnect) { return; }
                                _isReconnect = false;
                            }
                            lock (_reconnLock2)
                            {
                                if (!Broker.IsConnected)
                                {
                                    Connect(false);
                                }
                            }
                        };
                        t.Start();
                        return;
                    }
                    break;
            }
            // Reached for ConnectOK, Connecting and for disconnect states that did not schedule a
            // reconnect.
            OnConnectState?.Invoke(flag, message, this);
            // The check uses the broker's IsConnected, not the flag just set. QueryInventory still
            // does nothing unless State is ConnectOK and accounts are known.
            if (Broker.IsConnected)
            {
                _logger.Info($"[{BrokerKey}]: 連線成功");
                bool queryInventory = false;
                foreach (var item in Settings)
                {
                    var etmd = item.Module;
                    var upd = item.Base.InventoryCommonSetting.UpdateMode;
                    _logger.Info($"[{BrokerKey}]: ({etmd})庫存更新方式-{upd}");
                    // A single setting with Auto update mode is enough to trigger the query.
                    queryInventory = queryInventory || upd == InventoryUpdate.Auto;
                }
                if (queryInventory)
                {
                    _logger.Info($"[{BrokerKey}]: 查詢庫存");
                    QueryInventory();
                }
            }
        }
        private bool _isReconnect = false;

        private object _reconnLock = new object();
        private object _reconnLock2 = new object();

        /// <summary>
        /// Order construction is left entirely to the broker. The wrapper adds no checks on price,
        /// quantity or account.
        /// </summary>
        public Order CreateOrder(AccRec acc, Symbol symb, double pri, int qty, OrderPType ptype, OrderEType etype, TimeInForce tif, string log = "")
        {
            return Broker.CreateOrder(acc, symb, pri, qty, ptype, etype, tif, log);
        }

        public void SendOrder(Order order)
        {
            Broker.SendOrder(order);
        }

        public void CancelOrder(Order order)
        {
            _logger.Info($"Cancel Order[{order.TradeID}-{order.OrderID}]");
            Broker.CancelOrder(order);
        }

        public void CancelAllOrder()
        {
            Broker.CancelAllOrder();
        }

        public AccRecs Acclist { get; private set; } = null;

        public BaseBroker.BaseBroker Broker { get; private set; } = null;

        public string BrokerKey => ConnectInformation.BrokerKey;

        IBrokerConnectParam _brokerConnectParam = new BrokerConnectParam();

        public string BrokerName { get; private set; } = "";

        private object _inventoryLock = new object();
        public void QueryInventory()
        {
            // Does nothing until the state is ConnectOK and an account list has arrived. Each
            // account is queried separately.
            if (this.State == StateFlag.ConnectOK && Acclist != null)
            {
                foreach (var acc in Acclist)
                {
                    Broker.QueryInventory(acc);
                }
            }
        }

        public void QueryOrder(AccRec acc)
        {
            Broker.QueryOrder(acc);
        }

        /// <summary>
        /// Incoming jobs replace any job already at the same time key. Keys not present in jobs are
        /// kept.
        /// </summary>
        public void MergeTimeJobs(IDictionary<int, Job> jobs)
        {
            foreach (var job in jobs)
            {
                if (TimeJobs.ContainsKey(job.Key))
                {
                    TimeJobs[job.Key] = job.Value;
                }
                else
                {
                    TimeJobs.Add(job.Key, job.Value);
                }
            }
        }

        /// <summary>
        /// Only jobs whose key equals the current HHMM run; key 930 runs at 09:30. Jobs whose value
        /// is out of range are collected and removed after the loop, because the dictionary cannot
        /// change while it is enumerated.
        /// </summary>
        void RunTimeJobs()
        {
            List<int> delJobs = new List<int>();
            int ttlFlag = Enum.GetNames(typeof(Job)).Count();
            var jobs = TimeJobs;
            foreach (var job in jobs)
            {
                #region 是否為不合法TimeJob
                // A job value counts as invalid when its integer is at least the number of names
                // in Job.
                if ((int)job.Value >= ttlFlag)
                {
                    delJobs.Add(job.Key);
                    continue;
                }
                #endregion 是否為不合法TimeJob
                #region 是否為有效時間的Job
                var now = DateTime.Now;
                var nowint = now.Hour * 100 + now.Minute;
                if (job.Key != nowint)
                {
                    continue;
                }
                var jobFlag = job.Value;
                #endregion 是否為有效時間的Job

                switch (jobFlag)
                {
                    case Job.Reconnect:
                        // _isReconnect is held true during the cycle, so the disconnect notice
                        // returns early instead of starting a timer. After a 3 s pause, Connect
                        // runs without clearing a manual disconnect.
                        _isReconnect = true;
                        _logger.Info($"Time Job {job.Value}[{BrokerKey}]: 中斷連線...");
                        Broker.Disconnect();
                        System.Threading.Thread.Sleep(3000);
                        _logger.Info($"Time Job {job.Value}[{BrokerKey}]: 重新連線...");
                        Connect(resetManualDsconnect: false);
                        _isReconnect = false;
                        break;
                    default:
                        break;
                }
            }
            foreach (var key in delJobs)
            {
                jobs.Remove(key);
            }
        }

        #region IDisposable Support
        private bool disposedValue = false; // 偵測多餘的呼叫

        /// <summary>
        /// The disposing argument is not checked, so Dispose() and the finalizer take the same
        /// path. It detaches every broker handler and drops the Broker reference; members that use
        /// Broker are not usable afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                #region 註銷券商事件
                if (this.Broker != null)
                {
                    this.Broker.OnConnectionState -= brokerClient_onConnectState;
                    this.Broker.OnOrderReply -= brokerClient_onOrderReply;
                    this.Broker.OnDealReply -= brokerClient_onDealReply;
                    this.Broker.OnCanTradeAccList -= brokerClient_onAccList;
                    this.Broker.OnQueryInventoryReply -= brokerClient_onQueryInventoryReply;
                    this.Broker.OnQueryOrderReply -= brokerClient_onQueryOrderReply;
                    this.Broker = null;
                }
                #endregion 註銷券商事件
                disposedValue = true;
            }
        }

         /// <summary>
         /// Runs the same detach logic if Dispose was never called. The disposedValue flag keeps it
         /// from running twice.
         /// </summary>
         ~BrokerWrapper() {
           // 請勿變更這個程式碼。請將清除程式碼放入上方的 Dispose(bool disposing) 中。
           Dispose(false);
         }

        // 加入這個程式碼的目的在正確實作可处置的模式。
        public void Dispose()
        {
            // 請勿變更這個程式碼。請將清除程式碼放入上方的 Dispose(bool disposing) 中。
            Dispose(true);
        }
        #endregion
    }
}
