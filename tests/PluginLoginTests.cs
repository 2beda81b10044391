using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ATPluginInterface;
using Core.BaseBroker;
using Core.BaseImplMCTP;
using Core.BaseImplMCTP.AP_Side.TraderAdditionalForm;
using Core.BaseImplMCTP.OEM;
using Core.BaseImplMCTP.Tools;
using Core.PELRATOR;
using Core.Setting;
using libOrderVerifyApi;
using MCTP.President;
using Microsoft.Win32;
using MITAREN;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The OEM login (FenviviaLogin, VALRIVIABrokerLogin), what a granted login saves, and the
    /// property window (VALRIVIAPropertyDlg with TraderAdditionalParamsForm).
    /// </summary>
    public class PluginLoginTests
    {
        /// <summary>
        /// VALRIVIABrokerLogin with its own registry roots, so the saves land in keys of this test.
        /// The reply the licence server would send is handed in by the test.
        /// </summary>
        private class TestBrokerLogin : VALRIVIABrokerLogin
        {
            public readonly string Root = $"Software\\PluginLoginTests\\{Guid.NewGuid():N}";

            protected override OEMDefaultData GenOEMDefaultData()
            {
                OEMDefaultData data = base.GenOEMDefaultData();
                return new OEMDefaultData(data.BrokerType, Root, Root + "\\TraderServer", data.MCExe, "",
                                          data.MCDLL, "", data.DFQTDLL, "", data.BrokerWeb);
            }

            public OEMLoginInfo Granted(string acct, string pwd, string reply)
            {
                return CreateOEMLoginInfo(acct, pwd, reply.Split('|'));
            }
        }

        private class TestHost : MTPA_HOST_ITradingPlugin
        {
            public object Plugin { get; set; }
            public object TraderAdditionalParams { get; set; }
            public void OnOrderReply(int OrderID, string OrderNo, string State, double LimitPrice, double StopPrice, string Message) { }
            public void OnOrderFilled(int OrderID, int FilledQuantity, double AvgPrice, double LastPrice) { }
            public void OnModifyFailed(int OrderID, double LimitPrice, double StopPrice, int Quantity) { }
            public void Message(MessageLevel Level, string Text) { }
            public void Update(MTPA_UpdatableItems Items) { }
        }

        /// <summary>
        /// The data folder the installer makes; without it the order-verify settings cannot be saved.
        /// </summary>
        private static void EnsureAppData()
        {
            Directory.CreateDirectory(APILib.GetAppDataPath(EnBrokerage.EB_PRESIDENT));
        }

        private static void RunSta(Action action)
        {
            Exception error = null;
            var t = new Thread(() => { try { action(); } catch (Exception ex) { error = ex; } });
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
            Assert.True(t.Join(TimeSpan.FromSeconds(90)), "UI thread did not finish");
            if (error != null) throw new Exception("UI thread failed", error);
        }

        /// <summary>
        /// Runs step(form) on the UI thread each time the timer finds an open form of type T.
        /// </summary>
        private static System.Windows.Forms.Timer WhenOpen(Func<Form, bool> step)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // Forms of other tests' UI threads are not this dialog's.
                    if (!f.InvokeRequired && f.Visible && step(f))
                        return;
                }
            };
            timer.Start();
            return timer;
        }

        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        private static void Call(object o, string name)
        {
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void LoginIsRefusedWithoutTheLicenceServerAndTheDialogShowsIt()
        {
            string shown = null;
            bool result = true;
            string mcUser = null, mcLicence = null;
            RunSta(() =>
            {
                int step = 0;
                var timer = WhenOpen(f =>
                {
                    var login = f as MITAREN.Forms.BrokerLoginForm;
                    if (step == 0 && login != null)
                    {
                        step = 1;
                        Field<TextBox>(login, "txtUsername").Text = "A123456789";
                        Field<MaskedTextBox>(login, "txtPassword").Text = "secret";
                        login.BeginInvoke(new Action(() => Call(login, "labelLogin_Click")));
                        return true;
                    }
                    // The message box the refusal is shown in (Mono's keeps its text in msgbox_text).
                    var text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (step == 1 && text != null)
                    {
                        shown = (string)text.GetValue(f);
                        step = 2;
                        f.Close();
                        return true;
                    }
                    if (step == 2 && login != null)
                    {
                        step = 3;
                        Call(login, "labelExit_Click");
                        return true;
                    }
                    return false;
                });
                result = new FenviviaLogin().ShowLoginDialog(out mcUser, out mcLicence);
                timer.Stop();
            });

            Assert.False(result);
            Assert.Equal("", mcUser);
            Assert.Equal("", mcLicence);
            Assert.Contains("登入失敗", shown);
        }

        [Fact]
        public void OEMSavesLandWhereTheirReadersFindThem()
        {
            var broker = new TestBrokerLogin();
            OEMLoginInfo info = broker.Granted("A123456789", "bkpwd", "SUCCESS|mcuser|LIC-1|QT0001|qtpwd|stg");
            Assert.True(info.HasInfo);
            Assert.False(info.NeedUpdateComponent);

            // As FenviviaLogin does after a granted login; an earlier connection of this broker is replaced.
            broker.SaveFutureBrokerConnectParam("OLD", "old", "127.0.0.1:1", "PSCNET", "");
            broker.SaveFutureBrokerConnectParam(info.BrokerAcct, info.BrokerPwd, "127.0.0.1:7003", "PSCNET", "");
            broker.SetFutureParts(true);
            broker.SaveLoginInfoForDF(info.QTName, info.QTPwd);
            broker.SaveStrategyForMC(broker.GetOEMStrategy(info));

            string regServer = broker.OEMDefData.RegServer;
            string logPath = Path.Combine(Path.GetTempPath(), "PluginLoginTests") + Path.DirectorySeparatorChar;

            // The connect list as the Future settings read it.
            var setting = new FutureSetting(MCKind.Profession, regServer, "PluginLoginTests", logPath);
            var conn = Assert.Single(setting.BrokerConnectInformations);
            Assert.True(conn.Enable);
            Assert.Equal("TelmeTro", conn.Broker);
            Assert.Equal("A123456789", conn.ID);
            Assert.Equal("bkpwd", conn.Password);
            Assert.Equal("127.0.0.1:7003", conn.Host);
            Assert.Equal("PSCNET", conn.Param1);

            // The Future module as PELRATOR loads it.
            EnsureAppData();
            string allowKey = (string)typeof(BaseImplMCTP).GetField("API_ALLOW_KEY", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var pelrator = new PELRATOR(MCKind.President, new[] { ETradeModule.Future }, regServer, allowKey, "ORDER_PS", logPath);
            Assert.NotNull(pelrator.GetSettingModeNames(ETradeModule.Future));

            // The data-feed login as ConnectionParams reads it for this broker (path below HKCU\SOFTWARE;
            // Mono's registry takes a trailing '\' for another key, so none is given here).
            string dfPath = broker.OEMDefData.RegRoot.Substring("Software\\".Length) + "\\DataFeeds\\FENVIVIA";
            ConnectionParams.GetAccountInfoFromReg(dfPath, ConnectionParams.Key(EnBrokerage.EB_PRESIDENT), out string dfAcct, out string dfPwd);
            Assert.Equal("QT0001", dfAcct);
            Assert.Equal("qtpwd", dfPwd);

            Assert.Equal("stg", Registry.CurrentUser.OpenSubKey(broker.OEMDefData.RegRoot).GetValue("Strategy"));
        }

        [Fact]
        public void ComponentFlagsDecideUpdateAndForce()
        {
            var broker = new TestBrokerLogin();
            // No MC or DF file is beside the test, so their local versions count as 0.0.
            OEMLoginInfo suggest = broker.Granted("A1", "p", "SUCCESS|u|l|q|qp|s|DF=1.0.9.12,0|MC=0.0,1");
            Assert.True(suggest.NeedUpdateComponent);
            Assert.False(suggest.NeedUpdateFource);
            Assert.Equal("\"http://web\" DF=Suggest:1.0.9.12", new FenviviaLogin().BuildUpdateArgs(suggest, "http://web"));

            OEMLoginInfo force = broker.Granted("A1", "p", "SUCCESS|u|l|q|qp|s|BK=1.0.4151.35000,1");
            Assert.True(force.NeedUpdateFource);
            Assert.Equal("\"w\" BK=Upgrade:1.0.4151.35000", new FenviviaLogin().BuildUpdateArgs(force, "w"));
        }

        [Fact]
        public void PropertyWindowSavesTheChosenAccountAndModule()
        {
            RunSta(() =>
            {
                EnsureAppData();
                var plugin = new ImplMCTP();
                var host = new TestHost { Plugin = plugin };
                RegistryKey key = Registry.CurrentUser.CreateSubKey(ImplMCTP.CommonRegKey);
                key.SetValue("Future", "1");
                key.CreateSubKey("Future\\AccList").SetValue("1-F001-1234567--測試", "");
                key.CreateSubKey("Future").SetValue("OrderGroup", "模組A[]模組B[]");
                var dlg = (MTPA_ITradingPluginPropertiesWindow2)new VALRIVIAPropertyDlg();
                Assert.True(dlg.SetDefaultProperties(host, null));
                var before = host.TraderAdditionalParams;

                // Cancel keeps the host's parameters.
                var timer = WhenOpen(f =>
                {
                    if (!(f is TraderAdditionalParamsForm)) return false;
                    Field<Button>(f, "btnCancel").PerformClick();
                    return true;
                });
                Assert.False(dlg.ShowProperties(0, host, null));
                timer.Stop();
                Assert.Same(before, host.TraderAdditionalParams);

                string[] accounts = null, modules = null;
                timer = WhenOpen(f =>
                {
                    if (!(f is TraderAdditionalParamsForm)) return false;
                    var cboAccount = Field<ComboBox>(f, "cboAccount");
                    var cboModule = Field<ComboBox>(f, "cboOrderModule");
                    accounts = cboAccount.Items.Cast<string>().ToArray();
                    modules = cboModule.Items.Cast<string>().ToArray();
                    cboAccount.Text = "F001-1234567-";
                    cboModule.SelectedItem = "模組B";
                    Field<Button>(f, "btnOK").PerformClick();
                    return true;
                });
                Assert.True(dlg.ShowProperties(0, host, null));
                timer.Stop();

                Assert.Contains("F001-1234567-", accounts);
                Assert.Equal(new[] { "模組A", "模組B" }, modules);
                var saved = Assert.IsType<TraderAdditionalParams>(host.TraderAdditionalParams);
                Assert.Equal("F001-1234567-", saved.Account);
                Assert.Equal("模組B", saved.OrderModule);

                // The host keeps them through IMods; the next chart starts from the last choice.
                string name = "", value = "";
                var pairs = Enumerable.Range(0, 2).Select(i => ((IMods)saved).GetPersistentString(i, ref name, ref value) ? name + "=" + value : "").ToArray();
                Assert.Equal(new[] { "Account=F001-1234567-", "OrderModule=模組B" }, pairs);
                var next = new TraderAdditionalParams();
                next.Load(ImplMCTP.CommonRegKey);
                Assert.Equal("模組B", next.OrderModule);
            });
        }
    }
}
