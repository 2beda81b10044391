/*
 * Order entry type, order side and futures month letter codes.
 */
namespace Core.BaseImplMCTP.Tools
{
    public enum OrderEntryType
    {
        Entry = 1,
        Exit = 2
    }

    public enum OrderSide
    {
        Buy = 0,
        Sell
    }

    public enum RFSymbolMonth
    {
        /// <summary>
        /// F starts at 1 and each letter adds one, so the value is the month number, with Z = 12.
        /// </summary>
        F = 1,
        G,
        H,
        J,
        K,
        M,
        N,
        Q,
        U,
        V,
        X,
        Z
    }
}
