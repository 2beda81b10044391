/*
 * Shows the current alarm counters and limits per order group and per account in two grids, and
 * edits the notification settings: reject-at count, accumulated alarm count, sound, sound file and
 * app flag. The constructor takes the alarm setting, alarm manager and order group list from the
 * given FutureSetting, binds each grid column to a row property by name, and binds the
 * notification controls to a private view model. On load the grids are refilled from the manager,
 * the setting is copied into the view model, and the form starts read-only. Modify turns on
 * editing; Save copies the view model back and persists it; Cancel reloads. Closing only hides the
 * form, after asking about unsaved changes tracked by _isSettingChanged.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Core.Setting.Alarm;
using Core.Setting;
using Core.Setting.OrderGroupList;
using Core.Setting.Tools;

namespace Core.Setting.Future.Forms
{
    public partial class AlarmSettingForm : Form
    {
        /// <summary>
        /// One dialog is reused for every browse click, so it keeps its state between uses.
        /// </summary>
        OpenFileDialog _fileDialog = new OpenFileDialog();
        /// <summary>
        /// Previews the chosen sound; Play reports failure through its return value and
        /// PlayException.
        /// </summary>
        BackgroundPlayer _testSoundPlayer = new BackgroundPlayer();
        /// <summary>
        /// Holds the bound notification values; its PropertyChanged event is what marks the form as
        /// changed.
        /// </summary>
        AlarmWayViewModel _alarmWayModel = new AlarmWayViewModel();

        FutureSetting _setting;
        AlarmSetting _alarmSetting;
        AlarmManager _alarmManager;
        OrderGroupList.OrderGroupList _orderGroupList;

        /// <summary>
        /// Lists are cleared and refilled in place, so the BindingSources and grids stay attached
        /// to the same instances.
        /// </summary>
        BindingList<OrderAlarmInfo> _orderAlarms = new BindingList<OrderAlarmInfo>();
        BindingList<AccountAlarmInfo> _acctAlarms = new BindingList<AccountAlarmInfo>();
        BindingSource _dgvOrderAlarmSource = new BindingSource();
        BindingSource _dgvAccountAlarmSource = new BindingSource();

        /// <summary>
        /// Set by any view model property change and cleared after a load or a write; grid edits do
        /// not touch it.
        /// </summary>
        private bool _isSettingChanged;

        /// <summary>
        /// The grid and binding setup runs after InitializeComponent because it uses the
        /// designer-created controls.
        /// </summary>
        public AlarmSettingForm(FutureSetting setting)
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

        void InitializeDgvOrderAlarm()
        {
            // With AutoGenerateColumns off, only the designer columns appear. Each
            // DataPropertyName must match an OrderAlarmInfo property name exactly, or that column
            // is left unbound.
            dgvOrderAlarm.AutoGenerateColumns = false;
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

        void InitializeDgvAccountAlarm()
        {
            // Same column layout as the order grid, except the name column binds to Account.
            dgvAccountAlarm.AutoGenerateColumns = false;
            dgvAccountAlarm.DataSource = _dgvAccountAlarmSource;
            _dgvAccountAlarmSource.DataSource = _acctAlarms;
            dgvColumn_aEnabled.DataPropertyName = "Enable";
            dgvColumn_aName.DataPropertyName = "Account";
            dgvColumn_aTimes.DataPropertyName = "OrderCount";
            dgvColumn_aMaxTimes.DataPropertyName = "OrderLimit";
            dgvColumn_aLOT.DataPropertyName = "QtyCount";
            dgvColumn_aMaxLOT.DataPropertyName = "QtyLimit";
            dgvColumn_aRejection.DataPropertyName = "RefuseCount";
            dgvColumn_aMaxRejection.DataPropertyName = "RefuseLimit";
            dgvColumn_aMidnightReset.DataPropertyName = "MidnightClear";
        }

        void InitializeAlarmWay()
        {
            // Subscribed before the bindings are added, so every later load also sets the change
            // flag; LoadSetting clears it afterwards.
            _alarmWayModel.PropertyChanged += OnViewModelPropertyChanged;
            // The numeric and text fields push their value into the model only when the control
            // validates. The checkboxes push on every click.
            edNotifyCountReject.DataBindings.Add("Value", _alarmWayModel, "FuseValue", false, DataSourceUpdateMode.OnValidation);
            edCurNotifyCount.DataBindings.Add("Value", _alarmWayModel, "AlarmCount", false, DataSourceUpdateMode.OnValidation);
            cbNotifySound.DataBindings.Add("Checked", _alarmWayModel, "NoticeVoice", false, DataSourceUpdateMode.OnPropertyChanged);
            edSoundFile.DataBindings.Add("Text", _alarmWayModel, "VoicePath", false, DataSourceUpdateMode.OnValidation);
            cbNotifyAPP.DataBindings.Add("Checked", _alarmWayModel, "SendApp", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        void AlarmSettingForm_Load(object sender, EventArgs e)
        {
            LoadSetting();
            SwitchEditMode(false);
        }

        /// <summary>
        /// 因為 ViewModel Property 無法透過 DataBinding 做事件追蹤, 所以透過這邊 Delegate 來做更新
        /// </summary>
        void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e) { SettingChanged(); }

        /// <summary>
        /// Each assignment raises PropertyChanged and so sets the change flag.
        /// </summary>
        void LoadAlarmWaySetting()
        {
            _alarmWayModel.FuseValue = _alarmSetting.FuseValue;
            _alarmWayModel.AlarmCount = _alarmSetting.AlarmCount;
            _alarmWayModel.NoticeVoice = _alarmSetting.NoticeVoice;
            _alarmWayModel.VoicePath = _alarmSetting.VoicePath;
            _alarmWayModel.SendApp = _alarmSetting.SendApp;
        }

        void WriteAlarmWaySetting()
        {
            _alarmSetting.FuseValue = _alarmWayModel.FuseValue;
            _alarmSetting.AlarmCount = _alarmWayModel.AlarmCount;
            _alarmSetting.NoticeVoice = _alarmWayModel.NoticeVoice;
            _alarmSetting.VoicePath = _alarmWayModel.VoicePath;
            _alarmSetting.SendApp = _alarmWayModel.SendApp;
        }


        /// <summary>
        /// Asks the manager for current alarms for the AccKey of each account in AccList, then
        /// replaces the grid rows with the result.
        /// </summary>
        void LoadAccountAlarmSetting()
        {
            var accounts = _setting.AccList;
            var curAlarms = _alarmManager.GetCurrentAccountAlarm(accounts.Select(a => a.AccKey));
            _acctAlarms.Clear();
            foreach(var alarm in curAlarms)
                _acctAlarms.Add(alarm);
        }

        /// <summary>
        /// The order group keys pick which order alarms the manager returns.
        /// </summary>
        void LoadOrderAlarmSetting()
        {
            var symbolGroups = _orderGroupList.Keys;
            var curAlarms = _alarmManager.GetCurrentOrderAlarm(symbolGroups);
            _orderAlarms.Clear();
            foreach (var alarm in curAlarms)
                _orderAlarms.Add(alarm);
        }

        void LoadSetting()
        {
            LoadOrderAlarmSetting();
            LoadAccountAlarmSetting();
            LoadAlarmWaySetting();

            // Runs last because the loads above have just set the flag.
            ResetSettingChanged();
        }

        /// <summary>
        /// Only the notification settings are copied here; the grid rows are not written by this
        /// method.
        /// </summary>
        void WriteSetting()
        {
            WriteAlarmWaySetting();

            ResetSettingChanged();
        }

        /// <summary>
        /// true shows Save/Cancel, enables the notification group and makes both grids editable;
        /// false restores Modify/Clear-all and read-only grids. The minimize box is hidden while
        /// editing.
        /// </summary>
        void SwitchEditMode(bool enable)
        {
            gbNotify.Enabled = enable;
            lbTips.Visible = enable;
            btnModify.Visible = !enable;
            btnClrAll.Visible = !enable;
            btnSave.Visible = enable;
            btnCancel.Visible = enable;
            MinimizeBox = !enable;
            dgvOrderAlarm.ReadOnly = !enable;
            dgvAccountAlarm.ReadOnly = !enable;
        }

        /// <summary>
        /// Clears every row and puts FuseValue and AlarmCount back to the view model's initial
        /// values, 1 and 0.
        /// </summary>
        void Zeroing()
        {
            foreach (var alarm in _orderAlarms)
                alarm.Clear();

            foreach (var alarm in _acctAlarms)
                alarm.Clear();

            _alarmWayModel.FuseValue = 1;
            _alarmWayModel.AlarmCount = 0;
        }

        void SettingChanged() { _isSettingChanged = true; }
        void ResetSettingChanged() { _isSettingChanged = false; }
        /// <summary>
        /// Returns true when nothing is pending, or when the user answers Yes, which writes and
        /// saves first. Returns false on No, leaving the changes unsaved.
        /// </summary>
        bool CheckAndSaveSettingChanged()
        {
            if (_isSettingChanged)
            {
                if (MessageBox.Show("您有尚未儲存的變更，儲存並繼續？",
                    "資料遺失警告",
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    WriteSetting();
                    SaveSetting();
                    return true;
                }

                return false;
            }

            return true;
        }

        void btnModify_Click(object sender, EventArgs e) { SwitchEditMode(true); }

        /// <summary>
        /// Clear-all is offered in read-only mode, and it saves at once without asking.
        /// </summary>
        void btnClrAll_Click(object sender, EventArgs e)
        {
            //全部歸零後, 直接寫入 
            Zeroing();
            WriteSetting();
            SaveSetting();
        }

        void btnSave_Click(object sender, EventArgs e)
        {
            // The write must come before SaveAlarm so the persisted setting holds the edited
            // values.
            WriteSetting();
            SaveSetting();
            SwitchEditMode(false);
        }

        void SaveSetting() { _setting.SaveAlarm(); }

        void btnCancel_Click(object sender, EventArgs e)
        {
            // Reloading from the setting and manager throws away unsaved view model edits.
            LoadSetting();
            SwitchEditMode(false);
        }

        void btnOpen_Click(object sender, EventArgs e)
        {
            _fileDialog.Title = "請選擇一個聲音檔";
            _fileDialog.Filter = "Wav Files(*.wav)|*.wav|All Files(*.*)|*.*";
            // The dialog opens on the current path. Only an OK result changes VoicePath, and that
            // marks the form as changed.
            _fileDialog.FileName = _alarmWayModel.VoicePath;
            if (_fileDialog.ShowDialog(ParentForm) == DialogResult.OK)
                _alarmWayModel.VoicePath = _fileDialog.FileName;
        }

        /// <summary>
        /// The button's ImageIndex doubles as play state: 0 shows the Play image and starts
        /// playback, 1 shows Stop and stops it.
        /// </summary>
        void btnPlay_Click(object sender, EventArgs e)
        {
            // If the file does not exist, the click does nothing.
            if (!File.Exists(_alarmWayModel.VoicePath))
                return;

            if (btnPlay.ImageIndex == 0)
            {
                btnPlay.ImageIndex = 1;

                if (!_testSoundPlayer.Play(_alarmWayModel.VoicePath))
                {
                    ShowPlayException();
                    return;
                }
            }
            else
            {
                _testSoundPlayer.Stop();
                btnPlay.ImageIndex = 0;
            }
        }

        void AlarmSettingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The form is never closed through this handler. It is hidden only when the check
            // returns true, so answering No leaves it open.
            e.Cancel = true;
            //不關閉表單, 確認變更後改為隱藏
            if (CheckAndSaveSettingChanged())
                //隱藏表單
                this.Visible = false;
        }

        /// <summary>
        /// 顯示播放音效的錯誤
        /// </summary>
        void ShowPlayException()
        {
            // A message appears only when the player has recorded an exception.
            if (_testSoundPlayer.PlayException != null)
                MessageBox.Show(ParentForm, _testSoundPlayer.PlayException.Message, "音效播放失敗",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// 設定呈現的警示方式
        /// </summary>
        class AlarmWayViewModel : AViewModelBase
        {
            /// <summary>
            /// These defaults match what Zeroing restores.
            /// </summary>
            uint _fuseValue = 1; // 警示上限次數（大於等於此數值會視作超過警示上限）
            uint _alarmCount = 0;  // 發生超過警示上限的累計次數
            bool _noticeVoice = false;   // 發出語音
            string _voicePath = "";
            bool _sendApp = false;

            /// <summary>
            /// Every setter raises PropertyChanged, even when the value is unchanged, so any
            /// assignment marks the form as changed.
            /// </summary>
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

            public String VoicePath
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
