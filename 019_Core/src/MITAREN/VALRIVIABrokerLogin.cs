/*
 * Verifies a broker login against the DRM check service and builds the OEM login info. The account
 * and password are encrypted into the query, the reply is decrypted and split on '|', and success
 * also needs a valid certificate. GenOEMDefaultData supplies the registry paths, executable and
 * DLL names and the broker type used elsewhere.
 */
using Core.BaseBroker;
using Core.BaseImplMCTP.OEM;
using EvbeLia.SecuritySupport;
using System;

namespace MITAREN
{
    public class VALRIVIABrokerLogin
        : ABrokerLogin
    {
        protected override string _DataFeedsAESKey { get; } = "<DATAFEED_AES_KEY>";

        /// <summary>
        /// Read from application settings when the type is first initialised.
        /// </summary>
        private static string _LOGIN_URL = Properties.Settings.Default.DRMCheckUrl;
        private static string _BROKER_WEB = "http://www.broker.example/MultiCharts/download.htm";
        private static string _DRM_KEY = "<DRM_KEY>";
        /// <summary>
        /// Same registry path as ImplMCTP.CommonRegKey.
        /// </summary>
        private static string _REG_TRDING_SERVER = @"Software\TS Support\President MultiCharts\TraderServer\President";
        private static string _OEM_MC_TYPE = "MC12x86";
        private static string _REG_ROOT = @"Software\TS Support\President MultiCharts";

        public override OEMLoginInfo GetOEMLoginInformation(string acct, string pwd, object param = null)
        {
            WebUrl.HttpAgent http = new WebUrl.HttpAgent(_LOGIN_URL, 100);
            http.WithData("idno", Encrypt(_DRM_KEY, acct));
            // The password key is the DRM key plus the account, so it differs for each account.
            http.WithData("key", Encrypt(_DRM_KEY + acct, pwd));
            http.WithData("ver", _OEM_MC_TYPE);

            http.ExecGet();

            string msg = string.Empty;
            if (http.IsResponseSuccess)
            {
                string resp = http.ResponseContent;

                // The reply is decrypted with the account itself as the key.
                string respMsg = Decrypt(acct, resp);  // 成功了!
                string[] resps = null;

                try
                {
                    resps = respMsg.Split('|');
                }
                catch (Exception)
                { }
                // A reply needs "SUCCESS" at the start of its first field and at least two fields:
                // "SUCCESS|x" passes, while a bare "SUCCESS" fails and becomes the error message.
                if (resps != null && resps[0].StartsWith("SUCCESS") && resps.Length >= 2)
                {
                    string certIdKey = GetCertificateID(acct);
                    // At least one certificate must be valid now and match both the account's
                    // certificate ID and PSCNET.
                    if (CertificateHelper.LoadValidCertificates(DateTime.Now, new string[] { certIdKey, "PSCNET" })
                        .Count > 0)
                    {
                        return CreateOEMLoginInfo(acct, pwd, resps);
                    }
                    else
                    {
                        return FailedOEMLoginInfo("無可用憑證");
                    }
                }
                else
                {
                    msg = respMsg;
                }
            }
            // An HTTP failure reaches this line with msg still empty.
            return FailedOEMLoginInfo(msg);
        }

        /// <summary>
        /// Only ServerMsg is set, and it carries the reason the login failed.
        /// </summary>
        private OEMLoginInfo FailedOEMLoginInfo(string errMsg)
        {
            return new OEMLoginInfo
            {
                ServerMsg = errMsg
            };
        }

        protected override OEMDefaultData GenOEMDefaultData()
        {
            var regRoot = _REG_ROOT;
            var regServer = _REG_TRDING_SERVER;
            var web = _BROKER_WEB;
            string mcExe = "President MultiCharts.exe"; string skinSource = ""; // client dll
            string mcDLL = "MITAREN.dll"; string mcNET = "";                // server dll
            string dfqtDLL = "Datafeed.PresidentV2.dll"; string qtNET = "";     // datafeed dll
            // TelmeTro.TelmeTro is also the broker type that ImplMCTP registers.
            return new OEMDefaultData(typeof(TelmeTro.TelmeTro), regRoot, regServer, mcExe, skinSource,
                                      mcDLL, mcNET, dfqtDLL, qtNET, web);
        }
    }
}
