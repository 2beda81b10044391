/*
 * Price, trigger price and quantity values for an order modification.
 */
namespace Core.PELRATOR
{
    public struct ModifyParam
    {
        public double Price { get; set; }
        public double TriggerPrice { get; set; }
        public int Quantity { get; set; }
    }
}
