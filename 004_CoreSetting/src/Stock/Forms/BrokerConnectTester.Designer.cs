using System.Windows.Forms;

namespace Core.Setting.Stock.Forms
{
    partial class BrokerConnectTester
    {
        private System.ComponentModel.IContainer components;
        private TextBox tbNote;
        private Label lbConnectstate;
        private DataGridView dgvSetAccount;
        private Button btnOK;
        private DataGridViewCheckBoxColumn SetDefaultAcc;
        private DataGridViewTextBoxColumn AvailableAccount;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tbNote = new TextBox();
            this.lbConnectstate = new Label();
            this.dgvSetAccount = new DataGridView();
            this.SetDefaultAcc = new DataGridViewCheckBoxColumn();
            this.AvailableAccount = new DataGridViewTextBoxColumn();
            this.btnOK = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSetAccount)).BeginInit();
            this.SuspendLayout();
            // 
            // tbNote
            // 
            this.tbNote.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbNote.BorderStyle = BorderStyle.None;
            this.tbNote.Location = new System.Drawing.Point(9, 31);
            this.tbNote.Multiline = true;
            this.tbNote.Name = "tbNote";
            this.tbNote.ReadOnly = true;
            this.tbNote.Size = new System.Drawing.Size(355, 40);
            this.tbNote.TabIndex = 10;
            // 
            // lbConnectstate
            // 
            this.lbConnectstate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lbConnectstate.AutoSize = true;
            this.lbConnectstate.Location = new System.Drawing.Point(9, 10);
            this.lbConnectstate.Name = "lbConnectstate";
            this.lbConnectstate.Size = new System.Drawing.Size(80, 12);
            this.lbConnectstate.TabIndex = 9;
            this.lbConnectstate.Text = "連線測試狀態:";
            // 
            // dgvSetAccount
            // 
            this.dgvSetAccount.AllowUserToAddRows = false;
            this.dgvSetAccount.AllowUserToDeleteRows = false;
            this.dgvSetAccount.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvSetAccount.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSetAccount.Columns.AddRange(new DataGridViewColumn[] {
            this.SetDefaultAcc,
            this.AvailableAccount});
            this.dgvSetAccount.Location = new System.Drawing.Point(9, 71);
            this.dgvSetAccount.Name = "dgvSetAccount";
            this.dgvSetAccount.RowTemplate.Height = 24;
            this.dgvSetAccount.Size = new System.Drawing.Size(351, 150);
            this.dgvSetAccount.TabIndex = 6;
            // 
            // SetDefaultAcc
            // 
            this.SetDefaultAcc.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.SetDefaultAcc.HeaderText = "設為預設帳號";
            this.SetDefaultAcc.Name = "SetDefaultAcc";
            this.SetDefaultAcc.Visible = false;
            // 
            // AvailableAccount
            // 
            this.AvailableAccount.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.AvailableAccount.HeaderText = "可用帳號";
            this.AvailableAccount.Name = "AvailableAccount";
            this.AvailableAccount.Width = 308;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnOK.Location = new System.Drawing.Point(146, 232);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "完成";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // BrokerConnectTester
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(373, 267);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tbNote);
            this.Controls.Add(this.lbConnectstate);
            this.Controls.Add(this.dgvSetAccount);
            this.Name = "BrokerConnectTester";
            this.Text = "【證】Broker連線測試";
            this.TopMost = true;
            this.FormClosing += new FormClosingEventHandler(this.BrokerConnectTester_FormClosing);
            this.Load += new System.EventHandler(this.BrokerConnectTester_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSetAccount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
