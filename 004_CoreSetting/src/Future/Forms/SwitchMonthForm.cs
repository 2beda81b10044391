/*
 * Edits three parts of a futures setting object: month-switch groups, per-account roll-over rows,
 * and the inventory update mode, each on its own tab. Each part runs the same cycle: a Load method
 * copies the stored settings into view models bound to the controls, and change events on those
 * models set a dirty flag that enables that tab's save and restore buttons. A Write method copies
 * the valid rows back into the setting object and clears the flag, and SaveSetting then persists
 * the whole object. Switching tabs, closing and exporting all pass through
 * CheckAndSaveSettingChanged, which offers to save pending edits or cancels the action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Core.BaseBroker;
using Core.Setting.Future.SwitchInventory;
using Core.Setting.Future.SwitchMonth;
using Core.Setting.Inventory;

namespace Core.Setting.Future.Forms
{
	public partial class SwitchMonthForm : Form
    {
        /// <summary>
        /// Fallback switch time. It is the starting value of every new group and inventory row, and
        /// it replaces a group time that fails validation on write.
        /// </summary>
        private static string _DEFAULT_SWITCH_TIME = "13:26";

        /// <summary>
        /// The setting object and its three parts. Load methods read these parts and Write methods
        /// clear and refill them in place, so the setting object sees the edits without being
        /// replaced.
        /// </summary>
        private FutureSetting _setting = null;
        private SwitchMonthGroupList _switchMonthList = null;
        private SwitchInventoryGroup _inventoryGroup = null;
        private InventoryCommonSetting _commonSetting = null;

        /// <summary>
        /// One entry per SiSwitchMode and per SiMarket value, filled by InitializeComboBoxContent.
        /// They serve as the item lists of the two combo-box columns in the inventory grid.
        /// </summary>
        private List<ComboBoxModelExt<SiSwitchMode>> _siSwitchModes = new List<ComboBoxModelExt<SiSwitchMode>>();
        private List<ComboBoxModelExt<SiMarket>> _siMarkets = new List<ComboBoxModelExt<SiMarket>>();
        /// <summary>
        /// Account keys taken from _setting.AccList and refilled on each inventory load. They are
        /// the choices in the account picker menu.
        /// </summary>
        private BindingList<string> _accountList = new BindingList<string>();
        /// <summary>
        /// One view model per month-switch group. The group combo box binds to this list, and the
        /// grid shows the Settings of whichever entry is selected.
        /// </summary>
        private BindingList<SwitchMonthGroupViewModel> _switchMonthGroupModels = new BindingList<SwitchMonthGroupViewModel>();
        private BindingList<SwitchInventoryViewModel> _switchInventoryModels = new BindingList<SwitchInventoryViewModel>();
        private InventoryCommonViewModel _inventoryModel = new InventoryCommonViewModel();
        /// <summary>
        /// Source of the month grid. ReadSwitchMonthSetting points its DataSource at the selected
        /// group's Settings list, so the grid edits that group directly.
        /// </summary>
        private BindingSource _dgvSwitchMonthGroupSource = new BindingSource();
        private BindingSource _dgvSwitchInventorySource = new BindingSource();
        /// <summary>
        /// One context menu shared by both cell pickers. Every opening clears and rebuilds its
        /// items.
        /// </summary>
        private ContextMenuStrip _cellMenu = new ContextMenuStrip();
        /// <summary>
        /// Combo index to reselect after a restore, or -1 for none. btnSmCancel_Click sets it only
        /// for the length of one reload.
        /// </summary>
        private int _restoreIndex = -1;

        private bool _isSwitchMonthChanged = false;
        /// <summary>
        /// Dirty flag for the month tab. The setter keeps the save and restore buttons enabled
        /// exactly while edits are unsaved, and CheckAndSaveSettingChanged reads the flag.
        /// </summary>
        private bool _IsSwitchMonthChanged
        {
            get => _isSwitchMonthChanged;
            set
            {
                _isSwitchMonthChanged = value;
                btnSmSave.Enabled = value;
                btnSmCancel.Enabled = value;
            }
        }

        private bool _isSwitchInventoryChanged = false;
        /// <summary>
        /// Dirty flag for the inventory tab, with the same button coupling as the month flag.
        /// </summary>
        private bool _IsSwitchInventoryChanged
        {
            get => _isSwitchInventoryChanged;
            set
            {
                _isSwitchInventoryChanged = value;
                btnSiSave.Enabled = value;
                btnSiCancel.Enabled = value;
            }
        }

        private bool _isInventoryCommonChanged = false;
        /// <summary>
        /// Dirty flag for the update-mode tab, with the same button coupling as the month flag.
        /// </summary>
        private bool _IsInventoryCommonChanged
        {
            get => _isInventoryCommonChanged;
            set
            {
                _isInventoryCommonChanged = value;
                btnCsSave.Enabled = value;
                btnCsCancel.Enabled = value;
            }
        }

        /// <summary>
        /// InitializeComponent must run first because the later steps configure its controls.
        /// InitializeComboBoxContent must come before InitializeSwitchInventoryForm because the
        /// grid's combo columns take those lists as their DataSource. No setting data is loaded
        /// here; SwitchMonthForm_Load does that.
        /// </summary>
        public SwitchMonthForm(FutureSetting setting)
        {
            _setting = setting;
            _switchMonthList = _setting.SwitchMonthGroupList;
            _inventoryGroup = _setting.SwitchInventoryGroup;
            _commonSetting = _setting.InventoryCommonSetting;

            InitializeComponent();
            InitializeComboBoxContent();
            InitializeSwitchForm();
            InitializeSwitchInventoryForm();
            InitializeInventoryCommonSettingForm();
        }

        /// <summary>
        /// Rebuilds both combo lists. Clearing them first keeps a second call from duplicating
        /// entries.
        /// </summary>
        private void InitializeComboBoxContent()
        {
            //轉倉方式
            _siSwitchModes.Clear();
            // Produces one entry per enum value, in the order Enum.GetValues returns them.
            var siSwitchModes = Enum.GetValues(typeof(SiSwitchMode)).Cast<SiSwitchMode>().Select(e => new ComboBoxModelExt<SiSwitchMode>(e));
            _siSwitchModes.AddRange(siSwitchModes);

            //商品市場設定
            _siMarkets.Clear();
            var siMarkets = Enum.GetValues(typeof(SiMarket)).Cast<SiMarket>().Select(e => new ComboBoxModelExt<SiMarket>(e));
            _siMarkets.AddRange(siMarkets);
        }
        #region 交易月份模組轉換相關事件

        private void InitializeSwitchForm()
        {
            // Name is both the display text and the value, so a group's name is its key;
            // WriteSwitchMonthSetting uses it as the key in _switchMonthList.
            this.cbSwitchMonthGroup.DisplayMember = nameof(SwitchMonthGroupViewModel.Name);
            this.cbSwitchMonthGroup.ValueMember = nameof(SwitchMonthGroupViewModel.Name);
            this.cbSwitchMonthGroup.DataSource = _switchMonthGroupModels;

            // The columns are built in the designer. Turning off AutoGenerateColumns stops the
            // grid from adding a column per property, and the DataPropertyName lines below link
            // each designer column to a SwitchMonthViewModel property.
            this.dgvSwitchMonth.AutoGenerateColumns = false;
            this.dgvSwitchMonth.DataSource = _dgvSwitchMonthGroupSource;
            // AddingNew gives the grid's new row a model already wired to change events.
            // ListChanged marks the month tab dirty whenever rows are added, removed or reset.
            this._dgvSwitchMonthGroupSource.AddingNew += OnSwitchMonthGroupSourceAddingNew;
            this._dgvSwitchMonthGroupSource.ListChanged += OnDgvSwitchInventorySourceChanged;

            this.dgvColumn_smBeginDate.DataPropertyName = nameof(SwitchMonthViewModel.NewStartDate);
            this.dgvColumn_smBeforeMonthSwitchDate.DataPropertyName = nameof(SwitchMonthViewModel.RollOverDate);
            this.dgvColumn_smNewSymbolYearMonth.DataPropertyName = nameof(SwitchMonthViewModel.NewMonth);
        }

        /// <summary>
        /// Runs when the user starts a new grid row. The row gets a blank, subscribed model, and
        /// the tab is marked dirty at once.
        /// </summary>
        private void OnSwitchMonthGroupSourceAddingNew(object sender, AddingNewEventArgs e)
        {
            e.NewObject = CreateSwitchMonthViewModel();
            SwitchMonthChanged();
        }

        private void OnDgvSwitchInventorySourceChanged(object sender, ListChangedEventArgs e)
        {
            SwitchMonthChanged();
        }
        #endregion 交易月份模組轉換相關事件

        #region 轉倉設定相關事件

        /// <summary>
        /// The inventory grid's source points at _switchInventoryModels once and keeps it. The
        /// month grid, by contrast, gets a new list on every group change.
        /// </summary>
        private void InitializeSwitchInventoryForm()
        {
            this.dgvSwitchInventory.AutoGenerateColumns = false;
            this.dgvSwitchInventory.DataSource = _dgvSwitchInventorySource;
            this._dgvSwitchInventorySource.DataSource = _switchInventoryModels;
            this._dgvSwitchInventorySource.AddingNew += OnSwtichInventorySourceAddingNew;
            this._dgvSwitchInventorySource.ListChanged += OnSwitchInventorySourceListChanged;

            this.dgvColumn_siAccount.DataPropertyName = nameof(SwitchInventoryViewModel.Account);
            this.dgvColumn_siSymbol.DataPropertyName = nameof(SwitchInventoryViewModel.Symbol);
            this.dgvColumn_siMonthMode.DataPropertyName = nameof(SwitchInventoryViewModel.SwitchMonthName);

            // The combo columns show Display and store Value, so each cell holds the enum value
            // itself. That value lands in SwitchMode or SiMarket.
            this.dgvColumn_siSwtichMethod.DisplayMember = nameof(ComboBoxModelExt<SiSwitchMode>.Display);
            this.dgvColumn_siSwtichMethod.ValueMember = nameof(ComboBoxModelExt<SiSwitchMode>.Value);
            this.dgvColumn_siSwtichMethod.DataSource = _siSwitchModes;
            this.dgvColumn_siSwtichMethod.DataPropertyName = nameof(SwitchInventoryViewModel.SwitchMode);

            this.dgvColumn_siMarket.DisplayMember = nameof(ComboBoxModelExt<SiMarket>.Display);
            this.dgvColumn_siMarket.ValueMember = nameof(ComboBoxModelExt<SiMarket>.Value);
            this.dgvColumn_siMarket.DataSource = _siMarkets;
            this.dgvColumn_siMarket.DataPropertyName = nameof(SwitchInventoryViewModel.SiMarket);

            this.dgvColumn_siSwitchTime.DataPropertyName = nameof(SwitchInventoryViewModel.SwitchTime);
        }

        /// <summary>
        /// Same role as the month-row handler: new rows get a subscribed model, and the inventory
        /// tab is marked dirty.
        /// </summary>
        private void OnSwtichInventorySourceAddingNew(object sender, AddingNewEventArgs e)
        {
            e.NewObject = CreateSwitchInventoryViewModel();
            SwitchInventoryChanged();
        }

        private void OnSwitchInventorySourceListChanged(object sender, ListChangedEventArgs e)
        {
            SwitchInventoryChanged();
        }
        #endregion 轉倉設定相關事件

        #region 庫存更新方式 相關事件

        /// <summary>
        /// Both radios bind to the same UpdateMode, each with its own enum value. Checking one
        /// writes its value; the Format handler then shows the other as unchecked, and
        /// PropertyChanged marks the tab dirty.
        /// </summary>
        private void InitializeInventoryCommonSettingForm()
        {
            _inventoryModel.PropertyChanged += OnInventoryCommonModelChanged;
            this.AddRadioCheckedBinding(rbInventoryUpdateAuto, _inventoryModel, nameof(_inventoryModel.UpdateMode), InventoryUpdate.Auto);
            this.AddRadioCheckedBinding(rbInventoryUpdateHalfAuto, _inventoryModel, nameof(_inventoryModel.UpdateMode), InventoryUpdate.HalfAuto);
        }

        private void OnInventoryCommonModelChanged(object sender, PropertyChangedEventArgs e)
        {
            InventoryCommonModelChanged();
        }

        #endregion

        /// <summary>
        /// Fills all three tabs from the setting object. Each Load method ends by clearing its own
        /// dirty flag.
        /// </summary>
        private void SwitchMonthForm_Load(object sender, EventArgs e)
        {
            LoadSwitchMonthSetting();
            LoadSwitchInventorySetting();
            LoadInventoryCommonSetting();
        }

        #region 交易月份設定

        /// <summary>
        /// With no setting, returns a blank row. Otherwise it copies the three stored values
        /// through the validating setters, so a stored value that fails its pattern becomes
        /// NULLVIEW or "". The subscription makes later edits mark the month tab dirty.
        /// </summary>
        private SwitchMonthViewModel CreateSwitchMonthViewModel(SwitchMonth.SwitchMonth setting = null)
        {
            SwitchMonthViewModel model = new SwitchMonthViewModel();
            if (setting != null)
            {
                model.NewStartDate = setting.NewStartDate_View;
                model.RollOverDate = setting.RollOverDate;
                model.NewMonth = setting.NewMonth;
            }
            model.PropertyChanged += OnSwitchMonthViewModelChanged;
            return model;
        }

        private void OnSwitchMonthViewModelChanged(object sender, PropertyChangedEventArgs e)
        {
            SwitchMonthChanged();
        }

        private void SwitchMonthChanged()
        {
            _IsSwitchMonthChanged = true;
        }

        private void ResetSwitchMonthChanged()
        {
            _IsSwitchMonthChanged = false;
        }

        /// <summary>
        /// Unsubscribes the old group and row models first, so discarded objects can no longer mark
        /// the tab dirty. It then builds one group view model per entry in _switchMonthList.
        /// </summary>
        private void LoadSwitchMonthSetting()
        {
            if (_switchMonthGroupModels.Count > 0)
            {
                foreach (var model in _switchMonthGroupModels)
                {
                    model.PropertyChanged -= OnSwitchMonthViewModelChanged;
                    if (model.Settings != null)
                    {
                        foreach (var setting in model.Settings)
                        {
                            setting.PropertyChanged -= OnSwitchMonthViewModelChanged;
                        }
                    }
                }
                _switchMonthGroupModels.Clear();
            }
            // 解析使用者設定，填入 _switchMonthGroupModels
            foreach (var grp in _switchMonthList)
            {
                var viewmodels = new List<SwitchMonthViewModel>();
                // grp.Value is the group's collection of SwitchMonth items; it also carries the
                // group's SwitchTime.
                foreach (var settingItem in grp.Value)
                {
                    var viewmodel = CreateSwitchMonthViewModel(settingItem);
                    viewmodels.Add(viewmodel);
                }
                var nameGroupViewModel = new SwitchMonthGroupViewModel()
                {
                    Name = grp.Key,
                    SwitchTime = grp.Value.SwitchTime,
                    Settings = viewmodels
                };
                nameGroupViewModel.PropertyChanged += OnSwitchMonthViewModelChanged;
                _switchMonthGroupModels.Add(nameGroupViewModel);
            }
            // ReadSwitchMonthSetting rebinds the grid, which can raise ListChanged and set the
            // flag. Resetting the flag afterwards leaves a freshly loaded tab clean.
            ReadSwitchMonthSetting();
            ResetSwitchMonthChanged();
        }

        /// <summary>
        /// Rebuilds _switchMonthList from every group view model, not only the selected one. The
        /// clear means any group absent from the view list is dropped from the setting.
        /// </summary>
        private void WriteSwitchMonthSetting()
        {
            _switchMonthList.Clear();
            foreach (var viewmodel in _switchMonthGroupModels)
            {
                var mgroup = new SwitchMonthGroup();
                foreach (var item in viewmodel.Settings)
                {
                    // A row is kept only if it has both RollOverDate and NewMonth. A blank new row
                    // or a half-filled row is left out without notice, while NewStartDate may stay
                    // NULLVIEW.
                    if (!string.IsNullOrEmpty(item.RollOverDate) && !string.IsNullOrEmpty(item.NewMonth))
                    {
                        var model = new SwitchMonth.SwitchMonth();
                        model.NewStartDate_View = item.NewStartDate;
                        model.RollOverDate = item.RollOverDate;
                        model.NewMonth = item.NewMonth;
                        mgroup.Add(model);
                    }
                }

                // Normalizes the group time. For example, "08:30" passes both checks and stays
                // "08:30"; "8:30" fails the two-digit pattern and becomes "13:26"; null becomes ""
                // and then the default. The result is written back to the view model, so the text
                // box shows the stored value.
                var valtime = viewmodel.SwitchTime ?? "";
                var timeReg = new Regex("^[0-9]{2}:[0-9]{2}$");
                var t = new TimeSpan();
                if (timeReg.IsMatch(valtime) && TimeSpan.TryParse(valtime, out t))
                {
                    viewmodel.SwitchTime = $"{t.Hours:00}:{t.Minutes:00}";
                }
                else
                {
                    viewmodel.SwitchTime = _DEFAULT_SWITCH_TIME;
                }
                mgroup.SwitchTime = viewmodel.SwitchTime;

                _switchMonthList.Add(viewmodel.Name, mgroup);
            }
            _setting.UpdateCurrentOrderSettingSymbol();
            ResetSwitchMonthChanged();
        }

        /// <summary>
        /// Picks the group to show. A valid restore index wins; otherwise the current selection is
        /// kept, or the first group is chosen. With no groups the method returns early and leaves
        /// the grid as it was.
        /// </summary>
        private void ReadSwitchMonthSetting()
        {
            if (_restoreIndex != -1 && _restoreIndex < this.cbSwitchMonthGroup.Items.Count)
            {
                this.cbSwitchMonthGroup.SelectedIndex = _restoreIndex;
            }
            else if (this.cbSwitchMonthGroup.SelectedItem == null)
            {
                if (this.cbSwitchMonthGroup.Items.Count > 0)
                {
                    this.cbSwitchMonthGroup.SelectedIndex = 0;
                }
                else
                {
                    return;
                }
            }
            SwitchMonthGroupViewModel groupModel = this.cbSwitchMonthGroup.SelectedItem as SwitchMonthGroupViewModel;
            // If the selected item is not a group view model, the grid is disabled and its source
            // gets null.
            this.dgvSwitchMonth.Enabled = groupModel != null;
            this._dgvSwitchMonthGroupSource.DataSource = groupModel?.Settings;
            // Mono's grid maps its columns to the row properties only when its DataSource is set,
            // so the grid is bound again once the source holds the rows.
            this.dgvSwitchMonth.DataSource = null;
            this.dgvSwitchMonth.DataSource = _dgvSwitchMonthGroupSource;

            // The time box binds only to the selected group; the old binding is cleared first so
            // Text never has two bindings. OnPropertyChanged pushes each keystroke into
            // SwitchTime, which marks the tab dirty. The raw text is stored here and is validated
            // only in WriteSwitchMonthSetting.
            var binding = new Binding(nameof(this.tbSwitchTime.Text), groupModel, nameof(groupModel.SwitchTime), false, DataSourceUpdateMode.OnPropertyChanged);
            this.tbSwitchTime.DataBindings.Clear();
            this.tbSwitchTime.DataBindings.Add(binding);
        }

        /// <summary>
        /// A new group starts with one blank row so the grid has a row to edit. The group exists
        /// only in the view list until it is written.
        /// </summary>
        private void AddSwitchMonthGroupViewModel(string name)
        {
            var emptyModel = CreateSwitchMonthViewModel();
            var groupModel = new SwitchMonthGroupViewModel();
            groupModel.Name = name;
            groupModel.Settings.Add(emptyModel);
            _switchMonthGroupModels.Add(groupModel);
            ReadSwitchMonthSetting();
            SwitchMonthChanged();
        }

        /// <summary>
        /// Removes the group only from the view list. _switchMonthList changes on the next write.
        /// </summary>
        private void RemoveSwitchMonthGroupViewModel()
        {
            SwitchMonthGroupViewModel groupModel = this.cbSwitchMonthGroup.SelectedItem as SwitchMonthGroupViewModel;
            if (groupModel != null)
            {
                _switchMonthGroupModels.Remove(groupModel);
                SwitchMonthChanged();
            }
        }
        #endregion

        #region 交易月份模組轉換 相關控制項事件

        private void btnSmAdd_Click(object sender, EventArgs e)
        {
            // The name entered in the input box becomes the new group's Name.
            AddMode("交易月份模組", AddSwitchMonthGroupViewModel);
        }

        private void btnSmDelete_Click(object sender, EventArgs e)
        {
            // The combo text, which is the selected group's name, appears in the confirmation
            // prompt.
            DeleteMode(cbSwitchMonthGroup.Text, RemoveSwitchMonthGroupViewModel);
        }

        /// <summary>
        /// Import writes straight into _switchMonthList. LoadSwitchMonthSetting then rebuilds the
        /// view models from it, discarding unsaved edits on this tab, and SaveSetting persists the
        /// result. The reload and save run even when the file dialog is cancelled.
        /// </summary>
        private void btnSmImport_Click(object sender, EventArgs e)
        {
            ImportData("交易月份模組", _switchMonthList);
            LoadSwitchMonthSetting();
            SaveSetting();
        }

        private void btnSmExport_Click(object sender, EventArgs e)
        {
            // Export serializes _switchMonthList, not the view models, so pending edits must be
            // written first. If the user declines to save, nothing is exported.
            if (CheckAndSaveSettingChanged())
            {
                ExportData("交易月份模組", _switchMonthList);
            }
        }

        private void btnSmSave_Click(object sender, EventArgs e)
        {
            WriteSwitchMonthSetting();
            SaveSetting();
        }

        private void btnSmCancel_Click(object sender, EventArgs e)
        {
            // The Clear inside LoadSwitchMonthSetting resets the combo selection. The index is
            // therefore remembered, reapplied by ReadSwitchMonthSetting, and cleared so later
            // loads select normally.
            _restoreIndex = this.cbSwitchMonthGroup.SelectedIndex;
            LoadSwitchMonthSetting();
            _restoreIndex = -1;
        }

        /// <summary>
        /// Changing the group rebinds both the grid and the time box to the new group.
        /// </summary>
        private void smGroupSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            ReadSwitchMonthSetting();
        }

        #endregion

        #region 轉倉設定

        /// <summary>
        /// Reloads the accounts from the setting object on each call, so a restore also picks up
        /// the current account list.
        /// </summary>
        private void LoadAccountList()
        {
            _setting.LoadAccList();
            _accountList.Clear();
            foreach(AccRec acc in _setting.AccList)
            {
                _accountList.Add(acc.AccKey);
            }
        }

        /// <summary>
        /// Copies a stored row through the setters, so SwitchTime is normalized on load. The
        /// subscription makes later edits mark the inventory tab dirty.
        /// </summary>
        private SwitchInventoryViewModel CreateSwitchInventoryViewModel(SwitchInventory.SwitchInventory setting = null)
        {
            var model = new SwitchInventoryViewModel();
            if (setting != null)
            {
                model.Account = setting.Account;
                model.Symbol = setting.Symbol;
                model.SwitchMonthName = setting.MonthMode;
                model.SwitchMode = setting.SwitchMode;
                model.SiMarket = setting.Market;
                model.SwitchTime = setting.SwitchTime;
            }
            model.PropertyChanged += OnSwitchInventoryModelChanged;
            return model;
        }

        private void OnSwitchInventoryModelChanged(object sender, PropertyChangedEventArgs e)
        {
            SwitchInventoryChanged();
        }

        private void SwitchInventoryChanged()
        {
            _IsSwitchInventoryChanged = true;
        }

        private void ResetSwitchInventoryChanged()
        {
            _IsSwitchInventoryChanged = false;
        }

        /// <summary>
        /// Each Add raises ListChanged through the binding source and sets the dirty flag. That is
        /// why the flag is reset only after the list is refilled and rebound.
        /// </summary>
        private void LoadSwitchInventorySetting()
        {
            LoadAccountList();
            if (_switchInventoryModels.Count > 0)
            {
                foreach (var model in _switchInventoryModels)
                {
                    model.PropertyChanged -= OnSwitchInventoryModelChanged;
                }
                _switchInventoryModels.Clear();
            }

            // 解析使用者設定，填入 _switchInventoryModels
            // The grid is unbound while the list is refilled and bound again after: Mono's grid
            // fails on rows added under its new row, and maps columns only when it is bound.
            this.dgvSwitchInventory.DataSource = null;
            foreach (var item in _inventoryGroup)
            {
                var viewmodel = CreateSwitchInventoryViewModel(item);
                _switchInventoryModels.Add(viewmodel);
            }
            this.dgvSwitchInventory.DataSource = _dgvSwitchInventorySource;
            ResetSwitchInventoryChanged();
        }

        /// <summary>
        /// Replaces the stored rows. A row is kept only if it has an Account, a Symbol and a
        /// SwitchMonthName. The mode and market always hold an enum value, and SwitchTime is copied
        /// as is, even if it is "".
        /// </summary>
        private void WriteSwitchInventorySetting()
        {
            // 清除原設定
            _inventoryGroup.Clear();

            foreach (var viewmodel in _switchInventoryModels)
            {
                if (!string.IsNullOrEmpty(viewmodel.Account) && !string.IsNullOrEmpty(viewmodel.Symbol) && !string.IsNullOrEmpty(viewmodel.SwitchMonthName))
                {
                    var model = new SwitchInventory.SwitchInventory();
                    model.Account = viewmodel.Account;
                    model.Symbol = viewmodel.Symbol;
                    model.MonthMode = viewmodel.SwitchMonthName;
                    model.SwitchMode = viewmodel.SwitchMode;
                    model.Market = viewmodel.SiMarket;
                    model.SwitchTime = viewmodel.SwitchTime;
                    _inventoryGroup.Add(model);
                }
            }
            ResetSwitchInventoryChanged();
        }
        #endregion

        #region 轉倉設定 相關控制項事件

        private void btnSiSave_Click(object sender, EventArgs e)
        {
            WriteSwitchInventorySetting();
            SaveSetting();
        }

        private void btnSiCancel_Click(object sender, EventArgs e)
        {
            LoadSwitchInventorySetting();
        }

        /// <summary>
        /// Offers every group name as a menu opening under the cell; picking one writes that name
        /// into the cell. With no groups, no menu opens.
        /// </summary>
        private void ShowBrokerSelectMenu(DataGridView parent, int columnIdx, int rowIdx)
        {
            var cell = parent[columnIdx, rowIdx];
            if (_switchMonthGroupModels.Count > 0)
            {
                _cellMenu.Items.Clear();
                foreach (var model in _switchMonthGroupModels)
                {
                    var menuItem = new ToolStripMenuItem(model.Name);
                    // A group with a null name is never checked. Otherwise the entry whose name
                    // equals the cell's current value gets a check mark.
                    if (model.Name?.Equals(cell.Value) ?? false)
                    {
                        menuItem.Checked = true;
                    }
                    menuItem.Click += (s, ex) =>
                    {
                        cell.Value = model.Name;
                        // The value is set from code rather than through the cell editor, so the
                        // grid is explicitly notified of the change.
                        parent.NotifyCurrentCellDirty(true);
                        parent.NotifyCurrentCellDirty(false);
                    };
                    _cellMenu.Items.Add(menuItem);
                }
                var loc = this.GetMenuOpenLocation(parent, columnIdx, rowIdx);
                _cellMenu.Show(loc);
            }
        }

        /// <summary>
        /// Same picker as the group menu, built from _accountList. With no accounts, no menu opens.
        /// </summary>
        private void ShowAccountSelectMenu(DataGridView parent, int columnIdx, int rowIdx)
        {
            var cell = parent[columnIdx, rowIdx];
            if (_accountList.Count > 0)
            {
                _cellMenu.Items.Clear();
                foreach (var acct in _accountList)
                {
                    var menuItem = new ToolStripMenuItem(acct);
                    if (acct.Equals(cell.Value))
                    {
                        menuItem.Checked = true;
                    }
                    menuItem.Click += (s, ex) =>
                    {
                        cell.Value = acct;
                        parent.NotifyCurrentCellDirty(true);
                        parent.NotifyCurrentCellDirty(false);
                    };
                    _cellMenu.Items.Add(menuItem);
                }
                var loc = this.GetMenuOpenLocation(parent, columnIdx, rowIdx);
                _cellMenu.Show(loc);
            }
        }

        /// <summary>
        /// Returns the cell's bottom-left corner in screen coordinates, so the menu opens just
        /// below the cell. Passing false gets the full cell rectangle even when the cell is partly
        /// scrolled out of view.
        /// </summary>
        private Point GetMenuOpenLocation(DataGridView parent, int columnIdx, int rowIdx)
        {
            var cellBound = parent.GetCellDisplayRectangle(columnIdx, rowIdx, false);
            return parent.PointToScreen(new Point(cellBound.X, cellBound.Bottom));
        }

        #endregion

        #region 庫存更新方式

        private void InventoryCommonModelChanged()
        {
            _IsInventoryCommonChanged = true;
        }

        private void ResetInventoryCommonModelChanged()
        {
            _IsInventoryCommonChanged = false;
        }

        /// <summary>
        /// Assigning UpdateMode raises PropertyChanged, which marks the tab dirty. The reset must
        /// therefore follow the assignment.
        /// </summary>
        private void LoadInventoryCommonSetting()
        {
            _inventoryModel.UpdateMode = _commonSetting.UpdateMode;
            ResetInventoryCommonModelChanged();
        }

        private void WriteInventoryCommonSetting()
        {
            _commonSetting.UpdateMode = _inventoryModel.UpdateMode;
            ResetInventoryCommonModelChanged();
        }

        /// <summary>
        /// Binds a radio's Checked to an enum property. Format shows true only when the value
        /// equals trueValue, and Parse turns a checked state into trueValue. For example, with
        /// UpdateMode set to HalfAuto, the Auto radio shows unchecked and the HalfAuto radio shows
        /// checked.
        /// </summary>
        private void AddRadioCheckedBinding<T>(RadioButton radio, object dataSource, string dataMember, T trueValue)
        {
            Binding binding = new Binding(nameof(radio.Checked), dataSource, dataMember, true, DataSourceUpdateMode.OnPropertyChanged);
            binding.Parse += (s, a) =>
            {
                if ((bool)a.Value)
                {
                    a.Value = trueValue;
                }
            };
            binding.Format += (s, a) =>
            {
                a.Value = ((T)a.Value).Equals(trueValue);
            };
            radio.DataBindings.Add(binding);
        }

        #endregion

        #region 庫存更新方式 相關控制項事件

        private void btnCsSave_Click(object sender, EventArgs e)
        {
            WriteInventoryCommonSetting();
            SaveSetting();
        }

        private void btnCsCancel_Click(object sender, EventArgs e)
        {
            LoadInventoryCommonSetting();
        }

        #endregion

        #region other controls event

        /// <summary>
        /// Persists the whole setting object, with all three parts, whichever tab's save button was
        /// pressed.
        /// </summary>
        private void SaveSetting()
        {
            _setting.SaveRegistry();
        }

        /// <summary>
        /// Returns true when the caller may go ahead: nothing is dirty, or the user chose Yes and
        /// each dirty part was written before a single save. Choosing No returns false, and every
        /// caller then cancels its action.
        /// </summary>
        private bool CheckAndSaveSettingChanged()
        {
            if (!(_IsSwitchMonthChanged || _IsSwitchInventoryChanged || _IsInventoryCommonChanged))
            {
                return true;
            }
            if (MessageBox.Show("您有尚未儲存的變更，儲存並繼續？", "資料遺失警告", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if (_IsSwitchMonthChanged)
                {
                    WriteSwitchMonthSetting();
                }
                if (_IsSwitchInventoryChanged)
                {
                    WriteSwitchInventorySetting();
                }
                if (_IsInventoryCommonChanged)
                {
                    WriteInventoryCommonSetting();
                }
                SaveSetting();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows a modal input box and passes the entered name to the action on OK. TopMost is
        /// copied so the box stays above this top-most form.
        /// </summary>
        private void AddMode(string title, Action<string> action)
        {
            var box = new InputBox(title, "新增的模組名稱");
            box.TopMost = this.TopMost;
            if (action != null)
            {
                box.OnOK += (modName) => { action?.Invoke(modName); };
            }
            box.ShowDialog();
        }

        /// <summary>
        /// The action runs only when the user answers Yes.
        /// </summary>
        private void DeleteMode(string modName, Action action)
        {
            var msg = string.Format("您確定要刪除 \"{0}\" 嗎?", modName);
            var title = "刪除";
            if (MessageBox.Show(msg, title, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                action?.Invoke();
            }
        }

        /// <summary>
        /// Loops until a file is imported or the user gives up. Cancelling the file dialog ends the
        /// loop. Any exception, from opening, reading or FromString, becomes an error message; the
        /// next pass shows it, and OK retries while Cancel stops.
        /// </summary>
        private void ImportData(string title, ISettingItemSerializable cup)
        {
            OpenFileDialog ImportFile = new OpenFileDialog();
            ImportFile.CheckFileExists = true;
            ImportFile.Title = string.Format("請選擇要匯入 [{0}] 的檔案", title);

            // 錯誤訊息存在此變數，每次迴圈檢查它。
            string error = null;

            while (true)
            {
                // 檢查是否有錯誤訊息
                if (!string.IsNullOrEmpty(error))
                {
                    // 詢問使用者是否要 重新
                    if (MessageBox.Show(error, $"[{title}] 匯入失敗", MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        // 重新，把 error 清掉
                        error = null;
                    }
                    else
                    {
                        // 直接結束
                        break;
                    }
                }
                // 按確認才會匯入
                if (ImportFile.ShowDialog() != DialogResult.OK)
                {
                    break;
                }

                try
                {
                    var fs = ImportFile.OpenFile();
                    int length = (int)fs.Length;
                    byte[] buffer = new byte[length];
                    fs.Read(buffer, 0, length);
                    fs.Dispose();

                    // The bytes are decoded with the platform's default encoding, which ExportData
                    // also uses for writing.
                    string text = System.Text.Encoding.Default.GetString(buffer);
                    
                    // FromString receives the whole file as one string. If it throws, the user
                    // sees the retry prompt as well.
                    cup.FromString(text);
                    break;
                }
                catch (Exception ex)
                {
                    error = $"匯入檔開啟失敗:\n\n{ImportFile.FileName}\n\n{ex.Message}";
                }
            }
            ImportFile.Dispose();
        }

        /// <summary>
        /// Mirror of ImportData. The text from ToSerialize is encoded with the default encoding,
        /// OverwritePrompt asks before an existing file is replaced, and a failure offers a retry.
        /// </summary>
        private void ExportData(string title, ISettingItemSerializable cup)
        {
            SaveFileDialog ExportFile = new SaveFileDialog();
            ExportFile.Title = string.Format("請選擇要匯出 [{0}] 的檔案", title);
            ExportFile.OverwritePrompt = true;

            // 儲存錯誤訊息
            string error = null;

            while (true)
            {
                // 檢查是否有錯誤訊息
                if (!string.IsNullOrEmpty(error))
                {
                    // 詢問使用者是否要 重新
                    if (MessageBox.Show(error, $"[{title}] 匯出失敗", MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        // 重新，把 error 清掉
                        error = null;
                    }
                    else
                    {
                        // 直接結束
                        break;
                    }
                }

                // 按下確認才會匯出
                if (ExportFile.ShowDialog() != DialogResult.OK)
                {
                    break;
                }

                try
                {
                    var fs = ExportFile.OpenFile();

                    string inp = cup.ToSerialize();

                    byte[] buffer = System.Text.Encoding.Default.GetBytes(inp);
                    fs.Write(buffer, 0, buffer.Length);
                    fs.Dispose();
                    break;
                }
                catch (Exception ex)
                {
                    error = $"匯出檔開啟失敗:\n\n{ExportFile.FileName}\n\n{ex.Message}";
                }
            }
            ExportFile.Dispose();
        }

        /// <summary>
        /// Selecting fires before the tab changes. Unsaved edits on any tab bring up the save
        /// prompt, and declining keeps the current tab.
        /// </summary>
        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (!CheckAndSaveSettingChanged())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// EndEdit commits any cell still being edited, so the edit reaches the view models and the
        /// dirty flags before the check. If the commit throws, closing is cancelled.
        /// </summary>
        private void SwitchMonthForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                this.dgvSwitchMonth.EndEdit();
                this.dgvSwitchInventory.EndEdit();
            }
            catch
            {
                e.Cancel = true;
                return;
            }
            if (!CheckAndSaveSettingChanged())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Row -1 is the header row. Only the month-mode and account columns open pickers; the
        /// other columns are edited in place.
        /// </summary>
        private void dgvSwitchInventory_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            var source = sender as DataGridView;
            if (source == null || e.RowIndex < 0)
            {
                return;
            }
            if (e.ColumnIndex == dgvColumn_siMonthMode.Index)
            {
                ShowBrokerSelectMenu(source, e.ColumnIndex, e.RowIndex);
            }
            if (e.ColumnIndex == dgvColumn_siAccount.Index)
            {
                ShowAccountSelectMenu(source, e.ColumnIndex, e.RowIndex);
            }
        }
        #endregion

        #region view models

        /// <summary>
        /// One row of the month grid. Its setters validate input and raise PropertyChanged even
        /// when they replace the value.
        /// </summary>
        private class SwitchMonthViewModel : AViewModelBase
        {
            private string _newStartDate = "";
            private string _rollOverDate = "";
            private string _newMonth = "";

            public string NewStartDate
            {
                get => _newStartDate;
                set
                {
                    var dateReg = new Regex("[0-9]{4}/[0-9]{2}/[0-9]{2}");
                    // Example: "" or "abc" becomes NULLVIEW, and "1111/22/33" is kept. The pattern
                    // is not anchored, so any text containing four digits, a slash, two digits, a
                    // slash and two digits is accepted.
                    if (string.IsNullOrEmpty(value) || (!dateReg.IsMatch(value) && value != SwitchMonth.SwitchMonth.NULLVIEW))
                    {
                        _newStartDate = SwitchMonth.SwitchMonth.NULLVIEW;
                    }
                    else
                    {
                        _newStartDate = value;
                    }
                    OnPropertyChanged(nameof(NewStartDate));
                }
            }

            public string RollOverDate
            {
                get => _rollOverDate;
                set
                {
                    var dateReg = new Regex("[0-9]{4}/[0-9]{2}/[0-9]{2}");
                    // An empty value stays empty, and WriteSwitchMonthSetting drops rows by that
                    // emptiness. A non-empty value without the dddd/dd/dd shape becomes "".
                    if (!string.IsNullOrEmpty(value) && !dateReg.IsMatch(value))
                    {
                        _rollOverDate = "";
                    }
                    else
                    {
                        _rollOverDate = value;
                    }
                    OnPropertyChanged(nameof(RollOverDate));
                }
            }

            public string NewMonth
            {
                get => _newMonth;
                set
                {
                    var monthReg = new Regex("[0-9]{4}/[0-9]{2}");
                    // Example: "1111/22" is kept and "1111/2" becomes "". Because the pattern is
                    // not anchored, a full date string also passes.
                    if (!string.IsNullOrEmpty(value) && !monthReg.IsMatch(value))
                    {
                        _newMonth = "";
                    }
                    else
                    {
                        _newMonth = value;
                    }
                    OnPropertyChanged(nameof(NewMonth));
                }
            }
        }

        /// <summary>
        /// A named group. Name raises no change event, so only SwitchTime edits and row changes
        /// mark the tab dirty.
        /// </summary>
        private class SwitchMonthGroupViewModel : AViewModelBase
        {
            private string _switchTime = _DEFAULT_SWITCH_TIME;

            public string Name { get; set; }

            public string SwitchTime
            {
                get => _switchTime;
                set
                {
                    _switchTime = value;
                    OnPropertyChanged(nameof(SwitchTime));
                }
            }

            /// <summary>
            /// A plain List that the month grid edits through the binding source.
            /// </summary>
            public List<SwitchMonthViewModel> Settings { get; set; } = new List<SwitchMonthViewModel>();
        }

        /// <summary>
        /// One row of the inventory grid. Every setter raises PropertyChanged, which marks the
        /// inventory tab dirty.
        /// </summary>
        private class SwitchInventoryViewModel : AViewModelBase
        {
            private string _account;
            private string _symbol;
            private string _switchMonthName;
            private SiSwitchMode _siSwitchMode;
            private SiMarket _siMarket;
            private string _switchTime = _DEFAULT_SWITCH_TIME;

            public string Account
            {
                get => _account;
                set
                {
                    _account = value;
                    OnPropertyChanged(nameof(Account));
                }
            }

            public string Symbol
            {
                get => _symbol;
                set
                {
                    _symbol = value;
                    OnPropertyChanged(nameof(Symbol));
                }
            }

            public string SwitchMonthName
            {
                get => _switchMonthName;
                set
                {
                    _switchMonthName = value;
                    OnPropertyChanged(nameof(SwitchMonthName));
                }
            }

            public SiSwitchMode SwitchMode
            {
                get => _siSwitchMode;
                set
                {
                    _siSwitchMode = value;
                    OnPropertyChanged(nameof(SwitchMode));
                }
            }

            public SiMarket SiMarket
            {
                get => _siMarket;
                set
                {
                    _siMarket = value;
                    OnPropertyChanged(nameof(SiMarket));
                }
            }

            public string SwitchTime
            {
                get => _switchTime;
                set
                {
                    var t = new TimeSpan();
                    // Example: "8:5" becomes "08:05", and "13:26:45" becomes "13:26" because
                    // seconds are dropped. A bare "1" parses as one day and becomes "00:00". Null
                    // or unparsable text becomes "".
                    if (TimeSpan.TryParse(value, out t))
                    {
                        _switchTime = $"{t.Hours:00}:{t.Minutes:00}";
                    }
                    else
                    {
                        _switchTime = "";
                    }
                    OnPropertyChanged(nameof(SwitchTime));
                }
            }
        }

        /// <summary>
        /// Holds the selected inventory update mode for the two bound radio buttons.
        /// </summary>
        private class InventoryCommonViewModel : AViewModelBase
        {
            private InventoryUpdate _updateMode;

            public InventoryUpdate UpdateMode
            {
                get => _updateMode;
                set
                {
                    _updateMode = value;
                    OnPropertyChanged(nameof(UpdateMode));
                }
            }
        }

        #endregion
    }
}
