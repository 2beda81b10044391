using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Core.BaseBroker;
using Core.BaseBroker.BaseSorBroker.SorCsApi;
using Xunit;

namespace Tests
{
    /// <summary>
    /// TelmeTro as BrokerManager creates it, signed on to the SOR server stand-in with the test
    /// user of stubs/SorCsApi/SorAccounts.txt and a self-signed certificate in CurrentUser\My.
    /// </summary>
    public class BrokerFixture : IDisposable
    {
        public const string User = "A123456789", Password = "sor-test-pw";
        public const string AccKey = "F002000-0123456-", TwOnlyAccKey = "F002000-0654321-";
        public readonly BaseBroker Broker;
        public readonly BlockingCollection<Tuple<StateFlag, string>> States = new BlockingCollection<Tuple<StateFlag, string>>();

        public BrokerFixture()
        {
            EnsureCertificate();
            BrokerManager.Manager.RegisterFutureBroker(typeof(TelmeTro.TelmeTro));
            Broker = Connect(Password, States);
            Assert.True(BrokerTests.Until(States, s => s.Item1 == StateFlag.ConnectOK, s => s.Item1 == StateFlag.ConnectFail) != null, "sign-on");
        }

        public static BaseBroker Connect(string password, BlockingCollection<Tuple<StateFlag, string>> states)
        {
            var broker = BrokerManager.Manager.CreateBrokerInstance("TelmeTro");
            broker.Init("test");
            broker.OnConnectionState = (f, m) => states.Add(Tuple.Create(f, m));
            var host = BrokerManager.Manager.FutureTypeInfos.First(t => t.Type == typeof(TelmeTro.TelmeTro)).Params[0];
            broker.Connect(new ConnParam { ConnectHost = host.Domain, ConnectParam_1 = host.Param1, ConnectID = User, ConnectPwd = password });
            return broker;
        }

        public static void EnsureCertificate()
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            try
            {
                var mine = store.Certificates.Cast<X509Certificate2>().Where(c => c.Subject.Contains("CN=" + User)).ToList();
                if (mine.Any(c => c.HasPrivateKey && c.NotAfter > DateTime.Now.AddDays(1)))
                    return;
                foreach (var c in mine)
                    store.Remove(c);
                string dir = Path.Combine(Path.GetTempPath(), "broker-tests-cert");
                Directory.CreateDirectory(dir);
                Run(dir, "req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 30 -subj /CN=" + User + "/OU=PSCNET/O=SOR-Test-CA");
                // Mono 6.8 cannot read OpenSSL 3's default PKCS#12, hence the legacy 3DES/SHA1 one.
                Run(dir, "pkcs12 -export -in cert.pem -inkey key.pem -out cert.pfx -passout pass:test -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
                var pfx = new X509Certificate2(Path.Combine(dir, "cert.pfx"), "test", X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
                // Mono's store finds a certificate's private key in the key pair container named
                // by the hex hash (the signature's, SHA-256 here) of its to-be-signed part.
                string container = BitConverter.ToString(SHA256.Create().ComputeHash(ToBeSigned(pfx.RawData))).Replace("-", "");
                using (var rsa = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = container }))
                {
                    // Imported before it is made persistent, or Mono persists a fresh key.
                    rsa.ImportParameters(((RSA)pfx.PrivateKey).ExportParameters(true));
                    rsa.PersistKeyInCsp = true;
                }
                store.Add(pfx);
            }
            finally
            {
                store.Close();
            }
        }

        private static byte[] ToBeSigned(byte[] der)
        {
            int i = 0;
            DerLength(der, ref i);
            int start = i;
            int length = DerLength(der, ref i);
            return der.Skip(start).Take(i - start + length).ToArray();
        }

        private static int DerLength(byte[] der, ref int i)
        {
            i++;
            int length = der[i++];
            if (length < 0x80)
                return length;
            int n = length & 0x7f;
            for (length = 0; n > 0; n--)
                length = length * 256 + der[i++];
            return length;
        }

        private static void Run(string dir, string args)
        {
            var p = Process.Start(new ProcessStartInfo("openssl", args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true });
            p.StandardError.ReadToEnd();
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
        }

        public void Dispose()
        {
            Broker.Disconnect();
            Broker.Dispose();
        }

        private class ConnParam : IBrokerConnectParam
        {
            public string BrokerName { get; set; } = "TelmeTro";
            public string ConnectHost { get; set; }
            public string ConnectID { get; set; }
            public string ConnectPwd { get; set; }
            public string ConnectParam_1 { get; set; }
            public string ConnectParam_2 { get; set; } = "";
            public IBrokerConnectParam CloneConnectParam() { return (IBrokerConnectParam)MemberwiseClone(); }
        }
    }

    public class BrokerTests : IClassFixture<BrokerFixture>
    {
        private readonly BaseBroker broker_;
        private readonly BlockingCollection<Tuple<OrderReplyFlag, Order, string, int?>> replies_ = new BlockingCollection<Tuple<OrderReplyFlag, Order, string, int?>>();
        private readonly BlockingCollection<Tuple<DealReplyFlag, Order, DealReplyData>> deals_ = new BlockingCollection<Tuple<DealReplyFlag, Order, DealReplyData>>();

        public BrokerTests(BrokerFixture fixture)
        {
            broker_ = fixture.Broker;
            broker_.OnOrderReply = (f, o, m, q) => replies_.Add(Tuple.Create(f, o, m, q));
            broker_.OnDealReply = (f, o, d, m) => deals_.Add(Tuple.Create(f, o, d));
        }

        /// <summary>
        /// Waits for the first item that matches ok (returned) or fail (null).
        /// </summary>
        internal static T Until<T>(BlockingCollection<T> items, Func<T, bool> ok, Func<T, bool> fail = null) where T : class
        {
            T item;
            while (items.TryTake(out item, 10000))
            {
                if (ok(item)) return item;
                if (fail != null && fail(item)) return null;
            }
            return null;
        }

        private AccRec Acc(string key) { return broker_.AccRecs.GetAccRec(key); }

        private static string YM(int months) { return DateTime.Now.AddMonths(months).ToString("yyyyMM"); }

        // A positive qty buys, a negative one sells.
        private Order Send(AccRec acc, Symbol symbol, double price, int qty, OrderPType ptype)
        {
            var order = broker_.CreateOrder(acc, symbol, price, qty, ptype, OrderEType.Auto, TimeInForce.ROD);
            broker_.SendOrder(order);
            return order;
        }

        [Fact]
        public void SignOn_ListsTradableAccountsWithMarketsAndCertificate()
        {
            Assert.True(broker_.IsConnected && broker_.CanSendOrder);
            var acc = Acc(BrokerFixture.AccKey);
            Assert.Equal(AccMarket.TwFut | AccMarket.FrFut, acc.AccMarket);
            Assert.Equal(AccMarket.TwFut, Acc(BrokerFixture.TwOnlyAccKey).AccMarket);
            Assert.True(acc.HasCertificate);
        }

        [Fact]
        public void SignOn_WrongPasswordFailsWithReason()
        {
            var states = new BlockingCollection<Tuple<StateFlag, string>>();
            var broker = BrokerFixture.Connect("wrong", states);
            var failed = Until(states, s => s.Item1 == StateFlag.ConnectFail, s => s.Item1 == StateFlag.ConnectOK);
            Assert.NotNull(failed);
            Assert.Contains("密碼錯誤", failed.Item2);
            Assert.False(broker.CanSendOrder);
            broker.Dispose();
        }

        [Fact]
        public void LimitOrder_AcceptedThenCancelled()
        {
            var symbol = new Symbol("TXF." + YM(1));
            SorServer.SetLastPrice(symbol.O_SymbolCode, 15000);
            var order = Send(Acc(BrokerFixture.AccKey), symbol, 14000, 2, OrderPType.Limit);
            Assert.NotNull(Until(replies_, r => r.Item2 == order && r.Item1 == OrderReplyFlag.OrderOK));
            Assert.Equal(OrderState.OrderOk, order.State);

            broker_.CancelOrder(order);
            var cancel = Until(replies_, r => r.Item2 == order && r.Item1 == OrderReplyFlag.CancelOK, r => r.Item1 == OrderReplyFlag.CancelFail);
            Assert.NotNull(cancel);
            Assert.Equal(2, cancel.Item4);
            Assert.Equal(OrderState.CancelOk, order.State);
        }

        [Fact]
        public void MarketOrder_FillsAtLastPrice_AndRestingLimitFillsWhenPriceReachesIt()
        {
            var symbol = new Symbol("TXF." + YM(2));
            SorServer.SetLastPrice(symbol.O_SymbolCode, 15100);
            var market = Send(Acc(BrokerFixture.AccKey), symbol, 0, 1, OrderPType.Market);
            var deal = Until(deals_, d => d.Item2 == market);
            Assert.Equal(DealReplyFlag.DealOK, deal.Item1);
            Assert.Equal(15100, deal.Item3.ThisDealPrice);
            Assert.Equal(OrderState.DealAll, market.State);

            var limit = Send(Acc(BrokerFixture.AccKey), symbol, 15200, -1, OrderPType.Limit);
            Assert.NotNull(Until(replies_, r => r.Item2 == limit && r.Item1 == OrderReplyFlag.OrderOK));
            SorServer.SetLastPrice(symbol.O_SymbolCode, 15250);
            Assert.Equal(15250, Until(deals_, d => d.Item2 == limit).Item3.ThisDealPrice);
        }

        [Fact]
        public void RefusedOrders_ReportTheReason()
        {
            // Refused at the ack (account lacks foreign futures), then after acceptance (no price).
            var foreign = Send(Acc(BrokerFixture.TwOnlyAccKey), new Symbol("CL." + YM(1) + ".NYMEX"), 70, 1, OrderPType.Limit);
            var sendFail = Until(replies_, r => r.Item2 == foreign && r.Item1 == OrderReplyFlag.SendFail);
            Assert.Contains("帳號無此市場權限", sendFail.Item3);

            var noPrice = Send(Acc(BrokerFixture.AccKey), new Symbol("TXF." + YM(9)), 0, 1, OrderPType.Market);
            var orderFail = Until(replies_, r => r.Item2 == noPrice && r.Item1 == OrderReplyFlag.OrderFail);
            Assert.Contains("無成交價", orderFail.Item3);
            Assert.Equal(OrderState.OrderFail, noPrice.State);
        }

        [Fact]
        public void Inventory_NetPositionsFromFills_DomesticAndForeign()
        {
            var acc = Acc(BrokerFixture.AccKey);
            var tw = new Symbol("TXF." + YM(5));
            var fr = new Symbol("GC." + YM(5) + ".COMEX");
            SorServer.SetLastPrice(tw.O_SymbolCode, 15000);
            SorServer.SetLastPrice(fr.M_Code, 2000);
            var orders = new[] { Send(acc, tw, 0, 3, OrderPType.Market), Send(acc, tw, 0, -1, OrderPType.Market), Send(acc, fr, 0, -2, OrderPType.Market) };
            foreach (var o in orders)
                Assert.NotNull(Until(deals_, d => d.Item2 == o));

            var inventories = new BlockingCollection<RpInventory>();
            broker_.OnQueryInventoryReply = list => { foreach (var i in list) inventories.Add(i); };
            broker_.QueryInventory(acc);
            var twInv = Until(inventories, i => i.Symbol.SymbolCode == tw.SymbolCode);
            Assert.Equal(MarketType.TwFut, twInv.Market);
            Assert.Equal(BuySell.Buy, twInv.BuySell);
            Assert.Equal(2, twInv.Quantity);
            var frInv = Until(inventories, i => i.Symbol.SymbolCode == fr.SymbolCode);
            Assert.Equal("COMEX", frInv.Exchange);
            Assert.Equal(BuySell.Sell, frInv.BuySell);
            Assert.Equal(2, frInv.Quantity);
        }

        [Fact]
        public void QueryOrder_RecoversOrdersHeldWithTheirState()
        {
            var symbol = new Symbol("TXF." + YM(3));
            SorServer.SetLastPrice(symbol.O_SymbolCode, 15000);
            var order = Send(Acc(BrokerFixture.AccKey), symbol, 99999, -4, OrderPType.Limit);
            Assert.NotNull(Until(replies_, r => r.Item2 == order && r.Item1 == OrderReplyFlag.OrderOK));

            var recovered = new BlockingCollection<Order>();
            broker_.OnQueryOrderReply = list => { foreach (var o in list) recovered.Add(o); };
            broker_.QueryOrder(order.AccRec);
            var found = Until(recovered, o => o.RegID == order.RegID);
            Assert.Equal(order.OrderNo, found.OrderNo);
            Assert.Equal(symbol.SymbolCode, found.Symbol.SymbolCode);
            Assert.Equal(OrderSide.Sell, found.O_Side1);
            Assert.Equal(OrderPType.Limit, found.O_PType);
            Assert.Equal(4, found.O_Quantity);
            Assert.Equal(OrderState.OrderOk, found.State);
        }

        private class SignProbe : TelmeTro.TelmeTro
        {
            public string SignNew(Order order) { return GetSignNewOrderString(order); }
        }

        [Fact]
        public void NewOrder_IsSignedWithTheUsersCertificate()
        {
            var order = broker_.CreateOrder(Acc(BrokerFixture.AccKey), new Symbol("TXF." + YM(1)), 15000, 2, OrderPType.Limit, OrderEType.Entry, TimeInForce.ROD);
            using (var probe = new SignProbe())
            {
                var cms = new SignedCms();
                cms.Decode(Convert.FromBase64String(probe.SignNew(order)));
                cms.CheckSignature(true);
                Assert.Contains("CN=" + BrokerFixture.User, cms.SignerInfos[0].Certificate.Subject);
                Assert.Equal(BrokerFixture.AccKey + "," + order.Symbol.O_SymbolCode + ",ORB$15000x2", Encoding.Unicode.GetString(cms.ContentInfo.Content));
            }
        }
    }
}
