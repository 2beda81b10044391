/*
 * Declares the OEM component identities, the flags and policies for moving a component's version,
 * and the broker login contract. Each component carries display text in a Description attribute
 * from System.ComponentModel.
 */
using System.ComponentModel;

namespace Core.BaseImplMCTP.OEM
{
    public enum OEMComponent
    {
        /// <summary>
        /// Unknown is -1, so the members after it count up from 0: MC = 0, BK = 1, DF = 2.
        /// </summary>
        [Description("未知組件")]
        Unknown = -1,
        [Description("主程式")]
        MC,
        [Description("下單元件")]
        BK,
        [Description("行情元件")]
        DF
    }

    public enum OEMComponentFlag
    {
        Undefined = -1,
        Suggest = 0,
        NeedNew = 1,
        NeedOld = 2
    }

    public enum OEMUpdatePolicy
    {
        NoNeed = 0,
        Upgrade,
        Downgrade,
        Suggest
    }

    public interface IBrokerLogin
    {
        /// <summary>
        /// param defaults to null, so a caller may pass only the account and password.
        /// </summary>
        OEMLoginInfo GetOEMLoginInformation(string acct, string pwd, object param = null);

        string GetOEMStrategy(OEMLoginInfo info);

        /// <summary>
        /// Both trailing parameters default to empty strings, and the stock variant below does the
        /// same.
        /// </summary>
        void SaveFutureBrokerConnectParam(string bkAcct, string bkPwd, string host, string param1 = "", string param2 = "");

        void SaveStockBrokerConnectParam(string bkAcct, string bkPwd, string host, string param1 = "", string param2 = "");

        void SaveLoginInfoForDF(string dfAcct, string dfPwd);

        void SaveStrategyForMC(string strategy);
    }
}
