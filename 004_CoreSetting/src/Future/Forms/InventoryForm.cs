/*
 * Shows the futures inventory positions in a grid and lets the user roll them over, acknowledge
 * roll results and, in a modal edit mode, add, re-key and re-count them. Rows are built in a
 * DataTable from the setting's inventory list and keep each state's Key in a hidden column, which
 * maps a clicked or edited row back to its InventoryState. In view mode every state's
 * PropertyChanged is subscribed, and each change rewrites the one matching cell on the UI thread.
 * Edit mode drops those subscriptions, so only the user's changes and explicit reloads reach the
 * grid. Shared data is read and written under _setting._lock.
 */
using Core.BaseBroker;
using Core.Setting.Inventory;
using ExtLib.Enum;
using ExtLib.PropertyChanged;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WinFormExtLib.DataGridViewExt;

namespace Core.Setting.Future.Forms
{
    public partial class InventoryForm : Form
    {
        /// <summary>
        /// Holds what the labels and the bottom-panel inputs are bound to; the Account,
        /// InventoryKind and SymbolCode setters each report a change, which InitializeForm routes
        /// to CheckAndChangeButtonsStatus.
        /// </summary>
        private class InventoryFormViewModel : AViewModelBase
        {
            private AccRec _account;
            public AccRec Account
            {
                get
                {
                    return _account;
                }
                set
                {
                    _account = value;
                    OnPropertyChanged("Account");
                }
            }
            private InventoryKind _kind;
            public InventoryKind InventoryKind
            {
                get
                {
                    return _kind;
                }
                set
                {
                    _kind = value;
                    OnPropertyChanged("InventoryKind");
                }
            }

            private string _symbolCode;
            public string SymbolCode
            {
                get
                {
                    return _symbolCode;
                }
                set
                {
                    _symbolCode = value;
                    OnPropertyChanged("SymbolCode");
                }
            }

            private InventoryUpdate _updateMethod;
            public InventoryUpdate UpdateMethod
            {
                get
                {
                    return _updateMethod;
                }
                set
                {
                    _updateMethod = value;
                    // Raised with OnPropertyChangedExt, unlike the first three properties;
                    // UpdateStr below is marked with ChangeDependOn for this property, and
                    // lbInventoryUpdate is bound to UpdateStr.
                    OnPropertyChangedExt("UpdateMethod");
                }
            }

            /// <summary>
            /// Read-only text for lbInventoryUpdate: Auto and HalfAuto each get a fixed
            /// description, and any other value falls through to the placeholder.
            /// </summary>
            [ChangeDependOn("UpdateMethod")]
            public string UpdateStr
            {
                get
                {
                    switch (UpdateMethod)
                    {
                        case InventoryUpdate.Auto:
                            return "全自動：啟動自動交易時更新庫存 + 成交後更新庫存";
                        case InventoryUpdate.HalfAuto:
                            return "半自動：人工維護起始庫存 + 成交後更新庫存";
                    }
                    return "[庫存更新方式]";
                }
            }

            /// <summary>
            /// Starts at Exit, so ExitTypeStr shows that value's description until
            /// LoadInventoryCommonSetting copies the saved exit type in.
            /// </summary>
            private OrderEType _exitType = OrderEType.Exit;
            public OrderEType ExitType
            {
                get
                {
                    return _exitType;
                }
                set
                {
                    _exitType = value;
                    OnPropertyChangedExt("ExitType");
                }
            }

            [ChangeDependOn("ExitType")]
            public string ExitTypeStr
            {
                get
                {
                    switch (ExitType)
                    {
                        // Only Exit, the default, shows its enum description. Any other
                        // value shows the placeholder text.
                        case OrderEType.Exit:
                            return ExitType.GetEnumDescription();
                    }
                    return "[舊約平倉單交易型態]";
                }
            }
        }
        /// <summary>
        /// Name of the hidden DataTable column holding InventoryState.Key; it is the only link
        /// between a grid row and its state object.
        /// </summary>
        private const string ROW_DATA_KEY = "#RowDataKey";

        /// <summary>
        /// True only while the form is shown modally from btn_ModifyInventory_Click; most grid
        /// handlers and the button-state logic return early when it is false.
        /// </summary>
        private bool _isEditMode { get; set; } = false;

        private FutureSetting _setting;
        private InventoryCommonSetting _inventoryCommonSetting;
        private InventoryGroup _inventoryGroup;
        /// <summary>
        /// Taken from the inventory group in the constructor; every grid rebuild, key lookup and
        /// duplicate check reads this collection.
        /// </summary>
        private ReadOnlyCollection<InventoryState> _inventoryStateList;

        private InventoryFormViewModel _model = new InventoryFormViewModel();

        /// <summary>
        /// Replaced by PresetDataTable, which also binds it to dgvInventory.
        /// </summary>
        private DataTable _dgvinventoryDataTable = new DataTable();


        private List<ComboBoxModelExt<InventoryKind>> _inventoryKinds = new List<ComboBoxModelExt<InventoryKind>>();
        /// <summary>
        /// A BindingList, so clearing and refilling it in LoadAccRecList updates cbAccRec's
        /// drop-down.
        /// </summary>
        private BindingList<ComboBoxModelExt<AccRec>> _accList = new BindingList<ComboBoxModelExt<AccRec>>();






        /// <summary>
        /// Subscribes to the group's add/remove notifications before the controls are built, then
        /// replaces the designer grid setup with InitializeForm. The stress-test button is kept
        /// disabled and hidden, so ButtonTest_Click has no visible trigger.
        /// </summary>
        public InventoryForm(FutureSetting setting)
        {
            this._setting = setting;
            this._inventoryCommonSetting = _setting.InventoryCommonSetting;
            this._inventoryGroup = _setting.InventoryGroup;
            _inventoryGroup.OnInventoryCollectionChanged += _inventoryGroup_OnInventoryCollectionChanged;
            _inventoryStateList = _inventoryGroup.InventoryList;
            InitializeComponent();
            InitializeForm();
            Test_Button.Enabled = false;
            Test_Button.Visible = false;

        }

        /// <summary>
        /// Builds the grid columns and data bindings once; PresetDataTable must run before
        /// LoadInventoryList, which fills the table it creates.
        /// </summary>
        private void InitializeForm()
        {
            lock (_setting._lock)
            {
                _model.PropertyChanged += OnModelPropertyChanged;
                PresetDataTable();
                lbInventoryUpdate.DataBindings.Add("Text", _model, "UpdateStr", false, DataSourceUpdateMode.OnPropertyChanged);
                lbExitType.DataBindings.Add("Text", _model, "ExitTypeStr", false, DataSourceUpdateMode.OnPropertyChanged);
                cbAccRec.DisplayMember = "Display";
                cbAccRec.ValueMember = "Value";
                // SelectedValue is bound before DataSource is set; both use the Display/Value
                // members of ComboBoxModelExt, so the model's Account is the AccRec behind the
                // selected item.
                cbAccRec.DataBindings.Add("SelectedValue", _model, "Account", false, DataSourceUpdateMode.OnPropertyChanged);
                cbAccRec.DataSource = _accList;

                _inventoryKinds.Clear();
                // One combo entry per InventoryKind enum value, in the enum's declaration order.
                _inventoryKinds.AddRange(((InventoryKind[])Enum.GetValues(typeof(InventoryKind))).Select(e => new ComboBoxModelExt<InventoryKind>(e)));
                cbInvKind.DisplayMember = "Display";
                cbInvKind.ValueMember = "Value";
                cbInvKind.DataSource = _inventoryKinds;
                cbInvKind.DataBindings.Add("SelectedValue", _model, "InventoryKind", false, DataSourceUpdateMode.OnPropertyChanged);

                // Formatting is enabled for this binding only; each keystroke writes SymbolCode
                // and thus re-runs CheckAndChangeButtonsStatus.
                tbSymbolKey.DataBindings.Add("Text", _model, "SymbolCode", true, DataSourceUpdateMode.OnPropertyChanged);
            }
        }

        /// <summary>
        /// Account list and common settings are loaded first, then the grid; the final call
        /// subscribes to every state in view mode or unsubscribes all in edit mode.
        /// </summary>
        private void InventoryForm_Load(object sender, EventArgs e)
        {
            LoadAccRecList();
            LoadInventoryCommonSetting();

            LoadInventoryList();

            if (!_isEditMode)
            {
                _inventoryGroup_OnInventoryCollectionChanged(_inventoryStateList.ToArray(), new InventoryState[0]);
            }
            else
            {
                _inventoryGroup_OnInventoryCollectionChanged(new InventoryState[0], _inventoryStateList.ToArray());
            }
        }

        /// <summary>
        /// The close request is cancelled and the form is hidden instead, so this instance, its
        /// bindings and its subscriptions survive and can be shown again.
        /// </summary>
        private void InventoryForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            {
                this.Visible = false;
            }
        }

        /// <summary>
        /// Runs for group add/remove events and also from Load and EditMode with the whole list as
        /// adds or as removes. Each call ends with a full grid rebuild.
        /// </summary>
        private void _inventoryGroup_OnInventoryCollectionChanged(InventoryState[] adds, InventoryState[] Removes)
        {
            lock (_setting._lock)
            {
                foreach (InventoryState s in adds)
                {
                    // Removing before adding keeps exactly one subscription per state when the
                    // same state is passed in as added more than once, e.g. on each return to view
                    // mode.
                    s.PropertyChanged -= OnInventoryStatePropertyChanged;
                    s.PropertyChanged += OnInventoryStatePropertyChanged;
                }
                foreach (InventoryState s in Removes)
                {
                    s.PropertyChanged -= OnInventoryStatePropertyChanged;
                }
            }
			LoadInventoryList();
        }

        /// <summary>
        /// Copies one changed property of an InventoryState into its grid cell. Calls from other
        /// threads are re-posted to the UI thread with BeginInvoke and return at once; exceptions
        /// from posting are swallowed.
        /// </summary>
        private void OnInventoryStatePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    if (this != null)
                    {
                        var self = sender;
                        this.BeginInvoke(new Action(() => OnInventoryStatePropertyChanged(self, e)));
                    }
                    return;
                }
                catch { }
            }

            lock (_setting._lock)
            {
                // Reads the changed property by name through reflection, so the handler needs no
                // list of InventoryState properties.
                var stateValue = sender.GetType().GetProperty(e.PropertyName).GetValue(sender, null);
                // The row is found by comparing the hidden key cell to the sender's Key, and the
                // column by matching the property name to a DataTable column name.
                var row = _dgvinventoryDataTable.Rows.Cast<DataRow>()
                    .Where(r => r[ROW_DATA_KEY].ToString().Equals(((InventoryState)sender).Key))
                    .FirstOrDefault();
                var col = _dgvinventoryDataTable.Columns.Cast<DataColumn>()
                    .Where(c => c.ColumnName.Equals(e.PropertyName)).FirstOrDefault();

                // Changes are dropped when the state has no row yet, the new value is null, or no
                // column has that name. For example a "Quantity" change updates the Quantity cell,
                // while a change to RealQuantity, which has no column, is ignored.
                if (row == null || stateValue == null || col == null)
                {
                    return;
                }
                row.SetField(_dgvinventoryDataTable.Columns.IndexOf(col), stateValue);
            }
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckAndChangeButtonsStatus();
        }

        /// <summary>
        /// Columns are generated by binding the DataTable, so the DataTable column names double as
        /// grid column names and as the InventoryState property names the change handler matches.
        /// </summary>
        private void PresetDataTable()
        {
            _dgvinventoryDataTable = new DataTable();
            _dgvinventoryDataTable.Columns.Add("Account", typeof(string));
            _dgvinventoryDataTable.Columns.Add("SymbolCode", typeof(string));
            _dgvinventoryDataTable.Columns.Add("KindText", typeof(string));
            _dgvinventoryDataTable.Columns.Add("SideText", typeof(string));
            _dgvinventoryDataTable.Columns.Add("Quantity", typeof(string));
            _dgvinventoryDataTable.Columns.Add("BookingQuantity", typeof(string));
            _dgvinventoryDataTable.Columns.Add("MonthModel", typeof(string));
            _dgvinventoryDataTable.Columns.Add("SwitchTime", typeof(string));
            _dgvinventoryDataTable.Columns.Add("StateText", typeof(string));
            _dgvinventoryDataTable.Columns.Add("Message", typeof(string));
            _dgvinventoryDataTable.Columns.Add(ROW_DATA_KEY, typeof(string));

            // Clearing first discards the designer-made columns so only the generated ones remain.
            dgvInventory.Columns.Clear();
            dgvInventory.DataSource = _dgvinventoryDataTable;

            dgvInventory.Columns["Account"].HeaderText = "帳戶";
            dgvInventory.Columns["SymbolCode"].HeaderText = "商品ID";
            dgvInventory.Columns["KindText"].HeaderText = "庫存種類";
            dgvInventory.Columns["SideText"].HeaderText = "買/賣";
            dgvInventory.Columns["Quantity"].HeaderText = "庫存數量";
            dgvInventory.Columns["BookingQuantity"].HeaderText = "預扣數量";
            dgvInventory.Columns["MonthModel"].HeaderText = "轉倉交易月份模組";
            dgvInventory.Columns["SwitchTime"].HeaderText = "轉倉時間";
            dgvInventory.Columns["StateText"].HeaderText = "狀態";

            // The generated text column for Message is swapped for a button column bound to the
            // same field; dgvInventory_CellContentClick recognises it by DataPropertyName
            // "Message", not by position.
            dgvInventory.Columns.RemoveAt(dgvInventory.Columns["Message"].Index);
            var columnTemplate1 = new DataGridViewDisableButtonColumn();
            columnTemplate1.HeaderText = "作業/訊息";
            columnTemplate1.ValueType = typeof(string);
            columnTemplate1.DataPropertyName = "Message";
            dgvInventory.Columns.Add(columnTemplate1);

            dgvInventory.Columns[ROW_DATA_KEY].Visible = false;

            // Widths are set by column index, so the column order after the Message swap decides
            // which column gets each width.
            dgvInventory.Columns[0].Width = 190;
            dgvInventory.Columns[1].Width = 100;
            dgvInventory.Columns[2].Width = 100;
            dgvInventory.Columns[3].Width = 55;
            dgvInventory.Columns[4].Width = 80;
            dgvInventory.Columns[5].Width = 80;
            dgvInventory.Columns[6].Width = 130;
            dgvInventory.Columns[7].Width = 100;
            dgvInventory.Columns[8].Width = 100;
            dgvInventory.Columns[9].Width = 110;
            // All columns start read-only; EditMode unlocks only Quantity.
            foreach (DataGridViewColumn c in dgvInventory.Columns)
            {
                c.ReadOnly = true;
            }

        }

        /// <summary>
        /// Rebuilds every row from _inventoryStateList, in list order, on the UI thread; calls from
        /// other threads are posted and return immediately.
        /// </summary>
        private void LoadInventoryList()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() => LoadInventoryList()));
                return;
            }

            lock (_setting._lock)
            {
                _dgvinventoryDataTable.Rows.Clear();

                foreach (var state in _inventoryStateList)
                {
                    // Values go in the DataTable's column order, with the state's Key last in the
                    // hidden key column.
                    _dgvinventoryDataTable.Rows.Add(new object[] {
                     state.Account,
                     state.SymbolCode,
                     state.KindText,
                     state.SideText,
                     state.Quantity,
                     state.BookingQuantity,
                     state.MonthModel,
                     state.SwitchTime,
                     state.StateText,
                     state.Message,
                     state.Key});
                }
            }
        }

        /// <summary>
        /// Refreshes the setting's account list, then mirrors it into _accList for the account
        /// combo box.
        /// </summary>
        private void LoadAccRecList()
        {
            lock (_setting._lock)
            {
                _accList.Clear();
                _setting.LoadAccList();
                foreach (AccRec acc in _setting.AccList)
                {
                    _accList.Add(new ComboBoxModelExt<AccRec>(acc));
                }
            }
        }

        /// <summary>
        /// Toggles between view mode (top panel, live updates) and edit mode (bottom panel,
        /// editable Quantity, save button).
        /// </summary>
        private void EditMode(bool editing)
        {
            _isEditMode = editing;

            pTop.Visible = !editing;
            pBottom.Visible = editing;
            pBottom.Enabled = editing;

            btnSaveEdit.Visible = editing;

            btn_ClearZero.Visible = !editing;
            btn_ModifyInventory.Enabled = !editing;

            btn_ChangeSetting.Visible = !editing;

            lock (_setting._lock)
            {
                // Only the Quantity column becomes editable, and only in edit mode.
                dgvInventory.Columns["Quantity"].ReadOnly = !editing;
            }

            // Leaving edit mode re-subscribes every state; entering it unsubscribes every state so
            // live updates no longer rewrite cells while the user edits.
            if (!_isEditMode)
            {
                _inventoryGroup_OnInventoryCollectionChanged(_inventoryStateList.ToArray(), new InventoryState[0]);
            }
            else
            {
                _inventoryGroup_OnInventoryCollectionChanged(new InventoryState[0], _inventoryStateList.ToArray());
            }
        }

        /// <summary>
        /// 根據所選目前所在的行，變更按鍵的文字及可用啟用狀態
        /// </summary>
        private void CheckAndChangeButtonsStatus()
        {
            // Outside edit mode the bottom-panel buttons are hidden, so nothing is updated.
            if (!_isEditMode)
            {
                return;
            }
            var row = dgvInventory.CurrentRow;
            var state = (row != null) ? GetInventoryStateByCurrentRow(row) : null;

            // No state behind the current row: Add is enabled once an account is chosen and a
            // symbol typed, otherwise all three stay disabled.
            if (state == null)
            {
                if (_model.Account != null && !string.IsNullOrEmpty(_model.SymbolCode))
                {
                    btnChgKey.Enabled = false;
                    btnAdd.Enabled = true;
                    btnGoto.Enabled = false;
                }
                else
                {
                    btnChgKey.Enabled = false;
                    btnAdd.Enabled = false;
                    btnGoto.Enabled = false;
                }
            }
            else if (_model.Account?.AccKey == state.Account.AccKey && _model.InventoryKind == state.Kind && _model.SymbolCode == state.SymbolCode)
            {
                // The inputs already equal the current row's account, kind and symbol, so there is
                // nothing to add, re-key or jump to.
                btnChgKey.Enabled = false;
                btnAdd.Enabled = false;
                btnGoto.Enabled = false;
            }
            else if (_inventoryStateList.Any(o => _model.Account?.AccKey == o.Account.AccKey && _model.InventoryKind == o.Kind && _model.SymbolCode == o.SymbolCode))
            {
                // The inputs name another existing inventory, so only Goto is offered; adding or
                // re-keying would duplicate that key.
                btnChgKey.Enabled = false;
                btnAdd.Enabled = false;
                btnGoto.Enabled = true;
            }
            else
            {
                // The inputs name no existing inventory, so the current row may be re-keyed to
                // them or a new entry added.
                btnChgKey.Enabled = true;
                btnAdd.Enabled = true;
                btnGoto.Enabled = false;
            }
        }

        /// <summary>
        /// Copies the saved update mode and exit type into the view model, which refreshes the two
        /// top-panel labels.
        /// </summary>
        private void LoadInventoryCommonSetting()
        {
            lock (_setting._lock)
            {
                _model.UpdateMethod = _inventoryCommonSetting.UpdateMode;
                _model.ExitType = _inventoryCommonSetting.ExitType;
            }
        }

        /// <summary>
        /// Selects the grid row of the state matching account, symbol and kind; nothing happens
        /// outside edit mode or when no state matches.
        /// </summary>
        private void CurrentToRow(string account, string symbol, InventoryKind kind)
        {
            if (!_isEditMode)
            {
                return;
            }
            var state = _inventoryStateList.Where(o => o.Account.AccKey == account && o.SymbolCode == symbol && o.Kind == kind).FirstOrDefault();
            if (state == null)
            {
                return;
            }
            var index = -1;
            // The row is located through its hidden key cell, since the grid's row order is not
            // tied to any index in the state list.
            foreach (DataGridViewRow row in dgvInventory.Rows)
            {
                if (row.Cells[ROW_DATA_KEY].Value.ToString().Equals(state.Key))
                {
                    index = row.Index;
                    break;
                }
            }
            if (index >= 0 && index < dgvInventory.Rows.Count)
            {
                dgvInventory.CurrentCell = dgvInventory[0, index];
            }

            // Runs even when no row was found, so the buttons still reflect the current inputs.
            CheckAndChangeButtonsStatus();
        }

        /// <summary>
        /// Accepts any object but only resolves a DataGridViewRow; it returns null for other
        /// inputs, a missing key column or key cell, or a key no longer in the list.
        /// </summary>
        private InventoryState GetInventoryStateByCurrentRow(object raw)
        {
            lock (_setting._lock)
            {
                if (raw is DataGridViewRow)
                {
                    var row = raw as DataGridViewRow;
                    object key = null;
                    if (row != null && row.DataGridView.Columns.Contains(ROW_DATA_KEY))
                    {
                        key = row.Cells[ROW_DATA_KEY].Value;
                    }

                    if (key == null)
                    {
                        return null;
                    }
                    return _inventoryStateList.Where(c => c.Key == key.ToString()).FirstOrDefault();
                }

                return null;
            }
        }

        /// <summary>
        /// Handles clicks on the Message button column only, ignoring header and row-header clicks.
        /// </summary>
        private void dgvInventory_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || dgvInventory.Columns[e.ColumnIndex].DataPropertyName != "Message")
            {
                return;
            }
            if (e.RowIndex <= -1)
            {
                return;
            }

            var row = dgvInventory.Rows[e.RowIndex];
            var state = GetInventoryStateByCurrentRow(row);

            if (state == null) { return; }

            // A state whose roll has finished, with or without error, is acknowledged via
            // EndSwitchInventory; only otherwise, and only when CanSwitch, is a roll sent through
            // the setting.
            if (state.ProcessState == EProcessState.ProcessedError || state.ProcessState == EProcessState.Processed)
            {
                state.EndSwitchInventory();
                return;
            }
            if (state.CanSwitch)
            {
                _setting.SendSwitchInventory(state);
            }
        }

        private void dgvInventory_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// In edit mode, moving to a row loads that row's account, kind and symbol into the inputs;
        /// each assignment re-runs CheckAndChangeButtonsStatus.
        /// </summary>
        private void dgvInventory_CurrentCellChanged(object sender, EventArgs e)
        {
            if (!_isEditMode)
            {
                return;
            }

            var row = dgvInventory.CurrentRow;
            if (row == null)
            {
                return;
            }
            var state = GetInventoryStateByCurrentRow(row);

            if (state != null)
            {
                var state_ = state;
                _model.Account = state_.Account;
                _model.InventoryKind = state_.Kind;
                _model.SymbolCode = state_.SymbolCode;
            }
        }

        /// <summary>
        /// A symbol text that Symbol cannot parse throws and is reported in a message box instead
        /// of moving the selection.
        /// </summary>
        private void btnGoto_Click(object sender, EventArgs e)
        {
            try
            {
                // The lookup uses Symbol.M_Code rather than the typed text, so the typed text and
                // the stored SymbolCode may differ.
                var symbol = new Symbol(_model.SymbolCode);
                CurrentToRow(_model.Account.AccKey, symbol.M_Code, _model.InventoryKind);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("錯誤的商品資訊:{0}", ex.Message));
                return;
            }
        }

        /// <summary>
        /// Re-keys the current row's state to the account, symbol and kind in the inputs, then
        /// moves the selection to the entry with that key.
        /// </summary>
        private void btnChgKey_Click(object sender, EventArgs e)
        {
            try
            {
                var state = GetInventoryStateByCurrentRow(dgvInventory.CurrentRow);
                var symbol = new Symbol(_model.SymbolCode);
                // Skipped when no row is selected or when the target key already belongs to
                // another state, so no two states share a key.
                if (state != null && _setting.GetInventoryState(_model.Account.AccKey, symbol.M_Code, _model.InventoryKind) == null)
                {
                    _setting.ChangeInventoryKey(state, _model.Account, new Symbol(_model.SymbolCode), _model.InventoryKind);
                }

                CurrentToRow(_model.Account.AccKey, symbol.M_Code, _model.InventoryKind);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("錯誤的商品資訊:{0}", ex.Message));
                return;
            }
        }

        /// <summary>
        /// Creates or sets an inventory with quantity 0 for the inputs' account, symbol and kind,
        /// then selects its row; a bad symbol or a null account lands in the catch.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                var acc = _model.Account;
                var symbol = new Symbol(_model.SymbolCode);
                var kind = _model.InventoryKind;

                _setting.SetInventory(acc, symbol, kind, 0);
                CurrentToRow(acc.AccKey, symbol.M_Code, kind);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("錯誤的商品資訊:{0}", ex.Message));
                return;
            }
        }

        /// <summary>
        /// After the switch-month dialog closes, the labels are reloaded and each state re-reads
        /// its switch mode.
        /// </summary>
        private void btn_ChangeSetting_Click(object sender, EventArgs e)
        {
            _setting.ShowSwitchMonthFormDialog();
            LoadInventoryCommonSetting();
            foreach (InventoryState state in _inventoryStateList)
            {
                state.ReloadSwitchMod();
            }
        }

        /// <summary>
        /// Removal happens in the setting; the grid follows through the group's collection-changed
        /// event.
        /// </summary>
        private void btn_ClearZero_Click(object sender, EventArgs e)
        {
            _setting.ClearEmptyInventory();
        }

        /// <summary>
        /// Reuses this same form as its own modal editor: ShowDialog blocks until the form is
        /// hidden, after which view mode is restored.
        /// </summary>
        private void btn_ModifyInventory_Click(object sender, EventArgs e)
        {
            LoadAccRecList();
            CheckAndChangeButtonsStatus();
            // Hidden first because a form that is already visible cannot be shown with ShowDialog.
            this.Visible = false;
            EditMode(true);
            ShowDialog();
            this.Visible = true;
            EditMode(false);
        }

        /// <summary>
        /// Close is cancelled by InventoryForm_FormClosing and the form is hidden, which ends the
        /// ShowDialog in btn_ModifyInventory_Click; states are then saved and the grid rebuilt.
        /// </summary>
        private void btnSaveEdit_Click(object sender, EventArgs e)
        {
            Close();
            _setting.SaveInventoryState();
            LoadInventoryList();
        }

        /// <summary>
        /// Empty when no test is running; ButtonTest_Click uses its length to decide between
        /// starting and stopping.
        /// </summary>
        private Thread[] testThreads = new Thread[] { };
        /// <summary>
        /// First click starts ten background threads that keep writing random quantities, under the
        /// shared lock, to the first five states; the next click aborts them all and resets the
        /// array.
        /// </summary>
        private void ButtonTest_Click(object sender, EventArgs e)
        {
            if (testThreads.Length == 0)
            {
                testThreads = new Thread[10];
                for (int i = 0; i < testThreads.Length; i++)
                {
                    testThreads[i] = new Thread(new ThreadStart(() =>
                    {
                        Random r = new Random();
                        while (true)
                        {
                            lock (_setting._lock)
                            {
                                // index1 is 0 to 4 and val is -100 to 99; a list shorter than
                                // index1 + 1 is left untouched on that pass.
                                int index1 = r.Next(0, 5);
                                var val = r.Next(-100, 100);
                                InventoryState state = null;
                                if (_inventoryStateList.Count > index1)
                                {
                                    state = _inventoryStateList[index1];
                                }
                                if (state != null)
                                {
                                    state.Quantity = val;
                                }
                            }
                            // Sleeps 5 to 24 ms outside the lock, so UI-thread work can take the
                            // lock between writes.
                            Thread.Sleep(r.Next(5, 25));
                        }
                    }));
                    testThreads[i].IsBackground = true;
                    testThreads[i].Start();
                }
            }
            else
            {
                for (int i = 0; i < testThreads.Length; i++)
                {
                    testThreads[i].Abort();
                }
                testThreads = new Thread[]{ };
            }
        }

        /// <summary>
        /// Writes an edited Quantity cell back to its state in edit mode, then rebuilds the grid
        /// because state subscriptions are off in this mode.
        /// </summary>
        private void dgvInventory_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (!_isEditMode)
            {
                return;
            }
            var dgv = sender as DataGridView;
            if (dgv == null)
            {
                return;
            }

            var row = dgv.CurrentRow;

            if (row == null)
            {
                return;
            }
            if (dgv.Columns[e.ColumnIndex] != dgv.Columns["Quantity"])
            {
                return;
            }

            var needRefresh = false;
            lock (_setting._lock)
            {
                //寫進資料緩衝
                var state = GetInventoryStateByCurrentRow(row);

                if (state != null)
                {
                    int val;
                    // The TryParse result is not checked, so text that is not an integer, e.g.
                    // "12a", stores 0.
                    int.TryParse(row.Cells["Quantity"].Value.ToString(), out val);
                    state.Quantity = val;
                    needRefresh = true;
                }
            }
            if (needRefresh)
            {
                LoadInventoryList();
            }
        }

        /// <summary>
        /// Before a Quantity cell is edited in edit mode, its text is replaced with the state's
        /// RealQuantity, so editing starts from that value.
        /// </summary>
        private void dgvInventory_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (!_isEditMode)
            {
                return;
            }

            var dgv = sender as DataGridView;
            if (dgv == null)
            {
                return;
            }

            var row = dgv.CurrentRow;

            if (row == null)
            {
                return;
            }
            if (dgv.Columns[e.ColumnIndex] != dgv.Columns["Quantity"])
            {
                return;
            }

            var cell = row.Cells[e.ColumnIndex];
            lock (_setting._lock)
            {
                var state = GetInventoryStateByCurrentRow(row);

                if (state != null)
                {
                    cell.Value = state.RealQuantity.ToString();
                }
            }
        }
    }
}
