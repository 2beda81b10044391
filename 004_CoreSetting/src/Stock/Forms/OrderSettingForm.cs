/*
 * Edits three kinds of order configuration held by a StockSetting, one tab each: order groups,
 * symbol groups with buy and sell-short legs, and account groups. An order group holds per-symbol
 * order rules, an optional default rule and auto-market options. On Load each stored list is
 * copied into view-model lists, and each grid binds through a BindingSource to the group picked in
 * its combo box. PropertyChanged on the view models raises a per-tab dirty flag, which enables
 * that tab's save and restore buttons. Saving clears the stored list, rebuilds it from the view
 * models and calls SaveRegistry on the setting; restoring reloads from the stored list. Switching
 * tabs, closing the form and exporting all go through CheckAndSaveSettingChanged, which blocks the
 * action while changes are unsaved unless the user agrees to save them.
 */
#region using

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Core.BaseBroker;
using Core.Setting.OrderAccount;
using Core.Setting.OrderGroupList;
using Core.Setting.SymbolGroup;

#endregion

namespace Core.Setting.Stock.Forms
{
	public partial class OrderSettingForm : Form
	{
		#region Dirty Flags

		/// <summary>
		/// Backing field for the order tab's dirty flag; it is written only through the property
		/// below, so the flag and the enabled state of btnSave and btnCancel never drift apart. The
		/// designer starts both buttons disabled, which matches the initial false.
		/// </summary>
		private bool _isOrderGroupSettingChanged;
		private bool _IsOrderGroupSettingChanged
		{
			get
			{
				return _isOrderGroupSettingChanged;
			}
			set
			{
				_isOrderGroupSettingChanged = value;
				// Save and restore only make sense with pending edits, so both buttons follow the
				// flag.
				btnSave.Enabled = value;
				btnCancel.Enabled = value;
			}
		}

		/// <summary>
		/// Dirty flag for the symbol-group tab, driving btnSySave and btnSyCancel the same way.
		/// </summary>
		private bool _isSymbolGroupSettingChanged;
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
		/// Dirty flag for the account-group tab, driving btnOaSave and btnOaCancel the same way.
		/// </summary>
		private bool _isAccountGroupSettingChanged;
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
		#endregion

		/// <summary>
		/// Value a cell held when editing began, stored by DataGridView_StoreBeforeData on
		/// CellBeginEdit of every grid. The CellValidating handlers write it back when the new text
		/// is rejected. A single field serves all grids because only one cell can be in edit at a
		/// time.
		/// </summary>
		object editOldValue = new object();

		/// <summary>
		/// Shared pop-up used to pick an account for a cell; ShowAccountSelectMenu clears and
		/// refills its items on every use.
		/// </summary>
		ContextMenuStrip _cellMenu = new ContextMenuStrip();

		/// <summary>
		/// The three lists below are taken from this setting in the constructor. They are the
		/// objects the Write methods clear and refill, and the objects ImportData and ExportData
		/// read and write.
		/// </summary>
		StockSetting _setting;
		OrderGroupList.OrderGroupList _orderGroupList;
		SymbolGroupList _symbolGroupList;
		OrderAccountGroupList _orderAccountGroupList;

		#region DataGridView combo box Data Source

		/// <summary>
		/// Item sources for the grids' combo box columns, each a list of ComboBoxModelExt exposing
		/// Display and Value. InitializeComboBoxContent refills them with Clear and AddRange, so
		/// each stays the same object that the columns are bound to.
		/// </summary>
		List<ComboBoxModelExt<MarketType>> _marketTypes
			= new List<ComboBoxModelExt<MarketType>>();
		List<ComboBoxModelExt<MarketOrderType>> _marketOrderTypes
			= new List<ComboBoxModelExt<MarketOrderType>>();
		List<ComboBoxModelExt<LimitOrderType>> _limitOrderTypes
			= new List<ComboBoxModelExt<LimitOrderType>>();
		List<ComboBoxModelExt<StopOrderType>> _stopOrderTypes
			= new List<ComboBoxModelExt<StopOrderType>>();
		List<ComboBoxModelExt<StopLimitOrderType>> _stopLimitOrderTypes
			= new List<ComboBoxModelExt<StopLimitOrderType>>();
		List<ComboBoxModelExt<ReturnPriceType>> _returnPriceTypes
			= new List<ComboBoxModelExt<ReturnPriceType>>();
		List<ComboBoxModelExt<StockInOutMode>> _stockModeTypes
			= new List<ComboBoxModelExt<StockInOutMode>>();
		/// <summary>
		/// Items for AutoMarketOrderMode_ComboBox; ReadOrderSetting selects an entry by casting the
		/// enum value to an index, so list position must equal enum value.
		/// </summary>
		List<ComboBoxModelExt<EAutoMarketOrderMode>> _eAutoMarketOrderMode
			= new List<ComboBoxModelExt<EAutoMarketOrderMode>>();
		#endregion

		/// <summary>
		/// One entry per order group. It is the DataSource of cbOrderSettingGroup, so adding to it,
		/// removing from it or clearing it changes the combo items and the selection.
		/// </summary>
		BindingList<OrderGroupViewModel> _orderGroupModels
			= new BindingList<OrderGroupViewModel>();

		BindingList<SymbolGroupViewModel> _symbolGroupModels
			= new BindingList<SymbolGroupViewModel>();

		BindingList<PriceMultipleViewModel> _priceMultipleModels
			= new BindingList<PriceMultipleViewModel>();

		BindingList<AccountGroupViewModel> _accountGroupModels
			= new BindingList<AccountGroupViewModel>();


		/// <summary>
		/// Grids bind to these sources rather than to lists directly; ReadOrderSetting and its
		/// siblings swap a source's DataSource to the selected group's list, which switches what
		/// the grid shows without rebinding the grid.
		/// </summary>
		BindingSource _dgvOrderGroupSource = new BindingSource();
		BindingSource _dgvDefaultSource = new BindingSource();
		BindingSource _dgvStrikePriceSource = new BindingSource();
		BindingSource _dgvSymbolBuySource = new BindingSource();
		BindingSource _dgvSymbolSellSource = new BindingSource();
		BindingSource _dgvPriceMultipleSource = new BindingSource();
		BindingSource _dgvAccountGroupSource = new BindingSource();
		/// <summary>
		/// Account keys offered by the account pop-up menu, refilled by LoadAccountList.
		/// </summary>
		BindingList<string> _accountList = new BindingList<string>();
		
		/// <summary>
		/// The stored lists are captured first. InitializeComponent must run before the Initialize
		/// calls, because they set properties on controls the designer creates. No data is loaded
		/// here; OrderSettingForm_Load fills the view models once the form loads.
		/// </summary>
		public OrderSettingForm(StockSetting setting)
		{
			_setting = setting;
			_orderGroupList = _setting.OrderGroupList;
			_symbolGroupList = _setting.SymbolGroupList;
			_orderAccountGroupList = _setting.OrderAccountList;

			InitializeComponent();

			InitializeComboBoxContent();
			InitializeOrderGroupForm();
			InitializeSymbolGroupForm();
			InitializeOrderAccountListForm();

			// The account-group tab is kept only for MCKind.Profession.
			if (setting.MultiChartsKind != MCKind.Profession)
			{
				tabControl.TabPages.Remove(tabPage4);
			}
		}

		/// <summary>
		/// Fills the combo sources. The market column offers only MarketType.TwStk. Each order-type
		/// list holds every value of its enum, in the ascending value order that Enum.GetValues
		/// returns. The in/out mode list leaves out 資券波段 and 資券當沖.
		/// </summary>
		private void InitializeComboBoxContent()
		{
			_marketTypes.Clear();
			_marketTypes.Add(new ComboBoxModelExt<MarketType>(MarketType.TwStk));

			_marketOrderTypes.Clear();
			var marketOrderTypeValues = System.Enum.GetValues(typeof(MarketOrderType)).Cast<MarketOrderType>()
				.Select(e => new ComboBoxModelExt<MarketOrderType>(e));
			_marketOrderTypes.AddRange(marketOrderTypeValues);

			_limitOrderTypes.Clear();
			var limitOrderTypeValues = System.Enum.GetValues(typeof(LimitOrderType)).Cast<LimitOrderType>()
				.Select(e => new ComboBoxModelExt<LimitOrderType>(e));
			_limitOrderTypes.AddRange(limitOrderTypeValues);

			_stopOrderTypes.Clear();
			var stopOrderTypeValues = System.Enum.GetValues(typeof(StopOrderType)).Cast<StopOrderType>()
				.Select(e => new ComboBoxModelExt<StopOrderType>(e));
			_stopOrderTypes.AddRange(stopOrderTypeValues);

			_stopLimitOrderTypes.Clear();
			var stopLimitOrderTypeValues = System.Enum.GetValues(typeof(StopLimitOrderType)).Cast<StopLimitOrderType>()
				.Select(e => new ComboBoxModelExt<StopLimitOrderType>(e));
			_stopLimitOrderTypes.AddRange(stopLimitOrderTypeValues);

			_returnPriceTypes.Clear();
			var returnPriceTypeValues = System.Enum.GetValues(typeof(ReturnPriceType)).Cast<ReturnPriceType>()
				.Select(e => new ComboBoxModelExt<ReturnPriceType>(e)).ToList();
			_returnPriceTypes.AddRange(returnPriceTypeValues);

			_stockModeTypes.Clear();
			// Filtering here only hides the two values from the drop-down; a stored row already
			// holding one of them would have no matching item in the column.
			var StockModeTypeValues = System.Enum.GetValues(typeof(StockInOutMode)).Cast<StockInOutMode>()
				.Where(e => e != StockInOutMode.資券波段 && e != StockInOutMode.資券當沖)
				.Select(e => new ComboBoxModelExt<StockInOutMode>(e)).ToList();
			_stockModeTypes.AddRange(StockModeTypeValues);

			_eAutoMarketOrderMode.Clear();
			var autoMarketOrderTypeValues = System.Enum.GetValues(typeof(EAutoMarketOrderMode)).Cast<EAutoMarketOrderMode>()
				.Select(g => new ComboBoxModelExt<EAutoMarketOrderMode>(g));
			_eAutoMarketOrderMode.AddRange(autoMarketOrderTypeValues);
		}

		/// <summary>
		/// Binds the order-group tab. AutoGenerateColumns is off so only the designer columns
		/// appear. Each DataPropertyName must match a property name of OrderSettingViewModel
		/// exactly, or the column stays unbound. Combo columns show Display and store Value, which
		/// is the enum itself.
		/// </summary>
		private void InitializeOrderGroupForm()
		{
			cbOrderSettingGroup.DisplayMember = "Name";
			cbOrderSettingGroup.ValueMember = "Name";
			cbOrderSettingGroup.DataSource = _orderGroupModels;

			// The grid's data comes later, when ReadOrderSetting points _dgvOrderGroupSource at
			// the selected group's Settings list.
			dgvOrderGroup.AutoGenerateColumns = false;
			dgvOrderGroup.DataSource = _dgvOrderGroupSource;

			// Rows the user adds through the grid's new-row line are created by
			// OnOrderGroupSourceAddingNew, so they get change tracking and mark the tab dirty.
			_dgvOrderGroupSource.AddingNew += OnOrderGroupSourceAddingNew;

			#region DataGridView common column(translate from models to datagridview and vice versa)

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

			dgvColumn_oStockIOMode.DisplayMember = "Display";
			dgvColumn_oStockIOMode.ValueMember = "Value";
			dgvColumn_oStockIOMode.DataPropertyName = "StockMode";
			dgvColumn_oStockIOMode.DataSource = _stockModeTypes;
			#endregion

			// The default grid repeats the same property mapping on its own columns. It gets a
			// data source only in ReadOrderSetting, and only when the group has a default row.
			dgvDefaultSetting.AutoGenerateColumns = false;

			#region DataGridView common column(translate from models to datagridview and vice versa)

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

			dgvDefaultColumn_oStockIOMode.DisplayMember = "Display";
			dgvDefaultColumn_oStockIOMode.ValueMember = "Value";
			dgvDefaultColumn_oStockIOMode.DataPropertyName = "StockMode";
			dgvDefaultColumn_oStockIOMode.DataSource = _stockModeTypes;
			#endregion
			
			dgvDefaultSetting.ClearSelection();
		}

		/// <summary>
		/// Wired to both order grids. Combo and check box cells otherwise keep their new value in
		/// the editing control until the cell loses focus; committing at once pushes it into the
		/// view model, whose PropertyChanged lights the save button while the cell is still
		/// selected.
		/// </summary>
		void dgvOrderGroup_CurrentCellDirtyStateChanged(object sender, System.EventArgs e)
		{
			// Column indexes are taken from dgvOrderGroup's columns and also used for
			// dgvDefaultSetting. This works because the designer adds the same fourteen columns in
			// the same order to both grids, so index 2, for example, is the market column in each.
			int[] markets = new int[] {
				dgvColumn_oMarketPrice.Index,
				dgvColumn_oLimitPrice.Index,
				dgvColumn_oStopPrice.Index,
				dgvColumn_oStopLimitPrice.Index,
				dgvColumn_oSymbolKind.Index,
				dgvColumn_oPreDeal.Index,
				dgvColumn_oDayChange.Index,
				dgvColumn_oStockIOMode.Index
			};

			var cell = dgvOrderGroup.CurrentCell;
			// Text columns are not in the list, so typed text is still committed the normal way,
			// after CellValidating has checked it.
			if (cell != null && dgvOrderGroup.IsCurrentCellDirty && markets.Contains(cell.ColumnIndex))
			{
				dgvOrderGroup.CommitEdit(DataGridViewDataErrorContexts.Commit);
			}

			// Both grids are checked on each call because the handler does not look at sender.
			cell = dgvDefaultSetting.CurrentCell;
			if (cell != null && dgvDefaultSetting.IsCurrentCellDirty && markets.Contains(cell.ColumnIndex))
			{
				dgvDefaultSetting.CommitEdit(DataGridViewDataErrorContexts.Commit);
			}
		}

		/// <summary>
		/// Binds the symbol-group tab. Both leg grids share one AddingNew handler and one property
		/// mapping. Rows of the sell grid are stored in the group's SellShortSymbolGroup when
		/// written back.
		/// </summary>
		private void InitializeSymbolGroupForm()
		{
			cbSymbolGroup.DisplayMember = "Name";
			cbSymbolGroup.ValueMember = "Name";
			cbSymbolGroup.DataSource = _symbolGroupModels;

			dgvSymbolBuy.AutoGenerateColumns = false;
			dgvSymbolBuy.DataSource = _dgvSymbolBuySource;

			_dgvSymbolBuySource.AddingNew += OnSymbolSettingAddingNew;

			#region DataGridView common column(translate from models to datagridview and vice versa)
			dgvColumn_BuySymbol.DataPropertyName = "Symbol";

			dgvColumn_BuyKind.DisplayMember = "Display";
			dgvColumn_BuyKind.ValueMember = "Value";
			dgvColumn_BuyKind.DataPropertyName = "Market";
			dgvColumn_BuyKind.DataSource = _marketTypes;

			dgvColumn_BuyMultiplePrice.DataPropertyName = "MultiplePrice";

			dgvColumn_BuyCount.DataPropertyName = "Quantity";
			#endregion

			dgvSymbolSell.AutoGenerateColumns = false;
			dgvSymbolSell.DataSource = _dgvSymbolSellSource;

			_dgvSymbolSellSource.AddingNew += OnSymbolSettingAddingNew;

			#region DataGridView common column(translate from models to datagridview and vice versa)
			dgvColumn_SellSymbol.DataPropertyName = "Symbol";

			dgvColumn_SellKind.DisplayMember = "Display";
			dgvColumn_SellKind.ValueMember = "Value";
			dgvColumn_SellKind.DataPropertyName = "Market";
			dgvColumn_SellKind.DataSource = _marketTypes;

			dgvColumn_SellMultiplePrice.DataPropertyName = "MultiplePrice";

			dgvColumn_SellCount.DataPropertyName = "Quantity";
			#endregion
		}

		/// <summary>
		/// Binds the account-group tab. The market column is hidden in the designer, so rows keep
		/// the view model's default MarketType.TwStk unless a loaded entry set another value.
		/// Accounts are picked from a pop-up menu rather than typed; see
		/// dgvAccountGroup_CellContentClick.
		/// </summary>
		private void InitializeOrderAccountListForm()
		{
			cbAccountGroup.DisplayMember = "Name";
			cbAccountGroup.ValueMember = "Name";
			cbAccountGroup.DataSource = _accountGroupModels;

			dgvAccountGroup.AutoGenerateColumns = false;
			dgvAccountGroup.DataSource = _dgvAccountGroupSource;

			_dgvAccountGroupSource.AddingNew += OnAccountGroupAddingNew;

			#region DataGridView common column(translate from models to datagridview and vice versa)
			dgvColumn_alAccount.DataPropertyName = "Account";

			dgvColumn_alSymbolKind.DataSource = _marketTypes;
			dgvColumn_alSymbolKind.DisplayMember = "Display";
			dgvColumn_alSymbolKind.ValueMember = "Value";
			dgvColumn_alSymbolKind.DataPropertyName = "Market";

			dgvColumn_alQtyMultiple.DataPropertyName = "Multiple";
			#endregion
		}

		/// <summary>
		/// Each Load method also clears its tab's dirty flag at the end, so the form opens with
		/// every save button disabled.
		/// </summary>
		private void OrderSettingForm_Load(object sender, System.EventArgs e)
		{
			LoadOrderGroupSetting();
			LoadSymbolGroupSetting();
			LoadOrderAccountGroupSetting();
		}

		/// <summary>
		/// Persists the whole StockSetting at once. The Write methods only update the in-memory
		/// lists, so an edit reaches storage only when this follows.
		/// </summary>
		void SaveSetting()
		{
			_setting.SaveRegistry();
		}

		/// <summary>
		/// Gate used before leaving a tab, closing the form or exporting. It returns true when
		/// nothing is dirty or when the user chooses to save, and false when the user declines, in
		/// which case callers cancel their action. Declining does not throw the edits away; the
		/// restore button does that.
		/// </summary>
		bool CheckAndSaveSettingChanged()
		{
			bool dirty = _IsAccountGroupSettingChanged
				|| _IsOrderGroupSettingChanged
				|| _IsSymbolGroupSettingChanged;

			if (!dirty)
			{
				return true;
			}

			// Only the tabs whose flag is set are written, so a clean tab's stored list is not
			// rebuilt.
			if (MessageBox.Show("您有尚未儲存的變更，儲存並繼續？", "資料遺失警告",
				MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				if (_IsAccountGroupSettingChanged)
				{
					WriteOrderAccountGroupSetting();
				}

				if (_IsOrderGroupSettingChanged)
				{
					// When the combo-symbol check fails, it shows its own message and the order
					// groups are left unwritten and still flagged dirty. SaveSetting below still
					// runs for the other tabs, and true is returned.
					if (CheckOrderGroupSetting())
					{
						WriteOrderGroupSetting();
					}
				}

				if (_IsSymbolGroupSettingChanged)
				{
					WriteSymbolGroupSetting();
				}

				SaveSetting();

				return true;
			}
			// The user declined, so the pending changes stay in the view models and the caller
			// cancels.
			return false;
		}


		/// <summary>
		/// Runs before the tab changes. Cancelling keeps the user on the current tab when they
		/// refuse to save pending changes.
		/// </summary>
		private void tabControl_Selecting(object sender, TabControlCancelEventArgs e)
		{
			if (!CheckAndSaveSettingChanged())
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Edits still open in a grid are ended first, so their values reach the view models and
		/// raise the dirty flags before CheckAndSaveSettingChanged looks at them.
		/// </summary>
		private void OrderSettingForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				//結束DataGridView的編輯作業，解決有時DataGridView的CurrentCell還是正在編輯中的功能
				this.Validate();
				// The account tab is removed in the constructor unless MultiChartsKind is
				// MCKind.Profession; its grid is then not visible and is skipped.
				if (dgvAccountGroup.Visible)
				{
					// EndCurrentEdit on each binding's currency manager completes the row edit,
					// which pushes the row's cell values into its view model.
					this.dgvAccountGroup.BindingContext[this.dgvAccountGroup.DataSource].EndCurrentEdit();
				}
				this.dgvDefaultSetting.BindingContext[this.dgvDefaultSetting.DataSource].EndCurrentEdit();
				this.dgvOrderGroup.BindingContext[this.dgvOrderGroup.DataSource].EndCurrentEdit();
				this.dgvSymbolBuy.BindingContext[this.dgvSymbolBuy.DataSource].EndCurrentEdit();
				this.dgvSymbolSell.BindingContext[this.dgvSymbolSell.DataSource].EndCurrentEdit();

				dgvAccountGroup.EndEdit();
				dgvDefaultSetting.EndEdit();
				dgvOrderGroup.EndEdit();
				dgvSymbolBuy.EndEdit();
				dgvSymbolSell.EndEdit();
			}
			catch
			{
				// Any failure while ending the edits keeps the form open, so the user can correct
				// the cell instead of losing it.
				e.Cancel = true;
				return;
			}

			if (!CheckAndSaveSettingChanged())
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Lets other code open the form on a chosen order group. Only the "OrderGroup" page is
		/// handled; any other page value does nothing. The mode is matched against group names,
		/// because the combo's ValueMember is Name. Selecting the tab raises Selecting, so a dirty
		/// tab may first trigger the save prompt.
		/// </summary>
		public void SetView(string page, string mode)
		{
			if (page == "OrderGroup")
			{
				this.tabControl.SelectTab(this.tabOrderGroup);
				cbOrderSettingGroup.SelectedValue = mode;
				// Called directly so the grids reflect the chosen group even when the selected
				// index did not change.
				ReadOrderSetting();
			}

		}

		/// <summary>
		/// Asks for a new group name and hands it to action only when the input box reports OK. The
		/// name is not checked here against existing group names.
		/// </summary>
		void AddMode(string title, System.Action<string> action)
		{
			var inputBox = new InputBox(title, "新增的模組名稱");
			// The form is TopMost, so the input box copies that setting to avoid opening behind
			// it.
			inputBox.TopMost = this.TopMost;
			if (action != null)
			{
				inputBox.OnOK += (modName) => { action?.Invoke(modName); };
			}
			inputBox.ShowDialog();
		}

		/// <summary>
		/// Runs action only after the user confirms deleting modName; No leaves everything as it
		/// is.
		/// </summary>
		void DeleteMode(string modName, System.Action action)
		{
			if (MessageBox.Show($"您確定要刪除 \"{modName}\" 嗎?", "刪除", MessageBoxButtons.YesNo)
				== DialogResult.Yes)
			{
				action?.Invoke();
			}
		}

		/// <summary>
		/// Loads one of the stored lists from a file chosen by the user, through its FromString.
		/// After a failure the error is shown: OK opens the file dialog again and Cancel gives up.
		/// Cancelling the file dialog also ends the loop. The list is changed only when FromString
		/// is reached.
		/// </summary>
		public static void ImportData(string title, ISettingItemSerializable cup)
		{
			var fileDia = new OpenFileDialog();
			fileDia.CheckFileExists = true;
			fileDia.Title = $"請選擇要匯入 [{title}] 的檔案";

			string failedMsg = null;
			while (true)
			{
				if (!string.IsNullOrEmpty(failedMsg))
				{
					if (MessageBox.Show(failedMsg, $"[{title}] 匯入失敗",
						MessageBoxButtons.OKCancel) != DialogResult.OK)
					{
						break;
					}
					failedMsg = null;
				}

				if (fileDia.ShowDialog() != DialogResult.OK)
				{
					break;
				}

				try
				{
					// Reads the file as one block sized by its Length and decodes it with
					// Encoding.Default, the same encoding ExportData writes with, so a file
					// exported here reads back the same.
					var stream = fileDia.OpenFile();
					int size = (int)(stream.Length);
					var buf = new byte[size];
					stream.Read(buf, 0, size);
					stream.Dispose();
					var data = System.Text.Encoding.Default.GetString(buf);

					// Parse errors from FromString are caught below like I/O errors and shown with
					// the file name.
					cup.FromString(data);
					break;
				}
				catch (System.Exception ex)
				{
					failedMsg = $"匯入檔開啟失敗:\n\n{fileDia.FileName}\n\n{ex.Message}";
				}
			}
			fileDia.Dispose();
		}

		/// <summary>
		/// Writes the serialized form of a stored list to a file the user picks, using the same
		/// retry loop as ImportData. Callers first save pending edits, because the stored list, not
		/// the view models, is what gets written.
		/// </summary>
		public static void ExportData(string title, ISettingItemSerializable cup)
		{
			var fileDia = new SaveFileDialog();
			fileDia.Title = $"請選擇要匯出 [{title}] 的檔案";
			fileDia.OverwritePrompt = true;

			string failedMsg = null;
			while (true)
			{
				if (!string.IsNullOrEmpty(failedMsg))
				{
					if (MessageBox.Show(failedMsg, $"[{title}] 匯出失敗",
						MessageBoxButtons.OKCancel) != DialogResult.OK)
					{
						break;
					}
					failedMsg = null;
				}

				if (fileDia.ShowDialog() != DialogResult.OK)
				{
					break;
				}

				try
				{
					var stream = fileDia.OpenFile();

					// ToSerialize output is encoded with Encoding.Default, matching the decoding
					// in ImportData.
					var data = cup.ToSerialize();
					var buff = System.Text.Encoding.Default.GetBytes(data);

					stream.Write(buff, 0, buff.Length);

					stream.Dispose();
					break;
				}
				catch (System.Exception ex)
				{
					failedMsg = $"匯出檔開啟失敗:\n\n{fileDia.FileName}\n\n{ex.Message}";
				}
			}
			fileDia.Dispose();
		}

		/// <summary>
		/// CellBeginEdit handler for every grid; it remembers the value shown before editing so a
		/// validator can restore it.
		/// </summary>
		private void DataGridView_StoreBeforeData(object sender, DataGridViewCellCancelEventArgs e)
		{
			var dgv = (DataGridView)sender;
			editOldValue = dgv[e.ColumnIndex, e.RowIndex].Value;
		}

		#region Order setting

		/// <summary>
		/// Gives rows added from the grid's new-row line a tracked view model with the class
		/// defaults, and marks the tab dirty because a row was added.
		/// </summary>
		void OnOrderGroupSourceAddingNew(object sender, AddingNewEventArgs e)
		{
			e.NewObject = CreateOrderSettingViewModel();
			OrderSettingChanged();
		}

		/// <summary>
		/// Builds a row view model, copying from setting when one is given and keeping the class
		/// defaults otherwise.
		/// </summary>
		OrderSettingViewModel CreateOrderSettingViewModel(OrderSetting setting = null)
		{
			var vm = new OrderSettingViewModel();
			if (setting != null)
			{
				vm.MasterSymbol = setting.MasterSymbol;
				// The order code is shown as the text the SymbolMod was built from, and
				// WriteOrderGroupSetting rebuilds the SymbolMod from that text.
				vm.OrderCode = setting.SymbolMod.Original;
				vm.Market = setting.Market;
				vm.MarketOrder = setting.MarketOrder;
				vm.StopOrder = setting.StopOrder;
				vm.LimitOrder = setting.LimitOrder;
				vm.StopLimitOrder = setting.StopLimitOrder;
				// The stored start and end integers become text such as "08:45~13:45"; negative
				// values become an empty cell.
				vm.WashTime = WashTimeToString(setting.WashStartTime, setting.WashEndTime);
				vm.AllowancePoint = setting.AllowancePoint;
				vm.PreDeal = setting.PreDeal;
				// The grid works in units 1000 times larger than storage. A stored 5000 shows as 5
				// and a stored 5500 also shows as 5, since integer division drops the rest.
				// WriteOrderGroupSetting multiplies by 1000 again.
				vm.AutoSpliteOrder = setting.AutoSpliteOrder / 1000;
				vm.DayTrade = setting.DayTrade;
				vm.MultiplePrice = setting.MultiplePrice;
				vm.StockMode = setting.StockMode;
			}

			// Subscribing only after the copy keeps loading from raising the dirty flag; from here
			// on every property change marks the order tab dirty.
			vm.PropertyChanged += OnOrderSettingViewModelChanged;
			return vm;
		}

		void OnOrderSettingViewModelChanged(object sender, PropertyChangedEventArgs e)
		{
			OrderSettingChanged();
		}

		/// <summary>
		/// Shows the group selected in cbOrderSettingGroup. With no selection both grids are
		/// disabled and the method stops there. Otherwise it points the rule grid at the group's
		/// Settings list, fills the default-rule grid and check box, and rebinds the auto-market
		/// controls to the group.
		/// </summary>
		void ReadOrderSetting()
		{
			var orderGroup = cbOrderSettingGroup.SelectedItem as OrderGroupViewModel;

			bool hasSettingSelected = orderGroup != null;

			dgvOrderGroup.Enabled = hasSettingSelected;
			dgvDefaultSetting.Enabled = hasSettingSelected;
			dgvDefaultSetting.ClearSelection();
			if(!hasSettingSelected)
			{
				return;
			}

			// The BindingSource wraps the group's List, so rows the user adds or deletes change
			// that list directly.
			_dgvOrderGroupSource.DataSource = orderGroup?.Settings;

			// Setting Checked raises DefaultSetting_CheckBox_CheckedChanged when the value
			// differs, which marks the tab dirty; LoadOrderGroupSetting clears the flag again
			// after calling this method.
			DefaultSetting_CheckBox.Checked = orderGroup.UseDefault;
			//********************************未設定商品預設設定
			if (orderGroup.UseDefault == true)
			{
				EnableDefaultSettingDataGridView();
			}
			else
			{
				DisableDefaultSettingDataGridView();
			}
			// The default grid is bound only when the group has a default row. Otherwise it is
			// unbound and emptied so it does not keep showing the previous group's row.
			if (orderGroup.DefaultSetting.Count > 0)
			{
				dgvDefaultSetting.DataSource = _dgvDefaultSource;
				_dgvDefaultSource.DataSource = orderGroup.DefaultSetting;
			}
			else
			{
				dgvDefaultSetting.DataSource = null;
				dgvDefaultSetting.Rows.Clear();
			}
			//********************************未設定商品預設設定



			AutoMarketOrderMode_ComboBox.SelectedIndexChanged -= AutoMarketOrderMode_ComboBox_SelectedIndexChanged;
			// The mode combo is not data-bound. Its change handler is detached while it is
			// refilled and set, so rebinding neither writes a mode back into the group nor marks
			// the tab dirty.
			this.AutoMarketOrderMode_ComboBox.DataSource = null;
			this.AutoMarketOrderMode_ComboBox.DisplayMember = "Display";
			this.AutoMarketOrderMode_ComboBox.ValueMember = "Value";
			this.AutoMarketOrderMode_ComboBox.DataSource = _eAutoMarketOrderMode;
			// Casting the enum to an index relies on the list holding every EAutoMarketOrderMode
			// value in value order starting at 0; for example, mode value 2 selects the third
			// item.
			if(cbOrderSettingGroup.SelectedItem != null)
				this.AutoMarketOrderMode_ComboBox.SelectedIndex = (int)((OrderGroupViewModel)cbOrderSettingGroup.SelectedItem).AutoMarketOrderMode;
			AutoMarketOrderMode_ComboBox.SelectedIndexChanged += AutoMarketOrderMode_ComboBox_SelectedIndexChanged;

			// Bindings are cleared before being added again, because each control property can
			// carry only one binding and the bound group changes with the selection. These
			// bindings write the seconds and the on/off flag straight into the group view model.
			AutoMarketOrderTime_NumericUpDown.DataBindings.Clear();
			AutoMarketOrderTime_NumericUpDown.DataBindings.Add("Value", (OrderGroupViewModel)cbOrderSettingGroup.SelectedItem, "AutoMarketSeconds");
			AutoMarketOrder_CheckBox.DataBindings.Clear();
			AutoMarketOrder_CheckBox.DataBindings.Add("Checked", (OrderGroupViewModel)cbOrderSettingGroup.SelectedItem, "UseAutoMarket");
		}

		/// <summary>
		/// Checks every order group, not only the selected one. A rule whose order code contains
		/// SymbolMod.CHARACTER_GROUP_SYMBOL may not use WashAllowance for its limit, stop or
		/// stop-limit order. The first offending rule is reported, and false stops the save.
		/// </summary>
		bool CheckOrderGroupSetting()
		{
			foreach (var orderGroup in _orderGroupModels)
			foreach (var setting in orderGroup.Settings)
			{
				var orderCode = setting.OrderCode;
				if (orderCode != null
					&& orderCode.Contains(SymbolMod.CHARACTER_GROUP_SYMBOL))
				{
					// Builds the list of offending order types, separated by ", ". With limit and
					// stop-limit both set to WashAllowance the text becomes "限價單, 停止限價單"; with
					// stop alone it is "停止單".
					bool hasLCD = false;
					string lcc = "";
					string mpc = "";
					if (setting.LimitOrder == LimitOrderType.WashAllowance)
					{
						lcc += $"{mpc}限價單";
						mpc = ", ";
						hasLCD = true;
					}
					if (setting.StopOrder == StopOrderType.WashAllowance)
					{
						lcc += $"{mpc}停止單";
						mpc = ", ";
						hasLCD = true;
					}
					if (setting.StopLimitOrder == StopLimitOrderType.WashAllowance)
					{
						lcc += $"{mpc}停止限價單";
						hasLCD = true;
					}
					if (hasLCD)
					{
						MessageBox.Show($"組合商品[{setting.MasterSymbol}]的 {lcc} 不應為「讓價」");
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Replaces the stored order groups with the view models. The list is cleared first and
		/// each group is added again by name, so groups deleted in the form disappear from storage.
		/// A group's rules are rebuilt the same way, and the dirty flag is cleared at the end.
		/// </summary>
		void WriteOrderGroupSetting()
		{
			_orderGroupList.Clear();
			foreach (var group in _orderGroupModels)
			{
				_orderGroupList.Add(group.Name);
				var setting = _orderGroupList[group.Name];
				foreach (var agmSetting in group.Settings)
				{
					// Rows with a blank main symbol or a blank order code are dropped silently;
					// this also covers a half-filled new row.
					if (string.IsNullOrEmpty( agmSetting.MasterSymbol?.Trim()))
					{
						continue;
					}
					if(string.IsNullOrEmpty(agmSetting.OrderCode?.Trim()))
					{
						continue;
					}

					var orderSetting = new OrderSetting();
					orderSetting.MasterSymbol = agmSetting.MasterSymbol;
					orderSetting.SymbolMod = new SymbolMod(agmSetting.OrderCode);
					orderSetting.Market = agmSetting.Market;
					orderSetting.MarketOrder = agmSetting.MarketOrder;
					orderSetting.StopOrder = agmSetting.StopOrder;
					orderSetting.LimitOrder = agmSetting.LimitOrder;
					orderSetting.StopLimitOrder = agmSetting.StopLimitOrder;
					// Unparseable or empty wash-time text is stored as -1 for both ends, which
					// WashTimeToString shows as an empty cell again.
					if (StringToWashTime(agmSetting.WashTime, out int beginTime, out int endTime))
					{
						orderSetting.WashStartTime = beginTime;
						orderSetting.WashEndTime = endTime;
					}
					else
					{
						orderSetting.WashStartTime = -1;
						orderSetting.WashEndTime = -1;
					}

					orderSetting.AllowancePoint = agmSetting.AllowancePoint;
					orderSetting.PreDeal = agmSetting.PreDeal;
					// The grid value is multiplied by 1000 to get the stored unit; for example, 5
					// in the grid becomes 5000.
					orderSetting.AutoSpliteOrder = agmSetting.AutoSpliteOrder * 1000;
					orderSetting.DayTrade = agmSetting.DayTrade;
					orderSetting.StockMode = agmSetting.StockMode;
					orderSetting.MultiplePrice = agmSetting.MultiplePrice;

					// Rules are keyed by main symbol; the grid's CellValidating rejects a symbol
					// already used in another row of the grid.
					setting.Add(orderSetting.MasterSymbol, orderSetting);
				}
				//***************************************************未設定商品預設設定
				if (group.DefaultSetting.Count > 0)
				{
					// Only the first default row is written. Blank symbols are not skipped for the
					// default row, since its symbol columns are read-only and come from the seed
					// or the stored value.
					var orderSetting = new OrderSetting();
					var default_agmSetting = group.DefaultSetting[0];
					orderSetting.MasterSymbol = default_agmSetting.MasterSymbol;
					orderSetting.SymbolMod = new SymbolMod(default_agmSetting.OrderCode);
					orderSetting.Market = default_agmSetting.Market;
					orderSetting.MarketOrder = default_agmSetting.MarketOrder;
					orderSetting.StopOrder = default_agmSetting.StopOrder;
					orderSetting.LimitOrder = default_agmSetting.LimitOrder;
					orderSetting.StopLimitOrder = default_agmSetting.StopLimitOrder;
					if (StringToWashTime(default_agmSetting.WashTime, out int beginTime, out int endTime))
					{
						orderSetting.WashStartTime = beginTime;
						orderSetting.WashEndTime = endTime;
					}
					else
					{
						orderSetting.WashStartTime = -1;
						orderSetting.WashEndTime = -1;
					}
					orderSetting.AllowancePoint = default_agmSetting.AllowancePoint;
					orderSetting.PreDeal = default_agmSetting.PreDeal;
					orderSetting.AutoSpliteOrder = default_agmSetting.AutoSpliteOrder * 1000;
					orderSetting.DayTrade = default_agmSetting.DayTrade;
					orderSetting.MultiplePrice = default_agmSetting.MultiplePrice;
					orderSetting.StockMode = default_agmSetting.StockMode;
					setting.DefaultSetting = orderSetting;
					// UseDefault is written only inside this branch, so a group without a default
					// row keeps the freshly added group's own UseDefault value.
					setting.UseDefault = group.UseDefault;
				}
				//***************************************************未設定商品預設設定

				setting.UseAutoMarket = group.UseAutoMarket;
				// The auto-market options are written for every group, whether or not it has a
				// default row.
				setting.AutoMarketSeconds = group.AutoMarketSeconds;
				setting.AutoMarketOrderMode = group.AutoMarketOrderMode;
				
			}
			ResetOrderGroupChanged();
		}

		/// <summary>
		/// Replaces all order-group view models with fresh copies of the stored list, then shows
		/// the selected group. The restore button and import both use this, so any unsaved order
		/// edits are dropped.
		/// </summary>
		void LoadOrderGroupSetting()
		{
			#region Remove current event handler and Models.

			// remove event handler.
			if (_orderGroupModels.Count > 0)
			{
				// Handlers are taken off the old row view models so that objects still referenced
				// elsewhere cannot mark the tab dirty after being replaced.
				foreach (var orderGroup in _orderGroupModels)
				{
					if (orderGroup.Settings != null)
					{
						foreach (var setting in orderGroup.Settings)
						{
							setting.PropertyChanged -= OnOrderSettingViewModelChanged;
						}
					}
				}

				// Clearing the combo's DataSource list also clears its selection, and adding
				// groups below selects the first one again.
				_orderGroupModels.Clear();
			}

			#endregion

			foreach (var group in _orderGroupList)
			{
				var settings = new List<OrderSettingViewModel>();
				foreach (var setting in group.Value.Values)
				{
					var vm = CreateOrderSettingViewModel(setting);
					settings.Add(vm);
				}
				//***************************************************未設定商品預設設定
				var default_settings = new List<OrderSettingViewModel>();
				// A stored default rule becomes a one-row list; a group without one gets an empty
				// list, and ReadOrderSetting then shows an empty default grid.
				if (group.Value.DefaultSetting != null)
				{
					var vm = CreateOrderSettingViewModel(group.Value.DefaultSetting);
					default_settings.Add(vm);
				}
				//***************************************************未設定商品預設設定
				var orderGroup = new OrderGroupViewModel
				{
					Name = group.Key,
					Settings = settings,
					DefaultSetting = default_settings,
					UseDefault = group.Value.UseDefault,
					AutoMarketOrderMode = group.Value.AutoMarketOrderMode,
					UseAutoMarket = group.Value.UseAutoMarket,
					AutoMarketSeconds = group.Value.AutoMarketSeconds
				};
				// The market column offers only MarketType.TwStk, so a stored NONE would have no
				// matching entry; it is shown as Stock instead.
				if (orderGroup.DefaultSetting.Count > 0
					&& orderGroup.DefaultSetting[0].Market == MarketType.None)
				{
					orderGroup.DefaultSetting[0].Market = MarketType.TwStk;
				}
				_orderGroupModels.Add(orderGroup);
			}

			// ReadOrderSetting may raise the dirty flag while it repopulates the check box and
			// auto-market controls. The reset therefore comes after it, so a fresh load always
			// ends clean.
			ReadOrderSetting();
			ResetOrderGroupChanged();
		}

		void OrderSettingChanged()
		{
			_IsOrderGroupSettingChanged = true;
		}

		void ResetOrderGroupChanged()
		{
			_IsOrderGroupSettingChanged = false;
		}
		
		/// <summary>
		/// Parses "HH:MM~HH:MM" into two HHMM integers. For example, "08:45~13:45" gives 845 and
		/// 1345. It returns false, with both outputs -1, for null, empty text, a missing or extra
		/// '~', or a part without exactly one ':' and two integers.
		/// </summary>
		bool StringToWashTime(string txt, out int beginTime, out int endTime)
		{
			txt = txt ?? "";

			beginTime = -1;
			endTime = -1;
			// Any count other than two pieces fails; for example, "08:45" alone has no '~' and is
			// rejected.
			var times = txt.Split(new char[] { '~' });
			if (times.Count() != 2)
			{
				return false;
			}

			var temp = new int[times.Count()];
			for (int i = 0; i < times.Count(); i++)
			{
				var o = times[i].Split(new char[] { ':' });
				var hhmm = new int[2];
				if (o.Count() != 2 || !int.TryParse(o[0], out hhmm[0]) || !int.TryParse(o[1], out hhmm[1]))
				{
					return false;
				}

				// Hours times 100 plus minutes; "9:05" gives 905. Values are not range-checked, so
				// "25:70" gives 2570.
				temp[i] = hhmm[0] * 100 + hhmm[1];
			}

			beginTime = temp[0];
			endTime = temp[1];

			return true;
		}

		/// <summary>
		/// Inverse of StringToWashTime: 845 and 1345 give "08:45~13:45", with both parts padded to
		/// two digits. A negative value on either side yields an empty string, the form used for
		/// "no wash time".
		/// </summary>
		string WashTimeToString(int beginTime, int endTime)
		{
			if (beginTime >= 0 && endTime >= 0)
			{
				return $"{beginTime / 100:00}:{beginTime % 100:00}~{endTime / 100:00}:{endTime % 100:00}";
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Creates a group with no rules and one default rule, seeded from
		/// OrderGroup.DefaultSettingBuildString and tracked like any other row. The group's default
		/// rule is off until the check box is ticked.
		/// </summary>
		void AddOrderGroupViewModel(string modeName)
		{
			var newModel = new OrderGroupViewModel
			{
				Name = modeName,
				Settings = new List<OrderSettingViewModel>(),
				DefaultSetting = new List<OrderSettingViewModel>(),
				UseDefault = false
			};
			newModel.DefaultSetting.Add(CreateOrderSettingViewModel(OrderGroup.DefaultSettingBuildString));
			// The market combo offers only TwStk, so a seed with MarketType.None is moved to TwStk
			// and the cell shows a value.
			if (newModel.DefaultSetting[0].Market == MarketType.None)
			{
				newModel.DefaultSetting[0].Market = MarketType.TwStk;
			}

			_orderGroupModels.Add(newModel);

			// Selects the new group by name and shows it. The tab is marked dirty afterwards,
			// because the group exists only in the view models until it is saved.
			cbOrderSettingGroup.SelectedValue = newModel.Name;
			ReadOrderSetting();
			OrderSettingChanged();
		}

		/// <summary>
		/// Removes the selected group from the view models only; storage changes when the tab is
		/// saved.
		/// </summary>
		void RemoveOrderGroupViewModel()
		{
			var selected = cbOrderSettingGroup.SelectedItem as OrderGroupViewModel;
			if (selected != null)
			{
				_orderGroupModels.Remove(selected);
				OrderSettingChanged();
			}
		}

		private void cbOrderSettingGroup_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ReadOrderSetting();
		}

		/// <summary>
		/// The combo-symbol check runs first; when it fails, nothing is written and the tab stays
		/// dirty.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if (CheckOrderGroupSetting())
			{
				WriteOrderGroupSetting();
				SaveSetting();
			}
		}

		/// <summary>
		/// Discards unsaved order-group edits by reloading from the stored list.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			LoadOrderGroupSetting();
		}

		private void btnOgModeAdd_Click(object sender, System.EventArgs e)
		{
			AddMode("委託模組", new System.Action<string>(AddOrderGroupViewModel));
		}

		private void btnOgModeDelete_Click(object sender, System.EventArgs e)
		{
			DeleteMode(cbOrderSettingGroup.Text, new System.Action(RemoveOrderGroupViewModel));
		}

		/// <summary>
		/// Import replaces the stored order groups, reloads the view models from them and saves.
		/// Unsaved edits on this tab are replaced, and SaveSetting runs even when the file dialog
		/// was cancelled.
		/// </summary>
		private void btnOgModeInput_Click(object sender, System.EventArgs e)
		{
			ImportData("委託群組", _orderGroupList);
			LoadOrderGroupSetting();
			SaveSetting();
		}

		/// <summary>
		/// Pending edits must be saved first so the exported file matches what the user sees; if
		/// the user declines, nothing is exported.
		/// </summary>
		private void btnOgModeOutput_Click(object sender, System.EventArgs e)
		{
			if (CheckAndSaveSettingChanged())
			{
				ExportData("委託群組", _orderGroupList);
			}
		}
		#endregion
		#region 未設定商品預設設定
		/// <summary>
		/// Stores the check box state in the selected group and greys or restores the default grid
		/// to match. The tab is marked dirty on every change, including the one ReadOrderSetting
		/// causes when it loads a group.
		/// </summary>
		private void DefaultSetting_CheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			OrderGroupViewModel orderGroup = cbOrderSettingGroup.SelectedItem as OrderGroupViewModel;
			if (orderGroup == null)
			{
				return;
			}
			_IsOrderGroupSettingChanged = true;
			if (DefaultSetting_CheckBox.Checked == true)
			{
				orderGroup.UseDefault = true;
				EnableDefaultSettingDataGridView();
			}
			else
			{
				orderGroup.UseDefault = false;
				DisableDefaultSettingDataGridView();
			}
		}

		/// <summary>
		/// Greys the default grid: cells turn grey, combo cells hide their drop-down button and
		/// check boxes draw flat, so the row reads as inactive while still showing its values.
		/// </summary>
		private void DisableDefaultSettingDataGridView()
		{
			dgvDefaultSetting.Enabled = false;
			dgvDefaultSetting.ClearSelection();
			foreach (DataGridViewColumn the_Column in dgvDefaultSetting.Columns)
			{
				the_Column.DefaultCellStyle.BackColor = Color.LightGray;
				the_Column.DefaultCellStyle.ForeColor = Color.Gray;

				var column = the_Column as DataGridViewComboBoxColumn;
				if (column != null)
				{
					column.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
				}

				var chkColumn = the_Column as DataGridViewCheckBoxColumn;
				if (chkColumn != null)
				{
					chkColumn.FlatStyle = FlatStyle.Flat;
				}
			}
			// The two symbol columns are read-only, so they stay grey in both states, including
			// when selected; these lines repeat that after the loop has set the other columns.
			dgvDefaultColumn_oSymbol.DefaultCellStyle.BackColor = Color.LightGray;
			dgvDefaultColumn_oSymbol.DefaultCellStyle.ForeColor = Color.Gray;
			dgvDefaultColumn_oOrderSymbol.DefaultCellStyle.BackColor = Color.LightGray;
			dgvDefaultColumn_oOrderSymbol.DefaultCellStyle.ForeColor = Color.Gray;

			dgvDefaultColumn_oSymbol.DefaultCellStyle.SelectionBackColor = Color.LightGray;
			dgvDefaultColumn_oSymbol.DefaultCellStyle.SelectionForeColor = Color.Gray;
			dgvDefaultColumn_oOrderSymbol.DefaultCellStyle.SelectionBackColor = Color.LightGray;
			dgvDefaultColumn_oOrderSymbol.DefaultCellStyle.SelectionForeColor = Color.Gray;
		}

		/// <summary>
		/// Reverse of DisableDefaultSettingDataGridView, except that the read-only symbol columns
		/// keep their grey look.
		/// </summary>
		private void EnableDefaultSettingDataGridView()
		{
			dgvDefaultSetting.Enabled = true;
			dgvDefaultSetting.ClearSelection();
			foreach (DataGridViewColumn the_Column in dgvDefaultSetting.Columns)
			{
				the_Column.DefaultCellStyle.BackColor = Color.White;
				the_Column.DefaultCellStyle.ForeColor = Color.Black;

				var column = the_Column as DataGridViewComboBoxColumn;
				if (column != null)
				{
					column.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
				}

				var chkColumn = the_Column as DataGridViewCheckBoxColumn;
				if (chkColumn != null)
				{
					chkColumn.FlatStyle = FlatStyle.Standard;
				}
			}
			dgvDefaultColumn_oSymbol.DefaultCellStyle.BackColor = Color.LightGray;
			dgvDefaultColumn_oSymbol.DefaultCellStyle.ForeColor = Color.Gray;
			dgvDefaultColumn_oOrderSymbol.DefaultCellStyle.BackColor = Color.LightGray;
			dgvDefaultColumn_oOrderSymbol.DefaultCellStyle.ForeColor = Color.Gray;

			dgvDefaultColumn_oSymbol.DefaultCellStyle.SelectionBackColor = Color.LightGray;
			dgvDefaultColumn_oSymbol.DefaultCellStyle.SelectionForeColor = Color.Gray;
			dgvDefaultColumn_oOrderSymbol.DefaultCellStyle.SelectionBackColor = Color.LightGray;
			dgvDefaultColumn_oOrderSymbol.DefaultCellStyle.SelectionForeColor = Color.Gray;
		}
		#endregion

		/// <summary>
		/// Shared by both order grids. A rejected entry is handled by writing the value from before
		/// the edit back into the cell, not by cancelling validation, so the user can leave the
		/// cell. Column indexes match between the two grids, so the numeric checks apply to both.
		/// </summary>
		private void dgvOrderGroup_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			var dgv = (DataGridView)sender;
			var column = dgv.Columns[e.ColumnIndex];
			// Only the rule grid's own symbol column matches here; the default grid's symbol
			// column is another column object and is read-only anyway.
			if (column == dgvColumn_oSymbol
				&& IsDuplicateSymbol(dgv.Rows[e.RowIndex], e.FormattedValue.ToString()))
			{
				MessageBox.Show($"主圖代號 : [{e.FormattedValue.ToString()}] 已經存在!");
				dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = editOldValue;
			}

			// The allowance must parse as an integer; negative numbers are accepted. An invalid
			// entry is replaced by the old value, or by 0 when the old value is not an integer
			// either.
			if (column.Index == dgvColumn_oAollowance.Index)
			{
				var val = 0;
				if (!int.TryParse(e.FormattedValue.ToString(), out val))
				{
					MessageBox.Show("讓價點數輸入格式錯誤，請輸入整數");
					if (int.TryParse(editOldValue.ToString(), out val))
					{
						dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = val;
					}
					else
					{
						dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
					}
				}
			}

			if (column.Index == dgvColumn_oAutoSpliteOrder.Index)
			{
				var val = 0;
				// The split size must be a whole number of at least 0; for example, "-3" or "2.5"
				// is rejected and replaced as above.
				if (!int.TryParse(e.FormattedValue.ToString(), out val) || val < 0)
				{
					MessageBox.Show("自動拆單輸入格式錯誤，請輸入正整數");
					if (int.TryParse(editOldValue.ToString(), out val))
					{
						dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = val;
					}
					else
					{
						dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
					}

				}
			}

			if (column.Index == dgvColumn_oMultiplePrice.Index)
			{
				var val = 0.0;
				// The price multiple must be a number of at least 0. When the old value does not
				// parse either, 1 is used, the same as the view model's default.
				if (!double.TryParse(e.FormattedValue.ToString(), out val) || val < 0)
				{
					MessageBox.Show("價格倍數輸入格式錯誤，請輸入正數");
					if (double.TryParse(editOldValue.ToString(), out val))
					{
						dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = val;
					}
					else
					{
						dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 1;
					}

				}
			}
		}

		/// <summary>
		/// Scans only dgvOrderGroup, skipping the row being edited and rows whose symbol cell is
		/// empty. The comparison is exact and case-sensitive, so "abc" and "ABC" count as different
		/// symbols.
		/// </summary>
		bool IsDuplicateSymbol(DataGridViewRow own, string symbol)
		{
			foreach (DataGridViewRow row in dgvOrderGroup.Rows)
			{
				if (own != row)
				{
					var cell = row.Cells[dgvColumn_oSymbol.Name];
					if (cell.Value != null && cell.Value.ToString() == symbol)
					{
						return true;
					}
				}
			}

			return false;
		}

		private void AutoMarketTip_LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			MessageBox.Show("＊應立即成交之讓價單種類如下：\n    [市價單] 轉 [委託-讓價] \n    [限價單] 轉 [洗價-讓價] \n    [停止單] 轉 [洗價-讓價] \n\n＊已拆單的委託、組合商品、帳號群組無法轉為市價單", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
		}

		/// <summary>
		/// Enables the seconds and mode inputs only while auto-market is on. The Checked binding
		/// has already written UseAutoMarket into the group.
		/// </summary>
		private void AutoMarketOrder_CheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			AutoMarketOrderTime_NumericUpDown.Enabled = AutoMarketOrder_CheckBox.Checked;
			AutoMarketOrderMode_ComboBox.Enabled = AutoMarketOrder_CheckBox.Checked;
			OrderSettingChanged();
		}

		/// <summary>
		/// The seconds value itself reaches the group through the data binding set up in
		/// ReadOrderSetting; this only marks the tab dirty.
		/// </summary>
		private void AutoMarketOrderTime_NumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			OrderSettingChanged();
		}

		/// <summary>
		/// Writes the picked mode into the selected group by hand, since this combo is not
		/// data-bound. It is detached while ReadOrderSetting refills the combo.
		/// </summary>
		private void AutoMarketOrderMode_ComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cbOrderSettingGroup.SelectedItem != null && AutoMarketOrderMode_ComboBox.SelectedItem != null)
			{
				((OrderGroupViewModel)cbOrderSettingGroup.SelectedItem).AutoMarketOrderMode = ((ComboBoxModelExt<EAutoMarketOrderMode>)AutoMarketOrderMode_ComboBox.SelectedItem).Value;
			}
			OrderSettingChanged();
		}

		#region Symbol Setting

		/// <summary>
		/// Rebuilds the symbol-group view models from the stored list, dropping unsaved edits, in
		/// the same way as LoadOrderGroupSetting.
		/// </summary>
		void LoadSymbolGroupSetting()
		{
			#region 清除

			if (_symbolGroupModels.Count > 0)
			{
				foreach (var symGroup in _symbolGroupModels)
				{
					if (symGroup.BuySymbolGroup != null)
					{
						foreach (var setting in symGroup.BuySymbolGroup)
						{
							setting.PropertyChanged -= OnSymbolGroupViewModelChanged;
						}
					}

					if (symGroup.SellSymbolGroup != null)
					{
						foreach (var setting in symGroup.SellSymbolGroup)
						{
							setting.PropertyChanged -= OnSymbolGroupViewModelChanged;
						}
					}
				}

				_symbolGroupModels.Clear();
			}

			#endregion

			foreach (var group in _symbolGroupList)
			{
				var buySettings = new List<SymbolSettingViewModel>();
				foreach (var setting in group.Value.BuySymbolGroup)
				{
					var vm = CreateSymbolSettingViewModel(setting);
					buySettings.Add(vm);
				}

				// Stored sell-short legs feed the view model's SellSymbolGroup, which the sell
				// grid shows.
				var SSSettings = new List<SymbolSettingViewModel>();
				foreach (var setting in group.Value.SellShortSymbolGroup)
				{
					var vm = CreateSymbolSettingViewModel(setting);
					SSSettings.Add(vm);
				}

				var symGroup = new SymbolGroupViewModel
				{
					Name = group.Key,
					BuySymbolGroup = buySettings,
					SellSymbolGroup = SSSettings
				};
				_symbolGroupModels.Add(symGroup);
			}

			ReadSymbolSetting();
			ResetSymbolGroupSettingChanged();
		}

		/// <summary>
		/// Replaces the stored symbol groups with the view models. Legs with a blank symbol are
		/// dropped. Buy legs go to BuySymbolGroup and sell-grid legs go to SellShortSymbolGroup;
		/// the dirty flag is cleared at the end.
		/// </summary>
		void WriteSymbolGroupSetting()
		{
			_symbolGroupList.Clear();
			foreach (var symGroup in _symbolGroupModels)
			{
				_symbolGroupList.Add(symGroup.Name);
				var group = _symbolGroupList[symGroup.Name];
				foreach (var buySetting in symGroup.BuySymbolGroup)
				{
					if (string.IsNullOrEmpty(buySetting.Symbol?.Trim()))
					{
						continue;
					}

					// Quantity keeps its sign when stored; the tab's own note gives a positive
					// count as buy and a negative one as sell.
					var tmp = new SymbolSetting
					{
						SymbolMod = new SymbolMod(buySetting.Symbol),
						Market = buySetting.Market,
						MultiplePrice = buySetting.MultiplePrice,
						OrderQuantity = buySetting.Quantity
					};
					group.BuySymbolGroup.Add(tmp);
				}

				foreach (var sellSetting in symGroup.SellSymbolGroup)
				{
					if (string.IsNullOrEmpty(sellSetting.Symbol?.Trim()))
					{
						continue;
					}

					var tmp = new SymbolSetting
					{
						SymbolMod = new SymbolMod(sellSetting.Symbol),
						Market = sellSetting.Market,
						MultiplePrice = sellSetting.MultiplePrice,
						OrderQuantity = sellSetting.Quantity
					};
					group.SellShortSymbolGroup.Add(tmp);
				}
			}

			ResetSymbolGroupSettingChanged();
		}

		/// <summary>
		/// Points both leg grids at the selected group's lists, or at null with the grids disabled
		/// when nothing is selected.
		/// </summary>
		void ReadSymbolSetting()
		{
			var symGroup = cbSymbolGroup.SelectedItem as SymbolGroupViewModel;
			dgvSymbolBuy.Enabled = symGroup != null;
			_dgvSymbolBuySource.DataSource = symGroup?.BuySymbolGroup;

			dgvSymbolSell.Enabled = symGroup != null;
			_dgvSymbolSellSource.DataSource = symGroup?.SellSymbolGroup;
		}

		/// <summary>
		/// Builds a leg view model, copying from setting when one is given. It subscribes after
		/// copying so loading does not raise the dirty flag.
		/// </summary>
		SymbolSettingViewModel CreateSymbolSettingViewModel(SymbolSetting setting = null)
		{
			var vm = new SymbolSettingViewModel();
			if (setting != null)
			{
				vm.Symbol = setting.SymbolMod.Original;
				vm.Market = setting.Market;
				vm.MultiplePrice = setting.MultiplePrice;
				vm.Quantity = setting.OrderQuantity;
			}
			vm.PropertyChanged += OnSymbolGroupViewModelChanged;
			return vm;
		}

		void OnSymbolGroupViewModelChanged(object sender, PropertyChangedEventArgs e)
		{
			SymbolGroupSettingChanged();
		}

		void SymbolGroupSettingChanged()
		{
			_IsSymbolGroupSettingChanged = true;
		}

		void ResetSymbolGroupSettingChanged()
		{
			_IsSymbolGroupSettingChanged = false;
		}

		/// <summary>
		/// Adds an empty group and selects it. The dirty flag is not raised here; it rises once a
		/// leg is added or edited.
		/// </summary>
		void AddSymbolGroupViewModel(string modeName)
		{
			var newModel = new SymbolGroupViewModel { Name = modeName };
			_symbolGroupModels.Add(newModel);

			cbSymbolGroup.SelectedItem = newModel;
			ReadSymbolSetting();
		}

		void RemoveSymbolGroupViewModel()
		{
			var selected = cbSymbolGroup.SelectedItem as SymbolGroupViewModel;
			if (selected != null)
			{
				_symbolGroupModels.Remove(selected);
				SymbolGroupSettingChanged();
			}
		}

		/// <summary>
		/// Rows added in either leg grid get a tracked view model with the defaults, and the tab is
		/// marked dirty.
		/// </summary>
		void OnSymbolSettingAddingNew(object sender, AddingNewEventArgs e)
		{
			e.NewObject = CreateSymbolSettingViewModel();
			SymbolGroupSettingChanged();
		}

		private void btnSySave_Click(object sender, System.EventArgs e)
		{
			WriteSymbolGroupSetting();
			SaveSetting();
		}

		private void btnSyCancel_Click(object sender, System.EventArgs e)
		{
			LoadSymbolGroupSetting();
		}

		private void syGroupSelect_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ReadSymbolSetting();
		}

		private void btnSgModeAdd_Click(object sender, System.EventArgs e)
		{
			AddMode("商品模組", new System.Action<string>(AddSymbolGroupViewModel));
		}

		private void btnSgModeDelete_Click(object sender, System.EventArgs e)
		{
			DeleteMode(cbSymbolGroup.Text, new System.Action(RemoveSymbolGroupViewModel));
		}

		/// <summary>
		/// Same import flow as the order tab: replace the stored list, reload the view models, then
		/// save.
		/// </summary>
		private void btnSgModeInput_Click(object sender, System.EventArgs e)
		{
			ImportData("商品模組", _symbolGroupList);
			LoadSymbolGroupSetting();
			SaveSetting();
		}

		private void btnSgModeOutput_Click(object sender, System.EventArgs e)
		{
			if (CheckAndSaveSettingChanged())
			{
				ExportData("商品模組", _symbolGroupList);
			}
		}

		/// <summary>
		/// Shared by both leg grids. The quantity must be an integer, and negative values are
		/// valid. Rejected text is replaced by the earlier value, or by 0.
		/// </summary>
		private void dgvSymbol_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			var dgv = (DataGridView)sender;
			var column = dgv.Columns[e.ColumnIndex];
			if (column == dgvColumn_BuyCount || column == dgvColumn_SellCount)
			{
				var val = 0;
				if (!int.TryParse(e.FormattedValue.ToString(), out val))
				{
					MessageBox.Show("下單數量輸入格式錯誤，請輸入整數");
					if (int.TryParse(editOldValue.ToString(), out val))
					{
						dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = val;
					}
					else
					{
						dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
					}
				}
			}
		}
		#endregion


		/// <summary>
		/// Refreshes the account list held by the setting and copies each account's AccKey for the
		/// pop-up menu.
		/// </summary>
		void LoadAccountList()
		{
			_setting.LoadAccList();

			_accountList.Clear();
			foreach (var acc in _setting.AccList)
			{
				_accountList.Add(acc.AccKey);
			}
		}

		void OnAccountGroupAddingNew(object sender, AddingNewEventArgs e)
		{
			e.NewObject = CreateAccountSettingViewModel();
			AccountSettingChanged();
		}

		/// <summary>
		/// Builds an account row view model from a stored entry when one is given. The subscription
		/// comes after the copy so loading does not mark the tab dirty.
		/// </summary>
		AccountSettingViewModel CreateAccountSettingViewModel(OrderAccountInfo setting = null)
		{
			var vm = new AccountSettingViewModel();
			if (setting != null)
			{
				vm.Account = setting.Key;
				vm.Market = setting.Market;
				vm.Multiple = setting.MultipleQty;
			}

			vm.PropertyChanged += OnAccountSettingChanged;
			return vm;
		}

		void OnAccountSettingChanged(object sender, PropertyChangedEventArgs e)
		{
			AccountSettingChanged();
		}

		void AccountSettingChanged()
		{
			_IsAccountGroupSettingChanged = true;
		}

		void ResetAccountSettingChanged()
		{
			_IsAccountGroupSettingChanged = false;
		}

		/// <summary>
		/// Reloads the known accounts first, so the pick menu lists the current accounts. It then
		/// rebuilds the account-group view models from storage, as the other Load methods do.
		/// </summary>
		void LoadOrderAccountGroupSetting()
		{
			LoadAccountList();
			#region 清除
			if (_accountGroupModels.Count > 0)
			{
				foreach (var accGroup in _accountGroupModels)
				{
					if (accGroup.Settings != null)
					{
						foreach (var setting in accGroup.Settings)
						{
							setting.PropertyChanged -= OnAccountSettingChanged;
						}
					}
				}

				_accountGroupModels.Clear();
			}
			#endregion

			foreach (var group in _orderAccountGroupList)
			{
				var settings = new List<AccountSettingViewModel>();
				foreach (var setting in group.Value.Values)
				{
					var vm = CreateAccountSettingViewModel(setting);
					settings.Add(vm);
				}

				var accGroup = new AccountGroupViewModel
				{
					Name = group.Key,
					Settings = settings
				};

				_accountGroupModels.Add(accGroup);
			}

			ReadAccountSetting();
			ResetAccountSettingChanged();
		}

		/// <summary>
		/// Replaces the stored account groups with the view models. Rows without an account are
		/// dropped, and each entry is keyed by its account.
		/// </summary>
		void WriteOrderAccountGroupSetting()
		{
			_orderAccountGroupList.Clear();
			foreach (var accGroup in _accountGroupModels)
			{
				_orderAccountGroupList.Add(accGroup.Name);
				var group = _orderAccountGroupList[accGroup.Name];
				foreach (var accSetting in accGroup.Settings)
				{
					if (string.IsNullOrEmpty(accSetting.Account?.Trim()))
					{
						continue;
					}

					var orderSetting = new OrderAccountInfo();
					orderSetting.Key = accSetting.Account;
					orderSetting.Market = accSetting.Market;
					orderSetting.MultipleQty = accSetting.Multiple;

					group.Add(orderSetting.Key, orderSetting);
				}
			}

			ResetAccountSettingChanged();
		}

		void ReadAccountSetting()
		{
			var accGroup = cbAccountGroup.SelectedItem as AccountGroupViewModel;
			dgvAccountGroup.Enabled = accGroup != null;
			_dgvAccountGroupSource.DataSource = accGroup?.Settings;
		}

		/// <summary>
		/// Adds an empty account group, selects and shows it, then marks the tab dirty because the
		/// group exists only in the view models so far.
		/// </summary>
		void AddAccountGroupViewModel(string modeName)
		{
			var newModel = new AccountGroupViewModel
			{
				Name = modeName,
				Settings = new List<AccountSettingViewModel>()
			};

			_accountGroupModels.Add(newModel);

			cbAccountGroup.SelectedValue = newModel.Name;
			ReadAccountSetting();

			AccountSettingChanged();
		}

		/// <summary>
		/// Opens the account menu under a cell, with the cell's current account ticked. Nothing
		/// opens when no accounts are known. Each item's click handler captures its own account and
		/// the target cell.
		/// </summary>
		void ShowAccountSelectMenu(DataGridView parent, int columnIdx, int rowIdx)
		{
			var cell = parent[columnIdx, rowIdx];
			if (_accountList.Count > 0)
			{
				_cellMenu.Items.Clear();
				foreach (var acct in _accountList)
				{
					var item = new ToolStripMenuItem(acct);
					if (acct.Equals(cell.Value))
					{
						item.Checked = true;
					}

					// The pick sets the cell value, then flags the current cell dirty and clean
					// again, so the grid registers the new value as an edit.
					item.Click += (s, ex) =>
					{
						cell.Value = acct;
						parent.NotifyCurrentCellDirty(true);
						parent.NotifyCurrentCellDirty(false);
					};

					_cellMenu.Items.Add(item);
				}

				var location = GetMenuOpenLocation(parent, columnIdx, rowIdx);
				_cellMenu.Show(location);
			}
		}

		/// <summary>
		/// Screen point at the bottom-left corner of the cell's visible area, so the menu opens
		/// just under the cell.
		/// </summary>
		System.Drawing.Point GetMenuOpenLocation(DataGridView parent, int columnIdx, int rowIdx)
		{
			var cellRect = parent.GetCellDisplayRectangle(columnIdx, rowIdx, false);

			return parent.PointToScreen(new System.Drawing.Point(cellRect.X, cellRect.Bottom));
		}

		void RemoveAccountGroupViewModel()
		{
			var selected = cbAccountGroup.SelectedItem as AccountGroupViewModel;
			if (selected != null)
			{
				_accountGroupModels.Remove(selected);
				AccountSettingChanged();
			}
		}

		public void MakeAllOrderAccountList(Dictionary<string, OrderAccountInfo> allList)
		{
		}

		private void btnOaSave_Click(object sender, System.EventArgs e)
		{
			WriteOrderAccountGroupSetting();
			SaveSetting();
		}

		private void btnOaCancel_Click(object sender, System.EventArgs e)
		{
			LoadOrderAccountGroupSetting();
		}

		private void oaGroupSelect_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ReadAccountSetting();
		}

		private void btnAgModeInput_Click(object sender, System.EventArgs e)
		{
			ImportData("帳號模組", _orderAccountGroupList);
			LoadOrderAccountGroupSetting();
			SaveSetting();
		}

		private void btnAgModeOutput_Click(object sender, System.EventArgs e)
		{
			if (CheckAndSaveSettingChanged())
			{
				ExportData("帳號模組", _orderAccountGroupList);
			}
		}

		private void btnAgModeAdd_Click(object sender, System.EventArgs e)
		{
			AddMode("帳號模組", new System.Action<string>(AddAccountGroupViewModel));
		}

		private void btnAgModeDelete_Click(object sender, System.EventArgs e)
		{
			DeleteMode(cbAccountGroup.Text, new System.Action(RemoveAccountGroupViewModel));
		}

		/// <summary>
		/// Opens the account menu when content in the account column is clicked. That column is a
		/// button column, which is how an account is chosen instead of typed.
		/// </summary>
		private void dgvAccountGroup_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			var dgv = sender as DataGridView;
			if (dgv == null)
			{
				return;
			}

			if (e.ColumnIndex == dgvColumn_alAccount.Index)
			{
				ShowAccountSelectMenu(dgv, e.ColumnIndex, e.RowIndex);
			}
		}

		/// <summary>
		/// The quantity multiple must parse as a number greater than 0; for example, 0 or "x" is
		/// rejected and the value from before the edit is put back.
		/// </summary>
		private void dgvAccountGroup_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			var dgv = (DataGridView)sender;
			var column = dgv.Columns[e.ColumnIndex];
			if (column == dgvColumn_alQtyMultiple)
			{
				var val = 0.0;
				if (!double.TryParse(e.FormattedValue.ToString(), out val) || val <= 0)
				{
					MessageBox.Show("數量倍數輸入格式錯誤，請輸入大於0的數");
					if (double.TryParse(editOldValue.ToString(), out val))
					{
						dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = val;
					}
					else
					{
						dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
					}

				}
			}
		}

		/// <summary>
		/// One order rule row. Every setter raises PropertyChanged with the property's name, which
		/// the form uses for dirty tracking and the grids use to refresh. These names must stay
		/// equal to the DataPropertyName strings set in InitializeOrderGroupForm.
		/// </summary>
		class OrderSettingViewModel : AViewModelBase
		{
			public OrderSettingViewModel()
				: base()
			{
			}

			private string _masterSymbol;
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

			private string _orderCode;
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
			/// New rows start on MarketType.TwStk, the only market the combo offers.
			/// </summary>
			private MarketType _market = MarketType.TwStk;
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

			/// <summary>
			/// Defaults for a new row: stop orders use WashMarket, stop-limit orders use
			/// WashAllowance, and the price multiple below is 1.0.
			/// </summary>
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

			private int _allowancePoint;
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

			private bool _preDeal;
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

			private int _autoSpliteOrder;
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

			private bool _dayTrade;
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

			private StockInOutMode _stockMode;

			public StockInOutMode StockMode
			{
				get
				{
					return _stockMode;
				}
				set
				{
					_stockMode = value;
					OnPropertyChanged("StockMode");
				}
			}

		}

		/// <summary>
		/// One order group as edited in the form. Settings feeds the rule grid and DefaultSetting
		/// holds zero or one default rule. The auto-market properties raise PropertyChanged, so the
		/// bound seconds box and check box refresh.
		/// </summary>
		class OrderGroupViewModel : AViewModelBase
		{
			public List<OrderSettingViewModel> Settings { get; set; } = new List<OrderSettingViewModel>();
			public List<OrderSettingViewModel> DefaultSetting { get; set; } = new List<OrderSettingViewModel>();
			/// <summary>
			/// A plain field with no change notification; the check box handler and
			/// ReadOrderSetting read and write it directly.
			/// </summary>
			public bool UseDefault;
			/// <summary>
			/// Starts at 3, the minimum the designer allows in the seconds box.
			/// </summary>
			public int _autoMarketSeconds = 3;       //管理量的物件
			public int AutoMarketSeconds           //屬性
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

			public bool _useAutoMarket = true;       //管理量的物件
			public bool UseAutoMarket           //屬性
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

			public EAutoMarketOrderMode _autoMarketOrderMode;       //管理量的物件
			public EAutoMarketOrderMode AutoMarketOrderMode           //屬性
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
			public string Name { get; set; }
		}

		/// <summary>
		/// A symbol group with its buy legs and its sell-grid legs. It raises no change events;
		/// changes are tracked on the legs.
		/// </summary>
		class SymbolGroupViewModel
		{
			public List<SymbolSettingViewModel> BuySymbolGroup { get; set; } = new List<SymbolSettingViewModel>();
			public List<SymbolSettingViewModel> SellSymbolGroup { get; set; } = new List<SymbolSettingViewModel>();
			public string Name { get; set; }
		}

		/// <summary>
		/// One leg of a symbol group, with change notification for dirty tracking. The multiple
		/// defaults to 1 and the quantity to 0.
		/// </summary>
		class SymbolSettingViewModel : AViewModelBase
		{
			private string _symbol;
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

			private MarketType _market = MarketType.TwStk;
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

			private int _quantity;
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

			public SymbolSettingViewModel() : base()
			{

			}
		}

		class PriceMultipleViewModel : AViewModelBase
		{

			private string _symbol;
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

		class AccountGroupViewModel
		{
			public List<AccountSettingViewModel> Settings { get; set; } = new List<AccountSettingViewModel>();
			public string Name { get; set; }
		}

		/// <summary>
		/// One account row in an account group. Account and Multiple map to the grid's account and
		/// quantity-multiple columns, and Market to the hidden market column.
		/// </summary>
		class AccountSettingViewModel : AViewModelBase
		{
			private string _account;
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

			private MarketType _market = MarketType.TwStk;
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

		#region dgvMacSet Event
		private void button1_Click(object sender, System.EventArgs e)
		{
			dgvDefaultColumn_oSymbol.DefaultCellStyle.BackColor = Color.LightGray;
			dgvDefaultColumn_oSymbol.DefaultCellStyle.ForeColor = Color.Gray;
			dgvDefaultColumn_oOrderSymbol.DefaultCellStyle.BackColor = Color.LightGray;
			dgvDefaultColumn_oOrderSymbol.DefaultCellStyle.ForeColor = Color.Gray;

		}
		#endregion
	}
}
