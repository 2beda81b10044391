/*
 * Allows login checks against a remote verification server only when the caller supplies a fixed
 * allow key. The constructor loads the brokerage's ConnectionParams and registers a callback with
 * LogonArk. FunLogon does the first login for a server ID, and later calls for that ID check the
 * cached state instead of logging in again. The callback updates the cached LogonInfo for that ID
 * and forwards the result through OnLogonState, so _DictLogonInfo is the state FunLogon and the
 * callback share. Diagnostics go out only through the OnTraceLog and OnErrorLog events, and trace
 * messages print the password as asterisks.
 */
using System;
using System.Collections.Generic;

namespace libOrderVerifyApi
{
    /// <summary>
    /// 下單機權限驗證 API
    /// </summary>
    public class OrderVerifyApi
    {
        internal const string _ALLOW_KEY = "827A47D3-F6E8-4D77-A60A-08B022723A6A";

        /// <summary>
        /// The integer is cast with no range check, so an unknown number becomes an EnBrokerage
        /// value that takes the default branches of every mapping.
        /// </summary>
        public OrderVerifyApi(int EB, string allowKey)
            : this((EnBrokerage)EB, allowKey)
        {
        }
        private EnBrokerage _EnB;
        private ConnectionParams _DataFeedParams;

        /// <summary>
        /// Keyed by the server ID passed to FunLogon. The entry is added before the login call, so
        /// even a failed first login leaves an entry, and later calls for that ID take the verify
        /// branch.
        /// </summary>
        private Dictionary<string, LogonInfo> _DictLogonInfo = new Dictionary<string, LogonInfo>();
        private LogonArk _vLogonArk = new LogonArk();
        private bool IsTraceLog = false;
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="eb"></param>
        /// <param name="allowKey"></param>
        /// <exception cref="System.ArgumentException"></exception>
        public OrderVerifyApi(EnBrokerage eb, string allowKey)
        {
            // Any string other than _ALLOW_KEY throws ArgumentException before anything is loaded.
            if (allowKey != _ALLOW_KEY)
                throw new ArgumentException(string.Format("無法啟用驗證API[{0}]", "OrderVerifyApi"));
            
            _EnB = eb;
            // Loading may create settings files, read the registry and show message boxes, so
            // construction has side effects.
            _DataFeedParams = ConnectionParams.LoadFromStorage(_EnB);
            // The callback is registered before any login, so state reported for the first
            // FunLogon reaches the dictionary.
            _vLogonArk.FunRegistLogonState(OnLogonArkStateEvent);
        }

        public void FunSetTraceLog(bool isEnable)
        {
            IsTraceLog = isEnable;
        }

        public bool FunLogon(string sSerID)
        {
            if (IsTraceLog == true)
            {
                if (OnTraceLog != null)
                    OnTraceLog(string.Format("{0}--Call 下單機權限驗證 FunLogon:PARAM({1})", DateTime.Now.ToLocalTime(), sSerID));
            }
            LogonInfo vLogonInfo;
            if (_DictLogonInfo.TryGetValue(sSerID, out vLogonInfo) == false)
            {
                // When _bLoadDLL is false the call fails before any entry is cached, so a later
                // call with the same ID goes through this first-login path again.
                if (_vLogonArk._bLoadDLL == false)
                {
                    if (OnErrorLog != null)
                        OnErrorLog(string.Format("{0}--下單機權限驗證 FunLogon(LogonArk() 初始化error)", DateTime.Now.ToLocalTime()));
                    return false;
                }
                // A failed host load also leaves no entry, so the next call retries the whole
                // first login.
                if (_vLogonArk.FunLoadDomainName(_DataFeedParams.ArkIP) == false)
                {
                    if (OnErrorLog != null)
                        OnErrorLog(string.Format("{0}--下單機權限驗證 FunLogon(FunLoadDomainName error):PARAM({1})", DateTime.Now.ToLocalTime(), _DataFeedParams.ArkIP));

                    return false;
                }

                if (IsTraceLog == true)
                {
                    if (OnTraceLog != null)
                        OnTraceLog(string.Format("{0}--下單機權限驗證 FunLogon(FunLoginArkServer):PARM({1},{2},{3},{4})",
                        DateTime.Now.ToLocalTime(), _DataFeedParams.ArkIP, _DataFeedParams.Account, "******", sSerID));
                }

                vLogonInfo = new LogonInfo();
                vLogonInfo._sAccount = _DataFeedParams.Account;
                vLogonInfo._sPass = _DataFeedParams.Pws;
                vLogonInfo._sBrokerNo = sSerID;
                _DictLogonInfo[sSerID] = vLogonInfo;


                if (IsTraceLog == true)
                {
                    if (OnTraceLog != null)
                        OnTraceLog(string.Format("{0}--下單機權限驗證 FunLogon(FunLoginArkServer):PARM({1},{2},{3}) 開始",
                       DateTime.Now.ToLocalTime(), _DataFeedParams.Account, "******", sSerID));
                }

                // The login uses the account and password loaded in the constructor. A return of 0
                // means success; any other value returns false but keeps the cached entry.
                int icsRtn = _vLogonArk.FunLoginArkServer(_DataFeedParams.Account, _DataFeedParams.Pws, sSerID);

                if (IsTraceLog == true)
                {
                    if (OnTraceLog != null)
                        OnTraceLog(string.Format("{0}--下單機權限驗證 FunLogon(FunLoginArkServer):PARM({1},{2},{3}) Rtn({4})",
                        DateTime.Now.ToLocalTime(), _DataFeedParams.Account, "******", sSerID, icsRtn));
                }
                if (icsRtn == 0)
                {
                    return true;
                }
                return false;

            }
            else
            {
                if (IsTraceLog == true)
                {

                    if (OnTraceLog != null)
                        OnTraceLog(string.Format("{0}--下單機權限驗證 FunGetLogonVerify(FunLoginArkServer):PARM({1},{2},{3})",
                        DateTime.Now.ToLocalTime(), vLogonInfo._sAccount, "******", vLogonInfo._sBrokerNo));
                }

                // Later calls pass the cached state, account, password, ID and message to
                // FunGetLogonVerify. _iState stays at its initial value until the callback sets
                // it.
                if (_vLogonArk.FunGetLogonVerify(vLogonInfo._iState, vLogonInfo._sAccount, vLogonInfo._sPass, vLogonInfo._sBrokerNo, vLogonInfo._sMsg) == false)
                {
                    if (OnErrorLog != null)
                        OnErrorLog(string.Format("{0}--下單機權限驗證 FunGetLogonVerify(LogonArk() 帳密是空值無法登入)", DateTime.Now.ToLocalTime()));
                    return false;
                }
             
            }
            return true;
        }

        public string FunGetAccount()
        {
            return _DataFeedParams.Account;
        }

        private void OnLogonArkStateEvent(string Account, string Pass, string sBrokerNo, int iState, string sMsg)
        {
            LogonInfo vLogonInfo;
            // The callback finds the entry by sBrokerNo. An unknown ID is only forwarded, and no
            // entry is created for it.
            if (_DictLogonInfo.TryGetValue(sBrokerNo, out vLogonInfo) == true)
            {
                vLogonInfo._iState = iState;
                vLogonInfo._sMsg = sMsg;
            }
            if (OnLogonState != null)
                OnLogonState(Account, Pass, sBrokerNo, iState, sMsg);
        }

        /// <summary>
        /// On _Login Status Event.
        /// </summary>
        public event OnLogonStateEvent OnLogonState;
        /// <summary>
        /// On Error Log Event.
        /// </summary>
        public event OnErrorLogEvent OnErrorLog;
        /// <summary>
        /// On Trace Log Event.
        /// </summary>
        public event OnTraceLogEvent OnTraceLog;

        /// <summary>
        /// On Error Log Event.
        /// </summary>
        /// <param name="cMsg"></param>
        public delegate void OnErrorLogEvent(string cMsg);
        /// <summary>
        /// On Trace Log Event.
        /// </summary>
        /// <param name="cMsg"></param>
        public delegate void OnTraceLogEvent(string cMsg);

        /// <summary>
        /// On _Login Status Event.
        /// </summary>
        /// <param name="Account"></param>
        /// <param name="Pass"></param>
        /// <param name="sBrokerNo"></param>
        /// <param name="iState"></param>
        /// <param name="sMsg"></param>
        public delegate void OnLogonStateEvent(string Account, string Pass, string sBrokerNo, int iState, string sMsg);
    }
}
