using Core.BaseBroker;
using Core.PELRATOR;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Core.BaseImplMCTP.AP_Side.TraderAdditionalForm
{
    /// <summary>
    /// MC 圖表的下單參數 (Config): 選擇下單帳號與交易模組.
    /// 帳號與交易模組取自下單機設定 (HKCU\{commonRegKey}\{模組}), 未連線時可先連線取得帳號.
    /// </summary>
    public partial class TraderAdditionalParamsForm : Form
    {
        private IConnectForAccs _plugin;
        private string _commonRegKey;
        private TraderAdditionalParams _params = new TraderAdditionalParams();

        public TraderAdditionalParamsForm()
        {
            InitializeComponent();
        }

        public TraderAdditionalParams TraderAdditionalParams
        {
            get { return _params; }
        }

        /// <summary>
        /// OEM 版面由 OEM 的登入決定連線, 不顯示連線按鈕.
        /// </summary>
        public void SetLayout(LayoutType layout, bool isOEM)
        {
            btnConnect.Visible = !isOEM;
        }

        /// <summary>
        /// Edits a copy of the parameters; with no value yet the last choice saved under commonRegKey
        /// is the default. Returns false on cancel, and the caller's parameters stay as they were.
        /// </summary>
        public bool Execute(ulong parentHWND, IConnectForAccs plugin, TraderAdditionalParams traderParams, string commonRegKey, bool autoConnect)
        {
            _plugin = plugin;
            _commonRegKey = commonRegKey;
            _params = traderParams == null ? new TraderAdditionalParams() : (TraderAdditionalParams)traderParams.Clone();
            if (_params.Count == 0)
                _params.Load(commonRegKey);

            if (autoConnect && _plugin != null && !_plugin.IsConnected)
                _plugin.Connect();

            LoadLists(_params.Account, _params.OrderModule);

            DialogResult result = parentHWND == 0
                ? ShowDialog()
                : ShowDialog(new ParentWindow((IntPtr)(long)parentHWND));
            if (result != DialogResult.OK)
                return false;

            _params.Account = cboAccount.Text.Trim();
            _params.OrderModule = cboOrderModule.Text;
            _params.Save(commonRegKey);
            return true;
        }

        /// <summary>
        /// 啟用中的模組 (註冊碼值為 "1", 與 PELRATOR 載入的相同) 的帳號與交易模組
        /// </summary>
        private void LoadLists(string account, string orderModule)
        {
            cboAccount.Items.Clear();
            cboOrderModule.Items.Clear();
            RegistryKey root = Registry.CurrentUser.CreateSubKey(_commonRegKey);
            foreach (ETradeModule module in Enum.GetValues(typeof(ETradeModule)))
            {
                if (root.GetValue(module.ToString())?.ToString() != "1")
                    continue;

                RegistryKey accKey = root.OpenSubKey(module + "\\AccList");
                foreach (string acc in accKey?.GetValueNames() ?? new string[0])
                    cboAccount.Items.Add(AccRec.FetchAccRec(acc).AccKey);
                RegistryKey moduleKey = root.OpenSubKey(module.ToString());
                var groups = new Core.Setting.OrderGroupList.OrderGroupList();
                groups.FromString(moduleKey?.GetValue("OrderGroup")?.ToString() ?? "");
                foreach (string name in groups.Keys.Where(n => !cboOrderModule.Items.Contains(n)))
                    cboOrderModule.Items.Add(name);
            }

            cboAccount.Text = account;
            cboOrderModule.SelectedItem = cboOrderModule.Items.Contains(orderModule)
                ? orderModule
                : (cboOrderModule.Items.Count > 0 ? cboOrderModule.Items[0] : null);
            btnConnect.Text = _plugin != null && _plugin.IsConnected ? "斷線" : "連線";
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            if (_plugin == null)
                return;

            if (_plugin.IsConnected)
                _plugin.Disconnect();
            else
                _plugin.Connect();
            LoadLists(cboAccount.Text, cboOrderModule.Text);
        }

        /// <summary>
        /// 連線後帳號陸續回報, 展開清單時重新讀取.
        /// </summary>
        private void cboAccount_DropDown(object sender, EventArgs e)
        {
            LoadLists(cboAccount.Text, cboOrderModule.Text);
        }

        private class ParentWindow : IWin32Window
        {
            public ParentWindow(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; }
        }
    }
}
