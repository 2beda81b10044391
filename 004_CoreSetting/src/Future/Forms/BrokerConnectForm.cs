/*
 * Lets the user edit the futures broker connection list and the reconnect and order-clearing
 * options, working on view-model copies until they are saved. Construction indexes the broker
 * types by name, builds the controls and binds the grid and the reconnect controls to view models.
 * LoadSetting copies the setting into those view models and WriteSetting copies them back.
 * SaveSetting then persists the setting and syncs its time jobs. Any list or property change
 * raises one dirty flag that enables Save and Undo and makes closing ask whether to save first.
 */
using Core.BaseBroker;
using Core.BaseBroker.Attributes;
using Core.Setting.BrokerConnect;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WinFormExtLib;

namespace Core.Setting.Future.Forms
{
    public partial class BrokerConnectForm : Form
    {
        /// <summary>
        /// Shared futures setting: it is both the source for LoadSetting and the target for
        /// WriteSetting and SaveSetting.
        /// </summary>
        private FutureSetting _setting;

        /// <summary>
        /// Taken from the setting in the constructor; WriteSetting clears and refills it from the
        /// grid rows.
        /// </summary>
        private BrokerConnectInformationList _connInfoList;

        private bool _isSettingChanged;

        /// <summary>
        /// Setter keeps Save and Undo enabled exactly while there are unsaved changes, so the flag
        /// must only be changed through this property.
        /// </summary>
        private bool _IsSettingChanged
        {
            get { return _isSettingChanged; }
            set
            {
                _isSettingChanged = value;
                this.btnSave.Enabled = value;
                this.btnCancel.Enabled = value;
            }
        }

        /// <summary>
        /// Bound to the reconnect and clear-order controls in InitializeForm; its PropertyChanged
        /// marks the form dirty from the constructor on.
        /// </summary>
        private ReconnectionViewModel _reconnectModel = new ReconnectionViewModel();

        /// <summary>
        /// One view model per grid row, reached by the grid through _dgvConnectsSource.
        /// </summary>
        private BindingList<BrokerConnectViewModel> _brokerConnectViewModels = new BindingList<BrokerConnectViewModel>();

        /// <summary>
        /// Broker display name to type info, filled from the constructor's array; used for the
        /// selection menu and for name/class lookups.
        /// </summary>
        private Dictionary<string, BrokerTypeInfo> _brokerList = new Dictionary<string, BrokerTypeInfo>();

        private BindingSource _dgvConnectsSource = new BindingSource();

        /// <summary>
        /// Reused popup for broker selection; ShowBrokerSelectMenu clears and rebuilds its items on
        /// every open.
        /// </summary>
        private ContextMenuStrip _cellMenu = new ContextMenuStrip();

        /// <summary>
        /// The broker list must be built before the controls, and InitializeComponent must run
        /// before InitializeForm touches the grid columns. Duplicate names in brokerInfos make
        /// Dictionary.Add throw here.
        /// </summary>
        public BrokerConnectForm(FutureSetting setting, BrokerTypeInfo[] brokerInfos)
        {
            _reconnectModel.PropertyChanged += OnViewModelChanged;
            _setting = setting;
            _connInfoList = _setting.BrokerConnectInformations;
            InitializeBrokerNameList(brokerInfos);
            InitializeComponent();
            InitializeForm();
        }

        private void InitializeForm()
        {
            // Only the Profession kind may edit connections. Other kinds get a read-only grid without
            // add or delete.
            if (_setting.MultiChartsKind != MCKind.Profession)
            {
                dgvConnections.ReadOnly = true;
                dgvConnections.AllowUserToAddRows = false;
                dgvConnections.AllowUserToDeleteRows = false;
                dgvColumn_Enabled.ReadOnly = true;
                dgvColumn_UserID.ReadOnly = true;
                dgvColumn_Password.ReadOnly = true;
                dgvColumn_HostParam.ReadOnly = true;
                dgvColumn_SelBroker.ReadOnly = true;
            }

            // Columns come from the designer and are matched to view-model properties by the
            // DataPropertyName values below.
            dgvConnections.AutoGenerateColumns = false;
            dgvConnections.CurrentCellDirtyStateChanged += DataGridView_CurrentCellDirtyStateChanged;
            dgvConnections.DataSource = _dgvConnectsSource;

            _dgvConnectsSource.DataSource = _brokerConnectViewModels;
            _dgvConnectsSource.AddingNew += OnDgvConnectsSourceAddingNew;
            _dgvConnectsSource.ListChanged += OnDgvConnectsSourceListChanged;

            dgvColumn_Enabled.DataPropertyName = "IsEnable";
            dgvColumn_SelBroker.DataPropertyName = "BrokerName";
            dgvColumn_UserID.DataPropertyName = "Account";
            dgvColumn_Password.DataPropertyName = "Password";
            dgvColumn_HostParam.DataPropertyName = "Host";
            dgvColumn_OtherParam.DataPropertyName = "Other";
            dgvColumn_OtherParam2.DataPropertyName = "Other2";
            dgvColumn_TimeJob.DataPropertyName = "TimeJobs";

            // OnPropertyChanged pushes each click or spin to the model at once. The clear time
            // text uses OnValidation instead, so partial input is only parsed when the box
            // validates.
            cbReconn.DataBindings.Add("Checked", _reconnectModel, "Enable", false, DataSourceUpdateMode.OnPropertyChanged);
            edReconnInterval.DataBindings.Add("Value", _reconnectModel, "WaitSeconds", false, DataSourceUpdateMode.OnPropertyChanged);
            cbClearOrder.DataBindings.Add("Checked", _reconnectModel, "ClearOrder", false, DataSourceUpdateMode.OnPropertyChanged);
            tbClearTime.DataBindings.Add("Text", _reconnectModel, "TimeToClearOrder", false, DataSourceUpdateMode.OnValidation);
        }

        /// <summary>
        /// Every add, remove or reset marks the form dirty, including the clears and adds done by
        /// LoadSetting, which is why LoadSetting resets the flag at its end.
        /// </summary>
        private void OnDgvConnectsSourceListChanged(object sender, ListChangedEventArgs e)
        {
            SettingChanged();
        }

        /// <summary>
        /// Supplies the item for the grid's new row, with change tracking already attached, and
        /// counts the new row as a change.
        /// </summary>
        private void OnDgvConnectsSourceAddingNew(object sender, AddingNewEventArgs e)
        {
            e.NewObject = CreateBrokerConnectViewModel();
            SettingChanged();
        }

        /// <summary>
        /// A checkbox edit stays pending until the cell is left. Committing right away pushes
        /// IsEnable into the row's view model as soon as the box is clicked, while other columns
        /// commit normally.
        /// </summary>
        private void DataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            DataGridViewCell cell = dgvConnections.CurrentCell;

            if (dgvConnections.IsCurrentCellDirty &&
                cell?.ColumnIndex == dgvColumn_Enabled.Index)
            {
                dgvConnections.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Keys are the broker info names; two infos with the same name make Add throw.
        /// </summary>
        private void InitializeBrokerNameList(BrokerTypeInfo[] brokerInfos)
        {
            _brokerList.Clear();

            foreach (BrokerTypeInfo info in brokerInfos)
            {
                _brokerList.Add(info.Name, info);
            }
        }

        /// <summary>
        /// Rebuilds all view models from the setting and discards unsaved edits. Old rows are
        /// unhooked first so stale models cannot mark the form dirty.
        /// </summary>
        private void LoadSetting()
        {
            if (_brokerConnectViewModels.Count > 0)
            {
                foreach (var vm in _brokerConnectViewModels)
                {
                    vm.PropertyChanged -= OnViewModelChanged;
                }

                _brokerConnectViewModels.Clear();
            }

            // The grid is unbound while the list is refilled and bound again after: Mono's grid
            // fails on rows added under its new row, and maps columns only when it is bound.
            dgvConnections.DataSource = null;
            foreach (var connInfo in _connInfoList)
            {
                var vm = CreateBrokerConnectViewModel(connInfo);
                _brokerConnectViewModels.Add(vm);
            }
            dgvConnections.DataSource = _dgvConnectsSource;

            // Lowering Minimum lets the binding push any stored WaitSeconds (the model allows 5)
            // without the control rejecting it. Raising it back to 10 afterwards moves a lower
            // control value up to 10.
            edReconnInterval.Minimum = 0;
            _reconnectModel.Enable = _setting.ReconnectEnable;
            _reconnectModel.WaitSeconds = _setting.ReconnectWaitSeconds;
            _reconnectModel.ClearOrder = _setting.EnableClearOrder;
            _reconnectModel.TimeToClearOrder = _setting.TimeToClearOrder;
            edReconnInterval.Minimum = 10;
            // Runs last because every assignment above raises PropertyChanged and sets the dirty
            // flag.
            ResetSettingChanged();
        }

        private void WriteSetting()
        {
            // The setting's list is emptied and refilled, so rows removed from the grid disappear
            // from it. Nothing is persisted until SaveSetting.
            _connInfoList.Clear();

            foreach (var vm in _brokerConnectViewModels)
            {
                // Rows with a null, empty or whitespace-only broker name are dropped. This also
                // keeps the ContainsKey lookup in CreateBrokerConnectInformation from getting a
                // null key.
                if (string.IsNullOrEmpty(vm.BrokerName?.Trim())) { continue; }

                BrokerConnectInformation connInfo = CreateBrokerConnectInformation(vm);
                _connInfoList.Add(connInfo);
            }

            _setting.ReconnectEnable = _reconnectModel.Enable;
            _setting.ReconnectWaitSeconds = _reconnectModel.WaitSeconds;
            _setting.EnableClearOrder = _reconnectModel.ClearOrder;
            _setting.TimeToClearOrder = _reconnectModel.TimeToClearOrder;
            ResetSettingChanged();
        }

        private void SettingChanged() { _IsSettingChanged = true; }

        private void ResetSettingChanged() { _IsSettingChanged = false; }

        /// <summary>
        /// With no argument it yields an empty row for the grid's new row. The returned model is
        /// always hooked to OnViewModelChanged, so callers must unhook it before discarding it.
        /// </summary>
        private BrokerConnectViewModel CreateBrokerConnectViewModel(BrokerConnectInformation setting = null)
        {
            BrokerConnectViewModel vm = new BrokerConnectViewModel();

            if (setting != null)
            {
                vm.IsEnable = setting.Enable;
                vm.BrokerClassName = setting.Broker;
                // If some listed broker's info name equals the stored class name, the display name
                // becomes that entry's key; otherwise the stored display name is kept.
                vm.BrokerName = _brokerList.Any(x => x.Value.Name == setting.Broker) 
                    ? (from o in _brokerList where o.Value.Name == setting.Broker select o).First().Key 
                    : setting.BrokerName;
                vm.Account = setting.ID;
                vm.Password = setting.Password;
                vm.Host = setting.Host;
                vm.Other = setting.Param1;
                vm.Other2 = setting.Param2;
                // The time jobs are held as text in the grid and parsed back by
                // BrokerConnectTimeJobs when written.
                vm.TimeJobs = setting.TimeJobs.ToString();
            }

            vm.PropertyChanged += OnViewModelChanged;

            return vm;
        }

        /// <summary>
        /// Reverse of CreateBrokerConnectViewModel. A broker still in the list gets its current
        /// type name as the class; an unknown one keeps the class name loaded earlier. BrokerName
        /// must not be null.
        /// </summary>
        private BrokerConnectInformation CreateBrokerConnectInformation(BrokerConnectViewModel model)
        {
            return new BrokerConnectInformation
            {
                Enable = model.IsEnable,
                BrokerName = model.BrokerName,
                Broker = _brokerList.ContainsKey(model.BrokerName)
                            ? _brokerList[model.BrokerName].Type.Name
                            : model.BrokerClassName,
                ID = model.Account,
                Password = model.Password,
                Host = model.Host,
                Param1 = model.Other,
                Param2 = model.Other2,
                TimeJobs = new BrokerConnectTimeJobs(model.TimeJobs)
            };
        }

        private void OnViewModelChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SettingChanged();
        }

        /// <summary>
        /// Persists the setting first, then lets BaseSetting sync the connection time jobs from the
        /// saved setting.
        /// </summary>
        private void SaveSetting()
        {
            _setting.SaveRegistry();
            BaseSetting.SyncConnectInformationTimeJobs(_setting);
        }

        /// <summary>
        /// Returns true when closing may go on: nothing changed, or the user chose Yes and the
        /// edits were written and saved. Choosing No returns false, and the caller cancels the
        /// close.
        /// </summary>
        private bool CheckAndSaveSettingChanged()
        {
            if (!_IsSettingChanged)
            {
                return true;
            }

            if (MessageBox.Show("您有尚未儲存的變更，儲存並繼續？", "資料遺失警告",
                MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                WriteSetting();
                SaveSetting();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Rows without a broker name are ignored. Otherwise a tester window opens without blocking
        /// for the row's current, unsaved values.
        /// </summary>
        private void TestBrokerConnection(int rowIdx)
        {
            BrokerConnectViewModel vm = dgvConnections.Rows[rowIdx].DataBoundItem as BrokerConnectViewModel;

            if (string.IsNullOrEmpty(vm?.BrokerName)) { return; }

            var connInfo = CreateBrokerConnectInformation(vm);
            var tester = new BrokerConnectTester(connInfo);

            // Accounts the tester reports are merged into the setting's list without duplicates by
            // Contains, and the list is saved at once, apart from the Save button.
            tester.OnAcctListBack += delegate (AccRec[] accs)
            {
                foreach (var acc in accs)
                {
                    if (!_setting.AccList.Contains(acc))
                    {
                        _setting.AccList.Add(acc);
                    }
                }

                _setting.SaveAccList();
            };

            tester.Show();
        }

        /// <summary>
        /// Nothing opens when no broker types are known. The current broker is shown checked.
        /// </summary>
        private void ShowBrokerSelectMenu(DataGridView parent, int columnIdx, int rowIdx)
        {
            DataGridViewCell cell = parent[columnIdx, rowIdx];
            if (_brokerList.Count > 0)
            {
                _cellMenu.Items.Clear();

                foreach (KeyValuePair<string, BrokerTypeInfo> item in _brokerList)
                {
                    var brokerInfo = item.Value;
                    ToolStripMenuItem brokerMenu = new ToolStripMenuItem(item.Key);

                    if (item.Key.Equals(cell.Value))
                    {
                        brokerMenu.Checked = true;
                    }

                    // A broker with preset parameters gets one submenu item per preset that fills
                    // host and both params. A broker without presets is picked directly and clears
                    // those three cells.
                    if (brokerInfo.Params.Length > 0)
                    {
                        foreach (BrokerParam param in brokerInfo.Params)
                        {
                            ToolStripMenuItem itemMenu = new ToolStripMenuItem(param.ToString());

                            itemMenu.Click += delegate (object s, EventArgs ex)
                            {
                                DataGridViewRow row = cell.OwningRow;

                                SetConnectParamToDataGridViewRow(row, item.Key, param.Domain, param.Param1, param.Param2, true);
                            };

                            brokerMenu.DropDownItems.Add(itemMenu);
                        }
                    }
                    else
                    {
                        brokerMenu.Click += delegate (object s, EventArgs ex)
                        {
                            DataGridViewRow row = cell.OwningRow;

                            SetConnectParamToDataGridViewRow(row, item.Key, "", "", "");
                        };
                    }

                    _cellMenu.Items.Add(brokerMenu);
                }

                Point point = GetMenuOpenLocation(parent, columnIdx, rowIdx);

                _cellMenu.Show(point);
            }
        }

        /// <summary>
        /// Writing bound cell values passes them to the row's view model, which marks the form
        /// dirty. The canEdit argument is written as-is into ReadOnly of the three parameter cells:
        /// true from a preset, false otherwise.
        /// </summary>
        private void SetConnectParamToDataGridViewRow(DataGridViewRow row, string broker, string domain, string param1, string param2, bool canEdit = false)
        {
            row.Cells[dgvColumn_SelBroker.Index].Value = broker;
            row.Cells[dgvColumn_HostParam.Index].Value = domain;
            row.Cells[dgvColumn_OtherParam.Index].Value = param1;
            row.Cells[dgvColumn_OtherParam2.Index].Value = param2;
            row.Cells[dgvColumn_HostParam.Index].ReadOnly = canEdit;
            row.Cells[dgvColumn_OtherParam.Index].ReadOnly = canEdit;
            row.Cells[dgvColumn_OtherParam2.Index].ReadOnly = canEdit;

            DataGridView parent = row.DataGridView;

            // Setting the current cell dirty and then clean raises CurrentCellDirtyStateChanged
            // twice. The handler above commits only when the current cell is in the enable column.
            parent.NotifyCurrentCellDirty(true);
            parent.NotifyCurrentCellDirty(false);
        }

        /// <summary>
        /// Returns the cell's bottom-left corner in screen coordinates so the menu drops just under
        /// the cell. For example, a cell at X 120 with Bottom 48 opens at the screen point of grid
        /// point (120, 48).
        /// </summary>
        private Point GetMenuOpenLocation(DataGridView parent, int columnIdx, int rowIdx)
        {
            Rectangle rect = parent.GetCellDisplayRectangle(columnIdx, rowIdx, false);

            return parent.PointToScreen(new Point(rect.X, rect.Bottom));
        }

        private void dgvConnections_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView parent = sender as DataGridView;

            // Negative row indexes are header clicks.
            if (parent == null || e.RowIndex < 0) { return; }

            #region 取多廣選單狀態
            if (e.ColumnIndex == dgvColumn_Enabled.Index && _setting.MultiChartsKind == MCKind.Profession)
            {
                // EditedFormattedValue holds the state after this click. Only ticking a box starts
                // a connection test; unticking does nothing.
                bool? isEnable = dgvConnections[e.ColumnIndex, e.RowIndex].EditedFormattedValue as bool?;

                if (isEnable == true)
                {
                    TestBrokerConnection(e.RowIndex);
                }
            }
            #endregion

            #region 更新帳號
            else if (e.ColumnIndex == dgvColumn_ReloadAccount.Index &&
              !dgvConnections.Rows[e.RowIndex].IsNewRow)
            {
                TestBrokerConnection(e.RowIndex);
            }
            #endregion

            #region 持續連線狀態的定時作業
            else if (e.ColumnIndex == dgvColumn_TimeJob.Index && !dgvConnections.Rows[e.RowIndex].IsNewRow)
            {
                DataGridViewCell cell = dgvConnections[e.ColumnIndex, e.RowIndex];

                // Opens modally with the cell's current text. Only OK writes the new jobs back,
                // and that goes through the binding into the view model.
                BrokerConnectTimeJobFrom f = new BrokerConnectTimeJobFrom(cell.EditedFormattedValue as string);

                f.OnOK += delegate (BrokerConnectTimeJobs tjs) { cell.Value = tjs.ToString(); };

                f.ShowDialog();
            }
            #endregion

            #region 券商選單
            else if (e.ColumnIndex == dgvColumn_SelBroker.Index && _setting.MultiChartsKind == MCKind.Profession)
            {
                ShowBrokerSelectMenu(parent, e.ColumnIndex, e.RowIndex);
            }
            #endregion
        }

        /// <summary>
        /// The grid reuses one TextBox for every text column, so the password mask must be switched
        /// on or off each time an editor appears.
        /// </summary>
        private void dgvConnections_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            TextBox et = e.Control as TextBox;

            if (et != null)
            {
                et.UseSystemPasswordChar = dgvConnections.CurrentCell.ColumnIndex == dgvColumn_Password.Index;
            }
        }

        private void dgvConnections_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0) { return; }

            if (e.ColumnIndex == dgvColumn_Password.Index)
            {
                // The real text is never drawn. Everything but the text is painted normally, then
                // one dot per character is drawn, so "abc" shows as three dots. Empty passwords
                // keep the default painting.
                string s = e.FormattedValue.ToString();

                if (!string.IsNullOrEmpty(s))
                {
                    e.Handled = true;
                    e.Paint(e.ClipBounds,
                          e.PaintParts & ~DataGridViewPaintParts.ContentForeground);

                    StringFormat sf = StringFormat.GenericDefault;
                    sf.LineAlignment = StringAlignment.Center;
                    sf.FormatFlags |= StringFormatFlags.NoWrap;
                    bool isSelected = (e.State & DataGridViewElementStates.Selected)
                                    == DataGridViewElementStates.Selected;
                    // White on selected rows and black otherwise, to stay readable on the
                    // selection highlight.
                    e.Graphics.DrawString(new string('●', s.Length), e.CellStyle.Font,
                              isSelected ? Brushes.White : Brushes.Black,
                              e.CellBounds, sf);
                }
            }
        }

        #region Events
        private void BrokerConnectForm_Load(object sender, EventArgs e)
        {
            LoadSetting();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            WriteSetting();
            SaveSetting();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            LoadSetting();
        }
        #endregion

        /// <summary>
        /// Lets other code refresh the form from the setting; like Undo, it drops unsaved edits and
        /// clears the dirty flag.
        /// </summary>
        internal void Reload()
        {
            LoadSetting();
        }

        /// <summary>
        /// Row model for the grid. Every setter raises PropertyChanged even when the value is
        /// unchanged, so any assignment marks the form dirty. Fields start as empty strings, not
        /// null.
        /// </summary>
        private class BrokerConnectViewModel : AViewModelBase
        {
            private string _brokerName = "";
            private string _brokerClassName = "";
            private string _account = "";
            private string _password = "";
            private string _host = "";
            private string _other = "";
            private string _other2 = "";
            private string _timeJobs = "";

            private bool _isEnable;

            public bool IsEnable
            {
                get { return _isEnable; }
                set { _isEnable = value; OnPropertyChanged("IsEnable"); }
            }

            public string BrokerName
            {
                get { return _brokerName; }
                set
                {
                    _brokerName = value;
                    OnPropertyChanged("BrokerName");
                }
            }

            /// <summary>
            /// Keeps the loaded class name for brokers missing from the current list, so saving
            /// does not lose it.
            /// </summary>
            public string BrokerClassName
            {
                get { return _brokerClassName; }
                set
                {
                    _brokerClassName = value;
                    OnPropertyChanged("BrokerClassName");
                }
            }

            public string Account
            {
                get { return _account; }
                set
                {
                    _account = value;
                    OnPropertyChanged("Account");
                }
            }

            public string Password
            {
                get { return _password; }
                set
                {
                    _password = value;
                    OnPropertyChanged("Password");
                }
            }

            public string Host
            {
                get { return _host; }
                set
                {
                    _host = value;
                    OnPropertyChanged("Host");
                }
            }

            public string Other
            {
                get { return _other; }
                set
                {
                    _other = value;
                    OnPropertyChanged("Other");
                }
            }

            public string Other2
            {
                get { return _other2; }
                set
                {
                    _other2 = value;
                    OnPropertyChanged("Other2");
                }
            }

            public string TimeJobs
            {
                get { return _timeJobs; }
                set
                {
                    _timeJobs = value;
                    OnPropertyChanged("TimeJobs");
                }
            }
        }

        /// <summary>
        /// Model behind the reconnect and clear-order controls; both setters below replace bad
        /// input with a fallback instead of rejecting it.
        /// </summary>
        private class ReconnectionViewModel : AViewModelBase
        {
            private int _waitSeconds = 10;
            private string _timeToClearOrder = "";
            private bool _enable;
            private bool _clearOrder;

            public bool Enable
            {
                get { return _enable; }
                set { _enable = value; OnPropertyChanged("Enable"); }
            }

            public int WaitSeconds
            {
                get { return _waitSeconds; }
                set
                {
                    // Values from 5 to 120 are kept; anything else becomes 5, so 3 and 130 both
                    // give 5, while 60 stays 60.
                    if (value >= 5 && value <= 120) { _waitSeconds = value; }
                    else { _waitSeconds = 5; }

                    OnPropertyChanged("WaitSeconds");
                }
            }

            public bool ClearOrder
            {
                get { return _clearOrder; }
                set { _clearOrder = value; OnPropertyChanged("ClearOrder"); }
            }

            public string TimeToClearOrder
            {
                get { return _timeToClearOrder; }
                set
                {
                    TimeSpan ts;

                    // Text that TimeSpan.TryParse accepts is kept as typed, such as "23:00:00";
                    // anything else, including null, is stored as an empty string.
                    if (TimeSpan.TryParse(value, out ts)) { _timeToClearOrder = value; }
                    else { _timeToClearOrder = ""; }

                    OnPropertyChanged("TimeToClearOrder");
                }
            }
        }

        private void BrokerConnectForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Commits any cell still being edited so its value reaches the view model before the
            // dirty check.
            dgvConnections.EndEdit();

            if (!CheckAndSaveSettingChanged()) { e.Cancel = true; }
        }
    }
}
