/*
 * Runs the broker login dialog for the host and, on success, saves the broker connection, datafeed
 * login and strategy name before it returns the MC user and licence code. A pending component
 * update launches the updater first, and a forced update stops the login.
 */
using Core.BaseImplMCTP;
using Core.BaseImplMCTP.OEM;
using System;
using System.Runtime.InteropServices;
using MITAREN.Forms;

namespace MITAREN
{
    [Guid("8314CE55-E179-4d8b-88F6-39DB90F596EF")]
    [ProgId("FenviviaLogin.President.12")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class FenviviaLogin
        : IFenviviaLogin, IFenviviaLoginBase
    {
        public int getmonth()
        {
            return DateTime.Now.Month;
        }

        public virtual bool ShowLoginDialog(out string mcUser, out string mcLicence)
        {
            // Both out values start empty, so every false return hands back empty strings.
            mcUser = string.Empty;
            mcLicence = string.Empty;

            var broker = new VALRIVIABrokerLogin();
            var loginForm = new BrokerLoginForm(broker);

            OEMLoginInfo info = loginForm.ShowLoginDialog();
            loginForm.Dispose();

            // A null result or HasInfo not true returns false before any settings are saved.
            if (info?.HasInfo != true) return false;

            if (info.NeedUpdateComponent)
            {
                string prog = "ComponentPresident.exe";
                OEMDefaultData defData = broker.OEMDefData;
                string argument = this.BuildUpdateArgs(info, defData.BrokerWeb);
                this.OpenUpdateProcess("統一 Multicharts", prog, argument);

                // On a forced update, the method returns before any connection parameters are
                // written, so the earlier settings stay in place.
                if (info.NeedUpdateFource) return false;
            }

            // A ServerSelect value of 1 writes the test endpoint; any other value writes the
            // production endpoint.
            if (loginForm.ServerSelect == 1)
            {
                broker.SaveFutureBrokerConnectParamForTest(info.BrokerAcct, info.BrokerPwd
                                                , "test.broker.example:80", "PSCNET", "");
            }
            else
            {
                broker.SaveFutureBrokerConnectParam(info.BrokerAcct, info.BrokerPwd
                                                , "ap.broker.example:7003", "PSCNET", "");
            }

            broker.SetFutureParts(true);
            broker.SaveLoginInfoForDF(info.QTName, info.QTPwd);

            // 寫入策略, 很重要!
            string stgName = broker.GetOEMStrategy(info);
            // The strategy name comes from the login info, via GetOEMStrategy.
            broker.SaveStrategyForMC(stgName);    // 寫入 MC 看到的策略名稱

            mcUser = info.MCUser;
            mcLicence = info.LicenceCode;

            return true;  //  return success
        }
    }
}
