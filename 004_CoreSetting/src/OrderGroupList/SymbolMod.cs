using System.Collections.Generic;

namespace Core.Setting.OrderGroupList
{
    /// <summary>
    /// An order-code template. Placeholders are written as a mode value wrapped in one placeholder
    /// character on both sides: "TXO$近月$@ATM+1@C" holds the switch-month group "近月" and the
    /// strike-price mode "ATM" with offset +1; "#Spread#" names a symbol group. The characters
    /// avoid ',', '=', '|', ':', '[', ']', '+', '-' and '.', which the serializers and the
    /// strike-price offset use.
    /// </summary>
    public class SymbolMod
    {
        public const string CHARACTER_GROUP_SYMBOL = "#";
        public const string CHARACTER_SWITCH_MONTH = "$";
        public const string CHARACTER_STRIKE_PRICE = "@";

        /// <summary>
        /// The text as typed; this is what gets serialized.
        /// </summary>
        public string Original { get; private set; }
        public Dictionary<SymbolSettingType, string> Modes { get; } = new Dictionary<SymbolSettingType, string>();

        /// <summary>
        /// isMasterSymbol is true when a chart symbol is used as the order code as it stands, so
        /// no placeholder is read from it.
        /// </summary>
        public SymbolMod(string original, bool isMasterSymbol = false)
        {
            Original = original ?? "";
            if (!isMasterSymbol)
            {
                ReadMode(SymbolSettingType.GroupSymbol, CHARACTER_GROUP_SYMBOL);
                ReadMode(SymbolSettingType.SwitchMonth, CHARACTER_SWITCH_MONTH);
                ReadMode(SymbolSettingType.StrikePrice, CHARACTER_STRIKE_PRICE);
            }
        }

        private void ReadMode(SymbolSettingType type, string character)
        {
            // "A$x$B" splits into A, x, B: the value sits between the first pair of characters.
            string[] parts = Original.Split(new string[] { character }, System.StringSplitOptions.None);
            if (parts.Length >= 3 && parts[1] != "")
                Modes[type] = parts[1];
        }

        public override string ToString()
        {
            return Original;
        }
    }
}
