/*
 * Manages login to a remote server through the MDCApi wrapper, with host failover and automatic
 * reconnection. FunLoadDomainName builds the host list, and FunLoginArkServer then tries each host
 * in turn from a rotating index. EvOnConnect receives every state change, whether it comes from
 * the API or from the per-broker timeout timer. Failure states schedule a retry on the next host
 * after 30 seconds; once state 5 has been seen, retries stop after one day and -97 is reported.
 * Hosts must be loaded before logging in, and states reach callers through the OnLogonState
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net;

namespace libOrderVerifyApi
{
    public class LogonArk
    {
        public delegate void OnLogonStateEvent(string Account, string Pass, string sBrokerNo, Int32 iState, string sMsg);
        public event OnLogonStateEvent OnLogonState;
        public bool _bLoadDLL = false;
        private string[] _sIP = new string[6];
        private string[] _sPort = new string[6];
        private libOBDERAApi.OBDERAApi MDCApi = null;
        private readonly object _connectLock = new object();
        /// <summary>
        /// Built by FunLoadDomainName and indexed by _startConnectIdx, which NextConnectIndex wraps
        /// back to zero after the last entry.
        /// </summary>
        private List<HostAddress> _connectHosts = new List<HostAddress>();
        private int _startConnectIdx = 0;
        /// <summary>
        /// Holds one pending connect-timeout timer per broker number, accessed only under
        /// _mdcApiTimerLock; timer callbacks run on thread-pool threads.
        /// </summary>
        private Dictionary<string, Timer> _mdcApiTimers =new Dictionary<string, Timer>();
        private object _mdcApiTimerLock = new object();

        public LogonArk()
        {
            if (_bLoadDLL == true) return;
            _bLoadDLL = FunInitalApi();
        }

        /// <summary>
        /// Returns 0 without calling the API when initialization failed.
        /// </summary>
        public Int32 FunCloseArkServer(string sBrokerNo)
        {
            if (_bLoadDLL == false) return 0;
            
            byte[] pBrokerNo = System.Text.Encoding.ASCII.GetBytes(sBrokerNo);
            return MDCApi.FunCloseEnd(pBrokerNo);
        }

        public bool FunLoadDomainName(string DomainName)
        {
            _connectHosts.Clear();
            string port = string.Empty;
            // The appended ';' ensures the last entry is found. Parsing stops at the first entry
            // of two characters or fewer, including the empty one after the final separator.
            DomainName = DomainName + ";";
            while (true)
            {
                Int32 xx = DomainName.IndexOf(';');
                string sTemp;
                if (xx > 2)
                {
                    sTemp = DomainName.Substring(0, xx);
                    DomainName = DomainName.Substring(xx + 1);
                }
                else
                {
                    return (_connectHosts.Count > 0);
                }

                xx = sTemp.IndexOf(':');
                if (xx != -1)
                {
                    port = sTemp.Substring(xx + 1, sTemp.Length - (xx + 1));
                }

                sTemp = sTemp.Substring(0, xx);

                
                try
                {

                    HashSet<string> ipList = new HashSet<string>();
                    IPAddress ip;
                    if (IPAddress.TryParse(sTemp, out ip))
                    {
                        ipList.Add(sTemp);

                    }
                    else
                    {
                        // Host names are resolved by DNS, and every returned address becomes a
                        // host with the entry's port; the set drops duplicates within the entry.
                        IPAddress[] iplist = Dns.GetHostEntry(sTemp).AddressList;
                        if (iplist.Length > 0)
                        {
                            foreach (var item in iplist)
                            {
                                if (string.IsNullOrEmpty(item?.ToString()) == false)
                                {
                                    ipList.Add(item?.ToString());
                                }
                            }
                        }
                        
                    }

                    foreach (var item in ipList)
                    {
                        _connectHosts.Add(new HostAddress(item, port));
                    }
                    
                }
                catch (Exception ex)
                {
                    return false;
                }
            }
        }
        
        public Int32 FunLoginArkServer(string Account, string Pass, string sBrokerNo)
        {
            // Returns -2 when no hosts are loaded and -16 when the API failed to initialize.
            if (_connectHosts.Count <= 0) return -2;
            if (_bLoadDLL == false) return -16;
            // A manual login clears the verified flag and the reconnect deadline, so the one-day
            // reconnect window starts afresh.
            _hasOnceVerified = false;
            _reconnectEndTime = null;
            UserInfo user = new UserInfo(Account, Pass, sBrokerNo);
            return MDCApi_FunOpenStartWithTimeout(user, _startConnectIdx);
        }

        private bool _hasOnceVerified = false;
        private Timer Timer1 = null;
        private DateTime? _reconnectEndTime = null;

        private void FunReLoginArkServer(object state)
        {
            if (_bLoadDLL == false) return;
            // Runs on the reconnect timer. It advances the index first, so the retry begins at the
            // host after the last one used.
            MDCApi_FunOpenStartWithTimeout((UserInfo)state, NextConnectIndex());
        }

        private int MDCApi_FunOpenStartWithTimeout(UserInfo user, int startIdx)
        {
            // The timeout is armed before connecting, so if no state arrives within 50 seconds,
            // EvOnConnect receives -98 and schedules a retry.
            StartMDCApiFunOpenStartTimeout(user);

            this._startConnectIdx = startIdx;
            
            int failStart = startIdx;
            int start;
            int result;
            // Tries each host once, starting at startIdx. With three hosts and startIdx 1, it
            // tries 1, 2 and 0, then stops when the index comes back to 1. A zero result returns
            // at once and leaves the index on that host; otherwise the last non-zero result is
            // returned.
            do
            {
                start = _startConnectIdx;
                HostAddress host = _connectHosts[start];
                result = MDCApi.FunOpenStart(System.Text.Encoding.ASCII.GetBytes(host.IP),
                    System.Text.Encoding.ASCII.GetBytes(host.Port),
                    System.Text.Encoding.ASCII.GetBytes(user.Account),
                    System.Text.Encoding.ASCII.GetBytes(user.Password),
                    System.Text.Encoding.ASCII.GetBytes(user.BrokerNo));

                if (result == 0) return result;

            }
            while (NextConnectIndex() != failStart);

            return result;
        }

       
        /// <summary>
        /// Advances the shared index cyclically under _connectLock; with three hosts, index 2 goes
        /// to 0.
        /// </summary>
        private int NextConnectIndex()
        {
            lock (_connectLock)
            {
                int start = _startConnectIdx;
                int count = _connectHosts.Count;
                start++;
                if (start >= _connectHosts.Count) start = 0;
                _startConnectIdx = start;
                return start;
            }
        }

        private void StartMDCApiFunOpenStartTimeout(UserInfo user, int waitMS = 50000)
        {
            lock (_mdcApiTimerLock)
            {
                Timer outTimer;
                if (_mdcApiTimers.TryGetValue(user.BrokerNo, out outTimer))
                {
                    // A previous timer for the same broker is stopped before being replaced, so
                    // only the newest attempt can time out.
                    outTimer.Change(-1, -1);
                }

                // One-shot timer: a period of -1 disables repetition.
                Timer timer = new Timer(Timer_MDCApiFunOpenStartTimeout, user, waitMS, -1);
                _mdcApiTimers[user.BrokerNo] = timer;
            }
        }
        private void StopMDCApiFuncOpenStartTimeout(string brokerNo)
        {
            lock (_mdcApiTimerLock)
            {
                Timer outTimer;
                if (_mdcApiTimers.TryGetValue(brokerNo, out outTimer))
                {
                    outTimer.Change(-1, -1);
                    _mdcApiTimers.Remove(brokerNo);
                }
            }
        }

        /// <summary>
        /// Feeds a synthetic -98 state into EvOnConnect, the same path that API notifications take.
        /// </summary>
        private void Timer_MDCApiFunOpenStartTimeout(object state)
        {
            UserInfo user = state as UserInfo;
            EvOnConnect(-98, "連線逾時", user.Account, user.Password, user.BrokerNo);
        }

        private bool FunInitalApi()
        {
            try
            {
                 MDCApi = new libOBDERAApi.OBDERAApi("<OBDERA_API_KEY>");
                 MDCApi.EvOnConnect += EvOnConnect;   
            }
            catch (Exception e)
            {
 
                return false;
            }
            return true;
        }

        void EvOnConnect(Int32 iState, string sMsg, string sAccount, string sPass, string sBrokerNo)
        {
            // Any incoming state cancels the pending reconnect and this broker's timeout before it
            // is handled.
            Timer1?.Change(-1, -1);

            StopMDCApiFuncOpenStartTimeout(sBrokerNo);

            OnLogonState?.Invoke(sAccount, sPass, sBrokerNo, iState, sMsg);

            switch (iState)
            {
                // States 5, 0x1E and 0x21 end retrying. Only state 5 marks the session as
                // verified, which enables the one-day reconnect limit.
                case 0x05:
                case 0x1E:
                case 0x21:
                    if (iState == 0x05)
                    {
                        _hasOnceVerified = true;
                    }
                    _reconnectEndTime = null;
                    return;
                default:
                    break;
            }

            DateTime now = DateTime.Now;

            // The deadline is set at the first failure after verification, and later failures do
            // not extend it. Before any verification it stays null, so retries continue
            // indefinitely.
            if(_hasOnceVerified && _reconnectEndTime == null)
            {
                _reconnectEndTime = now.AddDays(1);
            }

            UserInfo user = new UserInfo(sAccount, sPass, sBrokerNo);
            // Timer1 holds only the latest reconnect timer, which runs FunReLoginArkServer after
            // 30 seconds.
            if (_reconnectEndTime == null || now < _reconnectEndTime.Value)
            {
                Timer1 = new System.Threading.Timer(FunReLoginArkServer, user, 30000, -1);
            }
            else
            {
                // Once the deadline has passed, no retry is scheduled and -97 is reported instead.
                OnLogonState?.Invoke(sAccount, sPass, sBrokerNo,
                    -97,
                        $"伺服器重連已超過預定時間: {_reconnectEndTime}");
            }
        }

        /// <summary>
        /// States -99 and -97 with non-empty credentials start a new login, which also resets the
        /// reconnect deadline. All other states are forwarded to OnLogonState.
        /// </summary>
        public bool FunGetLogonVerify(Int32 iState, string sAccount, string sPass, string sBrokerNo, string sMsg)
        {
            if (iState == -99 || iState == -97) // logout or reboot timeout
            {
                if (sAccount.Length > 0 && sPass.Length > 0 && sBrokerNo.Length > 0) // 已登入過 
                {
                    //Reboot Timerout then retry connect
                    FunLoginArkServer(sAccount, sPass, sBrokerNo);
                    return true;
                }
                return false;
            }
            OnLogonState?.Invoke(sAccount, sPass, sBrokerNo, iState, sMsg);
            return true;
        }

        /// <summary>
        /// Accepts a handler only when none is attached, so a second registration returns false.
        /// </summary>
        public bool FunRegistLogonState(OnLogonStateEvent ev)
        {
            if (OnLogonState == null)
            {
                OnLogonState += new OnLogonStateEvent(ev);
            }
            else
            {
                return false;
            }
            return true;
        }

    }
}
