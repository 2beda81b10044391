using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ATPluginInterface;
using Core.BaseBroker;
using Core.BaseBroker.BaseSorBroker.SorCsApi;
using Core.BaseImplMCTP;
using Core.BaseImplMCTP.AP_Side.TraderAdditionalForm;
using Core.BaseImplMCTP.Tools;
using Core.PELRATOR;
using Core.Setting.BrokerConnect;
using Core.Setting.OrderGroupList;
using libOrderVerifyApi;
using EvbeLia.JsonSupport;
using Host;
using MCTP.President;
using Microsoft.Win32;
using Xunit;
using OrderSide = Core.BaseImplMCTP.Tools.OrderSide;

namespace Tests
{
    /// <summary>
    /// The plug-in created by its ProgId as the host stand-in creates it, on a thread that pumps
    /// Windows messages, with the Future module, one TelmeTro connection (SOR stand-in user) and
    /// an order module for the chart symbol in its registry, and a host object that records each
    /// callback. Connect is refused by the permission check; then the verify result the server
    /// would send is raised and the broker connects.
    /// </summary>
    public class PluginRig
    {
        /// <summary>
        /// The SOR stand-in user's second account, which the engine tests leave alone.
        /// </summary>
        public const string Account = "F002000-0654321-";
        public const string SorSymbol = "TXFL7";
        /// <summary>
        /// Charts on contracts no other test trades: TXF expiring December 2027, which the plug-in
        /// names TXFZ7, and November 2027 (TXFX7) for the wash order.
        /// </summary>
        public static readonly MTPA_MCSymbolInfo2 Chart = new MTPA_MCSymbolInfo2 { Exchange = "TAIFEX", Root = "TXF", Expiry = new DateTime(2027, 12, 15) };
        public static readonly MTPA_MCSymbolInfo2 WashChart = new MTPA_MCSymbolInfo2 { Exchange = "TAIFEX", Root = "TXF", Expiry = new DateTime(2027, 11, 15) };

        public readonly QuotePipeServer Quotes = new QuotePipeServer(BaseImplMCTP.QUOTE_PIPE_NAME);
        public readonly MTPA_ITradingPlugin Plugin;
        public readonly RecordingHost Host;
        public readonly string[] CallsBeforeVerify;
        public readonly bool ConnectedBeforeVerify;

        public PluginRig()
        {
            BrokerFixture.EnsureCertificate();
            // The folder the product's installer makes for the verify API's settings file.
            Directory.CreateDirectory(APILib.GetAppDataPath(EnBrokerage.EB_PRESIDENT));
            Registry.CurrentUser.DeleteSubKeyTree(ImplMCTP.CommonRegKey, false);
            using (var root = Registry.CurrentUser.CreateSubKey(ImplMCTP.CommonRegKey))
            using (var future = Registry.CurrentUser.CreateSubKey(ImplMCTP.CommonRegKey + @"\Future"))
            {
                root.SetValue("Future", "1");
                root.SetValue("LogPath", Path.Combine(Path.GetTempPath(), "PluginTests"));
                var connects = new BrokerConnectInformationList();
                connects.Add(new BrokerConnectInformation { Enable = true, Broker = "TelmeTro", BrokerName = "統一期貨", Host = "127.0.0.1:7003", ID = "A123456789", Password = "sor-test-pw", Param1 = "PSCNET" });
                future.SetValue("Connect", JsonHelper.Serialize(connects));
                var setting = new OrderSetting { MasterSymbol = "TXFZ7", SymbolMod = new SymbolMod("TXF.202712"), Market = MarketType.TwFut };
                var groups = new OrderGroupList();
                groups["G1"] = new OrderGroup { UseAutoMarket = false, [setting.MasterSymbol] = setting };
                var wash = new OrderSetting { MasterSymbol = "TXFX7", SymbolMod = new SymbolMod("TXF.202711"), Market = MarketType.TwFut, LimitOrder = LimitOrderType.WashMarket };
                groups["WASH"] = new OrderGroup { UseAutoMarket = false, [wash.MasterSymbol] = wash };
                future.SetValue("OrderGroup", groups.ToString());
            }

            // The data feed's quote pipe, which the plug-in's quote client connects to.
            Quotes.Start();
            (Plugin, Host) = PluginTests.OnUi(() =>
            {
                var plugin = (MTPA_ITradingPlugin)global::Host.Program.CreateByProgId("MCTP.President.12");
                var host = new RecordingHost(plugin) { TraderAdditionalParams = new TraderAdditionalParams { Account = Account, OrderModule = "G1" } };
                plugin.SetHost(host);
                plugin.Connect(null);
                return (plugin, host);
            });
            PluginTests.Wait(() => Host.Has(RecordingHost.MessageOf(MessageLevel.ConnectFail)));
            lock (Host.Calls) CallsBeforeVerify = Host.Calls.ToArray();
            ConnectedBeforeVerify = Plugin.IsConnected;
            typeof(PELRATOR).GetMethod("VerifyApi_OnLogonState", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Pelrator(Plugin), new object[] { "acc", "pass", "ORDER_PS", 5, "" });
            PluginTests.Wait(() => Host.Has(RecordingHost.MessageOf(MessageLevel.ConnectReady)) && Plugin.GetAccountList().Contains(Account), 30000);
        }

        public static PELRATOR Pelrator(MTPA_ITradingPlugin plugin) =>
            (PELRATOR)typeof(BaseImplMCTP).GetField("_pelrator", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plugin);
    }

    public class RecordingHost : MTPA_HOST_ITradingPlugin
    {
        public readonly List<string> Calls = new List<string>();
        public RecordingHost(object plugin) { Plugin = plugin; }
        public object Plugin { get; }
        public object TraderAdditionalParams { get; set; }
        void Add(string s) { lock (Calls) Calls.Add(s); }
        public void OnOrderReply(int OrderID, string OrderNo, string State, double LimitPrice, double StopPrice, string Message) => Add($"reply {OrderID} {State} {LimitPrice} {OrderNo} {Message}");
        public void OnOrderFilled(int OrderID, int FilledQuantity, double AvgPrice, double LastPrice) => Add($"filled {OrderID} {FilledQuantity} {AvgPrice} {LastPrice}");
        public void OnModifyFailed(int OrderID, double LimitPrice, double StopPrice, int Quantity) => Add($"modifyfailed {OrderID}");
        public void Message(MessageLevel Level, string Text) => Add($"message {(int)Level:x2} {Text}");
        public void Update(MTPA_UpdatableItems Items) => Add($"update {Items}");
        public bool Has(string start) => Count(start) > 0;
        public int Count(string start) { lock (Calls) return Calls.Count(c => c.StartsWith(start)); }
        public static string MessageOf(MessageLevel level) => $"message {(int)level:x2}";
    }

    public class PluginTests : IClassFixture<PluginRig>
    {
        static readonly Control Ui = StartUiThread();

        static Control StartUiThread()
        {
            Control control = null;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                control = new Control();
                control.CreateControl();
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            return control;
        }

        internal static T OnUi<T>(Func<T> f) => (T)Ui.Invoke(f);

        internal static bool Wait(Func<bool> done, int ms = 15000)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(50))
                if (done()) return true;
            return done();
        }

        private readonly PluginRig _p;

        public PluginTests(PluginRig p)
        {
            _p = p;
        }

        [Fact]
        public void CreatedByProgIdBuildsPelratorWithTheFutureModule()
        {
            Assert.IsType<ImplMCTP>(_p.Plugin);
            Assert.NotNull(PluginRig.Pelrator(_p.Plugin).GetSettingModeNames(ETradeModule.Future));
        }

        [Fact]
        public void ConnectEndsInThePermissionRefusal()
        {
            Assert.False(_p.ConnectedBeforeVerify);
            Assert.Contains(_p.CallsBeforeVerify, c => c.StartsWith(RecordingHost.MessageOf(MessageLevel.ConnectFail)) && c.Contains("權限驗證失敗"));
            Assert.DoesNotContain(_p.CallsBeforeVerify, c => c.StartsWith(RecordingHost.MessageOf(MessageLevel.ConnectReady)));
        }

        [Fact]
        public void BehindTheCheckOrdersFillAndComeBackToTheHostWithPositions()
        {
            var host = _p.Host;
            Assert.True(_p.Plugin.IsConnected);
            Assert.Contains(PluginRig.Account, _p.Plugin.GetAccountList());
            Assert.True(host.Has("update eMTPA_UI_Accounts"));

            SorServer.SetLastPrice(PluginRig.SorSymbol, 20000);
            Assert.True(OnUi(() => _p.Plugin.PlaceOrder(Order(1, OrderSide.Buy, OrderPType.Market, 0, 3), PluginRig.Chart)));
            Assert.True(Wait(() => host.Has("filled 1 3 20000 20000")), string.Join("\n", host.Calls));

            // A sell tallies negative; the host gets its quantity and price as positive numbers.
            Assert.True(OnUi(() => _p.Plugin.PlaceOrder(Order(2, OrderSide.Sell, OrderPType.Limit, 20100, 2), PluginRig.Chart)));
            Assert.True(Wait(() => host.Has("reply 2 OrderOK")), string.Join("\n", host.Calls));
            SorServer.SetLastPrice(PluginRig.SorSymbol, 20100);
            Assert.True(Wait(() => host.Has("filled 2 2 20100 20100")), string.Join("\n", host.Calls));

            // Bought 3, sold 2. An inventory reply asked for earlier may still come first.
            Assert.True(Wait(() => Position() == 1));
        }

        /// <summary>
        /// The account's net position in the chart's contract (TXF.2712 in the broker's rows), as the
        /// host reads it after an update.
        /// </summary>
        int Position()
        {
            int updates = _p.Host.Count("update eMTPA_UI_Positions");
            OnUi(() => { _p.Plugin.QueryInventory(); return 0; });
            Assert.True(Wait(() => _p.Host.Count("update eMTPA_UI_Positions") > updates), "no positions update");
            string account = null, symbol = null;
            int qty = 0, total = 0;
            double avg = 0;
            for (int i = 0; _p.Plugin.GetPosition(i, ref account, ref symbol, ref qty, ref avg); i++)
                if (account == PluginRig.Account && symbol == "TXF.2712")
                    total += qty;
            return total;
        }

        [Fact]
        public void RestingOrderIsModifiedThenCancelled()
        {
            var host = _p.Host;
            SorServer.SetLastPrice(PluginRig.SorSymbol, 20000);
            Assert.True(OnUi(() => _p.Plugin.PlaceOrder(Order(10, OrderSide.Buy, OrderPType.Limit, 19000, 1), PluginRig.Chart)));
            Assert.True(Wait(() => host.Has("reply 10 OrderOK")), string.Join("\n", host.Calls));
            Assert.Equal(10, OnUi(() => _p.Plugin.ModifyOrder(10, 19500, 0, 1)));
            Assert.True(Wait(() => host.Has("reply 10 OrderOK 19500")), string.Join("\n", host.Calls));
            OnUi(() => { _p.Plugin.CancelOrder(10); return 0; });
            Assert.True(Wait(() => host.Has("reply 10 Canceled")), string.Join("\n", host.Calls));
            Assert.False(host.Has("filled 10"));
        }

        [Fact]
        public void WashOrderWatchesTheQuoteFeedAndIsSentWhenATickReachesIt()
        {
            var host = _p.Host;
            SorServer.SetLastPrice("TXFK7", 20000);
            host.TraderAdditionalParams = new TraderAdditionalParams { Account = PluginRig.Account, OrderModule = "WASH" };
            try
            {
                Assert.True(OnUi(() => _p.Plugin.PlaceOrder(Order(20, OrderSide.Buy, OrderPType.Limit, 19900, 1), PluginRig.WashChart)));
                Thread.Sleep(500);
                Assert.False(host.Has("reply 20 SendOK"));
                // Ticks at the limit price until the quote client has subscribed and passed one on.
                Assert.True(Wait(() => { _p.Quotes.SendTick("TAIFEX", "TXFX7", 19900); Thread.Sleep(200); return host.Has("filled 20 1"); }), string.Join("\n", host.Calls));
            }
            finally
            {
                host.TraderAdditionalParams = new TraderAdditionalParams { Account = PluginRig.Account, OrderModule = "G1" };
            }
        }

        static MTPA_SOrder3 Order(int id, OrderSide side, OrderPType type, double price, int qty) => new MTPA_SOrder3
        {
            OrderID = id, Side = side, EntryType = OrderEntryType.Entry, Category = type, LimitPrice = price, Quantity = qty
        };
    }
}
