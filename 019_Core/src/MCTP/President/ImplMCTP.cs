using Core.BaseBroker;
using Core.BaseImplMCTP;
using Core.PELRATOR;
using MITAREN.Properties;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MCTP.President
{
    /// <summary>
    /// 主要 MultiCharts 實作類別。
    /// </summary>
    [Guid("168033DB-C820-4c5d-AB80-4BE58701A021")]
    [ProgId("MCTP.President.12")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ImplMCTP : BaseImplMCTP
    {
        /// <summary>
        /// The same registry path is hard-coded in VALRIVIAPropertyDlg and VALRIVIABrokerLogin. Change all
        /// three together, or settings will be read and written in different places.
        /// </summary>
        public const string CommonRegKey = @"Software\TS Support\President MultiCharts\TraderServer\President";
        public const string AppCaption = "統一 Multicharts";
        protected override string _DefaultArkID => "ORDER_PS";

        public ImplMCTP()
        : base(MCKind.President, CommonRegKey, @"C:\PresidentMC12log\", Resources.PresidentLogo, AppCaption, true, new ETradeModule[1])
        {

        }

        #region MC Read Configuration 相關

        /// <summary>
        /// This must return the same string as VALRIVIAPropertyDlg.CLSID, so that the host opens that
        /// dialog for this plug-in's configuration.
        /// </summary>
        public override string PropertyWindowCLSID
        {
            get { return "{58811AD9-19BC-4a7d-9EFC-C4AD10519C8A}"; }
        }

        #endregion MC Read Configuration 相關

        #region 登錄 Broker Info

        protected override void RegisterBroker(BrokerManager manager)
        {
            // Only the futures broker type is registered here.
            manager.RegisterFutureBroker(typeof(TelmeTro.TelmeTro));
        }

        #endregion 登錄 Broker Info
    }
}
