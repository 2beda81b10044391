using Core.BaseBroker;

namespace Core.Setting.OrderGroupList
{
    /// <summary>
    /// One order rule of a module for one chart symbol, serialized as
    /// "MasterSymbol=...,SymbolMod=...,Market=n,...,StockMode=n" with enums as integers and wash
    /// times as hour*100+minute (-1 = none).
    /// </summary>
    public class OrderSetting : ISettingItemSerializable
    {
        public string MasterSymbol = "";
        public SymbolMod SymbolMod = new SymbolMod("");
        public MarketType Market;
        public MarketOrderType MarketOrder;
        public LimitOrderType LimitOrder;
        public StopOrderType StopOrder;
        public StopLimitOrderType StopLimitOrder;
        public int WashStartTime = -1;
        public int WashEndTime = -1;
        public int AllowancePoint;
        public bool PreDeal;
        public int AutoSpliteOrder;
        public bool DayTrade;
        public double MultiplePrice = 1.0D;
        public StockInOutMode StockMode;

        public OrderSetting() { }
        public OrderSetting(string txt)
        {
            FromString(txt);
        }

        /// <summary>
        /// A Wash* type of the given price type means the order waits for its price (wash), and a
        /// *Allowance type means its price is conceded by AllowancePoint ticks.
        /// </summary>
        public void GetOrderType(OrderPType ptype, out bool washOrder, out bool allowanceOrder)
        {
            washOrder = false;
            allowanceOrder = false;
            switch (ptype)
            {
                case OrderPType.Market:
                    allowanceOrder = MarketOrder == MarketOrderType.OrderAllowance;
                    break;
                case OrderPType.Limit:
                    washOrder = LimitOrder != LimitOrderType.OrderLimit;
                    allowanceOrder = LimitOrder == LimitOrderType.WashAllowance;
                    break;
                case OrderPType.Stop:
                    washOrder = StopOrder != StopOrderType.OrderStop;
                    allowanceOrder = StopOrder == StopOrderType.WashAllowance;
                    break;
                case OrderPType.StopLimit:
                    washOrder = StopLimitOrder != StopLimitOrderType.OrderStopLimit;
                    allowanceOrder = StopLimitOrder == StopLimitOrderType.WashAllowance;
                    break;
            }
        }

        public override string ToString()
        {
            return ToSerialize();
        }

        /// <summary>
        /// Pairs without exactly one '=' and unknown keys are skipped; unparsable numbers keep the
        /// current value.
        /// </summary>
        public void FromString(string txt)
        {
            foreach (string oneSetting in txt.Split(','))
            {
                string[] kv = oneSetting.Split('=');
                if (kv.Length != 2)
                    continue;
                int i;
                switch (kv[0])
                {
                    case nameof(MasterSymbol): MasterSymbol = kv[1]; break;
                    case nameof(SymbolMod): SymbolMod = new SymbolMod(kv[1], false); break;
                    case nameof(Market): if (int.TryParse(kv[1], out i)) Market = (MarketType)i; break;
                    case nameof(MarketOrder): if (int.TryParse(kv[1], out i)) MarketOrder = (MarketOrderType)i; break;
                    case nameof(LimitOrder): if (int.TryParse(kv[1], out i)) LimitOrder = (LimitOrderType)i; break;
                    case nameof(StopOrder): if (int.TryParse(kv[1], out i)) StopOrder = (StopOrderType)i; break;
                    case nameof(StopLimitOrder): if (int.TryParse(kv[1], out i)) StopLimitOrder = (StopLimitOrderType)i; break;
                    case nameof(WashStartTime): if (int.TryParse(kv[1], out i)) WashStartTime = i; break;
                    case nameof(WashEndTime): if (int.TryParse(kv[1], out i)) WashEndTime = i; break;
                    case nameof(AllowancePoint): if (int.TryParse(kv[1], out i)) AllowancePoint = i; break;
                    case nameof(PreDeal): PreDeal = kv[1] == "True"; break;
                    case nameof(AutoSpliteOrder): if (int.TryParse(kv[1], out i)) AutoSpliteOrder = i; break;
                    case nameof(DayTrade): DayTrade = kv[1] == "True"; break;
                    case nameof(MultiplePrice):
                        double d;
                        if (double.TryParse(kv[1], out d)) MultiplePrice = d;
                        break;
                    case nameof(StockMode): if (int.TryParse(kv[1], out i)) StockMode = (StockInOutMode)i; break;
                    default: break;
                }
            }
        }

        public string ToSerialize()
        {
            return $"{nameof(MasterSymbol)}={MasterSymbol},{nameof(SymbolMod)}={SymbolMod?.Original}"
                + $",{nameof(Market)}={(int)Market},{nameof(MarketOrder)}={(int)MarketOrder}"
                + $",{nameof(LimitOrder)}={(int)LimitOrder},{nameof(StopOrder)}={(int)StopOrder}"
                + $",{nameof(StopLimitOrder)}={(int)StopLimitOrder}"
                + $",{nameof(WashStartTime)}={WashStartTime},{nameof(WashEndTime)}={WashEndTime}"
                + $",{nameof(AllowancePoint)}={AllowancePoint},{nameof(PreDeal)}={PreDeal}"
                + $",{nameof(AutoSpliteOrder)}={AutoSpliteOrder},{nameof(DayTrade)}={DayTrade}"
                + $",{nameof(MultiplePrice)}={MultiplePrice},{nameof(StockMode)}={(int)StockMode}";
        }
    }
}
