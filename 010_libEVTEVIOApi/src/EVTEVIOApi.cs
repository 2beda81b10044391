/*
 * Runs a price-trigger engine on one background thread. Callers push ticks through FunTickInsert,
 * and add, delete or modify trigger orders through FunSubscribeWM; both methods only enqueue into
 * bounded ring queues. The worker thread drains those queues into two books, each keyed by
 * exchange and then commodity: one holds orders that fire when the price falls to them, the other
 * orders that fire when it rises to them. Each tick is checked against both books, fired orders
 * are reported through OnSubscribeWM, and that many entries are dropped from the head of the book.
 * Dispose only clears the flag that ends the worker loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace libEVTEVIOApi
{
    public class EVTEVIOApi : IDisposable
    {
        #region delegate

        //狀態顯示事件
        public delegate void OnSubscribeWMStateEvent(int iOrderId, string symbol, int iADM, int iState);

        //洗價事件
        public delegate void OnSubscribeWMEvent(int iOrderId, string symbol, double val, EnLimitStop iMakLimit);

        //　收尾事件
        public delegate void OnSubscribeQuoteEvent(string cExch, string cComm, int count = 1);
        public delegate void OnUnSubscribeQuoteEvent(string cExch, string cComm, int count = 1);

        //Error log事件
        public delegate void OnErrorLogEvent(string cMsg);

        //Trace log事件
        public delegate void OnTraceLogEvent(string cMsg);
        #endregion
        #region const
        /// <summary>
        /// The constructor compares its argument to this value with ordinal string equality, and
        /// any other value, null included, makes construction throw.
        /// </summary>
        private const string _ALLOW_KEY = "827A47D3-F6E8-4D77-A60A-08B022723A6A";
        #endregion

        #region Events declare
        /// <summary>
        /// Raised on the worker thread after each add, delete or modify request, with iState 1 on
        /// success and 0 otherwise.
        /// </summary>
        public event OnSubscribeWMStateEvent OnSubscribeWMState;
        /// <summary>
        /// Raised on the worker thread once per fired order, carrying the tick's last price rather
        /// than the order price.
        /// </summary>
        public event OnSubscribeWMEvent OnSubscribeWM;
        /// <summary>
        /// OnSubscribeQuote is raised once per accepted add; OnUnSubscribeQuote is raised once per
        /// accepted delete and once per tick that fires orders, with the number of entries removed.
        /// </summary>
        public event OnUnSubscribeQuoteEvent OnSubscribeQuote;
        public event OnUnSubscribeQuoteEvent OnUnSubscribeQuote;
        public event OnErrorLogEvent OnErrorLog;
        public event OnTraceLogEvent OnTraceLog;
        #endregion

        #region declare
        //產生行情Queue
        private CycleQueue _CycQQuote = new CycleQueue(10000);
        /// <summary>
        /// Set by FunSetTraceLog and read by the worker on each tick and request; it gates every
        /// OnTraceLog call.
        /// </summary>
        private bool IsTraceLog = false;

        // 0:上方單; 1:下方單-- sType
        private CycleQueue[] _CycQType = new CycleQueue[2] { new CycleQueue(5000), new CycleQueue(5000) };

        //是否啟動thread, 當不啟動一律跳離回圈.  True:啟動; False:關閉
        private bool _bStartTd = false;

        /// <summary>
        /// Created in the constructor as a background thread, so it does not keep the process
        /// alive.
        /// </summary>
        private Thread _Td_Run_Wash_Pri = null;
        private ThreadStart _TS_Run_Wash_Pri = null;
        #endregion

        #region 建構

        /// <summary>
        /// Throws ArgumentException before any thread is created when the key does not match.
        /// Otherwise the worker is already running when the constructor returns, before any handler
        /// can be attached.
        /// </summary>
        public EVTEVIOApi(string allowKey)
        {
            if (allowKey != _ALLOW_KEY)
            {
                throw new ArgumentException(string.Format("無法啟用洗價API[{0}]", "EVTEVIOApi"));
            }
            _TS_Run_Wash_Pri = new ThreadStart(Run_Washing_Pri);
            _Td_Run_Wash_Pri = new Thread(_TS_Run_Wash_Pri);
            _Td_Run_Wash_Pri.IsBackground = true;
            Start();
        }

        #endregion

        #region 對外方法
        public void FunSetTraceLog(bool isEnable)
        {
            IsTraceLog = isEnable;
        }

        private void Start()
        {
            //調Thread 開始
            _bStartTd = true;
            funThreadStart();
        }
        #endregion

        #region 內部方法
        /// <summary>
        /// Checks one tick against one book. A top book is kept in descending dPrice1 order and
        /// fires when the tick falls to or below its head price. A bottom book is kept ascending
        /// and fires when the tick rises to or above it. Orders that fail the time window or the
        /// price band are logged and skipped without stopping the scan. Each fired order bumps
        /// iRemoveIndex and goes to OnSubscribeWM, or is logged when no handler is attached.
        /// </summary>
        private void FunProcessJudgeWM(ref Dictionary<string, Dictionary<string, sWMOrderUnion>> m_Order, TQuotPipeData TQPD)
        {
            string logMsg = string.Empty;

            string strExch = TQPD.strExch;
            string strCmdy = TQPD.strCmdy;

            logMsg = string.Format("{0}--洗價機 洗價行情 (交易所:{1} 商品:{2} 日期:{3} 時間:{4} 市價:{5})", DateTime.Now.ToLocalTime(), strExch, strCmdy, TQPD.Date, TQPD.Time, TQPD.LastPrice);

            Dictionary<string, sWMOrderUnion> Dic_WM;
            sWMOrderUnion swmou;
            if (m_Order.TryGetValue(strExch, out Dic_WM))
            {
                if (Dic_WM.TryGetValue(strCmdy, out swmou))
                {
                    if (IsTraceLog)
                    {
                        logMsg += $"-> 洗價機有此商品(bTop:{swmou.bTop}, dTouchPrice{swmou.dTouchPrice})";
                        OnTraceLog?.Invoke(logMsg);
                    }

                    //iRemoveIndex 紀錄符合價格及時間條件的索引值
                    int iRemoveIndex = 0;
                    // Example: a top book [105, 100, 95] with dTouchPrice 105 and a tick at 101.
                    // 105 >= 101 enters this branch and 105 fires; then 100 < 101 stops the scan.
                    // One entry is removed and dTouchPrice becomes 100.
                    if (swmou.bTop && swmou.dTouchPrice >= TQPD.LastPrice)
                    {
                        //順向找計算需移除的min, 防止回補大於第一筆觸及價格
                        //找出小於市價者移除, 大於市價者不任何動作.
                        //因為第一筆小於市價者, 其他必小於所以移除第一筆
                        foreach (sWMOrder a in swmou.LWMO)
                        {
                            // The list is descending, so once one price is below the tick, no
                            // later entry can be touched.
                            if (a.dPrice1 < TQPD.LastPrice) break;

                            if (!FunProcessRangeTime(TQPD.Time, a.iStartTime, a.iEndTime))
                            {
                                OnErrorLog?.Invoke(string.Format("{0}--洗價機 超出設定洗價時間範圍(序號:{1} 交易所:{2} 商品:{3} 價格:{4} 市價:{5} 設定洗價時間:{6}-{7} 市價時間:{8})", DateTime.Now.ToLocalTime(), a.iOrderId, strExch, strCmdy, a.dPrice1, TQPD.LastPrice, a.iStartTime, a.iEndTime, TQPD.Time));
                                continue;
                            }

                            if (!FunProcessRangePrice(TQPD.LastPrice, a.dPrice1, a.dRangePrice))
                            {
                                // Band failures are logged only when the tick price is positive
                                // and the touch price is non-zero.
                                if (TQPD.LastPrice > 0 && swmou.dTouchPrice != 0)
                                {
                                    OnErrorLog?.Invoke(string.Format("{0}--洗價機 設定價格範圍超出市場價格(序號:{1} 交易所:{2} 商品:{3} 價格:{4} 市價:{5})", DateTime.Now.ToLocalTime(), a.iOrderId, strExch, strCmdy, a.dPrice1, TQPD.LastPrice));
                                }
                                continue;
                            }

                            iRemoveIndex++;
                            //Subscribe OnSubscribeWM
                            if (IsTraceLog)
                            {
                                OnTraceLog?.Invoke(string.Format("{0}--洗價機 觸價 序號:{1} 交易所:{2} 商品:{3} 價格:{4} 單別:{5} 市價:{6}", DateTime.Now.ToLocalTime(), a.iOrderId, a.cExch, a.cComm, a.dPrice1, a.enLS, TQPD.LastPrice));
                            }
                            if (OnSubscribeWM != null)
                            {
                                OnSubscribeWM(a.iOrderId, a.cComm, TQPD.LastPrice, a.enLS);
                            }
                            else
                            {
                                OnErrorLog?.Invoke(string.Format("{0}--洗價機 查無可回傳OnSubscribeWM, 導致觸價無法回傳(序號:{1} 交易所:{2} 商品:{3} 價格:{4})", DateTime.Now.ToLocalTime(), a.iOrderId, strExch, strCmdy, a.dPrice1));
                            }

                        }//end foreach

                    }
                    else if (swmou.bTop == false && swmou.dTouchPrice <= TQPD.LastPrice)
                    {
                        //順向找計算需移除的min, 防止回補大於第一筆觸及價格
                        //找出小於市價者移除, 大於市價者不任何動作.
                        //因為第一筆小於市價者, 其他必小於所以移除第一筆
                        foreach (sWMOrder a in swmou.LWMO)
                        {
                            // Mirror of the top branch: the bottom list is ascending, so the scan
                            // stops at the first price above the tick. Example: [95, 100, 105]
                            // with touch 95 and a tick at 99. 95 fires, 100 > 99 stops the scan,
                            // and touch becomes 100.
                            if (a.dPrice1 > TQPD.LastPrice) break;

                            if (!FunProcessRangeTime(TQPD.Time, a.iStartTime, a.iEndTime))
                            {
                                OnErrorLog?.Invoke(string.Format("{0}--洗價機 超出設定洗價時間範圍(序號:{1} 交易所:{2} 商品:{3} 價格:{4} 市價:{5} 設定洗價時間:{6}-{7} 市價時間:{8})", DateTime.Now.ToLocalTime(), a.iOrderId, strExch, strCmdy, a.dPrice1, TQPD.LastPrice, a.iStartTime, a.iEndTime, TQPD.Time));
                                continue;
                            }

                            if (!FunProcessRangePrice(TQPD.LastPrice, a.dPrice1, a.dRangePrice))
                            {
                                if (TQPD.LastPrice > 0 && swmou.dTouchPrice != 0)
                                {
                                    OnErrorLog?.Invoke(string.Format("{0}--洗價機 設定價格範圍超出市場價格(序號:{1} 交易所:{2} 商品:{3} 價格:{4} 市價:{5})", DateTime.Now.ToLocalTime(), a.iOrderId, strExch, strCmdy, a.dPrice1, TQPD.LastPrice));
                                }
                                continue;
                            }

                            iRemoveIndex++;
                            //Subscribe OnSubscribeWM
                            if (IsTraceLog)
                            {
                                OnTraceLog?.Invoke(string.Format("{0}--洗價機 觸價 序號:{1} 交易所:{2} 商品:{3} 價格:{4} 單別:{5} 市價:{6}", DateTime.Now.ToLocalTime(), a.iOrderId, a.cExch, a.cComm, a.dPrice1, a.enLS, TQPD.LastPrice));
                            }
                            if (OnSubscribeWM != null)
                            {
                                OnSubscribeWM(a.iOrderId, a.cComm, TQPD.LastPrice, a.enLS);
                            }
                            else
                            {
                                OnErrorLog?.Invoke(string.Format("{0}--洗價機 查無可回傳OnSubscribeWM, 導致觸價無法回傳(序號:{1} 交易所:{2} 商品:{3} 價格:{4})", DateTime.Now.ToLocalTime(), a.iOrderId, strExch, strCmdy, a.dPrice1));
                            }

                        }//end foreach

                    }

                    if (iRemoveIndex > 0)
                    {
                        // Reads the head before RemoveRange, which may empty the list, and reports
                        // how many entries leave the book.
                        OnUnSubscribeQuote?.Invoke(swmou.LWMO[0].cExch, swmou.LWMO[0].cComm, iRemoveIndex);
                    }

                    //刪除list內的element
                    swmou.LWMO.RemoveRange(0, iRemoveIndex);
                    // LWMO and LOrderId are parallel lists, so the same span is removed from both
                    // to keep their indices aligned.
                    swmou.LOrderId.RemoveRange(0, iRemoveIndex);

                    if (swmou.LWMO.Count > 0)
                    {
                        // The head is the next price to watch; 0 marks an emptied book.
                        swmou.dTouchPrice = swmou.LWMO[0].dPrice1;
                    }
                    else
                    {
                        swmou.dTouchPrice = 0;
                        //若PriceList = 0, 都要清
                        swmou.LWMO.Clear();
                        swmou.LOrderId.Clear();
                    }

                    // sWMOrderUnion is a struct, so swmou is a copy and the new dTouchPrice would
                    // be lost unless written back. The lists are shared references and were
                    // already changed in place.
                    Dic_WM[strCmdy] = swmou;
                    m_Order[strExch] = Dic_WM;
                }
                else
                {
                    if (IsTraceLog)
                    {
                        logMsg += "-> 洗價機無此商品";
                        OnTraceLog?.Invoke(logMsg);
                    }
                }
            }
            else
            {
                if (IsTraceLog)
                {
                    logMsg += "-> 洗價機無此交易所";
                    OnTraceLog?.Invoke(logMsg);
                }
            }
        }


        /// <summary>
        /// Applies one add (ADM 0), delete (1) or modify (2) request to a book, keyed by iOrderId
        /// within one exchange and commodity. Any other ADM value changes nothing and counts as a
        /// failure. Each call ends by raising OnSubscribeWMState with the outcome.
        /// </summary>
        private void FunProcessSubscribeWM(ref Dictionary<string, Dictionary<string, sWMOrderUnion>> m_Order, sWMOrder sOrder)
        {
            string logMsg = string.Empty;
            logMsg = string.Format("{0}--洗價機 處理訂閱洗價商品:(ADM:{1} 序號:{2} 交易所:{3} 商品:{4} 價格:{5} 單別:{6})",
                DateTime.Now.ToLocalTime(), sOrder.ADM, sOrder.iOrderId, sOrder.cExch, sOrder.cComm, sOrder.dPrice1.ToString(), sOrder.enLS.ToString());

            Dictionary<string, sWMOrderUnion> Dic_WM;
            string strExch = sOrder.cExch;
            string strCmdy = sOrder.cComm;
            int FindIndex = -1;
            int iSuccessCount = 0;

            //找此交易所是否存在
            if (!m_Order.TryGetValue(strExch, out Dic_WM))
            {
                //交易所不存在時新增
                Dic_WM = new Dictionary<string, sWMOrderUnion>();
            }

            //找此商品是否存在
            sWMOrderUnion swmou;
            // A new commodity entry takes its direction from the first order's type. Each book is
            // fed from one queue whose order types share a direction, so the flag matches every
            // later order in that book.
            if (!Dic_WM.TryGetValue(strCmdy, out swmou))
            {
                //商品不存在時新增
                swmou = new sWMOrderUnion();
                swmou.dTouchPrice = 0;
                swmou.LWMO = new List<sWMOrder>(20);
                swmou.LOrderId = new List<int>(20);

                switch (sOrder.enLS)
                {
                    case EnLimitStop.LimitBuy:     //Limit Buy
                    case EnLimitStop.StopSell:     //Stop Sell
                    case EnLimitStop.StopLimitSell:     //Stop Limit SellN
                        swmou.bTop = true;
                        break;
                    case EnLimitStop.LimitSell:     //Limit Sell
                    case EnLimitStop.StopBuy:      //Stop Buy
                    case EnLimitStop.StopLimitBuy:     //Stop Limit Buy
                        swmou.bTop = false;
                        break;
                    default:    //Unknown
                        swmou.bTop = true;
                        break;
                }
            }

            //找此OrderId是否存在
            try
            {
                List<int> L_OrdId = swmou.LOrderId;
                // This index into LOrderId also indexes LWMO, because both lists are inserted into
                // and removed from at the same positions.
                FindIndex = L_OrdId.FindIndex(x => x == sOrder.iOrderId);
            }
            catch (Exception)
            {//搜尋在LOrderId,所以和LWMO不會有錯誤
             //無找到FindIndex=-1
                FindIndex = -1;
            }

            //判斷訂單動類作型別
            switch (sOrder.ADM)
            {
                case 0:
                    if (FindIndex != -1)
                    {
                        logMsg += " -> 序號已經存在，無法新增";
                        OnErrorLog?.Invoke(logMsg);
                    }
                    else
                    {
                        // Finds the insertion point that keeps the sort order. The new order goes
                        // past every strictly better price, so it lands ahead of existing orders
                        // at the same price. Example: for a top list [105, 100, 100], adding 100
                        // gives index 1.
                        FindIndex = 0;
                        foreach (sWMOrder a in swmou.LWMO)
                        {
                            if (swmou.bTop)
                            {
                                if (a.dPrice1 > sOrder.dPrice1)
                                {
                                    FindIndex++;
                                    continue;
                                }
                                else break;
                            }
                            else
                            {
                                if (a.dPrice1 < sOrder.dPrice1)
                                {
                                    FindIndex++;
                                    continue;
                                }
                                else break;
                            }
                        }

                        //Subscribe Quote
                        OnSubscribeQuote?.Invoke(sOrder.cExch, sOrder.cComm, 1);

                        swmou.LWMO.Insert(FindIndex, sOrder);
                        swmou.LOrderId.Insert(FindIndex, sOrder.iOrderId);
                        iSuccessCount = 1;
                        logMsg += " -> 新增 OK";
                    }
                    break;
                case 1:
                    if (FindIndex == -1)
                    {
                        logMsg += " -> 序號已經不存在，無法刪除";
                        OnErrorLog?.Invoke(logMsg);
                    }
                    else
                    {
                        //remove Quote
                        OnUnSubscribeQuote?.Invoke(sOrder.cExch, sOrder.cComm, 1);

                        var a = swmou.LWMO[FindIndex];
                        swmou.LWMO.RemoveAt(FindIndex);
                        swmou.LOrderId.RemoveAt(FindIndex);
                        iSuccessCount = 1;
                        logMsg += " -> 刪除 OK";
                    }
                    break;
                case 2:    //修改   
                    if (FindIndex == -1)
                    {
                        logMsg += " -> 序號已經不存在，無法修改";
                        OnErrorLog?.Invoke(logMsg);
                    }
                    else
                    {
                        //先刪除在新增
                        swmou.LWMO.RemoveAt(FindIndex);
                        swmou.LOrderId.RemoveAt(FindIndex);

                        // Modify re-sorts by the new price. No quote events fire here because the
                        // number of entries in the book does not change.
                        FindIndex = 0;
                        foreach (sWMOrder a in swmou.LWMO)
                        {
                            if (swmou.bTop)
                            {
                                if (a.dPrice1 > sOrder.dPrice1)
                                {
                                    FindIndex++;
                                    continue;
                                }
                                else break;
                            }
                            else
                            {
                                if (a.dPrice1 < sOrder.dPrice1)
                                {
                                    FindIndex++;
                                    continue;
                                }
                                else break;
                            }
                        }

                        swmou.LWMO.Insert(FindIndex, sOrder);
                        swmou.LOrderId.Insert(FindIndex, sOrder.iOrderId);
                        iSuccessCount = 1;
                        logMsg += " -> 修改 OK";
                    }
                    break;
            }

            if (IsTraceLog)
            {
                OnTraceLog?.Invoke(logMsg);
            }

            // Only a successful request stores the union, and any exchange dictionary created
            // above, into the book, so a failed request leaves no empty entries. dTouchPrice is
            // refreshed only while entries remain.
            if (iSuccessCount == 1)
            {
                if (swmou.LWMO.Count > 0)
                {
                    swmou.dTouchPrice = swmou.LWMO[0].dPrice1;
                }

                Dic_WM[strCmdy] = swmou;
                m_Order[strExch] = Dic_WM;
            }

            OnSubscribeWMState?.Invoke(sOrder.iOrderId, sOrder.cComm, sOrder.ADM, iSuccessCount);
        }
        #endregion

        #region 執行緒區
        /// <summary>
        /// Worker loop. The books are locals, so only this thread touches them. Each pass handles
        /// at most one tick and one request from each order queue. It sleeps 1 ms only when all
        /// three queues were empty at the check, so an idle loop does not spin.
        /// </summary>
        private void Run_Washing_Pri()
        {
            //初始化
            Dictionary<string, Dictionary<string, sWMOrderUnion>> m_OrderBid = new Dictionary<string, Dictionary<string, sWMOrderUnion>>();
            Dictionary<string, Dictionary<string, sWMOrderUnion>> m_OrderAsk = new Dictionary<string, Dictionary<string, sWMOrderUnion>>();

            while (_bStartTd)
            {
                //處理行情佇列
                if (_CycQQuote.Count > 0)
                {
                    // Unboxes the queued struct; the quote queue is filled only by FunTickInsert
                    // with TQuotPipeData values.
                    TQuotPipeData TtQuotePipeData = (TQuotPipeData)(_CycQQuote.Dequeue());
                    // A tick is matched against both books, since either one can hold orders for
                    // the commodity.
                    FunProcessJudgeWM(ref m_OrderBid, TtQuotePipeData);
                    FunProcessJudgeWM(ref m_OrderAsk, TtQuotePipeData);
                }
                else if (_CycQQuote.Count <= 0 && _CycQType[0].Count <= 0 && _CycQType[1].Count <= 0)
                {
                    System.Threading.Thread.Sleep(1);
                }

                //處理上方洗價訂單
                if (_CycQType[0].Count > 0)
                {
                    sWMOrder szWMOrderData = (sWMOrder)(_CycQType[0].Dequeue());
                    FunProcessSubscribeWM(ref m_OrderBid, szWMOrderData);
                }

                //處理下方洗價訂單
                if (_CycQType[1].Count > 0)
                {
                    sWMOrder szWMOrderData = (sWMOrder)(_CycQType[1].Dequeue());
                    FunProcessSubscribeWM(ref m_OrderAsk, szWMOrderData);
                }

            } //end thread while
        }
        #endregion
        #region Washing Functins
        /// <summary>
        /// dRangePrice is a fraction of the order price, and 0 disables the check. Example: an
        /// order at 100 with range 0.02 accepts ticks from 98 to 102 inclusive and rejects 103.
        /// </summary>
        private bool FunProcessRangePrice(double dMakPri, double dOdPri, double dRangePrice)
        {
            if (dRangePrice == 0) return true;

            if (dMakPri > dOdPri * (1 + dRangePrice) ||
                dMakPri < dOdPri * (1 - dRangePrice))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// FunProcessRangeTime
        /// </summary>
        /// <param name="DealTime">市價時間 int</param>
        /// <param name="StartTime">設定開始時間 int</param>
        /// <param name="EndTime">設定結束時間 int</param>
        /// <returns>true則洗價, false則略過</returns>
        private bool FunProcessRangeTime(int DealTime, int StartTime, int EndTime)
        {
            //時間不設限, 若只有設一個時間無動作.
            if (StartTime == EndTime || StartTime == -1 || EndTime == -1) return true;

            // Times compare as plain integers. A start before the end is an inclusive window;
            // otherwise the window wraps past the largest value. Example: with start 2200 and end
            // 500, 2300 and 300 pass and 1200 fails.
            if (StartTime < EndTime)
            {
                if (DealTime >= StartTime && DealTime <= EndTime)
                {
                    return true;
                }
            }
            else
            {
                if (DealTime >= StartTime || DealTime <= EndTime)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Thread Function
        /// <summary>
        /// Blocks until the worker returns, which requires _bStartTd to be cleared first. Join on a
        /// thread that was never started throws, and that is logged instead.
        /// </summary>
        private void funThreadStop()
        {
            try
            {
                _Td_Run_Wash_Pri.Join();
            }
            catch (Exception e)
            {
                OnErrorLog?.Invoke(string.Format("{0}--洗價機 洗價Thread Stop Error! Msg:{1}", DateTime.Now.ToLocalTime(), e.Message));
            }
        }

        /// <summary>
        /// Starts the worker unless it reports Running or WaitSleepJoin. This runs from the
        /// constructor, so the error path fires before any OnErrorLog handler can be attached.
        /// </summary>
        private void funThreadStart()
        {
            if (_Td_Run_Wash_Pri.ThreadState != System.Threading.ThreadState.Running &&
                _Td_Run_Wash_Pri.ThreadState != System.Threading.ThreadState.WaitSleepJoin)
            {
                Console.WriteLine("Treadstart {0} {1} ", _Td_Run_Wash_Pri.ThreadState, _Td_Run_Wash_Pri.ToString());
                _Td_Run_Wash_Pri.Start();
            }
            else
            {
                OnErrorLog?.Invoke(string.Format("{0}--洗價機 洗價Thread無法啟動! Msg:({1},{2},{3},{4})", DateTime.Now.ToLocalTime(), ThreadState.Running, _Td_Run_Wash_Pri.ThreadState, ThreadState.WaitSleepJoin, _Td_Run_Wash_Pri.ThreadState));
            }
        }
        #endregion

        #region public
        /// <summary>
        /// Only enqueues; matching happens later on the worker. Returns false when the 10000-slot
        /// quote queue is full, and the tick is then dropped.
        /// </summary>
        public bool FunTickInsert(string cExch, string cComm, int iTickDate, int iTickTime, double dTickPrice)
        {
            //行情進入
            TQuotPipeData quotePipeData = new TQuotPipeData();

            quotePipeData.strExch = cExch;
            quotePipeData.strCmdy = cComm;
            quotePipeData.Date = iTickDate;
            quotePipeData.Time = iTickTime;

            quotePipeData.LastPrice = dTickPrice;

            if (_CycQQuote.Enqueue(quotePipeData))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only enqueues the request; its result arrives later through OnSubscribeWMState. Returns
        /// 0 once routed and -11 for an EnLimitStop value outside the six handled types.
        /// </summary>
        public int FunSubscribeWM(
            int OrderID,
            string cExch,
            string cComm,
            EnLimitStop OdType,
            double dPrice1, //OD_PRICE1
            double dRangePrice, //OD_PRICE2--
            int ADM,
            int StartTime,
            int EndTime)
        {
            //接收委託單進入

            sWMOrder szWMOrderData = new sWMOrder();

            szWMOrderData.iOrderId = OrderID;
            szWMOrderData.cExch = cExch;
            szWMOrderData.cComm = cComm;
            szWMOrderData.enLS = OdType;
            szWMOrderData.dPrice1 = dPrice1;
            szWMOrderData.dRangePrice = dRangePrice;
            szWMOrderData.ADM = ADM;
            szWMOrderData.iStartTime = StartTime;
            szWMOrderData.iEndTime = EndTime;

            // Types that fire when the price falls to them go to queue 0 and the top book; types
            // that fire when it rises go to queue 1 and the bottom book.
            switch (OdType)
            {
                case EnLimitStop.LimitBuy:    //Limit Buy
                case EnLimitStop.StopSell:    //Stop Sell
                case EnLimitStop.StopLimitSell:    //Stop Limit Sell
                    _CycQType[0].Enqueue(szWMOrderData);
                    break;
                case EnLimitStop.LimitSell:    //Limit Sell
                case EnLimitStop.StopBuy:    //Stop Buy
                case EnLimitStop.StopLimitBuy:    //Stop Limit Buy
                    _CycQType[1].Enqueue(szWMOrderData);
                    break;
                default:
                    return -11;
            }

            return 0;
        }
        #endregion
        #region IDispose
        #region IDisposable Support
        private bool disposedValue = false; // 偵測多餘的呼叫

        /// <summary>
        /// Only clears the run flag. The worker leaves its loop at the next check and is not
        /// joined, so events can still be raised briefly after Dispose returns. Repeat calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                _bStartTd = false;
                disposedValue = true;
            }
        }

        ~EVTEVIOApi()
        {
            Dispose(false);
        }

        // 加入這個程式碼的目的在正確實作可處置的模式。
        public void Dispose()
        {
            // 請勿變更這個程式碼。請將清除程式碼放入上方的 Dispose(bool disposing) 中。
            Dispose(true);
        }
        #endregion
        #endregion
    }
}
