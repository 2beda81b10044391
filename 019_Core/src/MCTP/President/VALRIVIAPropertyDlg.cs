/*
 * Defines the COM-visible configuration dialog for this plug-in. The constructor passes the same
 * registry path, logo icon and caption as ImplMCTP to the MCPropertyDlg base, then records the
 * braced CLSID on the base.
 */
using Core.BaseImplMCTP;
using MITAREN.Properties;
using System.Runtime.InteropServices;

namespace MCTP.President
{
    /// <summary>
    /// 設定 MC 內部的 Config 相關的定義
    /// </summary>
    [Guid(VALRIVIAPropertyDlg.Guid)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class VALRIVIAPropertyDlg : MCPropertyDlg
    {
        /// <summary>
        /// 考! 要跟 WinForm 類別的 GUID 一致(eg. BaseMCPropertyForm), 才能按滑鼠右鍵看到Config選項
        /// </summary>
        public const string Guid = "58811AD9-19BC-4a7d-9EFC-C4AD10519C8A";

        /// <summary>
        /// CLSID is Guid wrapped in braces; ImplMCTP.PropertyWindowCLSID returns this same string.
        /// </summary>
        public const string CLSID = "{58811AD9-19BC-4a7d-9EFC-C4AD10519C8A}";

        public VALRIVIAPropertyDlg()
            : base(@"Software\TS Support\President MultiCharts\TraderServer\President", Resources.PresidentLogo, ImplMCTP.AppCaption)
        {
            // This is set after the base constructor has run, so the base stores the braced form.
            base.CLSID_ = VALRIVIAPropertyDlg.CLSID;
        }

        public string PropertyWindowCLSID
        {
            get { return CLSID; }
        }
    }
}
