// Stand-in for the charting host ("MC"), the program that loads the trading plug-in through COM.
// It does the host's part and no more: creates the plug-in class by its ProgId, hands in a host
// object that prints each callback, runs the Windows Forms message loop, serves the data feed's
// quote pipe, and takes typed commands from standard input (see Help below).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ATPluginInterface;
using Core.BaseBroker;
using Core.BaseImplMCTP;
using Core.BaseImplMCTP.AP_Side.TraderAdditionalForm;
using Core.BaseImplMCTP.Tools;
using OrderSide = Core.BaseImplMCTP.Tools.OrderSide;

namespace Host
{
    /// <summary>
    /// The object the host hands to the plug-in: one chart's trader parameters and the callbacks,
    /// each printed as it comes.
    /// </summary>
    public class HostPlugin : MTPA_HOST_ITradingPlugin
    {
        public HostPlugin(MTPA_ITradingPlugin plugin)
        {
            Plugin = plugin;
        }

        public object Plugin { get; }
        public object TraderAdditionalParams { get; set; }

        public void OnOrderReply(int OrderID, string OrderNo, string State, double LimitPrice, double StopPrice, string Message)
        {
            Program.Print($"order reply: id={OrderID} no={OrderNo} state={State} price={LimitPrice} trigger={StopPrice} msg={Message}");
        }

        public void OnOrderFilled(int OrderID, int FilledQuantity, double AvgPrice, double LastPrice)
        {
            Program.Print($"order filled: id={OrderID} qty={FilledQuantity} avg={AvgPrice} last={LastPrice}");
        }

        public void OnModifyFailed(int OrderID, double LimitPrice, double StopPrice, int Quantity)
        {
            Program.Print($"modify failed: id={OrderID} price={LimitPrice} trigger={StopPrice} qty={Quantity}");
        }

        public void Message(MessageLevel Level, string Text)
        {
            Program.Print($"message: {Level} (0x{(int)Level:x2}) {Text}");
        }

        public void Update(MTPA_UpdatableItems Items)
        {
            Program.Print($"update: {Items}");
            var plugin = (MTPA_ITradingPlugin)Plugin;
            if (Items == MTPA_UpdatableItems.eMTPA_UI_Accounts)
                Program.Print("accounts: " + string.Join(", ", plugin.GetAccountList()));
            if (Items == MTPA_UpdatableItems.eMTPA_UI_Positions)
            {
                string account = null, symbol = null;
                int qty = 0;
                double avg = 0;
                for (int i = 0; plugin.GetPosition(i, ref account, ref symbol, ref qty, ref avg); i++)
                    Program.Print($"position: {account} {symbol} qty={qty} avg={avg}");
            }
        }
    }

    public static class Program
    {
        const string Help = "commands: connect | disconnect | accounts | order ACCOUNT EXCH:ROOT[:YYYYMM] buy|sell entry|exit market|limit|stop|stoplimit PRICE TRIGGER QTY"
            + " | modify ID PRICE TRIGGER QTY | cancel ID|all | positions | props | login | tick EXCH SYMBOL PRICE | quit";

        static readonly object _printLock = new object();
        static MTPA_ITradingPlugin _plugin;
        static HostPlugin _host;
        static QuotePipeServer _quote;
        static MTPA_MCSymbolInfo2 _chartSymbol = new MTPA_MCSymbolInfo2();
        static int _nextOrderID = 1;

        public static void Print(string line)
        {
            lock (_printLock)
            {
                Console.WriteLine(line);
                Console.Out.Flush();
            }
        }

        /// <summary>
        /// COM creation by ProgId; without COM (Mono) the class with that ProgId in the plug-in
        /// assembly.
        /// </summary>
        public static object CreateByProgId(string progId)
        {
            Type type = null;
            try { type = Type.GetTypeFromProgID(progId); } catch { }
            type = type ?? typeof(BaseImplMCTP).Assembly.GetTypes()
                .FirstOrDefault(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == progId);
            if (type == null)
                throw new ArgumentException("no class with ProgId " + progId);
            return Activator.CreateInstance(type);
        }

        /// <summary>
        /// COM creation by CLSID; without COM the class with that Guid in the plug-in assembly.
        /// </summary>
        static object CreateByCLSID(string clsid)
        {
            var guid = new Guid(clsid);
            Type type = null;
            try { type = Type.GetTypeFromCLSID(guid, null, false); } catch { }
            if (type == null || type.IsCOMObject)
                type = typeof(BaseImplMCTP).Assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<GuidAttribute>() != null && new Guid(t.GetCustomAttribute<GuidAttribute>().Value) == guid);
            if (type == null)
                throw new ArgumentException("no class with CLSID " + clsid);
            return Activator.CreateInstance(type);
        }

        [STAThread]
        public static int Main(string[] args)
        {
            string progId = args.Length > 0 ? args[0] : "MCTP.President.12";

            // The verify API keeps its settings in this folder, which the host's installer makes.
            System.IO.Directory.CreateDirectory(libOrderVerifyApi.APILib.GetAppDataPath(libOrderVerifyApi.EnBrokerage.EB_PRESIDENT));
            _quote = new QuotePipeServer(BaseImplMCTP.QUOTE_PIPE_NAME);
            _quote.Start();

            var ui = new Control();
            ui.CreateControl();

            _plugin = (MTPA_ITradingPlugin)CreateByProgId(progId);
            _host = new HostPlugin(_plugin);
            _plugin.SetHost(_host);
            Print("plug-in created: " + _plugin.GetType().FullName + " (" + progId + ")");
            Print(Help);

            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    string cmd = line;
                    ui.Invoke(new Action(() => Run(cmd)));
                }
                ui.BeginInvoke(new Action(Application.ExitThread));
            }) { IsBackground = true }.Start();

            Application.Run();
            _quote.Stop();
            // The plug-in's worker threads end with the host process.
            Environment.Exit(0);
            return 0;
        }

        static void Run(string line)
        {
            string[] a = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0)
                return;
            try
            {
                switch (a[0])
                {
                    case "connect":
                        _plugin.Connect(null);
                        break;
                    case "disconnect":
                        _plugin.Disconnect();
                        break;
                    case "accounts":
                        Print("accounts: " + string.Join(", ", _plugin.GetAccountList()));
                        break;
                    case "order":
                        Order(a);
                        break;
                    case "modify":
                        Print("modify: " + _plugin.ModifyOrder(int.Parse(a[1]), Num(a[2]), Num(a[3]), int.Parse(a[4])));
                        break;
                    case "cancel":
                        if (a[1] == "all")
                            _plugin.CancelAllOrder();
                        else
                            _plugin.CancelOrder(int.Parse(a[1]));
                        break;
                    case "positions":
                        _plugin.QueryInventory();
                        break;
                    case "props":
                        Props();
                        break;
                    case "login":
                        Login();
                        break;
                    case "tick":
                        _quote.SendTick(a[1], a[2], Num(a[3]));
                        break;
                    default:
                        Print(Help);
                        break;
                }
            }
            catch (Exception ex)
            {
                Print("error: " + ex.GetType().Name + ": " + ex.Message);
            }
        }

        static double Num(string s) => double.Parse(s, CultureInfo.InvariantCulture);

        static void Order(string[] a)
        {
            // The account stands for the one chosen in the chart's property window.
            var param = _host.TraderAdditionalParams as TraderAdditionalParams ?? new TraderAdditionalParams();
            param.Account = a[1];
            _host.TraderAdditionalParams = param;

            string[] sym = a[2].Split(':');
            _chartSymbol = new MTPA_MCSymbolInfo2
            {
                Exchange = sym[0],
                Root = sym[1],
                Expiry = sym.Length > 2 ? DateTime.ParseExact(sym[2], "yyyyMM", CultureInfo.InvariantCulture) : default(DateTime)
            };
            var order = new MTPA_SOrder3
            {
                OrderID = _nextOrderID++,
                Side = a[3] == "sell" ? OrderSide.Sell : OrderSide.Buy,
                EntryType = a[4] == "exit" ? OrderEntryType.Exit : OrderEntryType.Entry,
                Category = (OrderPType)Enum.Parse(typeof(OrderPType), a[5], true),
                LimitPrice = Num(a[6]),
                StopPrice = Num(a[7]),
                Quantity = int.Parse(a[8])
            };
            Print($"order {order.OrderID}: " + _plugin.PlaceOrder(order, _chartSymbol));
        }

        static void Props()
        {
            var window = (MTPA_ITradingPluginPropertiesWindow2)CreateByCLSID(((MTPA_ITradingPluginInfo)_plugin).PropertyWindowCLSID);
            window.SetDefaultProperties(_host, _chartSymbol);
            bool ok = window.ShowProperties(0, _host, _chartSymbol);
            var param = _host.TraderAdditionalParams as TraderAdditionalParams;
            Print($"props: {ok} account={param?.Account} module={param?.OrderModule}");
        }

        /// <summary>
        /// The host calls the login object through IDispatch by name, as here.
        /// </summary>
        static void Login()
        {
            var type = typeof(BaseImplMCTP).Assembly.GetTypes()
                .First(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value.StartsWith("FenviviaLogin.") == true);
            object login = Activator.CreateInstance(type);
            object[] outs = new object[2];
            object ok = type.GetMethod("ShowLoginDialog").Invoke(login, outs);
            Print($"login: {ok} user={outs[0]} licence={outs[1]}");
        }
    }
}
