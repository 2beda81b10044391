using Core.PELRATOR;
using Core.Setting.BrokerConnect;
using EvbeLia.JsonSupport;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace Core.BaseImplMCTP.OEM
{
    /// <summary>
    /// OEM 登入: 授權檢查由子類別實作, 這裡將登入結果寫到下單機與行情元件讀取的位置.
    /// The registry keys opened here are left open: under Mono, closing a key also closes the
    /// settings' own open key of the same path.
    /// </summary>
    public abstract class ABrokerLogin : IBrokerLogin
    {
        /// <summary>
        /// 行情元件帳密的加密 key, 須與 ConnectionParams.Key 讀取時相同.
        /// </summary>
        protected abstract string _DataFeedsAESKey { get; }

        protected abstract OEMDefaultData GenOEMDefaultData();

        public abstract OEMLoginInfo GetOEMLoginInformation(string acct, string pwd, object param = null);

        private OEMDefaultData _oemDefData;
        public OEMDefaultData OEMDefData
        {
            get { return _oemDefData ?? (_oemDefData = GenOEMDefaultData()); }
        }

        #region 組件版本

        /// <summary>
        /// MC 主程式版本 (與 MC 同目錄)
        /// </summary>
        public string MCVersion
        {
            get { return GetFileVersion(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, OEMDefData.MCExe)); }
        }

        /// <summary>
        /// 下單元件版本 (本元件所在目錄)
        /// </summary>
        public string BKVersion
        {
            get { return GetFileVersion(Path.Combine(Path.GetDirectoryName(typeof(ABrokerLogin).Assembly.Location), OEMDefData.MCDLL)); }
        }

        /// <summary>
        /// 行情元件版本 (與 MC 同目錄)
        /// </summary>
        public string DFVersion
        {
            get { return GetFileVersion(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, OEMDefData.DFQTDLL)); }
        }

        private static string GetFileVersion(string path)
        {
            // A missing file has no version.
            return File.Exists(path) ? FileVersionInfo.GetVersionInfo(path).FileVersion ?? "" : "";
        }

        private string GetLocalVersion(OEMComponent comp)
        {
            switch (comp)
            {
                case OEMComponent.MC: return MCVersion;
                case OEMComponent.BK: return BKVersion;
                case OEMComponent.DF: return DFVersion;
                default: return "";
            }
        }

        #endregion 組件版本

        #region 授權回覆

        /// <summary>
        /// 授權成功的回覆 (以 '|' 分隔):
        /// SUCCESS|MCUser|LicenceCode|QTName|QTPwd|Strategy|MC=版本,旗標|BK=版本,旗標|DF=版本,旗標
        /// 旗標為 OEMComponentFlag 的數值. 缺少的欄位為空字串, 沒列出的組件不需更新.
        /// </summary>
        protected OEMLoginInfo CreateOEMLoginInfo(string acct, string pwd, string[] fields)
        {
            Func<int, string> field = i => i < fields.Length ? fields[i].Trim() : "";
            var info = new OEMLoginInfo
            {
                HasInfo = true,
                BrokerAcct = acct,
                BrokerPwd = pwd,
                MCUser = field(1),
                LicenceCode = field(2),
                QTName = field(3),
                QTPwd = field(4),
                Strategy = field(5)
            };

            for (int i = 6; i < fields.Length; i++)
            {
                string[] kv = fields[i].Split('=');
                if (kv.Length != 2 || !Enum.TryParse(kv[0].Trim(), out OEMComponent comp))
                    continue;

                string[] verFlag = kv[1].Split(',');
                var flag = verFlag.Length > 1 && int.TryParse(verFlag[1], out int f) ? (OEMComponentFlag)f : OEMComponentFlag.Undefined;
                info.ComponentVersions[comp] = verFlag[0].Trim();
                info.UpdatePolicies[comp] = GetUpdatePolicy(GetLocalVersion(comp), verFlag[0], flag);
            }
            return info;
        }

        private static OEMUpdatePolicy GetUpdatePolicy(string localVer, string serverVer, OEMComponentFlag flag)
        {
            // A version that does not parse (e.g. a missing file) counts as 0.0.
            Version.TryParse(localVer, out Version local);
            Version.TryParse(serverVer, out Version server);
            int cmp = (local ?? new Version(0, 0)).CompareTo(server ?? new Version(0, 0));

            switch (flag)
            {
                case OEMComponentFlag.NeedNew:
                    return cmp < 0 ? OEMUpdatePolicy.Upgrade : OEMUpdatePolicy.NoNeed;
                case OEMComponentFlag.NeedOld:
                    return cmp > 0 ? OEMUpdatePolicy.Downgrade : OEMUpdatePolicy.NoNeed;
                case OEMComponentFlag.Suggest:
                    return cmp != 0 ? OEMUpdatePolicy.Suggest : OEMUpdatePolicy.NoNeed;
                default:
                    return OEMUpdatePolicy.NoNeed;
            }
        }

        public string GetOEMStrategy(OEMLoginInfo info)
        {
            return info.Strategy;
        }

        #endregion 授權回覆

        #region 加解密

        protected string Encrypt(string key, string text)
        {
            return EvriVo.AESCryptography.Encrypt(Encoding.UTF8, text, key, out string errMsg);
        }

        /// <summary>
        /// A text that does not decrypt with the key gives an empty string.
        /// </summary>
        protected string Decrypt(string key, string text)
        {
            return EvriVo.AESCryptography.Decrypt(Encoding.UTF8, text, key, out string errMsg);
        }

        /// <summary>
        /// 憑證主旨中的身分證字號
        /// </summary>
        protected string GetCertificateID(string acct)
        {
            return acct.Trim().ToUpper();
        }

        #endregion 加解密

        #region 儲存

        /// <summary>
        /// 寫入期貨交易連線 (HKCU\{RegServer}\Future, Connect), 由下單機設定讀取.
        /// </summary>
        public void SaveFutureBrokerConnectParam(string bkAcct, string bkPwd, string host, string param1 = "", string param2 = "")
        {
            SaveBrokerConnectParam(ETradeModule.Future, bkAcct, bkPwd, host, param1, param2);
        }

        /// <summary>
        /// 測試主機: the caller passes the test host, and it is kept the same way as the live one.
        /// </summary>
        public void SaveFutureBrokerConnectParamForTest(string bkAcct, string bkPwd, string host, string param1 = "", string param2 = "")
        {
            SaveBrokerConnectParam(ETradeModule.Future, bkAcct, bkPwd, host, param1, param2);
        }

        public void SaveStockBrokerConnectParam(string bkAcct, string bkPwd, string host, string param1 = "", string param2 = "")
        {
            SaveBrokerConnectParam(ETradeModule.Stock, bkAcct, bkPwd, host, param1, param2);
        }

        /// <summary>
        /// This OEM's broker keeps one enabled connection, for the account that logged in. Other
        /// brokers' connections stay as they are, and a saved account keeps its time jobs.
        /// </summary>
        private void SaveBrokerConnectParam(ETradeModule module, string bkAcct, string bkPwd, string host, string param1, string param2)
        {
            Type brokerType = OEMDefData.BrokerType;
            var desc = Attribute.GetCustomAttribute(brokerType, typeof(DescriptionAttribute)) as DescriptionAttribute;

            RegistryKey key = Registry.CurrentUser.CreateSubKey(string.Format("{0}\\{1}", OEMDefData.RegServer, module));
            var list = new BrokerConnectInformationList();
            object val = key.GetValue("Connect");
            if (val != null)
                list = JsonHelper.Deserialize<BrokerConnectInformationList>(val.ToString()) ?? list;

            var info = list.FindConnectionInformation(brokerType.Name, bkAcct).FirstOrDefault()
                       ?? new BrokerConnectInformation { Broker = brokerType.Name, ID = bkAcct };
            list.RemoveAll(o => o.Broker == brokerType.Name);

            info.Enable = true;
            info.BrokerName = desc == null ? brokerType.Name : desc.Description;
            info.Host = host;
            info.Password = bkPwd;
            info.Param1 = param1;
            info.Param2 = param2;
            list.Add(info);

            key.SetValue("Connect", JsonHelper.Serialize(list));
        }

        /// <summary>
        /// 啟用期貨模組: PELRATOR 只載入值為 "1" 的模組.
        /// </summary>
        public void SetFutureParts(bool enable)
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(OEMDefData.RegServer);
            key.SetValue(ETradeModule.Future.ToString(), enable ? "1" : "0");
        }

        /// <summary>
        /// 行情元件登入 (HKCU\{RegRoot}\DataFeeds\FENVIVIA, Account / Password 二進位加密)
        /// </summary>
        public void SaveLoginInfoForDF(string dfAcct, string dfPwd)
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(OEMDefData.RegRoot + @"\DataFeeds\FENVIVIA");
            key.SetValue("Account", libOrderVerifyApi.APILib.Encrypt(Encoding.Default.GetBytes(dfAcct), _DataFeedsAESKey), RegistryValueKind.Binary);
            key.SetValue("Password", libOrderVerifyApi.APILib.Encrypt(Encoding.Default.GetBytes(dfPwd), _DataFeedsAESKey), RegistryValueKind.Binary);
        }

        /// <summary>
        /// 寫入 MC 看到的策略名稱 (HKCU\{RegRoot}, Strategy)
        /// </summary>
        public void SaveStrategyForMC(string strategy)
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(OEMDefData.RegRoot);
            key.SetValue("Strategy", strategy ?? "");
        }

        #endregion 儲存
    }
}
