/*
 * Runs the broker login dialog for COM callers. On success it stores connection, datafeed and
 * strategy settings through a VALRIVIABrokerLogin and returns the user name and licence code. The
 * form is given the same broker object that later saves the settings. A component update is
 * handled before anything is saved, and a forced update ends the login with nothing stored.
 */
using Core.BaseImplMCTP.OEM;
using MITAREN.Forms;
using System;
using System.Runtime.InteropServices;

namespace MITAREN
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach this class only through IFenviviaLogin and
    /// IFenviviaLoginBase.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("8FA424EC-E254-4865-ACA2-733306A5F8D1")]
    [ProgId("FenviviaLogin.President64.12")]
    [ComVisible(true)]
    public class FenviviaLogin : IFenviviaLogin, IFenviviaLoginBase
    {

        public virtual bool ShowLoginDialog(out string mcUser, out string mcLicence)
        {
            // Both out values start empty, so every false return hands back empty strings.
            mcUser = string.Empty;
            mcLicence = string.Empty;
            VALRIVIABrokerLogin broker = new VALRIVIABrokerLogin();
            BrokerLoginForm loginForm = new BrokerLoginForm(broker);
            OEMLoginInfo uInfo = loginForm.ShowLoginDialog();
            loginForm.Dispose();

            // A null result and a result without info both count as a cancelled or failed login.
            if (uInfo?.HasInfo != true) return false;

            // Compoment Update 優先 !!!!!
            if (uInfo.NeedUpdateComponent)
            {
                var componentName = "ComponentPresident64.exe";
                var oemData = broker.OEMDefData;
                // The update arguments combine the login result with the broker web address from
                // the broker's OEM default data.
                var args = IFenviviaLoginBaseExtension.BuildUpdateArgs(this, uInfo, oemData.BrokerWeb);
                IFenviviaLoginBaseExtension.OpenUpdateProcess(this, MCTP.President.ImplMCTP.AppCaption, componentName, args);
                // If the update is not forced, the update process is started and the login still
                // goes on to save settings below.
                if (uInfo.NeedUpdateFource) return false;
            }
            // A ServerSelect of 1 picks the test endpoint. Any other value uses the production
            // endpoint.
            if (loginForm.ServerSelect == 1)
            {
                broker.SaveFutureBrokerConnectParamForTest(uInfo.BrokerAcct, uInfo.BrokerPwd, "soraptest.broker.example:80", "PSCNET", "");
            }
            else
            {
                broker.SaveFutureBrokerConnectParam(uInfo.BrokerAcct, uInfo.BrokerPwd, "sorAP.broker.example:7003", "PSCNET", "");
            }
            
            broker.SetFutureParts(true);

            // Save Datafeeds login information
            broker.SaveLoginInfoForDF(uInfo.QTName, uInfo.QTPwd);

            // Regist Strategy
            var strategy = broker.GetOEMStrategy(uInfo);
            // The strategy is derived from the same login result, so it always matches the account
            // just saved.
            broker.SaveStrategyForMC(strategy);

            mcUser = uInfo.MCUser;
            mcLicence = uInfo.LicenceCode;
            return true;
        }

        /// <summary>
        /// Returns the local month, 1 to 12.
        /// </summary>
        public int getmonth() 
        {
            return DateTime.Now.Month;
        }

    }
}
