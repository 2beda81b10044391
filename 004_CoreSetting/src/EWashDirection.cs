namespace Core.Setting
{
	/// <summary>
	/// 期貨跨月價差專用 洗價方式
	/// </summary>
	public enum EWashDirection
	{
		/// <summary>
		/// 向上
		/// </summary>
		Up,
		/// <summary>
		/// 向下
		/// </summary>
		Down,
		/// <summary>
		/// 待判定
		/// </summary>
		Unknow
	}
}
