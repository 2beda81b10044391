using System.ComponentModel;

namespace Core.Setting.Inventory
{

	/// <summary>
	/// Processing Status
	/// </summary>
	public enum EProcessState
	{
		/// <summary>
		/// 無
		/// </summary>
		[Description("")]
		None = 0,
		/// <summary>
		/// 轉倉平倉中
		/// </summary>
		[Description("轉倉中...")]
		Processing = 1,
		/// <summary>
		/// 轉倉開倉中
		/// </summary>
		[Description("轉倉:開倉中...")]
		ProcessingNew = 2,
		/// <summary>
		/// 處理完畢
		/// </summary>
		[Description("轉倉:處理完畢!")]
		Processed = 3,
		/// <summary>
		/// 處理失敗
		/// </summary>
		[Description("轉倉:處理失敗!")]
		ProcessedError = 4
	}
}
