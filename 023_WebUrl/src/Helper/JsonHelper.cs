using Newtonsoft.Json;

namespace WebUrl.Helper
{
    static class JsonHelper
    {
        /// <summary>
        /// 轉化為 Json 字串
        /// </summary>
        /// <typeparam name="T">型別</typeparam>
        /// <param name="obj">物件</param>
        /// <returns>json 字串</returns>
        public static string Serialize<T>(T obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// 將 Json 字串轉化為物件
        /// </summary>
        /// <typeparam name="T">型別</typeparam>
        /// <param name="json">Json 字串</param>
        /// <returns>物件</returns>
        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
