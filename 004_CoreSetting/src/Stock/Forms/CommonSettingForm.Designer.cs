namespace Core.Setting.Stock.Forms
{
    partial class CommonSettingForm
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
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.TabPage_Common = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbSendApp = new System.Windows.Forms.CheckBox();
            this.btnCmCancel = new System.Windows.Forms.Button();
            this.btnCmSave = new System.Windows.Forms.Button();
            this.udWashPriceRange = new System.Windows.Forms.NumericUpDown();
            this.cbIsCheckWashPriceRange = new System.Windows.Forms.CheckBox();
            this.cbChkOrderBfDisconn = new System.Windows.Forms.CheckBox();
            this.cbDisconnectDeny = new System.Windows.Forms.CheckBox();
            this.TabPage_Log = new System.Windows.Forms.TabPage();
            this.cbWriteWashLog = new System.Windows.Forms.CheckBox();
            this.btnLsCancel = new System.Windows.Forms.Button();
            this.btnLsSave = new System.Windows.Forms.Button();
            this.btnFilePath = new System.Windows.Forms.Button();
            this.tbLogFilePath = new System.Windows.Forms.TextBox();
            this.udKeepDay = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.TabPage_Common.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udWashPriceRange)).BeginInit();
            this.TabPage_Log.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udKeepDay)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.TabPage_Common);
            this.tabControl1.Controls.Add(this.TabPage_Log);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(374, 291);
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl1.TabIndex = 0;
            this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Selecting);
            // 
            // TabPage_Common
            // 
            this.TabPage_Common.Controls.Add(this.label3);
            this.TabPage_Common.Controls.Add(this.label1);
            this.TabPage_Common.Controls.Add(this.cbSendApp);
            this.TabPage_Common.Controls.Add(this.btnCmCancel);
            this.TabPage_Common.Controls.Add(this.btnCmSave);
            this.TabPage_Common.Controls.Add(this.udWashPriceRange);
            this.TabPage_Common.Controls.Add(this.cbIsCheckWashPriceRange);
            this.TabPage_Common.Controls.Add(this.cbChkOrderBfDisconn);
            this.TabPage_Common.Controls.Add(this.cbDisconnectDeny);
            this.TabPage_Common.Location = new System.Drawing.Point(4, 22);
            this.TabPage_Common.Name = "TabPage_Common";
            this.TabPage_Common.Padding = new System.Windows.Forms.Padding(3);
            this.TabPage_Common.Size = new System.Drawing.Size(366, 265);
            this.TabPage_Common.TabIndex = 0;
            this.TabPage_Common.Text = "一般設定";
            this.TabPage_Common.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label3.Location = new System.Drawing.Point(37, 68);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(221, 12);
            this.label3.TabIndex = 16;
            this.label3.Text = "切斷連線時先檢查未成交委託並執行刪單";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label1.Location = new System.Drawing.Point(37, 87);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(221, 12);
            this.label1.TabIndex = 15;
            this.label1.Text = "待刪單完成或10秒後，下單機再執行斷線";
            // 
            // cbSendApp
            // 
            this.cbSendApp.AutoSize = true;
            this.cbSendApp.Location = new System.Drawing.Point(20, 153);
            this.cbSendApp.Name = "cbSendApp";
            this.cbSendApp.Size = new System.Drawing.Size(128, 16);
            this.cbSendApp.TabIndex = 12;
            this.cbSendApp.Text = "傳送委託訊息至APP";
            this.cbSendApp.UseVisualStyleBackColor = true;
            // 
            // btnCmCancel
            // 
            this.btnCmCancel.Enabled = false;
            this.btnCmCancel.Location = new System.Drawing.Point(186, 216);
            this.btnCmCancel.Name = "btnCmCancel";
            this.btnCmCancel.Size = new System.Drawing.Size(63, 27);
            this.btnCmCancel.TabIndex = 11;
            this.btnCmCancel.Text = "復原";
            this.btnCmCancel.UseVisualStyleBackColor = true;
            this.btnCmCancel.Click += new System.EventHandler(this.btnCmCancel_Click);
            // 
            // btnCmSave
            // 
            this.btnCmSave.Enabled = false;
            this.btnCmSave.Location = new System.Drawing.Point(117, 216);
            this.btnCmSave.Name = "btnCmSave";
            this.btnCmSave.Size = new System.Drawing.Size(63, 27);
            this.btnCmSave.TabIndex = 10;
            this.btnCmSave.Text = "儲存變更";
            this.btnCmSave.UseVisualStyleBackColor = true;
            this.btnCmSave.Click += new System.EventHandler(this.btnCmSave_Click);
            // 
            // udWashPriceRange
            // 
            this.udWashPriceRange.Location = new System.Drawing.Point(234, 130);
            this.udWashPriceRange.Name = "udWashPriceRange";
            this.udWashPriceRange.Size = new System.Drawing.Size(50, 22);
            this.udWashPriceRange.TabIndex = 7;
            // 
            // cbIsCheckWashPriceRange
            // 
            this.cbIsCheckWashPriceRange.AutoSize = true;
            this.cbIsCheckWashPriceRange.Location = new System.Drawing.Point(20, 131);
            this.cbIsCheckWashPriceRange.Name = "cbIsCheckWashPriceRange";
            this.cbIsCheckWashPriceRange.Size = new System.Drawing.Size(285, 16);
            this.cbIsCheckWashPriceRange.TabIndex = 6;
            this.cbIsCheckWashPriceRange.Text = "檢查洗價價格異常，範圍委託價上下                    %";
            this.cbIsCheckWashPriceRange.UseVisualStyleBackColor = true;
            // 
            // cbChkOrderBfDisconn
            // 
            this.cbChkOrderBfDisconn.AutoSize = true;
            this.cbChkOrderBfDisconn.Location = new System.Drawing.Point(20, 65);
            this.cbChkOrderBfDisconn.Name = "cbChkOrderBfDisconn";
            this.cbChkOrderBfDisconn.Size = new System.Drawing.Size(27, 16);
            this.cbChkOrderBfDisconn.TabIndex = 3;
            this.cbChkOrderBfDisconn.Text = " ";
            this.cbChkOrderBfDisconn.UseVisualStyleBackColor = true;
            // 
            // cbDisconnectDeny
            // 
            this.cbDisconnectDeny.AutoSize = true;
            this.cbDisconnectDeny.Location = new System.Drawing.Point(20, 43);
            this.cbDisconnectDeny.Name = "cbDisconnectDeny";
            this.cbDisconnectDeny.Size = new System.Drawing.Size(174, 16);
            this.cbDisconnectDeny.TabIndex = 2;
            this.cbDisconnectDeny.Text = "MC斷線時不切斷下單機連線";
            this.cbDisconnectDeny.UseVisualStyleBackColor = true;
            // 
            // TabPage_Log
            // 
            this.TabPage_Log.Controls.Add(this.cbWriteWashLog);
            this.TabPage_Log.Controls.Add(this.btnLsCancel);
            this.TabPage_Log.Controls.Add(this.btnLsSave);
            this.TabPage_Log.Controls.Add(this.btnFilePath);
            this.TabPage_Log.Controls.Add(this.tbLogFilePath);
            this.TabPage_Log.Controls.Add(this.udKeepDay);
            this.TabPage_Log.Controls.Add(this.label2);
            this.TabPage_Log.Location = new System.Drawing.Point(4, 22);
            this.TabPage_Log.Name = "TabPage_Log";
            this.TabPage_Log.Padding = new System.Windows.Forms.Padding(3);
            this.TabPage_Log.Size = new System.Drawing.Size(366, 265);
            this.TabPage_Log.TabIndex = 1;
            this.TabPage_Log.Text = "Log設定";
            this.TabPage_Log.UseVisualStyleBackColor = true;
            // 
            // cbWriteWashLog
            // 
            this.cbWriteWashLog.AutoSize = true;
            this.cbWriteWashLog.Location = new System.Drawing.Point(17, 158);
            this.cbWriteWashLog.Name = "cbWriteWashLog";
            this.cbWriteWashLog.Size = new System.Drawing.Size(177, 16);
            this.cbWriteWashLog.TabIndex = 18;
            this.cbWriteWashLog.Text = "紀錄洗價Log(需重新啟動MC)";
            this.cbWriteWashLog.UseVisualStyleBackColor = true;
            this.cbWriteWashLog.CheckedChanged += new System.EventHandler(this.cbWriteWashLog_CheckedChanged);
            // 
            // btnLsCancel
            // 
            this.btnLsCancel.Enabled = false;
            this.btnLsCancel.Location = new System.Drawing.Point(186, 216);
            this.btnLsCancel.Name = "btnLsCancel";
            this.btnLsCancel.Size = new System.Drawing.Size(63, 27);
            this.btnLsCancel.TabIndex = 7;
            this.btnLsCancel.Text = "復原";
            this.btnLsCancel.UseVisualStyleBackColor = true;
            this.btnLsCancel.Click += new System.EventHandler(this.btnLsCancel_Click);
            // 
            // btnLsSave
            // 
            this.btnLsSave.Enabled = false;
            this.btnLsSave.Location = new System.Drawing.Point(117, 216);
            this.btnLsSave.Name = "btnLsSave";
            this.btnLsSave.Size = new System.Drawing.Size(63, 27);
            this.btnLsSave.TabIndex = 6;
            this.btnLsSave.Text = "儲存變更";
            this.btnLsSave.UseVisualStyleBackColor = true;
            this.btnLsSave.Click += new System.EventHandler(this.btnLsSave_Click);
            // 
            // btnFilePath
            // 
            this.btnFilePath.Location = new System.Drawing.Point(283, 20);
            this.btnFilePath.Name = "btnFilePath";
            this.btnFilePath.Size = new System.Drawing.Size(63, 23);
            this.btnFilePath.TabIndex = 2;
            this.btnFilePath.Text = "預覽";
            this.btnFilePath.UseVisualStyleBackColor = true;
            this.btnFilePath.Click += new System.EventHandler(this.btnFilePath_Click);
            // 
            // tbLogFilePath
            // 
            this.tbLogFilePath.Location = new System.Drawing.Point(17, 20);
            this.tbLogFilePath.Name = "tbLogFilePath";
            this.tbLogFilePath.Size = new System.Drawing.Size(260, 22);
            this.tbLogFilePath.TabIndex = 1;
            // 
            // udKeepDay
            // 
            this.udKeepDay.Location = new System.Drawing.Point(86, 130);
            this.udKeepDay.Name = "udKeepDay";
            this.udKeepDay.Size = new System.Drawing.Size(100, 22);
            this.udKeepDay.TabIndex = 5;
            this.udKeepDay.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 130);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "＊保留天數";
            // 
            // CommonSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(374, 291);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CommonSettingForm";
            this.Text = "【證】一般參數設定";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CommonSettingForm_FormClosing);
            this.Load += new System.EventHandler(this.CommonSettingForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.TabPage_Common.ResumeLayout(false);
            this.TabPage_Common.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udWashPriceRange)).EndInit();
            this.TabPage_Log.ResumeLayout(false);
            this.TabPage_Log.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udKeepDay)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage TabPage_Common;
        private System.Windows.Forms.TabPage TabPage_Log;
        private System.Windows.Forms.NumericUpDown udWashPriceRange;
        private System.Windows.Forms.CheckBox cbIsCheckWashPriceRange;
        private System.Windows.Forms.CheckBox cbChkOrderBfDisconn;
        private System.Windows.Forms.CheckBox cbDisconnectDeny;
        private System.Windows.Forms.NumericUpDown udKeepDay;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnFilePath;
        private System.Windows.Forms.TextBox tbLogFilePath;
        private System.Windows.Forms.Button btnCmCancel;
        private System.Windows.Forms.Button btnCmSave;
        private System.Windows.Forms.Button btnLsCancel;
        private System.Windows.Forms.Button btnLsSave;
        private System.Windows.Forms.CheckBox cbSendApp;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbWriteWashLog;
    }
}
