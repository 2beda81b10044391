/*
 * Edits futures settings on two tabs, one for general options and one for log options, through two
 * bindable view models whose PropertyChanged events set per-page dirty flags that enable each
 * page's save and revert buttons. On load, the settings object reloads its log and app-send data,
 * then its values are copied into the models. Saving copies them back, resyncs timed jobs and
 * writes to the registry. Switching tabs or closing asks to save when either page is dirty, and
 * cancels the action if the user declines.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Core.Setting.Future.Forms
{
    public partial class CommonSettingForm : Form
    {
        /// <summary>
        /// Settings object passed to the constructor. Log values live directly on it, while general
        /// values live on its Common part, which the next field caches.
        /// </summary>
        private FutureSetting _setting;
        private CommonSetting _commonSetting;
        /// <summary>
        /// Raised only from the log page's save button.
        /// </summary>
        public delegate void SettingChange(CommonSetting setting);
        public event SettingChange OnCommonSettingChange;

        /// <summary>
        /// Backing flags; set them only through the properties below so the buttons stay in step.
        /// </summary>
        private bool _isCommonSettingChanged;
        private bool _isLogSettingChanged;

        /// <summary>
        /// The setter keeps this page's save and revert buttons enabled exactly while the page has
        /// unsaved edits.
        /// </summary>
        private bool _IsCommonSettingChanged
        {
            get
            {
                return _isCommonSettingChanged;
            }
            set
            {
                _isCommonSettingChanged = value;
                btnCmSave.Enabled = value;
                btnCmCancel.Enabled = value;
            }
        }

        private bool _IsLogSettingChanged
        {
            get
            {
                return _isLogSettingChanged;
            }
            set
            {
                _isLogSettingChanged = value;
                btnLsSave.Enabled = value;
                btnLsCancel.Enabled = value;
            }
        }

        /// <summary>
        /// 一般設定屬性專用
        /// </summary>
        private class CommonSettingModel : AViewModelBase
        {
            /// <summary>
            /// Every setter below raises PropertyChanged even when the value is unchanged, so
            /// loading values into the model marks the page dirty until the load clears the flag.
            /// </summary>
            private bool _disconnectDeny;
            private bool _checkOrderDisconnect;
            private bool _checkWashPriceRange;
            /// <summary>
            /// Bound to a NumericUpDown whose designer leaves the default 0 to 100 limits, so the
            /// percent range edited here stays in that span.
            /// </summary>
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
        /// 記錄設定屬性專用
        /// </summary>
        private class LogSettingModel : AViewModelBase
        {
            /// <summary>
            /// Bound to udKeepDay, which the designer starts at 7 and leaves at the default 0 to
            /// 100 limits.
            /// </summary>
            private int _keepDays;
            private string _logFilePath = "";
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
        #region === 屬性設定與設定儲存 ===
        /// <summary>
        /// Placeholder instances. The binding methods replace them, so the handlers and bindings
        /// refer to the instances created there.
        /// </summary>
        private CommonSettingModel _commonModel = new CommonSettingModel();
        private LogSettingModel _logModel = new LogSettingModel();
        #endregion
        public CommonSettingForm(FutureSetting setting)
        {
            _setting = setting;
            _commonSetting = _setting.Common;
            // Controls must exist before the binding methods attach to them. Each binding method
            // adds bindings to fixed control properties, so it can run only once per form; a
            // second call would bind the same property twice, which DataBindings rejects.
            InitializeComponent();
            BindingCommonModel();
            BindingLogModel();
        }

        private void BindingCommonModel()
        {
            if (_commonModel != null)
            {
                _commonModel.PropertyChanged -= OnCommonChanged;
            }
            _commonModel = new CommonSettingModel();
            _commonModel.PropertyChanged += OnCommonChanged;
            // OnPropertyChanged update mode pushes each checkbox toggle into the model at once,
            // which raises PropertyChanged and marks the page dirty.
            cbDisconnectDeny.DataBindings.Add("Checked", _commonModel, "DisconnectDeny", false, DataSourceUpdateMode.OnPropertyChanged);
            cbChkOrderBfDisconn.DataBindings.Add("Checked", _commonModel, "CheckOrderDisconnect", false, DataSourceUpdateMode.OnPropertyChanged);
            cbIsCheckWashPriceRange.DataBindings.Add("Checked", _commonModel, "CheckWashPriceRange", false, DataSourceUpdateMode.OnPropertyChanged);
            udWashPriceRange.DataBindings.Add("Value", _commonModel, "WashPriceRange", false, DataSourceUpdateMode.OnPropertyChanged);
            cbSendApp.DataBindings.Add("Checked", _commonModel, "SendApp", false, DataSourceUpdateMode.OnPropertyChanged);
            udWashPriceRange.KeyDown += OnWashPriceKeyDown;
        }

        private void OnWashPriceKeyDown(object sender, KeyEventArgs e)
        {
            // Commits the control's current Value to the model on each key press, so typed numbers
            // reach the model and enable the buttons without waiting for focus to leave. The key
            // being pressed is not yet applied when KeyDown fires.
            udWashPriceRange.DataBindings["Value"].WriteValue();
        }

        private void BindingLogModel()
        {
            if (_logModel != null)
            {
                _logModel.PropertyChanged -= OnLogChanged;
            }
            _logModel = new LogSettingModel();
            _logModel.PropertyChanged += OnLogChanged;
            tbLogFilePath.DataBindings.Add("Text", _logModel, "LogFilePath", false, DataSourceUpdateMode.OnPropertyChanged);
            cbWriteWashLog.DataBindings.Add("Checked", _logModel, "WriteWashLog", false, DataSourceUpdateMode.OnPropertyChanged);
            udKeepDay.DataBindings.Add("Value", _logModel, "KeepDays", false, DataSourceUpdateMode.OnPropertyChanged);
            udKeepDay.KeyDown += OnNumberUpdownKeyDown;
        }

        private void OnNumberUpdownKeyDown(object sender, KeyEventArgs e)
        {
            // Same commit as for the price range, applied to the keep-days box.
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

        #region === 事件 ===
        private void CommonSettingForm_Load(object sender, EventArgs e)
        {
            // Log and app-send data are reloaded first so the models receive current values rather
            // than stale ones.
            _setting.LoadLogInformation();
            _setting.LoadAppSend();
            LoadCommonSetting();
            LoadLogSetting();
        }
        #endregion
        #region === 私有方法 ===
        private bool CheckAndSaveSettingChanged()
        {
            // Nothing is unsaved, so the caller may proceed without a prompt.
            if (!_IsCommonSettingChanged && !_IsLogSettingChanged)
                return true;
            // Yes writes only the dirty pages, then saves once. No returns false, and the caller
            // cancels the tab switch or close; there is no discard-and-continue choice. Example:
            // if both pages are dirty and the user picks Yes, both pages are written, the registry
            // is saved once, and the method returns true.
            if (MessageBox.Show("您有尚未儲存的變更，儲存並繼續？", "資料遺失警告", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if (_IsCommonSettingChanged)
                {
                    WriteCommonSetting();
                }
                if (_IsLogSettingChanged)
                {
                    WriteLogSetting();
                }
                SaveSetting();
                return true;
            }
            else
            {
                return false;
            }
        }

        private void SaveSetting()
        {
            _setting.SaveRegistry();
        }

        private void LoadCommonSetting()
        {
            _commonModel.DisconnectDeny = _commonSetting.DisconnectDeny;
            _commonModel.CheckOrderDisconnect = _commonSetting.CheckOrderDisconnect;
            _commonModel.CheckWashPriceRange = _commonSetting.CheckWashPriceRange;
            _commonModel.WashPriceRange = _commonSetting.WashPriceRange;
            // SendApp is read from the app settings, not from the common settings, although
            // WriteCommonSetting stores it in both.
            _commonModel.SendApp = _setting.AppSetting.AppSend;
            // Clears the dirty flag that the assignments above just set through PropertyChanged,
            // so this call must stay last.
            ResetCommonSettingChanged();
        }

        private void WriteCommonSetting()
        {
            _commonSetting.DisconnectDeny = _commonModel.DisconnectDeny;
            _commonSetting.CheckOrderDisconnect = _commonModel.CheckOrderDisconnect;
            _commonSetting.CheckWashPriceRange = _commonModel.CheckWashPriceRange;
            _commonSetting.WashPriceRange = _commonModel.WashPriceRange;
            _commonSetting.SendApp = _commonModel.SendApp;
            _setting.AppSetting.AppSend = _commonModel.SendApp;
            ResetCommonSettingChanged();
            // The resync runs after the values are written so the jobs see the new settings.
            // Writing to the registry is left to the caller.
            BaseSetting.SyncConnectInformationTimeJobs(_setting);
        }

        private void CommonSettingChanged()
        {
            _IsCommonSettingChanged = true;
        }

        private void ResetCommonSettingChanged()
        {
            _IsCommonSettingChanged = false;
        }
        private void LoadLogSetting()
        {
            // A null or empty stored path shows the default path instead; saving without editing
            // then stores that default as LogPath.
            _logModel.LogFilePath = string.IsNullOrEmpty(_setting.LogPath) ? _setting.DefaultLogPath : _setting.LogPath;
            _logModel.KeepDays = _setting.LogKeepDays;
            _logModel.WriteWashLog = _setting.WriteWashLog;
            ResetLogSettingChanged();
        }

        private void WriteLogSetting()
        {
            _setting.LogPath = _logModel.LogFilePath;
            _setting.LogKeepDays = _logModel.KeepDays;
            _setting.WriteWashLog = _logModel.WriteWashLog;
            // Same order as WriteCommonSetting: write the values, clear the flag, then resync.
            // Persisting is left to SaveSetting.
            ResetLogSettingChanged();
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

        #region === 一般參數設定相關事件 ===
        private void btnCmSave_Click(object sender, EventArgs e)
        {
            WriteCommonSetting();
            SaveSetting();
        }

        private void btnCmCancel_Click(object sender, EventArgs e)
        {
            // Reverting reloads the models from the in-memory settings object, which also clears
            // the dirty flag.
            LoadCommonSetting();
        }
        #endregion

        #region === Log参数设定相关事件 ===
        private void btnLsSave_Click(object sender, EventArgs e)
        {
            WriteLogSetting();
            // Raised after the write and before the registry save, so subscribers see the updated
            // LogPath.
            OnCommonSettingChange?.Invoke(_commonSetting);
            SaveSetting();
        }

        private void btnLsCancel_Click(object sender, EventArgs e)
        {
            LoadLogSetting();
        }
        private void btnFilePath_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbDialog = new FolderBrowserDialog();
            // Starts the folder dialog at the typed path when there is one.
            if (tbLogFilePath.Text != "")
            {
                fbDialog.SelectedPath = tbLogFilePath.Text;
            }
            fbDialog.ShowDialog();
            // The result is written even when the dialog is cancelled; the selected path then
            // still holds the preset text, so the box keeps its value. Assigning Text also feeds
            // the binding, which marks the log page dirty when the path differs.
            tbLogFilePath.Text = fbDialog.SelectedPath;
        }
        #endregion
        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Runs before the new tab is shown, so unsaved edits on either page are settled first.
            if (!CheckAndSaveSettingChanged())
            {
                e.Cancel = true;
            }
        }

        private void CommonSettingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Declining the save prompt keeps the form open.
            if (!CheckAndSaveSettingChanged())
            {
                e.Cancel = true;
            }
        }

        private void cbWriteWashLog_Click(object sender, EventArgs e)
        {
            // Also marks the log page dirty on a click, alongside the binding's own update.
            LogSettingChanged();
        }
        
    }
}
