// Stand-in for the order-routing (SOR) client library "SorApi" (the C# wrapper over the native
// x64 library) and its link to the broker's SOR server, neither of which can be had here: the
// client connection, the flow-controlled sender and the message codes. Only the members the
// broker code calls. The client talks to the in-process stand-in of the server (SorServer.cs);
// the host given to Connect is not dialled. Events are raised on one thread of the client's own,
// in the order the server sends them, as the library raises them on its own threads.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Core.BaseBroker.BaseSorBroker.SorCsApi
{
    public enum ReqType : uint
    {
        /// <summary>
        /// Task request (query), answered by a task result.
        /// </summary>
        SendRequest = 0x80
    }

    public class SorClient
    {
        public OnSorConnectEvent OnSorConnectEvent;
        public OnSorApReadyEvent OnSorApReadyEvent;
        public OnSorTaskResultEvent OnSorTaskResultEvent;
        public OnSorRequestAckEvent OnSorRequestAckEvent;
        public OnSorReportEvent OnSorReportEvent;

        private readonly BlockingCollection<Action> events_ = new BlockingCollection<Action>();

        /// <summary>
        /// The meaning of the flag is not visible from the callers; it is not used here.
        /// </summary>
        public SorClient(bool flag)
        {
            var t = new Thread(() =>
            {
                foreach (var e in events_.GetConsumingEnumerable())
                {
                    try { e(); }
                    catch (Exception) { }
                }
            });
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// The signed-on user, null while not signed on.
        /// </summary>
        internal string User { get; set; }

        public SorTaskResult SgnResult { get; internal set; }

        /// <summary>
        /// The library writes its own log file there; the stand-in keeps none (what it is sent and
        /// answers shows in the broker's log).
        /// </summary>
        public void LogPath(string path)
        {
        }

        internal void Post(Action e)
        {
            events_.Add(e);
        }

        public void Connect(string host, string sysid, string user, string pass)
        {
            SorServer.Connect(this, user, pass);
        }

        public void Disconnect()
        {
            User = null;
        }

        /// <summary>
        /// False when not signed on.
        /// </summary>
        public bool SendSorRequest(uint msgCode, string reqCtx)
        {
            if (User == null)
                return false;
            SorServer.Request(this, msgCode, reqCtx);
            return true;
        }

        /// <summary>
        /// Sends after delayMs milliseconds (at once for 0 or less).
        /// </summary>
        public bool SendSorRequest(uint msgCode, string reqCtx, int delayMs)
        {
            if (delayMs <= 0)
                return SendSorRequest(msgCode, reqCtx);
            if (User == null)
                return false;
            Timer timer = null;
            timer = new Timer(_ => { SendSorRequest(msgCode, reqCtx); timer.Dispose(); }, null, delayMs, Timeout.Infinite);
            return true;
        }
    }

    /// <summary>
    /// Sends order requests (0x81) at most rate per rateMS milliseconds; later ones wait in a queue
    /// and go out as the window allows. A rate of 0 switches flow control off.
    /// </summary>
    public class SorFlowCtrlSender
    {
        private const uint OrderRequest = 0x81;
        private readonly SorClient client_;
        private readonly Queue<string> queue_ = new Queue<string>();
        private readonly Queue<DateTime> sent_ = new Queue<DateTime>();
        private readonly object lock_ = new object();
        private readonly Timer timer_;
        private uint rate_;
        private uint rateMS_;

        public SorFlowCtrlSender(SorClient client)
        {
            client_ = client;
            timer_ = new Timer(_ => Flush(), null, Timeout.Infinite, Timeout.Infinite);
        }

        public void SetFlowCtrl(uint rate, uint rateMS)
        {
            lock (lock_)
            {
                rate_ = rate;
                rateMS_ = rateMS;
            }
            Flush();
        }

        /// <summary>
        /// True when sent at once, false when queued.
        /// </summary>
        public bool SendSorRequest(string reqmsg)
        {
            lock (lock_)
            {
                if (queue_.Count == 0 && TakeSlot())
                    return client_.SendSorRequest(OrderRequest, reqmsg);
                queue_.Enqueue(reqmsg);
                timer_.Change(rateMS_ == 0 ? 1 : rateMS_, Timeout.Infinite);
                return false;
            }
        }

        private bool TakeSlot()
        {
            if (rate_ == 0)
                return true;
            DateTime now = DateTime.Now;
            while (sent_.Count > 0 && (now - sent_.Peek()).TotalMilliseconds >= rateMS_)
                sent_.Dequeue();
            if (sent_.Count >= rate_)
                return false;
            sent_.Enqueue(now);
            return true;
        }

        private void Flush()
        {
            lock (lock_)
            {
                while (queue_.Count > 0 && TakeSlot())
                    client_.SendSorRequest(OrderRequest, queue_.Dequeue());
                if (queue_.Count > 0)
                    timer_.Change(rateMS_ == 0 ? 1 : rateMS_, Timeout.Infinite);
            }
        }
    }
}
