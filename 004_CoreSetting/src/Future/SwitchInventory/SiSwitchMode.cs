using System.ComponentModel;

namespace Core.Setting.Future.SwitchInventory
{
	/// <summary>
	/// 轉倉模式
	/// </summary>
	public enum SiSwitchMode
	{
		/// <summary>
		/// 跨月價差委託
		/// </summary>
		[Description("跨月價差委託")]
		OverMonth,
		/// <summary>
		/// 一平倉一新倉
		/// </summary>
		[Description("一平倉一新倉")]
		OneExitOntEntery,
		/// <summary>
		/// 當日平倉
		/// </summary>
		[Description("當日平倉")]
		ThisDayExit
	}
}
