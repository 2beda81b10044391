/*
 * LogonInfo is the mutable per-server-ID record that OrderVerifyApi caches and updates from login
 * callbacks. HostAddress pairs an IP with an optional port and formats them as one address string.
 */
namespace libOrderVerifyApi
{
    public class LogonInfo
    {
        public LogonInfo()
        {
        }
        public string _sAccount;
        public string _sPass;
        public string _sBrokerNo;
        public string _sMsg;
        /// <summary>
        /// Stays -99 until OnLogonArkStateEvent writes a reported state.
        /// </summary>
        public int _iState=-99;
    } 

    public struct HostAddress
    {
        public string IP { get; private set; }
        /// <summary>
        /// 支援相容舊式的HostAddress：不填寫
        /// </summary>
        public string Port { get; private set; }

        public string Address
        {
            get { return string.IsNullOrEmpty(Port) ? IP : string.Format("{0}:{1}", IP, Port); }
        }
        public HostAddress(string ip, string port)
        {
            IP = ip;
            Port = port;
        }
    }
}
