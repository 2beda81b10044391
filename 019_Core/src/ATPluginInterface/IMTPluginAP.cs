/*
 * Enumerations a plugin uses to name trader properties, pick symbol fields and request updates.
 * Symbol fields and updatable items are single-bit flags, so several can be combined with bitwise
 * OR and tested with AND.
 */
#pragma warning disable 1591

namespace ATPluginInterface
{
    public enum MTPA_TraderProperties
    {
        eMTPA_TP_Account                    = 0x0000
    }

    public enum MTPA_SymbolFields
    {
        /// <summary>
        /// -1 has every bit set in two's complement, so this value contains every field flag below.
        /// </summary>
        eMTPA_SF_ALL                        = -1,
        eMTPA_SF_Root                       = 0x0001,
        eMTPA_SF_Exchange                   = 0x0004,
        eMTPA_SF_Description                = 0x0008,
        eMTPA_SF_Category                   = 0x0010,
        eMTPA_SF_Expiry                     = 0x0020,
        eMTPA_SF_PutOrCall                  = 0x0040,
        eMTPA_SF_StrikePrice                = 0x0080,
        eMTPA_SF_Multiplier                 = 0x0100,
        eMTPA_SF_Currency                   = 0x0200
    }

    public enum MTPA_UpdatableItems
    {
        eMTPA_UI_Positions                  = 0x0001,
        eMTPA_UI_Accounts                   = 0x0002,
        eMTPA_UI_Orders                     = 0x0004,
    }

}
