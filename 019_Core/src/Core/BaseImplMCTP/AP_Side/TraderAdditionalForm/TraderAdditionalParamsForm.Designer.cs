namespace Core.BaseImplMCTP.AP_Side.TraderAdditionalForm
{
    partial class TraderAdditionalParamsForm
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        private void InitializeComponent()
        {
            this.lblAccount = new System.Windows.Forms.Label();
            this.cboAccount = new System.Windows.Forms.ComboBox();
            this.lblOrderModule = new System.Windows.Forms.Label();
            this.cboOrderModule = new System.Windows.Forms.ComboBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblAccount
            // 
            this.lblAccount.AutoSize = true;
            this.lblAccount.Location = new System.Drawing.Point(12, 17);
            this.lblAccount.Name = "lblAccount";
            this.lblAccount.Size = new System.Drawing.Size(53, 12);
            this.lblAccount.TabIndex = 0;
            this.lblAccount.Text = "下單帳號";
            // 
            // cboAccount
            // 
            this.cboAccount.Location = new System.Drawing.Point(80, 14);
            this.cboAccount.Name = "cboAccount";
            this.cboAccount.Size = new System.Drawing.Size(180, 20);
            this.cboAccount.TabIndex = 1;
            this.cboAccount.DropDown += new System.EventHandler(this.cboAccount_DropDown);
            // 
            // lblOrderModule
            // 
            this.lblOrderModule.AutoSize = true;
            this.lblOrderModule.Location = new System.Drawing.Point(12, 49);
            this.lblOrderModule.Name = "lblOrderModule";
            this.lblOrderModule.Size = new System.Drawing.Size(53, 12);
            this.lblOrderModule.TabIndex = 2;
            this.lblOrderModule.Text = "交易模組";
            // 
            // cboOrderModule
            // 
            this.cboOrderModule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOrderModule.Location = new System.Drawing.Point(80, 46);
            this.cboOrderModule.Name = "cboOrderModule";
            this.cboOrderModule.Size = new System.Drawing.Size(180, 20);
            this.cboOrderModule.TabIndex = 3;
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(270, 12);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(60, 23);
            this.btnConnect.TabIndex = 4;
            this.btnConnect.Text = "連線";
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(174, 84);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "確定";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(255, 84);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "取消";
            // 
            // TraderAdditionalParamsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(342, 119);
            this.Controls.Add(this.lblAccount);
            this.Controls.Add(this.cboAccount);
            this.Controls.Add(this.lblOrderModule);
            this.Controls.Add(this.cboOrderModule);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TraderAdditionalParamsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "下單參數";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblAccount;
        private System.Windows.Forms.ComboBox cboAccount;
        private System.Windows.Forms.Label lblOrderModule;
        private System.Windows.Forms.ComboBox cboOrderModule;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
