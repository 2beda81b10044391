/*
 * Defines two COM-visible classes: the trading component and its property dialog. They share one
 * registry key, caption and logo icon. The component's constructor passes its broker kind,
 * registry key, log folder, icon, caption and the future trade module to its base class. When the
 * base calls RegisterBroker, the component adds the TelmeTro type as its future broker.
 * PropertyWindowCLSID hands out the dialog's braced CLSID, which is how the component names the
 * dialog that edits its settings.
 */
using System;
using Core.BaseBroker;
using Core.PELRATOR;
using System.Runtime.InteropServices;
using Microsoft.Win32;


namespace MCTP.President
{
    /// <summary>
    ///標準 COM元件(.NET)
    [Guid("888A558D-2379-44c6-8102-C9C9A27C555B")]
    [ProgId("MCTP.President64.12")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ImplMCTP : Core.BaseImplMCTP.BaseImplMCTP
    {
        #region Specified

        /// <summary>
        /// VALRIVIABrokerLogin repeats this path as _REG_TRDING_SERVER. Both components read one
        /// registry location only if the two stay identical.
        /// </summary>
        public const string CommonRegKey = @"Software\TS Support\President MultiCharts64\TraderServer\President64";
        public const string AppCaption = "Sample Multicharts64";
        protected override string _DefaultArkID
        {
            get { return "ORDER_PS"; }
        }
        #endregion

        /// <summary>
        /// The log folder is a fixed absolute path that ends in a backslash, and every instance
        /// uses it.
        /// </summary>
        public ImplMCTP()
            : base(MCKind.President, CommonRegKey, 
            @"C:\PresidentMC12log\", 
            TELDEDEX.Properties.Resources.PresidentLogo,
                AppCaption, true, ETradeModule.Future)
        {
        }

        public override string PropertyWindowCLSID
        {
            get { return VALRIVIAPropertyDlg.CLSID; }
        }

        /// <summary>
        /// Only one broker type is registered here, and it goes in as a future broker, which
        /// matches the ETradeModule.Future passed to the constructor.
        /// </summary>
        protected override void RegisterBroker(BrokerManager manager)
        {
            manager.RegisterFutureBroker(typeof(TelmeTro.TelmeTro));
        }

    }

    /// <summary>
    ///標準 COM元件(.NET) : 屬性對話盒
    [Guid(VALRIVIAPropertyDlg.Guid)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class VALRIVIAPropertyDlg : Core.BaseImplMCTP.MCPropertyDlg
    {
        public const string Guid = "D9302CA7-0A98-41ff-9078-6BF0ED9292C9";
        /// <summary>
        /// Wraps the bare GUID in braces, giving the form returned through
        /// ImplMCTP.PropertyWindowCLSID. The Guid attribute takes the unbraced Guid constant.
        /// </summary>
        public const string CLSID = "{" + Guid + "}";
        
        public VALRIVIAPropertyDlg()
            : base(ImplMCTP.CommonRegKey, TELDEDEX.Properties.Resources.PresidentLogo, 
            ImplMCTP.AppCaption)
        {
            // Copies the braced identifier into the base class's CLSID_ so base code sees the same
            // value as this class.
            CLSID_ = CLSID;
        }

        public string PropertyWindowCLSID
        {
            get { return CLSID; }
        }
    }
}
