namespace Core.Setting.Future.Forms
{
    partial class BrokerConnectStateForm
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

        private void InitializeComponent()
        {
            this.dgvConnectState = new System.Windows.Forms.DataGridView();
            this.csBroker = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.csID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.csState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.csDisconnect = new WinFormExtLib.DataGridViewExt.DataGridViewDisableButtonColumn();
            this.dataGridViewDisableButtonColumn1 = new WinFormExtLib.DataGridViewExt.DataGridViewDisableButtonColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConnectState)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvConnectState
            // 
            this.dgvConnectState.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvConnectState.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.csBroker,
            this.csID,
            this.csState,
            this.csDisconnect});
            this.dgvConnectState.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvConnectState.Location = new System.Drawing.Point(0, 0);
            this.dgvConnectState.Name = "dgvConnectState";
            this.dgvConnectState.RowTemplate.Height = 24;
            this.dgvConnectState.Size = new System.Drawing.Size(901, 314);
            this.dgvConnectState.TabIndex = 0;
            this.dgvConnectState.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvConnectState_CellContentClick);
            // 
            // csBroker
            // 
            this.csBroker.FillWeight = 150F;
            this.csBroker.HeaderText = "下單機名稱";
            this.csBroker.Name = "csBroker";
            this.csBroker.ReadOnly = true;
            this.csBroker.Width = 150;
            // 
            // csID
            // 
            this.csID.FillWeight = 150F;
            this.csID.HeaderText = "連線帳號";
            this.csID.Name = "csID";
            this.csID.ReadOnly = true;
            this.csID.Width = 150;
            // 
            // csState
            // 
            this.csState.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.csState.HeaderText = "連線狀態";
            this.csState.Name = "csState";
            this.csState.ReadOnly = true;
            // 
            // csDisconnect
            // 
            this.csDisconnect.HeaderText = "切斷連線";
            this.csDisconnect.Name = "csDisconnect";
            this.csDisconnect.ReadOnly = true;
            this.csDisconnect.Text = "切斷連線";
            this.csDisconnect.UseColumnTextForButtonValue = true;
            // 
            // dataGridViewDisableButtonColumn1
            // 
            this.dataGridViewDisableButtonColumn1.HeaderText = "切斷連線";
            this.dataGridViewDisableButtonColumn1.Name = "dataGridViewDisableButtonColumn1";
            this.dataGridViewDisableButtonColumn1.ReadOnly = true;
            this.dataGridViewDisableButtonColumn1.Text = "切斷連線";
            this.dataGridViewDisableButtonColumn1.UseColumnTextForButtonValue = true;
            // 
            // BrokerConnectStateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(901, 314);
            this.Controls.Add(this.dgvConnectState);
            this.Name = "BrokerConnectStateForm";
            this.Text = "【期】Broker連線狀態";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BrokerConnectStateForm_FormClosing);
            this.Load += new System.EventHandler(this.BrokerConnectStateForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvConnectState)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dgvConnectState;
        private System.Windows.Forms.DataGridViewTextBoxColumn csBroker;
        private System.Windows.Forms.DataGridViewTextBoxColumn csID;
        private System.Windows.Forms.DataGridViewTextBoxColumn csState;
        private WinFormExtLib.DataGridViewExt.DataGridViewDisableButtonColumn dataGridViewDisableButtonColumn1;
        private WinFormExtLib.DataGridViewExt.DataGridViewDisableButtonColumn csDisconnect;
    }
}
