using System;

namespace Core.BaseImplMCTP.OEM
{
    /// <summary>
    /// OEM 固定資料: 券商類別, 註冊碼位置, 三個組件 (MC 主程式 / BK 下單元件 / DF 行情元件) 的檔名與下載網頁
    /// </summary>
    public class OEMDefaultData
    {
        public OEMDefaultData(Type brokerType, string regRoot, string regServer, string mcExe, string skinSource,
                              string mcDLL, string mcNET, string dfqtDLL, string qtNET, string brokerWeb)
        {
            BrokerType = brokerType;
            RegRoot = regRoot;
            RegServer = regServer;
            MCExe = mcExe;
            MCDLL = mcDLL;
            DFQTDLL = dfqtDLL;
            BrokerWeb = brokerWeb;
        }

        public Type BrokerType { get; }
        /// <summary>
        /// HKCU 下的 MC 根目錄, 行情登入存在 {RegRoot}\DataFeeds\FENVIVIA
        /// </summary>
        public string RegRoot { get; }
        /// <summary>
        /// HKCU 下的下單機設定 (TraderServer), 與 ImplMCTP.CommonRegKey 相同
        /// </summary>
        public string RegServer { get; }
        public string MCExe { get; }
        public string MCDLL { get; }
        public string DFQTDLL { get; }
        public string BrokerWeb { get; }
    }
}
