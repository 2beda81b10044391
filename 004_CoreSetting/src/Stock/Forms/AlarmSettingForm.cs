/*
 * Shows the current order-group and account alarm counters and limits in two grids and edits how
 * alarms are signalled. The constructor takes the alarm setting, alarm manager and order-group
 * list from the given StockSetting, binds each grid to a BindingList and binds the notification
 * controls to a private view model. Load fills the lists and the view model and leaves the form
 * read-only; Modify switches to edit mode, Save copies the view model into AlarmSetting and
 * persists it, and Cancel reloads. Closing only hides the form, after offering to save changes
 * that are still pending.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;
using Core.Setting.Alarm;
using Core.Setting.OrderGroupList;
using Core.Setting.Tools;
using System.IO;

namespace Core.Setting.Stock.Forms
{
    public partial class AlarmSettingForm : Form
    {
        private StockSetting _setting;
        private AlarmSetting _alarmSetting;
        private AlarmManager _alarmManager;
        private OrderGroupList.OrderGroupList _orderGroupList;
        /// <summary>
        /// Plays the chosen sound for testing. Play reports failure by returning false, and the
        /// error is then read from PlayException.
        /// </summary>
        private BackgroundPlayer _testSoundPlayer = new BackgroundPlayer();
        private OpenFileDialog _fileDialog = new OpenFileDialog();
        private AlarmWayViewModel _alarmWayModel = new AlarmWayViewModel();
        /// <summary>
        /// Set by any view-model property change and cleared after each load or write. Edits made
        /// in the grids do not set it.
        /// </summary>
        private bool _isSettingChanged = false;

        /// <summary>
        /// The grids show these lists through the binding sources. Every load clears and refills
        /// them.
        /// </summary>
        private BindingList<OrderAlarmInfo> _orderAlarms = new BindingList<OrderAlarmInfo>();
        private BindingList<AccountAlarmInfo> _acctAlarms = new BindingList<AccountAlarmInfo>();
        private BindingSource _dgvOrderAlarmSource = new BindingSource();
        private BindingSource _dgvAccountAlarmSource = new BindingSource();

        /// <summary>
        /// The setting objects are taken before InitializeComponent runs. The grid and binding
        /// setup must come after it, because that setup uses the designer-created columns and
        /// controls.
        /// </summary>
        public AlarmSettingForm(StockSetting setting)
        {
            _setting = setting;
            _alarmSetting = _setting.AlarmSetting;
            _alarmManager = _setting.AlarmManager;
            _orderGroupList = _setting.OrderGroupList;

            InitializeComponent();
            InitializeDgvOrderAlarm();
            InitializeDgvAccountAlarm();
            InitializeAlarmWay();
        }

        private void InitializeDgvOrderAlarm()
        {
            // With auto-generation off, only the designer columns appear. Each column's
            // DataPropertyName must match a property name on OrderAlarmInfo.
            dgvOrderAlarm.AutoGenerateColumns = false;
            // The chain is grid, then BindingSource, then BindingList, so Clear and Add on
            // _orderAlarms redraw the grid.
            dgvOrderAlarm.DataSource = _dgvOrderAlarmSource;
            _dgvOrderAlarmSource.DataSource = _orderAlarms;

            dgvColumn_oEnabled.DataPropertyName = "Enable";
            dgvColumn_oName.DataPropertyName = "OrderGroupName";
            dgvColumn_oTimes.DataPropertyName = "OrderCount";
            dgvColumn_oMaxTimes.DataPropertyName = "OrderLimit";
            dgvColumn_oLOT.DataPropertyName = "QtyCount";
            dgvColumn_oMaxLOT.DataPropertyName = "QtyLimit";
            dgvColumn_oRejection.DataPropertyName = "RefuseCount";
            dgvColumn_oMaxRejection.DataPropertyName = "RefuseLimit";
            dgvColumn_oMidnightReset.DataPropertyName = "MidnightClear";
        }

        private void InitializeDgvAccountAlarm()
        {
            dgvAccountAlarm.AutoGenerateColumns = false;
            dgvAccountAlarm.DataSource = _dgvAccountAlarmSource;
            _dgvAccountAlarmSource.DataSource = _acctAlarms;

            dgvColumn_aEnabled.DataPropertyName = "Enable";
            // Here the name column shows the account key rather than an order-group name.
            dgvColumn_aName.DataPropertyName = "Account";
            dgvColumn_aTimes.DataPropertyName = "OrderCount";
            dgvColumn_aMaxTimes.DataPropertyName = "OrderLimit";
            dgvColumn_aLOT.DataPropertyName = "QtyCount";
            dgvColumn_aMaxLOT.DataPropertyName = "QtyLimit";
            dgvColumn_aRejection.DataPropertyName = "RefuseCount";
            dgvColumn_aMaxRejection.DataPropertyName = "RefuseLimit";
            dgvColumn_aMidnightReset.DataPropertyName = "MidnightClear";
        }

        private void InitializeAlarmWay()
        {
            // The handler is attached before the bindings exist. Because of this, assignments made
            // in code, such as those in LoadAlarmWaySetting and Zeroing, also mark the form as
            // changed.
            _alarmWayModel.PropertyChanged += OnViewModelPropertyChanged;

            // The numeric boxes and the path box write to the model only when the control
            // validates, usually on losing focus. The check boxes write on every click.
            edNotifyCountReject.DataBindings.Add("Value", _alarmWayModel, "FuseValue", false, DataSourceUpdateMode.OnValidation);
            edCurNotifyCount.DataBindings.Add("Value", _alarmWayModel, "AlarmCount", false, DataSourceUpdateMode.OnValidation);
            cbNotifySound.DataBindings.Add("Checked", _alarmWayModel, "NoticeVoice", false, DataSourceUpdateMode.OnPropertyChanged);
            edSoundFile.DataBindings.Add("Text", _alarmWayModel, "VoicePath", false, DataSourceUpdateMode.OnValidation);
            cbNotifyAPP.DataBindings.Add("Checked", _alarmWayModel, "SendApp", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        private void AlarmSettingForm_Load(object sender, EventArgs e)
        {
            LoadSetting();
            SwitchEditMode(false);
        }

        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SettingChanged();
        }

        private void LoadAlarmWaySetting()
        {
            _alarmWayModel.FuseValue = _alarmSetting.FuseValue;
            _alarmWayModel.AlarmCount = _alarmSetting.AlarmCount;
            _alarmWayModel.NoticeVoice = _alarmSetting.NoticeVoice;
            _alarmWayModel.VoicePath = _alarmSetting.VoicePath;
            _alarmWayModel.SendApp = _alarmSetting.SendApp;
        }

        private void WriteAlarmWaySetting()
        {
            _alarmSetting.FuseValue = _alarmWayModel.FuseValue;
            _alarmSetting.AlarmCount = _alarmWayModel.AlarmCount;
            _alarmSetting.NoticeVoice = _alarmWayModel.NoticeVoice;
            _alarmSetting.VoicePath = _alarmWayModel.VoicePath;
            _alarmSetting.SendApp = _alarmWayModel.SendApp;
        }

        private void LoadAccountAlarmSetting()
        {
            var allAcct = _setting.AccList;
            // Asks the manager for the current alarm record of each account key in AccList.
            var alarms = _alarmManager.GetCurrentAccountAlarm(allAcct.Select((a) => { return a.AccKey; }));
            _acctAlarms.Clear();
            foreach (var aa in alarms)
                _acctAlarms.Add(aa);
        }

        private void LoadOrderAlarmSetting()
        {
            var allOg = _orderGroupList.Keys;
            // Every order-group key is passed, so each group gets a row from whatever the manager
            // returns for it.
            var alarms = _alarmManager.GetCurrentOrderAlarm(allOg);
            _orderAlarms.Clear();
            foreach (var oa in alarms)
                _orderAlarms.Add(oa);
        }

        private void LoadSetting()
        {
            LoadOrderAlarmSetting();
            LoadAccountAlarmSetting();
            LoadAlarmWaySetting();
            // This must run last. The view-model assignments just before it have already set the
            // changed flag.
            ResetSettingChanged();
        }

        private void WriteSetting()
        {
            // Only the notification values are copied back to AlarmSetting. Grid rows are not
            // copied here.
            WriteAlarmWaySetting();
            ResetSettingChanged();
        }

        /// <summary>
        /// true shows Save and Cancel, enables the notification group and makes both grids
        /// editable. false restores view mode, where only Modify and Clear All are shown.
        /// </summary>
        private void SwitchEditMode(bool enable)
        {
            gbNotify.Enabled = enable;
            lbTips.Visible = enable;
            btnModify.Visible = !enable;
            btnClrAll.Visible = !enable;
            btnSave.Visible = enable;
            btnCancel.Visible = enable;
            this.MinimizeBox = !enable;
            dgvOrderAlarm.ReadOnly = !enable;
            dgvAccountAlarm.ReadOnly = !enable;
        }

        private void Zeroing()
        {
            foreach (var o in _orderAlarms)
                o.Clear();

            foreach (var o in _acctAlarms)
                o.Clear();

            // These match the view model's initial values: FuseValue 1 and AlarmCount 0.
            _alarmWayModel.FuseValue = 1;
            _alarmWayModel.AlarmCount = 0;
        }

        private void SettingChanged()
        {
            _isSettingChanged = true;
        }

        private void ResetSettingChanged()
        {
            _isSettingChanged = false;
        }

        /// <summary>
        /// Returns true when the caller may go on, either because nothing changed or because the
        /// user chose Yes and the data was written and saved. Choosing No returns false without
        /// discarding anything.
        /// </summary>
        private bool CheckAndSaveSettingChanged()
        {
            if (_isSettingChanged)
            { 
                if (MessageBox.Show("您有尚未儲存的變更，儲存並繼續？", "資料遺失警告", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    WriteSetting();
                    SaveSetting();
                    return true;
                }
                else
                    return false;
            }
            else
                return true;
        }

        private void btnModify_Click(object sender, EventArgs e)
        {
            SwitchEditMode(true);
        }

        private void btnClrAll_Click(object sender, EventArgs e)
        {
            // Runs from view mode and saves at once without a confirmation. WriteSetting then
            // clears the flag that Zeroing's assignments set.
            Zeroing();
            WriteSetting();
            SaveSetting();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Values are written to AlarmSetting before SaveAlarm persists them. Edit mode ends
            // only after that.
            WriteSetting();
            SaveSetting();
            SwitchEditMode(false);
        }

        private void SaveSetting()
        {
            _setting.SaveAlarm();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Pending edits are thrown away by reloading everything from AlarmSetting and
            // AlarmManager.
            LoadSetting();
            SwitchEditMode(false);
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            _fileDialog.Title = "請選擇一個聲音檔";
            _fileDialog.Filter = "Wav Files(*.wav)|*.wav|All Files(*.*)|*.*";
            // The dialog opens at the current path. The same dialog instance is reused on every
            // click.
            _fileDialog.FileName = _alarmWayModel.VoicePath;
            if (_fileDialog.ShowDialog(this.ParentForm) == DialogResult.OK)
            {
                _alarmWayModel.VoicePath = _fileDialog.FileName;
            }
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            // If the file is missing, the click does nothing and the button keeps its image.
            if (!File.Exists(_alarmWayModel.VoicePath))
                return;

            // The button's image index also serves as the play/stop state. Index 0 shows Play and
            // index 1 shows Stop, matching the key names in playImages.
            if (btnPlay.ImageIndex == 0) // Play
            {
                btnPlay.ImageIndex = 1;
                if (!_testSoundPlayer.Play(_alarmWayModel.VoicePath))
                    ShowPlayException();
            }
            else // Stop
            {
                _testSoundPlayer.Stop();
                btnPlay.ImageIndex = 0;
            }
        }

        private void AlarmSettingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is always cancelled so the same instance can be shown again. The form is
            // hidden only when CheckAndSaveSettingChanged allows it; after a No it stays open.
            e.Cancel = true;
            if (CheckAndSaveSettingChanged())
                this.Visible = false;
        }

        private void ShowPlayException()
        {
            // Nothing is shown when the player recorded no exception.
            if (_testSoundPlayer.PlayException != null)
                MessageBox.Show(this.ParentForm, _testSoundPlayer.PlayException.Message, "音效播放失敗", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Each setter raises PropertyChanged even when the new value equals the old one. So any
        /// assignment, including a reload, marks the form as changed.
        /// </summary>
        private class AlarmWayViewModel : AViewModelBase
        {
            private uint _alarmCount = 0;
            /// <summary>
            /// Starts at 1, the same value Zeroing restores.
            /// </summary>
            private uint _fuseValue = 1;
            private bool _noticeVoice = false;
            private string _voicePath = "";
            private bool _sendApp = false;

            public uint AlarmCount
            {
                get { return _alarmCount; }
                set
                {
                    _alarmCount = value;
                    OnPropertyChanged("AlarmCount");
                }
            }

            public uint FuseValue
            {
                get { return _fuseValue; }
                set
                {
                    _fuseValue = value;
                    OnPropertyChanged("FuseValue");
                }
            }

            public bool NoticeVoice
            {
                get { return _noticeVoice; }
                set
                {
                    _noticeVoice = value;
                    OnPropertyChanged("NoticeVoice");
                }
            }

            public string VoicePath
            {
                get { return _voicePath; }
                set
                {
                    _voicePath = value;
                    OnPropertyChanged("VoicePath");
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
    }
}
