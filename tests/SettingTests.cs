using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Core.BaseBroker;
using Core.Setting;
using Core.Setting.OrderGroupList;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Future settings as FutureSetting builds them: registry round trips, symbol templates,
    /// inventory and alarm rules, and a screen opened from the tray menu.
    /// </summary>
    public class SettingTests
    {
        private static string NewRegPath()
        {
            return $"Software\\SettingTests\\{Guid.NewGuid():N}";
        }

        private static FutureSetting NewSetting(string regPath)
        {
            string logPath = Path.Combine(Path.GetTempPath(), "SettingTests", "logs") + Path.DirectorySeparatorChar;
            return new FutureSetting(MCKind.Profession, regPath, "SettingTests", logPath);
        }

        [Fact]
        public void OrderModuleAndCommonSettingsRoundTripThroughRegistry()
        {
            string path = NewRegPath();
            Registry.CurrentUser.CreateSubKey($"{path}\\Future").SetValue("PriceMultiple", "TXF=2.5|");
            var setting = NewSetting(path);
            setting.OrderGroupList.Add("策略A");
            OrderGroup group = setting.OrderGroupList["策略A"];
            group.Add("TXF1", new OrderSetting
            {
                MasterSymbol = "TXF1",
                SymbolMod = new SymbolMod("TXF$近月$"),
                Market = MarketType.TwFut,
                MarketOrder = MarketOrderType.OrderAllowance,
                LimitOrder = LimitOrderType.WashMarket,
                StopOrder = StopOrderType.WashAllowance,
                StopLimitOrder = StopLimitOrderType.WashAllowance,
                WashStartTime = 845,
                WashEndTime = 1345,
                AllowancePoint = 2,
                PreDeal = true,
                AutoSpliteOrder = 10,
                DayTrade = true,
                MultiplePrice = 1.5,
                StockMode = StockInOutMode.現股當沖
            });
            group.DefaultSetting = OrderGroup.DefaultSettingBuildString;
            group.DefaultSetting.Market = MarketType.FrFut;
            group.UseDefault = true;
            group.UseAutoMarket = false;
            group.AutoMarketSeconds = 7;
            group.AutoMarketOrderMode = EAutoMarketOrderMode.TurnCancel;
            setting.Common.DisconnectDeny = true;
            setting.Common.CheckWashPriceRange = true;
            setting.Common.WashPriceRange = 3;
            setting.SaveRegistry();

            var loaded = NewSetting(path);
            OrderSetting read = loaded.OrderSetting("策略A", "TXF1");
            Assert.Equal(setting.OrderSetting("策略A", "TXF1").ToString(), read.ToString());
            Assert.Equal(LimitOrderType.WashMarket, read.LimitOrder);
            Assert.Equal(1345, read.WashEndTime);
            Assert.Equal(1.5, read.MultiplePrice);
            Assert.Equal("近月", read.SymbolMod.Modes[SymbolSettingType.SwitchMonth]);
            OrderGroup readGroup = loaded.OrderGroup("策略A");
            Assert.True(readGroup.UseDefault);
            Assert.False(readGroup.UseAutoMarket);
            Assert.Equal(7, readGroup.AutoMarketSeconds);
            Assert.Equal(EAutoMarketOrderMode.TurnCancel, readGroup.AutoMarketOrderMode);
            Assert.Equal(MarketType.FrFut, readGroup.DefaultSetting.Market);
            Assert.Equal("主圖代號", readGroup.DefaultSetting.SymbolMod.Original);
            Assert.Null(loaded.OrderSetting("策略A", "MXF1"));
            Assert.True(loaded.Common.DisconnectDeny && loaded.Common.CheckWashPriceRange);
            Assert.False(loaded.Common.CheckOrderDisconnect);
            Assert.Equal(3, loaded.Common.WashPriceRange);
            Assert.Equal("TXF=2.5|", Registry.CurrentUser.OpenSubKey($"{path}\\Future").GetValue("PriceMultiple"));
        }

        [Fact]
        public void SymbolTemplateResolvesSwitchMonthAndStrikePrice()
        {
            string path = NewRegPath();
            Registry.CurrentUser.CreateSubKey($"{path}\\Future\\SwitchMonth")
                .SetValue("近月", "13:26-NewStartDate=,RollOverDate=2020/01/15,NewMonth=2020/02|NewStartDate=2020/02/19,RollOverDate=2020/02/19,NewMonth=2020/03|");
            Registry.CurrentUser.CreateSubKey($"{path}\\Future").SetValue("StrikePrice", "週選:17000,17100,17200,|");
            var setting = NewSetting(path);

            var mod = new SymbolMod("TXO$近月$C@週選+1@");
            Assert.Equal("近月", mod.Modes[SymbolSettingType.SwitchMonth]);
            Assert.Equal("週選+1", mod.Modes[SymbolSettingType.StrikePrice]);
            Assert.False(mod.Modes.ContainsKey(SymbolSettingType.GroupSymbol));

            // The engine's substitution: each placeholder is the mode value wrapped in its character.
            Assert.True(setting.TryGetSwitchMonthModeYM(mod.Modes[SymbolSettingType.SwitchMonth], out string ym));
            double price = 17080;
            Assert.True(setting.GetStrikePriceMode("週選").Find(ref price, 1));
            string symbol = mod.Original
                .Replace($"{SymbolMod.CHARACTER_SWITCH_MONTH}近月{SymbolMod.CHARACTER_SWITCH_MONTH}", ym)
                .Replace($"{SymbolMod.CHARACTER_STRIKE_PRICE}週選+1{SymbolMod.CHARACTER_STRIKE_PRICE}", setting.GetStrikePriceMode("週選").ToTwNormal(price));
            Assert.Equal("TXO2003C17200", symbol);
            Assert.False(setting.TryGetSwitchMonthModeYM("遠月", out _));

            var group = new SymbolMod($"{SymbolMod.CHARACTER_GROUP_SYMBOL}價差{SymbolMod.CHARACTER_GROUP_SYMBOL}");
            Assert.Equal("價差", group.Modes[SymbolSettingType.GroupSymbol]);
            Assert.Empty(new SymbolMod("TXF$近月$", true).Modes);
        }

        [Fact]
        public void OrderTypeDecidesWashAndAllowance()
        {
            var setting = new OrderSetting
            {
                MarketOrder = MarketOrderType.OrderAllowance,
                LimitOrder = LimitOrderType.WashMarket,
                StopOrder = StopOrderType.WashAllowance,
                StopLimitOrder = StopLimitOrderType.OrderStopLimit
            };
            bool wash, allowance;
            setting.GetOrderType(OrderPType.Market, out wash, out allowance);
            Assert.Equal((false, true), (wash, allowance));
            setting.GetOrderType(OrderPType.Limit, out wash, out allowance);
            Assert.Equal((true, false), (wash, allowance));
            setting.GetOrderType(OrderPType.Stop, out wash, out allowance);
            Assert.Equal((true, true), (wash, allowance));
            setting.GetOrderType(OrderPType.StopLimit, out wash, out allowance);
            Assert.Equal((false, false), (wash, allowance));
            setting.LimitOrder = LimitOrderType.OrderLimit;
            setting.GetOrderType(OrderPType.Limit, out wash, out allowance);
            Assert.Equal((false, false), (wash, allowance));
        }

        [Fact]
        public void InventorySetUpdatedByFillsAndReset()
        {
            string path = NewRegPath();
            var setting = NewSetting(path);
            AccRec acct = AccRec.FetchAccRec(AccMarket.TwFut, "F001", "9900001", "", "測試");
            DateTime month = DateTime.Today.AddMonths(1);
            int nearYM = month.Year * 100 + month.Month, farYM = month.AddMonths(1).Year * 100 + month.AddMonths(1).Month;
            var near = new Symbol("TXF", null, MarketType.TwFut, CommodityCategory.Future) { YYYYMM = nearYM };

            setting.SetInventory(acct, near, InventoryKind.Net, 3);
            setting.UpdateInventory(acct, near, InventoryKind.Net, -1);
            Assert.Equal(2, setting.GetInventoryState(acct.AccKey, near.SymbolCode, InventoryKind.Net).RealQuantity);

            // A spread fill is booked on both legs; differing sides give the second leg the opposite sign.
            var spread = new Symbol(near) { SymbolID2 = "TXF", YYYYMM2 = farYM, Side2 = BrokerSymbolSide2.SideIsLeg1 };
            var order = new Order(acct, spread, 0, -2, OrderPType.Market, OrderEType.Exit, TimeInForce.FOK);
            setting.UpdateInventory(acct, spread, InventoryKind.Net, -2, order);
            var far = new Symbol(near) { YYYYMM = farYM };
            Assert.Equal(0, setting.GetInventoryState(acct.AccKey, near.SymbolCode, InventoryKind.Net).RealQuantity);
            Assert.Equal(2, setting.GetInventoryState(acct.AccKey, far.SymbolCode, InventoryKind.Net).RealQuantity);

            var reloaded = NewSetting(path);
            Assert.Equal(2, reloaded.GetInventoryState(acct.AccKey, far.SymbolCode, InventoryKind.Net).RealQuantity);
            reloaded.SetInventory(acct, far, InventoryKind.Net, -4);
            reloaded.ClearEmptyInventory();
            Assert.Null(reloaded.GetInventoryState(acct.AccKey, near.SymbolCode, InventoryKind.Net));
            Assert.Equal(-4, NewSetting(path).GetInventoryState(acct.AccKey, far.SymbolCode, InventoryKind.Net).RealQuantity);
        }

        [Fact]
        public void AlarmLimitsWarnThenRejectAtFuseValue()
        {
            string path = NewRegPath();
            var key = Registry.CurrentUser.CreateSubKey($"{path}\\Future");
            key.SetValue("Alarm", "FuseValue=2,AlarmCount=0,NoticeVoice=False,VoicePath=,SendApp=False");
            key.SetValue("AlarmManager", $"OrderAlarms[LastTraceDate={DateTime.Today:yyyyMMdd},Enable=True,OrderGroupName=策略A,OrderCount=0,OrderLimit=1,QtyCount=0,QtyLimit=0,RefuseCount=0,RefuseLimit=0,MidnightClear=False,]AccountAlarms[]");
            var setting = NewSetting(path);
            var messages = new System.Collections.Generic.List<string>();
            setting.AlarmManager.OnAlarmMsg += (id, accts, s, o, a, msg) => messages.Add(msg);

            Assert.True(setting.AlarmManager.CheckOrder(1, "策略A", new[] { "F001-9900001-" }, 1));
            Assert.Empty(messages);
            Assert.True(setting.AlarmManager.CheckOrder(2, "策略A", new[] { "F001-9900001-" }, 1));
            Assert.Single(messages);
            Assert.Equal(1u, setting.AlarmSetting.AlarmCount);
            Assert.False(setting.AlarmManager.CheckOrder(3, "策略A", new[] { "F001-9900001-" }, 1));
            Assert.Contains("拒絕委託", messages.Last());

            var reloaded = NewSetting(path);
            Assert.Equal(2u, reloaded.AlarmSetting.AlarmCount);
            Assert.Equal(3u, reloaded.AlarmManager.OrderAlarms.Single().OrderCount);
        }

        [Fact]
        public void InventoryScreenOpensFromTrayWithSavedPositions()
        {
            string path = NewRegPath();
            DateTime month = DateTime.Today.AddMonths(2);
            AccRec acct = AccRec.FetchAccRec(AccMarket.TwFut, "F001", "9900002", "", "測試");
            var symbol = new Symbol("MXF", null, MarketType.TwFut, CommodityCategory.Future) { YYYYMM = month.Year * 100 + month.Month };
            NewSetting(path).SetInventory(acct, symbol, InventoryKind.Net, -7);

            var setting = NewSetting(path);
            var menu = (ContextMenuStrip)typeof(FutureSetting).GetField("nICMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(setting);
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "【期】庫存部位 及 轉倉").PerformClick();
            Application.DoEvents();
            Form form = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "InventoryForm" && f.Visible);
            var grid = (DataGridView)form.Controls.Find("dgvInventory", true).Single();
            string[] cells = grid.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>())
                .Select(c => c.FormattedValue?.ToString()).ToArray();
            form.Close();

            Assert.Contains(symbol.SymbolCode, cells);
            Assert.Contains("7", cells);
            Assert.Contains("S", cells);
        }
    }
}
