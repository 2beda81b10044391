/*
 * Inventory categories, each with a Chinese Description label: net and stock holdings, then
 * speculation, arbitrage and hedging positions split into long or short and yesterday or today,
 * ending with Count.
 */
using System.ComponentModel;

namespace Core.BaseBroker
{
	/// <summary>
    /// list產品庫存列舉
	/// </summary>
    public enum InventoryKind
    {
        // 現貨或有價證券庫存 (含 Open , Close , Net ) --------------------------------------------------------------------
        [Description("淨庫存")]
        Net,
        [Description("現股(集保)")]
        StockGn,
        [Description("融資")]
        StockCr,
        [Description("融券")]
        StockDb,

        // 投機  -----------------------------------------------------------------------------------------------------------
		[Description("投機多方昨倉")]
        SpcLongYd,
		/// <summary>
		/// Yd and Td split one side into positions held from yesterday and positions opened today,
		/// per the Description labels.
		/// </summary>
		[Description("投機多方今倉")]
        SpcLongTd,
		[Description("投機空方昨倉")]
        SpcShortYd,
		[Description("投機空方今倉")]
        SpcShortTd,

		// 套利 -----------------------------------------------------------------------------------------------------------
		[Description("套利多方昨倉")]
		ArbLongYd,
		[Description("套利多方今倉")]
		ArbLongTd,
		[Description("套利空方昨倉")]
		ArbShortYd,
		[Description("套利空方今倉")]
		ArbShortTd,

        // 套保 -----------------------------------------------------------------------------------------------------------
        [Description("套保多方昨倉")]
        HdgLongYd,
        [Description("套保多方今倉")]
        HdgLongTd,
        [Description("套保空方昨倉")]
        HdgShortYd,
        /// <summary>
        /// Count comes right after this member, and because values run from Net = 0 without gaps it
        /// equals 16, the number of kinds; inserting a member shifts Count and every later value.
        /// </summary>
        [Description("套保空方今倉")]
        HdgShortTd,

		// 額外 ----------------------------------------------------------------------------------------------------------
		// 型態數量
        [Description("庫存種類數量")]
		Count
	}
}
