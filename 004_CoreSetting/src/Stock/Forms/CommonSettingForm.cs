/*
 * Edits the stock-side common and log settings held by a StockSetting through two private view
 * models bound to the form's controls. Control edits flow through WinForms data binding into
 * CommonSettingModel or LogSettingModel, and their change notifications set a per-tab dirty flag
 * that also enables that tab's save and revert buttons. The Load methods copy values from the
 * settings objects into the models and clear the flag. The Write methods copy them back, clear the
 * flag and resync background jobs, and SaveSetting then persists everything to the registry.
 * Switching tabs or closing with unsaved edits prompts the user: Yes saves the dirty tabs, No
 * blocks the action.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Core.Setting.Stock.Forms
{
    public partial class CommonSettingForm : Form
    {
        #region Private Fields

        /// <summary>
        /// Shared settings object: the Write methods copy edits into it, and SaveSetting persists
        /// it through SaveRegistry.
        /// </summary>
        private StockSetting _setting;
        /// <summary>
        /// Set once from _setting.Common in the constructor. WriteCommonSetting writes into this
        /// reference, and it is the argument passed to OnCommonSettingChange.
        /// </summary>
        private CommonSetting _commonSetting;

        private bool _isCommonSettingChanged;
        private bool _isLogSettingChanged;

        #endregion

        #region Public Delegates

        public delegate void SettingChange(CommonSetting setting);

        #endregion

        #region Public Events

        /// <summary>
        /// Raised only from btnLsSave_Click, after the log settings are written, with
        /// _commonSetting as the argument.
        /// </summary>
        public event SettingChange OnCommonSettingChange;

        #endregion

        #region Private Properties

        /// <summary>
        /// The setter keeps the flag and the common tab's save and revert buttons in step. Every
        /// dirty or reset goes through here, so the buttons are enabled only while that tab has
        /// unsaved edits.
        /// </summary>
        private bool _IsCommonSettingChanged
        {
            get { return _isCommonSettingChanged; }
            set
            {
                _isCommonSettingChanged = value;
                btnCmSave.Enabled = value;
                btnCmCancel.Enabled = value;
            }
        }

        /// <summary>
        /// Same coupling as _IsCommonSettingChanged, for the log tab's flag and buttons.
        /// </summary>
        private bool _IsLogSettingChanged
        {
            get { return _isLogSettingChanged; }
            set
            {
                _isLogSettingChanged = value;
                btnLsSave.Enabled = value;
                btnLsCancel.Enabled = value;
            }
        }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Field initializers have already created both view models before this body runs.
        /// InitializeComponent must come before binding because the bindings attach to the controls
        /// it creates.
        /// </summary>
        public CommonSettingForm(StockSetting setting)
        {
            _setting = setting;
            _commonSetting = _setting.Common;
            InitializeComponent();

            BindingCommonModel();
            BindingLogModel();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Detaches the handler from the previous model, replaces the model and binds each control.
        /// With OnPropertyChanged update mode, every click writes to the model at once, which
        /// raises PropertyChanged and marks the tab dirty.
        /// </summary>
        private void BindingCommonModel()
        {
            if (_commonModel != null)
                _commonModel.PropertyChanged -= new PropertyChangedEventHandler(OnCommonChanged);
            _commonModel = new CommonSettingModel();
            _commonModel.PropertyChanged += new PropertyChangedEventHandler(OnCommonChanged);
            cbDisconnectDeny.DataBindings.Add("Checked", _commonModel, "DisconnectDeny", false, DataSourceUpdateMode.OnPropertyChanged);
            cbChkOrderBfDisconn.DataBindings.Add("Checked", _commonModel, "CheckOrderDisconnect", false, DataSourceUpdateMode.OnPropertyChanged);
            cbIsCheckWashPriceRange.DataBindings.Add("Checked", _commonModel, "CheckWashPriceRange", false, DataSourceUpdateMode.OnPropertyChanged);
            // The control's Value is decimal and WashPriceRange is int, so the binding converts
            // between them. The designer sets no Minimum or Maximum, so the control keeps
            // NumericUpDown's default 0 to 100 range.
            udWashPriceRange.DataBindings.Add("Value", _commonModel, "WashPriceRange", false, DataSourceUpdateMode.OnPropertyChanged);
            udWashPriceRange.KeyDown += new KeyEventHandler(OnWashPriceKeyDown);
            cbSendApp.DataBindings.Add("Checked", _commonModel, "SendApp", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Forces the binding to write the control's current Value to the model on each key press,
        /// so keyboard edits also reach the model and mark the tab dirty.
        /// </summary>
        private void OnWashPriceKeyDown(object sender, KeyEventArgs e)
        {
            udWashPriceRange.DataBindings["Value"].WriteValue();
        }

        /// <summary>
        /// Unlike BindingCommonModel, this keeps the _logModel instance created by its field
        /// initializer. The handler is removed before it is added again, so OnLogChanged is
        /// subscribed once.
        /// </summary>
        private void BindingLogModel()
        {
            if (_logModel != null)
                _logModel.PropertyChanged -= new PropertyChangedEventHandler(OnLogChanged);
            _logModel.PropertyChanged += new PropertyChangedEventHandler(OnLogChanged);
            tbLogFilePath.DataBindings.Add("Text", _logModel, "LogFilePath", false, DataSourceUpdateMode.OnPropertyChanged);
            udKeepDay.DataBindings.Add("Value", _logModel, "KeepDays", false, DataSourceUpdateMode.OnPropertyChanged);
            udKeepDay.KeyDown += new KeyEventHandler(OnNumberUpdownKeyDown);
            cbWriteWashLog.DataBindings.Add("Checked", _logModel, "WriteWashLog", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Same as OnWashPriceKeyDown, for the keep-days control.
        /// </summary>
        private void OnNumberUpdownKeyDown(object sender, KeyEventArgs e)
        {
            udKeepDay.DataBindings["Value"].WriteValue();
        }

        private void OnCommonChanged(object sender, PropertyChangedEventArgs e)
        {
            CommonSettingChanged();
        }

        private void OnLogChanged(object sender, PropertyChangedEventArgs e)
        {
            LogSettingChanged();
        }

        private CommonSettingModel _commonModel = new CommonSettingModel();

        private LogSettingModel _logModel = new LogSettingModel();

        /// <summary>
        /// LoadLogInformation and LoadAppSend refresh _setting first, so the Load methods read
        /// current values.
        /// </summary>
        private void CommonSettingForm_Load(object sender, EventArgs e)
        {
            _setting.LoadLogInformation();
            _setting.LoadAppSend();
            LoadCommonSetting();
            LoadLogSetting();
        }

        /// <summary>
        /// Returns true when the tab switch or close may go on. Example: only the log tab is dirty
        /// and the user answers Yes, so only WriteLogSetting runs, the registry is saved and the
        /// method returns true. On No it returns false, nothing is written and the edits stay in
        /// the models.
        /// </summary>
        private bool CheckAndSaveSettingChanged()
        {
            if (!_IsCommonSettingChanged && !_IsLogSettingChanged)
                return true;

            if (MessageBox.Show("您有尚未儲存的變更，儲存並繼續？", "資料遺失警告", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if (_IsCommonSettingChanged)
                    WriteCommonSetting();
                if (_IsLogSettingChanged)
                    WriteLogSetting();

                // One registry save covers whichever tabs were written above.
                SaveSetting();

                return true;
            }

            return false;
        }

        private void SaveSetting()
        {
            _setting.SaveRegistry();
        }

        #endregion

        #region 通用設定

        /// <summary>
        /// 載入通用設定
        /// </summary>
        private void LoadCommonSetting()
        {
            _commonModel.DisconnectDeny = _commonSetting.DisconnectDeny;
            _commonModel.CheckOrderDisconnect = _commonSetting.CheckOrderDisconnect;
            _commonModel.CheckWashPriceRange = _commonSetting.CheckWashPriceRange;
            _commonModel.WashPriceRange = _commonSetting.WashPriceRange;
            // SendApp is read from AppSetting.AppSend rather than from _commonSetting.
            _commonModel.SendApp = _setting.AppSetting.AppSend;

            // Each assignment above raises PropertyChanged and marks the tab dirty. Without this
            // reset, the save and revert buttons would be enabled right after loading.
            ResetCommonSettingChanged();
        }

        /// <summary>
        /// 寫入通用設定
        /// </summary>
        private void WriteCommonSetting()
        {
            // Updates only the in-memory objects; persisting happens in SaveSetting.
            _commonSetting.DisconnectDeny = _commonModel.DisconnectDeny;
            _commonSetting.CheckOrderDisconnect = _commonModel.CheckOrderDisconnect;
            _commonSetting.CheckWashPriceRange = _commonModel.CheckWashPriceRange;
            _commonSetting.WashPriceRange = _commonModel.WashPriceRange;
            // SendApp is written to both places so the next LoadCommonSetting, which reads
            // AppSetting.AppSend, sees the same value.
            _commonSetting.SendApp = _commonModel.SendApp;
            _setting.AppSetting.AppSend = _commonModel.SendApp;

            ResetCommonSettingChanged();

            //同步登入資訊背景工作
            BaseSetting.SyncConnectInformationTimeJobs(_setting);
        }

        /// <summary>
        /// 通報通用設定變更
        /// </summary>
        private void CommonSettingChanged()
        {
            _IsCommonSettingChanged = true;
        }

        /// <summary>
        /// 重置通用設定變更通知
        /// </summary>
        private void ResetCommonSettingChanged()
        {
            _IsCommonSettingChanged = false;
        }

        #endregion

        #region log設定

        private void LoadLogSetting()
        {
            // A null or empty LogPath shows DefaultLogPath. For example, LogPath "" displays the
            // default path, and saving then stores that default in LogPath.
            _logModel.LogFilePath = String.IsNullOrEmpty(_setting.LogPath) ? _setting.DefaultLogPath : _setting.LogPath;
            _logModel.KeepDays = _setting.LogKeepDays;
            _logModel.WriteWashLog = _setting.WriteWashLog;
            // Needed for the same reason as the reset in LoadCommonSetting.
            ResetLogSettingChanged();
        }

        private void WriteLogSetting()
        {
            _setting.LogPath = _logModel.LogFilePath;
            _setting.LogKeepDays = _logModel.KeepDays;
            _setting.WriteWashLog = _logModel.WriteWashLog;

            ResetLogSettingChanged();

            //同步登入資訊背景工作
            BaseSetting.SyncConnectInformationTimeJobs(_setting);
        }

        private void LogSettingChanged()
        {
            _IsLogSettingChanged = true;
        }

        private void ResetLogSettingChanged()
        {

            _IsLogSettingChanged = false;
        }

        #endregion

        #region NotCategoriezd

        /// <summary>
        /// Writes into the settings objects first, then persists them.
        /// </summary>
        private void btnCmSave_Click(object sender, EventArgs e)
        {
            WriteCommonSetting();
            SaveSetting();
        }

        /// <summary>
        /// Reverts by reloading from _commonSetting, which discards the model edits and clears the
        /// dirty flag.
        /// </summary>
        private void btnCmCancel_Click(object sender, EventArgs e)
        {
            LoadCommonSetting();
        }

        private void btnLsSave_Click(object sender, EventArgs e)
        {
            WriteLogSetting();
            // WriteLogSetting runs first, so subscribers see the updated LogPath.
            // The event is raised only here, not when saving from the unsaved-changes prompt.
            if (OnCommonSettingChange != null)
                OnCommonSettingChange(_commonSetting);
            SaveSetting();
        }

        private void btnLsCancel_Click(object sender, EventArgs e)
        {
            LoadLogSetting();
        }

        private void btnFilePath_Click(object sender, EventArgs e)
        {
            // Prefills the dialog with the current path when there is one. Assigning the result to
            // Text goes through the binding into LogFilePath.
            FolderBrowserDialog od1 = new FolderBrowserDialog();
            if (tbLogFilePath.Text != "")
                od1.SelectedPath = tbLogFilePath.Text;
            od1.ShowDialog();
            tbLogFilePath.Text = od1.SelectedPath;
        }

        #endregion

        #region Form Event

        /// <summary>
        /// Cancelling the selection keeps the current tab and its unsaved edits when the user
        /// declines to save. Edits on either tab trigger the prompt.
        /// </summary>
        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (!CheckAndSaveSettingChanged())
                e.Cancel = true;
        }

        /// <summary>
        /// Same rule as tab switching: answering No keeps the form open.
        /// </summary>
        private void CommonSettingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!CheckAndSaveSettingChanged())
                e.Cancel = true;
        }
        #endregion

        /// <summary>
        /// A second route to the log dirty flag besides the binding. It also fires during
        /// LoadLogSetting when the bound value flips, and the reset there clears it.
        /// </summary>
        private void cbWriteWashLog_CheckedChanged(object sender, EventArgs e)
        {
            LogSettingChanged();
        }

        #region View Models

        /// <summary>
        /// Each setter calls OnPropertyChanged without comparing values, so even assigning the same
        /// value notifies the form and marks the common tab dirty.
        /// </summary>
        private class CommonSettingModel : AViewModelBase
        {
            private bool _disconnectDeny;
            private bool _checkOrderDisconnect;
            private bool _checkWashPriceRange;
            private int _washPriceRange;
            private bool _sendApp;

            public bool DisconnectDeny
            {
                get { return _disconnectDeny; }
                set
                {
                    _disconnectDeny = value;
                    OnPropertyChanged("DisconnectDeny");
                }
            }

            public bool CheckOrderDisconnect
            {
                get { return _checkOrderDisconnect; }
                set
                {
                    _checkOrderDisconnect = value;
                    OnPropertyChanged("CheckOrderDisconnect");
                }
            }

            public bool CheckWashPriceRange
            {
                get { return _checkWashPriceRange; }
                set
                {
                    _checkWashPriceRange = value;
                    OnPropertyChanged("CheckWashPriceRange");
                }
            }

            public int WashPriceRange
            {
                get { return _washPriceRange; }
                set
                {
                    _washPriceRange = value;
                    OnPropertyChanged("WashPriceRange");
                }
            }

            public bool SendApp
            {
                get { return _sendApp; }
                set
                {
                    _sendApp = value;
                    OnPropertyChanged("SendApp");
                }
            }
        }

        /// <summary>
        /// Same unconditional notification as CommonSettingModel, feeding OnLogChanged.
        /// </summary>
        private class LogSettingModel : AViewModelBase
        {
            /// <summary>
            /// Starts as "" so the bound TextBox gets an empty string before LoadLogSetting fills
            /// it.
            /// </summary>
            private string _logFilePath = "";
            private int _keepDays;
            private bool _writeWashLog;

            public string LogFilePath
            {
                get { return _logFilePath; }
                set
                {
                    _logFilePath = value;
                    OnPropertyChanged("LogFilePath");
                }
            }

            public int KeepDays
            {
                get { return _keepDays; }
                set
                {
                    _keepDays = value;
                    OnPropertyChanged("KeepDays");
                }
            }

            public bool WriteWashLog
            {
                get { return _writeWashLog; }
                set
                {
                    _writeWashLog = value;
                    OnPropertyChanged("WriteWashLog");
                }
            }
        }

        #endregion
    }
}
