namespace Core.Setting.Future.Forms
{
    partial class BrokerConnectTester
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
            this.tbNote = new System.Windows.Forms.TextBox();
            this.lbConnectstate = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.dgvSetAccount = new System.Windows.Forms.DataGridView();
            this.SetDefaultAcc = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.AvailableAccount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSetAccount)).BeginInit();
            this.SuspendLayout();
            // 
            // tbNote
            // 
            this.tbNote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbNote.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbNote.Location = new System.Drawing.Point(9, 31);
            this.tbNote.Multiline = true;
            this.tbNote.Name = "tbNote";
            this.tbNote.ReadOnly = true;
            this.tbNote.Size = new System.Drawing.Size(355, 34);
            this.tbNote.TabIndex = 10;
            // 
            // lbConnectstate
            // 
            this.lbConnectstate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbConnectstate.AutoSize = true;
            this.lbConnectstate.Location = new System.Drawing.Point(9, 10);
            this.lbConnectstate.Name = "lbConnectstate";
            this.lbConnectstate.Size = new System.Drawing.Size(80, 12);
            this.lbConnectstate.TabIndex = 9;
            this.lbConnectstate.Text = "連線測試狀態:";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(146, 232);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "完成";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // dgvSetAccount
            // 
            this.dgvSetAccount.AllowUserToAddRows = false;
            this.dgvSetAccount.AllowUserToDeleteRows = false;
            this.dgvSetAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvSetAccount.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSetAccount.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SetDefaultAcc,
            this.AvailableAccount});
            this.dgvSetAccount.Location = new System.Drawing.Point(9, 71);
            this.dgvSetAccount.Name = "dgvSetAccount";
            this.dgvSetAccount.ReadOnly = true;
            this.dgvSetAccount.RowTemplate.Height = 24;
            this.dgvSetAccount.Size = new System.Drawing.Size(351, 150);
            this.dgvSetAccount.TabIndex = 6;
            // 
            // SetDefaultAcc
            // 
            this.SetDefaultAcc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.SetDefaultAcc.HeaderText = "設為預設帳號";
            this.SetDefaultAcc.Name = "SetDefaultAcc";
            this.SetDefaultAcc.ReadOnly = true;
            this.SetDefaultAcc.Visible = false;
            // 
            // AvailableAccount
            // 
            this.AvailableAccount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.AvailableAccount.HeaderText = "可用帳號";
            this.AvailableAccount.Name = "AvailableAccount";
            this.AvailableAccount.ReadOnly = true;
            this.AvailableAccount.Width = 308;
            // 
            // BrokerConnectTester
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(373, 267);
            this.Controls.Add(this.tbNote);
            this.Controls.Add(this.lbConnectstate);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.dgvSetAccount);
            this.Name = "BrokerConnectTester";
            this.Text = "【期】連線測試";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BrokerConnectTester_FormClosing);
            this.Load += new System.EventHandler(this.BrokerConnectTester_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSetAccount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox tbNote;
        private System.Windows.Forms.Label lbConnectstate;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.DataGridView dgvSetAccount;
        private System.Windows.Forms.DataGridViewCheckBoxColumn SetDefaultAcc;
        private System.Windows.Forms.DataGridViewTextBoxColumn AvailableAccount;
    }
}
