/*
 * One symbol entry of a group, holding a symbol mode, order quantity, market, category and price
 * multiplier, serialized as comma-separated key=value pairs. FromString accepts either Symbol or
 * SymbolMod as the symbol key, ignores unknown keys and pairs without exactly one '=', and keeps
 * the old market, category or multiplier when a number fails to parse.
 */
using Core.BaseBroker;
using Core.Setting.OrderGroupList;
using System;

namespace Core.Setting.SymbolGroup
{
    public class SymbolSetting : ISettingItemSerializable
    {
        public Core.Setting.OrderGroupList.SymbolMod SymbolMod;
        public int OrderQuantity;
        public MarketType Market;
        public CommodityCategory Cate;
        /// <summary>
        /// Defaults to 1.0, so text without a MultiplePrice pair leaves the price unscaled.
        /// </summary>
        public double MultiplePrice = 1.0D;

        public SymbolSetting() { }
        public override string ToString()
        {
            return ToSerialize();
        }
        public void FromString(string txt)
        {
            foreach (string oneSetting in txt.Split(','))
            {
                string[] settings = oneSetting.Split('=');
                if (settings.Length == 2)
                {
                    int intSet;
                    switch (settings[0])
                    {
                        case "Symbol":
                        case "SymbolMod":
                            SymbolMod = new SymbolMod(settings[1], false); break;
                        case "Quantity":
                            // TryParse writes straight into the field, so an unparsable quantity
                            // sets it to 0 rather than keeping the prior value.
                            int.TryParse(settings[1], out OrderQuantity); break;
                        case "Market":
                            intSet = -1;
                            if (int.TryParse(settings[1], out intSet))
                                Market = (MarketType)intSet;
                            break;
                        case "Cate":
                            if (int.TryParse(settings[1], out intSet))
                                Cate = (CommodityCategory)intSet;
                            break;
                        case "MultiplePrice":
                            double doubSet;
                            if (double.TryParse(settings[1], out doubSet))
                                MultiplePrice = doubSet;
                            break;
                        default: break;
                    }
                }
            }
        }
        public string ToSerialize()
        {
            // Enums are stored as their integer values, so renumbering MarketType or
            // CommodityCategory changes what stored text means. For example, the default
            // multiplier is written as "MultiplePrice=1".
            return string.Format("SymbolMod={0},Quantity={1},Market={2},Cate={3},MultiplePrice={4}",
                SymbolMod.Original, OrderQuantity, (int)Market, (int)Cate, MultiplePrice);
        }
    }
}
