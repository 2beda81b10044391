using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading;
using Core.BaseBroker;
using Core.BaseBroker.BaseSorBroker.SorCsApi;
using Host;
using libZENTEDEXQuoteApi;
using Xunit;

namespace Tests
{
    public class QuoteTests
    {
        const string Key = "827A47D3-F6E8-4D77-A60A-08B022723A6A";

        static bool Wait(Func<bool> done, int ms = 10000)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(50))
                if (done()) return true;
            return done();
        }

        static string NewPipeName() => "QuoteTests_" + Guid.NewGuid().ToString("N");

        static ZENTEDEXQuoteApi Connect(string pipe, List<string> received)
        {
            var api = new ZENTEDEXQuoteApi(Key);
            int state = 0;
            api.OnConnectState += (s, m) => state = s;
            api.OnReceive += (exch, comm, date, time, price) => { lock (received) received.Add(exch + "," + comm + "," + date + "," + price); return true; };
            api.FunInitalQuot(0, pipe);
            api.Connect(5000);
            Assert.True(Wait(() => state == 1), "not connected");
            return api;
        }

        static bool HasQuote(ZENTEDEXQuoteApi api, string exch, string comm, double price)
        {
            double d;
            return api.FunGetQuote(exch, comm, out d) && d == price;
        }

        [Fact]
        public void SubscribedSymbolGetsPipedTicks()
        {
            string pipe = NewPipeName();
            var server = new QuotePipeServer(pipe);
            server.Start();
            var received = new List<string>();
            var api = Connect(pipe, received);
            try
            {
                server.SendTick("TWF", "TXF", 17000);
                api.FunSubscribeCommodity("TWF", "TXF", true, true);
                // The subscription reply carries the last price.
                Assert.True(Wait(() => HasQuote(api, "TWF", "TXF", 17000)));

                server.SendTick("TWF", "TXF", 17001.5);
                Assert.True(Wait(() => received.Count == 1));
                Assert.Equal("TWF,TXF," + DateTime.Now.ToString("yyyyMMdd") + ",17001.5", received[0]);
                Assert.True(HasQuote(api, "TWF", "TXF", 17001.5));
            }
            finally
            {
                api.Disconnect();
                server.Stop();
            }
        }

        [Fact]
        public void OnlyWashSubscribedSymbolsReachOnReceive()
        {
            string pipe = NewPipeName();
            var server = new QuotePipeServer(pipe);
            server.Start();
            var received = new List<string>();
            var displayed = new List<string>();
            var api = Connect(pipe, received);
            api.OnDisplay += (exch, comm, deal, bid, ask) => { lock (displayed) displayed.Add(comm + "," + deal); };
            try
            {
                foreach (string comm in new[] { "A", "B", "C" })
                    server.SendTick("TWF", comm, 1);
                api.FunSubscribeCommodity("TWF", "A", true, true);
                api.FunSubscribeCommodity("TWF", "B", true, false);
                api.FunSubscribeCommodity("TWF", "C", true, true);
                Assert.True(Wait(() => HasQuote(api, "TWF", "C", 1)));
                api.FunSubscribeCommodity("TWF", "C", false, true);
                Thread.Sleep(1500);

                foreach (string comm in new[] { "C", "D", "B", "A" })
                {
                    server.SendTick("TWF", comm, 2);
                    Thread.Sleep(100);
                }
                Assert.True(Wait(() => received.Count > 0 && displayed.Count > 0));
                Thread.Sleep(500);
                Assert.Equal(new[] { "TWF,A," + DateTime.Now.ToString("yyyyMMdd") + ",2" }, received);
                Assert.Equal(new[] { "B,2" }, displayed);
            }
            finally
            {
                api.Disconnect();
                server.Stop();
            }
        }

        // The test serves the pipe itself: A is answered T (failed), B is answered X (held) and
        // then C (held requests may be retried); both are asked for again after 5 s.
        [Fact]
        public void RefusedSubscriptionsAreSentAgain()
        {
            string pipe = NewPipeName();
            var requests = new StringBuilder();
            var server = new NamedPipeServerStream(pipe, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            var serving = new Thread(() =>
            {
                server.WaitForConnection();
                byte[] buf = new byte[256];
                int n;
                try
                {
                    while ((n = server.Read(buf, 0, buf.Length)) > 0)
                    {
                        string req = Encoding.Default.GetString(buf, 0, n);
                        lock (requests) requests.Append(req);
                        string reply = req == "S|TWF|A|Deal" ? "S|TWF|A|T||$" : req == "S|TWF|B|Deal" ? "S|TWF|B|X||$" : null;
                        if (reply == null) continue;
                        byte[] b = Encoding.Default.GetBytes(reply);
                        server.Write(b, 0, b.Length);
                        if (reply[6] != 'B') continue;
                        Thread.Sleep(300);
                        b = Encoding.Default.GetBytes("S|TWF|B|C||$");
                        server.Write(b, 0, b.Length);
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true };
            serving.Start();
            var api = Connect(pipe, new List<string>());
            try
            {
                api.FunSubscribeCommodity("TWF", "A", true, true);
                api.FunSubscribeCommodity("TWF", "B", true, true);
                Func<string, int> count = r => { lock (requests) return requests.ToString().Split(new[] { r }, StringSplitOptions.None).Length - 1; };
                Assert.True(Wait(() =>
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    return count("S|TWF|A|Deal") == 2 && count("S|TWF|B|Deal") == 2;
                }, 12000), requests.ToString());
            }
            finally
            {
                api.Disconnect();
                server.Dispose();
            }
        }

        // Until the feed is up each connect attempt times out; attempts come a second apart and
        // the client connects once the feed starts.
        [Fact]
        public void ConnectRetriesOnceASecondUntilFeedStarts()
        {
            string pipe = NewPipeName();
            var api = new ZENTEDEXQuoteApi(Key);
            var states = new List<int>();
            api.OnConnectState += (s, m) => { lock (states) states.Add(s); };
            api.FunInitalQuot(0, pipe);
            api.Connect(100);
            var server = new QuotePipeServer(pipe);
            try
            {
                Thread.Sleep(2000);
                lock (states) Assert.InRange(states.Count, 1, 3);
                server.Start();
                Assert.True(Wait(() => { lock (states) return states.Contains(1); }));
            }
            finally
            {
                api.Disconnect();
                server.Stop();
            }
        }

        // A closed feed is reported once, and Disconnect then Connect joins a new feed.
        [Fact]
        public void ClosedFeedIsReportedOnceAndReconnects()
        {
            string pipe = NewPipeName();
            var server = new QuotePipeServer(pipe);
            server.Start();
            var received = new List<string>();
            var api = Connect(pipe, received);
            var states = new List<int>();
            int errors = 0;
            api.OnConnectState += (s, m) => { lock (states) states.Add(s); };
            api.OnErrorLog += m => Interlocked.Increment(ref errors);
            try
            {
                server.Stop();
                Assert.True(Wait(() => { lock (states) return states.Count > 0; }));
                Thread.Sleep(500);
                lock (states) Assert.InRange(Assert.Single(states), -3, 0);
                Assert.InRange(errors, 0, 1);

                api.Disconnect();
                server = new QuotePipeServer(pipe);
                server.Start();
                api.Connect(5000);
                Assert.True(Wait(() => { lock (states) return states.Contains(1); }));
                api.FunSubscribeCommodity("TWF", "TXF", true, true);
                server.SendTick("TWF", "TXF", 1);
                Assert.True(Wait(() => { server.SendTick("TWF", "TXF", 2); return received.Count > 0; }));
            }
            finally
            {
                api.Disconnect();
                server.Stop();
            }
        }

        // PELRATOR as the plug-in builds it (behind the permission check), joined to the quote
        // client as BaseImplMCTP joins them: a wash buy at 19500 waits through a piped 19600, is
        // sent on a piped 19500, and its symbol is then unsubscribed.
        [Fact]
        public void WashOrderThroughPelratorFiresWhenThePipedPriceCrosses()
        {
            string pipe = NewPipeName();
            var server = new QuotePipeServer(pipe);
            server.Start();
            var api = new ZENTEDEXQuoteApi(Key);
            var rig = new EngineRig();
            try
            {
                int fed = 0;
                string[] watched = null;
                api.OnReceive += (exch, comm, date, time, price) => { Interlocked.Increment(ref fed); return true; };
                api.OnReceive += rig.Engine.QuoteApi_OnReceive;
                rig.Engine.OnWashSubscribeQuotation += (exch, symbol) => { watched = new[] { exch, symbol }; api.FunSubscribeCommodity(exch, symbol, true, true); };
                rig.Engine.OnWashUnsubscribeQuotation += (exch, symbol) => api.FunSubscribeCommodity(exch, symbol, false, true);
                api.FunInitalQuot(0, pipe);
                api.Connect(5000);
                rig.Ui(() => rig.Engine.Start());
                Assert.True(Wait(() => { lock (rig.States) return rig.States.Any(st => st.Flag == StateFlag.ConnectError); }));
                rig.RaiseVerifyResult(5);
                Assert.True(Wait(() => rig.Engine.IsConnected && rig.Engine.GetAccountList().Contains(EngineRig.Account), 30000));

                int id = 7001;
                SorServer.SetLastPrice(EngineRig.SorSymbol, 20000);
                Assert.True(rig.Place(id, EngineRig.Account, "WASH", OrderPType.Limit, BuySell.Buy, 19500, 1));
                Assert.True(Wait(() => watched != null));
                Assert.True(Wait(() => { server.SendTick(watched[0], watched[1], 19600); Thread.Sleep(200); return fed > 0; }));
                Thread.Sleep(1000);
                Assert.Equal(0, rig.Dealt(id));

                SorServer.SetLastPrice(EngineRig.SorSymbol, 19500);
                server.SendTick(watched[0], watched[1], 19500);
                Assert.True(Wait(() => rig.Dealt(id) == 1));
                Assert.True(Wait(() => { int before = fed; server.SendTick(watched[0], watched[1], 19400); Thread.Sleep(300); return fed == before; }));
            }
            finally
            {
                api.Disconnect();
                server.Stop();
                rig.Dispose();
            }
        }
    }
}
