/*
 * Named SslProtocols constants, cast from raw integers in the same way.
 */
namespace System.Security.Authentication {
    public static class SslProtocolsExtensions
    {
        public const SslProtocols Tls12 = (SslProtocols)0xc00;
        public const SslProtocols Tls11 = (SslProtocols)0x300;
    }
}
