/*
 * One leg of a master order: template, side, price multiple and quantity multiplier.
 * GenerateOrders reads these and overwrites SymbolName with the resolved name.
 */
using Core.Setting.OrderGroupList;
using Core.BaseBroker;

namespace Core.PELRATOR
{
    public class OrderSymbolInfo
    {
        public string SymbolName { get; set; } = "";
        public BuySell BS { get; set; } = BuySell.Buy;
        public double MultiplePrice { get; set; } = 1;
        public int Qty { get; set; }
        public SymbolMod SymbolMod { get; set; }

        public MarketType Market { get; set; }
    }
}
