/*
 * Named SecurityProtocolType constants made by casting raw integers, usable alongside the enum's
 * own members.
 */
namespace System.Net
{
    public static class SecurityProtocolTypeExtensions
    {
        public const SecurityProtocolType Tls12 = (SecurityProtocolType)0xc00;
        public const SecurityProtocolType Tls11 = (SecurityProtocolType)0x300;
        public const SecurityProtocolType SystemDefault = (SecurityProtocolType)0;
    }
}
