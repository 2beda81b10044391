/*
 * Mirrors SecurityProtocolType members as public constants under one static class.
 */
using System.Net;

namespace WebUrl
{
    /// <summary>
    /// SecurityProtocol 類別
    /// </summary>
    public static class SecurityProtocolTypeExtensions
    {
        public const SecurityProtocolType SystemDefault = SecurityProtocolType.SystemDefault;
        public const SecurityProtocolType Ssl3 = SecurityProtocolType.Ssl3;
        public const SecurityProtocolType Tls = SecurityProtocolType.Tls;
        public const SecurityProtocolType Tls11 = SecurityProtocolType.Tls11;
        public const SecurityProtocolType Tls12 = SecurityProtocolType.Tls12;
        /// <summary>
        /// Tls13 is written as a cast of an integer, not as an enum member like the other
        /// constants.
        /// </summary>
        public const SecurityProtocolType Tls13 = (SecurityProtocolType)12288;
    }
}
