/*
 * Shows the inventory positions held by a StockSetting in a grid and lets the user maintain them
 * in an edit mode. The grid is bound to a private DataTable that LoadInventoryList rebuilds from
 * the shared inventory list. Outside edit mode each InventoryState's PropertyChanged is
 * subscribed, so single cells are rewritten live; in edit mode those subscriptions are dropped and
 * the table is rebuilt after each change. A small view model holds the account, kind and symbol
 * typed in the bottom panel, and every change to it recomputes which of the Add, Change and Goto
 * buttons are enabled. Every read or write of the inventory list and the table is done under the
 * setting's shared _lock, which is the same lock the test threads take.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Core.BaseBroker;
using Core.Setting.Inventory;
using ExtLib;
using ExtLib.Enum;
using ExtLib.PropertyChanged;
using WinFormExtLib;

namespace Core.Setting.Stock.Forms
{
    public partial class InventoryForm : System.Windows.Forms.Form
    {
        #region 內部ViewModel
        /// <summary>
        /// Holds the editor inputs and the two setting values shown as labels. Each setter raises a
        /// change notification that the form's bindings and OnModelPropertyChanged react to.
        /// </summary>
        private class InventoryFormViewModel : AViewModelBase
        {
            private AccRec _account;
            /// <summary>
            /// 輸入帳號
            /// </summary>
            public AccRec Account
            {
                get { return _account; }
                set { _account = value; OnPropertyChanged("Account"); }
            }
            private InventoryKind _kind;
            /// <summary>
            /// 輸入商品種類
            /// </summary>
            public InventoryKind InventoryKind
            {
                get { return _kind; }
                set { _kind = value; OnPropertyChanged("InventoryKind"); }
            }
            private string _symbolCode;
            /// <summary>
            /// 輸入商品代號
            /// </summary>
            public string SymbolCode
            {
                get { return _symbolCode; }
                set { _symbolCode = value; OnPropertyChanged("SymbolCode"); }
            }
            /// <summary>
            /// 庫存更新方式
            /// </summary>
            private InventoryUpdate _updateMethod;
            /// <summary>
            /// UpdateMethod and ExitType use OnPropertyChangedExt rather than OnPropertyChanged;
            /// their text properties are marked ChangeDependOn with these names, and
            /// lbInventoryUpdate and lbExitType are bound to those text properties.
            /// </summary>
            public InventoryUpdate UpdateMethod
            {
                get { return _updateMethod; }
                set { _updateMethod = value; OnPropertyChangedExt("UpdateMethod"); }
            }

            /// <summary>
            /// Auto and HalfAuto map to fixed descriptions; any other value falls back to the same
            /// placeholder the designer puts on the label.
            /// </summary>
            [ChangeDependOn("UpdateMethod")]
            public string UpdateStr
            {
                get
                {
                    switch (this.UpdateMethod)
                    {
                        case InventoryUpdate.Auto:
                            return "全自動：啟動自動交易時更新庫存 + 成交後更新庫存";
                        case InventoryUpdate.HalfAuto:
                            return "半自動：人工維護起始庫存 + 成交後更新庫存";
                        default:
                            return "[庫存更新方式]";
                    }
                }
            }
            /// <summary>
            /// Starts as Exit, so the label shows the description of Exit until
            /// LoadInventoryCommonSetting supplies the saved value.
            /// </summary>
            private OrderEType _exitType = OrderEType.Exit; 
            /// <summary>
            /// 舊約平倉單交易型態
            /// </summary>
            public OrderEType ExitType
            {
                get { return _exitType; }
                set { _exitType = value; OnPropertyChangedExt("ExitType"); }
            }

            [ChangeDependOn("ExitType")]
            public string ExitTypeStr
            {
                get
                {
                    switch (ExitType)
                    {
                        // Only Exit, the default, shows its description. Every other value
                        // shows the placeholder text.
                        case OrderEType.Exit:
                            return EnumExtension.GetEnumDescription(ExitType);
                        default:
                            return "[舊約平倉單交易型態]";
                    }
                }
            }
        }
        #endregion

        #region DataGridView_Key名稱
        /// <summary>
        /// Name of the hidden table column that stores each InventoryState.Key, used to find a
        /// state's row and a row's state.
        /// </summary>
        private const string ROW_DATA_KEY = "#RowDataKey";
        #endregion

        /// <summary>
        /// Each grid row maps back to a state only through the key column, never through row
        /// position.
        /// </summary>
        private InventoryFormViewModel _model = new InventoryFormViewModel();
        /// <summary>
        /// 是否為編輯模式
        /// </summary>
        private bool _isEditMode { get; set; }
        /// <summary>
        /// DataGridView 的現實來源
        /// </summary>
        private DataTable _dgvinventoryDataTable = new DataTable();
        /// <summary>
        /// Fixed choices for the kind combo box, one per InventoryKind value.
        /// </summary>
        private List<ComboBoxModelExt<InventoryKind>> _inventoryKinds = new List<ComboBoxModelExt<InventoryKind>>();
        /// <summary>
        /// A BindingList so that clearing and refilling it in LoadAccRecList updates the account
        /// combo box in place.
        /// </summary>
        private BindingList<ComboBoxModelExt<AccRec>> _accList = new BindingList<ComboBoxModelExt<AccRec>>();

        private StockSetting _setting;
        /// <summary>
        /// 庫存更新模式
        /// </summary>
        private InventoryCommonSetting _inventoryCommonSetting;
        /// <summary>
        /// 資料來源
        /// </summary>
        private InventoryGroup _inventoryGroup;
        /// <summary>
        /// The same collection object as the group's InventoryList; the grid, the button checks and
        /// the test threads all read it under _setting._lock.
        /// </summary>
        private ReadOnlyCollection<InventoryState> _inventoryStateList;

        /// <summary>
        /// Empty means the test threads are not running; ButtonTest_Click uses the length as its
        /// on/off switch.
        /// </summary>
        private Thread[] testThreads = new Thread[0];

        public InventoryForm(StockSetting setting)
        {
            this._setting = setting;
            this._inventoryCommonSetting = _setting.InventoryCommonSetting;
            this._inventoryGroup = _setting.InventoryGroup;
            // The collection handler is attached before the controls exist; it only reaches the
            // grid through LoadInventoryList, which marshals to the UI thread when needed.
            this._inventoryGroup.OnInventoryCollectionChanged += _inventoryGroup_OnInventoryCollectionChanged;
            this._inventoryStateList = _inventoryGroup.InventoryList;

            InitializeComponent();
            InitializeForm();

            // The test button stays hidden and disabled, so its handler cannot be reached from the
            // UI.
            this.Test_Button.Enabled = false;
            this.Test_Button.Visible = false;
        }

        #region Private Method 初始化表單相關
        /// <summary>
        /// 初始化視窗
        /// </summary>
        private void InitializeForm()
        {
            // The view model handler is attached before the bindings below, so the first values
            // pushed by the combo boxes already refresh the button states.
            _model.PropertyChanged += OnModelPropertyChanged;
            PresetDataTable();

            // Binding to the computed text properties lets the labels follow UpdateMethod and
            // ExitType without setting Text by hand.
            lbInventoryUpdate.DataBindings.Add("Text", _model, "UpdateStr", false, DataSourceUpdateMode.OnPropertyChanged);
            lbExitType.DataBindings.Add("Text", _model, "ExitTypeStr", false, DataSourceUpdateMode.OnPropertyChanged);

            cbAccRec.DisplayMember = "Display";
            cbAccRec.ValueMember = "Value";
            // With OnPropertyChanged, selecting an account writes Account on the model at once,
            // which in turn runs CheckAndChangeButtonsStatus.
            cbAccRec.DataBindings.Add("SelectedValue", _model, "Account", false, DataSourceUpdateMode.OnPropertyChanged);
            cbAccRec.DataSource = _accList;

            this._inventoryKinds.Clear();
            // One entry per InventoryKind value, in the order Enum.GetValues returns them.
            var kinds = (from InventoryKind e in Enum.GetValues(typeof(InventoryKind))
                         select new ComboBoxModelExt<InventoryKind>(e));
            this._inventoryKinds.AddRange(kinds);
            this.cbInvKind.DisplayMember = "Display";
            this.cbInvKind.ValueMember = "Value";
            this.cbInvKind.DataSource = _inventoryKinds;
            this.cbInvKind.DataBindings.Add("SelectedValue", _model, "InventoryKind", false, DataSourceUpdateMode.OnPropertyChanged);
            // Typing in the symbol box updates SymbolCode on every keystroke, so button states
            // track partial input.
            this.tbSymbolKey.DataBindings.Add("Text", _model, "SymbolCode", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Order matters here: accounts and settings are loaded before the grid, and the
        /// subscription call at the end also rebuilds the table.
        /// </summary>
        private void InventoryForm_Load(object sender, EventArgs e)
        {
            LoadAccRecList();
            LoadInventoryCommonSetting();
            LoadInventoryList();
            if (!this._isEditMode)
            {
                // Not editing: every state is passed as added, so each one is subscribed for live
                // cell updates.
                _inventoryGroup_OnInventoryCollectionChanged(_inventoryStateList.ToArray(), new InventoryState[0]);
            }
            else
            {
                // Editing: every state is passed as removed, so live updates stop and cannot
                // overwrite a quantity the user is entering.
                _inventoryGroup_OnInventoryCollectionChanged(new InventoryState[0], _inventoryStateList.ToArray());
            }
        }
        /// <summary>
        /// 關閉視窗按鈕
        /// </summary>
        private void InventoryForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled and the form is only hidden, so the same instance, its bindings
            // and its subscriptions stay usable; hiding also ends the modal loop started in
            // btn_ModifyInventory_Click.
            e.Cancel = true;
            this.Visible = false;
        }
        /// <summary>
        /// 監聽庫存清單集合改變
        /// </summary>
        private void _inventoryGroup_OnInventoryCollectionChanged(InventoryState[] adds, InventoryState[] Removes)
        {
            // Attaches or detaches the per-state handler, then rebuilds the whole table so added
            // and removed rows show up.
            lock (_setting._lock)
            {
                foreach (var inv in adds)
                {
                    // Removing before adding keeps at most one subscription per state, even when
                    // the same state is passed as added more than once.
                    inv.PropertyChanged -= OnInventoryStatePropertyChanged;
                    inv.PropertyChanged += OnInventoryStatePropertyChanged;
                }
                foreach (var inv in Removes)
                    inv.PropertyChanged -= OnInventoryStatePropertyChanged;
            }
            LoadInventoryList();
        }
        /// <summary>
        /// 監聽庫存清單中屬性改變
        /// </summary>
        private void OnInventoryStatePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property changes can arrive on worker threads; the call is re-posted to the UI
            // thread and this pass returns. If BeginInvoke throws, the exception is dropped and
            // execution continues below on the calling thread.
            if (this.InvokeRequired)
            {
                try
                {
                    if(this != null)
                        this.BeginInvoke(new Action(() => OnInventoryStatePropertyChanged(sender, e)));
                    return;
                }
                catch { }
            }

            lock (_setting._lock)
            {
                //找到相對應的屬性
                var propValue = sender.GetType().GetProperty(e.PropertyName).GetValue(sender, null);
                //尋找對應的列和欄
                var findRow = _dgvinventoryDataTable.Rows.Cast<DataRow>()
                    .Where(r => r[ROW_DATA_KEY].ToString().Equals(((InventoryState)sender).Key))
                    .FirstOrDefault();
                var findColumn = _dgvinventoryDataTable.Columns.Cast<DataColumn>()
                    .Where(c => c.ColumnName.Equals(e.PropertyName))
                    .FirstOrDefault();
                // A property with no matching column, a state without a row, or a null value
                // leaves the table unchanged.
                if (findRow == null || propValue == null || findColumn == null) return;
                // Writing into the bound DataTable updates only that one grid cell, without
                // rebuilding the table.
                findRow.SetField<object>(_dgvinventoryDataTable.Columns.IndexOf(findColumn), propValue);
            }
        }
        /// <summary>
        /// 視窗屬性改變
        /// </summary>
        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckAndChangeButtonsStatus();
        }
        /// <summary>
        /// 預定義表格
        /// </summary>
        private void PresetDataTable()
        {
            //初始化DataGridView與DataTable之間的來源
            _dgvinventoryDataTable = new DataTable();
            // Column names must equal InventoryState property names for the live cell updates to
            // find them, and the Rows.Add call in LoadInventoryList must follow this order.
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

            // The designer's columns are dropped, and binding the table generates one grid column
            // per table column in table order.
            dgvInventory.Columns.Clear();
            dgvInventory.DataSource = _dgvinventoryDataTable;
            this.dgvInventory.Columns["Account"].HeaderText = "帳戶";
            this.dgvInventory.Columns["SymbolCode"].HeaderText = "商品ID";
            this.dgvInventory.Columns["KindText"].HeaderText = "庫存種類";
            this.dgvInventory.Columns["SideText"].HeaderText = "買/賣";
            this.dgvInventory.Columns["Quantity"].HeaderText = "庫存數量";
            this.dgvInventory.Columns["BookingQuantity"].HeaderText = "預扣數量";
            this.dgvInventory.Columns["MonthModel"].HeaderText = "轉倉交易月份模組";
            this.dgvInventory.Columns["SwitchTime"].HeaderText = "轉倉時間";
            this.dgvInventory.Columns["StateText"].HeaderText = "狀態";
            // The Message text column is swapped for a disable-able button column bound to the
            // same data, and the new column is appended at the end.
            this.dgvInventory.Columns.RemoveAt(this.dgvInventory.Columns["Message"].Index);

            var buttonCol = new WinFormExtLib.DataGridViewExt.DataGridViewDisableButtonColumn();
            buttonCol.HeaderText = "作業/訊息";
            buttonCol.ValueType = typeof(string);
            buttonCol.DataPropertyName = "Message";
            this.dgvInventory.Columns.Add(buttonCol);
            buttonCol.Visible = false;

            this.dgvInventory.Columns["BookingQuantity"].Visible = false;
            this.dgvInventory.Columns["MonthModel"].Visible = false;
            this.dgvInventory.Columns["SwitchTime"].Visible = false;
            this.dgvInventory.Columns["StateText"].Visible = false;
            this.dgvInventory.Columns[ROW_DATA_KEY].Visible = false;

            // After that swap the grid order is Account 0 through StateText 8, the key column 9
            // and the button column 10, so indexes 5 to 9 are the hidden columns given zero width.
            this.dgvInventory.Columns[0].Width = 200;
            this.dgvInventory.Columns[1].Width = 180;
            this.dgvInventory.Columns[2].Width = 130;
            this.dgvInventory.Columns[3].Width = 110;
            this.dgvInventory.Columns[4].Width = 130;
            this.dgvInventory.Columns[5].Width = 0;
            this.dgvInventory.Columns[6].Width = 0;
            this.dgvInventory.Columns[7].Width = 0;
            this.dgvInventory.Columns[8].Width = 0;
            this.dgvInventory.Columns[9].Width = 0;
            foreach (DataGridViewColumn col in dgvInventory.Columns)
            {
                // Everything starts read-only; EditMode later opens the Quantity column alone.
                col.ReadOnly = true;
            }
        }
        #endregion
        #region Private Method 顯示庫存列表
        /// <summary>
        /// Rebuilds every row from the current state list; called from the UI thread directly or
        /// re-posted to it.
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
                //更新DataGridView部分
                this._dgvinventoryDataTable.Rows.Clear();
                foreach (var item in this._inventoryStateList)
                {
                    // Values are passed in the table's column order, ending with Key for the
                    // hidden lookup column.
                    this._dgvinventoryDataTable.Rows.Add(item.Account, item.SymbolCode,
                        item.KindText, item.SideText,
                        item.Quantity, item.BookingQuantity, item.MonthModel, item.SwitchTime,
                        item.StateText, item.Message, item.Key);
                }
            }
        }
        #endregion
        #region Private Method 儲存帳號清單
        /// <summary>
        /// 更新帳號清單
        /// </summary>
        private void LoadAccRecList()
        {
            // Asks the setting to reload its accounts and then copies them into the combo box list
            // under the shared lock.
            lock (_setting._lock)
            {
                this._accList.Clear();
                _setting.LoadAccList();
                foreach (var acc in _setting.AccList)
                    this._accList.Add(new ComboBoxModelExt<AccRec>(acc));
            }
        }
        #endregion
        #region Private Method 切換編輯模式
        /// <summary>
        /// Switches panels and buttons between viewing and editing, and in edit mode makes only the
        /// Quantity column editable.
        /// </summary>
        private void EditMode(bool editing)
        {
            this._isEditMode = editing;
            this.pTop.Visible = !editing;
            this.pBottom.Visible = editing;
            this.pBottom.Enabled = editing;
            this.btnSaveEdit.Visible = editing;
            this.btn_ClearZero.Visible = !editing;
            this.btn_ModifyInventory.Enabled = !editing;
            this.btn_ChangeSetting.Visible = !editing;
            //允許在畫面上編輯
            lock (_setting._lock)
            {
                dgvInventory.Columns["Quantity"].ReadOnly = !editing;
            }

            // Same subscription switch as in InventoryForm_Load: live updates while viewing, none
            // while editing.
            if (!this._isEditMode)
            {
                _inventoryGroup_OnInventoryCollectionChanged(_inventoryStateList.ToArray(), new InventoryState[0]);
            }
            else
            {
                _inventoryGroup_OnInventoryCollectionChanged(new InventoryState[0], _inventoryStateList.ToArray());
            }
        }
        #endregion
        #region Private Method 檢查按鈕之間的互斥性

        /// <summary>
        /// Sets the three editor buttons from the selected row's state and the editor inputs; it
        /// does nothing outside edit mode.
        /// </summary>
        private void CheckAndChangeButtonsStatus()
        {
            if (!this._isEditMode) return;

            var row = dgvInventory.CurrentRow;
            InventoryState inv = (row != null) ? GetInventoryStateByCurrentRow(row) : null;

            // No state is selected: Add is offered only when an account is chosen and a symbol is
            // typed.
            if (inv == null)
            {//查無符合目前條件的庫存
                if (this._model.Account != null && !string.IsNullOrEmpty(this._model.SymbolCode))
                {//編輯初始值表單有效性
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
            else
            {//查有符合目前條件的庫存
                // The inputs equal the selected state, so there is nothing to add, rename or jump
                // to. The comparison uses the symbol text exactly as typed.
                if (this._model.Account?.AccKey == inv.Account.AccKey &&
                    this._model.InventoryKind == inv.Kind &&
                    this._model.SymbolCode == inv.SymbolCode)
                {
                    btnChgKey.Enabled = false;
                    btnAdd.Enabled = false;
                    btnGoto.Enabled = false;
                }
                else
                {
                    // The inputs name another existing state, so only Goto is enabled. For
                    // example, with row A/X selected and A/Y already present, typing Y enables
                    // Goto alone.
                    if (_inventoryStateList.Any(o => this._model.Account?.AccKey == o.Account.AccKey &&
                        this._model.InventoryKind == o.Kind && this._model.SymbolCode == o.SymbolCode))
                    {
                        btnChgKey.Enabled = false;
                        btnAdd.Enabled = false;
                        btnGoto.Enabled = true;
                    }
                    else
                    {
                        // The inputs name no existing state, so the selected state can be renamed
                        // to them or a new one added.
                        btnChgKey.Enabled = true;
                        btnAdd.Enabled = true;
                        btnGoto.Enabled = false;
                    }
                }
            }
        }
        #endregion
        #region Private Method 讀出庫存更新方式
        /// <summary>
        /// 讀出庫存更新設定
        /// </summary>
        private void LoadInventoryCommonSetting()
        {
            lock (_setting._lock)
            {
                this._model.UpdateMethod = this._inventoryCommonSetting.UpdateMode;
                this._model.ExitType = this._inventoryCommonSetting.ExitType;
            }
        }
        #endregion

        #region Private Method 指向並反白某一列
        /// <summary>
        /// 以編輯器的帳號、商品、商品種類指定並反白
        /// </summary>
        private void CurrentToRow(string account, string symbol, InventoryKind kind)
        {
            // Selects the grid row of the state with this account key, symbol and kind; this only
            // applies in edit mode and does nothing when no such state exists.
            if (!this._isEditMode) return;

            //先找出這個帳號、商品、商品種類的庫存
            var findInv = _inventoryStateList.Where(o => o.Account.AccKey == account &&
                                                         o.SymbolCode == symbol &&
                                                         o.Kind == kind).FirstOrDefault();
            if (findInv == null) return;

            //找到對應的Key位於第幾列
            int shouldBeRow = -1;
            // The row is found through the hidden key column, because the row order comes from the
            // list at the last rebuild.
            foreach (DataGridViewRow r in this.dgvInventory.Rows)
            {
                if (r.Cells[ROW_DATA_KEY].Value.ToString().Equals(findInv.Key))
                {
                    shouldBeRow = r.Index;
                    break;
                }
            }

            // Setting CurrentCell raises CurrentCellChanged, which copies the row's values into
            // the editor inputs.
            if (shouldBeRow >= 0 && shouldBeRow < dgvInventory.Rows.Count)
                this.dgvInventory.CurrentCell = this.dgvInventory[0, shouldBeRow];
            CheckAndChangeButtonsStatus();
        }
        /// <summary>
        /// 依照DataGridView目前點選的列，讀出Inventory State物件
        /// </summary>
        private InventoryState GetInventoryStateByCurrentRow(Object raw)
        {
            // Accepts any object and returns null unless it is a grid row whose key matches a
            // state in the list.
            lock (_setting._lock)
            {
                if (raw is DataGridViewRow)
                {
                    var row = raw as DataGridViewRow;
                    object key = null;
                    if (row != null && row.DataGridView.Columns.Contains(ROW_DATA_KEY))
                        key = row.Cells[ROW_DATA_KEY].Value;

                    if (key == null) return null;
                    return this._inventoryStateList.Where(c => c.Key == key.ToString()).FirstOrDefault();
                }
                return null;
            }
        }
        /// <summary>
        /// 當Focus Cell有變動時
        /// </summary>
        private void dgvInventory_CurrentCellChanged(object sender, EventArgs e)
        {
            // In edit mode, selecting a row loads its account, kind and symbol into the editor;
            // each setter refreshes the button states.
            if (!this._isEditMode) return;

            var row = dgvInventory.CurrentRow;
            if (row == null) return;

            var inv = GetInventoryStateByCurrentRow(row);
            if (inv != null)
            {
                this._model.Account = inv.Account;
                this._model.InventoryKind = inv.Kind;
                this._model.SymbolCode = inv.SymbolCode;
            }
        }
        /// <summary>
        /// 當Cell+-數值，應該可以修改
        /// </summary>
        private void dgvInventory_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Attached to CellEndEdit; it acts only on Quantity cells in edit mode.
            if (!this._isEditMode || dgvInventory.CurrentRow == null ||
                dgvInventory.Columns[e.ColumnIndex] != dgvInventory.Columns["Quantity"])
                return;

            var row = dgvInventory.CurrentRow;
            bool save = false;
            lock (_setting._lock)
            {
                InventoryState inv = GetInventoryStateByCurrentRow(row);
                if (inv != null)
                {
                    int quantity;
                    // Text that does not parse as an int leaves quantity at 0, and that 0 is
                    // assigned.
                    int.TryParse(row.Cells["Quantity"].Value.ToString(), out quantity);
                    inv.Quantity = quantity;
                    // For the TwStk market the assigned value is then overwritten by RealQuantity
                    // multiplied by 1000.
                    if (inv.Symbol.Market == MarketType.TwStk)
                        inv.Quantity = inv.RealQuantity * 1000;
                    save = true;
                }
            }

            // In edit mode the states are unsubscribed, so the table must be rebuilt for the new
            // quantity to show.
            if (save)
                LoadInventoryList();
        }
        /// <summary>
        /// 跳至設定的帳號、類型、商品代號
        /// </summary>
        private void btnGoto_Click(object sender, EventArgs e)
        {
            try
            {
                // The typed symbol goes through Symbol so that M_Code is used for the lookup; any
                // exception, including one from a missing account, ends in the message box.
                Symbol sym = new Symbol(this._model.SymbolCode);

                CurrentToRow(this._model.Account.AccKey, sym.M_Code, this._model.InventoryKind);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("錯誤的商品資訊:{0}", ex.Message));
            }

        }
        /// <summary>
        /// 更改鍵值
        /// </summary>
        private void btnChgKey_Click(object sender, EventArgs e)
        {
            try
            {
                InventoryState inv = GetInventoryStateByCurrentRow(this.dgvInventory.CurrentRow);
                Symbol sym = new Symbol(this._model.SymbolCode);

                // A key change happens only when a row is selected and no state already uses the
                // target account, symbol and kind; either way the target row is then selected.
                if (inv != null &&
                    this._setting.GetInventoryState(this._model.Account.AccKey, sym.M_Code, this._model.InventoryKind) == null)
                {
                    this._setting.ChangeInventoryKey(inv, this._model.Account, new Symbol(this._model.SymbolCode), this._model.InventoryKind);
                }
                CurrentToRow(this._model.Account.AccKey, sym.M_Code, this._model.InventoryKind);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("錯誤的商品資訊:{0}", ex.Message));
            }
        }
        /// <summary>
        /// 新增鍵值
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Creates an inventory entry for the editor inputs through the setting and then
            // selects its row.
            var findAcc = this._model.Account;
            var findSym = new Symbol(this._model.SymbolCode);
            var findKind = this._model.InventoryKind;
            this._setting.SetInventory(findAcc, findSym, findKind);
            CurrentToRow(findAcc.AccKey, findSym.M_Code, findKind);
        }
        /// <summary>
        /// 修改更新方式
        /// </summary>
        private void btn_ChangeSetting_Click(object sender, EventArgs e)
        {
            // The settings dialog is modal; after it closes, the labels are reloaded and each
            // state reloads its switch mode.
            this._setting.ShowInventoryUpdateFormDialog();
            LoadInventoryCommonSetting();
            foreach (var item in this._inventoryStateList)
                item.ReloadSwitchMod();
        }
        /// <summary>
        /// 清除雜訊
        /// </summary>
        private void btn_ClearZero_Click(object sender, EventArgs e)
        {
            // Removal is done by the setting; this form adds no refresh step of its own.
            this._setting.ClearEmptyInventory();
        }
        /// <summary>
        /// 庫存部位設定啟用
        /// </summary>
        private void btn_ModifyInventory_Click(object sender, EventArgs e)
        {
            // The form must be hidden before ShowDialog, which cannot be called on a visible form.
            // The call blocks until the form is hidden again, and only then is it shown normally
            // and taken out of edit mode.
            this.LoadAccRecList();
            CheckAndChangeButtonsStatus();
            this.Visible = false;
            EditMode(true);
            this.ShowDialog();
            this.Visible = true;
            EditMode(false);
        }
        /// <summary>
        /// 儲存修改
        /// </summary>
        private void btnSaveEdit_Click(object sender, EventArgs e)
        {
            // Close goes through FormClosing, which hides the form; saving and the table rebuild
            // still run here before the modal call in btn_ModifyInventory_Click returns.
            this.Close();
            this._setting.SaveInventoryState();
            LoadInventoryList();
            
        }

        //測試用
        private void ButtonTest_Click(object sender, EventArgs e)
        {
            // The first click starts ten background threads and the next click aborts them all and
            // empties the array.
            if (testThreads.Length == 0)
            {
                testThreads = new Thread[10];
                for (int i = 0; i < testThreads.Length; i++)
                {
                    testThreads[i] = new Thread(() =>
                    {
                        Random rnd = new Random();
                        while (true)
                        {
                            lock (_setting._lock)
                            {
                                // Picks one of the first ten states and sets its quantity to a
                                // random multiple of 1000 from -5000 to 4000, then sleeps 5 to 24
                                // ms.
                                int index = rnd.Next(0, 10);
                                int value = rnd.Next(-5, 5);
                                InventoryState inv = null;
                                if (this._inventoryStateList.Count > index)
                                    inv = this._inventoryStateList[index];
                                if (inv != null)
                                    inv.Quantity = value * 1000;
                            }
                            Thread.Sleep(rnd.Next(5, 25));
                        }
                    });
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
                testThreads = new Thread[0];
            }
        }

        /// <summary>
        /// Before a Quantity cell is edited, its text is replaced with the state's Quantity,
        /// negated for the Sell side; for example, 3000 on a Sell state shows as -3000.
        /// </summary>
        private void dgvInventory_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (!this._isEditMode || dgvInventory.CurrentRow == null ||
                dgvInventory.Columns[e.ColumnIndex] != dgvInventory.Columns["Quantity"])
                return;

            var dgv = sender as DataGridView;
            if (dgv == null) return;
            var row = dgv.CurrentRow;
            var cell = row.Cells[e.ColumnIndex];
            lock (_setting._lock)
            {
                var inv = GetInventoryStateByCurrentRow(row);
                if (inv != null)
                {
                    int val = inv.Quantity;
                    if (inv.Side == OrderSide.Sell)
                        val = val * -1;
                    cell.Value = val.ToString();
                }
            }
        }
        #endregion
    }
}
