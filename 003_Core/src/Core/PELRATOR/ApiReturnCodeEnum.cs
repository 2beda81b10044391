namespace Core.PELRATOR
{
    /// <summary>
    /// 開放API回報碼
    /// </summary>
    public enum ApiReturnCodeEnum
    {
        /// <summary>
        /// 登入狀態失效
        /// </summary>
        LoginExpired = -10,
        /// <summary>
        /// 結果沒有帳號
        /// </summary>
        AccountNotExists = -5,
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,
        /// <summary>
        /// 存在相同的資料
        /// </summary>
        ExistsSameData = 10,
        /// <summary>
        /// 系統錯誤
        /// </summary>
        Error = 9999
    }
}
