namespace Core.Setting.Stock.Forms
{
	partial class OrderSettingForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrderSettingForm));
			this.agMultiple = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.agKind = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.agAccount = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.ssStrikePrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.btnOaCancel = new System.Windows.Forms.Button();
			this.btnOaSave = new System.Windows.Forms.Button();
			this.dgvAccountGroup = new System.Windows.Forms.DataGridView();
			this.dgvColumn_alAccount = new System.Windows.Forms.DataGridViewButtonColumn();
			this.dgvColumn_alSymbolKind = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dgvColumn_alQtyMultiple = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btnAgModeOutput = new System.Windows.Forms.Button();
			this.cbAccountGroup = new System.Windows.Forms.ComboBox();
			this.btnAgModeInput = new System.Windows.Forms.Button();
			this.btnAgModeAdd = new System.Windows.Forms.Button();
			this.btnAgModeDelete = new System.Windows.Forms.Button();
			this.label25 = new System.Windows.Forms.Label();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.label4 = new System.Windows.Forms.Label();
			this.label27 = new System.Windows.Forms.Label();
			this.label26 = new System.Windows.Forms.Label();
			this.btnSyCancel = new System.Windows.Forms.Button();
			this.btnSySave = new System.Windows.Forms.Button();
			this.label24 = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.dgvSymbolSell = new System.Windows.Forms.DataGridView();
			this.dgvColumn_SellSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvColumn_SellKind = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dgvColumn_SellMultiplePrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvColumn_SellCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvSymbolBuy = new System.Windows.Forms.DataGridView();
			this.dgvColumn_BuySymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvColumn_BuyKind = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dgvColumn_BuyMultiplePrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvColumn_BuyCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btnSgModeOutput = new System.Windows.Forms.Button();
			this.cbSymbolGroup = new System.Windows.Forms.ComboBox();
			this.btnSgModeInput = new System.Windows.Forms.Button();
			this.btnSgModeAdd = new System.Windows.Forms.Button();
			this.btnSgModeDelete = new System.Windows.Forms.Button();
			this.label20 = new System.Windows.Forms.Label();
			this.tabOrderGroup = new System.Windows.Forms.TabPage();
			this.textBox3 = new System.Windows.Forms.TextBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.AutoMarketTip_LinkLabel = new System.Windows.Forms.LinkLabel();
			this.AutoMarketOrderMode_ComboBox = new System.Windows.Forms.ComboBox();
			this.AutoMarketOrderTime_NumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.AutoMarketOrder_CheckBox = new System.Windows.Forms.CheckBox();
			this.dgvDefaultSetting = new System.Windows.Forms.DataGridView();
			this.dgvDefaultColumn_oSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvDefaultColumn_oOrderSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvDefaultColumn_oSymbolKind = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dgvDefaultColumn_oMarketPrice = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dgvDefaultColumn_oLimitPrice = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dgvDefaultColumn_oStopPrice = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dgvDefaultColumn_oStopLimitPrice = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dgvDefaultColumn_oWashTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvDefaultColumn_oAollowance = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvDefaultColumn_oPreDeal = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.dgvDefaultColumn_oAutoSpliteOrder = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvDefaultColumn_oDayChange = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.dgvDefaultColumn_oMultiplePrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvDefaultColumn_oStockIOMode = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.DefaultSetting_CheckBox = new System.Windows.Forms.CheckBox();
			this.dgvOrderGroup = new System.Windows.Forms.DataGridView();
			this.dgvColumn_oSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvColumn_oOrderSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvColumn_oSymbolKind = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dgvColumn_oMarketPrice = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dgvColumn_oLimitPrice = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dgvColumn_oStopPrice = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dgvColumn_oStopLimitPrice = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dgvColumn_oWashTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvColumn_oAollowance = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvColumn_oPreDeal = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.dgvColumn_oAutoSpliteOrder = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvColumn_oDayChange = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.dgvColumn_oMultiplePrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvColumn_oStockIOMode = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.btnOgModeOutput = new System.Windows.Forms.Button();
			this.cbOrderSettingGroup = new System.Windows.Forms.ComboBox();
			this.btnOgModeInput = new System.Windows.Forms.Button();
			this.btnOgModeAdd = new System.Windows.Forms.Button();
			this.btnOgModeDelete = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.opmSellVolatility = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.opmBuyVolatility = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.opmRiskFreeRate = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.opmMode = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.mpMultiple = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.mpSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
			this.tabPage4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvAccountGroup)).BeginInit();
			this.tabPage3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvSymbolSell)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvSymbolBuy)).BeginInit();
			this.tabOrderGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.AutoMarketOrderTime_NumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvDefaultSetting)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvOrderGroup)).BeginInit();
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
			// ssStrikePrice
			// 
			this.ssStrikePrice.HeaderText = "履約價";
			this.ssStrikePrice.Name = "ssStrikePrice";
			this.ssStrikePrice.Width = 140;
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.label6);
			this.tabPage4.Controls.Add(this.label5);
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
			this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage4.Size = new System.Drawing.Size(1233, 673);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "帳號群組";
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// label6
			// 
			this.label6.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(644, 561);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(299, 36);
			this.label6.TabIndex = 31;
			this.label6.Text = "＊風險預告：\r\n    若其中一筆回報委託成功，則更新MC狀態為完全成交\r\n    若整筆回報委託失敗，才更新MC狀態為已取消";
			// 
			// label5
			// 
			this.label5.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(373, 567);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(197, 24);
			this.label5.TabIndex = 30;
			this.label5.Text = "＊改單限制：\r\n    帳號群組委託至券商以後禁止改單";
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Font = new System.Drawing.Font("新細明體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
			this.label16.Location = new System.Drawing.Point(8, 15);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(59, 13);
			this.label16.TabIndex = 29;
			this.label16.Text = "模組名稱";
			// 
			// btnOaCancel
			// 
			this.btnOaCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnOaCancel.Enabled = false;
			this.btnOaCancel.Location = new System.Drawing.Point(619, 629);
			this.btnOaCancel.Name = "btnOaCancel";
			this.btnOaCancel.Size = new System.Drawing.Size(75, 29);
			this.btnOaCancel.TabIndex = 27;
			this.btnOaCancel.Text = "復原";
			this.btnOaCancel.UseVisualStyleBackColor = true;
			this.btnOaCancel.Click += new System.EventHandler(this.btnOaCancel_Click);
			// 
			// btnOaSave
			// 
			this.btnOaSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnOaSave.Enabled = false;
			this.btnOaSave.Location = new System.Drawing.Point(538, 629);
			this.btnOaSave.Name = "btnOaSave";
			this.btnOaSave.Size = new System.Drawing.Size(75, 29);
			this.btnOaSave.TabIndex = 26;
			this.btnOaSave.Text = "儲存變更";
			this.btnOaSave.UseVisualStyleBackColor = true;
			this.btnOaSave.Click += new System.EventHandler(this.btnOaSave_Click);
			// 
			// dgvAccountGroup
			// 
			this.dgvAccountGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dgvAccountGroup.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvAccountGroup.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.dgvColumn_alAccount,
			this.dgvColumn_alSymbolKind,
			this.dgvColumn_alQtyMultiple});
			this.dgvAccountGroup.Location = new System.Drawing.Point(11, 38);
			this.dgvAccountGroup.Name = "dgvAccountGroup";
			this.dgvAccountGroup.RowTemplate.Height = 24;
			this.dgvAccountGroup.Size = new System.Drawing.Size(1213, 493);
			this.dgvAccountGroup.TabIndex = 25;
			this.dgvAccountGroup.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView_StoreBeforeData);
			this.dgvAccountGroup.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvAccountGroup_CellContentClick);
			this.dgvAccountGroup.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvAccountGroup_CellValidating);
			// 
			// dgvColumn_alAccount
			// 
			this.dgvColumn_alAccount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dgvColumn_alAccount.HeaderText = "下單帳號";
			this.dgvColumn_alAccount.Name = "dgvColumn_alAccount";
			this.dgvColumn_alAccount.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvColumn_alAccount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// dgvColumn_alSymbolKind
			// 
			this.dgvColumn_alSymbolKind.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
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
			this.btnAgModeOutput.Click += new System.EventHandler(this.btnAgModeOutput_Click);
			// 
			// cbAccountGroup
			// 
			this.cbAccountGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbAccountGroup.FormattingEnabled = true;
			this.cbAccountGroup.Location = new System.Drawing.Point(73, 12);
			this.cbAccountGroup.Name = "cbAccountGroup";
			this.cbAccountGroup.Size = new System.Drawing.Size(121, 20);
			this.cbAccountGroup.TabIndex = 20;
			this.cbAccountGroup.SelectedIndexChanged += new System.EventHandler(this.oaGroupSelect_SelectedIndexChanged);
			// 
			// btnAgModeInput
			// 
			this.btnAgModeInput.Location = new System.Drawing.Point(304, 10);
			this.btnAgModeInput.Name = "btnAgModeInput";
			this.btnAgModeInput.Size = new System.Drawing.Size(46, 24);
			this.btnAgModeInput.TabIndex = 23;
			this.btnAgModeInput.Text = "匯入";
			this.btnAgModeInput.UseVisualStyleBackColor = true;
			this.btnAgModeInput.Click += new System.EventHandler(this.btnAgModeInput_Click);
			// 
			// btnAgModeAdd
			// 
			this.btnAgModeAdd.Location = new System.Drawing.Point(200, 10);
			this.btnAgModeAdd.Name = "btnAgModeAdd";
			this.btnAgModeAdd.Size = new System.Drawing.Size(46, 24);
			this.btnAgModeAdd.TabIndex = 21;
			this.btnAgModeAdd.Text = "新增";
			this.btnAgModeAdd.UseVisualStyleBackColor = true;
			this.btnAgModeAdd.Click += new System.EventHandler(this.btnAgModeAdd_Click);
			// 
			// btnAgModeDelete
			// 
			this.btnAgModeDelete.Location = new System.Drawing.Point(252, 10);
			this.btnAgModeDelete.Name = "btnAgModeDelete";
			this.btnAgModeDelete.Size = new System.Drawing.Size(46, 24);
			this.btnAgModeDelete.TabIndex = 22;
			this.btnAgModeDelete.Text = "刪除";
			this.btnAgModeDelete.UseVisualStyleBackColor = true;
			this.btnAgModeDelete.Click += new System.EventHandler(this.btnAgModeDelete_Click);
			// 
			// label25
			// 
			this.label25.AutoSize = true;
			this.label25.Font = new System.Drawing.Font("新細明體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
			this.label25.Location = new System.Drawing.Point(12, 15);
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size(0, 13);
			this.label25.TabIndex = 19;
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.label4);
			this.tabPage3.Controls.Add(this.label27);
			this.tabPage3.Controls.Add(this.label26);
			this.tabPage3.Controls.Add(this.btnSyCancel);
			this.tabPage3.Controls.Add(this.btnSySave);
			this.tabPage3.Controls.Add(this.label24);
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
			this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage3.Size = new System.Drawing.Size(1233, 673);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "組合商品";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// label4
			// 
			this.label4.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(645, 502);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(299, 72);
			this.label4.TabIndex = 27;
			this.label4.Text = "＊改單限制：\r\n    組合商品委託至券商以後禁止改單\r\n\r\n＊風險預告：\r\n    若其中一筆回報委託成功，則更新MC狀態為完全成交\r\n    若整筆回報委託失敗，才更新MC狀態為已取消";
			// 
			// label27
			// 
			this.label27.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.label27.AutoSize = true;
			this.label27.Location = new System.Drawing.Point(632, 46);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(91, 12);
			this.label27.TabIndex = 26;
			this.label27.Text = "主圖商品sellshort";
			// 
			// label26
			// 
			this.label26.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.label26.AutoSize = true;
			this.label26.Location = new System.Drawing.Point(18, 46);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(71, 12);
			this.label26.TabIndex = 26;
			this.label26.Text = "主圖商品buy";
			// 
			// btnSyCancel
			// 
			this.btnSyCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnSyCancel.Enabled = false;
			this.btnSyCancel.Location = new System.Drawing.Point(619, 629);
			this.btnSyCancel.Name = "btnSyCancel";
			this.btnSyCancel.Size = new System.Drawing.Size(75, 29);
			this.btnSyCancel.TabIndex = 25;
			this.btnSyCancel.Text = "復原";
			this.btnSyCancel.UseVisualStyleBackColor = true;
			this.btnSyCancel.Click += new System.EventHandler(this.btnSyCancel_Click);
			// 
			// btnSySave
			// 
			this.btnSySave.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnSySave.Enabled = false;
			this.btnSySave.Location = new System.Drawing.Point(538, 629);
			this.btnSySave.Name = "btnSySave";
			this.btnSySave.Size = new System.Drawing.Size(75, 29);
			this.btnSySave.TabIndex = 24;
			this.btnSySave.Text = "儲存變更";
			this.btnSySave.UseVisualStyleBackColor = true;
			this.btnSySave.Click += new System.EventHandler(this.btnSySave_Click);
			// 
			// label24
			// 
			this.label24.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.label24.AutoSize = true;
			this.label24.Location = new System.Drawing.Point(267, 519);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(331, 36);
			this.label24.TabIndex = 23;
			this.label24.Text = "＊下單數量：\r\n    1. 主圖商品＞策略屬性＞屬性＞固定委託股數(口數)須為1。\r\n    2. 下單數量＞0為買進， 下單數量＜0為賣出。";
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
			this.dgvSymbolSell.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
			this.dgvSymbolSell.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvSymbolSell.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvSymbolSell.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.dgvColumn_SellSymbol,
			this.dgvColumn_SellKind,
			this.dgvColumn_SellMultiplePrice,
			this.dgvColumn_SellCount});
			this.dgvSymbolSell.Location = new System.Drawing.Point(634, 70);
			this.dgvSymbolSell.Name = "dgvSymbolSell";
			this.dgvSymbolSell.RowTemplate.Height = 24;
			this.dgvSymbolSell.Size = new System.Drawing.Size(590, 374);
			this.dgvSymbolSell.TabIndex = 19;
			this.dgvSymbolSell.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView_StoreBeforeData);
			this.dgvSymbolSell.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvSymbol_CellValidating);
			// 
			// dgvColumn_SellSymbol
			// 
			this.dgvColumn_SellSymbol.HeaderText = "下單代號";
			this.dgvColumn_SellSymbol.Name = "dgvColumn_SellSymbol";
			// 
			// dgvColumn_SellKind
			// 
			this.dgvColumn_SellKind.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dgvColumn_SellKind.HeaderText = "商品種類";
			this.dgvColumn_SellKind.Name = "dgvColumn_SellKind";
			// 
			// dgvColumn_SellMultiplePrice
			// 
			this.dgvColumn_SellMultiplePrice.HeaderText = "價格倍數";
			this.dgvColumn_SellMultiplePrice.Name = "dgvColumn_SellMultiplePrice";
			this.dgvColumn_SellMultiplePrice.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvColumn_SellMultiplePrice.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.dgvColumn_SellMultiplePrice.Visible = false;
			// 
			// dgvColumn_SellCount
			// 
			this.dgvColumn_SellCount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dgvColumn_SellCount.HeaderText = "下單數量";
			this.dgvColumn_SellCount.Name = "dgvColumn_SellCount";
			// 
			// dgvSymbolBuy
			// 
			this.dgvSymbolBuy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
			this.dgvSymbolBuy.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvSymbolBuy.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvSymbolBuy.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.dgvColumn_BuySymbol,
			this.dgvColumn_BuyKind,
			this.dgvColumn_BuyMultiplePrice,
			this.dgvColumn_BuyCount});
			this.dgvSymbolBuy.Location = new System.Drawing.Point(11, 70);
			this.dgvSymbolBuy.Name = "dgvSymbolBuy";
			this.dgvSymbolBuy.RowTemplate.Height = 24;
			this.dgvSymbolBuy.Size = new System.Drawing.Size(590, 374);
			this.dgvSymbolBuy.TabIndex = 19;
			this.dgvSymbolBuy.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView_StoreBeforeData);
			this.dgvSymbolBuy.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvSymbol_CellValidating);
			// 
			// dgvColumn_BuySymbol
			// 
			this.dgvColumn_BuySymbol.HeaderText = "下單代號";
			this.dgvColumn_BuySymbol.Name = "dgvColumn_BuySymbol";
			// 
			// dgvColumn_BuyKind
			// 
			this.dgvColumn_BuyKind.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dgvColumn_BuyKind.HeaderText = "商品種類";
			this.dgvColumn_BuyKind.Name = "dgvColumn_BuyKind";
			// 
			// dgvColumn_BuyMultiplePrice
			// 
			this.dgvColumn_BuyMultiplePrice.HeaderText = "價格倍數";
			this.dgvColumn_BuyMultiplePrice.Name = "dgvColumn_BuyMultiplePrice";
			this.dgvColumn_BuyMultiplePrice.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvColumn_BuyMultiplePrice.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.dgvColumn_BuyMultiplePrice.Visible = false;
			// 
			// dgvColumn_BuyCount
			// 
			this.dgvColumn_BuyCount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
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
			this.btnSgModeOutput.Click += new System.EventHandler(this.btnSgModeOutput_Click);
			// 
			// cbSymbolGroup
			// 
			this.cbSymbolGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSymbolGroup.FormattingEnabled = true;
			this.cbSymbolGroup.Location = new System.Drawing.Point(73, 12);
			this.cbSymbolGroup.Name = "cbSymbolGroup";
			this.cbSymbolGroup.Size = new System.Drawing.Size(121, 20);
			this.cbSymbolGroup.TabIndex = 14;
			this.cbSymbolGroup.SelectedIndexChanged += new System.EventHandler(this.syGroupSelect_SelectedIndexChanged);
			// 
			// btnSgModeInput
			// 
			this.btnSgModeInput.Location = new System.Drawing.Point(304, 10);
			this.btnSgModeInput.Name = "btnSgModeInput";
			this.btnSgModeInput.Size = new System.Drawing.Size(46, 24);
			this.btnSgModeInput.TabIndex = 17;
			this.btnSgModeInput.Text = "匯入";
			this.btnSgModeInput.UseVisualStyleBackColor = true;
			this.btnSgModeInput.Click += new System.EventHandler(this.btnSgModeInput_Click);
			// 
			// btnSgModeAdd
			// 
			this.btnSgModeAdd.Location = new System.Drawing.Point(200, 10);
			this.btnSgModeAdd.Name = "btnSgModeAdd";
			this.btnSgModeAdd.Size = new System.Drawing.Size(46, 24);
			this.btnSgModeAdd.TabIndex = 15;
			this.btnSgModeAdd.Text = "新增";
			this.btnSgModeAdd.UseVisualStyleBackColor = true;
			this.btnSgModeAdd.Click += new System.EventHandler(this.btnSgModeAdd_Click);
			// 
			// btnSgModeDelete
			// 
			this.btnSgModeDelete.Location = new System.Drawing.Point(252, 10);
			this.btnSgModeDelete.Name = "btnSgModeDelete";
			this.btnSgModeDelete.Size = new System.Drawing.Size(46, 24);
			this.btnSgModeDelete.TabIndex = 16;
			this.btnSgModeDelete.Text = "刪除";
			this.btnSgModeDelete.UseVisualStyleBackColor = true;
			this.btnSgModeDelete.Click += new System.EventHandler(this.btnSgModeDelete_Click);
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
			// tabOrderGroup
			// 
			this.tabOrderGroup.BackColor = System.Drawing.Color.WhiteSmoke;
			this.tabOrderGroup.Controls.Add(this.textBox3);
			this.tabOrderGroup.Controls.Add(this.textBox2);
			this.tabOrderGroup.Controls.Add(this.textBox1);
			this.tabOrderGroup.Controls.Add(this.AutoMarketTip_LinkLabel);
			this.tabOrderGroup.Controls.Add(this.AutoMarketOrderMode_ComboBox);
			this.tabOrderGroup.Controls.Add(this.AutoMarketOrderTime_NumericUpDown);
			this.tabOrderGroup.Controls.Add(this.label2);
			this.tabOrderGroup.Controls.Add(this.AutoMarketOrder_CheckBox);
			this.tabOrderGroup.Controls.Add(this.dgvDefaultSetting);
			this.tabOrderGroup.Controls.Add(this.DefaultSetting_CheckBox);
			this.tabOrderGroup.Controls.Add(this.dgvOrderGroup);
			this.tabOrderGroup.Controls.Add(this.btnCancel);
			this.tabOrderGroup.Controls.Add(this.btnSave);
			this.tabOrderGroup.Controls.Add(this.label3);
			this.tabOrderGroup.Controls.Add(this.btnOgModeOutput);
			this.tabOrderGroup.Controls.Add(this.cbOrderSettingGroup);
			this.tabOrderGroup.Controls.Add(this.btnOgModeInput);
			this.tabOrderGroup.Controls.Add(this.btnOgModeAdd);
			this.tabOrderGroup.Controls.Add(this.btnOgModeDelete);
			this.tabOrderGroup.Controls.Add(this.label1);
			this.tabOrderGroup.Location = new System.Drawing.Point(4, 22);
			this.tabOrderGroup.Name = "tabOrderGroup";
			this.tabOrderGroup.Padding = new System.Windows.Forms.Padding(3);
			this.tabOrderGroup.Size = new System.Drawing.Size(1233, 673);
			this.tabOrderGroup.TabIndex = 0;
			this.tabOrderGroup.Text = "委託模組";
			// 
			// textBox3
			// 
			this.textBox3.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.textBox3.BackColor = System.Drawing.Color.WhiteSmoke;
			this.textBox3.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox3.Location = new System.Drawing.Point(856, 444);
			this.textBox3.Multiline = true;
			this.textBox3.Name = "textBox3";
			this.textBox3.ReadOnly = true;
			this.textBox3.Size = new System.Drawing.Size(319, 179);
			this.textBox3.TabIndex = 47;
			this.textBox3.Text = resources.GetString("textBox3.Text");
			// 
			// textBox2
			// 
			this.textBox2.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.textBox2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.textBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox2.Location = new System.Drawing.Point(502, 444);
			this.textBox2.Multiline = true;
			this.textBox2.Name = "textBox2";
			this.textBox2.ReadOnly = true;
			this.textBox2.Size = new System.Drawing.Size(319, 179);
			this.textBox2.TabIndex = 46;
			this.textBox2.Text = resources.GetString("textBox2.Text");
			// 
			// textBox1
			// 
			this.textBox1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.textBox1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Location = new System.Drawing.Point(139, 444);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.Size = new System.Drawing.Size(336, 179);
			this.textBox1.TabIndex = 45;
			this.textBox1.Text = resources.GetString("textBox1.Text");
			// 
			// AutoMarketTip_LinkLabel
			// 
			this.AutoMarketTip_LinkLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.AutoMarketTip_LinkLabel.AutoSize = true;
			this.AutoMarketTip_LinkLabel.Location = new System.Drawing.Point(369, 406);
			this.AutoMarketTip_LinkLabel.Name = "AutoMarketTip_LinkLabel";
			this.AutoMarketTip_LinkLabel.Size = new System.Drawing.Size(127, 12);
			this.AutoMarketTip_LinkLabel.TabIndex = 44;
			this.AutoMarketTip_LinkLabel.TabStop = true;
			this.AutoMarketTip_LinkLabel.Text = "*(應立即成交之讓價單)";
			this.AutoMarketTip_LinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.AutoMarketTip_LinkLabel_LinkClicked);
			// 
			// AutoMarketOrderMode_ComboBox
			// 
			this.AutoMarketOrderMode_ComboBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.AutoMarketOrderMode_ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.AutoMarketOrderMode_ComboBox.FormattingEnabled = true;
			this.AutoMarketOrderMode_ComboBox.Location = new System.Drawing.Point(771, 403);
			this.AutoMarketOrderMode_ComboBox.Name = "AutoMarketOrderMode_ComboBox";
			this.AutoMarketOrderMode_ComboBox.Size = new System.Drawing.Size(115, 20);
			this.AutoMarketOrderMode_ComboBox.TabIndex = 43;
			this.AutoMarketOrderMode_ComboBox.SelectedIndexChanged += new System.EventHandler(this.AutoMarketOrderMode_ComboBox_SelectedIndexChanged);
			// 
			// AutoMarketOrderTime_NumericUpDown
			// 
			this.AutoMarketOrderTime_NumericUpDown.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.AutoMarketOrderTime_NumericUpDown.Location = new System.Drawing.Point(520, 401);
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
			this.AutoMarketOrderTime_NumericUpDown.TabIndex = 42;
			this.AutoMarketOrderTime_NumericUpDown.Value = new decimal(new int[] {
			3,
			0,
			0,
			0});
			this.AutoMarketOrderTime_NumericUpDown.ValueChanged += new System.EventHandler(this.AutoMarketOrderTime_NumericUpDown_ValueChanged);
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(640, 407);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(125, 12);
			this.label2.TabIndex = 41;
			this.label2.Text = "秒後，未成交數量自動";
			// 
			// AutoMarketOrder_CheckBox
			// 
			this.AutoMarketOrder_CheckBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.AutoMarketOrder_CheckBox.AutoSize = true;
			this.AutoMarketOrder_CheckBox.Checked = true;
			this.AutoMarketOrder_CheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.AutoMarketOrder_CheckBox.Location = new System.Drawing.Point(499, 405);
			this.AutoMarketOrder_CheckBox.Name = "AutoMarketOrder_CheckBox";
			this.AutoMarketOrder_CheckBox.Size = new System.Drawing.Size(15, 14);
			this.AutoMarketOrder_CheckBox.TabIndex = 40;
			this.AutoMarketOrder_CheckBox.UseVisualStyleBackColor = true;
			this.AutoMarketOrder_CheckBox.CheckedChanged += new System.EventHandler(this.AutoMarketOrder_CheckBox_CheckedChanged);
			// 
			// dgvDefaultSetting
			// 
			this.dgvDefaultSetting.AllowUserToAddRows = false;
			this.dgvDefaultSetting.AllowUserToDeleteRows = false;
			this.dgvDefaultSetting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dgvDefaultSetting.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvDefaultSetting.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			this.dgvDefaultSetting.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvDefaultSetting.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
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
			this.dgvDefaultColumn_oMultiplePrice,
			this.dgvDefaultColumn_oStockIOMode});
			this.dgvDefaultSetting.Cursor = System.Windows.Forms.Cursors.Default;
			this.dgvDefaultSetting.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
			this.dgvDefaultSetting.Location = new System.Drawing.Point(6, 351);
			this.dgvDefaultSetting.MultiSelect = false;
			this.dgvDefaultSetting.Name = "dgvDefaultSetting";
			this.dgvDefaultSetting.RowTemplate.Height = 24;
			this.dgvDefaultSetting.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.dgvDefaultSetting.Size = new System.Drawing.Size(1227, 44);
			this.dgvDefaultSetting.TabIndex = 19;
			this.dgvDefaultSetting.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView_StoreBeforeData);
			this.dgvDefaultSetting.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvAccountGroup_CellContentClick);
			this.dgvDefaultSetting.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvOrderGroup_CellValidating);
			this.dgvDefaultSetting.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvOrderGroup_CurrentCellDirtyStateChanged);
			// 
			// dgvDefaultColumn_oSymbol
			// 
			this.dgvDefaultColumn_oSymbol.HeaderText = "主圖代號";
			this.dgvDefaultColumn_oSymbol.Name = "dgvDefaultColumn_oSymbol";
			this.dgvDefaultColumn_oSymbol.ReadOnly = true;
			// 
			// dgvDefaultColumn_oOrderSymbol
			// 
			this.dgvDefaultColumn_oOrderSymbol.HeaderText = "下單代號";
			this.dgvDefaultColumn_oOrderSymbol.Name = "dgvDefaultColumn_oOrderSymbol";
			this.dgvDefaultColumn_oOrderSymbol.ReadOnly = true;
			// 
			// dgvDefaultColumn_oSymbolKind
			// 
			this.dgvDefaultColumn_oSymbolKind.HeaderText = "商品種類";
			this.dgvDefaultColumn_oSymbolKind.Name = "dgvDefaultColumn_oSymbolKind";
			// 
			// dgvDefaultColumn_oMarketPrice
			// 
			this.dgvDefaultColumn_oMarketPrice.FillWeight = 115F;
			this.dgvDefaultColumn_oMarketPrice.HeaderText = "市價單";
			this.dgvDefaultColumn_oMarketPrice.Name = "dgvDefaultColumn_oMarketPrice";
			// 
			// dgvDefaultColumn_oLimitPrice
			// 
			this.dgvDefaultColumn_oLimitPrice.FillWeight = 115F;
			this.dgvDefaultColumn_oLimitPrice.HeaderText = "限價單";
			this.dgvDefaultColumn_oLimitPrice.Name = "dgvDefaultColumn_oLimitPrice";
			// 
			// dgvDefaultColumn_oStopPrice
			// 
			this.dgvDefaultColumn_oStopPrice.FillWeight = 115F;
			this.dgvDefaultColumn_oStopPrice.HeaderText = "停止單";
			this.dgvDefaultColumn_oStopPrice.Name = "dgvDefaultColumn_oStopPrice";
			// 
			// dgvDefaultColumn_oStopLimitPrice
			// 
			this.dgvDefaultColumn_oStopLimitPrice.FillWeight = 115F;
			this.dgvDefaultColumn_oStopLimitPrice.HeaderText = "停止限價單";
			this.dgvDefaultColumn_oStopLimitPrice.Name = "dgvDefaultColumn_oStopLimitPrice";
			// 
			// dgvDefaultColumn_oWashTime
			// 
			this.dgvDefaultColumn_oWashTime.FillWeight = 135F;
			this.dgvDefaultColumn_oWashTime.HeaderText = "限制洗價時段";
			this.dgvDefaultColumn_oWashTime.Name = "dgvDefaultColumn_oWashTime";
			this.dgvDefaultColumn_oWashTime.ToolTipText = "08:45~13:45";
			// 
			// dgvDefaultColumn_oAollowance
			// 
			this.dgvDefaultColumn_oAollowance.FillWeight = 90F;
			this.dgvDefaultColumn_oAollowance.HeaderText = "讓價點數";
			this.dgvDefaultColumn_oAollowance.Name = "dgvDefaultColumn_oAollowance";
			this.dgvDefaultColumn_oAollowance.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvDefaultColumn_oAollowance.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// dgvDefaultColumn_oPreDeal
			// 
			this.dgvDefaultColumn_oPreDeal.FillWeight = 140F;
			this.dgvDefaultColumn_oPreDeal.HeaderText = "委託價回報成交";
			this.dgvDefaultColumn_oPreDeal.Name = "dgvDefaultColumn_oPreDeal";
			this.dgvDefaultColumn_oPreDeal.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvDefaultColumn_oPreDeal.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// dgvDefaultColumn_oAutoSpliteOrder
			// 
			this.dgvDefaultColumn_oAutoSpliteOrder.HeaderText = "自動拆單";
			this.dgvDefaultColumn_oAutoSpliteOrder.Name = "dgvDefaultColumn_oAutoSpliteOrder";
			// 
			// dgvDefaultColumn_oDayChange
			// 
			this.dgvDefaultColumn_oDayChange.HeaderText = "當沖";
			this.dgvDefaultColumn_oDayChange.Name = "dgvDefaultColumn_oDayChange";
			this.dgvDefaultColumn_oDayChange.Visible = false;
			// 
			// dgvDefaultColumn_oMultiplePrice
			// 
			this.dgvDefaultColumn_oMultiplePrice.HeaderText = "價格倍數";
			this.dgvDefaultColumn_oMultiplePrice.Name = "dgvDefaultColumn_oMultiplePrice";
			// 
			// dgvDefaultColumn_oStockIOMode
			// 
			this.dgvDefaultColumn_oStockIOMode.FillWeight = 130F;
			this.dgvDefaultColumn_oStockIOMode.HeaderText = "進出場模組";
			this.dgvDefaultColumn_oStockIOMode.Name = "dgvDefaultColumn_oStockIOMode";
			// 
			// DefaultSetting_CheckBox
			// 
			this.DefaultSetting_CheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.DefaultSetting_CheckBox.AutoSize = true;
			this.DefaultSetting_CheckBox.Location = new System.Drawing.Point(6, 332);
			this.DefaultSetting_CheckBox.Name = "DefaultSetting_CheckBox";
			this.DefaultSetting_CheckBox.Size = new System.Drawing.Size(524, 16);
			this.DefaultSetting_CheckBox.TabIndex = 18;
			this.DefaultSetting_CheckBox.Text = "啟用未設定商品預設設定(啟用後未在上表設定的主圖代號將當作下單代號，並以下方設定送出)";
			this.DefaultSetting_CheckBox.UseVisualStyleBackColor = true;
			this.DefaultSetting_CheckBox.CheckedChanged += new System.EventHandler(this.DefaultSetting_CheckBox_CheckedChanged);
			// 
			// dgvOrderGroup
			// 
			this.dgvOrderGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dgvOrderGroup.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvOrderGroup.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvOrderGroup.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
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
			this.dgvColumn_oMultiplePrice,
			this.dgvColumn_oStockIOMode});
			this.dgvOrderGroup.Location = new System.Drawing.Point(6, 37);
			this.dgvOrderGroup.Name = "dgvOrderGroup";
			this.dgvOrderGroup.RowTemplate.Height = 24;
			this.dgvOrderGroup.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.dgvOrderGroup.Size = new System.Drawing.Size(1227, 280);
			this.dgvOrderGroup.TabIndex = 0;
			this.dgvOrderGroup.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView_StoreBeforeData);
			this.dgvOrderGroup.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvAccountGroup_CellContentClick);
			this.dgvOrderGroup.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvOrderGroup_CellValidating);
			this.dgvOrderGroup.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvOrderGroup_CurrentCellDirtyStateChanged);
			// 
			// dgvColumn_oSymbol
			// 
			this.dgvColumn_oSymbol.HeaderText = "主圖代號";
			this.dgvColumn_oSymbol.Name = "dgvColumn_oSymbol";
			// 
			// dgvColumn_oOrderSymbol
			// 
			this.dgvColumn_oOrderSymbol.HeaderText = "下單代號";
			this.dgvColumn_oOrderSymbol.Name = "dgvColumn_oOrderSymbol";
			// 
			// dgvColumn_oSymbolKind
			// 
			this.dgvColumn_oSymbolKind.HeaderText = "商品種類";
			this.dgvColumn_oSymbolKind.Name = "dgvColumn_oSymbolKind";
			// 
			// dgvColumn_oMarketPrice
			// 
			this.dgvColumn_oMarketPrice.FillWeight = 115F;
			this.dgvColumn_oMarketPrice.HeaderText = "市價單";
			this.dgvColumn_oMarketPrice.Name = "dgvColumn_oMarketPrice";
			// 
			// dgvColumn_oLimitPrice
			// 
			this.dgvColumn_oLimitPrice.FillWeight = 115F;
			this.dgvColumn_oLimitPrice.HeaderText = "限價單";
			this.dgvColumn_oLimitPrice.Name = "dgvColumn_oLimitPrice";
			// 
			// dgvColumn_oStopPrice
			// 
			this.dgvColumn_oStopPrice.FillWeight = 115F;
			this.dgvColumn_oStopPrice.HeaderText = "停止單";
			this.dgvColumn_oStopPrice.Name = "dgvColumn_oStopPrice";
			// 
			// dgvColumn_oStopLimitPrice
			// 
			this.dgvColumn_oStopLimitPrice.FillWeight = 115F;
			this.dgvColumn_oStopLimitPrice.HeaderText = "停止限價單";
			this.dgvColumn_oStopLimitPrice.Name = "dgvColumn_oStopLimitPrice";
			// 
			// dgvColumn_oWashTime
			// 
			this.dgvColumn_oWashTime.FillWeight = 135F;
			this.dgvColumn_oWashTime.HeaderText = "限制洗價時段";
			this.dgvColumn_oWashTime.Name = "dgvColumn_oWashTime";
			this.dgvColumn_oWashTime.ToolTipText = "08:45~13:45";
			// 
			// dgvColumn_oAollowance
			// 
			this.dgvColumn_oAollowance.FillWeight = 90F;
			this.dgvColumn_oAollowance.HeaderText = "讓價點數";
			this.dgvColumn_oAollowance.Name = "dgvColumn_oAollowance";
			this.dgvColumn_oAollowance.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvColumn_oAollowance.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// dgvColumn_oPreDeal
			// 
			this.dgvColumn_oPreDeal.FillWeight = 140F;
			this.dgvColumn_oPreDeal.HeaderText = "委託價回報成交";
			this.dgvColumn_oPreDeal.Name = "dgvColumn_oPreDeal";
			this.dgvColumn_oPreDeal.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvColumn_oPreDeal.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// dgvColumn_oAutoSpliteOrder
			// 
			this.dgvColumn_oAutoSpliteOrder.HeaderText = "自動拆單";
			this.dgvColumn_oAutoSpliteOrder.Name = "dgvColumn_oAutoSpliteOrder";
			// 
			// dgvColumn_oDayChange
			// 
			this.dgvColumn_oDayChange.HeaderText = "當沖";
			this.dgvColumn_oDayChange.Name = "dgvColumn_oDayChange";
			this.dgvColumn_oDayChange.Visible = false;
			// 
			// dgvColumn_oMultiplePrice
			// 
			this.dgvColumn_oMultiplePrice.HeaderText = "價格倍數";
			this.dgvColumn_oMultiplePrice.Name = "dgvColumn_oMultiplePrice";
			// 
			// dgvColumn_oStockIOMode
			// 
			this.dgvColumn_oStockIOMode.FillWeight = 130F;
			this.dgvColumn_oStockIOMode.HeaderText = "進出場模組";
			this.dgvColumn_oStockIOMode.Name = "dgvColumn_oStockIOMode";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnCancel.Enabled = false;
			this.btnCancel.Location = new System.Drawing.Point(619, 629);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 29);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "復原";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnSave
			// 
			this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnSave.Enabled = false;
			this.btnSave.Location = new System.Drawing.Point(538, 629);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(75, 29);
			this.btnSave.TabIndex = 8;
			this.btnSave.Text = "儲存變更";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// label3
			// 
			this.label3.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(68, 91);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(0, 12);
			this.label3.TabIndex = 4;
			// 
			// btnOgModeOutput
			// 
			this.btnOgModeOutput.Location = new System.Drawing.Point(356, 10);
			this.btnOgModeOutput.Name = "btnOgModeOutput";
			this.btnOgModeOutput.Size = new System.Drawing.Size(46, 24);
			this.btnOgModeOutput.TabIndex = 6;
			this.btnOgModeOutput.Text = "匯出";
			this.btnOgModeOutput.UseVisualStyleBackColor = true;
			this.btnOgModeOutput.Click += new System.EventHandler(this.btnOgModeOutput_Click);
			// 
			// cbOrderSettingGroup
			// 
			this.cbOrderSettingGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbOrderSettingGroup.FormattingEnabled = true;
			this.cbOrderSettingGroup.Location = new System.Drawing.Point(73, 12);
			this.cbOrderSettingGroup.Name = "cbOrderSettingGroup";
			this.cbOrderSettingGroup.Size = new System.Drawing.Size(121, 20);
			this.cbOrderSettingGroup.TabIndex = 2;
			this.cbOrderSettingGroup.SelectedIndexChanged += new System.EventHandler(this.cbOrderSettingGroup_SelectedIndexChanged);
			// 
			// btnOgModeInput
			// 
			this.btnOgModeInput.Location = new System.Drawing.Point(304, 10);
			this.btnOgModeInput.Name = "btnOgModeInput";
			this.btnOgModeInput.Size = new System.Drawing.Size(46, 24);
			this.btnOgModeInput.TabIndex = 5;
			this.btnOgModeInput.Text = "匯入";
			this.btnOgModeInput.UseVisualStyleBackColor = true;
			this.btnOgModeInput.Click += new System.EventHandler(this.btnOgModeInput_Click);
			// 
			// btnOgModeAdd
			// 
			this.btnOgModeAdd.Location = new System.Drawing.Point(200, 10);
			this.btnOgModeAdd.Name = "btnOgModeAdd";
			this.btnOgModeAdd.Size = new System.Drawing.Size(46, 24);
			this.btnOgModeAdd.TabIndex = 3;
			this.btnOgModeAdd.Text = "新增";
			this.btnOgModeAdd.UseVisualStyleBackColor = true;
			this.btnOgModeAdd.Click += new System.EventHandler(this.btnOgModeAdd_Click);
			// 
			// btnOgModeDelete
			// 
			this.btnOgModeDelete.Location = new System.Drawing.Point(252, 10);
			this.btnOgModeDelete.Name = "btnOgModeDelete";
			this.btnOgModeDelete.Size = new System.Drawing.Size(46, 24);
			this.btnOgModeDelete.TabIndex = 4;
			this.btnOgModeDelete.Text = "刪除";
			this.btnOgModeDelete.UseVisualStyleBackColor = true;
			this.btnOgModeDelete.Click += new System.EventHandler(this.btnOgModeDelete_Click);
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
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl.Controls.Add(this.tabOrderGroup);
			this.tabControl.Controls.Add(this.tabPage3);
			this.tabControl.Controls.Add(this.tabPage4);
			this.tabControl.ItemSize = new System.Drawing.Size(189, 18);
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(1241, 699);
			this.tabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			this.tabControl.TabIndex = 0;
			this.tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Selecting);
			// 
			// opmSellVolatility
			// 
			this.opmSellVolatility.HeaderText = "賣出波動率";
			this.opmSellVolatility.Name = "opmSellVolatility";
			// 
			// opmBuyVolatility
			// 
			this.opmBuyVolatility.HeaderText = "買進波動率";
			this.opmBuyVolatility.Name = "opmBuyVolatility";
			// 
			// opmRiskFreeRate
			// 
			this.opmRiskFreeRate.HeaderText = "零風險利率";
			this.opmRiskFreeRate.Name = "opmRiskFreeRate";
			// 
			// opmMode
			// 
			this.opmMode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.opmMode.HeaderText = "模組名稱";
			this.opmMode.Name = "opmMode";
			// 
			// mpMultiple
			// 
			this.mpMultiple.HeaderText = "價格倍數";
			this.mpMultiple.Name = "mpMultiple";
			this.mpMultiple.Width = 130;
			// 
			// mpSymbol
			// 
			this.mpSymbol.HeaderText = "商品代號";
			this.mpSymbol.Name = "mpSymbol";
			this.mpSymbol.Width = 165;
			// 
			// dataGridViewButtonColumn1
			// 
			this.dataGridViewButtonColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewButtonColumn1.HeaderText = "下單帳號";
			this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
			this.dataGridViewButtonColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewButtonColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// OrderSettingForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1240, 696);
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "OrderSettingForm";
			this.Text = "【證】委託參數設定";
			this.TopMost = true;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OrderSettingForm_FormClosing);
			this.Load += new System.EventHandler(this.OrderSettingForm_Load);
			this.tabPage4.ResumeLayout(false);
			this.tabPage4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvAccountGroup)).EndInit();
			this.tabPage3.ResumeLayout(false);
			this.tabPage3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvSymbolSell)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvSymbolBuy)).EndInit();
			this.tabOrderGroup.ResumeLayout(false);
			this.tabOrderGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.AutoMarketOrderTime_NumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvDefaultSetting)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvOrderGroup)).EndInit();
			this.tabControl.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.DataGridViewTextBoxColumn agMultiple;
		private System.Windows.Forms.DataGridViewComboBoxColumn agKind;
		private System.Windows.Forms.DataGridViewComboBoxColumn agAccount;
		private System.Windows.Forms.DataGridViewTextBoxColumn ssStrikePrice;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.Button btnOaCancel;
		private System.Windows.Forms.Button btnOaSave;
		private System.Windows.Forms.DataGridView dgvAccountGroup;
		private System.Windows.Forms.Button btnAgModeOutput;
		private System.Windows.Forms.ComboBox cbAccountGroup;
		private System.Windows.Forms.Button btnAgModeInput;
		private System.Windows.Forms.Button btnAgModeAdd;
		private System.Windows.Forms.Button btnAgModeDelete;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Button btnSyCancel;
		private System.Windows.Forms.Button btnSySave;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.DataGridView dgvSymbolSell;
		private System.Windows.Forms.DataGridView dgvSymbolBuy;
		private System.Windows.Forms.Button btnSgModeOutput;
		private System.Windows.Forms.ComboBox cbSymbolGroup;
		private System.Windows.Forms.Button btnSgModeInput;
		private System.Windows.Forms.Button btnSgModeAdd;
		private System.Windows.Forms.Button btnSgModeDelete;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.TabPage tabOrderGroup;
		private System.Windows.Forms.Button btnOgModeOutput;
		private System.Windows.Forms.ComboBox cbOrderSettingGroup;
		private System.Windows.Forms.Button btnOgModeInput;
		private System.Windows.Forms.Button btnOgModeAdd;
		private System.Windows.Forms.Button btnOgModeDelete;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DataGridView dgvOrderGroup;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.DataGridViewTextBoxColumn opmSellVolatility;
		private System.Windows.Forms.DataGridViewTextBoxColumn opmBuyVolatility;
		private System.Windows.Forms.DataGridViewTextBoxColumn opmRiskFreeRate;
		private System.Windows.Forms.DataGridViewTextBoxColumn opmMode;
		private System.Windows.Forms.DataGridViewTextBoxColumn mpMultiple;
		private System.Windows.Forms.DataGridViewTextBoxColumn mpSymbol;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn1;
		public System.Windows.Forms.CheckBox DefaultSetting_CheckBox;
		public System.Windows.Forms.DataGridView dgvDefaultSetting;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_SellSymbol;
		private System.Windows.Forms.DataGridViewComboBoxColumn dgvColumn_SellKind;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_SellMultiplePrice;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_SellCount;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_BuySymbol;
		private System.Windows.Forms.DataGridViewComboBoxColumn dgvColumn_BuyKind;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_BuyMultiplePrice;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_BuyCount;
		private System.Windows.Forms.DataGridViewButtonColumn dgvColumn_alAccount;
		private System.Windows.Forms.DataGridViewComboBoxColumn dgvColumn_alSymbolKind;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_alQtyMultiple;
		private System.Windows.Forms.LinkLabel AutoMarketTip_LinkLabel;
		private System.Windows.Forms.ComboBox AutoMarketOrderMode_ComboBox;
		private System.Windows.Forms.NumericUpDown AutoMarketOrderTime_NumericUpDown;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox AutoMarketOrder_CheckBox;
		private System.Windows.Forms.TextBox textBox3;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_oSymbol;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_oOrderSymbol;
		private System.Windows.Forms.DataGridViewComboBoxColumn dgvColumn_oSymbolKind;
		private System.Windows.Forms.DataGridViewComboBoxColumn dgvColumn_oMarketPrice;
		private System.Windows.Forms.DataGridViewComboBoxColumn dgvColumn_oLimitPrice;
		private System.Windows.Forms.DataGridViewComboBoxColumn dgvColumn_oStopPrice;
		private System.Windows.Forms.DataGridViewComboBoxColumn dgvColumn_oStopLimitPrice;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_oWashTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_oAollowance;
		private System.Windows.Forms.DataGridViewCheckBoxColumn dgvColumn_oPreDeal;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_oAutoSpliteOrder;
		private System.Windows.Forms.DataGridViewCheckBoxColumn dgvColumn_oDayChange;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_oMultiplePrice;
		private System.Windows.Forms.DataGridViewComboBoxColumn dgvColumn_oStockIOMode;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvDefaultColumn_oSymbol;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvDefaultColumn_oOrderSymbol;
		private System.Windows.Forms.DataGridViewComboBoxColumn dgvDefaultColumn_oSymbolKind;
		private System.Windows.Forms.DataGridViewComboBoxColumn dgvDefaultColumn_oMarketPrice;
		private System.Windows.Forms.DataGridViewComboBoxColumn dgvDefaultColumn_oLimitPrice;
		private System.Windows.Forms.DataGridViewComboBoxColumn dgvDefaultColumn_oStopPrice;
		private System.Windows.Forms.DataGridViewComboBoxColumn dgvDefaultColumn_oStopLimitPrice;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvDefaultColumn_oWashTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvDefaultColumn_oAollowance;
		private System.Windows.Forms.DataGridViewCheckBoxColumn dgvDefaultColumn_oPreDeal;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvDefaultColumn_oAutoSpliteOrder;
		private System.Windows.Forms.DataGridViewCheckBoxColumn dgvDefaultColumn_oDayChange;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgvDefaultColumn_oMultiplePrice;
		private System.Windows.Forms.DataGridViewComboBoxColumn dgvDefaultColumn_oStockIOMode;
	}
}
