/*
 * Connects a host trading application to the trader parameter form. The host calls
 * SetDefaultProperties to make sure its TraderAdditionalParams holds an object, then
 * ShowProperties to edit that object in a TraderAdditionalParamsForm. Both entry points first
 * build the single static PluginControl from the host's plugin. The form receives that control,
 * the registry key, and the caption and icon given at construction.
 */
namespace Core.BaseImplMCTP
{
    using ATPluginInterface;
    using Microsoft.Win32;
    using System.Drawing;
    using System.Windows.Forms;
    using Core.BaseImplMCTP.AP_Side.TraderAdditionalForm;

    [System.Runtime.InteropServices.ComVisible(true)]
    public class MCPropertyDlg : MTPA_ITradingPluginPropertiesWindow2, MTPA_ITradingPluginInfo, MTPA_ITradingPluginPropertiesWindow
    {
        private string CommonRegKey_;
        
        private string Caption_ ;
        public string CLSID_;
        /// <summary>
        /// Static, so every instance shares one PluginControl; whichever InitializePlugin call runs
        /// first fixes the plugin it wraps, and later calls with another host or plugin leave it
        /// unchanged.
        /// </summary>
        private static PluginControl Plugin_;
        private LayoutType FrmLayout_ = LayoutType.None;
        private Icon AppIcon_;
        /// <summary>
        /// True when a layout other than None or Cubic was given; it is passed to the form together
        /// with the layout.
        /// </summary>
        private bool isOEM;

        #region Construct

        static MCPropertyDlg()
        {
        }

        public MCPropertyDlg(string commonRegKey, Icon icon, string caption)
        {
            CommonRegKey_ = commonRegKey;
            this.AppIcon_ = icon;
            this.Caption_ = caption;
        }      
        
        public MCPropertyDlg(string commonRegKey, Icon icon, string caption, LayoutType frmLayout)
        {
            CommonRegKey_ = commonRegKey;
            this.AppIcon_ = icon;
            this.Caption_ = caption;
            this.FrmLayout_ = frmLayout;
            // Example: LayoutType.Cubic leaves isOEM false, as does the three-argument
            // constructor, which keeps the layout at None.
            if (FrmLayout_ != LayoutType.None && FrmLayout_ != LayoutType.Cubic)
            { 
                isOEM = true;
            }
        }

        #endregion

        #region Initialize Plugin

        private void InitializePlugin(MTPA_HOST_ITradingPlugin host)
        {
            if (Plugin_ == null)
            {
                Plugin_ = new PluginControl(host.Plugin as MTPA_ITradingPlugin);
            }
        }

        public static void InitializePlugin(MTPA_ITradingPlugin plungin)
        {
            if (Plugin_ == null)
            {
                Plugin_ = new PluginControl(plungin);
            }
        }
        #endregion
       
        //因为此类集成的接口，所以所有方法都是显式实现的
        #region MTPA_ITradingPluginPropertiesWindow 成员
        bool MTPA_ITradingPluginPropertiesWindow.SetDefaultProperties(MTPA_HOST_ITradingPlugin Host, MTPA_MCSymbolInfo MCSymbolInfo)
        {
            return true;
        }

        bool MTPA_ITradingPluginPropertiesWindow.ShowProperties(ulong ParentHWND, MTPA_HOST_ITradingPlugin Host, MTPA_MCSymbolInfo MCSymbolInfo)
        {
            return true;
        }
        #endregion
        #region MTPA_ITradingPluginPropertiesWindow2 成员
        //给key,value进行一部分默认赋值
        bool MTPA_ITradingPluginPropertiesWindow2.SetDefaultProperties(MTPA_HOST_ITradingPlugin Host, MTPA_MCSymbolInfo2 _SymbolInfo)
        {
            this.InitializePlugin(Host);
            // An existing params object is kept as it is; only a missing or differently typed
            // value is replaced by a new default instance, so afterwards the host holds a
            // TraderAdditionalParams.
            var traderAdditional = Host.TraderAdditionalParams as TraderAdditionalParams;
            if (traderAdditional == null)
                traderAdditional = new TraderAdditionalParams();

            Host.TraderAdditionalParams = traderAdditional;
            return true;
        }
       

        //设置key, value等参数后显示窗口
        bool MTPA_ITradingPluginPropertiesWindow2.ShowProperties(ulong ParentHWND, MTPA_HOST_ITradingPlugin Host, MTPA_MCSymbolInfo2 _SymbolInfo)
        {
            this.InitializePlugin(Host);
            TraderAdditionalParamsForm frmTraderParams = new TraderAdditionalParamsForm();
            frmTraderParams.SetLayout(FrmLayout_, isOEM);
            // Prefixes the form's own title, e.g. caption "X" and form text "Params" give "X /
            // Params".
            frmTraderParams.Text = Caption_ + " / " + frmTraderParams.Text;
            frmTraderParams.Icon = AppIcon_;
            frmTraderParams.CreateControl();
            // When Execute returns false the host's params stay untouched and false goes back to
            // the host; only on true is the form's result written to the host.
            if (!frmTraderParams.Execute(ParentHWND, Plugin_, Host.TraderAdditionalParams as TraderAdditionalParams, CommonRegKey_, false))
            {
                return false;
            }

            Host.TraderAdditionalParams = frmTraderParams.TraderAdditionalParams;

            return true;
        }
       
        #endregion

        #region MTPA_ITradingPluginInfo 成员

        /// <summary>
        /// Order proccessing basis for this trading plugin.
        /// </summary>
        MTPA_OrdrsProcessingBasis MTPA_ITradingPluginInfo.OrdresProcessingBasis
        {
            // Fixed answer regardless of settings: orders are processed per position.
            get { return MTPA_OrdrsProcessingBasis.eMTPA_OPB_PerPositionBasis; }
        }

        //CLSID or ProgID of this PropertyDialog object.
         string MTPA_ITradingPluginInfo.PropertyWindowCLSID
        {
            get { return CLSID_; }
        }
        #endregion

        public static void Writelog(string message)
        {
            
        }
    }
}
