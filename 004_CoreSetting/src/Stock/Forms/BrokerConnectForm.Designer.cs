namespace Core.Setting.Stock.Forms
{
    partial class BrokerConnectForm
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
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lbApiLogPath = new System.Windows.Forms.Label();
            this.edApiLogPath = new System.Windows.Forms.TextBox();
            this.cbReconn = new System.Windows.Forms.CheckBox();
            this.lbReconnInterval = new System.Windows.Forms.Label();
            this.edReconnInterval = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.dgvConnections = new System.Windows.Forms.DataGridView();
            this.dgvColumn_Enabled = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dgvColumn_SelBroker = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dgvColumn_UserID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvColumn_Password = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvColumn_HostParam = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvColumn_OtherParam = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvColumn_OtherParam2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvColumn_ReloadAccount = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dgvColumn_TimeJob = new System.Windows.Forms.DataGridViewButtonColumn();
            this.label2 = new System.Windows.Forms.Label();
            this.tbClearTime = new System.Windows.Forms.TextBox();
            this.cbClearOrder = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.edReconnInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConnections)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.Enabled = false;
            this.btnCancel.Location = new System.Drawing.Point(504, 261);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 32);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "復原";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(423, 261);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 32);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "儲存變更";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lbApiLogPath
            // 
            this.lbApiLogPath.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lbApiLogPath.AutoSize = true;
            this.lbApiLogPath.Location = new System.Drawing.Point(698, 189);
            this.lbApiLogPath.Name = "lbApiLogPath";
            this.lbApiLogPath.Size = new System.Drawing.Size(140, 12);
            this.lbApiLogPath.TabIndex = 39;
            this.lbApiLogPath.Text = "＊元件測試時log檔路徑：";
            this.lbApiLogPath.Visible = false;
            // 
            // edApiLogPath
            // 
            this.edApiLogPath.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.edApiLogPath.Location = new System.Drawing.Point(712, 205);
            this.edApiLogPath.Name = "edApiLogPath";
            this.edApiLogPath.Size = new System.Drawing.Size(175, 22);
            this.edApiLogPath.TabIndex = 38;
            this.edApiLogPath.Visible = false;
            // 
            // cbReconn
            // 
            this.cbReconn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cbReconn.AutoSize = true;
            this.cbReconn.Location = new System.Drawing.Point(336, 223);
            this.cbReconn.Name = "cbReconn";
            this.cbReconn.Size = new System.Drawing.Size(108, 16);
            this.cbReconn.TabIndex = 29;
            this.cbReconn.Text = "斷線後，間隔：";
            this.cbReconn.UseVisualStyleBackColor = true;
            // 
            // lbReconnInterval
            // 
            this.lbReconnInterval.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lbReconnInterval.AutoSize = true;
            this.lbReconnInterval.Location = new System.Drawing.Point(508, 224);
            this.lbReconnInterval.Name = "lbReconnInterval";
            this.lbReconnInterval.Size = new System.Drawing.Size(65, 12);
            this.lbReconnInterval.TabIndex = 31;
            this.lbReconnInterval.Text = "秒自動連線";
            // 
            // edReconnInterval
            // 
            this.edReconnInterval.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.edReconnInterval.Location = new System.Drawing.Point(440, 218);
            this.edReconnInterval.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            this.edReconnInterval.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.edReconnInterval.Name = "edReconnInterval";
            this.edReconnInterval.Size = new System.Drawing.Size(62, 22);
            this.edReconnInterval.TabIndex = 32;
            this.edReconnInterval.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(321, 199);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(344, 12);
            this.label1.TabIndex = 46;
            this.label1.Text = "＊斷線重連：(MultiCharts不會中斷連線，且可能會造成倉位異常)";
            // 
            // button1
            // 
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.button1.Location = new System.Drawing.Point(893, 205);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(54, 22);
            this.button1.TabIndex = 47;
            this.button1.Text = "瀏覽";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            // 
            // dgvConnections
            // 
            this.dgvConnections.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvConnections.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvConnections.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvConnections.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgvColumn_Enabled,
            this.dgvColumn_SelBroker,
            this.dgvColumn_UserID,
            this.dgvColumn_Password,
            this.dgvColumn_HostParam,
            this.dgvColumn_OtherParam,
            this.dgvColumn_OtherParam2,
            this.dgvColumn_ReloadAccount,
            this.dgvColumn_TimeJob});
            this.dgvConnections.Location = new System.Drawing.Point(0, 0);
            this.dgvConnections.Name = "dgvConnections";
            this.dgvConnections.RowHeadersWidth = 25;
            this.dgvConnections.RowTemplate.Height = 24;
            this.dgvConnections.Size = new System.Drawing.Size(1007, 175);
            this.dgvConnections.TabIndex = 1;
            this.dgvConnections.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvConnections_CellContentClick);
            this.dgvConnections.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgvConnections_CellPainting);
            this.dgvConnections.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgvConnections_EditingControlShowing);
            // 
            // dgvColumn_Enabled
            // 
            this.dgvColumn_Enabled.HeaderText = "啟用";
            this.dgvColumn_Enabled.Name = "dgvColumn_Enabled";
            this.dgvColumn_Enabled.Width = 40;
            // 
            // dgvColumn_SelBroker
            // 
            this.dgvColumn_SelBroker.HeaderText = "券商下單元件";
            this.dgvColumn_SelBroker.Name = "dgvColumn_SelBroker";
            this.dgvColumn_SelBroker.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvColumn_SelBroker.Width = 120;
            // 
            // dgvColumn_UserID
            // 
            this.dgvColumn_UserID.HeaderText = "登入代號";
            this.dgvColumn_UserID.Name = "dgvColumn_UserID";
            // 
            // dgvColumn_Password
            // 
            this.dgvColumn_Password.HeaderText = "登入密碼";
            this.dgvColumn_Password.Name = "dgvColumn_Password";
            // 
            // dgvColumn_HostParam
            // 
            this.dgvColumn_HostParam.HeaderText = "登入主機參數";
            this.dgvColumn_HostParam.Name = "dgvColumn_HostParam";
            this.dgvColumn_HostParam.ReadOnly = true;
            this.dgvColumn_HostParam.Width = 150;
            // 
            // dgvColumn_OtherParam
            // 
            this.dgvColumn_OtherParam.HeaderText = "其他參數";
            this.dgvColumn_OtherParam.Name = "dgvColumn_OtherParam";
            this.dgvColumn_OtherParam.ReadOnly = true;
            // 
            // dgvColumn_OtherParam2
            // 
            this.dgvColumn_OtherParam2.HeaderText = "其他參數2";
            this.dgvColumn_OtherParam2.Name = "dgvColumn_OtherParam2";
            this.dgvColumn_OtherParam2.ReadOnly = true;
            // 
            // dgvColumn_ReloadAccount
            // 
            this.dgvColumn_ReloadAccount.HeaderText = "更新帳號";
            this.dgvColumn_ReloadAccount.Name = "dgvColumn_ReloadAccount";
            this.dgvColumn_ReloadAccount.Text = "更新";
            this.dgvColumn_ReloadAccount.UseColumnTextForButtonValue = true;
            this.dgvColumn_ReloadAccount.Width = 61;
            // 
            // dgvColumn_TimeJob
            // 
            this.dgvColumn_TimeJob.HeaderText = "持續連線狀態的定時作業";
            this.dgvColumn_TimeJob.Name = "dgvColumn_TimeJob";
            this.dgvColumn_TimeJob.Width = 200;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(105, 225);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(141, 12);
            this.label2.TabIndex = 53;
            this.label2.Text = "(hh:mm:ss)清除未成交委託";
            // 
            // tbClearTime
            // 
            this.tbClearTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tbClearTime.Location = new System.Drawing.Point(48, 221);
            this.tbClearTime.Name = "tbClearTime";
            this.tbClearTime.Size = new System.Drawing.Size(51, 22);
            this.tbClearTime.TabIndex = 52;
            this.tbClearTime.Text = "23:00:00";
            // 
            // cbClearOrder
            // 
            this.cbClearOrder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbClearOrder.AutoSize = true;
            this.cbClearOrder.Location = new System.Drawing.Point(13, 224);
            this.cbClearOrder.Name = "cbClearOrder";
            this.cbClearOrder.Size = new System.Drawing.Size(36, 16);
            this.cbClearOrder.TabIndex = 51;
            this.cbClearOrder.Text = "在";
            this.cbClearOrder.UseVisualStyleBackColor = true;
            // 
            // BrokerConnectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1007, 313);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbClearTime);
            this.Controls.Add(this.cbClearOrder);
            this.Controls.Add(this.dgvConnections);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.edReconnInterval);
            this.Controls.Add(this.lbReconnInterval);
            this.Controls.Add(this.cbReconn);
            this.Controls.Add(this.edApiLogPath);
            this.Controls.Add(this.lbApiLogPath);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Name = "BrokerConnectForm";
            this.Text = "【證】連線參數設定";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BrokerConnectForm_FormClosing);
            this.Load += new System.EventHandler(this.BrokerConnectForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.edReconnInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConnections)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lbApiLogPath;
        private System.Windows.Forms.TextBox edApiLogPath;
        private System.Windows.Forms.CheckBox cbReconn;
        private System.Windows.Forms.Label lbReconnInterval;
        private System.Windows.Forms.NumericUpDown edReconnInterval;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.DataGridView dgvConnections;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dgvColumn_Enabled;
        private System.Windows.Forms.DataGridViewButtonColumn dgvColumn_SelBroker;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_UserID;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_Password;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_HostParam;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_OtherParam;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvColumn_OtherParam2;
        private System.Windows.Forms.DataGridViewButtonColumn dgvColumn_ReloadAccount;
        private System.Windows.Forms.DataGridViewButtonColumn dgvColumn_TimeJob;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbClearTime;
        private System.Windows.Forms.CheckBox cbClearOrder;
    }
}
