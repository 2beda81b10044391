using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Core.BaseBroker;
using Core.BaseBroker.BaseSorBroker.SorCsApi;
using Core.PELRATOR;
using Core.Setting.Alarm;
using Core.Setting.BrokerConnect;
using Core.Setting.OrderGroupList;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A PELRATOR built the way the plug-in builds it: on a UI thread that pumps messages, with
    /// the Future module and one TelmeTro connection (SOR stand-in account) in its registry.
    /// </summary>
    public class EngineRig : IDisposable
    {
        public const string AllowKey = "827A47D3-F6E8-4D77-A60A-08B022723A6A";
        public const string ArkID = "ORDER_PS";
        public const string Account = "F002000-0123456-";
        public const string Exch = "TAIFEX";
        public const string Chart = "TXF";
        public const string SorSymbol = "TXFA7";

        public readonly string RegPath = @"Software\EngineTests\" + Guid.NewGuid().ToString("N");
        public readonly string LogPath = Path.Combine(Path.GetTempPath(), "EngineTests", Guid.NewGuid().ToString("N"));
        public PELRATOR Engine;
        public readonly List<(StateFlag Flag, string Msg)> States = new List<(StateFlag, string)>();
        public readonly List<(MasterOrderState State, int ID, string No, double Price, string Msg)> Replies = new List<(MasterOrderState, int, string, double, string)>();
        public readonly List<(int ID, int Qty)> Deals = new List<(int, int)>();
        public readonly List<string> AccountLists = new List<string>();
        private Control _ui;
        private volatile bool _disposed;

        public EngineRig() : this(null) { }

        public EngineRig(Action<RegistryKey, RegistryKey> seed)
        {
            BrokerManager.Manager.RegisterFutureBroker(typeof(TelmeTro.TelmeTro));
            BrokerFixture.EnsureCertificate();
            // The verify API keeps its settings in this folder, which the product's installer makes.
            Directory.CreateDirectory(libOrderVerifyApi.APILib.GetAppDataPath(libOrderVerifyApi.EnBrokerage.EB_PRESIDENT));
            using (var root = Registry.CurrentUser.CreateSubKey(RegPath))
            using (var future = Registry.CurrentUser.CreateSubKey(RegPath + @"\Future"))
            {
                root.SetValue("Future", "1");
                var info = new BrokerConnectInformation { Enable = true, Broker = "TelmeTro", BrokerName = "統一期貨", Host = "127.0.0.1:7003", ID = "A123456789", Password = "sor-test-pw", Param1 = "PSCNET" };
                future.SetValue("Connect", info.ToString() + "|");
                var groups = new OrderGroupList();
                groups["G1"] = Group(new OrderSetting());
                groups["WASH"] = Group(new OrderSetting { LimitOrder = LimitOrderType.WashMarket });
                groups["SPLIT"] = Group(new OrderSetting { AutoSpliteOrder = 2 });
                groups["AUTO"] = Group(new OrderSetting { MarketOrder = MarketOrderType.OrderAllowance, AllowancePoint = 1 });
                groups["AUTO"].UseAutoMarket = true;
                groups["AUTO"].AutoMarketSeconds = 1;
                future.SetValue("OrderGroup", groups.ToString());
                seed?.Invoke(root, future);
            }
            var ready = new ManualResetEvent(false);
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    _ui = new Control();
                    _ui.CreateControl();
                    Engine = new PELRATOR(MCKind.President, new[] { ETradeModule.Future }, RegPath, AllowKey, ArkID, LogPath);
                    Engine.OnBrokerState += (f, m) => { lock (States) States.Add((f, m)); };
                    Engine.OnOrderReply += (s, id, no, p, t, m) => { lock (Replies) Replies.Add((s, id, no, p, m)); };
                    Engine.OnDealReply += (mo, no, d, m) => { lock (Deals) Deals.Add((mo.OrderID, d.ThisQty)); };
                    Engine.OnAccountList += (b, accs, m) => { lock (AccountLists) AccountLists.AddRange(accs); };
                }
                catch (Exception e)
                {
                    error = e;
                }
                ready.Set();
                // Under Mono, Application.ExitThread ends the loop of the process's first UI thread,
                // not this one's, so this thread pumps its messages itself until Dispose.
                while (error == null && !_disposed)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            if (error != null)
                throw error;
        }

        private static OrderGroup Group(OrderSetting s)
        {
            s.MasterSymbol = Chart;
            s.SymbolMod = new SymbolMod("TXF.202701");
            s.Market = MarketType.TwFut;
            return new OrderGroup { UseAutoMarket = false, [Chart] = s };
        }

        /// <summary>Runs a call on the engine's UI thread, as the plug-in does.</summary>
        public T Ui<T>(Func<T> f) => (T)_ui.Invoke(f);
        public void Ui(Action f) => _ui.Invoke(f);

        public bool Place(int id, string account, string group, OrderPType type, BuySell bs, double price, int qty, string symbol = Chart)
            => Ui(() => Engine.PlaceOrder(id, account, Exch, symbol, group, type, TimeInForce.ROD, bs, OrderEType.Auto, price, 0, qty, false));

        public static bool WaitFor(Func<bool> cond, int ms = 15000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                if (cond())
                    return true;
                Thread.Sleep(50);
            }
            return cond();
        }

        public bool HasReply(int id, MasterOrderState state)
        {
            lock (Replies) return Replies.Any(r => r.ID == id && r.State == state);
        }

        public int Dealt(int id)
        {
            lock (Deals) return Deals.Where(d => d.ID == id).Sum(d => d.Qty);
        }

        public (MasterOrderState State, int ID, string No, double Price, string Msg)[] RepliesOf(int id)
        {
            lock (Replies) return Replies.Where(r => r.ID == id).ToArray();
        }

        /// <summary>Raises the verify result the verify server would send for the ID.</summary>
        public void RaiseVerifyResult(int state)
        {
            typeof(PELRATOR).GetMethod("VerifyApi_OnLogonState", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Engine, new object[] { "acc", "pass", ArkID, state, "" });
        }

        public int Inventory()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(RegPath + @"\Future\InventoryGroup"))
            {
                // Other tests' positions of the same account are listed too; only TXF.2701 is this rig's.
                var name = key.GetValueNames().FirstOrDefault(n => n.StartsWith(Account + "/TXF.2701/"));
                return name == null ? 0 : int.Parse(key.GetValue(name).ToString());
            }
        }

        public void Dispose()
        {
            _disposed = true;
        }
    }

    /// <summary>
    /// Started (refused by the permission check), then verified by a raised state-5 result and
    /// connected to the SOR stand-in through TelmeTro. AppSend is on, pointed at a receiver on
    /// 127.0.0.1.
    /// </summary>
    public class ConnectedEngine : IDisposable
    {
        public readonly EngineRig Rig;
        public readonly HttpListener Receiver = new HttpListener();
        public readonly List<(string Path, string Body)> Pushed = new List<(string, string)>();
        public readonly (StateFlag Flag, string Msg)[] StatesBeforeVerify;
        public readonly bool ConnectedBeforeVerify;

        public ConnectedEngine()
        {
            int port = 43000 + new Random().Next(2000);
            Receiver.Prefixes.Add($"http://127.0.0.1:{port}/");
            Receiver.Start();
            new Thread(Receive) { IsBackground = true }.Start();
            Rig = new EngineRig((root, future) =>
            {
                root.SetValue("AppSend", "True");
                root.SetValue(AppMsgSender.URL_VALUE_NAME, $"http://127.0.0.1:{port}/app");
            });
            Rig.Ui(() => Rig.Engine.Start());
            EngineRig.WaitFor(() => { lock (Rig.States) return Rig.States.Any(s => s.Flag == StateFlag.ConnectError); });
            lock (Rig.States) StatesBeforeVerify = Rig.States.ToArray();
            ConnectedBeforeVerify = Rig.Engine.IsConnected;
            SorServer.SetLastPrice(EngineRig.SorSymbol, 20000);
            Rig.RaiseVerifyResult(5);
            EngineRig.WaitFor(() => Rig.Engine.IsConnected && Rig.Engine.GetAccountList().Contains(EngineRig.Account), 30000);
        }

        private void Receive()
        {
            while (Receiver.IsListening)
            {
                try
                {
                    var ctx = Receiver.GetContext();
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    lock (Pushed) Pushed.Add((ctx.Request.Url.AbsolutePath, body));
                    byte[] answer = Encoding.UTF8.GetBytes(((int)ApiReturnCodeEnum.Success).ToString());
                    ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                    ctx.Response.Close();
                }
                catch
                {
                    return;
                }
            }
        }

        /// <summary>Closes the connection, which also unlocks the setting forms again.</summary>
        public void Close()
        {
            Rig.Ui(() => Rig.Engine.CancelAllOrder());
            Rig.Ui(() => Rig.Engine.Close());
            EngineRig.WaitFor(() => !Rig.Engine.IsConnected);
        }

        public void Dispose()
        {
            Close();
            Rig.Dispose();
            Receiver.Stop();
        }
    }

    public class EngineTests : IClassFixture<ConnectedEngine>
    {
        private readonly ConnectedEngine _c;
        private EngineRig Rig => _c.Rig;
        private static int _nextId = 5000;
        private static int NextId() => Interlocked.Increment(ref _nextId);

        public EngineTests(ConnectedEngine c)
        {
            _c = c;
        }

        [Fact]
        public void StartIsRefusedByThePermissionCheckAndReported()
        {
            Assert.False(_c.ConnectedBeforeVerify);
            Assert.Contains(_c.StatesBeforeVerify, s => s.Flag == StateFlag.ConnectError && s.Msg.Contains("權限驗證失敗"));
            Assert.DoesNotContain(_c.StatesBeforeVerify, s => s.Flag == StateFlag.ConnectOK);
        }

        [Fact]
        public void VerifiedEngineConnectsListsAccountsAndPushesThemToTheApp()
        {
            Assert.True(Rig.Engine.IsConnected);
            Assert.Contains(EngineRig.Account, Rig.Engine.GetAccountList());
            lock (Rig.AccountLists) Assert.Contains(EngineRig.Account, Rig.AccountLists);
            Assert.True(EngineRig.WaitFor(() => { lock (_c.Pushed) return _c.Pushed.Any(p => p.Path == "/app/userinfo" && p.Body.Contains(EngineRig.Account)); }));
        }

        private int PlaceResting(string group = "G1", int qty = 1)
        {
            int id = NextId();
            SorServer.SetLastPrice(EngineRig.SorSymbol, 20000);
            Assert.True(Rig.Place(id, EngineRig.Account, group, OrderPType.Limit, BuySell.Buy, 19000, qty));
            Assert.True(EngineRig.WaitFor(() => Rig.HasReply(id, MasterOrderState.OrderOK)));
            return id;
        }

        [Fact]
        public void LimitOrderIsReportedFromPreOrderToWorking()
        {
            int id = PlaceResting();
            var replies = Rig.RepliesOf(id);
            Assert.Equal(MasterOrderState.PreOrder, replies[0].State);
            Assert.Equal(PELRATOR.PRE_ORDER_ORDERNUMBER_FLAG, replies[0].No);
            Assert.Contains(replies, r => r.State == MasterOrderState.OrderOK && r.Price == 19000 && r.No != "");
            Assert.True(EngineRig.WaitFor(() => { lock (_c.Pushed) return _c.Pushed.Any(p => p.Path == "/app/order" && p.Body.Contains("\"orderID\":" + id)); }));
            Rig.Ui(() => Rig.Engine.CancelOrder(id));
        }

        [Fact]
        public void CancelAndCancelAllEndWorkingOrders()
        {
            int one = PlaceResting(), two = PlaceResting(), three = PlaceResting();
            Rig.Ui(() => Rig.Engine.CancelOrder(one));
            Assert.True(EngineRig.WaitFor(() => Rig.HasReply(one, MasterOrderState.Canceled)));
            Assert.False(Rig.HasReply(two, MasterOrderState.Canceled));
            Rig.Ui(() => Rig.Engine.CancelAllOrder());
            Assert.True(EngineRig.WaitFor(() => Rig.HasReply(two, MasterOrderState.Canceled) && Rig.HasReply(three, MasterOrderState.Canceled)));
        }

        [Fact]
        public void ModifyCancelsAndResendsAtTheNewPrice()
        {
            int id = PlaceResting();
            Assert.Equal(id, Rig.Ui(() => Rig.Engine.ModifyOrder(id, 19100, 0, 1)));
            Assert.True(EngineRig.WaitFor(() => Rig.RepliesOf(id).Any(r => r.State == MasterOrderState.OrderOK && r.Price == 19100)));
            Assert.Equal(-4, Rig.Ui(() => Rig.Engine.ModifyOrder(id + 100000, 19200, 0, 1)));
            Rig.Ui(() => Rig.Engine.CancelOrder(id));
        }

        [Fact]
        public void FillIsReportedAndUpdatesInventory()
        {
            int id = NextId();
            SorServer.SetLastPrice(EngineRig.SorSymbol, 20000);
            int before = Rig.Inventory();
            Assert.True(Rig.Place(id, EngineRig.Account, "G1", OrderPType.Limit, BuySell.Buy, 20000, 2));
            Assert.True(EngineRig.WaitFor(() => Rig.Dealt(id) == 2));
            Assert.True(EngineRig.WaitFor(() => Rig.Inventory() >= before + 2));

            var reported = new List<RpInventory>();
            Rig.Engine.OnQueryInventoryReply += (deals, bw) => { lock (reported) reported.AddRange(deals); };
            Rig.Ui(() => Rig.Engine.QueryInventory());
            Assert.True(EngineRig.WaitFor(() => { lock (reported) return reported.Any(r => r.Account.AccKey == EngineRig.Account && r.Quantity >= 2); }));
        }

        [Fact]
        public void ConcessionOrderStillWorkingAfterItsSecondsTurnsToMarket()
        {
            int id = NextId();
            SorServer.SetLastPrice(EngineRig.SorSymbol, 20000);
            Assert.True(Rig.Place(id, EngineRig.Account, "AUTO", OrderPType.Market, BuySell.Buy, 19000, 1));
            Assert.True(EngineRig.WaitFor(() => Rig.RepliesOf(id).Any(r => r.State == MasterOrderState.OrderOK && r.Price == 19001)));
            Assert.True(EngineRig.WaitFor(() => Rig.Dealt(id) == 1));
        }

        [Fact]
        public void WashOrderIsSentWhenAQuoteCrossesItsPrice()
        {
            int id = NextId();
            SorServer.SetLastPrice(EngineRig.SorSymbol, 20000);
            Assert.True(Rig.Place(id, EngineRig.Account, "WASH", OrderPType.Limit, BuySell.Buy, 19500, 1));
            Assert.True(EngineRig.WaitFor(() => Rig.HasReply(id, MasterOrderState.PreOrder)));
            int date = int.Parse(DateTime.Now.ToString("yyyyMMdd")), time = int.Parse(DateTime.Now.ToString("HHmmss"));
            Assert.True(Rig.Engine.QuoteApi_OnReceive(EngineRig.Exch, EngineRig.Chart, date, time, 19600));
            Thread.Sleep(1000);
            Assert.Single(Rig.RepliesOf(id));
            SorServer.SetLastPrice(EngineRig.SorSymbol, 19500);
            Assert.True(Rig.Engine.QuoteApi_OnReceive(EngineRig.Exch, EngineRig.Chart, date, time, 19500));
            Assert.True(EngineRig.WaitFor(() => Rig.Dealt(id) == 1));
        }

        [Fact]
        public void AutoSplitSendsLotsThatCannotBeModified()
        {
            int id = PlaceResting("SPLIT", 5);
            Assert.True(EngineRig.WaitFor(() => Rig.RepliesOf(id).Where(r => r.State == MasterOrderState.OrderOK && r.No != "").Select(r => r.No).Distinct().Count() == 3));
            Assert.Equal(-4, Rig.Ui(() => Rig.Engine.ModifyOrder(id, 19100, 0, 5)));
            Rig.Ui(() => Rig.Engine.CancelOrder(id));
            Assert.True(EngineRig.WaitFor(() => Rig.HasReply(id, MasterOrderState.Canceled)));
        }

        [Fact]
        public void OrdersFailingACheckAreRejected()
        {
            void Rejected(string account, string group, string symbol, string why, int qty = 1)
            {
                int id = NextId();
                Assert.False(Rig.Place(id, account, group, OrderPType.Limit, BuySell.Buy, 19000, qty, symbol));
                var r = Assert.Single(Rig.RepliesOf(id));
                Assert.Equal(MasterOrderState.Rejected, r.State);
                Assert.Contains(why, r.Msg);
            }
            Rejected(EngineRig.Account, "NOPE", EngineRig.Chart, "取得委託模組失敗");
            Rejected(EngineRig.Account, "G1", "ZZZ", "取得委託模組失敗");
            Rejected("F002000-9999999-", "G1", EngineRig.Chart, "找不到下單帳號");
            Rejected(EngineRig.Account, "G1", EngineRig.Chart, "實際總委託數量為0", 0);
        }
    }

    public class EngineOwnRigTests
    {
        [Fact]
        public void CloseDisconnectsTheBrokerAndReportsIt()
        {
            using (var c = new ConnectedEngine())
            {
                Assert.True(c.Rig.Engine.IsConnected);
                int before;
                lock (c.Rig.States) before = c.Rig.States.Count;
                c.Close();
                Assert.False(c.Rig.Engine.IsConnected);
                lock (c.Rig.States) Assert.Contains(c.Rig.States.Skip(before), s => s.Flag == StateFlag.ConnectError);
            }
        }

        [Fact]
        public void OrderOverAnAlarmLimitIsRejected()
        {
            var alarm = new OrderAlarmInfo { Enable = true, OrderGroupName = "G1", QtyLimit = 1, LastTraceDate = DateTime.Today };
            using (var rig = new EngineRig((root, future) =>
            {
                future.SetValue("OrderAccount", $"GRP[Account={EngineRig.Account},Market=2,OrderMultiple=1|]");
                future.SetValue("Alarm", new AlarmSetting { FuseValue = 1 }.ToString());
                future.SetValue("AlarmManager", $"OrderAlarms[{alarm}]AccountAlarms[]");
            }))
            {
                Assert.False(rig.Place(1, "GRP", "G1", OrderPType.Limit, BuySell.Buy, 19000, 2));
                var r = Assert.Single(rig.RepliesOf(1));
                Assert.Equal(MasterOrderState.Rejected, r.State);
                Assert.Contains("超過警示設定", r.Msg);
            }
        }
    }
}
