/*
 * Lets the user edit a StockSetting's broker connection list and its reconnect and clear-order
 * options through a grid and a few bound controls. The constructor indexes the broker types by
 * name. On Load, LoadSetting copies the connection entries into a BindingList of row view models
 * and copies the reconnect fields into ReconnectionViewModel. The grid columns and controls are
 * bound to those view models. Any list or property change sets _IsSettingChanged, which enables
 * the Save and Cancel buttons. Save runs WriteSetting, which copies the edits back into the shared
 * setting objects, and then SaveSetting, which persists them. Cancel and Reload rebuild the view
 * from the setting, and closing the form asks about unsaved edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Core.BaseBroker;

namespace Core.Setting.Stock.Forms
{
    public partial class BrokerConnectForm : Form
    {
        #region view model
        /// <summary>
        /// One grid row. Each setter raises PropertyChanged with its own property name, and these
        /// names must match the DataPropertyName strings assigned in InitializeForm.
        /// </summary>
        private class BrokerConnectViewModel : AViewModelBase
        {
            public bool IsEnable
            {
                get { return this._isEnable; }
                set { this._isEnable = value; OnPropertyChanged("IsEnable"); }
            }

            public string BrokerName
            {
                get { return this._brokerName; }
                set { this._brokerName = value; OnPropertyChanged("BrokerName"); }
            }

            /// <summary>
            /// Holds the stored Broker value of the entry. No column is bound to it;
            /// CreateBrokerConnectInformation falls back to it when BrokerName is not a key of
            /// _brokerList.
            /// </summary>
            public string BrokerClassName
            {
                get { return this._brokerClassName; }
                set { this._brokerClassName = value; OnPropertyChanged("BrokerClassName"); }
            }

            public string Account
            {
                get { return this._account; }
                set { this._account = value; OnPropertyChanged("Account"); }
            }

            public string Password
            {
                get { return this._password; }
                set { this._password = value; OnPropertyChanged("Password"); }
            }

            public string Host
            {
                get { return this._host; }
                set { this._host = value; OnPropertyChanged("Host"); }
            }

            public string Other
            {
                get { return this._other; }
                set { this._other = value; OnPropertyChanged("Other"); }
            }

            public string Other2
            {
                get { return this._other2; }
                set { this._other2 = value; OnPropertyChanged("Other2"); }
            }

            /// <summary>
            /// Holds the text form of a BrokerConnectTimeJobs. CreateBrokerConnectInformation
            /// parses it back by passing it to the BrokerConnectTimeJobs constructor.
            /// </summary>
            public string TimeJobs
            {
                get { return this._timeJobs; }
                set { this._timeJobs = value; OnPropertyChanged("TimeJobs"); }
            }

            private bool _isEnable = false;
            private string _brokerName = "";
            private string _brokerClassName = "";
            private string _account = "";
            private string _password = "";
            private string _host = "";
            private string _other = "";
            private string _other2 = "";
            private string _timeJobs = "";

            public BrokerConnectViewModel() { }
        }

        /// <summary>
        /// Backs the reconnect check box, the interval box, the clear-order check box and the
        /// clear-time text box, through the bindings made in InitializeForm.
        /// </summary>
        private class ReconnectionViewModel : AViewModelBase
        {
            public bool Enable
            {
                get { return this._enable; }
                set { this._enable = value; OnPropertyChanged("Enable"); }
            }

            public int WaitSeconds
            {
                get { return this._waitSeconds; }
                set
                {
                    // Any value outside 5..120 is replaced by 5, so 3 becomes 5 and 200 also
                    // becomes 5. PropertyChanged is raised even when the value is replaced.
                    if (value >= 5 && value <= 120)
                    {
                        this._waitSeconds = value;
                    }
                    else
                    {
                        this._waitSeconds = 5;
                    }
                    OnPropertyChanged("WaitSeconds");
                }
            }

            public bool ClearOrder
            {
                get { return this._clearOrder; }
                set { this._clearOrder = value; OnPropertyChanged("ClearOrder"); }
            }

            public string TimeToClearOrder
            {
                get { return this._timeToClearOrder; }
                set 
                {
                    TimeSpan time;
                    // Only text that TimeSpan accepts is kept, and it is kept exactly as typed
                    // rather than normalised. For example, "abc" becomes "", while "23" parses as
                    // a day count and is stored unchanged.
                    if (TimeSpan.TryParse(value, out time))
                    {
                        this._timeToClearOrder = value;
                    }
                    else
                    {
                        this._timeToClearOrder = "";
                    }
                    OnPropertyChanged("TimeToClearOrder"); 
                }
            }

            /// <summary>
            /// Matches the interval control's designer Value and Minimum of 10.
            /// </summary>
            private int _waitSeconds = 10;
            private bool _enable = false;
            private bool _clearOrder = false;
            private string _timeToClearOrder = "";

            public ReconnectionViewModel() { }
        }
        #endregion

        private ReconnectionViewModel _reconnectModel = new ReconnectionViewModel();
        /// <summary>
        /// Owned list of row view models. The grid reaches it through _dgvConnectsSource, and every
        /// item in it has OnViewModelChanged subscribed.
        /// </summary>
        private BindingList<BrokerConnectViewModel> _brokerConnectViewModels = new BindingList<BrokerConnectViewModel>();

        private StockSetting _setting;
        /// <summary>
        /// The same list object as _setting.BrokerConnectInformations, so WriteSetting changes the
        /// setting's list in place.
        /// </summary>
        private Core.Setting.BrokerConnect.BrokerConnectInformationList _connInfoList;
        /// <summary>
        /// Keyed by BrokerTypeInfo.Name, which is the text shown in the broker column and in the
        /// selection menu.
        /// </summary>
        private Dictionary<string, BrokerTypeInfo> _brokerList = new Dictionary<string, BrokerTypeInfo>();
        private bool _isSettingChanged;
        private BindingSource _dgvConnectsSource = new BindingSource();
        /// <summary>
        /// A single menu shared by every broker cell; ShowBrokerSelectMenu clears it and refills it
        /// on each open.
        /// </summary>
        private ContextMenuStrip _cellMenu = new ContextMenuStrip();
        /// <summary>
        /// Setting this keeps the Save and Cancel buttons enabled exactly while edits are pending.
        /// It touches designer controls, so it may only be set after InitializeComponent has run.
        /// </summary>
        private bool _IsSettingChanged
        {
            get => this._isSettingChanged;
            set
            {
                this._isSettingChanged = value;
                this.btnSave.Enabled = value;
                this.btnCancel.Enabled = value;
            }
        }

        public BrokerConnectForm(StockSetting setting, BrokerTypeInfo[] brokerInfos)
        {
            // The reconnect model is subscribed once here. Its later changes, including those made
            // by LoadSetting, go through OnViewModelChanged.
            this._reconnectModel.PropertyChanged += this.OnViewModelChanged;

            this._setting = setting;
            this._connInfoList = this._setting.BrokerConnectInformations;

            // Dictionary.Add throws if two broker infos share a Name.
            this.InitializeBrokerNameList(brokerInfos);

            this.InitializeComponent();
            this.InitializeForm();
        }

        #region InitializeForm
        private void InitializeForm()
        {
            // For any other kind the grid is view-only. The Enabled and broker-menu click handlers
            // also check for Profession.
            if (this._setting.MultiChartsKind != MCKind.Profession)
            {
                this.dgvConnections.ReadOnly = true;
                this.dgvConnections.AllowUserToAddRows = false;
                this.dgvConnections.AllowUserToDeleteRows = false;

                this.dgvColumn_Enabled.ReadOnly = true;
                this.dgvColumn_UserID.ReadOnly = true;
                this.dgvColumn_Password.ReadOnly = true;
                this.dgvColumn_HostParam.ReadOnly = true;
                this.dgvColumn_SelBroker.ReadOnly = true;
            }

            // With automatic column generation off, only the designer columns appear. The bound
            // properties reach them through the DataPropertyName values assigned below.
            this.dgvConnections.AutoGenerateColumns = false;
            this.dgvConnections.CurrentCellDirtyStateChanged += this.DataGridView_CurrentCellDirtyStateChanged;
            this.dgvConnections.DataSource = this._dgvConnectsSource;
            this._dgvConnectsSource.DataSource = this._brokerConnectViewModels;
            // These handlers are attached only after the inner data source is assigned, so the
            // reset caused by that assignment does not mark the setting as changed.
            this._dgvConnectsSource.AddingNew += this.OnDgvConnectsSourceAddingNew;
            this._dgvConnectsSource.ListChanged += this.OnDgvConnectsSourceListChanged;

            this.dgvColumn_Enabled.DataPropertyName = "IsEnable";
            this.dgvColumn_SelBroker.DataPropertyName = "BrokerName";
            this.dgvColumn_UserID.DataPropertyName = "Account";
            this.dgvColumn_Password.DataPropertyName = "Password";
            this.dgvColumn_HostParam.DataPropertyName = "Host";
            this.dgvColumn_OtherParam.DataPropertyName = "Other";
            this.dgvColumn_OtherParam2.DataPropertyName = "Other2";
            // The reload-account column has no data property; it shows the column's own button
            // text for every row.
            this.dgvColumn_TimeJob.DataPropertyName = "TimeJobs";

            this.cbReconn.DataBindings.Add("Checked", this._reconnectModel, "Enable", false, DataSourceUpdateMode.OnPropertyChanged);
            this.edReconnInterval.DataBindings.Add("Value", this._reconnectModel, "WaitSeconds", false, DataSourceUpdateMode.OnPropertyChanged);
            this.cbClearOrder.DataBindings.Add("Checked", this._reconnectModel, "ClearOrder", false, DataSourceUpdateMode.OnPropertyChanged);
            // Three bindings write back on every change. The clear-time box writes back only on
            // validation, so a partly typed time is not parsed, and cleared to "", while the user
            // is still typing.
            this.tbClearTime.DataBindings.Add("Text", this._reconnectModel, "TimeToClearOrder", false, DataSourceUpdateMode.OnValidation);
        }

        /// <summary>
        /// Every add, remove, reset or item change marks the setting as changed, including the
        /// Clear and Add calls made by LoadSetting, which then resets the flag at its end.
        /// </summary>
        private void OnDgvConnectsSourceListChanged(object sender, ListChangedEventArgs e)
        {
            this.SettingChanged();
        }

        private void OnDgvConnectsSourceAddingNew(object sender, AddingNewEventArgs e)
        {
            // Rows the user adds get a blank view model that already has OnViewModelChanged
            // hooked, so later edits to them also enable Save.
            e.NewObject = this.CreateBrokerConnectViewModel();
            this.SettingChanged();
        }

        // Commit check box value immediately when user check or uncheck it
        private void DataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            var cell = this.dgvConnections.CurrentCell;
            if (this.dgvConnections.IsCurrentCellDirty)
            {
                if (cell?.ColumnIndex == this.dgvColumn_Enabled.Index)
                {
                    // Without this commit, a new check state stays in the editing cell until the
                    // user leaves it. The view model, the change flag and the Save button would
                    // lag behind the visible check mark until then.
                    this.dgvConnections.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
        }

        private void InitializeBrokerNameList(BrokerTypeInfo[] brokerInfos)
        {
            this._brokerList.Clear();

            foreach (var brokerInfo in brokerInfos)
            {
                this._brokerList.Add(brokerInfo.Name, brokerInfo);
            }
        }
        #endregion

        #region setting io
        /// <summary>
        /// Rebuilds both view models from the setting, which discards unsaved edits. It is called
        /// on Load, by Cancel and by Reload.
        /// </summary>
        private void LoadSetting()
        {
            // remove prvious event handler to prevent event cascade
            if (this._brokerConnectViewModels.Count > 0)
            {
                foreach (var vm in this._brokerConnectViewModels)
                {
                    vm.PropertyChanged -= this.OnViewModelChanged;
                }
                this._brokerConnectViewModels.Clear();
            }

            // Each entry gets a fresh view model with its handler hooked by
            // CreateBrokerConnectViewModel.
            foreach (var setting in this._connInfoList)
            {
                var vm = this.CreateBrokerConnectViewModel(setting);
                this._brokerConnectViewModels.Add(vm);
            }

            // The minimum is lowered so that a stored interval under 10 can be pushed to the bound
            // control without falling below the control's range. Restoring the minimum to 10
            // afterwards makes the control raise such a value to 10.
            this.edReconnInterval.Minimum = 0;

            this._reconnectModel.Enable = this._setting.ReconnectEnable;
            this._reconnectModel.WaitSeconds = this._setting.ReconnectWaitSeconds;
            this._reconnectModel.ClearOrder = this._setting.EnableClearOrder;
            this._reconnectModel.TimeToClearOrder = this._setting.TimeToClearOrder;

            this.edReconnInterval.Minimum = 10;

            // The loads above raised ListChanged and PropertyChanged, which set the flag.
            // Resetting it last leaves Save and Cancel disabled right after a load.
            this.ResetSettingChanged();
        }

        /// <summary>
        /// Copies the view models back into the setting objects without persisting them;
        /// SaveSetting does the persisting. The shared list is emptied first and then refilled in
        /// grid order.
        /// </summary>
        private void WriteSetting()
        {
            this._connInfoList.Clear();

            foreach (var vm in this._brokerConnectViewModels)
            {
                // Rows whose broker name is null, empty or whitespace are dropped. For example, a
                // row with only an account typed in is lost on save.
                if (string.IsNullOrEmpty(vm.BrokerName?.Trim()) == true) continue;

                var info = this.CreateBrokerConnectInformation(vm);
                this._connInfoList.Add(info);
            }

            this._setting.ReconnectEnable = this._reconnectModel.Enable;
            this._setting.ReconnectWaitSeconds = this._reconnectModel.WaitSeconds;
            this._setting.EnableClearOrder = this._reconnectModel.ClearOrder;
            this._setting.TimeToClearOrder = this._reconnectModel.TimeToClearOrder;

            this.ResetSettingChanged();
        }

        private void SettingChanged()
        {
            this._IsSettingChanged = true;
        }

        private void ResetSettingChanged()
        {
            this._IsSettingChanged = false;
        }
        #endregion

        #region mapper
        /// <summary>
        /// A null argument yields the blank row used for user-added rows. Either way, the returned
        /// view model already has OnViewModelChanged subscribed.
        /// </summary>
        private BrokerConnectViewModel CreateBrokerConnectViewModel(Core.Setting.BrokerConnect.BrokerConnectInformation setting = null)
        {
            var vm = new BrokerConnectViewModel();

            if (setting != null)
            {
                vm.IsEnable = setting.Enable;
                vm.BrokerClassName = setting.Broker;
                // If some registered broker's Name equals the stored Broker, the display name
                // becomes that broker's key. Otherwise the stored BrokerName is shown unchanged.
                vm.BrokerName = this._brokerList.Any(x => x.Value.Name == setting.Broker) ? this._brokerList.First(o => o.Value.Name == setting.Broker).Key : setting.BrokerName;
                vm.Account = setting.ID;
                vm.Password = setting.Password;
                vm.Host = setting.Host;
                vm.Other = setting.Param1;
                vm.Other2 = setting.Param2;
                vm.TimeJobs = setting.TimeJobs.ToString();
            }

            vm.PropertyChanged += this.OnViewModelChanged;

            return vm;
        }

        /// <summary>
        /// Broker is taken from the registered type's Type.Name when the display name is a key of
        /// _brokerList, and from BrokerClassName otherwise. Callers skip rows with an empty broker
        /// name before calling this.
        /// </summary>
        private Core.Setting.BrokerConnect.BrokerConnectInformation CreateBrokerConnectInformation(BrokerConnectForm.BrokerConnectViewModel model)
        {
            var information = new Core.Setting.BrokerConnect.BrokerConnectInformation()
            {
                Enable = model.IsEnable,
                BrokerName = model.BrokerName,
                Broker = this._brokerList.ContainsKey(model.BrokerName) ? this._brokerList[model.BrokerName].Type.Name : model.BrokerClassName,
                ID = model.Account,
                Password = model.Password,
                Host = model.Host,
                Param1 = model.Other,
                Param2 = model.Other2,
                TimeJobs = new Core.Setting.BrokerConnect.BrokerConnectTimeJobs(model.TimeJobs)
            };
            return information;
        }

        private void OnViewModelChanged(object sender, PropertyChangedEventArgs e)
        {
            this.SettingChanged();
        }
        #endregion

        #region save/load
        /// <summary>
        /// Runs after WriteSetting has copied the edits into _setting. It saves the registry first
        /// and then syncs the connection time jobs for that setting.
        /// </summary>
        private void SaveSetting()
        {
            this._setting.SaveRegistry();
            Core.Setting.BaseSetting.SyncConnectInformationTimeJobs(this._setting);
        }

        /// <summary>
        /// Returns false only when edits are pending and the user answers No, and FormClosing then
        /// cancels the close. So No keeps the form open rather than discarding the edits.
        /// </summary>
        private bool CheckAndSaveSettingChanged()
        {
            if (this._IsSettingChanged == true)
            {
                if (MessageBox.Show("您有尚未儲存的變更，儲存並繼續？", "資料遺失警告", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    this.WriteSetting();
                    this.SaveSetting();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region on test
        /// <summary>
        /// The tester is built from the row's current values, including unsaved edits. A row
        /// without a broker name, or a row not bound to a view model, opens nothing.
        /// </summary>
        private void TestBrokerConnection(int rowIdx)
        {
            var model = this.dgvConnections.Rows[rowIdx].DataBoundItem as BrokerConnectViewModel;
            if (string.IsNullOrEmpty(model?.BrokerName)) return;

            var information = this.CreateBrokerConnectInformation(model);
            var form = new BrokerConnectTester(information);

            // Returned accounts not already in AccList are appended, and the account list is saved
            // at once, whether or not the user later presses Save.
            form.OnAcctListBack += (Core.BaseBroker.AccRec[] accs) =>
            {
                foreach (var acc in accs)
                {
                    if (!this._setting.AccList.Contains(acc))
                    {
                        this._setting.AccList.Add(acc);
                    }
                }
                this._setting.SaveAccList();
            };

            form.Show();
        }
        #endregion

        #region cell menu
        /// <summary>
        /// Builds one menu item per registered broker and checks the item whose key equals the
        /// cell's current value. Brokers with connection params get one sub-item per param, which
        /// fills the host and both param cells. Brokers without params set the broker name and
        /// blank those three cells.
        /// </summary>
        private void ShowBrokerSelectMenu(DataGridView parent, int columnIdx, int rowIdx)
        {
            var cell = parent[columnIdx, rowIdx];

            if (this._brokerList.Count > 0)
            {
                this._cellMenu.Items.Clear();

                foreach (var pair in this._brokerList)
                {
                    var brokerInfo = pair.Value;
                    var item = new ToolStripMenuItem(pair.Key);
                    if (pair.Key.Equals(cell.Value)) item.Checked = true;
                    // connect param
                    if (brokerInfo.Params.Length > 0)
                    {
                        foreach (var broker in brokerInfo.Params)
                        {
                            var param = new ToolStripMenuItem(broker.ToString());
                            // The lambda captures cell and pair from this iteration, so each
                            // sub-item writes its own broker and param into the row the menu was
                            // opened for.
                            param.Click += (s, ex) =>
                            {
                                var row = cell.OwningRow;
                                this.SetConnectParamToDataGridViewRow(row, pair.Key, broker.Domain, broker.Param1, broker.Param2, true);
                            };
                            item.DropDownItems.Add(param);
                        }
                    }
                    else
                    {
                        item.Click += (s, ex) =>
                        {
                            var row = cell.OwningRow;
                            this.SetConnectParamToDataGridViewRow(row, pair.Key, "", "", "");
                        };
                    };

                    this._cellMenu.Items.Add(item);
                }
                var location = this.GetMenuOpenLocation(parent, columnIdx, rowIdx);
                this._cellMenu.Show(location);
            }
        }

        /// <summary>
        /// Writes the broker name and the three parameter cells directly on the row. The last
        /// argument is assigned as is to the ReadOnly flag of each of the three parameter cells.
        /// </summary>
        private void SetConnectParamToDataGridViewRow(DataGridViewRow row, string broker, string domain, string param1, string param2, bool canEdit = false)
        {
            row.Cells[this.dgvColumn_SelBroker.Index].Value = broker;
            row.Cells[this.dgvColumn_HostParam.Index].Value = domain;
            row.Cells[this.dgvColumn_OtherParam.Index].Value = param1;
            row.Cells[this.dgvColumn_OtherParam2.Index].Value = param2;

            row.Cells[this.dgvColumn_HostParam.Index].ReadOnly = canEdit;
            row.Cells[this.dgvColumn_OtherParam.Index].ReadOnly = canEdit;
            row.Cells[this.dgvColumn_OtherParam2.Index].ReadOnly = canEdit;

            var parent = row.DataGridView;
            parent.NotifyCurrentCellDirty(true);
            parent.NotifyCurrentCellDirty(false);
        }

        private Point GetMenuOpenLocation(DataGridView parent, int columnIdx, int rowIdx)
        {
            var baseLoc = parent.GetCellDisplayRectangle(columnIdx, rowIdx, false);
            // The menu opens at the bottom-left corner of the cell, converted to screen
            // coordinates.
            return parent.PointToScreen(new Point(baseLoc.X, baseLoc.Bottom));
        }
        #endregion

        #region draw cell content
        private void dgvConnections_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            var dgv = sender as DataGridView;

            // Header clicks, which have a row index of -1, are ignored.
            if (dgv == null || e.RowIndex < 0) return;

            if (e.ColumnIndex == this.dgvColumn_Enabled.Index && this._setting.MultiChartsKind == MCKind.Profession)
            {
                // Clicked on checkbox
                if (this.dgvConnections[e.ColumnIndex, e.RowIndex].EditedFormattedValue as Boolean? == true)
                {
                    this.TestBrokerConnection(e.RowIndex);
                }
            }
            else if (e.ColumnIndex == this.dgvColumn_ReloadAccount.Index && !dgvConnections.Rows[e.RowIndex].IsNewRow)
            {
                this.TestBrokerConnection(e.RowIndex);
            }
            else if (e.ColumnIndex == this.dgvColumn_TimeJob.Index && !dgvConnections.Rows[e.RowIndex].IsNewRow)
            {
                var cell = this.dgvConnections[e.ColumnIndex, e.RowIndex];
                // The dialog starts from the cell's current text. Accepting it writes the new text
                // into the cell, which is bound to TimeJobs and therefore marks the setting as
                // changed.
                var form = new BrokerConnectTimeJobFrom(cell.EditedFormattedValue as string);
                form.OnOK += (tjs) =>
                {
                    cell.Value = tjs.ToString();
                };
                form.ShowDialog();
            }
            else if (e.ColumnIndex == this.dgvColumn_SelBroker.Index && this._setting.MultiChartsKind == MCKind.Profession)
            {
                this.ShowBrokerSelectMenu(dgv, e.ColumnIndex, e.RowIndex);
            }
        }

        private void dgvConnections_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            var textBox = e.Control as TextBox;

            if (textBox != null)
            {
                // The grid reuses its text editing control across columns, so the flag is set on
                // every edit. Otherwise masking would stay on after editing a password cell, or
                // stay off when editing one.
                textBox.UseSystemPasswordChar = (this.dgvConnections.CurrentCell.ColumnIndex == this.dgvColumn_Password.Index);
            }
        }

        private void dgvConnections_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0) return;

            if (e.ColumnIndex == this.dgvColumn_Password.Index)
            {
                // A non-empty password is drawn as one dot per character, so "abc12" shows five
                // dots. The dots are white on selected rows and black on other rows, vertically
                // centred and not wrapped.
                var pwdText = e.FormattedValue.ToString();
                if(!string.IsNullOrEmpty(pwdText))
                {
                    e.Handled = true;

                    e.Paint(e.ClipBounds, e.PaintParts & ~DataGridViewPaintParts.ContentBackground);
                    var sf = StringFormat.GenericDefault;
                    sf.LineAlignment = StringAlignment.Center;
                    sf.FormatFlags = sf.FormatFlags | StringFormatFlags.NoWrap;

                    bool isSelected = e.State.HasFlag(DataGridViewElementStates.Selected);
                    e.Graphics.DrawString(new string('●', pwdText.Length), e.CellStyle.Font, isSelected ? Brushes.White : Brushes.Black, e.CellBounds, sf);
                }
            }

        }
        #endregion

        private void BrokerConnectForm_Load(object sender, EventArgs e)
        {
            this.LoadSetting();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            this.WriteSetting();
            this.SaveSetting();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Discards pending edits by rebuilding the grid and controls from the unchanged
            // setting.
            this.LoadSetting();
        }

        /// <summary>
        /// Lets other code refresh the form from the setting; it drops unsaved edits exactly as
        /// Cancel does.
        /// </summary>
        internal void Reload()
        {
            this.LoadSetting();
        }

        private void BrokerConnectForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Ending the edit first pushes any in-progress cell value into its view model. That
            // change sets the flag before CheckAndSaveSettingChanged reads it.
            this.dgvConnections.EndEdit();

            if (this.CheckAndSaveSettingChanged() == false)
            {
                e.Cancel = true;
            }
        }
    }
}
