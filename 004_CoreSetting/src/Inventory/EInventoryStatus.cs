using System.ComponentModel;

namespace Core.Setting.Inventory
{
	/// <summary>
	/// Inventory Status
	/// </summary>
	public enum EInventoryStatus
	{
		/// <summary>
		/// 閒置
		/// </summary>
		[Description("")]
		Idle = 0,
		/// <summary>
		/// 數量0，不用轉倉
		/// </summary>
		[Description("數量0,不用轉倉")]
		Qty0,
		/// <summary>
		/// 找不到模組
		/// </summary>
		[Description("找不到模組")]
		NoModule,
		/// <summary>
		/// 找不到舊約轉倉日
		/// </summary>
		[Description("找不到舊約轉倉日")]
		NoDeliveryMonth,
		/// <summary>
		/// 不支援轉倉
		/// </summary>
		[Description("不支援轉倉")]
		NotSupport,
		/// <summary>
		/// 一般交易日
		/// </summary>
		[Description("一般交易日")]
		Normal,
		/// <summary>
		/// 剛好轉倉日
		/// </summary>
		[Description("今日為轉倉日")]
		SwitchDay,
		/// <summary>
		/// 遲了一天
		/// </summary>
		[Description("已超過轉倉日")]
		OverSwitchDay,
		/// <summary>
		/// 今日為新約開始日
		/// </summary>
		[Description("今日為新約開始日")]
		NewStart
	}
}
