/*
 * Matches broker replies to pending orders on one background thread and updates each order's state
 * through reply handlers. Callers register an order under a key with OnOrderSend or OnOrderCancel,
 * which queue an OrderRegisterWork, and feed replies in through SendWork as ReplyWork items. A
 * reply that finds no suitable order is stashed by type and search key. It is retried when a
 * matching registration arrives, or when an earlier reply adds its ReportKey as a new key for the
 * order. The public On* methods set the order fields that TryGetOrder checks for later reply
 * types, CompleteOrder removes a finished order under all its keys, and idle passes discard
 * stashed replies past their ObsoleteTime.
 */
using Core.BusinessLogic.Collections;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Core.BaseBroker
{
    public class OrderPool
    {
        #region delegate
        public delegate void EventProcessReply(ReplyWork reply, Order order);
        public event EventProcessReply OnProcessSendReply;
        public event EventProcessReply OnProcessOrderReply;
        public event EventProcessReply OnProcessDealReply;
        public event EventProcessReply OnProcessCancelReply;

        public delegate void LogEvent(string msg);
        public LogEvent OnLog;
        #endregion

        /// <summary>
        /// Guards _orders, which WorkingOrders reads from other threads; Clear also takes it while
        /// emptying the stashes and queue.
        /// </summary>
        private object _orderLock = new object();
        /// <summary>
        /// Milliseconds without work after which an empty queue triggers ReplyGC instead of a 5 ms
        /// sleep.
        /// </summary>
        private const int LOWLOAD_SLEEPTIME = 250;
        /// <summary>
        /// One Order can sit under several keys, its registration key plus report keys added by
        /// replies, which is why WorkingOrders applies Distinct.
        /// </summary>
        protected Dictionary<string, Order> _orders = new Dictionary<string, Order>();
        /// <summary>
        /// Unmatched replies by reply type, then search key; a reply is filed under every one of
        /// its SearchKeys.
        /// </summary>
        protected Dictionary<ReplyType, Dictionary<string, List<ReplyWork>>> _replies = new Dictionary<ReplyType, Dictionary<string, List<ReplyWork>>>();
        protected Thread _workThread;
        protected CycleQueue<AOrderWork> _workQueue;
        protected DateTime LastWorkTime;
        public object CustumProperty { get; set; } = "";

        public OrderPool(int maxWorkLimit)
        {
            this._workQueue = new CycleQueue<AOrderWork>(maxWorkLimit);

            // Stash dictionaries are created by casting 0 to n-1, so ReplyType values must run
            // consecutively from zero.
            for (int i = 0; i < Enum.GetNames(typeof(ReplyType)).Count(); i++)
            {
                this._replies.Add((ReplyType)i, new Dictionary<string, List<ReplyWork>>());
            }

            this.LastWorkTime = DateTime.Now;
            // The worker starts at construction as a background thread and is the only consumer of
            // _workQueue.
            this._workThread = new Thread(ThreadWork);
            this._workThread.IsBackground = true;
            this._workThread.Start();
        }

        public Order[] WorkingOrders
        {
            get
            {
                Order[] ret;

                lock (this._orderLock)
                {
                    ret = this._orders.Values.Distinct().ToArray();
                }

                return ret;
            }
        }

        /// <summary>
        /// Takes the order found under the first matching SearchKey, then rejects it unless the
        /// previous stage has set its key. A Send reply needs SendingKey, an Order or Cancel reply
        /// needs AckKey (set by OnSendOk), and a Deal needs ReplyKey (set by OnOrderOk). A null
        /// result makes the caller stash the reply until its predecessor is handled.
        /// </summary>
        private Order TryGetOrder(ReplyWork reply)
        {
            Order order = null;
            foreach (string key in reply.SearchKeys)
            {
                if (this._orders.TryGetValue(key, out order)) break;
            }

            if (order == null) return null;

            switch (reply.ReplyType)
            {
                case ReplyType.Send:
                    if (string.IsNullOrEmpty(order.SendingKey)) return null;
                    break;
                case ReplyType.Order:
                case ReplyType.Cancel:
                    if (string.IsNullOrEmpty(order.AckKey)) return null;
                    break;
                case ReplyType.Deal:
                    if (string.IsNullOrEmpty(order.ReplyKey)) return null;
                    break;
            }

            return order;
        }

        /// <summary>
        /// Returns a new empty list when nothing is stashed; callers copy with ToArray because
        /// ProcessReply removes from the stored list while they loop.
        /// </summary>
        private List<ReplyWork> GetReplys(ReplyType type, string key)
        {
            List<ReplyWork> ret;
            if (this._replies[type].TryGetValue(key, out ret)) return ret;

            return new List<ReplyWork>();
        }

        /// <summary>
        /// The four known types count as handled even when no handler is attached, so the reply is
        /// still consumed.
        /// </summary>
        private bool InvokeReply(ReplyWork reply, Order order)
        {
            switch (reply.ReplyType)
            {
                case ReplyType.Send:
                    this.OnProcessSendReply?.Invoke(reply, order);
                    return true;

                case ReplyType.Order:
                    this.OnProcessOrderReply?.Invoke(reply, order);
                    return true;

                case ReplyType.Deal:
                    this.OnProcessDealReply?.Invoke(reply, order);
                    return true;

                case ReplyType.Cancel:
                    this.OnProcessCancelReply?.Invoke(reply, order);
                    return true;
            }

            return false;
        }

        /// <summary>
        /// After a handler runs, the reply leaves the stash and its ReportKey becomes another key
        /// for the order. Replies stashed under that key for each next type are then processed
        /// recursively, so a reply that arrived before its predecessor is handled right after it.
        /// </summary>
        private bool ProcessReply(ReplyWork reply)
        {
            if (reply == null) return false;
            Order order = this.TryGetOrder(reply);

            if (order == null) return false;

            if (this.InvokeReply(reply, order))
            {
                this.CompleteReply(reply);
                foreach (ReplyType nextPoolType in reply.NextPoolTypes)
                {
                    lock (this._orderLock)
                    {
                        // An existing entry for the ReportKey is kept as is, even if it maps to a
                        // different order.
                        if (!string.IsNullOrEmpty(reply.ReportKey) && !this._orders.ContainsKey(reply.ReportKey))
                            this._orders.Add(reply.ReportKey, order);
                    }

                    ReplyWork[] works = this.GetReplys(nextPoolType, reply.ReportKey).ToArray();

                    foreach (ReplyWork work in works)
                    {
                        this.ProcessReply(work);
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The first registration for a key wins; a repeated key is ignored.
        /// </summary>
        private void ProcessRegisterWork(OrderRegisterWork work)
        {
            lock (this._orderLock)
            {
                if (!this._orders.ContainsKey(work.Key)) this._orders.Add(work.Key, work.LinkedOrder);
            }
        }

        public void Clear()
        {
            lock (this._orderLock)
            {
                this._orders.Clear();
                foreach (var dic in _replies)
                {
                    dic.Value.Clear();
                }
                this._workQueue.Clear();
            }
        }

        /// <summary>
        /// Matches by reference and removes every key mapped to this instance, since one order can
        /// be filed under several keys.
        /// </summary>
        private void CompleteOrder(Order order)
        {

            lock (this._orderLock)
            {
                List<string> removeKeys = new List<string>();
                foreach (KeyValuePair<string, Order> pair in this._orders)
                {
                    if (object.ReferenceEquals(pair.Value, order))
                    {
                        removeKeys.Add(pair.Key);
                    }
                }

                foreach (string removeKey in removeKeys)
                {
                    this._orders.Remove(removeKey);
                }
            }
        }

        /// <summary>
        /// Emptied lists are left in place here and only dropped by ReplyGC.
        /// </summary>
        private void CompleteReply(ReplyWork reply)
        {
            Dictionary<string, List<ReplyWork>> replyDic = this._replies[reply.ReplyType];

            foreach (string key in reply.SearchKeys)
            {
                if (!replyDic.ContainsKey(key)) continue;
                if (!replyDic[key].Contains(reply)) continue;

                replyDic[key].Remove(reply);
            }
        }
        private void InsertReply(ReplyWork reply)
        {
            foreach (string key in reply.SearchKeys)
            {
                if (!this._replies[reply.ReplyType].ContainsKey(key))
                {
                    this._replies[reply.ReplyType][key] = new List<ReplyWork>();
                }

                this._replies[reply.ReplyType][key].Add(reply);
            }
        }

        /// <summary>
        /// Can be called from any thread; the work is handled later on the work thread.
        /// </summary>
        public void SendWork(AOrderWork reply)
        {
            this._workQueue.ThreadSafeEnqueue(reply);
        }

        private void ThreadWork()
        {
            while (true)
            {
                try
                {
                    AOrderWork work = this._workQueue.Dequeue();

                    // A null work means the queue was empty.
                    if (work == null)
                    {
                        // ReplyGC resets LastWorkTime, so while the queue stays empty it runs
                        // about every 250 ms with 5 ms sleeps in between.
                        if ((DateTime.Now - this.LastWorkTime).TotalMilliseconds > LOWLOAD_SLEEPTIME)
                        {
                            ReplyGC();
                            continue;
                        }

                        Thread.Sleep(5);
                        continue;
                    }

                    if (work is OrderRegisterWork)
                    {
                        OrderRegisterWork registerWork = work as OrderRegisterWork;
                        this.ProcessRegisterWork(registerWork);
                        // Replies that arrived before this registration are retried now that their
                        // key is known.
                        ReplyWork[] replyStash = this.GetReplys(registerWork.TargetPoolType, registerWork.Key).ToArray();

                        foreach (var reply in replyStash)
                        {
                            this.ProcessReply(reply);
                        }
                    }
                    else if (work is ReplyWork)
                    {
                        ReplyWork reply = work as ReplyWork;
                        if (!this.ProcessReply(reply))
                        {
                            // An unmatched reply waits under its search keys for a later
                            // registration or cascade.
                            this.InsertReply(reply);
                        }

                    }

                    // Only real work refreshes the idle timer.
                    this.LastWorkTime = DateTime.Now;
                }
                catch (Exception ex)
                {
                    // The exception is logged and the loop keeps going, so one failing work does
                    // not stop the thread.
                    OnLog?.Invoke(String.Format("[OrderPoolThreadError]:{0}|{1}|{2}", CustumProperty.ToString(), ex.Message, ex.StackTrace));
                }
            }
        }

        private void ReplyGC()
        {
            foreach (var stash in this._replies)
            {
                Dictionary<string, List<ReplyWork>> dic = stash.Value;
                List<ReplyWork> removeReplies = new List<ReplyWork>();
                string removeKey = "";
                foreach (var kk in dic)
                {
                    foreach (ReplyWork work in kk.Value)
                    {
                        // Replies are dropped once their ObsoleteTime is in the past, whether or
                        // not an order ever matched them.
                        if (work.ObsoleteTime < DateTime.Now)
                        {
                            removeReplies.Add(work);
                        }
                    }

                    foreach (ReplyWork removeReply in removeReplies)
                    {
                        kk.Value.Remove(removeReply);
                    }

                    if (kk.Value.Count <= 0)
                    {
                        removeKey = kk.Key;
                    }
                }

                if (!string.IsNullOrEmpty(removeKey)) stash.Value.Remove(removeKey);
            }

            this.LastWorkTime = DateTime.Now;
        }

        // 訂單防錯設計: 以系統key當唯一key

        public void OnOrderSend(string key, Order order)
        {
            // Registration goes through the queue, so the key becomes matchable only when the work
            // thread reaches it.
            OrderRegisterWork work = new OrderRegisterWork(key, order, ReplyType.Send);
            order.ReplyKeys[work.TargetPoolType] = key;
            order.SendingTime = DateTime.Now;
            order.State = OrderState.Sending;

            this.SendWork(work);
        }

        public void OnOrderCancel(string key, Order order)
        {
            OrderRegisterWork work = new OrderRegisterWork(key, order, ReplyType.Cancel);
            order.ReplyKeys[work.TargetPoolType] = key;
            order.State = OrderState.Canceling;

            this.SendWork(work);
        }

        public void OnSendOk(ReplyWork reply, Order order)
        {
            order.AckKey = reply.ReportKey;
            order.State = OrderState.SendOk;
            order.LastTime = DateTime.Now;
        }

        public void OnSendFailed(ReplyWork reply, Order order)
        {
            order.State = OrderState.SendFail;
            order.LastTime = DateTime.Now;
            // A failed send counts the whole ordered quantity as canceled before the order's keys
            // are dropped.
            order.CanceledQuantity = order.O_Quantity;
            this.CompleteOrder(order);
        }

        public void OnOrderOk(ReplyWork reply, Order order)
        {
            order.OrderNo = reply.OrderNo;
            order.State = OrderState.OrderOk;
            // The ReplyKey set here is what lets Deal replies match this order.
            order.ReplyKey = reply.ReportKey;
            order.LastTime = DateTime.Now;
        }

        public void OnOrderFailed(ReplyWork reply, Order order)
        {
            order.OrderNo = reply.OrderNo;
            order.ReplyKey = reply.ReportKey;
            order.State = OrderState.OrderFail;
            order.LastTime = DateTime.Now;
            order.CanceledQuantity = order.O_Quantity;
            this.CompleteOrder(order);
        }

        public void OnCancelOk(ReplyWork reply, Order order)
        {
            // A zero ChgQty cancels the unfilled rest. A positive one sets canceled to O_Quantity
            // - ChgQty: 10 ordered with ChgQty 6 gives 4. A negative one adds its size to the
            // canceled total.
            if (reply.ChgQty == 0)
            {
                order.CanceledQuantity = order.O_Quantity - order.FilledQuantity;
            }
            else if (reply.ChgQty > 0)
            {
                order.CanceledQuantity = order.O_Quantity - reply.ChgQty;
                // The gap between OrigPrice and O_Price is kept: with OrigPrice 101, O_Price 100
                // and ChgPrice 98, OrigPrice becomes 99.
                double diff = order.OrigPrice - order.O_Price;
                order.O_Price = reply.ChgPrice;
                order.OrigPrice = order.O_Price + diff;
            }
            else
            {
                order.CanceledQuantity += Math.Abs(reply.ChgQty);
                double diff = order.OrigPrice - order.O_Price;
                order.O_Price = reply.ChgPrice;
                order.OrigPrice = order.O_Price + diff;
            }

            bool isDealed = order.FilledQuantity > 0;

            // With 10 ordered, 3 filled and 7 canceled the order reaches Deal_CancelOk and is
            // removed; short of that it stays tracked in a CancelFailed state.
            if (order.CanceledQuantity + order.FilledQuantity >= order.O_Quantity)
            {
                order.State = isDealed ? OrderState.Deal_CancelOk : OrderState.CancelOk;
                this.CompleteOrder(order);
            }
            else
            {
                order.State = isDealed ? OrderState.Deal_CancelFailed : OrderState.CancelFailed;
            }
        }

        /// <summary>
        /// Leaves the order's state unchanged.
        /// </summary>
        public void OnCancelFailed(ReplyWork reply, Order order)
        {
        }

        public void OnDeal(DealReplyData deal, ReplyWork reply, Order order)
        {
            // 回補成交資料
            order.AddDeal(deal);
            // Fills are compared against the quantity left after cancels: 10 ordered, 2 canceled
            // and 8 filled counts as DealAll.
            if (order.FilledQuantity >= order.O_Quantity - order.CanceledQuantity)
            {
                this.OnDealAll(reply, order);
            }
            else
            {
                this.OnPartDeal(reply, order);
            }
        }

        private void OnDealAll(ReplyWork reply, Order order)
        {
            order.State = OrderState.DealAll;
            this.CompleteOrder(order);
        }

        private void OnPartDeal(ReplyWork reply, Order order)
        {
            order.State = OrderState.PartDeal;
        }
    }
}
