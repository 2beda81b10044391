/*
 * Converts objects to and from JSON text. Json.NET is tried first, and DataContractJsonSerializer
 * is the fallback whenever Json.NET throws. The serializing fallback goes through SerializeToBytes
 * and decodes the bytes as UTF-8, while the reading fallback encodes the text as UTF-8 and reads
 * it from a memory stream.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using Newtonsoft.Json;

namespace EvbeLia.JsonSupport
{
    /// <summary>
    /// Json辅助函数。
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// 序列化到 JSON 文本。
        /// </summary>
        /// <typeparam name="T">数据类型。</typeparam>
        /// <param name="obj">数据实体。</param>
        /// <returns>对象序列化的json字符串。</returns>
        public static string Serialize<T>(T obj)
        {
            // Any Json.NET exception is swallowed and the data contract path is tried; if that
            // also throws, its exception reaches the caller.
            try
            {
                return JsonConvert.SerializeObject(obj);
            }
            catch
            {
                byte[] buf = SerializeToBytes(obj);
                return Encoding.UTF8.GetString(buf);
            }
        }

        /// <summary>
        /// 序列化到字节数组。
        /// </summary>
        /// <typeparam name="T">数据类型。</typeparam>
        /// <param name="obj">数据实体。</param>
        /// <returns>序列化后的字节数组。</returns>
        public static byte[] SerializeToBytes<T>(T obj)
        {
            var ret = new byte[] { };
            // A null object gives an empty array, so no JSON is written for it.
            if (obj == null) return ret;
            // The serializer is built for the declared type T, not for the runtime type of obj.
            var jsonSerializer = new DataContractJsonSerializer(typeof(T));
            using (var ms = new MemoryStream())
            {
                jsonSerializer.WriteObject(ms, obj);
                // ToArray copies the written bytes out before the stream is disposed.
                ret = ms.ToArray();
            }
            return ret;
        }

        /// <summary>
        /// 反序列化 JSON 文本。
        /// </summary>
        /// <typeparam name="T">数据类型。</typeparam>
        /// <param name="json">JSON 文本。</param>
        public static T Deserialize<T>(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch
            {
                // Reached on any Json.NET failure, including malformed text; the same text is
                // parsed again under data contract rules.
                var jsonSerializer = new DataContractJsonSerializer(typeof(T));
                using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                {
                    return (T)jsonSerializer.ReadObject(ms);
                }
            }
        }
    }
}
