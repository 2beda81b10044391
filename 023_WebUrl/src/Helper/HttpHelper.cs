using System.Net;

namespace WebUrl.Helper
{
    static class HttpHelper
    {
        /// <summary>
        /// 確認網路狀況碼是否成功
        /// </summary>
        /// <param name="code">狀態碼</param>
        /// <returns>true / false</returns>
        public static bool IsSuccessStatusCode(HttpStatusCode code) => IsSuccessStatusCode(((int)code));

        /// <summary>
        /// 確認網路狀況碼是否成功
        /// </summary>
        /// <param name="code">狀態碼</param>
        /// <returns>true / false</returns>
        public static bool IsSuccessStatusCode(int code) => code >= 200 && code <= 299;
    }
}
