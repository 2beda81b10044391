namespace Core.Setting.OrderGroupList
{
	/// <summary>
	/// 給 自動下單 使用
	/// </summary>
	public enum StockInOutMode
	{
		現股波段 = 0,
		資券波段 = 1,
		現股當沖 = 2,
		資券當沖 = 3
	}
}
