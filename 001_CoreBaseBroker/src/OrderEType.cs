using System.ComponentModel;

namespace Core.BaseBroker
{
	/// <summary>
	/// 下單的倉別
	/// </summary>
	public enum OrderEType
	{
        // futures 
        /// <summary>期貨 - ㄧ般來說,OrderEType.DayTrade可送進TWFuture、FRFututre</summary>
        [Description("當沖")]
        DayTrade,
        /// <summary>期貨 - ㄧ般來說,OrderEType.Entry可送進TWFuture、FRFututre</summary>
        [Description("新倉")]
        Entry,
        /// <summary>期貨 - ㄧ般來說,OrderEType.Exit可送進TWFuture、FRFututre</summary>
        [Description("平倉")]
        Exit,
        /// <summary>期貨 - ㄧ般來說,OrderEType.Auto會由CommKit自動決定要送DayTrade、Entry、還是Exit</summary>
        [Description("自動")]
        Auto,
		/// <summary>現股 - ㄧ般來說,OrderEType.StockDayTrade可送進TWStock、FRStock</summary>
        [Description("現股當沖")]
        StockDayTrade,
		// tw stock
		/// <summary>新台幣股票 - 現股(集保)</summary>
		[Description("現股(集保)")]
		StockGn,		
		/// <summary>新台幣股票 - 現股(SPEEDY庫存)</summary>
		[Description("現股(集保)")]
        StockInvGn,
		/// <summary>新台幣股票 - 融資</summary>
		[Description("融資")]
		StockCr,
		/// <summary>新台幣股票 - 融券</summary>
		[Description("融券")]
		StockDb,

		// tw futures
		/// <summary>台灣期貨</summary>
		[Description("投機新倉")]
		SpcOpen,	// speculation

		/// <summary>台灣期貨</summary>
		[Description("投機平昨")]
		SpcCloseYesterday,	// speculation

		/// <summary>台灣期貨</summary>
		[Description("投機平今")]
		SpcCloseToday,	// speculation

		/// <summary>台灣期貨</summary>
		[Description("套利新倉")]
		ArbOpen,	// arbitrage

		/// <summary>台灣期貨</summary>
		[Description("套利平昨")]
		ArbCloseYesterday,	// arbitrage

		/// <summary>台灣期貨</summary>
		[Description("套利平今")]
		ArbCloseToday,	// arbitrage

		/// <summary>台灣期貨</summary>
		[Description("套保新倉")]
		HdgOpen,	// hedging

		/// <summary>台灣期貨</summary>
		[Description("套保平昨")]
		HdgCloseYesterday,	// hedging

		/// <summary>台灣期貨</summary>
		[Description("套保平今")]
		HdgCloseToday,	// hedging

		// 統一期貨簽章委託類型
		ROD,
		FOK,
		ROI,

		/// <summary>型態數量</summary>
		Count
	}
}
