namespace Core.Setting.Stock.Forms.LogUpload
{
	/// <summary>
	/// 問題類型 (數值即 MailSender.iCategoy)
	/// </summary>
	public enum enuProblem
	{
		/// <summary>
		/// 登入問題
		/// </summary>
		login = 0,
		/// <summary>
		/// 行情問題
		/// </summary>
		quotation = 1,
		/// <summary>
		/// 下單問題
		/// </summary>
		order = 2,
		/// <summary>
		/// 設定問題
		/// </summary>
		setting = 3,
		/// <summary>
		/// 其他問題
		/// </summary>
		other = 4
	}
}
