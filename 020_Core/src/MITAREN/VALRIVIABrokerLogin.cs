/*
 * Checks a broker account against a remote login page and supplies this broker's OEM default data.
 * GetOEMLoginInformation encrypts the account and the password, sends them in a GET request, and
 * decrypts the reply with the account as the key. It then splits the reply on '|'. A login
 * succeeds only when the first field starts with SUCCESS, there are at least two fields, and a
 * certificate for the account is currently valid. Every failure returns an OEMLoginInfo that
 * carries only a server message.
 */
using Core.BaseBroker;
using Core.BaseImplMCTP.OEM;
using Ionic.Zip;
using EvbeLia.SecuritySupport;
using Microsoft.Win32;
using System;
using WebUrl;

namespace MITAREN
{
    public class VALRIVIABrokerLogin : ABrokerLogin
    {
        static string _LOGIN_URL = @"https://sorweb.broker.example/PS_MCCheck/DRMCheck.aspx";
        static string _BROKER_WEB = @"http://www.broker.example/MultiCharts/download.htm";
        static string _DRM_KEY = @"<DRM_KEY>";
        static string _REG_TRDING_SERVER = @"Software\TS Support\President MultiCharts64\TraderServer\President64";
        static string _OEM_MC_TYPE = @"MC12x64";
        /// <summary>
        /// Parent key of _REG_TRDING_SERVER; GenOEMDefaultData passes it as the registry root.
        /// </summary>
        static string _REG_ROOT = @"Software\TS Support\President MultiCharts64";

        public override OEMLoginInfo GetOEMLoginInformation(string acct, string pwd, object param = null)
        {
            HttpAgent agent = new HttpAgent(_LOGIN_URL,100);
            agent.IgnoreSSLErrors = false;
            // The password's key is the DRM key with the account appended, so the same password
            // encrypts differently for each account. The OEM type is sent as plain text.
            agent.WithData("idno", Encrypt(_DRM_KEY, acct)).
                WithData("key", Encrypt(_DRM_KEY + acct, pwd)).
                WithData("ver", _OEM_MC_TYPE);
            agent.ExecGet();
            string errMsg = string.Empty;
            if (agent.IsResponseSuccess)
            {
                string cipherText = agent.ResponseContent;
                // The reply is decrypted with the account, not the DRM key, as the key.
                string rsContext = Decrypt(acct, cipherText);
                string[] results = null;

                try
                {
                    results = rsContext.Split('|');
                }
                catch (Exception)
                {

                }

                // For example, a reply decrypting to "SUCCESS|data" gives two fields and goes on
                // to the certificate check, while "SUCCESS" alone falls through and becomes the
                // error message.
                if (results != null && results[0].StartsWith("SUCCESS") && results.Length >= 2)
                {
                    string certID = GetCertificateID(acct);
                    // Looks up certificates that are valid at this moment for the account's
                    // certificate ID. A login is accepted only if at least one is found.
                    var cs = CertificateHelper.LoadValidCertificates(DateTime.Now, certID, "PSCNET");
                    if (cs.Count > 0) return CreateOEMLoginInfo(acct, pwd, results);
                    return FailedOEMLoginInfo("無可用憑證");
                }
                // Any other decrypted reply is passed on word for word as the server message.
                errMsg = rsContext;
            }
            // A failed HTTP response leaves errMsg empty, so the failure result carries an empty
            // message.
            return FailedOEMLoginInfo(errMsg);
        }

        private OEMLoginInfo FailedOEMLoginInfo(string errMsg)
        {
            return new OEMLoginInfo { ServerMsg = errMsg };
        }

        protected override OEMDefaultData GenOEMDefaultData()
        {
            string registry = _REG_ROOT;
            string cachePath = _REG_TRDING_SERVER;
            string cacheRegKey = _BROKER_WEB;
            string exeName = @"President MultiCharts64.exe";
            string exePath = @"";
            string dllName = @"TELDEDEX.dll";
            string dllPath = "";
            string plugNoDllName = @"Datafeed.President64V2.dll";
            string plugNo = "";
            // The broker web address is passed as the last argument, after the plug file name and
            // number.
            return new OEMDefaultData(typeof(TelmeTro.TelmeTro), registry, cachePath, exeName, exePath, dllName, dllPath, plugNoDllName, plugNo, cacheRegKey);
        }

        protected override string _DataFeedsAESKey { get => "<DATAFEEDS_AES_KEY>"; }
    }
}
