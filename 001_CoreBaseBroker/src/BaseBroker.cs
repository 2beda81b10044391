/*
 * Base class for broker connections that runs order work on one background thread. Public calls
 * such as SendOrder, CancelOrder and QueryOrder only wrap the request in a TWorkOrder and enqueue
 * it on one of two queues. The worker thread started in the constructor takes up to one item from
 * each queue per pass and dispatches it to the abstract do* methods that subclasses implement.
 * Replies come back from the order pool through the Process* handlers and go out through the
 * public delegate fields. Connection state sets IsConnected, which also gates CanSendOrder.
 */
using Core.BusinessLogic.Collections;
using ExtLib.TypeExt;
using IniTool;
using Logger;
using System;
using System.ComponentModel;
using System.Threading;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Core.BaseBroker
{

    public abstract class BaseBroker : IDisposable
    {
        private int regid = 0;
        public delegate void eventConnectionState(StateFlag flag, string message);
        /// <summary>
        /// Invoked by doConnectionState after IsConnected has been updated.
        /// </summary>
        public eventConnectionState OnConnectionState;
        public delegate void eventCanTradeAccList(AccRecs accs, string errmsg);
        public eventCanTradeAccList OnCanTradeAccList;

        /// <summary>
        /// Per-instance prefix for generated RegIDs: the first eight bytes of a fresh Guid read as
        /// a signed Int64, modulo 32767. It therefore lies between -32766 and 32766 and may carry a
        /// minus sign.
        /// </summary>
        private string orderKey = (BitConverter.ToInt64(Guid.NewGuid().ToByteArray(), 0) % 32767).ToString();
        /// <summary>
        /// Its reply and log events are wired to this broker in the constructor; Disconnect clears
        /// it.
        /// </summary>
        protected OrderPool _orderPool = new OrderPool(1000);
        protected int inventoryCount_=0;
        private string _brokerDesc;
        private bool _isConnected;
        private int _timeout;
        private Timer _timeoutTimer;

        protected bool _doWorkThread = true;
        /// <summary>
        /// conQueue holds direct send, cancel and cancel-all work; wpQueue holds the Washingprice
        /// variants and both query kinds. The worker drains them alternately, one item from each
        /// per pass.
        /// </summary>
        private CycleQueue conQueue = new CycleQueue(100);
        private CycleQueue wpQueue = new CycleQueue(100);
        public delegate void eventOrderReply(OrderReplyFlag flag, Order order, string message, int? cancelQty = 0);
        public eventOrderReply OnOrderReply;
        public delegate void eventDealReply(DealReplyFlag flag, Order order, DealReplyData deal, string message);
        public eventDealReply OnDealReply;
        public delegate void eventQueryInventoryReply(RpInventory[] deals);
        public eventQueryInventoryReply OnQueryInventoryReply;
        public delegate void eventQueryOrderReply(Order[] orders);
        public eventQueryOrderReply OnQueryOrderReply;
        public delegate void eventLog(LogFlag flag, DateTime time, string objName, string message);
        public eventLog OnLog;

        /// <summary>
        /// Connection window bounds in HHMM form, set by SetConnectJob; -1 means no window, and
        /// then Connect connects at once.
        /// </summary>
        private int _jobBgn=-1;
        private int _jobEnd=-1;
        private Timer _jobTimer = new Timer();

        /// <summary>
        /// Starts as a boxed default struct whose values are all null, so the Connect* properties
        /// return null until Connect receives parameters.
        /// </summary>
        private IBrokerConnectParam _connParam = default(BrokerConnectParam);
        /// <summary>
        /// The worker thread starts before any subclass constructor body runs. It is a background
        /// thread, so it does not keep the process alive.
        /// </summary>
        public BaseBroker()
        {
            workThread = new Thread(new ThreadStart(onThread));
            workThread.IsBackground = true;
            workThread.Start();
            _orderPool.OnProcessSendReply += ProcessSendReply;
            _orderPool.OnProcessOrderReply += ProcessOrderReply;
            _orderPool.OnProcessDealReply += ProcessDealReply;
            _orderPool.OnProcessCancelReply += ProcessCancelReply;
            _orderPool.OnLog += InfoLog;
        }

        /// <summary>
        /// Queues an order query for the order's account.
        /// </summary>
        private void OrderList_OnSendingOrderTimeout(Order order)
        {
            QueryOrder(order.AccRec);
        }

        public abstract string BrokerID { get; }
        /// <summary>
        /// Computed once and cached: the class's DescriptionAttribute text if present, otherwise
        /// the runtime type name.
        /// </summary>
        public virtual string BrokerDesc
        {
            get {
                if (string.IsNullOrEmpty(_brokerDesc))
                {
                    var type = this.GetType();
                    var cattr = type.GetAttribute<DescriptionAttribute>(false);
                    _brokerDesc = cattr != null ? cattr.Description : type.Name;
                }
                return _brokerDesc;
            }
        }

        public bool IsConnected
        {
            get { return _isConnected; }
            // Also sets CanSendOrder to the same value, so a reconnect reopens sending after
            // SetBrokerClosing.
            set {
                _isConnected = value;
                CanSendOrder = _isConnected;
            }
        }

        public bool CanSendOrder { get; protected set; }

        public Logger.MCLogger Logger { get; set; }
        public abstract string ArkOrdID { get; }
        public virtual bool HasReconnect { get; } = false; //不支援reconnect方式需為false

        protected virtual bool HasSymbolConverter { get; } = true;
        protected virtual ASymbolConverter SymbolConverter { get; set; }
        protected virtual string SymbolConverterXMLPath
        {
            get { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, String.Format("{0}_ConvertSheet.xml", BrokerID)); }
        }

        public virtual void Init(string title)
        {
            InitSymbolConverter();
        }

        /// <summary>
        /// Reads "{BrokerID}_ConvertSheet.xml" from the application base directory. If loading
        /// throws, an empty DefaultSymbolConverter is used so later code still has a converter.
        /// </summary>
        protected virtual void InitSymbolConverter()
        {
            if (!HasSymbolConverter)
                return;
            try
            {
                SymbolConverter = new DefaultSymbolConverter(SymbolConverterXMLPath);
                InfoLog("嘗試載入商品轉換表-成功");
            }
            catch (Exception ex)
            {
                InfoLog(string.Format("嘗試載入商品轉換表-失敗:{0} 不載入轉換表", ex.Message));
                SymbolConverter = new DefaultSymbolConverter();
            }
        }

       

        private Thread workThread;

        /// <summary>
        /// Loops until Dispose clears _doWorkThread, handling at most one conQueue item and then
        /// one wpQueue item per pass. It sleeps 1 ms only when both queues were empty. An exception
        /// reaching the outer handler is logged and ends the worker thread for good.
        /// </summary>
        private void onThread()
        {
            try
            {

                while (_doWorkThread)
                {
                    bool doSomething = false;
                    if (conQueue.Count != 0)
                    {
                        TWorkOrder work = (TWorkOrder)conQueue.Dequeue();
                        InfoLog(string.Format("執行佇列工作:{0}, {1}", work.work.ToString(),
                            work.order != null ? work.order.ToString() : "none"));
                        doWork(work);
                        InfoLog(string.Format("佇列工作完成"));
                        doSomething = true;
                    }

                    if (wpQueue.Count != 0)
                    {
                        TWorkOrder work = (TWorkOrder)wpQueue.Dequeue();
                        InfoLog(string.Format("執行佇列工作:{0}, {1}", work.work.ToString(),
                            work.order != null ? work.order.ToString() : "none"));
                        doWork(work);
                        InfoLog(string.Format("佇列工作完成"));
                        doSomething = true;
                    }

                    if (doSomething == false)
                        Thread.Sleep(1);
                }
                InfoLog("工作佇列已終止");
            }
            catch (Exception err)
            {
                ErrorLog(string.Format("工作佇列發生錯誤! 原因:{0}|{1}", err.Message, err.StackTrace));
            }
        }

        /// <summary>
        /// Send and Cancel check CanSendOrder; when it is false they report SendFail through
        /// OnOrderReply instead of calling the subclass. Queries are then skipped with only a log
        /// entry. CancelAll runs without that check. Exceptions from the subclass are logged as
        /// warnings and the work item is dropped.
        /// </summary>
        private void doWork(TWorkOrder worder)
        {
            try
            {
                switch (worder.work)
                {
                    case EWorK.Send:
                        if (CanSendOrder)
                        {
                            InfoLog(String.Format("執行委託作業"));
                            doSendOrder(worder.order);
                        }
                        else
                        {
                            InfoLog("Broker執行斷線中，不接受委託作業");
                            OnOrderReply(OrderReplyFlag.SendFail, worder.order, "Broker執行斷線中，不接受委託作業");
                        }
                        break;

                    case EWorK.Cancel:
                        if (CanSendOrder)
                        {
                            InfoLog(String.Format("執行刪單作業"));
                            doCancelOrder(worder.order);
                        }
                        else
                        {
                            InfoLog("Broker執行斷線中，不接受刪單作業");
                            OnOrderReply(OrderReplyFlag.SendFail, worder.order, "Broker執行斷線中，不接受刪單作業");
                        }
                        break;

                    case EWorK.QueryOrder:
                        if (CanSendOrder)
                        {
                            InfoLog(String.Format("執行委託查詢"));
                            doQueryOrder(worder.acc);
                        }
                        else
                        {
                            InfoLog("Broker執行斷線中，不接受委託查詢");
                        }
                        break;

                    case EWorK.QueryInventory:
                        if (CanSendOrder)
                        {
                            InfoLog(String.Format("執行庫存查詢"));
                            doQueryInventory(worder.acc);
                        }
                        else
                        {
                            InfoLog("Broker執行斷線中，不接受庫存查詢");
                        }
                        break;

                    case EWorK.CancelAll:
                        InfoLog(String.Format("執行清除委託"));
                        doCancelAllOrder();
                        break;
                }
            }
            catch (Exception ex)
            {
                WarnLog(String.Format("執行{0}發生例外，無法執行: {1}", worder.work, ex.Message));
            }
        }

        /// <summary>
        /// Parses a window such as "0845~1345" into 845 and 1345; with any other number of '~'
        /// parts the previous bounds stay. A part that fails to parse sets that bound to 0. timeout
        /// is in milliseconds for the timeout timer, and 0 disables it.
        /// </summary>
        public void SetConnectJob(int timeout,string timejob)
        {
            _timeout = timeout;
            string[] timearr = timejob.Split('~');

            if (timearr.Length == 2)
            {
                int.TryParse(timearr[0], out _jobBgn);
                int.TryParse(timearr[1], out _jobEnd);
            }
        }

        public string ConnectHost
        {
            get { return _connParam.ConnectHost; }
        }

        public string ConnectID
        {
            get { return _connParam.ConnectID; }
        }

        public string ConnectPassword
        {
            get { return _connParam.ConnectPwd; }
        }

        public string ConnectParam1
        {
            get { return _connParam.ConnectParam_1; }
        }

        public string ConnectParam2
        {
            get { return _connParam.ConnectParam_2; }
        }

        /// <summary>
        /// A non-null param replaces the stored parameters; calling with none reuses them, as the
        /// timeout handler does. Without a window this connects at once and returns doConnect's
        /// result. With a window it attaches the one-minute timer's handler and returns true
        /// without connecting.
        /// </summary>
        public virtual bool Connect(IBrokerConnectParam param = null)
        {
            if (param != null)
            {
                _connParam = param;
            }

            _jobTimer.Stop();
            if (_jobBgn >= 0 && _jobEnd >= 0)
            {
                _jobTimer.Interval = 60000;
                _jobTimer.Elapsed += _jobTimer_Elapsed;
            }
            else return Connecting(_connParam);
            return true;
        }

        /// <summary>
        /// The current time is encoded as HHMM, so 9:30 becomes 930. For window 845 to 1345 it
        /// connects when 845 &lt; 930 &lt; 1345; the bounds are exclusive, so exactly 8:45 does not
        /// connect. When begin exceeds end, it connects whenever the time is before begin or after
        /// end.
        /// </summary>
        private void _jobTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            int overTime = DateTime.Now.Hour * 100 + DateTime.Now.Minute;

            if ((_jobBgn < _jobEnd && _jobBgn < overTime && overTime < _jobEnd) ||
                (_jobBgn > _jobEnd && (overTime < _jobBgn || _jobEnd < overTime)))
            {
                Connecting(_connParam);
            }
        }

        /// <summary>
        /// Clears account markets first, which changes the shared AccRec objects in the global
        /// registry; exceptions from that step are ignored. The subclass then disconnects, the
        /// timers stop and the order pool is emptied.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                foreach (var accRec in AccRecs)
                {
                    accRec.CleanAccMarket();
                }
            }
            catch { }

            doDisconnect();

            CloseTimeoutTimer();

            _orderPool.Clear();
        }

        /// <summary>
        /// Prepares the timeout timer before asking the subclass to connect.
        /// </summary>
        private bool Connecting(IBrokerConnectParam cParam)
        {
            doTimeoutTimer();

            return doConnect(cParam);
        }

        private void CloseTimeoutTimer()
        {
            if (_jobTimer != null)
                _jobTimer.Stop();
            if (_timeoutTimer != null)
                _timeoutTimer.Stop();
        }

        /// <summary>
        /// Subclasses report connection changes here. Only ConnectOK counts as connected; any other
        /// flag clears IsConnected and with it CanSendOrder.
        /// </summary>
        protected void doConnectionState(StateFlag flag, string message)
        {
            IsConnected = flag == StateFlag.ConnectOK;

            if (OnConnectionState != null)
                OnConnectionState(flag, message);
        }

        public void ClearAccRecs()
        {
            _AccRecs.Clear();
        }

        /// <summary>
        /// Subclasses fill this list; Disconnect walks it to clear each account's market.
        /// </summary>
        protected AccRecs _AccRecs = new AccRecs();
        public AccRecs AccRecs
        {
            get { return _AccRecs; }
        }

        /// <summary>
        /// Builds a new timer with the timeout in milliseconds on each connect attempt, but only
        /// when the timeout is non-zero.
        /// </summary>
        private void doTimeoutTimer()
        {
            if (_timeout != 0)
            {
                _timeoutTimer = new Timer();
                _timeoutTimer.Interval = _timeout;
                _timeoutTimer.Elapsed += timeoutTimer_Elapsed;
            };
        }

        /// <summary>
        /// Treats an elapsed timeout as a stalled connection: disconnect, wait one second, then
        /// connect again with the stored parameters.
        /// </summary>
        private void timeoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Disconnect();
            Thread.Sleep(1000);
            Connect();
        }

        /// <summary>
        /// Assigns a RegID only when the order has none: orderKey followed by a per-broker counter,
        /// so prefix "1234" and the third order give "12343". Returns that RegID before the worker
        /// has sent anything. "-1" means the enqueue or logging threw.
        /// </summary>
        public string SendOrder(Order order)
        {
            try
            {
                TWorkOrder worder = new TWorkOrder();
                worder.work = EWorK.Send;
                worder.order = order;
                if (string.IsNullOrEmpty(order.RegID))
                {
                    order.RegID = string.Format("{0}{1}", orderKey, ++regid);
                }
                conQueue.Enqueue(worder);
                InfoLog(String.Format("送單指令排入佇列 order = {0}", order.ToString()));
                return order.RegID;
            }
            catch (Exception ex)
            {
                ErrorLog(string.Format("送單指令無法加入佇列! 原因:{0}|{1}", ex.Message, ex.StackTrace));
                return "-1"; ;
            }
        }

        /// <summary>
        /// Same as SendOrder but enqueues on wpQueue; both share one RegID counter.
        /// </summary>
        public string SendOrderfromWashingprice(Order order)
        {
            try
            {
                TWorkOrder worder = new TWorkOrder();
                worder.work = EWorK.Send;
                worder.order = order;
                if (string.IsNullOrEmpty(order.RegID))
                {
                    order.RegID = string.Format("{0}{1}", orderKey, ++regid);

                }
                wpQueue.Enqueue(worder);
                InfoLog(String.Format("送單指令排入佇列 order = {0}", order.ToString()));
                return order.RegID;
            }
            catch (Exception ex)
            {
                ErrorLog(string.Format("送單指令無法加入佇列! 原因:{0}|{1}", ex.Message, ex.StackTrace));
                return "-1";
            }
        }

        /// <summary>
        /// Subclasses build the text with GetSignNewOrderString or GetSignCancelOrderString and
        /// sign it through these hooks; the base builders return an empty string.
        /// </summary>
        protected string SignRequest(DefaultDigSgnCreater sgnCreater, string reqString)
        {
            string signResult = sgnCreater.Sign(reqString);

            return signResult;
        }

        protected virtual string GetSignNewOrderString(Order order)
        {
            return "";
        }

        protected virtual string GetSignNewOrder(DefaultDigSgnCreater sgnCreater, string reqString)
        {
            return SignRequest(sgnCreater, reqString);
        }

        public bool CancelOrder(Order order)
        {
            TWorkOrder worder = new TWorkOrder();
            worder.work = EWorK.Cancel;
            worder.order = order;
            try
            {
                conQueue.Enqueue(worder);
                InfoLog(String.Format("刪單指令排入佇列 order = {0}", order.ToString()));
                return true;
            }
            catch (Exception ex)
            {
                ErrorLog(String.Format("刪單指令無法加入佇列! 原因:{0}|{1}", ex.Message, ex.StackTrace));
                return false;
            }
        }

        /// <summary>
        /// Unlike CancelOrder, this neither catches enqueue errors nor logs, and it always returns
        /// true.
        /// </summary>
        public bool CancelOrderFromWashingprice(Order order)
        {
            TWorkOrder worder = new TWorkOrder();
            worder.work = EWorK.Cancel;
            worder.order = order;
            wpQueue.Enqueue(worder);
            return true;
        }
        protected virtual string GetSignCancelOrderString(Order order)
        {
            return "";
        }

        protected virtual string GetSignCancelOrder(DefaultDigSgnCreater sgnCreater, string reqString)
        {
            return SignRequest(sgnCreater, reqString);
        }

        /// <summary>
        /// Stops send and cancel work from reaching the subclass without disconnecting; queued
        /// items then report SendFail. IsConnected stays unchanged.
        /// </summary>
        public void SetBrokerClosing()
        {
            CanSendOrder = false;
        }

        /// <summary>
        /// Runs on the worker thread and calls doCancelOrder directly for each working order in
        /// OrderOk or PartDeal state, rather than queueing separate cancel items. The first
        /// exception stops the loop and returns false.
        /// </summary>
        protected virtual bool doCancelAllOrder()
        {
            try
            {
                foreach (Order oo in _orderPool.WorkingOrders)
                {
                    if (oo.State == OrderState.OrderOk || oo.State == OrderState.PartDeal)
                        doCancelOrder(oo);
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorLog(String.Format("執行刪除全部委託單失敗! 原因:{0}|{1}", ex.Message, ex.StackTrace));
                return false;
            }
        }

        public virtual bool CancelAllOrder()
        {
            TWorkOrder worder = new TWorkOrder();
            worder.work = EWorK.CancelAll;
            try
            {
                conQueue.Enqueue(worder);
                InfoLog(String.Format("全委託刪單指令排入佇列"));
                return true;
            }
            catch (Exception ex)
            {
                ErrorLog(String.Format("全委託刪單指令無法加入佇列! 原因:{0}|{1}", ex.Message, ex.StackTrace));
                return false;
            }
        }

        /// <summary>
        /// Counts only the orders the pool reports as working.
        /// </summary>
        public int OrderCount
        {
            get
            {
                int cc = 0;
                cc += _orderPool.WorkingOrders.Length;
                return cc;
            }
        }

        public Order RollOverOrder(AccRec acc)
        {
            return new Order();
        }

        /// <summary>
        /// Both query kinds go on wpQueue and run only while CanSendOrder is true.
        /// </summary>
        public void QueryInventory(AccRec acc)
        {
            TWorkOrder worder = new TWorkOrder();
            worder.work = EWorK.QueryInventory;
            worder.acc = acc;
            wpQueue.Enqueue(worder);
        }

        public void QueryOrder(AccRec acc)
        {
            TWorkOrder worder = new TWorkOrder();
            worder.work = EWorK.QueryOrder;
            worder.acc = acc;
            wpQueue.Enqueue(worder);
        }

        protected void onQueryOrderReply(Order[] orders)
        {
            if (OnQueryOrderReply != null)
                OnQueryOrderReply(orders);
        }

        /// <summary>
        /// Adds adj, which may be negative, to the outstanding inventory request count.
        /// </summary>
        protected void adjRequestInventory(int adj)
        {
            InfoLog(String.Format("查詢庫存Count:{0}", adj));
            inventoryCount_ += adj;
        }

        /// <summary>
        /// Prefixes every message with BrokerDesc and does nothing when Logger is not set.
        /// </summary>
        protected virtual void WriteLog(ELogType type,string msg)
        {
            this.Logger?.WriteLog(type, string.Format("[{0}]: {1}", this.BrokerDesc, msg));
                
                    
        }

        protected virtual void InfoLog(string msg)
        {
            WriteLog(ELogType.Info, msg);
        }

        protected virtual void WarnLog(string msg)
        {
            WriteLog(ELogType.Warn, msg);

        }

        protected virtual void ErrorLog(string msg)
        {
            WriteLog(ELogType.Error, msg);
        }


        #region IDisposable Support
        private bool disposedValue = false; // 偵測多餘的呼叫

        /// <summary>
        /// Only stops the worker loop, which exits after its current pass; it neither disconnects
        /// nor stops timers. The finalizer does the same.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                _doWorkThread = false;
                disposedValue = true;
            }
        }

        ~BaseBroker()
        {
            // 請勿變更這個程式碼。請將清除程式碼放入上方 Dispose(bool disposing) 中。
            Dispose(false);
        }

        public void Dispose()
        {
            // 請勿變更這個程式碼。請將清除程式碼放入上方 Dispose(bool disposing) 中。
            Dispose(true);
        }
        #endregion

        /// <summary>
        /// Lock object for subclasses; the base class itself never takes it.
        /// </summary>
        protected object mutex = new object();
        public abstract Order CreateOrder(AccRec acc, Symbol symb, double pri, int qty, OrderPType ptype, OrderEType etype, TimeInForce tif, String log = "");
        protected abstract void doDisconnect();
        protected abstract bool doConnect(IBrokerConnectParam cParam);
        protected abstract bool doSendOrder(Order order);
        protected abstract bool doCancelOrder(Order order);
        protected abstract void ProcessSendReply(ReplyWork reply, Order order);
        protected abstract void ProcessOrderReply(ReplyWork reply, Order order);
        protected abstract void ProcessDealReply(ReplyWork reply, Order order);
        protected abstract void ProcessCancelReply(ReplyWork reply, Order order);
        protected abstract void doQueryInventory(AccRec acc);
        protected abstract void doQueryOrder(AccRec acc);


    }
}
