namespace Core.Setting.Future.Forms.LogUpload
{
	/// <summary>
	/// 郵件服務器(mail server)狀態
	/// </summary>
	public enum enuMailState
	{
		/// <summary>
		/// OFFICE ASSIST 未開啟
		/// </summary>
		None = 1,
		/// <summary>
		/// 發送郵件中(上傳檔案中)
		/// </summary>
		Sending,
		/// <summary>
		/// 發送郵件成功(檔案上傳成功)
		/// </summary>
		Susses,
		/// <summary>
		/// 停止發送郵件(停止發送及上傳檔案)
		/// </summary>
		Cancel,
		/// <summary>
		/// 發送郵件錯誤(檔案上傳錯誤)
		/// </summary>
		Error
	}
}
