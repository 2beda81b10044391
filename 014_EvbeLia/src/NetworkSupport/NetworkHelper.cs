/*
 * Offers two small network helpers: one finds the local machine's first address of a given family,
 * and one splits "host:port" text into its parts.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Linq;

namespace EvbeLia.NetworkSupport
{
    /// <summary>
    /// 网络辅助类。
    /// </summary>
    public static class NetworkHelper
    {
        /// <summary>
        /// 获取本地地址。
        /// </summary>
        /// <param name="addressFamily">地址类型。</param>
        public static string GetLocalIP(AddressFamily addressFamily = AddressFamily.InterNetwork)
        {
            // An empty host name resolves the local machine; the first address of the requested
            // family wins, and null is returned when none matches.
            var ip = Dns.GetHostEntry(string.Empty).AddressList.FirstOrDefault(a => a.AddressFamily == addressFamily);
            return ip?.ToString();
        }

        /// <summary>
        /// 尝试解析网络地址。
        /// </summary>
        public static bool TryParseNetAddress(string address, out string host, out int port)
        {
            host = "";
            port = 0;

            if (string.IsNullOrEmpty(address))
            {
                return false;
            }

            // Text with more than one colon, such as an IPv6 literal, gives more than two parts
            // and is rejected.
            var addArrs = address.Split(':');
            if (addArrs.Length != 2)
            {
                return false;
            }

            host = addArrs[0];
            // For "localhost:8080" this gives host "localhost" and port 8080; if the port is not
            // an integer, false is returned but host keeps the first part.
            return int.TryParse(addArrs[1], out port);
        }
    }
}
