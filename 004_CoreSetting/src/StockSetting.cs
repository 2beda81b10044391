/*
 * Stock-side settings object that builds a tray icon during Initialize, with a context menu whose
 * items each open one child window. The settings, inventory and log-upload windows are created by
 * lazy getters on first use and then reused. The connection-state, log-viewer and wash-state
 * windows are created eagerly in Initialize. Settings windows open through
 * ShowDialogAndBringToFront and status windows through ShowAndBringToFront. Overridden hooks keep
 * open windows in step with base changes: a common-setting change pushes LogPath to the log-upload
 * window, an account-list rebuild refreshes a visible order window, and a registry save reloads
 * the connect window.
 */
using Core.BaseBroker;
using Core.Setting.BrokerConnect;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Core.Setting
{
    public class StockSetting : BaseSetting
    {
        #region 子視窗
        /// <summary>
        /// Child windows behind the tray menu items; once a window exists it is kept and reused,
        /// not recreated.
        /// </summary>
        private Stock.Forms.AlarmSettingForm _alarmSettingForm;

        private Stock.Forms.BrokerConnectForm _brokerConnectForm;

        private Stock.Forms.BrokerConnectStateForm _brokerConnectStateForm;

        private Stock.Forms.OrderSettingForm _orderSettingForm;

        private Stock.Forms.CommonSettingForm _commonSettingForm;

        private Stock.Forms.InventoryForm _inventoryForm;

        private Stock.Forms.InventoryUpdateForm _inventoryUpdateForm;

        private Stock.Forms.LogShowForm _logShowForm;
        
        private Stock.Forms.LogUpload.LogUploadForm _logUploadForm;

        private WashStateForm _washStateForm;
        #endregion

        #region get

        /// <summary>
        /// Lazy getter that builds the window with this setting object on the first read and
        /// returns that same instance after that.
        /// </summary>
        private Stock.Forms.AlarmSettingForm _AlarmSettingForm
        {
            get
            {
                if (_alarmSettingForm == null)
                {
                    _alarmSettingForm = new Stock.Forms.AlarmSettingForm(this);
                }
                return _alarmSettingForm;
            }
        }

        private Stock.Forms.BrokerConnectForm _BrokerConnectForm
        {
            get
            {
                if (_brokerConnectForm == null)
                {
                    // The broker manager's stock type information is read only once, when this
                    // window is first built.
                    _brokerConnectForm = new Stock.Forms.BrokerConnectForm(this, BrokerManager.Manager.StockTypeInfos);
                }
                return _brokerConnectForm;
            }
        }

        /// <summary>
        /// There is no lazy creation here; the field is filled in Initialize, so reading this
        /// earlier yields null.
        /// </summary>
        private Stock.Forms.BrokerConnectStateForm _BrokerConnectStateForm
        {
            get
            {
                return _brokerConnectStateForm;
            }
        }

        private Stock.Forms.OrderSettingForm _OrderSettingForm
        {
            get
            {
                if (_orderSettingForm == null)
                {
                    _orderSettingForm = new Stock.Forms.OrderSettingForm(this);
                }
                return _orderSettingForm;
            }
        }
        private Stock.Forms.CommonSettingForm _CommonSettingForm
        {
            get
            {
                if (_commonSettingForm == null)
                {
                    _commonSettingForm = new Stock.Forms.CommonSettingForm(this);
                    // The change handler is attached only when the window is created, so later
                    // reads never add a duplicate subscription.
                    _commonSettingForm.OnCommonSettingChange += CommonSettingForm_OnCommonSettingChange;
                }
                return _commonSettingForm;
            }
        }

        private Stock.Forms.InventoryForm _InventoryForm
        {
            get
            {
                if (_inventoryForm == null)
                {
                    _inventoryForm = new Stock.Forms.InventoryForm(this);
                }
                return _inventoryForm;
            }
        }

        /// <summary>
        /// Public, unlike the sibling getters, so callers outside the class get the same lazily
        /// created instance.
        /// </summary>
        public Stock.Forms.InventoryUpdateForm _InventoryUpdateForm
        {
            get
            {
                if (_inventoryUpdateForm == null)
                {
                    _inventoryUpdateForm = new Stock.Forms.InventoryUpdateForm(this);
                }
                return _inventoryUpdateForm;
            }
        }

        /// <summary>
        /// Returns the instance built in Initialize, with no lazy creation.
        /// </summary>
        private Stock.Forms.LogShowForm _LogShowForm
        {
            get
            {
                return _logShowForm;
            }
        }        
        
        private Stock.Forms.LogUpload.LogUploadForm _LogUploadForm
        {
            get
            {
                if (_logUploadForm == null)
                {
                    _logUploadForm = new Stock.Forms.LogUpload.LogUploadForm(this);
                }
                return _logUploadForm;
            }
        }

        /// <summary>
        /// Returns the wash window built in Initialize, with no lazy creation.
        /// </summary>
        private WashStateForm _WashStateForm
        {
            get
            {
                return _washStateForm;
            }
        }
        #endregion

        /// <summary>
        /// Save-event handler that writes the current settings through SaveRegistry.
        /// </summary>
        private void SettingForm_Saving(object sender, EventArgs e)
        {
            SaveRegistry();
        }

        #region 顯示各 Form

        internal void ShowInventoryUpdateFormDialog()
        {
            ShowDialogAndBringToFront(_InventoryUpdateForm, true);
        }
        #endregion

        public override SettingType Type { get; }

        #region 建立 NotifyIcon
        /// <summary>
        /// The tray icon and its menu items are allocated with the object, but they are only
        /// configured and made visible in InitializeNotifyICon.
        /// </summary>
        private System.Windows.Forms.NotifyIcon nIcon = new System.Windows.Forms.NotifyIcon();
        private ContextMenuStrip nICMenu = new ContextMenuStrip();
        private ToolStripMenuItem nmDisconnect = new ToolStripMenuItem();
        private ToolStripMenuItem nmConnectSetting = new ToolStripMenuItem();
        private ToolStripMenuItem nmConnectState = new ToolStripMenuItem();
        private ToolStripMenuItem nmOrderSetting = new ToolStripMenuItem();
        private ToolStripMenuItem nmCommonSetting = new ToolStripMenuItem();
        private ToolStripMenuItem nmInventory = new ToolStripMenuItem();
        private ToolStripMenuItem nmAlarmSetting = new ToolStripMenuItem();
        private ToolStripMenuItem nmLogShow = new ToolStripMenuItem();
        private ToolStripMenuItem nmLogUpload = new ToolStripMenuItem();
        private ToolStripMenuItem nmWashState = new ToolStripMenuItem();
        #endregion

        /// <summary>
        /// The constructor only forwards to the base; the tray icon and the eager windows are set
        /// up in the Initialize override.
        /// </summary>
        public StockSetting(MCKind kind, string regPath, string caption, string defaultLogPath) : base(kind, regPath, caption, defaultLogPath)
        {}
        protected override void Initialize()
        {
            // Base initialization runs before the tray icon and windows are built, so they see the
            // base state it sets up.
            base.Initialize();

            InitializeNotifyICon();

            // These three windows are created eagerly, and their getters rely on it because those
            // getters do not create the window.
            _brokerConnectStateForm = new Stock.Forms.BrokerConnectStateForm(this);

            _logShowForm = new Stock.Forms.LogShowForm(this);

            _washStateForm = new WashStateForm(this, "【證】洗價狀態視窗");
            
        }
        
        private void InitializeNotifyICon()
        {

            nmDisconnect.Name = "nmDisconnect";
            nmDisconnect.Text = "【證】切斷交易連線";
            nmDisconnect.Image = Properties.Resources.Disconnect;
            // Each menu item gets a name, a caption, an icon and a click handler that opens its
            // matching window.
            nmDisconnect.Click += new EventHandler(this.NmDisconnect_Click);
            // 連線狀態視窗
            nmConnectState.Name = "nmConnectState";
            nmConnectState.Text = "【證】連線狀態";
            nmConnectState.Image = Properties.Resources.GvMonitorViewer;
            nmConnectState.Click += new EventHandler(this.NmConnectState_Click);
            // 連線設定視窗
            nmConnectSetting.Name = "nmConnectSetting";
            nmConnectSetting.Text = "【證】連線參數設定";
            nmConnectSetting.Image = Properties.Resources.ConnParams;
            nmConnectSetting.Click += new EventHandler(this.NmConnectSetting_Click);
            // 委託設定視窗
            nmOrderSetting.Name = "OrderSetting";
            nmOrderSetting.Text = "【證】委託參數設定";
            nmOrderSetting.Image = Properties.Resources.OrderManager;
            nmOrderSetting.Click += new EventHandler(this.NmOrderSetting_Click);
            // 共同設定視窗
            nmCommonSetting.Name = "CommonSetting";
            nmCommonSetting.Text = "【證】一般參數設定";
            nmCommonSetting.Image = Properties.Resources.CommonSettings;
            nmCommonSetting.Click += new EventHandler(this.NmCommonSetting_Click);
            // 庫存設定視窗
            nmInventory.Name = "nmInventory";
            nmInventory.Text = "【證】庫存部位";
            nmInventory.Image = Properties.Resources.InventoryRollOver;
            nmInventory.Click += new EventHandler(this.NmInventory_Click);
            // 警示設定視窗
            nmAlarmSetting.Name = "nmAlarmSetting";
            nmAlarmSetting.Text = "【證】警示狀態 及 設定";
            nmAlarmSetting.Image = Properties.Resources.AlarmSetting;
            nmAlarmSetting.Click += new EventHandler(this.NmAlarmSetting_Click);
            // Log檢視器視窗
            nmLogShow.Name = "nmLogShow";
            nmLogShow.Text = "【證】Log 檢視器";
            nmLogShow.Image = Properties.Resources.LogViewer;
            nmLogShow.Click += new EventHandler(this.NmLogShow_Click);
            // Log上傳視窗
            nmLogUpload.Name = "nmLogUpload";
            nmLogUpload.Text = "【證】Log上傳";
            nmLogUpload.Image = Properties.Resources.LogViewer;
            nmLogUpload.Click += new EventHandler(this.NmLogUpload_Click);

            // 洗價狀態視窗
            nmWashState.Name = "nmWashState";
            nmWashState.Text = "【證】檢查洗價狀態";
            nmWashState.Image = Properties.Resources.LogViewer;
            nmWashState.Click += new EventHandler(this.NmWashState_Click);

            // Items appear in this order, not the field order. The connection items come first,
            // then a separator, then the other windows, with wash state placed between inventory
            // and alarm settings.
            nICMenu.Items.AddRange(new ToolStripItem[] {
                nmDisconnect,
                nmConnectState,
                nmConnectSetting,
                nmOrderSetting,
                new ToolStripSeparator(),
                nmCommonSetting,
                nmInventory,
                nmWashState,
                nmAlarmSetting,
                nmLogShow,
                nmLogUpload});
            nIcon.ContextMenuStrip = nICMenu;
            nIcon.Visible = true;

            // The tooltip text and icon are chosen from the order-machine kind after the icon is
            // already visible.
            SetNotifyIconByMCKind(nIcon, MultiChartsKind);
        }

        private void NmAlarmSetting_Click(object sender, EventArgs e)
        {
            var alarmSettingForm = _AlarmSettingForm;
            ShowDialogAndBringToFront(alarmSettingForm,true);
        }

        private void NmConnectState_Click(object sender, EventArgs e)
        {
            var brokerConnectStateForm = _BrokerConnectStateForm;
            ShowAndBringToFront(brokerConnectStateForm);
        }

        /// <summary>
        /// Collects the keys of connections that are enabled and have a non-empty broker, then
        /// disconnects them in one call. For example, with three entries where one is disabled and
        /// one has an empty Broker, only one key is passed. An empty array is passed when none
        /// qualify.
        /// </summary>
        private void NmDisconnect_Click(object sender, EventArgs e)
        {
            var keys = new List<string>();
            foreach (var info in BrokerConnectInformations)
            {
                if (info.Enable && !string.IsNullOrEmpty(info.Broker))
                {
                    keys.Add(info.BrokerKey);
                }
            }
            DisconnectBroker(keys.ToArray());
        }

        private void NmConnectSetting_Click(object sender, EventArgs e)
        {
            var brokerConnectForm = _BrokerConnectForm;
            ShowDialogAndBringToFront(brokerConnectForm,true);
        }

        private void NmInventory_Click(object sender, EventArgs e)
        {
            var inventoryForm = _InventoryForm;
            ShowAndBringToFront(inventoryForm);
        }

        private void NmOrderSetting_Click(object sender, EventArgs e)
        {
            var orderSettingForm = _OrderSettingForm;
            ShowDialogAndBringToFront(orderSettingForm,true);
        }

        private void NmCommonSetting_Click(object sender, EventArgs e)
        {
            var commonSettingForm = _CommonSettingForm;
            // The common-settings window passes false as the second argument, while the connect,
            // order and alarm windows pass true.
            ShowDialogAndBringToFront(commonSettingForm, false);
        }

        private void NmLogShow_Click(object sender, EventArgs e)
        {
            // Reads the field directly, which gives the same instance as the _LogShowForm getter.
            var logShowForm = _logShowForm;
            ShowAndBringToFront(logShowForm);
        }
        
        
        private void NmLogUpload_Click(object sender, EventArgs e)
        {
            var logUploadForm = _LogUploadForm;
            ShowDialogAndBringToFront(logUploadForm, false);
        }

        /// <summary>
        /// 顯示洗價狀態視窗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NmWashState_Click(object sender, EventArgs e)
        {
            // Visibility is captured before the window is shown, so Reload runs only when the
            // window goes from hidden to visible. A click while it is already open just brings it
            // forward without rebuilding the rows.
            bool visible = false;
            var washStateForm = _WashStateForm;
            if(washStateForm != null)
            {
                visible = washStateForm.Visible;
            }
            ShowAndBringToFront(washStateForm);
            
            if(!visible && washStateForm.Visible)
            {
                //已顯示出來
                washStateForm.Reload();
            }
        }

        /// <summary>
        /// 依下單機種類設定NotifyIcon標題與Icon
        /// </summary>
        /// <param name="icon">NotifyIcon</param>
        /// <param name="kind">MultiChartsKind</param>
        private void SetNotifyIconByMCKind(NotifyIcon icon, MCKind kind)
        {
            System.Drawing.Icon conticon = Properties.Resources.FenviviaStock;
            // Four of the listed kinds and the default share the same stock icon and differ only
            // in tooltip text; the other two kinds get their own icons.
            switch (kind)
            {
                case MCKind.FenviVia:
                    icon.Text = "【證】甲券商下單機";
                    icon.Icon = conticon;
                    break;
                case MCKind.KGI:
                    icon.Text = "【證】乙券商下單機";
                    icon.Icon = conticon;
                    break;
                case MCKind.KOrder:
                    icon.Text = "【證】丙券商下單機";
                    icon.Icon = conticon;
                    break;
                case MCKind.UOrder:
                    icon.Text = "【證】丁券商下單機";
                    icon.Icon = conticon;
                    break;
                case MCKind.ObberaOrder:
                    icon.Text = "【證】戊券商下單機";
                    icon.Icon = Properties.Resources.ObberaICon;
                    break;
                case MCKind.EVTAVIKStockOrder:
                    icon.Text = "【證】己券商下單機";
                    icon.Icon = Properties.Resources.EVTAVIK_logo_S;
                    break;
                default:
                    icon.Text = "【證】範例下單機";
                    icon.Icon = conticon;
                    break;
            }
        }

        private void CommonSettingForm_OnCommonSettingChange(CommonSetting setting)
        {
            // Reading _LogUploadForm here creates that window if needed, so every common-setting
            // change leaves it holding the current LogPath.
            _LogUploadForm.LogPath = LogPath;
        }

        public override void MakeAllOrderAccountList(BaseBroker.BaseBroker broker)
        {
            // The base rebuilds the account list first. The order window is refreshed only if it
            // has been created and is currently visible.
            base.MakeAllOrderAccountList(broker);

            if(_orderSettingForm != null && _orderSettingForm.Visible)
            {
                _orderSettingForm.MakeAllOrderAccountList(OrderAccountList.AllList);
            }
        }

        protected override void SaveRegistryHook(Microsoft.Win32.RegistryKey key)
        {
            base.SaveRegistryHook(key);
            // After the base writes the key, the connect window is reloaded only if it already
            // exists; the null-conditional avoids creating it here.
            _brokerConnectForm?.Reload();
        }
    }
}
