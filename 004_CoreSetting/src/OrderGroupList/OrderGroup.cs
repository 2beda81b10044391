using System.Collections.Generic;

namespace Core.Setting.OrderGroupList
{
    /// <summary>
    /// One order module: an OrderSetting per chart symbol (MasterSymbol), the default setting for
    /// symbols not in the table (used when UseDefault is on) and the auto-to-market options.
    /// Serialized as "g:UseDefault=..,UseAutoMarket=..,AutoMarketSeconds=..,AutoMarketOrderMode=n|"
    /// then "d:&lt;default setting&gt;|" when there is one, then "s:&lt;setting&gt;|" for each symbol.
    /// </summary>
    public class OrderGroup : Dictionary<string, OrderSetting>, ISettingItemSerializable
    {
        public const string DEFAULT_MASTER_SYMBOL = "主圖代號";

        public OrderSetting DefaultSetting;
        public bool UseDefault;
        public bool UseAutoMarket = true;
        public int AutoMarketSeconds = 3;
        public EAutoMarketOrderMode AutoMarketOrderMode;

        /// <summary>
        /// A new default setting: the chart symbol is the order code and nothing is washed or
        /// conceded. Market is left 0 for the form to choose.
        /// </summary>
        public static OrderSetting DefaultSettingBuildString
        {
            get
            {
                return new OrderSetting($"MasterSymbol={DEFAULT_MASTER_SYMBOL},SymbolMod={DEFAULT_MASTER_SYMBOL}");
            }
        }

        public OrderGroup() { }
        public OrderGroup(string txt)
        {
            FromString(txt);
        }

        public void FromString(string txt)
        {
            Clear();
            DefaultSetting = null;
            foreach (string part in txt.Split('|'))
            {
                // Only the first ':' ends the tag; the rest belongs to the item.
                int n = part.IndexOf(':');
                if (n < 0)
                    continue;
                string item = part.Substring(n + 1);
                switch (part.Substring(0, n))
                {
                    case "g":
                        ReadGroupOptions(item);
                        break;
                    case "d":
                        DefaultSetting = new OrderSetting(item);
                        break;
                    case "s":
                        OrderSetting setting = new OrderSetting(item);
                        this[setting.MasterSymbol] = setting;
                        break;
                }
            }
        }

        private void ReadGroupOptions(string txt)
        {
            foreach (string oneSetting in txt.Split(','))
            {
                string[] kv = oneSetting.Split('=');
                if (kv.Length != 2)
                    continue;
                int i;
                switch (kv[0])
                {
                    case nameof(UseDefault): UseDefault = kv[1] == "True"; break;
                    case nameof(UseAutoMarket): UseAutoMarket = kv[1] == "True"; break;
                    case nameof(AutoMarketSeconds): if (int.TryParse(kv[1], out i)) AutoMarketSeconds = i; break;
                    case nameof(AutoMarketOrderMode): if (int.TryParse(kv[1], out i)) AutoMarketOrderMode = (EAutoMarketOrderMode)i; break;
                }
            }
        }

        public string ToSerialize()
        {
            string txt = $"g:{nameof(UseDefault)}={UseDefault},{nameof(UseAutoMarket)}={UseAutoMarket}"
                + $",{nameof(AutoMarketSeconds)}={AutoMarketSeconds},{nameof(AutoMarketOrderMode)}={(int)AutoMarketOrderMode}|";
            if (DefaultSetting != null)
                txt += $"d:{DefaultSetting.ToString()}|";
            foreach (OrderSetting setting in Values)
                txt += $"s:{setting.ToString()}|";
            return txt;
        }

        public override string ToString()
        {
            return ToSerialize();
        }
    }
}
