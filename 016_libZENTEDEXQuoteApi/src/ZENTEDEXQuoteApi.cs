/*
 * Acts as a client for a local named-pipe quote server. Connect starts OnThread, which retries
 * until the pipe connects. It then starts three background loops and chains asynchronous reads
 * through ReadPipe. ReadPipe turns each '|'-separated message ending in "$" into a queued tick, or
 * reacts to a subscription status by storing a price or scheduling a resubscribe. Run_Quote drains
 * ticks into the price table and OnReceive, and forwards display ticks to Run_Display, which
 * raises OnDisplay about once a second. Run_Quote also applies subscribe requests from
 * FunSubscribeCommodity as per-commodity reference counts, and SendRequest writes the resulting
 * pipe requests. FunInitalQuot must run before Connect.
 */
using libMdcsAPI;
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace libZENTEDEXQuoteApi
{ 
    /// <summary>
    /// Fixed-layout quote record. The ByValArray attributes marshal exchange and commodity as
    /// inline 32-char arrays ahead of the basic, deal and depth blocks.
    /// </summary>
    public struct TQuotPipeData
    {
        public char HeadCode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public char[] szExch;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public char[] szCmdy;
        public Mdcs_Quot_Basic Basic;
        public Mdcs_Quot_Deal Deal;
        public Mdcs_Quot_Depth Depth;

        /// <summary>
        /// HeadCode is always 'T'. Array.Copy throws when the source exchange or commodity array is
        /// longer than 32 chars. Shorter names leave the remaining chars as '\0'.
        /// </summary>
        internal TQuotPipeData(Mdcs_Quotation Quot, string mcSymbol)
        {
            HeadCode = 'T';
            this.szExch = new char[32];
            this.szCmdy = new char[32];

            Array.Copy(Quot.Exchange, szExch, Quot.Exchange.Length);
            Array.Copy(Quot.Commodity, szCmdy, Quot.Commodity.Length);
            Basic = Quot.Basic;
            Deal = Quot.Deal;
            Depth = Quot.Depth;
        }

        /// <summary>
        /// Only the Basic, Deal and Depth blocks are carried over; exchange and commodity are not
        /// copied back.
        /// </summary>
        public Mdcs_Quotation ToMdcs_Quotation()
        {
            Mdcs_Quotation NewQ = new Mdcs_Quotation();
            NewQ.Basic = Basic;
            NewQ.Deal = Deal;
            NewQ.Depth = Depth;
            return NewQ;
        }
    }

    /// <summary>
    /// Holds the latest ask, bid and deal prices of one commodity while Run_Display buffers them
    /// between flushes.
    /// </summary>
    public struct sDisPlayQuote
    {
        public string cExch;
        public string cComm;
        public double dAskPri;
        public double dBidPri;
        public double dDealPri;

        public override string ToString()
        {
            return String.Format("({0}, {1}, {2}, {3}, {4})", new object[] { cExch, cComm, dAskPri, dBidPri, dDealPri });
        }
    }
    /// <summary>
    /// Per-commodity subscription state. TotalWash counts subscribers fed through OnReceive and
    /// TotalDisplay counts those fed through OnDisplay. SubFlag records whether a subscribe request
    /// is outstanding. Being a struct, a copy read from the dictionary must be written back after
    /// changes.
    /// </summary>
    struct sSubCommQuoteState  
    {
        public string cComm;
        public bool SubFlag;
        public Int32 TotalWash;
        public Int32 TotalDisplay;
        /// <summary>
        /// When this sum falls to zero or below, funDoProcessSubscribe sends the unsubscribe
        /// request.
        /// </summary>
        public Int32 TotalSub
        {
            get { return TotalWash + TotalDisplay; }
        }
        public bool HasWash
        {
            get
            {
                return TotalWash > 0;
            }
        }
        public bool HasDisplay
        {
            get
            {
                return TotalDisplay > 0;
            }
        }

        public override string ToString()
        {
            return String.Format("{0}: {1}={2}, {3}={4}, {5}={6}, {7}={8}, {9}={10}", new object[]
            {"sSubCommQuoteState", "cComm", this.cComm, "SubFlag", this.SubFlag, "TotalWash", this.TotalWash, "TotalDisplay", this.TotalDisplay, "TotalSub", this.TotalSub});
        }
        
    }
    public class ZENTEDEXQuoteApi
    {


        #region Api 事件
        public delegate void OnSubscribeStateEvent(TradeSessionState iState, string cExch, string cComm);
        public delegate void OnConnectStateEvent(int iState, string msg);
        /// <summary>
        /// A false return from a handler is reported through OnErrorLog and does not stop
        /// processing.
        /// </summary>
        public delegate bool OnReceiveEvent(string cExch, string cComm, int iTickDate, int iTickTime, double dTickPrice);
        public delegate void OnDisplayEvent(string cExch, string cComm, double dTickPrice, double dBidPrice, double dAskPrice);
        public delegate void OnErrorLogEvent(string cMsg);
        public delegate void OnLogEvent(string cMsg);
        public delegate void OnTraceLogEvent(string cMsg);

        public event OnSubscribeStateEvent OnSubscribeState;
        public event OnConnectStateEvent OnConnectState;
        public event OnReceiveEvent OnReceive;
        public event OnDisplayEvent OnDisplay;
        public event OnErrorLogEvent OnErrorLog;
        public event OnLogEvent OnLog;
        public event OnTraceLogEvent OnTraceLog;
        #endregion

        #region 訂閱行情重送
        /// <summary>
        /// Keeps a subscription refused with status X until a later C status triggers a resend.
        /// Conn holds the commodity code.
        /// </summary>
        class SubscribeObj
        {
            public string Exch { get; set; }
            public string Conn { get; set; }
        }
        #endregion

        #region 變數與常數
        /// <summary>
        /// QuoteDictionary is written from the ReadPipe callback and the Run_Quote thread, and read
        /// by callers of FunGetQuote, so every access takes this lock.
        /// </summary>
        private readonly object _quoteDicLock = new Object();
        private Dictionary<string, double> QuoteDictionary = new Dictionary<string, double>();   // 維護行情表
        /// <summary>
        /// Filled by ReadPipe and drained by Run_Quote. Once 10000 ticks are pending, new ticks are
        /// dropped and logged.
        /// </summary>
        private CycleQueue _CycQQuote = new CycleQueue(10000);    /* 行情的 Queue */
        
        /// <summary>
        /// Keyed by commodity code alone, without the exchange. Only the Run_Quote thread reads or
        /// writes it, through Run_Quote and funDoProcessSubscribe.
        /// </summary>
        private Dictionary<string, sSubCommQuoteState> vSubCommQuoteState = new Dictionary<string, sSubCommQuoteState>();  // 訂閱表
        /// <summary>
        /// Holds sSubCommQuote requests from FunSubscribeCommodity until Run_Quote applies them, at
        /// most 1000 pending.
        /// </summary>
        private CycleQueue _CycSubQuote = new CycleQueue(1000);   /* 訂閱(或解訂閱)的 Queue */

        /// <summary>
        /// Ticks for display-subscribed commodities, passed from Run_Quote to Run_Display.
        /// </summary>
        private CycleQueue m_DpQueue = new CycleQueue(5000);      /* 下單匣 Display 的 Queue */
        private const string _ALLOW_KEY = "827A47D3-F6E8-4D77-A60A-08B022723A6A";

        /// <summary>
        /// Guards _resend, which the pipe read callback fills and drains.
        /// </summary>
        private readonly object _lock = new Object();
        private List<SubscribeObj> _resend = new List<SubscribeObj>();
        /// <summary>
        /// Raw request strings built by SendSubscribe and written to the pipe by SendRequest. Both
        /// sides lock _subQueueLock.
        /// </summary>
        private Queue<string> _subQueue = new Queue<string>();
        private readonly object _subQueueLock = new Object();
        #endregion

        /// <summary>
        /// Gates most OnTraceLog messages. The counter messages in funDoProcessSubscribe are raised
        /// regardless.
        /// </summary>
        private bool IsTraceLog = false;
        /* ======================================================= */
        public ZENTEDEXQuoteApi(string allowKey)
        {
            // Any key other than the _ALLOW_KEY constant makes the constructor throw
            // ArgumentException. No other setup happens here.
            if (allowKey != _ALLOW_KEY)
            {
                throw new System.ArgumentException(string.Format("無法啟用行情API[{0}]", "ZENTEDEXQuoteApi"));
            }
        }

        public void FunSetTraceLog(bool isEnable)
        {
            IsTraceLog = isEnable;
        }

        /* ======================================================= */
        private Thread m_QuoteThread = null;   /* 行情 Thread */
        private string m_strName;       /* Pipe的名稱 */

        /// <summary>
        /// Allocates the 8096-byte read buffer that ReadPipe and OnThread pass to BeginRead, stores
        /// the pipe name OnThread needs, and clears IsStop. EB is only traced.
        /// </summary>
        public void FunInitalQuot(Int32 EB, string strName)
        {
            szBuf = new byte[iLength];
            m_strName = strName;
            IsStop = false;
            if (IsTraceLog)
                OnTraceLog?.Invoke(string.Format("{0}--行情Api FunInitalQuot({1},{2})", System.DateTime.Now.ToLocalTime(), EB, strName));

        }



        /* =========================================================== */

        private NamedPipeClientStream m_Pipe = null;

        private int m_iConnectTimeout = 0;
        private Thread m_Thread = null;
        private System.IO.BinaryWriter m_Writer = null;
        private System.IO.StreamReader m_Reader = null;

        /// <summary>
        /// Reports false until OnThread has created the pipe, and false again after Disconnect
        /// releases it.
        /// </summary>
        public bool ConnectSatae()
        {
            if (m_Pipe == null) return false;
            return m_Pipe.IsConnected;
        }
        /// <summary>
        /// A call while the pipe is connected does nothing. Otherwise a new background OnThread is
        /// started with the given timeout in milliseconds. Zero means the connect waits without a
        /// timeout.
        /// </summary>
        public void Connect(int iTimeout)
        {
            if (IsTraceLog)
                OnTraceLog?.Invoke(string.Format("{0}--行情Api 處理行情連線 Connect({1})", System.DateTime.Now.ToLocalTime(), iTimeout));

            if (m_Pipe != null && m_Pipe.IsConnected) return;

            IsStop = false;
            m_iConnectTimeout = iTimeout;
            m_Thread = new Thread(this.OnThread);
            m_Thread.IsBackground = true;
            m_Thread.Start();

        }

        /// <summary>
        /// Does not touch the pipe; it only queues the text for SendRequest. Subscribing "EX","SYM"
        /// queues "S|EX|SYM|Deal", unsubscribing queues "U|EX|SYM|Deal". Returns 0 once queued and
        /// -1 if queuing threw.
        /// </summary>
        private int SendSubscribe(bool bSub, string sExch, string sComm)
        {
            var action = (bSub) ? "" : "解";
            string s = null;
            if (bSub)
            {
                s = "S|" + sExch + "|" + sComm + "|Deal";
            }
            else
            {
                s = "U|" + sExch + "|" + sComm + "|Deal";
            }
            try
            {
                lock (_subQueueLock)
                    _subQueue.Enqueue(s);
            }
            catch (Exception ex)
            {
                OnErrorLog?.Invoke(string.Format("{0}--行情Api 傳送{1}訂閱行情 SendSubscribe({2}) -> Error({3})\n{4}", new object[]
                {
                    System.DateTime.Now.ToLocalTime(),
                    action,
                    s,
                    ex.Message,
                    ex.StackTrace
                }));
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Set by Disconnect and cleared by FunInitalQuot and Connect. OnThread checks it before
        /// every connect attempt so a pending retry loop can end.
        /// </summary>
        public bool IsStop { get; private set; }

        /// <summary>
        /// Clearing m_bStartTD lets the SendRequest, Run_Quote and Run_Display loops finish their
        /// current pass and exit. The pipe is closed and released only if it is connected.
        /// OnConnectState(0) is raised in every case.
        /// </summary>
        public void Disconnect()
        {
            if (IsTraceLog)
                OnTraceLog?.Invoke(string.Format("{0}--行情Api 關閉行情連線 Disconnect)", System.DateTime.Now.ToLocalTime()));
            m_bStartTD = false;
            if (m_Pipe != null && m_Pipe.IsConnected)
            {
                m_Pipe.Close();
                m_Pipe.Dispose();
                m_Pipe = null;
            }

            IsStop = true;
            /* -------------------- */
            OnConnectState?.Invoke(0, "關閉連線...");
        }
        private Thread m_DisplayThread = null;  /* Display Thread */
        /// <summary>
        /// Maximum number of bytes taken by one BeginRead. Each completed read is handled as one
        /// message.
        /// </summary>
        private int iLength = 8096;             /* Buffer 長度 */
        /// <summary>
        /// Loop condition of the three worker threads. OnThread sets it after connecting and
        /// Disconnect clears it.
        /// </summary>
        private bool m_bStartTD = false;        /* Thread 啟動旗標 */
        private byte[] szBuf = null;            /* Buffer */


        private void ReadPipe(IAsyncResult Ar)
        {
            try
            {
                // A read of 0 bytes means the server closed the pipe.
                if (m_Pipe != null && m_Pipe.IsConnected && m_Pipe.EndRead(Ar) > 0)
                {
                    if (IsTraceLog)
                        OnTraceLog?.Invoke(string.Format("{0}--行情Api 接收行情資料 ReadPipe({1})", System.DateTime.Now.ToLocalTime(), Ar.ToString()));
                    // The message ends at the first zero byte. The buffer is all zeros before
                    // every read, being freshly allocated or cleared below. A read that fills all
                    // 8096 bytes has no zero, so IndexOf gives -1 and Take yields an empty string.
                    int i = Array.IndexOf(szBuf, (byte)0);
                    string strLine = Encoding.Default.GetString(szBuf.Take(i).ToArray());
                    string[] _Quot = strLine.Split('|');
                    var action = _Quot[0];

                    // Split always returns at least one element. A well-formed message has "$" as
                    // its last field, such as "S|EX|SYM|S|123.5|$".
                    if ((_Quot.Length != 0 ? _Quot[_Quot.Length - 1] : "") == "$")
                    {
                        // Only messages of 6 or 8 fields are interpreted; every other count is
                        // logged as an undefined format.
                        if (_Quot.Length == 6 || _Quot.Length == 8)
                        {
                            switch (action)
                            {
                                // Tick message. TickData.Parse builds the tick from the fields,
                                // and only verified ticks are queued for Run_Quote.
                                case "T":
                                    if (IsTraceLog)
                                        OnTraceLog?.Invoke(string.Format("{0}--行情Api 解接收到訂閱的行情[{1}]:({2})", System.DateTime.Now.ToLocalTime(), action, strLine));
                                    TickData quoteObj;
                                    quoteObj = TickData.Parse(_Quot);
                                    if (quoteObj.IsVerified)
                                    {
                                        if (IsTraceLog)
                                            OnTraceLog?.Invoke(string.Format("{0}--行情Api 解出行情資料 TickData:({1},{2},{3},{4},{5},{6})", 
                                                    System.DateTime.Now.ToLocalTime(),
                                        quoteObj.Exch, 
                                        quoteObj.Symb, 
                                        quoteObj.LastPrice, 
                                        quoteObj.BidPrice, 
                                        quoteObj.AskPrice, 
                                        quoteObj.TickTime));
                                        if (_CycQQuote.Enqueue(quoteObj) == false)
                                            OnErrorLog?.Invoke(string.Format("{0}--行情Api 資料放入_CycQQuote Overflow:Data({1},{2},{3},{4},{5},{6})", System.DateTime.Now.ToLocalTime(), quoteObj.Exch, quoteObj.Symb, quoteObj.LastPrice, quoteObj.BidPrice, quoteObj.AskPrice, quoteObj.TickTime));
                                    }
                                    else
                                    {
                                        OnErrorLog?.Invoke(string.Format("{0}--行情Api 解行情資料失敗，原始資料: {1}", System.DateTime.Now.ToLocalTime(), strLine));
                                    }
                                    break;
                                case "S":
                                    // For status messages, field 1 is the exchange, field 2 the
                                    // commodity and field 3 the status code.
                                    var state = _Quot[3];
                                    switch (state)
                                    {
                                        case "S":
                                            OnLog?.Invoke(string.Format("{0}--行情Api 訂閱成功[{1}]:({2})", System.DateTime.Now.ToLocalTime(), state, strLine));
                                            string exch = _Quot[1];
                                            string symb = _Quot[2];
                                            double d;
                                            // Field 4 of a success status is taken as a price and
                                            // stored at once. "S|EX|SYM|S|123.5|$" stores 123.5
                                            // under "EX:SYM". An unparsable field stores nothing.
                                            if (double.TryParse(_Quot[4], out d))
                                                FunPutQuote(exch, symb, d);
                                            break;
                                        case "X":
                                            OnLog?.Invoke(string.Format("{0}--行情Api 訂閱失敗，暫存待重新訂閱[{1}]:({2})", System.DateTime.Now.ToLocalTime(), state, strLine));
                                            // Only 6-field refusals are kept for resending;
                                            // 8-field ones are just logged.
                                            if (_Quot.Length == 6)
                                            {
                                                lock (_lock)
                                                {
                                                    _resend.Add(new SubscribeObj()
                                                    {
                                                        Exch = _Quot[1],
                                                        Conn = _Quot[2],
                                                    });
                                                }
                                            }

                                            break;
                                        case "C":
                                            OnLog?.Invoke(string.Format("{0}--行情Api 可重新訂閱[{1}]:({2})", System.DateTime.Now.ToLocalTime(), state, strLine));

                                            // The list is copied and emptied under the lock, so
                                            // subscriptions refused after this point wait for the
                                            // next C status.
                                            if (_resend.Count > 0)
                                            {
                                                SubscribeObj[] subs;
                                                lock (_lock)
                                                {
                                                    subs = _resend.ToArray();
                                                    _resend.Clear();
                                                }

                                                OnLog?.Invoke(string.Format("{0}--行情Api 五秒後重新訂閱商品", System.DateTime.Now.ToLocalTime()));

                                                // One-shot timer with a 5000 ms delay and a period
                                                // of -1, so it fires only once and resends every
                                                // held subscription; its callback holds the timer,
                                                // which keeps it from being collected before then.
                                                Timer timer = null;
                                                timer = new Timer((o) =>
                                                {
                                                    foreach (var item in subs)
                                                    {
                                                        SendSubscribe(true, item.Exch, item.Conn);
                                                    }
                                                    timer.Dispose();
                                                }, null, 5 * 1000, -1);
                                            }

                                            break;
                                        // Retries just this one commodity once after 5000 ms. The
                                        // timer is kept alive through its own callback, as in the
                                        // C case.
                                        case "T":
                                            OnLog?.Invoke(string.Format("{0}--行情Api 訂閱失敗，五秒後嘗試重新訂閱商品[{1}]:({2})", System.DateTime.Now.ToLocalTime(), state, strLine));

                                            var exch2 = _Quot[1];
                                            var symb2 = _Quot[2];

                                            Timer timer2 = null;
                                            timer2 = new Timer((o) =>
                                            {
                                                SendSubscribe(true, exch2, symb2);
                                                timer2.Dispose();
                                            }, null, 5 * 1000, -1);
                                            break;
                                        case "E":
                                            OnErrorLog?.Invoke(string.Format("{0}--行情Api 行情訂閱失敗[{1}]:({2})", System.DateTime.Now.ToLocalTime(), state, strLine));
                                            break;
                                        default:
                                            OnErrorLog?.Invoke(string.Format("{0}--行情Api 未定義狀態[{1}]:({2})", System.DateTime.Now.ToLocalTime(), state, strLine));
                                            break;
                                    }
                                    break;
                                default:
                                    if (IsTraceLog)
                                        OnTraceLog?.Invoke(string.Format("{0}--行情Api 其他操作[{1}]:({2})", System.DateTime.Now.ToLocalTime(), action, strLine));
                                    break;
                            }
                        }
                        else
                        {
                            OnErrorLog?.Invoke(string.Format("{0}--行情Api 未定義的行情格式({1})", System.DateTime.Now.ToLocalTime(), strLine));
                        }

                    }
                    else
                    {
                        OnErrorLog?.Invoke(string.Format("{0}--行情Api 未定義的行情格式({1})", System.DateTime.Now.ToLocalTime(), strLine));
                    }
                    // Clearing the buffer restores the zero terminator the next message relies on.
                    // A new BeginRead continues the chain. When a read returns 0 bytes or the pipe
                    // is gone, no read is issued and OnConnectState(0) is raised.
                    Array.Clear(szBuf, 0, szBuf.Length);
                    m_Pipe.BeginRead(szBuf, 0, iLength, new AsyncCallback(ReadPipe), m_Pipe);
                }
                else
                {
                    OnConnectState?.Invoke(0, "Pipe連線中斷");
                }
            }
            catch (Exception e)
            {
                // An exception ends the read chain. It is reported as state -3 and no further
                // BeginRead is made.
                OnConnectState?.Invoke(-3, string.Format("ReadPipe exception msg:{0}", e.Message));
                OnErrorLog?.Invoke(string.Format("{0}--行情Api ReadPipe exception:msg({1})\n{2}", System.DateTime.Now.ToLocalTime(), e.Message, e.StackTrace));
            }
        }


        /// <summary>
        /// Each pass handles at most one tick and one subscription request. It sleeps 1 ms only
        /// when no ticks are waiting, so a backlog of ticks is drained without pause.
        /// </summary>
        private void Run_Quote()
        {
            while (m_bStartTD == true)
            {
                try
                {
                    if (_CycQQuote.Count > 0)
                    {
                        sSubCommQuoteState sSCQ;
                        TickData TSA = (TickData)_CycQQuote.Dequeue();

                        if (IsTraceLog)
                            OnTraceLog?.Invoke(string.Format("{0}--行情Api Get SubcommQuoteState: Exch={1}, Symb={2}", System.DateTime.Now.ToLocalTime(), TSA.Exch, TSA.Symb));
                        // Ticks for commodities with no entry in the subscription table are
                        // dropped. The lookup uses only the commodity code.
                        if (vSubCommQuoteState.TryGetValue(TSA.Symb, out sSCQ))
                        {
                            // Raised with Open for every delivered tick, not just the first after
                            // subscribing.
                            OnSubscribeState?.Invoke(TradeSessionState.Open, TSA.Exch, TSA.Symb );

                            FunPutQuote(TSA.Exch, TSA.Symb, TSA.LastPrice);

                            if (OnReceive != null)
                            {
                                // The tick time is split into two integers: yyyyMMdd for the date
                                // and HHmmss for the time, so 09:05:30 gives 90530.
                                int iTickDate = Int32.Parse(TSA.TickTime.ToString("yyyyMMdd"));
                                int iTick = Int32.Parse(TSA.TickTime.ToString("HHmmss"));

                                // Only wash subscribers receive OnReceive. Display subscribers
                                // receive the tick through m_DpQueue, and a commodity with both
                                // counts gets both.
                                if (sSCQ.HasWash)
                                {
                                    if (OnReceive(TSA.Exch, TSA.Symb, iTickDate, iTick, TSA.LastPrice) == false)
                                        OnErrorLog?.Invoke(string.Format("{0}--行情Api 傳送行情Error OnReceive({1},{2},{3},{4})無法傳遞", System.DateTime.Now.ToLocalTime(), TSA.Symb, iTickDate, iTick, TSA.LastPrice));
                                }
                            }
                            if (sSCQ.HasDisplay)
                            {
                                if (m_DpQueue.Enqueue(TSA) == false)
                                    OnErrorLog?.Invoke(string.Format("{0}--行情Api 下單匣行情放入DpQueue Overflow:PARM({1},{2},{3})", System.DateTime.Now.ToLocalTime(), TSA.Symb, TSA.TickTime, TSA.LastPrice));
                            }
                        }
                    }
                    // Subscription changes are applied on this thread, which keeps every access to
                    // vSubCommQuoteState on a single thread.
                    if (_CycSubQuote.Count > 0)
                    {
                        sSubCommQuote sSCQ;
                        sSCQ = (sSubCommQuote)_CycSubQuote.Dequeue();
                        funDoProcessSubscribe(sSCQ);
                    }
                    if (_CycQQuote.Count <= 0) Thread.Sleep(1);
                }
                catch (Exception e)
                {
                    OnErrorLog?.Invoke(string.Format("{0}--行情Api Run_Quote Exception: msg({1})\n{2}", System.DateTime.Now.ToLocalTime(), e.Message, e.StackTrace));
                }
            }
            // The subscription counts are discarded when the loop ends, so they start empty on the
            // next connection.
            vSubCommQuoteState.Clear();
        }

        private void Timer_Resubscribe(object state)
        {
            // The state must be a boxed TQuotPipeData; the NUL padding of its fixed char arrays is
            // stripped before building the request.
            if (state == null) return;
            TQuotPipeData QPD = (TQuotPipeData)state;
            string cExch = new string(QPD.szExch).Replace("\0", "");
            string cComm = new string(QPD.szCmdy).Replace("\0", "");

            if (IsTraceLog)
                OnTraceLog?.Invoke(string.Format("{0}--行情Api 重新訂閱({1}): Exch={2}, Comm={3}", System.DateTime.Now.ToLocalTime(), QPD.Basic.TsState, cExch, cComm));

            SendSubscribe(true, cExch, cComm);
        }

        /// <summary>
        /// Reference-counts subscribers per commodity. Subscribing a new commodity for wash creates
        /// {wash=1, SubFlag=true} and sends S. A later display subscribe only raises display to 1,
        /// because SubFlag is already set. Removing the wash subscriber leaves TotalSub 1 and sends
        /// nothing. Removing the display subscriber brings TotalSub to 0, resets both counts, sends
        /// U and clears SubFlag. An unsubscribe for an unknown commodity is ignored.
        /// </summary>
        private void funDoProcessSubscribe(sSubCommQuote sSCQ)
        {
            sSubCommQuoteState SSCQS;
            if (vSubCommQuoteState.TryGetValue(sSCQ.cComm, out SSCQS))
            {
                if (sSCQ.bSub)
                {
                    // The entry survives an unsubscribe with SubFlag false, so the next subscribe
                    // sends S again.
                    if (SSCQS.SubFlag == false)
                    {
                        SSCQS.SubFlag = true;
                        SendSubscribe(true, sSCQ.cExch, sSCQ.cComm);
                    }
                    if (sSCQ.bWM)
                        SSCQS.TotalWash++;
                    else
                        SSCQS.TotalDisplay++;
                    OnTraceLog?.Invoke(string.Format("行情訂閱計數: {0}", SSCQS));
                }
                else
                {
                    if (sSCQ.bWM)
                        SSCQS.TotalWash--;
                    else
                        SSCQS.TotalDisplay--;

                    OnTraceLog?.Invoke(string.Format("行情解訂閱計數: {0}", SSCQS));

                    // Extra unsubscribes can push a count below zero. Resetting both counts to 0
                    // means the next subscribe starts from a clean count.
                    if (SSCQS.TotalSub <= 0)
                    {
                        SSCQS.TotalWash = 0;
                        SSCQS.TotalDisplay = 0;
                        if (SendSubscribe(false, sSCQ.cExch, sSCQ.cComm) == 0)
                            SSCQS.SubFlag = false;
                    }
                }
                // The struct was changed as a local copy, so it is stored back into the table.
                vSubCommQuoteState[SSCQS.cComm] = SSCQS;
            }
            else
            {
                if (sSCQ.bSub)
                {
                    SSCQS = new sSubCommQuoteState();
                    SSCQS.cComm = sSCQ.cComm;
                    SSCQS.SubFlag = true;
                    if (sSCQ.bWM)
                        SSCQS.TotalWash = 1;
                    else
                        SSCQS.TotalDisplay = 1;
                    
                    OnTraceLog?.Invoke(string.Format("行情訂閱計數: {0}", SSCQS));
                    
                    if (IsTraceLog)
                        OnTraceLog?.Invoke(string.Format("{0}--Add SubCommQuoteState comm={1}, bWM={2}, bDisPlay={3}", System.DateTime.Now.ToLocalTime(), SSCQS.cComm, SSCQS.HasWash, SSCQS.HasDisplay));

                    vSubCommQuoteState.Add(SSCQS.cComm, SSCQS);
                    SendSubscribe(true, sSCQ.cExch, sSCQ.cComm);
                }
            }
        }
        private Thread _subThread = null;

        /// <summary>
        /// Drains _subQueue while m_bStartTD holds. After the first request written in a pass, each
        /// further request waits 1 s, and the thread sleeps 1 s whenever the queue is empty.
        /// </summary>
        void SendRequest()
        {
            if (IsTraceLog)
                OnTraceLog?.Invoke(string.Format("{0}--行情Api 啟用訂閱Queue", System.DateTime.Now.ToLocalTime()));
            while (m_bStartTD)
            {
                bool bHasRetry = false;

                while (_subQueue.Count > 0)
                {
                    try
                    {
                        if (bHasRetry)
                        {
                            Thread.Sleep(1000);
                        }

                        String cReq;
                        lock (_subQueueLock)
                            cReq = _subQueue.Dequeue();

                        // BinaryWriter.Write(byte[]) sends the raw bytes with no length prefix. A
                        // request whose write throws has already been dequeued, so it is logged
                        // and not retried.
                        m_Writer.Write(Encoding.Default.GetBytes(cReq));
                        bHasRetry = true;
                        OnLog?.Invoke(string.Format("{0}--行情Api 傳送 SendSubscribe({1}) -> OK", System.DateTime.Now.ToLocalTime(), cReq));
                    }
                    catch (Exception ex)
                    {
                        OnErrorLog?.Invoke(string.Format("{0}--行情Api 傳送失敗 {1}\n{2}", System.DateTime.Now.ToLocalTime(), ex.Message, ex.StackTrace));
                        continue;
                    }
                }
                Thread.Sleep(1000);
            }
            if (IsTraceLog)
                OnTraceLog?.Invoke(string.Format("{0}--行情Api 停止訂閱Queue", System.DateTime.Now.ToLocalTime()));
        }

        private void OnThread()
        {
            if (IsTraceLog)
                OnTraceLog?.Invoke(string.Format("{0}--行情Api 處理行情連線OnThread Connect....", System.DateTime.Now.ToLocalTime()));
            
            if (m_strName == null)
            {
                OnConnectState?.Invoke(-1, "PipeName is null");
                OnErrorLog?.Invoke(string.Format("{0}--行情Api 處理行情連線OnThread -> Error:msg(PipeName is null)", System.DateTime.Now.ToLocalTime()));
                return;
            }

            // Retries the connect a second apart until it succeeds or IsStop is set; with no
            // timeout, Connect blocks until the server exists.
            while (true)
            {
                try
                {
                    if(IsStop)
                    {
                        OnConnectState?.Invoke(0, "關閉連線 OK");
                        return;
                    }

                    // The pipe targets the local server ".", and is opened InOut for requests and
                    // quotes. It is Asynchronous so the BeginRead chain can run.
                    if (m_Pipe == null)
                        m_Pipe = new NamedPipeClientStream(".", m_strName, PipeDirection.InOut, PipeOptions.Asynchronous);
                    if (m_Pipe.IsConnected == false)
                    {
                        if (m_iConnectTimeout != 0)
                            m_Pipe.Connect(m_iConnectTimeout);
                        else
                            m_Pipe.Connect();
                    }
                }
                catch (UnauthorizedAccessException ue)
                {
                    // Access denial and other failures report state -1 and a timeout reports -2.
                    // Each failure is followed by a 1 s wait before the next attempt.
                    OnConnectState?.Invoke(-1, ue.Message);
                    OnErrorLog?.Invoke(string.Format("{0}--行情Api 處理行情連線OnThread -> Error:msg({1})", System.DateTime.Now.ToLocalTime(), ue.Message));
                    Thread.Sleep(1000);
                    continue;
                }
                catch (TimeoutException te)
                {
                    OnConnectState?.Invoke(-2, te.Message);
                    OnErrorLog?.Invoke(string.Format("{0}--行情Api 處理行情連線OnThread -> Error:msg({1})", System.DateTime.Now.ToLocalTime(), te.Message));
                    Thread.Sleep(1000);
                    continue;
                }
                catch (Exception e)
                {
                    OnConnectState?.Invoke(-1, e.Message);
                    OnErrorLog?.Invoke(string.Format("{0}--行情Api 處理行情連線OnThread -> Error:msg({1})", System.DateTime.Now.ToLocalTime(), e.Message));
                    Thread.Sleep(1000);
                    continue;
                }
                break;
            }
            if (IsTraceLog)
                OnTraceLog?.Invoke(string.Format("{0}--行情Api 處理行情連線OnThread -> OK", System.DateTime.Now.ToLocalTime()));
            // A successful connect is announced with state 1; without a handler, the missing
            // handler is logged as an error.
            if (OnConnectState != null)
                OnConnectState(1, "Connect Pipe OK");
            else
                OnErrorLog?.Invoke(string.Format("{0}--行情Api 處理行情連線OnThread -> Error: OnConnectState is null", System.DateTime.Now.ToLocalTime()));

            m_Writer = new System.IO.BinaryWriter(m_Pipe);
            m_Reader = new System.IO.StreamReader(m_Pipe);
            // The flag must be true before the workers start, or their loops would exit on the
            // first check. The read chain starts last, once all consumers are running.
            m_bStartTD = true;
            _subThread = new Thread(this.SendRequest);
            _subThread.IsBackground = true;
            _subThread.Start();
            m_QuoteThread = new Thread(this.Run_Quote);
            m_QuoteThread.IsBackground = true;
            m_QuoteThread.Start();
            m_DisplayThread = new Thread(this.Run_Display);
            m_DisplayThread.IsBackground = true;
            m_DisplayThread.Start();
            m_Pipe.BeginRead(szBuf, 0, iLength, new AsyncCallback(ReadPipe), m_Pipe);

        }

        /* ------------------------------------- */
        #region Helper
        private object RawDeserializeEx(byte[] rawdatas, Type anytype)
        {

            if (IsTraceLog)
                OnTraceLog?.Invoke(string.Format("{0}--行情Api 解行情資料 RawDeserializeEx({1},{2})", System.DateTime.Now.ToLocalTime(), rawdatas, anytype));
            // Returns null when the array is shorter than the structure. Otherwise the array is
            // pinned while Marshal copies its leading bytes into a new boxed instance of the type.
            int rawsize = Marshal.SizeOf(anytype);

            if (rawsize > rawdatas.Length)
                return null;

            GCHandle gch = GCHandle.Alloc(rawdatas, GCHandleType.Pinned);

            object retobj = Marshal.PtrToStructure(gch.AddrOfPinnedObject(), anytype);

            gch.Free();

            return retobj;

        }
        #endregion




        public int FunSubscribeCommodity(string cExch, string cComm, bool bSub, bool bWM)
        {
            if (IsTraceLog)
                OnTraceLog?.Invoke(string.Format("{0}--行情Api (解)訂閱行情 FunSubscribeCommodity({1},{2},{3},{4})", System.DateTime.Now.ToLocalTime(), cExch, cComm, bSub, bWM));

            // Only queues the request; the counts change and any pipe request is made later on the
            // Run_Quote thread. bWM true counts a wash subscriber and false a display subscriber.
            // Returns -1 when 1000 requests are already pending.
            sSubCommQuote SSC = new sSubCommQuote();
            SSC.cExch = cExch;
            SSC.cComm = cComm;
            SSC.bWM = bWM;
            SSC.bSub = bSub;

            if (_CycSubQuote.Enqueue(SSC) == false)
            {
                OnErrorLog?.Invoke(string.Format("{0}--行情Api _CycSubQuote Overflow FunSubscribeCommodity({1},{2},{3},{4})", System.DateTime.Now.ToLocalTime(), cExch, cComm, bSub, bWM));
                return -1;
            }
            return 0;
        }
        private void FunPutQuote(string cExch, string cComm, double dbPrice)
        {
            // The key joins exchange and commodity with a colon, as in "EX:SYM". Each new price
            // replaces the last.
            string cKeyQuoteDic = cExch + ":" + cComm;
            lock (_quoteDicLock)
            {
                QuoteDictionary[cKeyQuoteDic] = dbPrice;
            }
        }

        /// <summary>
        /// Returns true with the last stored price for that exchange and commodity. With no price
        /// yet it returns false and dbPri is 0.
        /// </summary>
        public bool FunGetQuote(string cExch, string cComm, out double dbPri)
        {
            string cKeyQuoteDic = cExch + ":" + cComm;
            lock (_quoteDicLock)
                if (QuoteDictionary.TryGetValue(cKeyQuoteDic, out dbPri))
                    return true;
            return false;
        }
        /* ------------------------------------- */
        private void Run_Display()
        {
            // Keeps only the newest quote per commodity between flushes, so three ticks for one
            // commodity within a second yield one OnDisplay carrying the last. Takes one tick per
            // pass and sleeps 100 ms when none wait. A flush happens once the clock reaches
            // dtLast, which then moves 1 s ahead. The first pass flushes at once, since dtLast
            // starts at the current time.
            Dictionary<string, sDisPlayQuote> cDisplayQuote = new Dictionary<string, sDisPlayQuote>();
            DateTime dtTime, dtLast;

            dtLast = System.DateTime.Now;
            while (m_bStartTD == true)
            {
                try
                {
                    if (m_DpQueue.Count > 0)
                    {
                        sDisPlayQuote D;
                        D = new sDisPlayQuote();
                        TickData TSA = (TickData)m_DpQueue.Dequeue();
                        D.cExch = TSA.Exch;
                        D.cComm = TSA.Symb;
                        D.dAskPri = TSA.AskPrice;
                        D.dBidPri = TSA.BidPrice;
                        D.dDealPri = TSA.LastPrice;
                        cDisplayQuote[D.cComm] = D;
                    }
                    else Thread.Sleep(100);

                    dtTime = System.DateTime.Now;
                    if (dtTime >= dtLast)
                    {
                        foreach (KeyValuePair<string, sDisPlayQuote> kvp in cDisplayQuote)
                            OnDisplay?.Invoke(kvp.Value.cExch, kvp.Value.cComm, kvp.Value.dDealPri, kvp.Value.dBidPri, kvp.Value.dAskPri);

                        dtLast = dtTime.AddSeconds(1);
                        cDisplayQuote.Clear();
                    }
                }
                catch (Exception e)
                {
                    OnErrorLog?.Invoke(string.Format("{0}--行情Api Run_Display Exception: msg({1})\n{2}", System.DateTime.Now.ToLocalTime(), e.Message, e.StackTrace));
                }
            }
        }
    }
    /// <summary>
    /// Paired bit masks for existence and update flags. The checks unbox the fields to long, so T
    /// must box as a long (or an enum backed by long).
    /// </summary>
    public struct Mdcs_Quot_FlagBase<T>
    {
        public T Exist;   /* 存在旗標 */
        public T Update;  /* 更新旗標 */

        /* ------------------------------------- */
        public bool IsExistAll(T flag)
        {
            long field = (long)(object)Exist;
            long check = (long)(object)flag;

            // Every bit of flag must be set: Exist 0b0110 with flag 0b0010 gives true, and with
            // flag 0b0011 gives false.
            return (field & check) == check;
        }
        public bool IsExistSome(T flag)
        {
            long field = (long)(object)Exist;
            long check = (long)(object)flag;

            // True when at least one bit of flag is set: Exist 0b0110 with flag 0b0011 gives true.
            return (field & check) > 0x0000000000000000;
        }
        /* ------------------------------------- */
        public bool IsUpdateAll(T flag)
        {
            long field = (long)(object)Update;
            long check = (long)(object)flag;

            // Same all-bits test as IsExistAll, applied to the Update mask.
            return (field & check) == check;
        }
        public bool IsUpdateSome(T flag)
        {
            long field = (long)(object)Update;
            long check = (long)(object)flag;

            // Same any-bit test as IsExistSome, applied to the Update mask.
            return (field & check) > 0x0000000000000000;
        }
    }
}
