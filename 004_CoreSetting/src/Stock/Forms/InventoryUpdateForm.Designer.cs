namespace Core.Setting.Stock.Forms
{
    partial class InventoryUpdateForm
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbInventoryUpdateHalfAuto = new System.Windows.Forms.RadioButton();
            this.rbInventoryUpdateAuto = new System.Windows.Forms.RadioButton();
            this.btnCsCancel = new System.Windows.Forms.Button();
            this.btnCsSave = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbInventoryUpdateHalfAuto);
            this.groupBox1.Controls.Add(this.rbInventoryUpdateAuto);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(322, 74);
            this.groupBox1.TabIndex = 44;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "＊庫存更新方式";
            // 
            // rbInventoryUpdateHalfAuto
            // 
            this.rbInventoryUpdateHalfAuto.AutoSize = true;
            this.rbInventoryUpdateHalfAuto.Location = new System.Drawing.Point(6, 43);
            this.rbInventoryUpdateHalfAuto.Name = "rbInventoryUpdateHalfAuto";
            this.rbInventoryUpdateHalfAuto.Size = new System.Drawing.Size(263, 16);
            this.rbInventoryUpdateHalfAuto.TabIndex = 3;
            this.rbInventoryUpdateHalfAuto.Text = "半自動：人工維護起始庫存 + 成交後更新庫存";
            this.rbInventoryUpdateHalfAuto.UseVisualStyleBackColor = true;
            // 
            // rbInventoryUpdateAuto
            // 
            this.rbInventoryUpdateAuto.AutoSize = true;
            this.rbInventoryUpdateAuto.Checked = true;
            this.rbInventoryUpdateAuto.Location = new System.Drawing.Point(6, 21);
            this.rbInventoryUpdateAuto.Name = "rbInventoryUpdateAuto";
            this.rbInventoryUpdateAuto.Size = new System.Drawing.Size(251, 16);
            this.rbInventoryUpdateAuto.TabIndex = 2;
            this.rbInventoryUpdateAuto.TabStop = true;
            this.rbInventoryUpdateAuto.Text = "全自動：連線時更新庫存 + 成交後更新庫存";
            this.rbInventoryUpdateAuto.UseVisualStyleBackColor = true;
            // 
            // btnCsCancel
            // 
            this.btnCsCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCsCancel.Enabled = false;
            this.btnCsCancel.Location = new System.Drawing.Point(173, 109);
            this.btnCsCancel.Name = "btnCsCancel";
            this.btnCsCancel.Size = new System.Drawing.Size(63, 27);
            this.btnCsCancel.TabIndex = 45;
            this.btnCsCancel.Text = "復原";
            this.btnCsCancel.UseVisualStyleBackColor = true;
            this.btnCsCancel.Click += new System.EventHandler(this.btnCsCancel_Click);
            // 
            // btnCsSave
            // 
            this.btnCsSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCsSave.Enabled = false;
            this.btnCsSave.Location = new System.Drawing.Point(104, 109);
            this.btnCsSave.Name = "btnCsSave";
            this.btnCsSave.Size = new System.Drawing.Size(63, 27);
            this.btnCsSave.TabIndex = 46;
            this.btnCsSave.Text = "儲存變更";
            this.btnCsSave.UseVisualStyleBackColor = true;
            this.btnCsSave.Click += new System.EventHandler(this.btnCsSave_Click);
            // 
            // InventoryUpdateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(354, 148);
            this.Controls.Add(this.btnCsCancel);
            this.Controls.Add(this.btnCsSave);
            this.Controls.Add(this.groupBox1);
            this.Name = "InventoryUpdateForm";
            this.Text = "【證】庫存更新方式";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.SwitchMonthForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbInventoryUpdateHalfAuto;
        private System.Windows.Forms.RadioButton rbInventoryUpdateAuto;
        private System.Windows.Forms.Button btnCsCancel;
        private System.Windows.Forms.Button btnCsSave;
    }
}
