/*
 * Edits four kinds of futures order settings in a tabbed dialog: order modules, strike-price
 * modules, combined-symbol modules and account groups. On load, each tab copies its part of the
 * shared FutureSetting into private view-model lists and binds the module selected in its combo
 * box to data grids. Any PropertyChanged raised by a bound view model marks that tab dirty. Saving
 * a tab clears that part of FutureSetting, rebuilds it from the view models and calls
 * SaveRegistry, while cancelling reloads it from FutureSetting. Switching tabs, exporting or
 * closing first offers to save every dirty tab, and refusing cancels the action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Core.BaseBroker;
using Core.Setting.Future.StrikePrice;
using Core.Setting.OrderAccount;
using Core.Setting.OrderGroupList;
using Core.Setting.SymbolGroup;
using OrderGroup = Core.Setting.OrderGroupList.OrderGroup;

namespace Core.Setting.Future.Forms
{
    /// <summary>
    /// Every tab follows the same cycle. Initialize* binds controls once in the constructor, Load*
    /// rebuilds view models from FutureSetting, Read* binds the module selected in the tab's combo
    /// box, and Write* pushes the view models back. Each Load* call ends by clearing its tab's
    /// dirty flag, so change events raised while rebinding are not left counting as edits.
    /// </summary>
    public class OrderSettingForm : Form
    {
        /// <summary>
        /// Backing flags for the four tabs' unsaved-edit state. Write them through the matching
        /// properties below, never directly, so each tab's save and cancel buttons stay in step
        /// with its flag.
        /// </summary>
        private bool _isOrderGroupSettingChanged = false;
        private bool _isStrikePriceSettingChanged = false;
        private bool _isSymbolGroupSettingChanged = false;
        private bool _isAccountGroupSettingChanged = false;

        /// <summary>
        /// Setting this also enables or disables the order-module tab's save and cancel buttons,
        /// which the designer creates disabled. Those buttons are therefore usable only while the
        /// tab holds unsaved edits.
        /// </summary>
        private bool _IsOrderGroupSettingChanged
        {
            get
            {
                return _isOrderGroupSettingChanged;
            }

            set
            {
                _isOrderGroupSettingChanged = value;
                btnSave.Enabled = value;
                btnCancel.Enabled = value;
            }
        }

        /// <summary>
        /// Same pattern for the strike-price tab and its save and cancel buttons.
        /// </summary>
        private bool _IsStrikePriceSettingChanged
        {
            get
            {
                return _isStrikePriceSettingChanged;
            }

            set
            {
                _isStrikePriceSettingChanged = value;
                btnSpSave.Enabled = value;
                btnSpCancel.Enabled = value;
            }
        }

        /// <summary>
        /// Same pattern for the combined-symbol tab and its save and cancel buttons.
        /// </summary>
        private bool _IsSymbolGroupSettingChanged
        {
            get
            {
                return _isSymbolGroupSettingChanged;
            }

            set
            {
                _isSymbolGroupSettingChanged = value;
                btnSySave.Enabled = value;
                btnSyCancel.Enabled = value;
            }
        }

        /// <summary>
        /// Same pattern for the account-group tab and its save and cancel buttons.
        /// </summary>
        private bool _IsAccountGroupSettingChanged
        {
            get
            {
                return _isAccountGroupSettingChanged;
            }

            set
            {
                _isAccountGroupSettingChanged = value;
                btnOaSave.Enabled = value;
                btnOaCancel.Enabled = value;
            }
        }

        /// <summary>
        /// Holds the value a cell had when editing began. DataGridView_StoreBeforeData captures it
        /// for every grid, and the CellValidating handlers write it back when the new text fails to
        /// parse. One field serves all grids because only one cell is edited at a time.
        /// </summary>
        private object editOldValue = new object();
        /// <summary>
        /// Reused popup for choosing an account in the account grid. Its items are cleared and
        /// rebuilt each time it opens.
        /// </summary>
        private ContextMenuStrip _cellMenu = new ContextMenuStrip();

        /// <summary>
        /// Shared settings object passed in by the caller. The list fields below point into it, so
        /// Write* methods change it in place and SaveSetting persists it.
        /// </summary>
        private FutureSetting _setting;

        #region all list

        /// <summary>
        /// These reference the same list objects that FutureSetting holds. They are never
        /// reassigned, only cleared and refilled by the Write* methods.
        /// </summary>
        private OrderGroupList.OrderGroupList _orderGroupList;
        private StrikePriceModeGroup _strikePriceModeList;
        private SymbolGroupList _symbolGroupList;
        private OrderAccountGroupList _orderAccountGroupList;
        private Setting.Future.SwitchMonth.SwitchMonthGroupList _switchMonthGroupList;

        #endregion all list

        #region view models

        /// <summary>
        /// Option lists for the grids' combo-box columns and the auto-market mode combo box. The
        /// columns use each item's Display as DisplayMember and Value as ValueMember, so a stored
        /// enum value is shown as its display text.
        /// </summary>
        private List<ComboBoxModelExt<MarketType>> _marketTypes = new List<ComboBoxModelExt<MarketType>>();

        private List<ComboBoxModelExt<MarketOrderType>> _marketOrderTypes = new List<ComboBoxModelExt<MarketOrderType>>();
        private List<ComboBoxModelExt<LimitOrderType>> _limitOrderTypes = new List<ComboBoxModelExt<LimitOrderType>>();
        private List<ComboBoxModelExt<StopOrderType>> _stopOrderTypes = new List<ComboBoxModelExt<StopOrderType>>();
        private List<ComboBoxModelExt<StopLimitOrderType>> _stopLimitOrderTypes = new List<ComboBoxModelExt<StopLimitOrderType>>();
        private List<ComboBoxModelExt<ReturnPriceType>> _returnPriceTypes = new List<ComboBoxModelExt<ReturnPriceType>>();
        private List<ComboBoxModelExt<EAutoMarketOrderMode>> _eAutoMarketOrderMode = new List<ComboBoxModelExt<EAutoMarketOrderMode>>();

        /// <summary>
        /// Editable copy of one OrderSetting row, shown in either the order grid or the
        /// default-setting grid. Every setter raises PropertyChanged without comparing old and new
        /// values. Once the form has subscribed, any assignment marks the order-module tab dirty,
        /// even one that rewrites the same value.
        /// </summary>
        private class OrderSettingViewModel : AViewModelBase
        {
            private string _masterSymbol = null;

            public string MasterSymbol
            {
                get
                {
                    return _masterSymbol;
                }

                set
                {
                    _masterSymbol = value;
                    OnPropertyChanged("MasterSymbol");
                }
            }

            private string _orderCode = null;

            public string OrderCode
            {
                get
                {
                    return _orderCode;
                }

                set
                {
                    _orderCode = value;
                    OnPropertyChanged("OrderCode");
                }
            }

            /// <summary>
            /// New rows start with TwFut as their market, WashMarket for stop orders, WashAllowance
            /// for stop-limit orders and a price multiple of 1.0. The remaining fields take their
            /// type defaults.
            /// </summary>
            private MarketType _market = MarketType.TwFut;

            public MarketType Market
            {
                get
                {
                    return _market;
                }

                set
                {
                    _market = value;
                    OnPropertyChanged("Market");
                }
            }

            private MarketOrderType _marketOrder;

            public MarketOrderType MarketOrder
            {
                get
                {
                    return _marketOrder;
                }

                set
                {
                    _marketOrder = value;
                    OnPropertyChanged("MarketOrder");
                }
            }

            private LimitOrderType _limitOrder;

            public LimitOrderType LimitOrder
            {
                get
                {
                    return _limitOrder;
                }

                set
                {
                    _limitOrder = value;
                    OnPropertyChanged("LimitOrder");
                }
            }

            private StopOrderType _stopOrder = StopOrderType.WashMarket;

            public StopOrderType StopOrder
            {
                get
                {
                    return _stopOrder;
                }

                set
                {
                    _stopOrder = value;
                    OnPropertyChanged("StopOrder");
                }
            }

            private StopLimitOrderType _stopLimitOrder = StopLimitOrderType.WashAllowance;

            public StopLimitOrderType StopLimitOrder
            {
                get
                {
                    return _stopLimitOrder;
                }

                set
                {
                    _stopLimitOrder = value;
                    OnPropertyChanged("StopLimitOrder");
                }
            }

            /// <summary>
            /// Kept as text in the form HH:MM~HH:MM. StringToWashTime and WashTimeToString convert
            /// it to and from the integer start and end times that OrderSetting stores.
            /// </summary>
            private string _washTime = "";

            public string WashTime
            {
                get
                {
                    return _washTime;
                }

                set
                {
                    _washTime = value;
                    OnPropertyChanged("WashTime");
                }
            }

            private int _allowancePoint = 0;

            public int AllowancePoint
            {
                get
                {
                    return _allowancePoint;
                }

                set
                {
                    _allowancePoint = value;
                    OnPropertyChanged("AllowancePoint");
                }
            }

            private bool _preDeal = false;

            public bool PreDeal
            {
                get
                {
                    return _preDeal;
                }

                set
                {
                    _preDeal = value;
                    OnPropertyChanged("PreDeal");
                }
            }

            private int _autoSpliteOrder = 0;

            public int AutoSpliteOrder
            {
                get
                {
                    return _autoSpliteOrder;
                }

                set
                {
                    _autoSpliteOrder = value;
                    OnPropertyChanged("AutoSpliteOrder");
                }
            }

            private bool _dayTrade = false;

            public bool DayTrade
            {
                get
                {
                    return _dayTrade;
                }

                set
                {
                    _dayTrade = value;
                    OnPropertyChanged("DayTrade");
                }
            }

            private double _multiplePrice = 1.0;

            public double MultiplePrice
            {
                get
                {
                    return _multiplePrice;
                }

                set
                {
                    _multiplePrice = value;
                    OnPropertyChanged("MultiplePrice");
                }
            }
        }

        /// <summary>
        /// One order module. UseDefault is a plain field with no change notification, so
        /// DefaultSetting_CheckBox_CheckedChanged marks the tab dirty itself. DefaultSetting holds
        /// zero or one row. A loaded module gets a row only when its OrderGroup has a
        /// DefaultSetting, a newly added module always gets one, and the default grid does not let
        /// the user add rows.
        /// </summary>
        private class OrderGroupViewModel : AViewModelBase
        {
            public bool UseDefault = false;
            public string Name { get; set; }

            /// <summary>
            /// The defaults of 3 seconds and auto-market on apply only to modules created in the
            /// form, because loaded modules copy their values from OrderGroup. The seconds spinner
            /// bound to this property also has a designer minimum of 3.
            /// </summary>
            public int _autoMarketSeconds = 3;
            public int AutoMarketSeconds
            {
                get
                {
                    return _autoMarketSeconds;
                }

                set
                {
                    _autoMarketSeconds = value;
                    OnPropertyChanged("AutoMarketSeconds");
                }
            }

            public bool _useAutoMarket = true;
            public bool UseAutoMarket
            {
                get
                {
                    return _useAutoMarket;
                }

                set
                {
                    _useAutoMarket = value;
                    OnPropertyChanged("UseAutoMarket");
                }
            }

            /// <summary>
            /// Not data-bound. AutoMarketOrderMode_ComboBox_SelectedIndexChanged writes it, and
            /// ReadOrderSetting reads it back by casting it to a combo-box index.
            /// </summary>
            public EAutoMarketOrderMode _autoMarketOrderMode;

            public EAutoMarketOrderMode AutoMarketOrderMode
            {
                get
                {
                    return _autoMarketOrderMode;
                }

                set
                {
                    _autoMarketOrderMode = value;
                    OnPropertyChanged("AutoMarketOrderMode");
                }
            }

            public List<OrderSettingViewModel> Settings { get; set; } = new List<OrderSettingViewModel>();

            public List<OrderSettingViewModel> DefaultSetting { get; set; } = new List<OrderSettingViewModel>();
        }

        /// <summary>
        /// One strike-price module, made of a price multiple and an ordered list of prices. Each
        /// price is wrapped in StructContent&lt;double&gt; so the grid can edit it through its
        /// Value property and the form can listen for its changes.
        /// </summary>
        private class StrikePriceGroupViewModel : AViewModelBase
        {
            public string Name { get; set; }

            private int _multiple = 1;

            public int Multiple
            {
                get
                {
                    return _multiple;
                }

                set
                {
                    _multiple = value;
                    OnPropertyChanged("Multiple");
                }
            }

            private List<StructContent<double>> _strikePrices = new List<StructContent<double>>();

            public List<StructContent<double>> StrikePrices
            {
                get
                {
                    return _strikePrices;
                }

                set
                {
                    _strikePrices = value;
                    OnPropertyChanged("StrikePrices");
                }
            }
        }

        /// <summary>
        /// One combined-symbol module with separate buy and sell-short leg lists. It raises no
        /// change notification, so adding or removing a module marks the tab dirty through
        /// SymbolGroupSettingChanged.
        /// </summary>
        private class SymbolGroupViewModel
        {
            public string Name { get; set; }

            public List<SymbolSettingViewModel> BuySymbolGroup { get; set; } = new List<SymbolSettingViewModel>();

            public List<SymbolSettingViewModel> SellSymbolGroup { get; set; } = new List<SymbolSettingViewModel>();
        }

        /// <summary>
        /// One leg of a combined symbol. Quantity defaults to 0 and MultiplePrice to 1. Both
        /// price-multiple columns are hidden in the designer, so MultiplePrice keeps either the
        /// loaded value or this default.
        /// </summary>
        private class SymbolSettingViewModel : AViewModelBase
        {
            private string _symbol = null;

            public string Symbol
            {
                get
                {
                    return _symbol;
                }

                set
                {
                    _symbol = value;
                    OnPropertyChanged("Symbol");
                }
            }

            private MarketType _market = MarketType.TwFut;

            public MarketType Market
            {
                get
                {
                    return _market;
                }

                set
                {
                    _market = value;
                    OnPropertyChanged("Market");
                }
            }

            private double _multiplePrice = 1;

            public double MultiplePrice
            {
                get
                {
                    return _multiplePrice;
                }

                set
                {
                    _multiplePrice = value;
                    OnPropertyChanged("MultiplePrice");
                }
            }

            private int _quantity = 0;

            public int Quantity
            {
                get
                {
                    return _quantity;
                }

                set
                {
                    _quantity = value;
                    OnPropertyChanged("Quantity");
                }
            }
        }

        /// <summary>
        /// One account group. Its Settings rows are the list the account grid edits when this group
        /// is selected.
        /// </summary>
        private class AccountGroupViewModel
        {
            public string Name { get; set; }

            public List<AccountSettingViewModel> Settings { get; set; } = new List<AccountSettingViewModel>();
        }

        /// <summary>
        /// One account entry, with Multiple defaulting to 1. Its market column is hidden in the
        /// designer, so Market keeps TwFut for new rows or the loaded value.
        /// </summary>
        private class AccountSettingViewModel : AViewModelBase
        {
            private string _account = null;

            public string Account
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

            private MarketType _market = MarketType.TwFut;

            public MarketType Market
            {
                get
                {
                    return _market;
                }

                set
                {
                    _market = value;
                    OnPropertyChanged("Market");
                }
            }

            private double _multiple = 1;

            public double Multiple
            {
                get
                {
                    return _multiple;
                }

                set
                {
                    _multiple = value;
                    OnPropertyChanged("Multiple");
                }
            }
        }

        /// <summary>
        /// These BindingLists feed the module combo boxes, so adding or removing a module updates
        /// the drop-down at once. Each grid binds through its own BindingSource, whose DataSource
        /// is swapped to the selected module's list. The AddingNew handlers on these sources create
        /// row view models with change tracking already attached.
        /// </summary>
        private BindingList<OrderGroupViewModel> _orderGroupModels = new BindingList<OrderGroupViewModel>();
        private BindingList<StrikePriceGroupViewModel> _strikeGroupModels = new BindingList<StrikePriceGroupViewModel>();
        private BindingList<SymbolGroupViewModel> _symbolGroupModels = new BindingList<SymbolGroupViewModel>();
        private BindingList<AccountGroupViewModel> _accountGroupModels = new BindingList<AccountGroupViewModel>();

        private BindingSource _dgvOrderGroupSource = new BindingSource();
        private BindingSource _dgvDefaultSource = new BindingSource();
        private BindingSource _dgvStrikePriceSource = new BindingSource();
        private BindingSource _dgvSymbolBuySource = new BindingSource();
        private BindingSource _dgvSymbolSellSource = new BindingSource();
        private BindingSource _dgvPriceMultipleSource = new BindingSource();
        private BindingSource _dgvOptionPriceParamSource = new BindingSource();
        private BindingSource _dgvAccountGroupSource = new BindingSource();
        /// <summary>
        /// Account keys offered by the account-select popup. LoadAccountList refills it.
        /// </summary>
        private BindingList<string> _accountList = new BindingList<string>();

        #endregion view models

        /// <summary>
        /// The list references are taken before InitializeComponent runs. The combo-box option
        /// lists must be filled before the Initialize* methods, because those assign them as data
        /// sources of grid columns. No settings are loaded here; OrderSettingForm_Load does that
        /// once the controls exist.
        /// </summary>
        public OrderSettingForm(FutureSetting setting)
        {
            _setting = setting;
            _orderGroupList = _setting.OrderGroupList;
            _strikePriceModeList = _setting.StrikePriceModelGroup;
            _symbolGroupList = _setting.SymbolGroupList;
            _orderAccountGroupList = _setting.OrderAccountList;
            _switchMonthGroupList = _setting.SwitchMonthGroupList;

            InitializeComponent();
            InitializeComboBoxContent();

            InitializeOrderGroupForm();
            InitializeStrikePriceForm();
            InitializeSymbolGroupForm();
            InitializeOrderAccountListForm();
            // The account-group tab is removed unless MultiChartsKind is MCKind.Profession. Its
            // grid still exists afterwards, and the closing handler checks dgvAccountGroup.Visible
            // before ending the edit through its binding context.
            if (setting.MultiChartsKind != MCKind.Profession)
            {
                tabControl.TabPages.Remove(tabPage4);
            }
        }

        #region Common

        /// <summary>
        /// Fills the option lists used by the combo-box columns. The market list is limited to
        /// TwFut and FrFut. Every other list takes all values of its enum, in the order
        /// Enum.GetValues returns them, which is sorted by underlying value. Each list is cleared
        /// first, so calling this again does not duplicate entries.
        /// </summary>
        private void InitializeComboBoxContent()
        {
            _marketTypes.Clear();
            _marketTypes.Add(new ComboBoxModelExt<MarketType>(MarketType.TwFut));
            _marketTypes.Add(new ComboBoxModelExt<MarketType>(MarketType.FrFut));

            _marketOrderTypes.Clear();
            var orderTypes = from e in Enum.GetValues(typeof(MarketOrderType)).Cast<MarketOrderType>() select new ComboBoxModelExt<MarketOrderType>(e);
            _marketOrderTypes.AddRange(orderTypes);

            _limitOrderTypes.Clear();
            var limitTypes = from e in Enum.GetValues(typeof(LimitOrderType)).Cast<LimitOrderType>() select new ComboBoxModelExt<LimitOrderType>(e);
            _limitOrderTypes.AddRange(limitTypes);

            _stopOrderTypes.Clear();
            var stopTypes = from e in Enum.GetValues(typeof(StopOrderType)).Cast<StopOrderType>() select new ComboBoxModelExt<StopOrderType>(e);
            _stopOrderTypes.AddRange(stopTypes);

            _stopLimitOrderTypes.Clear();
            var basisstopTypes = from e in Enum.GetValues(typeof(StopLimitOrderType)).Cast<StopLimitOrderType>() select new ComboBoxModelExt<StopLimitOrderType>(e);
            _stopLimitOrderTypes.AddRange(basisstopTypes);

            _returnPriceTypes.Clear();
            var priceTypes = Enum.GetValues(typeof(ReturnPriceType)).Cast<ReturnPriceType>().Select(e => new ComboBoxModelExt<ReturnPriceType>(e)).ToList();
            _returnPriceTypes.AddRange(priceTypes);

            _eAutoMarketOrderMode.Clear();
            var autoMarketTypes = from g in Enum.GetValues(typeof(EAutoMarketOrderMode)).Cast<EAutoMarketOrderMode>() select new ComboBoxModelExt<EAutoMarketOrderMode>(g);
            _eAutoMarketOrderMode.AddRange(autoMarketTypes);
        }

        /// <summary>
        /// Loads all four tabs after the controls have been created. LoadOrderAccountGroupSetting
        /// first refreshes the account list from FutureSetting before rebuilding its groups.
        /// </summary>
        private void OrderSettingForm_Load(object sender, EventArgs e)
        {
            LoadOrderGroupSetting();
            LoadStrikePriceGroupSetting();
            LoadSymbolGroupSetting();

            LoadOrderAccountGroupSetting();
        }

        /// <summary>
        /// Write* methods only update FutureSetting's lists. Every save path calls this afterwards
        /// to run FutureSetting.SaveRegistry.
        /// </summary>
        private void SaveSetting()
        {
            _setting.SaveRegistry();
        }

        /// <summary>
        /// 檢查並儲存變更的設定檔，如果成功則回傳true，如果未判斷是否要儲存則回傳false。
        /// </summary>
        /// <returns>true : 儲存成功；false : 不儲存變更</returns>
        private bool CheckAndSaveSettingChanged()
        {
            // With no tab dirty there is nothing to ask, so the caller may go ahead.
            if (!_IsAccountGroupSettingChanged && !_IsOrderGroupSettingChanged && !_IsStrikePriceSettingChanged && !_IsSymbolGroupSettingChanged)
            {
                return true;
            }
            // On Yes, every dirty tab is written, not only the current one. The order-module tab
            // is written only when CheckOrderGroupSetting passes. If it fails, its rule message is
            // shown and its flag stays set, but the other tabs are still written, SaveSetting
            // still runs and the method still returns true.
            if (MessageBox.Show("您有尚未儲存的變更，儲存並繼續？", "資料遺失警告", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if (_IsAccountGroupSettingChanged)
                {
                    WriteOrderAccountGroupSetting();
                }
                if (_IsOrderGroupSettingChanged && CheckOrderGroupSetting())
                {
                    WriteOrderGroupSetting();
                }

                if (_IsStrikePriceSettingChanged)
                {
                    WriteStrikePriceGroupSetting();
                }

                if (_IsSymbolGroupSettingChanged)
                {
                    WriteSymbolGroupSetting();
                }
                SaveSetting();
                return true;
            }
            else
            {
                // No leaves every edit in place. Callers treat false as a request to cancel the
                // tab switch, the close or the export.
                return false;
            }
        }

        /// <summary>
        /// Returns the screen point at the bottom-left corner of the cell, so the popup opens just
        /// below it. GetCellDisplayRectangle gives grid-client coordinates, which PointToScreen
        /// converts to screen coordinates.
        /// </summary>
        private Point GetMenuOpenLocation(DataGridView parent, int columnIdx, int rowIdx)
        {
            var dlgRect = parent.GetCellDisplayRectangle(columnIdx, rowIdx, false);
            return parent.PointToScreen(new Point(dlgRect.X, dlgRect.Bottom));
        }

        /// <summary>
        /// Lists every known account key, with the cell's current value shown checked. Choosing an
        /// item writes its key into the cell, which for a bound row pushes it into
        /// AccountSettingViewModel.Account and so marks the account tab dirty. When the account
        /// list is empty, no menu appears.
        /// </summary>
        private void ShowAccountSelectMenu(DataGridView parent, int columnIdx, int rowIdx)
        {
            DataGridViewCell cell = parent[columnIdx, rowIdx];
            if (_accountList.Count > 0)
            {
                _cellMenu.Items.Clear();
                foreach (var acct in _accountList)
                {
                    ToolStripMenuItem mnu = new ToolStripMenuItem(acct);
                    if (acct.Equals(cell.Value))
                    {
                        mnu.Checked = true;
                    }
                    // The lambda captures this cell and this account. Each menu item therefore
                    // writes its own key, even though the menu is rebuilt on every open.
                    mnu.Click += (s, ex) =>
                    {
                        cell.Value = acct;
                        parent.NotifyCurrentCellDirty(true);
                        parent.NotifyCurrentCellDirty(false);
                    };
                    _cellMenu.Items.Add(mnu);
                }
                var menuPos = GetMenuOpenLocation(parent, columnIdx, rowIdx);
                _cellMenu.Show(menuPos);
            }
        }
        #endregion

        #region OrderGroup

        #region Form

        /// <summary>
        /// 當tabControl狀態變更時發生，當一個分頁有尚未儲存的更變時，跳出是否儲存的訊息。
        /// </summary>
        private void tabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Runs before the new tab is shown. Refusing to save keeps the user on the current tab
            // with the edits intact.
            if (!CheckAndSaveSettingChanged())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 當設定檔視窗被關閉時發生，當有未儲存的變更時，跳出是否儲存的訊息。
        /// </summary>
        private void OrderSettingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // First ends any cell edit still in progress and pushes it into the view models, so an
            // edit left open in a grid counts towards the dirty flags checked below. If validation
            // or ending an edit throws, the close is cancelled instead of losing the data.
            try
            {
                Validate();
                // Skipped when the constructor has removed the account tab.
                if (dgvAccountGroup.Visible)
                {
                    dgvAccountGroup.BindingContext[dgvAccountGroup.DataSource].EndCurrentEdit();
                }
                dgvStrikePrice.BindingContext[dgvStrikePrice.DataSource].EndCurrentEdit();
                dgvOrderGroup.BindingContext[dgvOrderGroup.DataSource].EndCurrentEdit();
                dgvDefaultSetting.BindingContext[dgvDefaultSetting.DataSource].EndCurrentEdit();
                dgvSymbolBuy.BindingContext[dgvSymbolBuy.DataSource].EndCurrentEdit();
                dgvSymbolSell.BindingContext[dgvSymbolSell.DataSource].EndCurrentEdit();
                dgvAccountGroup.EndEdit();
                dgvOrderGroup.EndEdit();
                dgvDefaultSetting.EndEdit();
                dgvStrikePrice.EndEdit();
                dgvSymbolBuy.EndEdit();
                dgvSymbolSell.EndEdit();
            }
            catch
            {
                e.Cancel = true;
                return;
            }
            // Closing goes ahead when no tab is dirty or after the user agrees to save.
            if (!CheckAndSaveSettingChanged())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Opens the order-module tab with the module whose Name equals mode; any other page value
        /// does nothing. Selecting the tab raises Selecting, so unsaved edits elsewhere are offered
        /// for saving first. ReadOrderSetting is called directly so the grids show the chosen
        /// module even when the combo-box selection did not change.
        /// </summary>
        public void SetView(string page, string mode)
        {
            if (page == "OrderGroup")
            {
                tabControl.SelectTab(DefaultTitleLabel_12);
                cbOrderSettingGroup.SelectedValue = mode;
                ReadOrderSetting();
            }
        }

        #endregion Form

        #region Common

        /// <summary>
        /// Asks for a new module name and passes it to action when the input box reports OK. The
        /// box copies the form's TopMost setting, which the designer turns on, so the prompt is not
        /// hidden behind this form.
        /// </summary>
        private void AddMode(string title, Action<string> action)
        {
            InputBox inputBox = new InputBox(title, "新增的模組名稱");
            inputBox.TopMost = this.TopMost;

            if (action != null)
            {
                inputBox.OnOK += (string modName) =>
                {
                    if (action != null)
                    {
                        action(modName);
                    }
                };
            }
            inputBox.ShowDialog();
        }

        /// <summary>
        /// Runs action only after the user confirms deleting the module named modName. The Remove*
        /// actions change only the view models and mark the tab dirty, so the stored module goes
        /// away only when the tab is saved.
        /// </summary>
        private void DeleteMode(string modName, Action action)
        {
            if (MessageBox.Show(string.Format("您確定要刪除 \"{0}\" 嗎?", modName), "刪除", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if (action != null)
                {
                    action();
                }
            }
        }

        /// <summary>
        /// Static, so it needs no form instance. It loops until a file is imported, the file dialog
        /// is cancelled, or the user declines to retry after an error. The whole file is read into
        /// memory, decoded with Encoding.Default and passed to cup.FromString. Any exception
        /// becomes the error text shown on the next pass, where OK opens the file dialog again.
        /// </summary>
        public static void ImportData(string title, ISettingItemSerializable cup)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.CheckFileExists = true;
            ofd.Title = string.Format("請選擇要匯入 [{0}] 的檔案", title);

            string errorMsg = null;

            while (true)
            {
                if (!String.IsNullOrEmpty(errorMsg))
                {
                    if (MessageBox.Show(errorMsg, string.Format("[{0}] 匯入失敗", title), MessageBoxButtons.OKCancel) != DialogResult.OK)
                    {
                        break;
                    }
                    else
                    {
                        errorMsg = null;
                    }
                }

                // Cancelling the file dialog leaves without touching cup.
                if (ofd.ShowDialog() != DialogResult.OK)
                {
                    break;
                }

                Stream sm = null;
                try
                {
                    sm = ofd.OpenFile();
                    int ch = (int)sm.Length;
                    byte[] ary2 = new byte[ch];
                    sm.Read(ary2, 0, ch);
                    sm.Dispose();
                    string txt = Encoding.Default.GetString(ary2);

                    cup.FromString(txt);
                }
                catch (Exception ex)
                {
                    errorMsg = string.Format("匯入檔開啟失敗:\n\n{0}\n\n{1}", ofd.FileName, ex.Message);
                    continue;
                }
                // Reached only after a successful import.
                break;
            }
            ofd.Dispose();
        }

        /// <summary>
        /// Mirror of ImportData. It serializes cup with ToSerialize, encodes the text with
        /// Encoding.Default and writes it to the chosen file, retrying through the same error
        /// prompt. OverwritePrompt makes the dialog ask before replacing an existing file.
        /// </summary>
        public static void ExportData(string title, ISettingItemSerializable cup)
        {
            SaveFileDialog ofd = new SaveFileDialog();
            ofd.Title = string.Format("請選擇要匯出 [{0}] 的檔案", title);
            ofd.OverwritePrompt = true;
            string errorMsg = null;

            while (true)
            {
                if (!String.IsNullOrEmpty(errorMsg))
                {
                    if (MessageBox.Show(errorMsg, string.Format("[{0}] 匯出失敗", title), MessageBoxButtons.OKCancel) != DialogResult.OK)
                    {
                        break;
                    }
                    else
                    {
                        errorMsg = null;
                    }
                }

                if (ofd.ShowDialog() != DialogResult.OK)
                {
                    break;
                }

                Stream sm = null;
                try
                {
                    // OpenFile on a SaveFileDialog creates the chosen file or truncates an
                    // existing one.
                    sm = ofd.OpenFile();

                    string txt = cup.ToSerialize();
                    byte[] ary2 = Encoding.Default.GetBytes(txt);
                    sm.Write(ary2, 0, ary2.Length);
                    sm.Dispose();
                }
                catch (Exception ex)
                {
                    errorMsg = string.Format("匯出檔開啟失敗:\n\n{0}\n\n{1}", ofd.FileName, ex.Message);
                    continue;
                }
                break;
            }
            ofd.Dispose();
        }

        /// <summary>
        /// Wired to CellBeginEdit on every grid. The captured value is what the CellValidating
        /// handlers restore.
        /// </summary>
        private void DataGridView_StoreBeforeData(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            editOldValue = dgv[e.ColumnIndex, e.RowIndex].Value;
        }

        #endregion

        #region OrderGroup

        /// <summary>
        /// Binds the order-module combo box and both order grids once. AutoGenerateColumns is off
        /// and columns are bound by DataPropertyName, so only the designer's columns appear. The
        /// default-setting grid gets the same column mapping, but ReadOrderSetting sets its data
        /// source for each module.
        /// </summary>
        private void InitializeOrderGroupForm()
        {
            cbOrderSettingGroup.DisplayMember = "Name";
            cbOrderSettingGroup.ValueMember = "Name";
            cbOrderSettingGroup.DataSource = _orderGroupModels;

            dgvOrderGroup.AutoGenerateColumns = false;
            dgvOrderGroup.DataSource = _dgvOrderGroupSource;
            _dgvOrderGroupSource.AddingNew += OnOrderGroupSourceAddingNew;

            dgvColumn_oSymbol.DataPropertyName = "MasterSymbol";
            dgvColumn_oOrderSymbol.DataPropertyName = "OrderCode";

            dgvColumn_oSymbolKind.DisplayMember = "Display";
            dgvColumn_oSymbolKind.ValueMember = "Value";
            dgvColumn_oSymbolKind.DataPropertyName = "Market";
            dgvColumn_oSymbolKind.DataSource = _marketTypes;

            dgvColumn_oMarketPrice.DisplayMember = "Display";
            dgvColumn_oMarketPrice.ValueMember = "Value";
            dgvColumn_oMarketPrice.DataPropertyName = "MarketOrder";
            dgvColumn_oMarketPrice.DataSource = _marketOrderTypes;

            dgvColumn_oLimitPrice.DisplayMember = "Display";
            dgvColumn_oLimitPrice.ValueMember = "Value";
            dgvColumn_oLimitPrice.DataPropertyName = "LimitOrder";
            dgvColumn_oLimitPrice.DataSource = _limitOrderTypes;

            dgvColumn_oStopPrice.DisplayMember = "Display";
            dgvColumn_oStopPrice.ValueMember = "Value";
            dgvColumn_oStopPrice.DataPropertyName = "StopOrder";
            dgvColumn_oStopPrice.DataSource = _stopOrderTypes;

            dgvColumn_oStopLimitPrice.DisplayMember = "Display";
            dgvColumn_oStopLimitPrice.ValueMember = "Value";
            dgvColumn_oStopLimitPrice.DataPropertyName = "StopLimitOrder";
            dgvColumn_oStopLimitPrice.DataSource = _stopLimitOrderTypes;

            dgvColumn_oWashTime.DataPropertyName = "WashTime";
            dgvColumn_oAollowance.DataPropertyName = "AllowancePoint";
            dgvColumn_oPreDeal.DataPropertyName = "PreDeal";
            dgvColumn_oAutoSpliteOrder.DataPropertyName = "AutoSpliteOrder";
            dgvColumn_oDayChange.DataPropertyName = "DayTrade";
            dgvColumn_oMultiplePrice.DataPropertyName = "MultiplePrice";

            dgvDefaultSetting.AutoGenerateColumns = false;

            dgvDefaultColumn_oSymbol.DataPropertyName = "MasterSymbol";
            dgvDefaultColumn_oOrderSymbol.DataPropertyName = "OrderCode";

            dgvDefaultColumn_oSymbolKind.DisplayMember = "Display";
            dgvDefaultColumn_oSymbolKind.ValueMember = "Value";
            dgvDefaultColumn_oSymbolKind.DataPropertyName = "Market";
            dgvDefaultColumn_oSymbolKind.DataSource = _marketTypes;

            dgvDefaultColumn_oMarketPrice.DisplayMember = "Display";
            dgvDefaultColumn_oMarketPrice.ValueMember = "Value";
            dgvDefaultColumn_oMarketPrice.DataPropertyName = "MarketOrder";
            dgvDefaultColumn_oMarketPrice.DataSource = _marketOrderTypes;

            dgvDefaultColumn_oLimitPrice.DisplayMember = "Display";
            dgvDefaultColumn_oLimitPrice.ValueMember = "Value";
            dgvDefaultColumn_oLimitPrice.DataPropertyName = "LimitOrder";
            dgvDefaultColumn_oLimitPrice.DataSource = _limitOrderTypes;

            dgvDefaultColumn_oStopPrice.DisplayMember = "Display";
            dgvDefaultColumn_oStopPrice.ValueMember = "Value";
            dgvDefaultColumn_oStopPrice.DataPropertyName = "StopOrder";
            dgvDefaultColumn_oStopPrice.DataSource = _stopOrderTypes;

            dgvDefaultColumn_oStopLimitPrice.DisplayMember = "Display";
            dgvDefaultColumn_oStopLimitPrice.ValueMember = "Value";
            dgvDefaultColumn_oStopLimitPrice.DataPropertyName = "StopLimitOrder";
            dgvDefaultColumn_oStopLimitPrice.DataSource = _stopLimitOrderTypes;

            dgvDefaultColumn_oWashTime.DataPropertyName = "WashTime";
            dgvDefaultColumn_oAollowance.DataPropertyName = "AllowancePoint";
            dgvDefaultColumn_oPreDeal.DataPropertyName = "PreDeal";
            dgvDefaultColumn_oAutoSpliteOrder.DataPropertyName = "AutoSpliteOrder";
            dgvDefaultColumn_oDayChange.DataPropertyName = "DayTrade";
            dgvDefaultColumn_oMultiplePrice.DataPropertyName = "MultiplePrice";
        }

        private void dgvOrderGroup_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            //有時候制作DataGridViewComboBoxColumn,使用者必須做二次點選才能將Combox值傳遞給CellValue
            //只需要在CurrentCellDirtyStateChanged事件裡觸發CommitEdit即可.

            var check = new[] { dgvColumn_oMarketPrice.Index, dgvColumn_oLimitPrice.Index, dgvColumn_oStopPrice.Index, dgvColumn_oStopLimitPrice.Index, dgvColumn_oSymbolKind.Index, dgvColumn_oPreDeal.Index, dgvColumn_oDayChange.Index };

            // These column indexes come from the order grid but are also applied to the default
            // grid. That works because both grids add the same thirteen columns in the same order
            // in InitializeComponent.
            var cell = dgvOrderGroup.CurrentCell;

            if (cell != null && dgvOrderGroup.IsCurrentCellDirty && check.Contains(cell.ColumnIndex))
            {
                dgvOrderGroup.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }

            cell = dgvDefaultSetting.CurrentCell;

            if (cell != null && dgvDefaultSetting.IsCurrentCellDirty && check.Contains(cell.ColumnIndex))
            {
                dgvDefaultSetting.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Supplies a new row's view model with change tracking attached. It marks the tab dirty as
        /// soon as the user starts the new row, before any cell is filled.
        /// </summary>
        private void OnOrderGroupSourceAddingNew(object sender, AddingNewEventArgs e)
        {
            e.NewObject = CreateOrderSettingViewModel(null);
            OrderSettingChanged();
        }

        /// <summary>
        /// Copies an OrderSetting into a new view model, converting its wash start and end times to
        /// text. The PropertyChanged handler is attached only after the copy, so filling the fields
        /// does not mark the tab dirty. With a null setting, the model keeps its field defaults.
        /// </summary>
        private OrderSettingViewModel CreateOrderSettingViewModel(OrderSetting setting = null)
        {
            OrderSettingViewModel model = new OrderSettingViewModel();
            if (setting != null)
            {
                model.MasterSymbol = setting.MasterSymbol;
                model.OrderCode = setting.SymbolMod.Original;
                model.Market = setting.Market;
                model.MarketOrder = setting.MarketOrder;
                model.StopOrder = setting.StopOrder;
                model.LimitOrder = setting.LimitOrder;
                model.StopLimitOrder = setting.StopLimitOrder;
                model.WashTime = WashTimeToString(setting.WashStartTime, setting.WashEndTime);
                model.AllowancePoint = setting.AllowancePoint;
                model.PreDeal = setting.PreDeal;
                model.AutoSpliteOrder = setting.AutoSpliteOrder;
                model.DayTrade = setting.DayTrade;
                model.MultiplePrice = setting.MultiplePrice;
            }
            model.PropertyChanged += OnOrderSettingViewModelChanged;
            return model;
        }

        private void OnOrderSettingViewModelChanged(object sender, PropertyChangedEventArgs e)
        {
            OrderSettingChanged();
        }

        /// <summary>
        /// Shows the module selected in the combo box. With no selection, both grids are disabled
        /// and cleared of selection, and nothing else changes.
        /// </summary>
        private void ReadOrderSetting()
        {
            OrderGroupViewModel group = cbOrderSettingGroup.SelectedItem as OrderGroupViewModel;
            bool hasGroup = group != null;
            dgvOrderGroup.Enabled = hasGroup;
            dgvDefaultSetting.Enabled = hasGroup;
            dgvDefaultSetting.ClearSelection();
            if (!hasGroup)
            {
                return;
            }

            // The BindingSource is pointed at the module's own list, so grid edits change that
            // module's Settings directly.
            _dgvOrderGroupSource.DataSource = group.Settings;
            BindGrid(dgvOrderGroup, _dgvOrderGroupSource);
            DefaultSetting_CheckBox.Checked = group.UseDefault;
            if (group.UseDefault)
            {
                EnableDefaultSettingDataGridView();
            }
            else
            {
                DisableDefaultSettingDataGridView();
            }

            // A module without a default row shows an empty default grid.
            if (group.DefaultSetting.Count > 0)
            {
                _dgvDefaultSource.DataSource = group.DefaultSetting;
                dgvDefaultSetting.DataSource = _dgvDefaultSource;
            }
            else
            {
                dgvDefaultSetting.DataSource = null;
                dgvDefaultSetting.Rows.Clear();
            }

            // The mode handler is detached while the combo box is refilled and set from the
            // module. This stops the rebinding from writing a mode back into the module or marking
            // the tab dirty.
            AutoMarketOrderMode_ComboBox.SelectedIndexChanged -= AutoMarketOrderMode_ComboBox_SelectedIndexChanged;
            AutoMarketOrderMode_ComboBox.DataSource = null;
            AutoMarketOrderMode_ComboBox.DisplayMember = "Display";
            AutoMarketOrderMode_ComboBox.ValueMember = "Value";
            AutoMarketOrderMode_ComboBox.DataSource = _eAutoMarketOrderMode;
            if (cbOrderSettingGroup.SelectedItem != null)
            {
                // Uses the enum value as an index into _eAutoMarketOrderMode, which holds the
                // values in Enum.GetValues order. This lines up only while the enum's values run
                // 0, 1, 2 and so on, with no gaps.
                AutoMarketOrderMode_ComboBox.SelectedIndex = (int)((OrderGroupViewModel)cbOrderSettingGroup.SelectedItem).AutoMarketOrderMode;
            }
            AutoMarketOrderMode_ComboBox.SelectedIndexChanged += AutoMarketOrderMode_ComboBox_SelectedIndexChanged;

            // Old bindings are cleared first, so the spinner and checkbox follow only the newly
            // selected module. The spinner's decimal Value is converted to and from the int
            // property by the binding.
            AutoMarketOrderTime_NumericUpDown.DataBindings.Clear();
            AutoMarketOrderTime_NumericUpDown.DataBindings.Add("Value", (OrderGroupViewModel)cbOrderSettingGroup.SelectedItem, "AutoMarketSeconds");
            AutoMarketOrder_CheckBox.DataBindings.Clear();
            AutoMarketOrder_CheckBox.DataBindings.Add("Checked", (OrderGroupViewModel)cbOrderSettingGroup.SelectedItem, "UseAutoMarket");
        }

        /// <summary>
        /// Checks every module, not only the selected one. An order code that contains
        /// SymbolMod.CHARACTER_GROUP_SYMBOL marks a combined symbol, and for those rows the limit,
        /// stop and stop-limit types may not be WashAllowance. The first offending row stops the
        /// scan with a message naming its master symbol and each offending order type, separated by
        /// commas.
        /// </summary>
        private bool CheckOrderGroupSetting()
        {
            foreach (OrderGroupViewModel group in _orderGroupModels)
            {
                foreach (OrderSettingViewModel setting in group.Settings)
                {
                    string orderCode = setting.OrderCode;
                    // A null order code counts as a single symbol and is not checked.
                    bool isSingleSymbol = orderCode == null || !orderCode.Contains(SymbolMod.CHARACTER_GROUP_SYMBOL);
                    if (isSingleSymbol)
                    {
                        continue;
                    }

                    bool hasError = false;
                    string orderNames = "";
                    string separator = "";
                    if (setting.LimitOrder == LimitOrderType.WashAllowance)
                    {
                        orderNames += string.Format("{0}限價單", separator);
                        separator = ", ";
                        hasError = true;
                    }
                    if (setting.StopOrder == StopOrderType.WashAllowance)
                    {
                        orderNames += string.Format("{0}停止單", separator);
                        separator = ", ";
                        hasError = true;
                    }
                    if (setting.StopLimitOrder == StopLimitOrderType.WashAllowance)
                    {
                        orderNames += string.Format("{0}停止限價單", separator);
                        separator = ", ";
                        hasError = true;
                    }
                    if (hasError)
                    {
                        MessageBox.Show(string.Format("組合商品[{0}]的 {1} 不應為「讓價」", setting.MasterSymbol, orderNames));
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces the whole order-group list in FutureSetting with the current view models, in
        /// module order. Rows whose master symbol or order code is null, empty or blank are
        /// dropped. An unparsable wash time is stored as -1 at both ends. Afterwards FutureSetting
        /// refreshes its current order symbol and the tab is marked clean, but persisting is left
        /// to SaveSetting.
        /// </summary>
        private void WriteOrderGroupSetting()
        {
            _orderGroupList.Clear();
            foreach (OrderGroupViewModel model in _orderGroupModels)
            {
                _orderGroupList.Add(model.Name);
                // Add creates the group under the module's name, and the indexer then fetches it
                // to be filled.
                OrderGroup group = _orderGroupList[model.Name];
                foreach (OrderSettingViewModel item in model.Settings)
                {
                    if (string.IsNullOrEmpty(item.MasterSymbol?.Trim()) || string.IsNullOrEmpty(item.OrderCode?.Trim()))
                    {
                        continue;
                    }

                    OrderSetting setting = new OrderSetting();
                    setting.MasterSymbol = item.MasterSymbol;
                    // The order code text becomes a SymbolMod. Loading reads the text back through
                    // SymbolMod.Original.
                    setting.SymbolMod = new SymbolMod(item.OrderCode, false);
                    setting.Market = item.Market;
                    setting.MarketOrder = item.MarketOrder;
                    setting.StopOrder = item.StopOrder;
                    setting.LimitOrder = item.LimitOrder;
                    setting.StopLimitOrder = item.StopLimitOrder;
                    int beginTime, endTime;
                    if (StringToWashTime(item.WashTime, out beginTime, out endTime))
                    {
                        setting.WashStartTime = beginTime;
                        setting.WashEndTime = endTime;
                    }
                    else
                    {
                        setting.WashStartTime = -1;
                        setting.WashEndTime = -1;
                    }
                    setting.AllowancePoint = item.AllowancePoint;
                    setting.PreDeal = item.PreDeal;
                    setting.AutoSpliteOrder = item.AutoSpliteOrder;
                    setting.DayTrade = item.DayTrade;
                    setting.MultiplePrice = item.MultiplePrice;
                    group.Add(setting.MasterSymbol, setting);
                }

                // The default row is stored under a fixed label instead of its own master symbol.
                // UseDefault is written only when such a row exists.
                if (model.DefaultSetting.Count > 0)
                {
                    OrderSetting defaultSetting = new OrderSetting();
                    OrderSettingViewModel item = model.DefaultSetting[0];
                    defaultSetting.MasterSymbol = "主圖代號";
                    defaultSetting.SymbolMod = new SymbolMod(item.OrderCode, false);
                    defaultSetting.Market = item.Market;
                    defaultSetting.MarketOrder = item.MarketOrder;
                    defaultSetting.StopOrder = item.StopOrder;
                    defaultSetting.LimitOrder = item.LimitOrder;
                    defaultSetting.StopLimitOrder = item.StopLimitOrder;
                    int beginTime, endTime;
                    if (StringToWashTime(item.WashTime, out beginTime, out endTime))
                    {
                        defaultSetting.WashStartTime = beginTime;
                        defaultSetting.WashEndTime = endTime;
                    }
                    else
                    {
                        defaultSetting.WashStartTime = -1;
                        defaultSetting.WashEndTime = -1;
                    }
                    defaultSetting.AllowancePoint = item.AllowancePoint;
                    defaultSetting.PreDeal = item.PreDeal;
                    defaultSetting.AutoSpliteOrder = item.AutoSpliteOrder;
                    defaultSetting.DayTrade = item.DayTrade;
                    defaultSetting.MultiplePrice = item.MultiplePrice;
                    group.DefaultSetting = defaultSetting;
                    group.UseDefault = model.UseDefault;
                }
                // Auto-market settings are written for every module, whether or not it has a
                // default row.
                group.UseAutoMarket = model.UseAutoMarket;
                group.AutoMarketSeconds = model.AutoMarketSeconds;
                group.AutoMarketOrderMode = model.AutoMarketOrderMode;
            }
            _setting.UpdateCurrentOrderSettingSymbol();
            ResetOrderGroupChanged();
        }

        /// <summary>
        /// Rebuilds the order-module view models from FutureSetting, discarding unsaved edits on
        /// this tab. Handlers on the old rows are detached first, so discarded models cannot mark
        /// the tab dirty later.
        /// </summary>
        private void LoadOrderGroupSetting()
        {
            if (_orderGroupModels.Count > 0)
            {
                foreach (OrderGroupViewModel group in _orderGroupModels)
                {
                    if (group.Settings != null)
                    {
                        foreach (OrderSettingViewModel item in group.Settings)
                        {
                            item.PropertyChanged -= OnOrderSettingViewModelChanged;
                        }
                    }
                }
                _orderGroupModels.Clear();
            }

            foreach (KeyValuePair<string, OrderGroup> pair in _orderGroupList)
            {
                List<OrderSettingViewModel> settings = new List<OrderSettingViewModel>();
                List<OrderSettingViewModel> defaultSettings = new List<OrderSettingViewModel>();
                foreach (OrderSetting setting in pair.Value.Values)
                {
                    settings.Add(CreateOrderSettingViewModel(setting));
                }
                if (pair.Value.DefaultSetting != null)
                {
                    defaultSettings.Add(CreateOrderSettingViewModel(pair.Value.DefaultSetting));
                }

                OrderGroupViewModel model = new OrderGroupViewModel()
                {
                    Name = pair.Key,
                    Settings = settings,
                    DefaultSetting = defaultSettings,
                    UseDefault = pair.Value.UseDefault,
                    AutoMarketOrderMode = pair.Value.AutoMarketOrderMode,
                    UseAutoMarket = pair.Value.UseAutoMarket,
                    AutoMarketSeconds = pair.Value.AutoMarketSeconds
                };
                // A default row whose market is the enum's zero value is shown as TwFut.
                if (model.DefaultSetting.Count > 0 && model.DefaultSetting[0].Market == default(MarketType))
                {
                    model.DefaultSetting[0].Market = MarketType.TwFut;
                }
                _orderGroupModels.Add(model);
            }
            ReadOrderSetting();
            ResetOrderGroupChanged();
        }

        private void OrderSettingChanged()
        {
            _IsOrderGroupSettingChanged = true;
        }

        private void ResetOrderGroupChanged()
        {
            _IsOrderGroupSettingChanged = false;
        }

        /// <summary>
        /// Parses text such as 08:45~13:45 into hour*100+minute integers, giving 845 and 1345 for
        /// that example. Null is treated as empty. Anything other than exactly two parts split on
        /// ~, each exactly two integers split on a colon, returns false with both outputs left at
        /// -1.
        /// </summary>
        private bool StringToWashTime(string txt, out int beginTime, out int endTime)
        {
            txt = txt ?? "";
            beginTime = -1;
            endTime = -1;

            string[] parts = txt.Split('~');
            if (parts.Length != 2)
            {
                return false;
            }

            int[] times = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                string[] hourMinute = parts[i].Split(':');
                int[] values = new int[2];
                if (hourMinute.Length != 2 || !int.TryParse(hourMinute[0], out values[0]) || !int.TryParse(hourMinute[1], out values[1]))
                {
                    return false;
                }
                // For example, 13:45 becomes 13*100+45 = 1345.
                times[i] = values[0] * 100 + values[1];
            }
            beginTime = times[0];
            endTime = times[1];
            return true;
        }

        /// <summary>
        /// Inverse of StringToWashTime: 845 and 1345 give 08:45~13:45. A negative value at either
        /// end means no wash window and gives an empty string.
        /// </summary>
        private string WashTimeToString(int beginTime, int endTime)
        {
            if (beginTime >= 0 && endTime >= 0)
            {
                return string.Format("{0:00}:{1:00}~{2:00}:{3:00}", beginTime / 100, beginTime % 100, endTime / 100, endTime % 100);
            }
            return "";
        }

        /// <summary>
        /// Creates an empty module with one default row built from
        /// OrderGroup.DefaultSettingBuildString, then selects it by name and shows it. The tab is
        /// marked dirty last, after ReadOrderSetting has rebound the controls.
        /// </summary>
        private void AddOrderGroupViewModel(string modeName)
        {
            OrderGroupViewModel model = new OrderGroupViewModel()
            {
                Name = modeName,
                Settings = new List<OrderSettingViewModel>(),
                DefaultSetting = new List<OrderSettingViewModel>(),
                UseDefault = false
            };
            model.DefaultSetting.Add(CreateOrderSettingViewModel(OrderGroup.DefaultSettingBuildString));
            if (model.DefaultSetting[0].Market == default(MarketType))
            {
                model.DefaultSetting[0].Market = MarketType.TwFut;
            }
            _orderGroupModels.Add(model);
            cbOrderSettingGroup.SelectedValue = model.Name;
            ReadOrderSetting();
            OrderSettingChanged();
        }

        /// <summary>
        /// Removes only the view model. The stored module disappears when the tab is saved.
        /// </summary>
        private void RemoveOrderGroupViewModel()
        {
            OrderGroupViewModel model = cbOrderSettingGroup.SelectedItem as OrderGroupViewModel;
            if (model != null)
            {
                _orderGroupModels.Remove(model);
                OrderSettingChanged();
            }
        }

        private void groupSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            ReadOrderSetting();
        }

        /// <summary>
        /// Nothing is written or saved if CheckOrderGroupSetting rejects a combined symbol.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (CheckOrderGroupSetting())
            {
                WriteOrderGroupSetting();
                SaveSetting();
            }
        }

        /// <summary>
        /// Reloads from FutureSetting, discarding this tab's unsaved edits.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            LoadOrderGroupSetting();
        }

        private void btnOgModeAdd_Click(object sender, EventArgs e)
        {
            AddMode("委託模組", AddOrderGroupViewModel);
        }

        private void btnOgModeDelete_Click(object sender, EventArgs e)
        {
            DeleteMode(cbOrderSettingGroup.Text, RemoveOrderGroupViewModel);
        }

        /// <summary>
        /// The import goes straight into FutureSetting's list. The reload then replaces this tab's
        /// view models, so unsaved edits on this tab are lost, and SaveSetting runs even when the
        /// import was cancelled.
        /// </summary>
        private void btnOgModeInput_Click(object sender, EventArgs e)
        {
            ImportData("委託群組", _orderGroupList);
            LoadOrderGroupSetting();
            SaveSetting();
        }

        /// <summary>
        /// Exports what is stored in FutureSetting, so dirty tabs must be saved first. Declining
        /// the save prompt skips the export.
        /// </summary>
        private void btnOgModeOutput_Click(object sender, EventArgs e)
        {
            if (CheckAndSaveSettingChanged())
            {
                ExportData("委託群組", _orderGroupList);
            }
        }

        /// <summary>
        /// Keeps the module's UseDefault in step with the checkbox and greys or restores the
        /// default grid. ReadOrderSetting also sets Checked, so this runs whenever a shown module's
        /// UseDefault differs from the checkbox's current state.
        /// </summary>
        private void DefaultSetting_CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            OrderGroupViewModel model = cbOrderSettingGroup.SelectedItem as OrderGroupViewModel;
            if (model == null)
            {
                return;
            }

            // Set through the property so the save and cancel buttons turn on.
            _IsOrderGroupSettingChanged = true;
            if (DefaultSetting_CheckBox.Checked)
            {
                EnableDefaultSettingDataGridView();
                model.UseDefault = true;
            }
            else
            {
                DisableDefaultSettingDataGridView();
                model.UseDefault = false;
            }
        }

        /// <summary>
        /// Greys the default grid: grey colours, combo-box columns drawn without their drop-down
        /// button, and flat checkboxes, so the disabled row looks read-only.
        /// </summary>
        private void DisableDefaultSettingDataGridView()
        {
            dgvDefaultSetting.Enabled = false;
            dgvDefaultSetting.ClearSelection();
            foreach (DataGridViewColumn column in dgvDefaultSetting.Columns)
            {
                column.DefaultCellStyle.BackColor = Color.LightGray;
                column.DefaultCellStyle.ForeColor = Color.Gray;
                DataGridViewComboBoxColumn comboColumn = column as DataGridViewComboBoxColumn;
                if (comboColumn != null)
                {
                    comboColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                }
                DataGridViewCheckBoxColumn checkColumn = column as DataGridViewCheckBoxColumn;
                if (checkColumn != null)
                {
                    checkColumn.FlatStyle = FlatStyle.Flat;
                }
            }
        }

        /// <summary>
        /// Restores normal colours, drop-down buttons and checkboxes. It then keeps the
        /// master-symbol and order-code columns grey, because those two columns are read-only in
        /// the designer.
        /// </summary>
        private void EnableDefaultSettingDataGridView()
        {
            dgvDefaultSetting.Enabled = true;
            dgvDefaultSetting.ClearSelection();
            foreach (DataGridViewColumn column in dgvDefaultSetting.Columns)
            {
                column.DefaultCellStyle.BackColor = Color.White;
                column.DefaultCellStyle.ForeColor = Color.Black;
                DataGridViewComboBoxColumn comboColumn = column as DataGridViewComboBoxColumn;
                if (comboColumn != null)
                {
                    comboColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                }
                DataGridViewCheckBoxColumn checkColumn = column as DataGridViewCheckBoxColumn;
                if (checkColumn != null)
                {
                    checkColumn.FlatStyle = FlatStyle.Standard;
                }
            }
            dgvDefaultColumn_oSymbol.DefaultCellStyle.BackColor = Color.LightGray;
            dgvDefaultColumn_oSymbol.DefaultCellStyle.ForeColor = Color.Gray;
            dgvDefaultColumn_oOrderSymbol.DefaultCellStyle.BackColor = Color.LightGray;
            dgvDefaultColumn_oOrderSymbol.DefaultCellStyle.ForeColor = Color.Gray;
        }

        /// <summary>
        /// Shared by the order grid and the default grid, and each check selects its column by
        /// reference. A rejected value is replaced in the cell by the value captured when editing
        /// began, or by a fixed fallback when that value does not parse.
        /// </summary>
        private void dgvOrderGroup_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            DataGridViewColumn column = dgv.Columns[e.ColumnIndex];

            // Only the order grid's master-symbol column is checked for duplicates. The default
            // grid's symbol column is read-only.
            if (column == dgvColumn_oSymbol && IsDuplicateSymbol(dgv.Rows[e.RowIndex], e.FormattedValue.ToString()))
            {
                MessageBox.Show(string.Format("主圖代號 : [{0}] 已經存在!", e.FormattedValue.ToString()));
                dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = editOldValue;
            }

            // Allowance points must parse as an int, and negative values are accepted. The
            // fallback is 0.
            if (column == dgvColumn_oAollowance || column == dgvDefaultColumn_oAollowance)
            {
                int point = 0;
                if (!int.TryParse(e.FormattedValue.ToString(), out point))
                {
                    MessageBox.Show("讓價點數輸入格式錯誤，請輸入整數");
                    // The restore parses the text of the value captured at the start of the edit.
                    if (int.TryParse(editOldValue.ToString(), out point))
                    {
                        dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = point;
                    }
                    else
                    {
                        dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
                    }
                }
            }

            // Auto-split counts must be integers of zero or more. For example, -2 is rejected and
            // the earlier value, or 0, is put back.
            if (column == dgvColumn_oAutoSpliteOrder || column == dgvDefaultColumn_oAutoSpliteOrder)
            {
                int count = 0;
                if (!int.TryParse(e.FormattedValue.ToString(), out count) || count < 0)
                {
                    MessageBox.Show("自動拆單輸入格式錯誤，請輸入正整數");
                    if (int.TryParse(editOldValue.ToString(), out count))
                    {
                        dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = count;
                    }
                    else
                    {
                        dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
                    }
                }
            }

            // Price multiples must parse as a double of zero or more. The fallback is 1.
            if (column == dgvColumn_oMultiplePrice || column == dgvDefaultColumn_oMultiplePrice)
            {
                double multiple = 0;
                if (!double.TryParse(e.FormattedValue.ToString(), out multiple) || multiple < 0)
                {
                    MessageBox.Show("價格倍數輸入格式錯誤，請輸入正數");
                    if (double.TryParse(editOldValue.ToString(), out multiple))
                    {
                        dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = multiple;
                    }
                    else
                    {
                        dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Compares the text with the master symbol of every other row in the order grid, using
        /// exact, case-sensitive string equality. Rows whose symbol cell is null never match.
        /// </summary>
        private bool IsDuplicateSymbol(DataGridViewRow own, string symbol)
        {
            foreach (DataGridViewRow row in dgvOrderGroup.Rows)
            {
                if (own == row)
                {
                    continue;
                }
                object value = row.Cells[dgvColumn_oSymbol.Name].Value;
                if (value != null && value.ToString() == symbol)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only shows a help message about which allowance orders are converted. It changes no
        /// settings.
        /// </summary>
        private void AutoMarketTip_LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MessageBox.Show("＊應立即成交之讓價單種類如下：\n    [市價單] 轉 [委託-讓價] \n    [限價單] 轉 [洗價-讓價] \n    [停止單] 轉 [洗價-讓價] \n\n＊組合商品、帳號群組無法轉為市價單", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        }

        /// <summary>
        /// The seconds spinner and the mode combo box are enabled only while auto-market is on. The
        /// checkbox is also data-bound to UseAutoMarket, so rebinding in ReadOrderSetting can raise
        /// this handler.
        /// </summary>
        private void AutoMarketOrder_CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            AutoMarketOrderTime_NumericUpDown.Enabled = AutoMarketOrder_CheckBox.Checked;
            AutoMarketOrderMode_ComboBox.Enabled = AutoMarketOrder_CheckBox.Checked;
            OrderSettingChanged();
        }

        private void AutoMarketOrderTime_NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            OrderSettingChanged();
        }

        /// <summary>
        /// Writes the chosen mode into the selected module by hand, because this combo box has no
        /// data binding. Both selections must be non-null for the write to happen.
        /// </summary>
        private void AutoMarketOrderMode_ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbOrderSettingGroup.SelectedItem != null && AutoMarketOrderMode_ComboBox.SelectedItem != null)
            {
                ((OrderGroupViewModel)cbOrderSettingGroup.SelectedItem).AutoMarketOrderMode = ((ComboBoxModelExt<EAutoMarketOrderMode>)AutoMarketOrderMode_ComboBox.SelectedItem).Value;
            }
            OrderSettingChanged();
        }

        #endregion OrderGroup

        #region StrikePrice

        /// <summary>
        /// Binds the strike-price combo box and grid. The single price column edits
        /// StructContent.Value.
        /// </summary>
        private void InitializeStrikePriceForm()
        {
            cbStrikePriceGroup.DisplayMember = "Name";
            cbStrikePriceGroup.ValueMember = "Name";
            cbStrikePriceGroup.DataSource = _strikeGroupModels;

            dgvStrikePrice.AutoGenerateColumns = false;
            dgvStrikePrice.DataSource = _dgvStrikePriceSource;
            _dgvStrikePriceSource.AddingNew += OnStrikePriceSourceAddingNew;

            dgvColumn_StrikePrice.DataPropertyName = "Value";
        }

        /// <summary>
        /// Replaces FutureSetting's strike-price modes with the view models, copying each module's
        /// multiple and its prices in grid order. Then it marks the tab clean.
        /// </summary>
        private void WriteStrikePriceGroupSetting()
        {
            _strikePriceModeList.Clear();
            foreach (StrikePriceGroupViewModel model in _strikeGroupModels)
            {
                _strikePriceModeList.Add(model.Name);
                StrikePriceMode mode = _strikePriceModeList[model.Name];
                mode.Multiple = model.Multiple;
                mode.AddRange(model.StrikePrices.Select(o => o.Value));
            }
            ResetStrikePriceGroupModelChanged();
        }

        /// <summary>
        /// Rebuilds the strike-price view models from FutureSetting, discarding unsaved edits on
        /// this tab. Each price is wrapped in a StructContent whose changes mark the tab dirty.
        /// </summary>
        private void LoadStrikePriceGroupSetting()
        {
            if (_strikeGroupModels.Count > 0)
            {
                foreach (StrikePriceGroupViewModel model in _strikeGroupModels)
                {
                    model.PropertyChanged -= OnStrikePriceModelPropertyChanged;
                }
                _strikeGroupModels.Clear();
            }

            foreach (KeyValuePair<string, StrikePriceMode> pair in _strikePriceModeList)
            {
                List<StructContent<double>> prices = new List<StructContent<double>>();
                foreach (double price in pair.Value)
                {
                    StructContent<double> content = new StructContent<double>();
                    content.Value = price;
                    content.PropertyChanged += OnStrikePriceModelPropertyChanged;
                    prices.Add(content);
                }
                StrikePriceGroupViewModel model = new StrikePriceGroupViewModel()
                {
                    Name = pair.Key,
                    Multiple = pair.Value.Multiple,
                    StrikePrices = prices
                };
                model.PropertyChanged += OnStrikePriceModelPropertyChanged;
                _strikeGroupModels.Add(model);
            }
            ReadStrikePriceSetting();
            ResetStrikePriceGroupModelChanged();
        }

        /// <summary>
        /// Shows the selected module's prices and binds the multiple spinner to it with
        /// OnPropertyChanged, so the model updates as soon as the spinner value changes. With no
        /// module, the grid is disabled and emptied.
        /// </summary>
        private void ReadStrikePriceSetting()
        {
            StrikePriceGroupViewModel model = cbStrikePriceGroup.SelectedItem as StrikePriceGroupViewModel;
            dgvStrikePrice.Enabled = model != null;
            _dgvStrikePriceSource.DataSource = model?.StrikePrices;
            BindGrid(dgvStrikePrice, _dgvStrikePriceSource);
            nExchMultiple.DataBindings.Clear();
            if (model != null)
            {
                nExchMultiple.DataBindings.Add("Value", model, "Multiple", false, DataSourceUpdateMode.OnPropertyChanged);
            }
        }

        private void OnStrikePriceSourceAddingNew(object sender, AddingNewEventArgs e)
        {
            e.NewObject = CreateStructContent<double>(0);
            StrikePriceGroupModelChanged();
        }

        /// <summary>
        /// Wraps a value for the price grid, attaching the same dirty-tracking handler used for
        /// loaded prices.
        /// </summary>
        private StructContent<T> CreateStructContent<T>(T value) where T : struct
        {
            StructContent<T> content = new StructContent<T>() { Value = value };
            content.PropertyChanged += OnStrikePriceModelPropertyChanged;
            return content;
        }

        private void OnStrikePriceModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            StrikePriceGroupModelChanged();
        }

        private void StrikePriceGroupModelChanged()
        {
            _IsStrikePriceSettingChanged = true;
        }

        private void ResetStrikePriceGroupModelChanged()
        {
            _IsStrikePriceSettingChanged = false;
        }

        /// <summary>
        /// Tests the grid's current prices and multiple against a typed trigger price without
        /// saving anything. The test mode is built from the BindingSource, so unsaved edits are
        /// included, and prices are taken in grid order.
        /// </summary>
        private void btnSpTest_Click(object sender, EventArgs e)
        {
            StrikePriceMode mode = new StrikePriceMode();
            // The multiple is read from the spinner rather than the module, although the two are
            // bound together.
            mode.Multiple = Convert.ToInt32(nExchMultiple.Value);
            foreach (StructContent<double> item in _dgvStrikePriceSource)
            {
                mode.Add(item.Value);
            }

            double price = 0;
            if (!double.TryParse(testPrice.Text, out price))
            {
                testResult.Text = "測試履約觸發價格是錯誤。";
                return;
            }
            // Needs a parsable trigger price and at least one strike price.
            if (dgvStrikePrice.Rows.Count == 0 || mode.Count == 0)
            {
                testResult.Text = "無法取得履約價，請填寫左邊的列表。";
                return;
            }

            int step = Convert.ToInt32(testStep.Value);
            // A non-negative result is the matching price's index and is used as is. Otherwise the
            // result is negated and capped at the last index. It then moves back one place when
            // the price is no farther from the previous entry than from this one.
            int index = mode.BinarySearch(price);
            if (index < 0)
            {
                index = -index;
                if (index >= mode.Count)
                {
                    index = mode.Count - 1;
                }
                if (index > 0 && price - mode[index - 1] <= mode[index] - price)
                {
                    index--;
                }
            }
            // The step then shifts the index, and the result is clamped into range. With five
            // prices, index 2 plus step -5 gives -3, which becomes 0, and step 9 gives 11, which
            // becomes 4.
            index += step;
            if (index < 0)
            {
                index = 0;
            }
            if (index >= mode.Count)
            {
                index = mode.Count - 1;
            }

            double strikePrice = mode[index];
            // The exchange-format id is the trigger price times the multiple, for example 107.5 ×
            // 10 = 1075.
            double exchangeId = price * mode.Multiple;
            testResult.Text = string.Format("委託觸發價 = {0}\n+/-檔數 = {1}\n實際使用的履約價 = {2}\n交易所格式商品ID = {3}", price, step, strikePrice, exchangeId);
        }

        /// <summary>
        /// Writes the strike-price modes, then persists the shared setting.
        /// </summary>
        private void btnSpSave_Click(object sender, EventArgs e)
        {
            WriteStrikePriceGroupSetting();
            SaveSetting();
        }

        private void btnSpCancel_Click(object sender, EventArgs e)
        {
            LoadStrikePriceGroupSetting();
        }

        private void spGroupSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            ReadStrikePriceSetting();
        }

        /// <summary>
        /// Same flow as the order-module import: the file goes straight into FutureSetting, the tab
        /// is reloaded and the setting is saved.
        /// </summary>
        private void btnSpgModeInput_Click(object sender, EventArgs e)
        {
            ImportData("履約價模組", _strikePriceModeList);
            LoadStrikePriceGroupSetting();
            SaveSetting();
        }

        private void btnSpgModeOutput_Click(object sender, EventArgs e)
        {
            if (CheckAndSaveSettingChanged())
            {
                ExportData("履約價模組", _strikePriceModeList);
            }
        }

        /// <summary>
        /// A new module starts with multiple 1 and no prices. It is selected and shown before the
        /// tab is marked dirty.
        /// </summary>
        private void AddStrikePriceGroupViewModel(string modeName)
        {
            StrikePriceGroupViewModel model = new StrikePriceGroupViewModel() { Name = modeName };
            model.PropertyChanged += OnStrikePriceModelPropertyChanged;
            _strikeGroupModels.Add(model);
            cbStrikePriceGroup.SelectedItem = model;
            ReadStrikePriceSetting();
            StrikePriceGroupModelChanged();
        }

        private void RemoveStrikePriceGroupViewModel()
        {
            StrikePriceGroupViewModel model = cbStrikePriceGroup.SelectedItem as StrikePriceGroupViewModel;
            if (model != null)
            {
                _strikeGroupModels.Remove(model);
                StrikePriceGroupModelChanged();
            }
        }

        private void btnSpgModeAdd_Click(object sender, EventArgs e)
        {
            AddMode("履約價模組", AddStrikePriceGroupViewModel);
        }

        private void btnSpgModeDelete_Click(object sender, EventArgs e)
        {
            DeleteMode(cbStrikePriceGroup.Text, RemoveStrikePriceGroupViewModel);
        }

        /// <summary>
        /// Strike prices must parse as a double of zero or more. A rejected entry falls back to the
        /// value from before the edit, or to 1.
        /// </summary>
        private void dgvStrikePrice_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            if (dgv.Columns[e.ColumnIndex] != dgvColumn_StrikePrice)
            {
                return;
            }

            double value = 0;
            if (!double.TryParse(e.FormattedValue.ToString(), out value) || value < 0)
            {
                MessageBox.Show("價格倍數輸入格式錯誤，請輸入正數");
                if (double.TryParse(editOldValue.ToString(), out value))
                {
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = value;
                }
                else
                {
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 1;
                }
            }
        }

        #endregion StrikePrice

        #region SymbolGroup

        /// <summary>
        /// Binds the combined-symbol combo box and its buy and sell-short grids. Both grids share
        /// one AddingNew handler and the same market options.
        /// </summary>
        private void InitializeSymbolGroupForm()
        {
            cbSymbolGroup.DisplayMember = "Name";
            cbSymbolGroup.ValueMember = "Name";
            cbSymbolGroup.DataSource = _symbolGroupModels;

            dgvSymbolBuy.AutoGenerateColumns = false;
            dgvSymbolBuy.DataSource = _dgvSymbolBuySource;
            _dgvSymbolBuySource.AddingNew += OnSymbolSettingAddingNew;
            dgvColumn_BuySymbol.DataPropertyName = "Symbol";
            dgvColumn_BuyKind.DisplayMember = "Display";
            dgvColumn_BuyKind.ValueMember = "Value";
            dgvColumn_BuyKind.DataPropertyName = "Market";
            dgvColumn_BuyKind.DataSource = _marketTypes;
            dgvColumn_BuyMultiPrice.DataPropertyName = "MultiplePrice";
            dgvColumn_BuyCount.DataPropertyName = "Quantity";

            dgvSymbolSell.AutoGenerateColumns = false;
            dgvSymbolSell.DataSource = _dgvSymbolSellSource;
            _dgvSymbolSellSource.AddingNew += OnSymbolSettingAddingNew;
            dgvColumn_SellSymbol.DataPropertyName = "Symbol";
            dgvColumn_SellKind.DisplayMember = "Display";
            dgvColumn_SellKind.ValueMember = "Value";
            dgvColumn_SellKind.DataPropertyName = "Market";
            dgvColumn_SellKind.DataSource = _marketTypes;
            dgvColumn_SellMultiPrice.DataPropertyName = "MultiplePrice";
            dgvColumn_SellCount.DataPropertyName = "Quantity";
        }

        /// <summary>
        /// Rebuilds the combined-symbol view models from FutureSetting, detaching handlers from the
        /// old legs first. Buy legs come from BuySymbolGroup and sell legs from
        /// SellShortSymbolGroup.
        /// </summary>
        private void LoadSymbolGroupSetting()
        {
            if (_symbolGroupModels.Count > 0)
            {
                foreach (SymbolGroupViewModel group in _symbolGroupModels)
                {
                    if (group.BuySymbolGroup != null)
                    {
                        foreach (SymbolSettingViewModel buyItem in group.BuySymbolGroup)
                        {
                            buyItem.PropertyChanged -= OnSymbolGroupViewModelChanged;
                        }
                    }
                    if (group.SellSymbolGroup != null)
                    {
                        foreach (SymbolSettingViewModel sellItem in group.SellSymbolGroup)
                        {
                            sellItem.PropertyChanged -= OnSymbolGroupViewModelChanged;
                        }
                    }
                }
                _symbolGroupModels.Clear();
            }

            foreach (var pair in _symbolGroupList)
            {
                List<SymbolSettingViewModel> buyList = new List<SymbolSettingViewModel>();
                foreach (SymbolSetting setting in pair.Value.BuySymbolGroup)
                {
                    buyList.Add(CreateSymbolSettingViewModel(setting));
                }

                List<SymbolSettingViewModel> sellList = new List<SymbolSettingViewModel>();
                foreach (SymbolSetting setting in pair.Value.SellShortSymbolGroup)
                {
                    sellList.Add(CreateSymbolSettingViewModel(setting));
                }

                SymbolGroupViewModel model = new SymbolGroupViewModel()
                {
                    Name = pair.Key,
                    BuySymbolGroup = buyList,
                    SellSymbolGroup = sellList
                };
                _symbolGroupModels.Add(model);
            }
            ReadSymbolSetting();
            ResetSymbolGroupSettingChanged();
        }

        /// <summary>
        /// Replaces FutureSetting's symbol groups with the view models. Legs whose symbol is null,
        /// empty or blank are dropped, and Quantity is stored as OrderQuantity.
        /// </summary>
        private void WriteSymbolGroupSetting()
        {
            _symbolGroupList.Clear();
            foreach (SymbolGroupViewModel model in _symbolGroupModels)
            {
                _symbolGroupList.Add(model.Name);
                var group = _symbolGroupList[model.Name];
                foreach (SymbolSettingViewModel item in model.BuySymbolGroup)
                {
                    if (!string.IsNullOrEmpty(item.Symbol?.Trim()))
                    {
                        SymbolSetting setting = new SymbolSetting()
                        {
                            SymbolMod = new SymbolMod(item.Symbol, false),
                            Market = item.Market,
                            MultiplePrice = item.MultiplePrice,
                            OrderQuantity = item.Quantity
                        };
                        group.BuySymbolGroup.Add(setting);
                    }
                }
                foreach (SymbolSettingViewModel item in model.SellSymbolGroup)
                {
                    if (!string.IsNullOrEmpty(item.Symbol?.Trim()))
                    {
                        SymbolSetting setting = new SymbolSetting()
                        {
                            SymbolMod = new SymbolMod(item.Symbol, false),
                            Market = item.Market,
                            MultiplePrice = item.MultiplePrice,
                            OrderQuantity = item.Quantity
                        };
                        group.SellShortSymbolGroup.Add(setting);
                    }
                }
            }
            ResetSymbolGroupSettingChanged();
        }

        /// <summary>
        /// Points both grids at the selected module's buy and sell lists. With no module, both
        /// grids are disabled and emptied.
        /// </summary>
        private void ReadSymbolSetting()
        {
            SymbolGroupViewModel model = cbSymbolGroup.SelectedItem as SymbolGroupViewModel;
            dgvSymbolBuy.Enabled = model != null;
            _dgvSymbolBuySource.DataSource = model?.BuySymbolGroup;
            BindGrid(dgvSymbolBuy, _dgvSymbolBuySource);
            dgvSymbolSell.Enabled = model != null;
            _dgvSymbolSellSource.DataSource = model?.SellSymbolGroup;
            BindGrid(dgvSymbolSell, _dgvSymbolSellSource);
        }

        /// <summary>
        /// Copies a SymbolSetting into a leg view model. The change handler is attached only after
        /// the copy, so loading does not mark the tab dirty.
        /// </summary>
        private SymbolSettingViewModel CreateSymbolSettingViewModel(SymbolSetting setting = null)
        {
            SymbolSettingViewModel model = new SymbolSettingViewModel();
            if (setting != null)
            {
                model.Symbol = setting.SymbolMod.Original;
                model.Market = setting.Market;
                model.MultiplePrice = setting.MultiplePrice;
                model.Quantity = setting.OrderQuantity;
            }
            model.PropertyChanged += OnSymbolGroupViewModelChanged;
            return model;
        }

        private void OnSymbolGroupViewModelChanged(object sender, PropertyChangedEventArgs e)
        {
            SymbolGroupSettingChanged();
        }

        private void SymbolGroupSettingChanged()
        {
            _IsSymbolGroupSettingChanged = true;
        }

        private void ResetSymbolGroupSettingChanged()
        {
            _IsSymbolGroupSettingChanged = false;
        }

        /// <summary>
        /// New modules start with empty buy and sell lists.
        /// </summary>
        private void AddSymbolGroupViewModel(string modeName)
        {
            SymbolGroupViewModel model = new SymbolGroupViewModel() { Name = modeName };
            _symbolGroupModels.Add(model);
            cbSymbolGroup.SelectedItem = model;
            ReadSymbolSetting();
            SymbolGroupSettingChanged();
        }

        private void RemoveSymbolGroupViewModel()
        {
            SymbolGroupViewModel model = cbSymbolGroup.SelectedItem as SymbolGroupViewModel;
            if (model != null)
            {
                _symbolGroupModels.Remove(model);
                SymbolGroupSettingChanged();
            }
        }

        private void OnSymbolSettingAddingNew(object sender, AddingNewEventArgs e)
        {
            e.NewObject = CreateSymbolSettingViewModel(null);
            SymbolGroupSettingChanged();
        }

        private void btnSySave_Click(object sender, EventArgs e)
        {
            WriteSymbolGroupSetting();
            SaveSetting();
        }

        private void btnSyCancel_Click(object sender, EventArgs e)
        {
            LoadSymbolGroupSetting();
        }

        private void syGroupSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            ReadSymbolSetting();
        }

        /// <summary>
        /// Same import flow as the other tabs, applied to the combined-symbol modules.
        /// </summary>
        private void btnSgModeInput_Click(object sender, EventArgs e)
        {
            ImportData("商品模組", _symbolGroupList);
            LoadSymbolGroupSetting();
            SaveSetting();
        }

        private void btnSgModeOutput_Click(object sender, EventArgs e)
        {
            if (CheckAndSaveSettingChanged())
            {
                ExportData("商品模組", _symbolGroupList);
            }
        }

        private void btnSgModeAdd_Click(object sender, EventArgs e)
        {
            AddMode("商品模組", AddSymbolGroupViewModel);
        }

        private void btnSgModeDelete_Click(object sender, EventArgs e)
        {
            DeleteMode(cbSymbolGroup.Text, RemoveSymbolGroupViewModel);
        }

        /// <summary>
        /// Only the quantity columns are checked. Any integer passes, including negatives, and text
        /// that does not parse is replaced by the earlier value or 0.
        /// </summary>
        private void dgvSymbol_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            DataGridViewColumn column = dgv.Columns[e.ColumnIndex];
            if (column != dgvColumn_BuyCount && column != dgvColumn_SellCount)
            {
                return;
            }

            int quantity = 0;
            if (!int.TryParse(e.FormattedValue.ToString(), out quantity))
            {
                MessageBox.Show("下單數量輸入格式錯誤，請輸入整數");
                if (int.TryParse(editOldValue.ToString(), out quantity))
                {
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = quantity;
                }
                else
                {
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
                }
            }
        }

        #endregion SymbolGroup

        #region OrderAccountList

        /// <summary>
        /// 初始化帳號群組列表
        /// </summary>
        private void InitializeOrderAccountListForm()
        {
            cbAccountGroup.DisplayMember = "Name";
            cbAccountGroup.ValueMember = "Name";
            cbAccountGroup.DataSource = _accountGroupModels;

            dgvAccountGroup.AutoGenerateColumns = false;
            dgvAccountGroup.DataSource = _dgvAccountGroupSource;
            _dgvAccountGroupSource.AddingNew += OnAccountGroupAddingNew;

            // The account column is a button column. Its cell shows the bound Account text, and
            // clicking it opens the account popup instead of an editor.
            dgvColumn_alAccount.DataPropertyName = "Account";
            dgvColumn_alSymbolKind.DataSource = _marketTypes;
            dgvColumn_alSymbolKind.DisplayMember = "Display";
            dgvColumn_alSymbolKind.ValueMember = "Value";
            dgvColumn_alSymbolKind.DataPropertyName = "Market";
            dgvColumn_alQtyMultiple.DataPropertyName = "Multiple";
        }

        /// <summary>
        /// Asks FutureSetting to reload its account records and copies their AccKey values into the
        /// popup list. It runs on every load or cancel of the account tab.
        /// </summary>
        private void LoadAccountList()
        {
            _setting.LoadAccList();
            _accountList.Clear();
            foreach (AccRec acc in _setting.AccList)
            {
                _accountList.Add(acc.AccKey);
            }
        }

        private void OnAccountGroupAddingNew(object sender, AddingNewEventArgs e)
        {
            e.NewObject = CreateAccountSettingViewModel(null);
            AccountSettingChanged();
        }

        /// <summary>
        /// Copies an OrderAccountInfo into a view model. The change handler is attached only after
        /// the copy, so loading does not mark the tab dirty.
        /// </summary>
        private AccountSettingViewModel CreateAccountSettingViewModel(OrderAccountInfo setting = null)
        {
            AccountSettingViewModel model = new AccountSettingViewModel();
            if (setting != null)
            {
                model.Account = setting.Key;
                model.Market = setting.Market;
                model.Multiple = setting.MultipleQty;
            }
            model.PropertyChanged += OnAccountSettingChanged;
            return model;
        }

        private void OnAccountSettingChanged(object sender, PropertyChangedEventArgs e)
        {
            AccountSettingChanged();
        }

        private void AccountSettingChanged()
        {
            _IsAccountGroupSettingChanged = true;
        }

        private void ResetAccountSettingChanged()
        {
            _IsAccountGroupSettingChanged = false;
        }

        /// <summary>
        /// Refreshes the account list, then rebuilds the account-group view models from
        /// FutureSetting, discarding unsaved edits on this tab.
        /// </summary>
        private void LoadOrderAccountGroupSetting()
        {
            LoadAccountList();
            if (_accountGroupModels.Count > 0)
            {
                foreach (AccountGroupViewModel group in _accountGroupModels)
                {
                    if (group.Settings != null)
                    {
                        foreach (AccountSettingViewModel item in group.Settings)
                        {
                            item.PropertyChanged -= OnAccountSettingChanged;
                        }
                    }
                }
                _accountGroupModels.Clear();
            }

            foreach (KeyValuePair<string, OrderAccountGroup> pair in _orderAccountGroupList)
            {
                List<AccountSettingViewModel> settings = new List<AccountSettingViewModel>();
                foreach (OrderAccountInfo info in pair.Value.Values)
                {
                    settings.Add(CreateAccountSettingViewModel(info));
                }
                _accountGroupModels.Add(new AccountGroupViewModel() { Name = pair.Key, Settings = settings });
            }
            ReadAccountSetting();
            ResetAccountSettingChanged();
        }

        /// <summary>
        /// Replaces FutureSetting's account groups with the view models, keying each entry by its
        /// account. Rows whose account is null, empty or blank are dropped.
        /// </summary>
        private void WriteOrderAccountGroupSetting()
        {
            _orderAccountGroupList.Clear();
            foreach (AccountGroupViewModel model in _accountGroupModels)
            {
                // Add creates the group by name, and the indexer then fetches it to be filled.
                _orderAccountGroupList.Add(model.Name);
                OrderAccountGroup group = _orderAccountGroupList[model.Name];
                foreach (AccountSettingViewModel item in model.Settings)
                {
                    if (!string.IsNullOrEmpty(item.Account?.Trim()))
                    {
                        OrderAccountInfo info = new OrderAccountInfo();
                        info.Key = item.Account;
                        info.Market = item.Market;
                        info.MultipleQty = item.Multiple;
                        group.Add(info.Key, info);
                    }
                }
            }
            ResetAccountSettingChanged();
        }

        /// <summary>
        /// Binds the selected group's rows. With no group, the grid is disabled and emptied.
        /// </summary>
        private void ReadAccountSetting()
        {
            AccountGroupViewModel model = cbAccountGroup.SelectedItem as AccountGroupViewModel;
            dgvAccountGroup.Enabled = model != null;
            _dgvAccountGroupSource.DataSource = model?.Settings;
            BindGrid(dgvAccountGroup, _dgvAccountGroupSource);
        }

        /// <summary>
        /// Mono's grid maps its columns to the row properties only when its DataSource is set, so
        /// the grid is bound again once the source holds the rows.
        /// </summary>
        private static void BindGrid(DataGridView grid, BindingSource source)
        {
            // Clearing first means the following assignment counts as a change, even when it is
            // the same BindingSource.
            grid.DataSource = null;
            grid.DataSource = source;
        }

        /// <summary>
        /// Adds an empty account group, selects it by name and shows it.
        /// </summary>
        private void AddAccountGroupViewModel(string modeName)
        {
            AccountGroupViewModel model = new AccountGroupViewModel()
            {
                Name = modeName,
                Settings = new List<AccountSettingViewModel>()
            };
            _accountGroupModels.Add(model);
            cbAccountGroup.SelectedValue = model.Name;
            ReadAccountSetting();
            AccountSettingChanged();
        }

        private void RemoveAccountGroupViewModel()
        {
            AccountGroupViewModel model = cbAccountGroup.SelectedItem as AccountGroupViewModel;
            if (model != null)
            {
                _accountGroupModels.Remove(model);
                AccountSettingChanged();
            }
        }

        public void MakeAllOrderAccountList(Dictionary<string, OrderAccountInfo> allList)
        {
        }

        private void btnOaSave_Click(object sender, EventArgs e)
        {
            WriteOrderAccountGroupSetting();
            SaveSetting();
        }

        private void btnOaCancel_Click(object sender, EventArgs e)
        {
            LoadOrderAccountGroupSetting();
        }

        private void oaGroupSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            ReadAccountSetting();
        }

        private void btnAgModeInput_Click(object sender, EventArgs e)
        {
            // Same import flow as the other tabs, applied to the account groups.
            ImportData("帳號模組", _orderAccountGroupList);
            LoadOrderAccountGroupSetting();
            SaveSetting();
        }

        private void btnAgModeOutput_Click(object sender, EventArgs e)
        {
            if (CheckAndSaveSettingChanged())
            {
                ExportData("帳號模組", _orderAccountGroupList);
            }
        }

        private void btnAgModeAdd_Click(object sender, EventArgs e)
        {
            AddMode("帳號模組", AddAccountGroupViewModel);
        }

        private void btnAgModeDelete_Click(object sender, EventArgs e)
        {
            DeleteMode(cbAccountGroup.Text, RemoveAccountGroupViewModel);
        }

        /// <summary>
        /// Only the account column opens the popup; clicks on other columns are ignored.
        /// </summary>
        private void dgvAccountGroup_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            if (dgv != null && e.ColumnIndex == dgvColumn_alAccount.Index)
            {
                ShowAccountSelectMenu(dgv, e.ColumnIndex, e.RowIndex);
            }
        }

        /// <summary>
        /// The quantity multiple must parse as a double greater than 0. For example, 0 or -1.5 is
        /// rejected and the earlier value is put back, or 0 if that value does not parse.
        /// </summary>
        private void dgvAccountGroup_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            if (dgv.Columns[e.ColumnIndex] != dgvColumn_alQtyMultiple)
            {
                return;
            }

            double multiple = 0;
            if (!double.TryParse(e.FormattedValue.ToString(), out multiple) || multiple <= 0)
            {
                MessageBox.Show("數量倍數輸入格式錯誤，請輸入大於0的數");
                if (double.TryParse(editOldValue.ToString(), out multiple))
                {
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = multiple;
                }
                else
                {
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
                }
            }
        }

        #endregion

        #endregion

        #region Windows Form Designer generated code

        private IContainer components = null;

        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the four tab pages and their controls, adds each grid's columns,
        /// and wires every event handler the rest of the class relies on. Each tab's save and
        /// cancel buttons start disabled, the form is a fixed, top-most dialog, and Load and
        /// FormClosing are hooked here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OrderSettingForm));
            this.agMultiple = new DataGridViewTextBoxColumn();
            this.agKind = new DataGridViewComboBoxColumn();
            this.agAccount = new DataGridViewComboBoxColumn();
            this.tabPage4 = new TabPage();
            this.label4 = new Label();
            this.label3 = new Label();
            this.label16 = new Label();
            this.btnOaCancel = new Button();
            this.btnOaSave = new Button();
            this.dgvAccountGroup = new DataGridView();
            this.dgvColumn_alAccount = new DataGridViewButtonColumn();
            this.dgvColumn_alSymbolKind = new DataGridViewComboBoxColumn();
            this.dgvColumn_alQtyMultiple = new DataGridViewTextBoxColumn();
            this.btnAgModeOutput = new Button();
            this.cbAccountGroup = new ComboBox();
            this.btnAgModeInput = new Button();
            this.btnAgModeAdd = new Button();
            this.btnAgModeDelete = new Button();
            this.label25 = new Label();
            this.tabPage3 = new TabPage();
            this.textBox5 = new TextBox();
            this.textBox4 = new TextBox();
            this.label27 = new Label();
            this.label26 = new Label();
            this.btnSyCancel = new Button();
            this.btnSySave = new Button();
            this.label23 = new Label();
            this.dgvSymbolSell = new DataGridView();
            this.dgvColumn_SellSymbol = new DataGridViewTextBoxColumn();
            this.dgvColumn_SellKind = new DataGridViewComboBoxColumn();
            this.dgvColumn_SellMultiPrice = new DataGridViewTextBoxColumn();
            this.dgvColumn_SellCount = new DataGridViewTextBoxColumn();
            this.dgvSymbolBuy = new DataGridView();
            this.dgvColumn_BuySymbol = new DataGridViewTextBoxColumn();
            this.dgvColumn_BuyKind = new DataGridViewComboBoxColumn();
            this.dgvColumn_BuyMultiPrice = new DataGridViewTextBoxColumn();
            this.dgvColumn_BuyCount = new DataGridViewTextBoxColumn();
            this.btnSgModeOutput = new Button();
            this.cbSymbolGroup = new ComboBox();
            this.btnSgModeInput = new Button();
            this.btnSgModeAdd = new Button();
            this.btnSgModeDelete = new Button();
            this.label20 = new Label();
            this.tabPage2 = new TabPage();
            this.testStep = new NumericUpDown();
            this.testResult = new Label();
            this.label15 = new Label();
            this.btnSpTest = new Button();
            this.testPrice = new TextBox();
            this.label13 = new Label();
            this.label12 = new Label();
            this.label11 = new Label();
            this.label14 = new Label();
            this.label10 = new Label();
            this.label9 = new Label();
            this.nExchMultiple = new NumericUpDown();
            this.label8 = new Label();
            this.btnSpCancel = new Button();
            this.btnSpSave = new Button();
            this.dgvStrikePrice = new DataGridView();
            this.dgvColumn_StrikePrice = new DataGridViewTextBoxColumn();
            this.btnSpgModeOutput = new Button();
            this.cbStrikePriceGroup = new ComboBox();
            this.btnSpgModeInput = new Button();
            this.btnSpgModeAdd = new Button();
            this.btnSpgModeDelete = new Button();
            this.label7 = new Label();
            this.DefaultTitleLabel_12 = new TabPage();
            this.textBox3 = new TextBox();
            this.textBox2 = new TextBox();
            this.textBox1 = new TextBox();
            this.AutoMarketTip_LinkLabel = new LinkLabel();
            this.AutoMarketOrderMode_ComboBox = new ComboBox();
            this.AutoMarketOrderTime_NumericUpDown = new NumericUpDown();
            this.label2 = new Label();
            this.AutoMarketOrder_CheckBox = new CheckBox();
            this.dgvDefaultSetting = new DataGridView();
            this.dgvDefaultColumn_oSymbol = new DataGridViewTextBoxColumn();
            this.dgvDefaultColumn_oOrderSymbol = new DataGridViewTextBoxColumn();
            this.dgvDefaultColumn_oSymbolKind = new DataGridViewComboBoxColumn();
            this.dgvDefaultColumn_oMarketPrice = new DataGridViewComboBoxColumn();
            this.dgvDefaultColumn_oLimitPrice = new DataGridViewComboBoxColumn();
            this.dgvDefaultColumn_oStopPrice = new DataGridViewComboBoxColumn();
            this.dgvDefaultColumn_oStopLimitPrice = new DataGridViewComboBoxColumn();
            this.dgvDefaultColumn_oWashTime = new DataGridViewTextBoxColumn();
            this.dgvDefaultColumn_oAollowance = new DataGridViewTextBoxColumn();
            this.dgvDefaultColumn_oPreDeal = new DataGridViewCheckBoxColumn();
            this.dgvDefaultColumn_oAutoSpliteOrder = new DataGridViewTextBoxColumn();
            this.dgvDefaultColumn_oDayChange = new DataGridViewCheckBoxColumn();
            this.dgvDefaultColumn_oMultiplePrice = new DataGridViewTextBoxColumn();
            this.DefaultSetting_CheckBox = new CheckBox();
            this.dgvOrderGroup = new DataGridView();
            this.dgvColumn_oSymbol = new DataGridViewTextBoxColumn();
            this.dgvColumn_oOrderSymbol = new DataGridViewTextBoxColumn();
            this.dgvColumn_oSymbolKind = new DataGridViewComboBoxColumn();
            this.dgvColumn_oMarketPrice = new DataGridViewComboBoxColumn();
            this.dgvColumn_oLimitPrice = new DataGridViewComboBoxColumn();
            this.dgvColumn_oStopPrice = new DataGridViewComboBoxColumn();
            this.dgvColumn_oStopLimitPrice = new DataGridViewComboBoxColumn();
            this.dgvColumn_oWashTime = new DataGridViewTextBoxColumn();
            this.dgvColumn_oAollowance = new DataGridViewTextBoxColumn();
            this.dgvColumn_oPreDeal = new DataGridViewCheckBoxColumn();
            this.dgvColumn_oAutoSpliteOrder = new DataGridViewTextBoxColumn();
            this.dgvColumn_oDayChange = new DataGridViewCheckBoxColumn();
            this.dgvColumn_oMultiplePrice = new DataGridViewTextBoxColumn();
            this.btnCancel = new Button();
            this.btnSave = new Button();
            this.btnOgModeOutput = new Button();
            this.cbOrderSettingGroup = new ComboBox();
            this.btnOgModeInput = new Button();
            this.btnOgModeAdd = new Button();
            this.btnOgModeDelete = new Button();
            this.label1 = new Label();
            this.tabControl = new TabControl();
            this.dataGridViewButtonColumn1 = new DataGridViewButtonColumn();
            this.tabPage4.SuspendLayout();
            ((ISupportInitialize)(this.dgvAccountGroup)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((ISupportInitialize)(this.dgvSymbolSell)).BeginInit();
            ((ISupportInitialize)(this.dgvSymbolBuy)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((ISupportInitialize)(this.testStep)).BeginInit();
            ((ISupportInitialize)(this.nExchMultiple)).BeginInit();
            ((ISupportInitialize)(this.dgvStrikePrice)).BeginInit();
            this.DefaultTitleLabel_12.SuspendLayout();
            ((ISupportInitialize)(this.AutoMarketOrderTime_NumericUpDown)).BeginInit();
            ((ISupportInitialize)(this.dgvDefaultSetting)).BeginInit();
            ((ISupportInitialize)(this.dgvOrderGroup)).BeginInit();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            //
            // agMultiple
            //
            this.agMultiple.HeaderText = "下單倍數";
            this.agMultiple.Name = "agMultiple";
            this.agMultiple.Width = 154;
            //
            // agKind
            //
            this.agKind.HeaderText = "商品種類";
            this.agKind.Name = "agKind";
            this.agKind.Width = 450;
            //
            // agAccount
            //
            this.agAccount.HeaderText = "下單帳號";
            this.agAccount.Name = "agAccount";
            this.agAccount.Width = 450;
            //
            // tabPage4
            //
            this.tabPage4.Controls.Add(this.label4);
            this.tabPage4.Controls.Add(this.label3);
            this.tabPage4.Controls.Add(this.label16);
            this.tabPage4.Controls.Add(this.btnOaCancel);
            this.tabPage4.Controls.Add(this.btnOaSave);
            this.tabPage4.Controls.Add(this.dgvAccountGroup);
            this.tabPage4.Controls.Add(this.btnAgModeOutput);
            this.tabPage4.Controls.Add(this.cbAccountGroup);
            this.tabPage4.Controls.Add(this.btnAgModeInput);
            this.tabPage4.Controls.Add(this.btnAgModeAdd);
            this.tabPage4.Controls.Add(this.btnAgModeDelete);
            this.tabPage4.Controls.Add(this.label25);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(1233, 674);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "帳號群組";
            this.tabPage4.UseVisualStyleBackColor = true;
            //
            // label4
            //
            this.label4.Anchor = AnchorStyles.Bottom;
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(641, 567);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(299, 36);
            this.label4.TabIndex = 30;
            this.label4.Text = "＊風險預告：\r\n    若其中一筆回報委託成功，則更新MC狀態為完全成交\r\n    若整筆回報委託失敗，才更新MC狀態為已取消";
            //
            // label3
            //
            this.label3.Anchor = AnchorStyles.Bottom;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(388, 574);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(197, 24);
            this.label3.TabIndex = 29;
            this.label3.Text = "＊改單限制：\r\n    帳號群組委託至券商以後禁止改單";
            //
            // label16
            //
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("新細明體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label16.Location = new System.Drawing.Point(8, 15);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(59, 13);
            this.label16.TabIndex = 28;
            this.label16.Text = "模組名稱";
            //
            // btnOaCancel
            //
            this.btnOaCancel.Anchor = AnchorStyles.Bottom;
            this.btnOaCancel.Enabled = false;
            this.btnOaCancel.Location = new System.Drawing.Point(619, 640);
            this.btnOaCancel.Name = "btnOaCancel";
            this.btnOaCancel.Size = new System.Drawing.Size(75, 29);
            this.btnOaCancel.TabIndex = 27;
            this.btnOaCancel.Text = "復原";
            this.btnOaCancel.UseVisualStyleBackColor = true;
            this.btnOaCancel.Click += new EventHandler(this.btnOaCancel_Click);
            //
            // btnOaSave
            //
            this.btnOaSave.Anchor = AnchorStyles.Bottom;
            this.btnOaSave.Enabled = false;
            this.btnOaSave.Location = new System.Drawing.Point(538, 640);
            this.btnOaSave.Name = "btnOaSave";
            this.btnOaSave.Size = new System.Drawing.Size(75, 29);
            this.btnOaSave.TabIndex = 26;
            this.btnOaSave.Text = "儲存變更";
            this.btnOaSave.UseVisualStyleBackColor = true;
            this.btnOaSave.Click += new EventHandler(this.btnOaSave_Click);
            //
            // dgvAccountGroup
            //
            this.dgvAccountGroup.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.dgvAccountGroup.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAccountGroup.Columns.AddRange(new DataGridViewColumn[] {
            this.dgvColumn_alAccount,
            this.dgvColumn_alSymbolKind,
            this.dgvColumn_alQtyMultiple});
            this.dgvAccountGroup.Location = new System.Drawing.Point(8, 46);
            this.dgvAccountGroup.Name = "dgvAccountGroup";
            this.dgvAccountGroup.RowTemplate.Height = 24;
            this.dgvAccountGroup.Size = new System.Drawing.Size(1216, 493);
            this.dgvAccountGroup.TabIndex = 25;
            this.dgvAccountGroup.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.DataGridView_StoreBeforeData);
            this.dgvAccountGroup.CellContentClick += new DataGridViewCellEventHandler(this.dgvAccountGroup_CellContentClick);
            this.dgvAccountGroup.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgvAccountGroup_CellValidating);
            //
            // dgvColumn_alAccount
            //
            this.dgvColumn_alAccount.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgvColumn_alAccount.HeaderText = "下單帳號";
            this.dgvColumn_alAccount.Name = "dgvColumn_alAccount";
            this.dgvColumn_alAccount.Resizable = DataGridViewTriState.True;
            this.dgvColumn_alAccount.SortMode = DataGridViewColumnSortMode.Automatic;
            //
            // dgvColumn_alSymbolKind
            //
            this.dgvColumn_alSymbolKind.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgvColumn_alSymbolKind.HeaderText = "商品種類";
            this.dgvColumn_alSymbolKind.Name = "dgvColumn_alSymbolKind";
            this.dgvColumn_alSymbolKind.Visible = false;
            //
            // dgvColumn_alQtyMultiple
            //
            this.dgvColumn_alQtyMultiple.HeaderText = "數量倍數";
            this.dgvColumn_alQtyMultiple.Name = "dgvColumn_alQtyMultiple";
            //
            // btnAgModeOutput
            //
            this.btnAgModeOutput.Location = new System.Drawing.Point(356, 10);
            this.btnAgModeOutput.Name = "btnAgModeOutput";
            this.btnAgModeOutput.Size = new System.Drawing.Size(46, 24);
            this.btnAgModeOutput.TabIndex = 24;
            this.btnAgModeOutput.Text = "匯出";
            this.btnAgModeOutput.UseVisualStyleBackColor = true;
            this.btnAgModeOutput.Click += new EventHandler(this.btnAgModeOutput_Click);
            //
            // cbAccountGroup
            //
            this.cbAccountGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbAccountGroup.FormattingEnabled = true;
            this.cbAccountGroup.Location = new System.Drawing.Point(73, 12);
            this.cbAccountGroup.Name = "cbAccountGroup";
            this.cbAccountGroup.Size = new System.Drawing.Size(121, 20);
            this.cbAccountGroup.TabIndex = 20;
            this.cbAccountGroup.SelectedIndexChanged += new EventHandler(this.oaGroupSelect_SelectedIndexChanged);
            //
            // btnAgModeInput
            //
            this.btnAgModeInput.Location = new System.Drawing.Point(304, 10);
            this.btnAgModeInput.Name = "btnAgModeInput";
            this.btnAgModeInput.Size = new System.Drawing.Size(46, 24);
            this.btnAgModeInput.TabIndex = 23;
            this.btnAgModeInput.Text = "匯入";
            this.btnAgModeInput.UseVisualStyleBackColor = true;
            this.btnAgModeInput.Click += new EventHandler(this.btnAgModeInput_Click);
            //
            // btnAgModeAdd
            //
            this.btnAgModeAdd.Location = new System.Drawing.Point(200, 10);
            this.btnAgModeAdd.Name = "btnAgModeAdd";
            this.btnAgModeAdd.Size = new System.Drawing.Size(46, 24);
            this.btnAgModeAdd.TabIndex = 21;
            this.btnAgModeAdd.Text = "新增";
            this.btnAgModeAdd.UseVisualStyleBackColor = true;
            this.btnAgModeAdd.Click += new EventHandler(this.btnAgModeAdd_Click);
            //
            // btnAgModeDelete
            //
            this.btnAgModeDelete.Location = new System.Drawing.Point(252, 10);
            this.btnAgModeDelete.Name = "btnAgModeDelete";
            this.btnAgModeDelete.Size = new System.Drawing.Size(46, 24);
            this.btnAgModeDelete.TabIndex = 22;
            this.btnAgModeDelete.Text = "刪除";
            this.btnAgModeDelete.UseVisualStyleBackColor = true;
            this.btnAgModeDelete.Click += new EventHandler(this.btnAgModeDelete_Click);
            //
            // label25
            //
            this.label25.AutoSize = true;
            this.label25.Font = new System.Drawing.Font("新細明體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label25.Location = new System.Drawing.Point(16, 17);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(0, 13);
            this.label25.TabIndex = 19;
            //
            // tabPage3
            //
            this.tabPage3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPage3.Controls.Add(this.textBox5);
            this.tabPage3.Controls.Add(this.textBox4);
            this.tabPage3.Controls.Add(this.label27);
            this.tabPage3.Controls.Add(this.label26);
            this.tabPage3.Controls.Add(this.btnSyCancel);
            this.tabPage3.Controls.Add(this.btnSySave);
            this.tabPage3.Controls.Add(this.label23);
            this.tabPage3.Controls.Add(this.dgvSymbolSell);
            this.tabPage3.Controls.Add(this.dgvSymbolBuy);
            this.tabPage3.Controls.Add(this.btnSgModeOutput);
            this.tabPage3.Controls.Add(this.cbSymbolGroup);
            this.tabPage3.Controls.Add(this.btnSgModeInput);
            this.tabPage3.Controls.Add(this.btnSgModeAdd);
            this.tabPage3.Controls.Add(this.btnSgModeDelete);
            this.tabPage3.Controls.Add(this.label20);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(1233, 674);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "組合商品";
            //
            // textBox5
            //
            this.textBox5.Anchor = AnchorStyles.Bottom;
            this.textBox5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.textBox5.BorderStyle = BorderStyle.None;
            this.textBox5.Location = new System.Drawing.Point(645, 484);
            this.textBox5.Multiline = true;
            this.textBox5.Name = "textBox5";
            this.textBox5.ReadOnly = true;
            this.textBox5.Size = new System.Drawing.Size(329, 122);
            this.textBox5.TabIndex = 42;
            this.textBox5.Text = "＊下單數量：\r\n    1. 主圖商品＞策略屬性＞屬性＞固定委託股數(口數)須為1。\r\n    2. 下單數量＞0為買進， 下單數量＜0為賣出。\r\n\r\n＊改單限制：\r\n    組合商品委託至券商以後禁止改單\r\n\r\n＊風險預告：\r\n    若其中一筆回報委託成功，則更新MC狀態為完全成交\r\n    若整筆回報委託失敗，才更新MC狀態為已取消";
            //
            // textBox4
            //
            this.textBox4.Anchor = AnchorStyles.Bottom;
            this.textBox4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.textBox4.BorderStyle = BorderStyle.None;
            this.textBox4.Location = new System.Drawing.Point(329, 484);
            this.textBox4.Multiline = true;
            this.textBox4.Name = "textBox4";
            this.textBox4.ReadOnly = true;
            this.textBox4.Size = new System.Drawing.Size(263, 122);
            this.textBox4.TabIndex = 41;
            this.textBox4.Text = resources.GetString("textBox4.Text");
            //
            // label27
            //
            this.label27.Anchor = AnchorStyles.Top;
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(632, 46);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(91, 12);
            this.label27.TabIndex = 26;
            this.label27.Text = "主圖商品sellshort";
            //
            // label26
            //
            this.label26.Anchor = AnchorStyles.Top;
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(18, 46);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(71, 12);
            this.label26.TabIndex = 26;
            this.label26.Text = "主圖商品buy";
            //
            // btnSyCancel
            //
            this.btnSyCancel.Anchor = AnchorStyles.Bottom;
            this.btnSyCancel.Enabled = false;
            this.btnSyCancel.Location = new System.Drawing.Point(619, 640);
            this.btnSyCancel.Name = "btnSyCancel";
            this.btnSyCancel.Size = new System.Drawing.Size(75, 29);
            this.btnSyCancel.TabIndex = 25;
            this.btnSyCancel.Text = "復原";
            this.btnSyCancel.UseVisualStyleBackColor = true;
            this.btnSyCancel.Click += new EventHandler(this.btnSyCancel_Click);
            //
            // btnSySave
            //
            this.btnSySave.Anchor = AnchorStyles.Bottom;
            this.btnSySave.Enabled = false;
            this.btnSySave.Location = new System.Drawing.Point(538, 640);
            this.btnSySave.Name = "btnSySave";
            this.btnSySave.Size = new System.Drawing.Size(75, 29);
            this.btnSySave.TabIndex = 24;
            this.btnSySave.Text = "儲存變更";
            this.btnSySave.UseVisualStyleBackColor = true;
            this.btnSySave.Click += new EventHandler(this.btnSySave_Click);
            //
            // label23
            //
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(9, 432);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(0, 12);
            this.label23.TabIndex = 20;
            //
            // dgvSymbolSell
            //
            this.dgvSymbolSell.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom)));
            this.dgvSymbolSell.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSymbolSell.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSymbolSell.Columns.AddRange(new DataGridViewColumn[] {
            this.dgvColumn_SellSymbol,
            this.dgvColumn_SellKind,
            this.dgvColumn_SellMultiPrice,
            this.dgvColumn_SellCount});
            this.dgvSymbolSell.Location = new System.Drawing.Point(634, 70);
            this.dgvSymbolSell.Name = "dgvSymbolSell";
            this.dgvSymbolSell.RowTemplate.Height = 24;
            this.dgvSymbolSell.Size = new System.Drawing.Size(590, 374);
            this.dgvSymbolSell.TabIndex = 19;
            this.dgvSymbolSell.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.DataGridView_StoreBeforeData);
            this.dgvSymbolSell.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgvSymbol_CellValidating);
            //
            // dgvColumn_SellSymbol
            //
            this.dgvColumn_SellSymbol.HeaderText = "下單代號";
            this.dgvColumn_SellSymbol.Name = "dgvColumn_SellSymbol";
            //
            // dgvColumn_SellKind
            //
            this.dgvColumn_SellKind.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgvColumn_SellKind.HeaderText = "商品種類";
            this.dgvColumn_SellKind.Name = "dgvColumn_SellKind";
            //
            // dgvColumn_SellMultiPrice
            //
            this.dgvColumn_SellMultiPrice.HeaderText = "價格倍數";
            this.dgvColumn_SellMultiPrice.Name = "dgvColumn_SellMultiPrice";
            this.dgvColumn_SellMultiPrice.Resizable = DataGridViewTriState.True;
            this.dgvColumn_SellMultiPrice.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.dgvColumn_SellMultiPrice.Visible = false;
            //
            // dgvColumn_SellCount
            //
            this.dgvColumn_SellCount.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgvColumn_SellCount.HeaderText = "下單數量";
            this.dgvColumn_SellCount.Name = "dgvColumn_SellCount";
            //
            // dgvSymbolBuy
            //
            this.dgvSymbolBuy.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom)));
            this.dgvSymbolBuy.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSymbolBuy.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSymbolBuy.Columns.AddRange(new DataGridViewColumn[] {
            this.dgvColumn_BuySymbol,
            this.dgvColumn_BuyKind,
            this.dgvColumn_BuyMultiPrice,
            this.dgvColumn_BuyCount});
            this.dgvSymbolBuy.Location = new System.Drawing.Point(11, 70);
            this.dgvSymbolBuy.Name = "dgvSymbolBuy";
            this.dgvSymbolBuy.RowTemplate.Height = 24;
            this.dgvSymbolBuy.Size = new System.Drawing.Size(590, 374);
            this.dgvSymbolBuy.TabIndex = 19;
            this.dgvSymbolBuy.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.DataGridView_StoreBeforeData);
            this.dgvSymbolBuy.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgvSymbol_CellValidating);
            //
            // dgvColumn_BuySymbol
            //
            this.dgvColumn_BuySymbol.HeaderText = "下單代號";
            this.dgvColumn_BuySymbol.Name = "dgvColumn_BuySymbol";
            //
            // dgvColumn_BuyKind
            //
            this.dgvColumn_BuyKind.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgvColumn_BuyKind.HeaderText = "商品種類";
            this.dgvColumn_BuyKind.Name = "dgvColumn_BuyKind";
            //
            // dgvColumn_BuyMultiPrice
            //
            this.dgvColumn_BuyMultiPrice.HeaderText = "價格倍數";
            this.dgvColumn_BuyMultiPrice.Name = "dgvColumn_BuyMultiPrice";
            this.dgvColumn_BuyMultiPrice.Resizable = DataGridViewTriState.True;
            this.dgvColumn_BuyMultiPrice.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.dgvColumn_BuyMultiPrice.Visible = false;
            //
            // dgvColumn_BuyCount
            //
            this.dgvColumn_BuyCount.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgvColumn_BuyCount.HeaderText = "下單數量";
            this.dgvColumn_BuyCount.Name = "dgvColumn_BuyCount";
            //
            // btnSgModeOutput
            //
            this.btnSgModeOutput.Location = new System.Drawing.Point(356, 10);
            this.btnSgModeOutput.Name = "btnSgModeOutput";
            this.btnSgModeOutput.Size = new System.Drawing.Size(46, 24);
            this.btnSgModeOutput.TabIndex = 18;
            this.btnSgModeOutput.Text = "匯出";
            this.btnSgModeOutput.UseVisualStyleBackColor = true;
            this.btnSgModeOutput.Click += new EventHandler(this.btnSgModeOutput_Click);
            //
            // cbSymbolGroup
            //
            this.cbSymbolGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbSymbolGroup.FormattingEnabled = true;
            this.cbSymbolGroup.Location = new System.Drawing.Point(73, 12);
            this.cbSymbolGroup.Name = "cbSymbolGroup";
            this.cbSymbolGroup.Size = new System.Drawing.Size(121, 20);
            this.cbSymbolGroup.TabIndex = 14;
            this.cbSymbolGroup.SelectedIndexChanged += new EventHandler(this.syGroupSelect_SelectedIndexChanged);
            //
            // btnSgModeInput
            //
            this.btnSgModeInput.Location = new System.Drawing.Point(304, 10);
            this.btnSgModeInput.Name = "btnSgModeInput";
            this.btnSgModeInput.Size = new System.Drawing.Size(46, 24);
            this.btnSgModeInput.TabIndex = 17;
            this.btnSgModeInput.Text = "匯入";
            this.btnSgModeInput.UseVisualStyleBackColor = true;
            this.btnSgModeInput.Click += new EventHandler(this.btnSgModeInput_Click);
            //
            // btnSgModeAdd
            //
            this.btnSgModeAdd.Location = new System.Drawing.Point(200, 10);
            this.btnSgModeAdd.Name = "btnSgModeAdd";
            this.btnSgModeAdd.Size = new System.Drawing.Size(46, 24);
            this.btnSgModeAdd.TabIndex = 15;
            this.btnSgModeAdd.Text = "新增";
            this.btnSgModeAdd.UseVisualStyleBackColor = true;
            this.btnSgModeAdd.Click += new EventHandler(this.btnSgModeAdd_Click);
            //
            // btnSgModeDelete
            //
            this.btnSgModeDelete.Location = new System.Drawing.Point(252, 10);
            this.btnSgModeDelete.Name = "btnSgModeDelete";
            this.btnSgModeDelete.Size = new System.Drawing.Size(46, 24);
            this.btnSgModeDelete.TabIndex = 16;
            this.btnSgModeDelete.Text = "刪除";
            this.btnSgModeDelete.UseVisualStyleBackColor = true;
            this.btnSgModeDelete.Click += new EventHandler(this.btnSgModeDelete_Click);
            //
            // label20
            //
            this.label20.AutoSize = true;
            this.label20.Font = new System.Drawing.Font("新細明體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label20.Location = new System.Drawing.Point(8, 15);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(59, 13);
            this.label20.TabIndex = 13;
            this.label20.Text = "模組名稱";
            //
            // tabPage2
            //
            this.tabPage2.BackgroundImageLayout = ImageLayout.Center;
            this.tabPage2.Controls.Add(this.testStep);
            this.tabPage2.Controls.Add(this.testResult);
            this.tabPage2.Controls.Add(this.label15);
            this.tabPage2.Controls.Add(this.btnSpTest);
            this.tabPage2.Controls.Add(this.testPrice);
            this.tabPage2.Controls.Add(this.label13);
            this.tabPage2.Controls.Add(this.label12);
            this.tabPage2.Controls.Add(this.label11);
            this.tabPage2.Controls.Add(this.label14);
            this.tabPage2.Controls.Add(this.label10);
            this.tabPage2.Controls.Add(this.label9);
            this.tabPage2.Controls.Add(this.nExchMultiple);
            this.tabPage2.Controls.Add(this.label8);
            this.tabPage2.Controls.Add(this.btnSpCancel);
            this.tabPage2.Controls.Add(this.btnSpSave);
            this.tabPage2.Controls.Add(this.dgvStrikePrice);
            this.tabPage2.Controls.Add(this.btnSpgModeOutput);
            this.tabPage2.Controls.Add(this.cbStrikePriceGroup);
            this.tabPage2.Controls.Add(this.btnSpgModeInput);
            this.tabPage2.Controls.Add(this.btnSpgModeAdd);
            this.tabPage2.Controls.Add(this.btnSpgModeDelete);
            this.tabPage2.Controls.Add(this.label7);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(1233, 674);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "履約價設定";
            this.tabPage2.UseVisualStyleBackColor = true;
            //
            // testStep
            //
            this.testStep.Location = new System.Drawing.Point(357, 223);
            this.testStep.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.testStep.Name = "testStep";
            this.testStep.Size = new System.Drawing.Size(100, 22);
            this.testStep.TabIndex = 31;
            //
            // testResult
            //
            this.testResult.AutoSize = true;
            this.testResult.Location = new System.Drawing.Point(286, 400);
            this.testResult.Name = "testResult";
            this.testResult.Size = new System.Drawing.Size(74, 12);
            this.testResult.TabIndex = 27;
            this.testResult.Text = "委託觸發價 =";
            //
            // label15
            //
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(274, 365);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(101, 12);
            this.label15.TabIndex = 26;
            this.label15.Text = "＊履約價測試結果";
            //
            // btnSpTest
            //
            this.btnSpTest.Location = new System.Drawing.Point(403, 253);
            this.btnSpTest.Name = "btnSpTest";
            this.btnSpTest.Size = new System.Drawing.Size(54, 23);
            this.btnSpTest.TabIndex = 25;
            this.btnSpTest.Text = "測試";
            this.btnSpTest.UseVisualStyleBackColor = true;
            this.btnSpTest.Click += new EventHandler(this.btnSpTest_Click);
            //
            // testPrice
            //
            this.testPrice.Location = new System.Drawing.Point(357, 195);
            this.testPrice.Name = "testPrice";
            this.testPrice.Size = new System.Drawing.Size(100, 22);
            this.testPrice.TabIndex = 23;
            //
            // label13
            //
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(286, 225);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(54, 12);
            this.label13.TabIndex = 22;
            this.label13.Text = "+ / -  檔數";
            //
            // label12
            //
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(286, 200);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(65, 12);
            this.label12.TabIndex = 21;
            this.label12.Text = "履約觸發價";
            //
            // label11
            //
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(274, 164);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(77, 12);
            this.label11.TabIndex = 20;
            this.label11.Text = "＊履約價測試";
            //
            // label14
            //
            this.label14.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.label14.BorderStyle = BorderStyle.Fixed3D;
            this.label14.Location = new System.Drawing.Point(276, 318);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(950, 2);
            this.label14.TabIndex = 19;
            //
            // label10
            //
            this.label10.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.label10.BorderStyle = BorderStyle.Fixed3D;
            this.label10.Location = new System.Drawing.Point(276, 132);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(950, 2);
            this.label10.TabIndex = 19;
            //
            // label9
            //
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(286, 80);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(413, 12);
            this.label9.TabIndex = 18;
            this.label9.Text = "(例：櫃買八月 107.5的櫃買代號為GTO01075H0,則交易所格式乘數請輸入10。)";
            //
            // nExchMultiple
            //
            this.nExchMultiple.Location = new System.Drawing.Point(376, 46);
            this.nExchMultiple.Name = "nExchMultiple";
            this.nExchMultiple.Size = new System.Drawing.Size(65, 22);
            this.nExchMultiple.TabIndex = 17;
            //
            // label8
            //
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(274, 49);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(101, 12);
            this.label8.TabIndex = 16;
            this.label8.Text = "＊交易所格式乘數";
            //
            // btnSpCancel
            //
            this.btnSpCancel.Anchor = AnchorStyles.Bottom;
            this.btnSpCancel.Enabled = false;
            this.btnSpCancel.Location = new System.Drawing.Point(619, 640);
            this.btnSpCancel.Name = "btnSpCancel";
            this.btnSpCancel.Size = new System.Drawing.Size(75, 29);
            this.btnSpCancel.TabIndex = 15;
            this.btnSpCancel.Text = "復原";
            this.btnSpCancel.UseVisualStyleBackColor = true;
            this.btnSpCancel.Click += new EventHandler(this.btnSpCancel_Click);
            //
            // btnSpSave
            //
            this.btnSpSave.Anchor = AnchorStyles.Bottom;
            this.btnSpSave.Enabled = false;
            this.btnSpSave.Location = new System.Drawing.Point(538, 640);
            this.btnSpSave.Name = "btnSpSave";
            this.btnSpSave.Size = new System.Drawing.Size(75, 29);
            this.btnSpSave.TabIndex = 14;
            this.btnSpSave.Text = "儲存變更";
            this.btnSpSave.UseVisualStyleBackColor = true;
            this.btnSpSave.Click += new EventHandler(this.btnSpSave_Click);
            //
            // dgvStrikePrice
            //
            this.dgvStrikePrice.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvStrikePrice.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvStrikePrice.Columns.AddRange(new DataGridViewColumn[] {
            this.dgvColumn_StrikePrice});
            this.dgvStrikePrice.EditMode = DataGridViewEditMode.EditOnKeystroke;
            this.dgvStrikePrice.Location = new System.Drawing.Point(11, 38);
            this.dgvStrikePrice.Name = "dgvStrikePrice";
            this.dgvStrikePrice.RowTemplate.Height = 24;
            this.dgvStrikePrice.Size = new System.Drawing.Size(235, 521);
            this.dgvStrikePrice.TabIndex = 13;
            this.dgvStrikePrice.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.DataGridView_StoreBeforeData);
            this.dgvStrikePrice.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgvStrikePrice_CellValidating);
            //
            // dgvColumn_StrikePrice
            //
            this.dgvColumn_StrikePrice.HeaderText = "履約價";
            this.dgvColumn_StrikePrice.Name = "dgvColumn_StrikePrice";
            //
            // btnSpgModeOutput
            //
            this.btnSpgModeOutput.Location = new System.Drawing.Point(356, 10);
            this.btnSpgModeOutput.Name = "btnSpgModeOutput";
            this.btnSpgModeOutput.Size = new System.Drawing.Size(46, 24);
            this.btnSpgModeOutput.TabIndex = 12;
            this.btnSpgModeOutput.Text = "匯出";
            this.btnSpgModeOutput.UseVisualStyleBackColor = true;
            this.btnSpgModeOutput.Click += new EventHandler(this.btnSpgModeOutput_Click);
            //
            // cbStrikePriceGroup
            //
            this.cbStrikePriceGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbStrikePriceGroup.FormattingEnabled = true;
            this.cbStrikePriceGroup.Location = new System.Drawing.Point(73, 12);
            this.cbStrikePriceGroup.Name = "cbStrikePriceGroup";
            this.cbStrikePriceGroup.Size = new System.Drawing.Size(121, 20);
            this.cbStrikePriceGroup.TabIndex = 8;
            this.cbStrikePriceGroup.SelectedIndexChanged += new EventHandler(this.spGroupSelect_SelectedIndexChanged);
            //
            // btnSpgModeInput
            //
            this.btnSpgModeInput.Location = new System.Drawing.Point(304, 10);
            this.btnSpgModeInput.Name = "btnSpgModeInput";
            this.btnSpgModeInput.Size = new System.Drawing.Size(46, 24);
            this.btnSpgModeInput.TabIndex = 11;
            this.btnSpgModeInput.Text = "匯入";
            this.btnSpgModeInput.UseVisualStyleBackColor = true;
            this.btnSpgModeInput.Click += new EventHandler(this.btnSpgModeInput_Click);
            //
            // btnSpgModeAdd
            //
            this.btnSpgModeAdd.Location = new System.Drawing.Point(200, 10);
            this.btnSpgModeAdd.Name = "btnSpgModeAdd";
            this.btnSpgModeAdd.Size = new System.Drawing.Size(46, 24);
            this.btnSpgModeAdd.TabIndex = 9;
            this.btnSpgModeAdd.Text = "新增";
            this.btnSpgModeAdd.UseVisualStyleBackColor = true;
            this.btnSpgModeAdd.Click += new EventHandler(this.btnSpgModeAdd_Click);
            //
            // btnSpgModeDelete
            //
            this.btnSpgModeDelete.Location = new System.Drawing.Point(252, 10);
            this.btnSpgModeDelete.Name = "btnSpgModeDelete";
            this.btnSpgModeDelete.Size = new System.Drawing.Size(46, 24);
            this.btnSpgModeDelete.TabIndex = 10;
            this.btnSpgModeDelete.Text = "刪除";
            this.btnSpgModeDelete.UseVisualStyleBackColor = true;
            this.btnSpgModeDelete.Click += new EventHandler(this.btnSpgModeDelete_Click);
            //
            // label7
            //
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("新細明體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label7.Location = new System.Drawing.Point(8, 15);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 13);
            this.label7.TabIndex = 7;
            this.label7.Text = "模組名稱";
            //
            // DefaultTitleLabel_12
            //
            this.DefaultTitleLabel_12.BackColor = System.Drawing.Color.WhiteSmoke;
            this.DefaultTitleLabel_12.Controls.Add(this.textBox3);
            this.DefaultTitleLabel_12.Controls.Add(this.textBox2);
            this.DefaultTitleLabel_12.Controls.Add(this.textBox1);
            this.DefaultTitleLabel_12.Controls.Add(this.AutoMarketTip_LinkLabel);
            this.DefaultTitleLabel_12.Controls.Add(this.AutoMarketOrderMode_ComboBox);
            this.DefaultTitleLabel_12.Controls.Add(this.AutoMarketOrderTime_NumericUpDown);
            this.DefaultTitleLabel_12.Controls.Add(this.label2);
            this.DefaultTitleLabel_12.Controls.Add(this.AutoMarketOrder_CheckBox);
            this.DefaultTitleLabel_12.Controls.Add(this.dgvDefaultSetting);
            this.DefaultTitleLabel_12.Controls.Add(this.DefaultSetting_CheckBox);
            this.DefaultTitleLabel_12.Controls.Add(this.dgvOrderGroup);
            this.DefaultTitleLabel_12.Controls.Add(this.btnCancel);
            this.DefaultTitleLabel_12.Controls.Add(this.btnSave);
            this.DefaultTitleLabel_12.Controls.Add(this.btnOgModeOutput);
            this.DefaultTitleLabel_12.Controls.Add(this.cbOrderSettingGroup);
            this.DefaultTitleLabel_12.Controls.Add(this.btnOgModeInput);
            this.DefaultTitleLabel_12.Controls.Add(this.btnOgModeAdd);
            this.DefaultTitleLabel_12.Controls.Add(this.btnOgModeDelete);
            this.DefaultTitleLabel_12.Controls.Add(this.label1);
            this.DefaultTitleLabel_12.Location = new System.Drawing.Point(4, 22);
            this.DefaultTitleLabel_12.Name = "DefaultTitleLabel_12";
            this.DefaultTitleLabel_12.Padding = new Padding(3);
            this.DefaultTitleLabel_12.Size = new System.Drawing.Size(1233, 674);
            this.DefaultTitleLabel_12.TabIndex = 0;
            this.DefaultTitleLabel_12.Text = "委託模組";
            //
            // textBox3
            //
            this.textBox3.Anchor = AnchorStyles.Bottom;
            this.textBox3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.textBox3.BorderStyle = BorderStyle.None;
            this.textBox3.Location = new System.Drawing.Point(804, 412);
            this.textBox3.Multiline = true;
            this.textBox3.Name = "textBox3";
            this.textBox3.ReadOnly = true;
            this.textBox3.Size = new System.Drawing.Size(344, 198);
            this.textBox3.TabIndex = 42;
            this.textBox3.Text = resources.GetString("textBox3.Text");
            //
            // textBox2
            //
            this.textBox2.Anchor = AnchorStyles.Bottom;
            this.textBox2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.textBox2.BorderStyle = BorderStyle.None;
            this.textBox2.Location = new System.Drawing.Point(438, 412);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(317, 216);
            this.textBox2.TabIndex = 41;
            this.textBox2.Text = resources.GetString("textBox2.Text");
            //
            // textBox1
            //
            this.textBox1.Anchor = AnchorStyles.Bottom;
            this.textBox1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.textBox1.BorderStyle = BorderStyle.None;
            this.textBox1.Location = new System.Drawing.Point(119, 412);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(280, 186);
            this.textBox1.TabIndex = 40;
            this.textBox1.Text = resources.GetString("textBox1.Text");
            //
            // AutoMarketTip_LinkLabel
            //
            this.AutoMarketTip_LinkLabel.Anchor = AnchorStyles.Bottom;
            this.AutoMarketTip_LinkLabel.AutoSize = true;
            this.AutoMarketTip_LinkLabel.Location = new System.Drawing.Point(382, 376);
            this.AutoMarketTip_LinkLabel.Name = "AutoMarketTip_LinkLabel";
            this.AutoMarketTip_LinkLabel.Size = new System.Drawing.Size(127, 12);
            this.AutoMarketTip_LinkLabel.TabIndex = 39;
            this.AutoMarketTip_LinkLabel.TabStop = true;
            this.AutoMarketTip_LinkLabel.Text = "*(應立即成交之讓價單)";
            this.AutoMarketTip_LinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.AutoMarketTip_LinkLabel_LinkClicked);
            //
            // AutoMarketOrderMode_ComboBox
            //
            this.AutoMarketOrderMode_ComboBox.Anchor = AnchorStyles.Bottom;
            this.AutoMarketOrderMode_ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.AutoMarketOrderMode_ComboBox.FormattingEnabled = true;
            this.AutoMarketOrderMode_ComboBox.Location = new System.Drawing.Point(784, 373);
            this.AutoMarketOrderMode_ComboBox.Name = "AutoMarketOrderMode_ComboBox";
            this.AutoMarketOrderMode_ComboBox.Size = new System.Drawing.Size(115, 20);
            this.AutoMarketOrderMode_ComboBox.TabIndex = 38;
            this.AutoMarketOrderMode_ComboBox.SelectedIndexChanged += new EventHandler(this.AutoMarketOrderMode_ComboBox_SelectedIndexChanged);
            //
            // AutoMarketOrderTime_NumericUpDown
            //
            this.AutoMarketOrderTime_NumericUpDown.Anchor = AnchorStyles.Bottom;
            this.AutoMarketOrderTime_NumericUpDown.Location = new System.Drawing.Point(533, 371);
            this.AutoMarketOrderTime_NumericUpDown.Maximum = new decimal(new int[] {
            2000000000,
            0,
            0,
            0});
            this.AutoMarketOrderTime_NumericUpDown.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.AutoMarketOrderTime_NumericUpDown.Name = "AutoMarketOrderTime_NumericUpDown";
            this.AutoMarketOrderTime_NumericUpDown.Size = new System.Drawing.Size(114, 22);
            this.AutoMarketOrderTime_NumericUpDown.TabIndex = 37;
            this.AutoMarketOrderTime_NumericUpDown.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.AutoMarketOrderTime_NumericUpDown.ValueChanged += new EventHandler(this.AutoMarketOrderTime_NumericUpDown_ValueChanged);
            //
            // label2
            //
            this.label2.Anchor = AnchorStyles.Bottom;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(653, 377);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(125, 12);
            this.label2.TabIndex = 36;
            this.label2.Text = "秒後，未成交數量自動";
            //
            // AutoMarketOrder_CheckBox
            //
            this.AutoMarketOrder_CheckBox.Anchor = AnchorStyles.Bottom;
            this.AutoMarketOrder_CheckBox.AutoSize = true;
            this.AutoMarketOrder_CheckBox.Checked = true;
            this.AutoMarketOrder_CheckBox.CheckState = CheckState.Checked;
            this.AutoMarketOrder_CheckBox.Location = new System.Drawing.Point(512, 375);
            this.AutoMarketOrder_CheckBox.Name = "AutoMarketOrder_CheckBox";
            this.AutoMarketOrder_CheckBox.Size = new System.Drawing.Size(15, 14);
            this.AutoMarketOrder_CheckBox.TabIndex = 35;
            this.AutoMarketOrder_CheckBox.UseVisualStyleBackColor = true;
            this.AutoMarketOrder_CheckBox.CheckedChanged += new EventHandler(this.AutoMarketOrder_CheckBox_CheckedChanged);
            //
            // dgvDefaultSetting
            //
            this.dgvDefaultSetting.AllowUserToAddRows = false;
            this.dgvDefaultSetting.AllowUserToDeleteRows = false;
            this.dgvDefaultSetting.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.dgvDefaultSetting.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvDefaultSetting.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDefaultSetting.Columns.AddRange(new DataGridViewColumn[] {
            this.dgvDefaultColumn_oSymbol,
            this.dgvDefaultColumn_oOrderSymbol,
            this.dgvDefaultColumn_oSymbolKind,
            this.dgvDefaultColumn_oMarketPrice,
            this.dgvDefaultColumn_oLimitPrice,
            this.dgvDefaultColumn_oStopPrice,
            this.dgvDefaultColumn_oStopLimitPrice,
            this.dgvDefaultColumn_oWashTime,
            this.dgvDefaultColumn_oAollowance,
            this.dgvDefaultColumn_oPreDeal,
            this.dgvDefaultColumn_oAutoSpliteOrder,
            this.dgvDefaultColumn_oDayChange,
            this.dgvDefaultColumn_oMultiplePrice});
            this.dgvDefaultSetting.EditMode = DataGridViewEditMode.EditOnKeystroke;
            this.dgvDefaultSetting.Location = new System.Drawing.Point(6, 315);
            this.dgvDefaultSetting.MultiSelect = false;
            this.dgvDefaultSetting.Name = "dgvDefaultSetting";
            this.dgvDefaultSetting.RowTemplate.Height = 24;
            this.dgvDefaultSetting.ScrollBars = ScrollBars.Vertical;
            this.dgvDefaultSetting.Size = new System.Drawing.Size(1218, 44);
            this.dgvDefaultSetting.TabIndex = 16;
            this.dgvDefaultSetting.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.DataGridView_StoreBeforeData);
            this.dgvDefaultSetting.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgvOrderGroup_CellValidating);
            this.dgvDefaultSetting.CurrentCellDirtyStateChanged += new EventHandler(this.dgvOrderGroup_CurrentCellDirtyStateChanged);
            //
            // dgvDefaultColumn_oSymbol
            //
            this.dgvDefaultColumn_oSymbol.FillWeight = 105F;
            this.dgvDefaultColumn_oSymbol.HeaderText = "主圖代號";
            this.dgvDefaultColumn_oSymbol.Name = "dgvDefaultColumn_oSymbol";
            this.dgvDefaultColumn_oSymbol.ReadOnly = true;
            //
            // dgvDefaultColumn_oOrderSymbol
            //
            this.dgvDefaultColumn_oOrderSymbol.FillWeight = 105F;
            this.dgvDefaultColumn_oOrderSymbol.HeaderText = "下單代號";
            this.dgvDefaultColumn_oOrderSymbol.Name = "dgvDefaultColumn_oOrderSymbol";
            this.dgvDefaultColumn_oOrderSymbol.ReadOnly = true;
            //
            // dgvDefaultColumn_oSymbolKind
            //
            this.dgvDefaultColumn_oSymbolKind.FillWeight = 105F;
            this.dgvDefaultColumn_oSymbolKind.HeaderText = "商品種類";
            this.dgvDefaultColumn_oSymbolKind.Name = "dgvDefaultColumn_oSymbolKind";
            //
            // dgvDefaultColumn_oMarketPrice
            //
            this.dgvDefaultColumn_oMarketPrice.HeaderText = "市價單";
            this.dgvDefaultColumn_oMarketPrice.Name = "dgvDefaultColumn_oMarketPrice";
            //
            // dgvDefaultColumn_oLimitPrice
            //
            this.dgvDefaultColumn_oLimitPrice.HeaderText = "限價單";
            this.dgvDefaultColumn_oLimitPrice.Name = "dgvDefaultColumn_oLimitPrice";
            //
            // dgvDefaultColumn_oStopPrice
            //
            this.dgvDefaultColumn_oStopPrice.HeaderText = "停止單";
            this.dgvDefaultColumn_oStopPrice.Name = "dgvDefaultColumn_oStopPrice";
            //
            // dgvDefaultColumn_oStopLimitPrice
            //
            this.dgvDefaultColumn_oStopLimitPrice.HeaderText = "停止限價單";
            this.dgvDefaultColumn_oStopLimitPrice.Name = "dgvDefaultColumn_oStopLimitPrice";
            //
            // dgvDefaultColumn_oWashTime
            //
            this.dgvDefaultColumn_oWashTime.FillWeight = 125F;
            this.dgvDefaultColumn_oWashTime.HeaderText = "限制洗價時段";
            this.dgvDefaultColumn_oWashTime.Name = "dgvDefaultColumn_oWashTime";
            this.dgvDefaultColumn_oWashTime.ToolTipText = "08:45~13:45";
            //
            // dgvDefaultColumn_oAollowance
            //
            this.dgvDefaultColumn_oAollowance.FillWeight = 85F;
            this.dgvDefaultColumn_oAollowance.HeaderText = "讓價點數";
            this.dgvDefaultColumn_oAollowance.Name = "dgvDefaultColumn_oAollowance";
            this.dgvDefaultColumn_oAollowance.Resizable = DataGridViewTriState.True;
            this.dgvDefaultColumn_oAollowance.SortMode = DataGridViewColumnSortMode.NotSortable;
            //
            // dgvDefaultColumn_oPreDeal
            //
            this.dgvDefaultColumn_oPreDeal.FillWeight = 150F;
            this.dgvDefaultColumn_oPreDeal.HeaderText = "委託價回報成交";
            this.dgvDefaultColumn_oPreDeal.Name = "dgvDefaultColumn_oPreDeal";
            this.dgvDefaultColumn_oPreDeal.Resizable = DataGridViewTriState.True;
            this.dgvDefaultColumn_oPreDeal.SortMode = DataGridViewColumnSortMode.Automatic;
            //
            // dgvDefaultColumn_oAutoSpliteOrder
            //
            this.dgvDefaultColumn_oAutoSpliteOrder.FillWeight = 90F;
            this.dgvDefaultColumn_oAutoSpliteOrder.HeaderText = "自動拆單";
            this.dgvDefaultColumn_oAutoSpliteOrder.Name = "dgvDefaultColumn_oAutoSpliteOrder";
            //
            // dgvDefaultColumn_oDayChange
            //
            this.dgvDefaultColumn_oDayChange.FillWeight = 65F;
            this.dgvDefaultColumn_oDayChange.HeaderText = "當沖";
            this.dgvDefaultColumn_oDayChange.Name = "dgvDefaultColumn_oDayChange";
            //
            // dgvDefaultColumn_oMultiplePrice
            //
            this.dgvDefaultColumn_oMultiplePrice.FillWeight = 85F;
            this.dgvDefaultColumn_oMultiplePrice.HeaderText = "價格倍數";
            this.dgvDefaultColumn_oMultiplePrice.Name = "dgvDefaultColumn_oMultiplePrice";
            this.dgvDefaultColumn_oMultiplePrice.Resizable = DataGridViewTriState.True;
            this.dgvDefaultColumn_oMultiplePrice.SortMode = DataGridViewColumnSortMode.NotSortable;
            //
            // DefaultSetting_CheckBox
            //
            this.DefaultSetting_CheckBox.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.DefaultSetting_CheckBox.AutoSize = true;
            this.DefaultSetting_CheckBox.Location = new System.Drawing.Point(6, 293);
            this.DefaultSetting_CheckBox.Name = "DefaultSetting_CheckBox";
            this.DefaultSetting_CheckBox.Size = new System.Drawing.Size(524, 16);
            this.DefaultSetting_CheckBox.TabIndex = 15;
            this.DefaultSetting_CheckBox.Text = "啟用未設定商品預設設定(啟用後未在上表設定的主圖代號將當作下單代號，並以下方設定送出)";
            this.DefaultSetting_CheckBox.UseVisualStyleBackColor = true;
            this.DefaultSetting_CheckBox.CheckedChanged += new EventHandler(this.DefaultSetting_CheckBox_CheckedChanged);
            //
            // dgvOrderGroup
            //
            this.dgvOrderGroup.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.dgvOrderGroup.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvOrderGroup.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvOrderGroup.Columns.AddRange(new DataGridViewColumn[] {
            this.dgvColumn_oSymbol,
            this.dgvColumn_oOrderSymbol,
            this.dgvColumn_oSymbolKind,
            this.dgvColumn_oMarketPrice,
            this.dgvColumn_oLimitPrice,
            this.dgvColumn_oStopPrice,
            this.dgvColumn_oStopLimitPrice,
            this.dgvColumn_oWashTime,
            this.dgvColumn_oAollowance,
            this.dgvColumn_oPreDeal,
            this.dgvColumn_oAutoSpliteOrder,
            this.dgvColumn_oDayChange,
            this.dgvColumn_oMultiplePrice});
            this.dgvOrderGroup.EditMode = DataGridViewEditMode.EditOnKeystroke;
            this.dgvOrderGroup.Location = new System.Drawing.Point(6, 37);
            this.dgvOrderGroup.Name = "dgvOrderGroup";
            this.dgvOrderGroup.RowTemplate.Height = 24;
            this.dgvOrderGroup.ScrollBars = ScrollBars.Vertical;
            this.dgvOrderGroup.Size = new System.Drawing.Size(1218, 250);
            this.dgvOrderGroup.TabIndex = 0;
            this.dgvOrderGroup.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.DataGridView_StoreBeforeData);
            this.dgvOrderGroup.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgvOrderGroup_CellValidating);
            this.dgvOrderGroup.CurrentCellDirtyStateChanged += new EventHandler(this.dgvOrderGroup_CurrentCellDirtyStateChanged);
            //
            // dgvColumn_oSymbol
            //
            this.dgvColumn_oSymbol.FillWeight = 105F;
            this.dgvColumn_oSymbol.HeaderText = "主圖代號";
            this.dgvColumn_oSymbol.Name = "dgvColumn_oSymbol";
            //
            // dgvColumn_oOrderSymbol
            //
            this.dgvColumn_oOrderSymbol.FillWeight = 105F;
            this.dgvColumn_oOrderSymbol.HeaderText = "下單代號";
            this.dgvColumn_oOrderSymbol.Name = "dgvColumn_oOrderSymbol";
            //
            // dgvColumn_oSymbolKind
            //
            this.dgvColumn_oSymbolKind.FillWeight = 105F;
            this.dgvColumn_oSymbolKind.HeaderText = "商品種類";
            this.dgvColumn_oSymbolKind.Name = "dgvColumn_oSymbolKind";
            //
            // dgvColumn_oMarketPrice
            //
            this.dgvColumn_oMarketPrice.HeaderText = "市價單";
            this.dgvColumn_oMarketPrice.Name = "dgvColumn_oMarketPrice";
            //
            // dgvColumn_oLimitPrice
            //
            this.dgvColumn_oLimitPrice.HeaderText = "限價單";
            this.dgvColumn_oLimitPrice.Name = "dgvColumn_oLimitPrice";
            //
            // dgvColumn_oStopPrice
            //
            this.dgvColumn_oStopPrice.HeaderText = "停止單";
            this.dgvColumn_oStopPrice.Name = "dgvColumn_oStopPrice";
            //
            // dgvColumn_oStopLimitPrice
            //
            this.dgvColumn_oStopLimitPrice.HeaderText = "停止限價單";
            this.dgvColumn_oStopLimitPrice.Name = "dgvColumn_oStopLimitPrice";
            //
            // dgvColumn_oWashTime
            //
            this.dgvColumn_oWashTime.FillWeight = 125F;
            this.dgvColumn_oWashTime.HeaderText = "限制洗價時段";
            this.dgvColumn_oWashTime.Name = "dgvColumn_oWashTime";
            this.dgvColumn_oWashTime.ToolTipText = "08:45~13:45";
            //
            // dgvColumn_oAollowance
            //
            this.dgvColumn_oAollowance.FillWeight = 85F;
            this.dgvColumn_oAollowance.HeaderText = "讓價點數";
            this.dgvColumn_oAollowance.Name = "dgvColumn_oAollowance";
            this.dgvColumn_oAollowance.Resizable = DataGridViewTriState.True;
            this.dgvColumn_oAollowance.SortMode = DataGridViewColumnSortMode.NotSortable;
            //
            // dgvColumn_oPreDeal
            //
            this.dgvColumn_oPreDeal.FillWeight = 150F;
            this.dgvColumn_oPreDeal.HeaderText = "委託價回報成交";
            this.dgvColumn_oPreDeal.Name = "dgvColumn_oPreDeal";
            this.dgvColumn_oPreDeal.Resizable = DataGridViewTriState.True;
            this.dgvColumn_oPreDeal.SortMode = DataGridViewColumnSortMode.Automatic;
            //
            // dgvColumn_oAutoSpliteOrder
            //
            this.dgvColumn_oAutoSpliteOrder.FillWeight = 90F;
            this.dgvColumn_oAutoSpliteOrder.HeaderText = "自動拆單";
            this.dgvColumn_oAutoSpliteOrder.Name = "dgvColumn_oAutoSpliteOrder";
            //
            // dgvColumn_oDayChange
            //
            this.dgvColumn_oDayChange.FillWeight = 65F;
            this.dgvColumn_oDayChange.HeaderText = "當沖";
            this.dgvColumn_oDayChange.Name = "dgvColumn_oDayChange";
            //
            // dgvColumn_oMultiplePrice
            //
            this.dgvColumn_oMultiplePrice.FillWeight = 85F;
            this.dgvColumn_oMultiplePrice.HeaderText = "價格倍數";
            this.dgvColumn_oMultiplePrice.Name = "dgvColumn_oMultiplePrice";
            this.dgvColumn_oMultiplePrice.Resizable = DataGridViewTriState.True;
            this.dgvColumn_oMultiplePrice.SortMode = DataGridViewColumnSortMode.NotSortable;
            //
            // btnCancel
            //
            this.btnCancel.Anchor = AnchorStyles.Bottom;
            this.btnCancel.Enabled = false;
            this.btnCancel.Location = new System.Drawing.Point(619, 640);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 29);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "復原";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            //
            // btnSave
            //
            this.btnSave.Anchor = AnchorStyles.Bottom;
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(538, 640);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 29);
            this.btnSave.TabIndex = 8;
            this.btnSave.Text = "儲存變更";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            //
            // btnOgModeOutput
            //
            this.btnOgModeOutput.Location = new System.Drawing.Point(356, 10);
            this.btnOgModeOutput.Name = "btnOgModeOutput";
            this.btnOgModeOutput.Size = new System.Drawing.Size(46, 24);
            this.btnOgModeOutput.TabIndex = 6;
            this.btnOgModeOutput.Text = "匯出";
            this.btnOgModeOutput.UseVisualStyleBackColor = true;
            this.btnOgModeOutput.Click += new EventHandler(this.btnOgModeOutput_Click);
            //
            // cbOrderSettingGroup
            //
            this.cbOrderSettingGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbOrderSettingGroup.FormattingEnabled = true;
            this.cbOrderSettingGroup.Location = new System.Drawing.Point(73, 12);
            this.cbOrderSettingGroup.Name = "cbOrderSettingGroup";
            this.cbOrderSettingGroup.Size = new System.Drawing.Size(121, 20);
            this.cbOrderSettingGroup.TabIndex = 2;
            this.cbOrderSettingGroup.SelectedIndexChanged += new EventHandler(this.groupSelect_SelectedIndexChanged);
            //
            // btnOgModeInput
            //
            this.btnOgModeInput.Location = new System.Drawing.Point(304, 10);
            this.btnOgModeInput.Name = "btnOgModeInput";
            this.btnOgModeInput.Size = new System.Drawing.Size(46, 24);
            this.btnOgModeInput.TabIndex = 5;
            this.btnOgModeInput.Text = "匯入";
            this.btnOgModeInput.UseVisualStyleBackColor = true;
            this.btnOgModeInput.Click += new EventHandler(this.btnOgModeInput_Click);
            //
            // btnOgModeAdd
            //
            this.btnOgModeAdd.Location = new System.Drawing.Point(200, 10);
            this.btnOgModeAdd.Name = "btnOgModeAdd";
            this.btnOgModeAdd.Size = new System.Drawing.Size(46, 24);
            this.btnOgModeAdd.TabIndex = 3;
            this.btnOgModeAdd.Text = "新增";
            this.btnOgModeAdd.UseVisualStyleBackColor = true;
            this.btnOgModeAdd.Click += new EventHandler(this.btnOgModeAdd_Click);
            //
            // btnOgModeDelete
            //
            this.btnOgModeDelete.Location = new System.Drawing.Point(252, 10);
            this.btnOgModeDelete.Name = "btnOgModeDelete";
            this.btnOgModeDelete.Size = new System.Drawing.Size(46, 24);
            this.btnOgModeDelete.TabIndex = 4;
            this.btnOgModeDelete.Text = "刪除";
            this.btnOgModeDelete.UseVisualStyleBackColor = true;
            this.btnOgModeDelete.Click += new EventHandler(this.btnOgModeDelete_Click);
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("新細明體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label1.Location = new System.Drawing.Point(8, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "模組名稱";
            //
            // tabControl
            //
            this.tabControl.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.DefaultTitleLabel_12);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Controls.Add(this.tabPage3);
            this.tabControl.Controls.Add(this.tabPage4);
            this.tabControl.ItemSize = new System.Drawing.Size(189, 18);
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(1241, 700);
            this.tabControl.SizeMode = TabSizeMode.Fixed;
            this.tabControl.TabIndex = 0;
            this.tabControl.Selecting += new TabControlCancelEventHandler(this.tabControl_Selecting);
            //
            // dataGridViewButtonColumn1
            //
            this.dataGridViewButtonColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewButtonColumn1.HeaderText = "下單帳號";
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            this.dataGridViewButtonColumn1.Resizable = DataGridViewTriState.True;
            this.dataGridViewButtonColumn1.SortMode = DataGridViewColumnSortMode.Automatic;
            //
            // OrderSettingForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 696);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "OrderSettingForm";
            this.Text = "【期】委託參數設定";
            this.TopMost = true;
            this.FormClosing += new FormClosingEventHandler(this.OrderSettingForm_FormClosing);
            this.Load += new EventHandler(this.OrderSettingForm_Load);
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            ((ISupportInitialize)(this.dgvAccountGroup)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((ISupportInitialize)(this.dgvSymbolSell)).EndInit();
            ((ISupportInitialize)(this.dgvSymbolBuy)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((ISupportInitialize)(this.testStep)).EndInit();
            ((ISupportInitialize)(this.nExchMultiple)).EndInit();
            ((ISupportInitialize)(this.dgvStrikePrice)).EndInit();
            this.DefaultTitleLabel_12.ResumeLayout(false);
            this.DefaultTitleLabel_12.PerformLayout();
            ((ISupportInitialize)(this.AutoMarketOrderTime_NumericUpDown)).EndInit();
            ((ISupportInitialize)(this.dgvDefaultSetting)).EndInit();
            ((ISupportInitialize)(this.dgvOrderGroup)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private DataGridViewTextBoxColumn agMultiple;
        private DataGridViewComboBoxColumn agKind;
        private DataGridViewComboBoxColumn agAccount;
        /// <summary>
        /// The account-group tab page. The constructor removes it from tabControl unless
        /// MultiChartsKind is MCKind.Profession.
        /// </summary>
        private TabPage tabPage4;
        private Label label16;
        private Button btnOaCancel;
        private Button btnOaSave;
        private DataGridView dgvAccountGroup;
        private Button btnAgModeOutput;
        private ComboBox cbAccountGroup;
        private Button btnAgModeInput;
        private Button btnAgModeAdd;
        private Button btnAgModeDelete;
        private Label label25;
        private TabPage tabPage3;
        private Label label27;
        private Label label26;
        private Button btnSyCancel;
        private Button btnSySave;
        private Label label23;
        private DataGridView dgvSymbolSell;
        private DataGridView dgvSymbolBuy;
        private Button btnSgModeOutput;
        private ComboBox cbSymbolGroup;
        private Button btnSgModeInput;
        private Button btnSgModeAdd;
        private Button btnSgModeDelete;
        private Label label20;
        private TabPage tabPage2;
        /// <summary>
        /// Step count for the strike-price test. btnSpTest_Click converts its value to an int and
        /// adds it to the found index.
        /// </summary>
        private NumericUpDown testStep;
        private Label testResult;
        private Label label15;
        private Button btnSpTest;
        /// <summary>
        /// Free-text trigger price for the strike-price test. It must parse as a double.
        /// </summary>
        private TextBox testPrice;
        private Label label13;
        private Label label12;
        private Label label11;
        private Label label14;
        private Label label10;
        private Label label9;
        /// <summary>
        /// Bound by ReadStrikePriceSetting to the selected strike-price module's Multiple.
        /// </summary>
        private NumericUpDown nExchMultiple;
        private Label label8;
        private Button btnSpCancel;
        private Button btnSpSave;
        private DataGridView dgvStrikePrice;
        private DataGridViewTextBoxColumn dgvColumn_StrikePrice;
        private Button btnSpgModeOutput;
        private ComboBox cbStrikePriceGroup;
        private Button btnSpgModeInput;
        private Button btnSpgModeAdd;
        private Button btnSpgModeDelete;
        private Label label7;
        /// <summary>
        /// The order-module tab page, first in tabControl. SetView selects it.
        /// </summary>
        private TabPage DefaultTitleLabel_12;
        /// <summary>
        /// Edits the selected order module's rows. The AddingNew handler on its BindingSource
        /// supplies the new row models.
        /// </summary>
        private DataGridView dgvOrderGroup;
        private Button btnCancel;
        private Button btnSave;
        private Button btnOgModeOutput;
        private ComboBox cbOrderSettingGroup;
        private Button btnOgModeInput;
        private Button btnOgModeAdd;
        private Button btnOgModeDelete;
        private Label label1;
        /// <summary>
        /// Its Selecting event offers to save dirty tabs before a switch and can cancel the switch.
        /// </summary>
        private TabControl tabControl;
        /// <summary>
        /// Public, unlike the other controls. It toggles whether the selected module uses its
        /// default row.
        /// </summary>
        public CheckBox DefaultSetting_CheckBox;
        private DataGridViewTextBoxColumn dgvColumn_SellSymbol;
        private DataGridViewComboBoxColumn dgvColumn_SellKind;
        private DataGridViewTextBoxColumn dgvColumn_SellMultiPrice;
        private DataGridViewTextBoxColumn dgvColumn_SellCount;
        private DataGridViewTextBoxColumn dgvColumn_BuySymbol;
        private DataGridViewComboBoxColumn dgvColumn_BuyKind;
        private DataGridViewTextBoxColumn dgvColumn_BuyMultiPrice;
        private DataGridViewTextBoxColumn dgvColumn_BuyCount;
        private DataGridViewButtonColumn dataGridViewButtonColumn1;
        /// <summary>
        /// Single-row grid for a module's default setting. The designer forbids adding or deleting
        /// rows, and it shares the order grid's validating and dirty-state handlers.
        /// </summary>
        private DataGridView dgvDefaultSetting;
        /// <summary>
        /// Button column for the account; clicking a cell opens the account popup.
        /// </summary>
        private DataGridViewButtonColumn dgvColumn_alAccount;
        /// <summary>
        /// Hidden in the designer, so the market is never edited in the account grid.
        /// </summary>
        private DataGridViewComboBoxColumn dgvColumn_alSymbolKind;
        private DataGridViewTextBoxColumn dgvColumn_alQtyMultiple;
        private DataGridViewTextBoxColumn dgvDefaultColumn_oSymbol;
        private DataGridViewTextBoxColumn dgvDefaultColumn_oOrderSymbol;
        private DataGridViewComboBoxColumn dgvDefaultColumn_oSymbolKind;
        private DataGridViewComboBoxColumn dgvDefaultColumn_oMarketPrice;
        private DataGridViewComboBoxColumn dgvDefaultColumn_oLimitPrice;
        private DataGridViewComboBoxColumn dgvDefaultColumn_oStopPrice;
        private DataGridViewComboBoxColumn dgvDefaultColumn_oStopLimitPrice;
        private DataGridViewTextBoxColumn dgvDefaultColumn_oWashTime;
        private DataGridViewTextBoxColumn dgvDefaultColumn_oAollowance;
        private DataGridViewCheckBoxColumn dgvDefaultColumn_oPreDeal;
        private DataGridViewTextBoxColumn dgvDefaultColumn_oAutoSpliteOrder;
        private DataGridViewCheckBoxColumn dgvDefaultColumn_oDayChange;
        private DataGridViewTextBoxColumn dgvDefaultColumn_oMultiplePrice;
        private DataGridViewTextBoxColumn dgvColumn_oSymbol;
        private DataGridViewTextBoxColumn dgvColumn_oOrderSymbol;
        private DataGridViewComboBoxColumn dgvColumn_oSymbolKind;
        private DataGridViewComboBoxColumn dgvColumn_oMarketPrice;
        private DataGridViewComboBoxColumn dgvColumn_oLimitPrice;
        private DataGridViewComboBoxColumn dgvColumn_oStopPrice;
        private DataGridViewComboBoxColumn dgvColumn_oStopLimitPrice;
        private DataGridViewTextBoxColumn dgvColumn_oWashTime;
        private DataGridViewTextBoxColumn dgvColumn_oAollowance;
        private DataGridViewCheckBoxColumn dgvColumn_oPreDeal;
        private DataGridViewTextBoxColumn dgvColumn_oAutoSpliteOrder;
        private DataGridViewCheckBoxColumn dgvColumn_oDayChange;
        private DataGridViewTextBoxColumn dgvColumn_oMultiplePrice;
        private LinkLabel AutoMarketTip_LinkLabel;
        /// <summary>
        /// Lists EAutoMarketOrderMode values. It is not data-bound; ReadOrderSetting sets its index
        /// from the module.
        /// </summary>
        private ComboBox AutoMarketOrderMode_ComboBox;
        /// <summary>
        /// Seconds before auto-market, bound to AutoMarketSeconds. The designer limits it to at
        /// least 3.
        /// </summary>
        private NumericUpDown AutoMarketOrderTime_NumericUpDown;
        private Label label2;
        /// <summary>
        /// Bound to UseAutoMarket. Its CheckedChanged handler enables or disables the seconds
        /// spinner and the mode combo box.
        /// </summary>
        private CheckBox AutoMarketOrder_CheckBox;
        private TextBox textBox3;
        private TextBox textBox2;
        private TextBox textBox1;
        private TextBox textBox5;
        private TextBox textBox4;
        private Label label4;
        private Label label3;

        #endregion
    }
}
