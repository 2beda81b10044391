namespace Core.Setting.Future.Forms
{
    partial class BrokerConnectTimeJobFrom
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
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.dgvTimeJob = new System.Windows.Forms.DataGridView();
            this.colTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colJob = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTimeJob)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(197, 156);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(79, 38);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(112, 156);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(79, 38);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // dgvTimeJob
            // 
            this.dgvTimeJob.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTimeJob.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colTime,
            this.colJob});
            this.dgvTimeJob.Location = new System.Drawing.Point(7, 12);
            this.dgvTimeJob.Name = "dgvTimeJob";
            this.dgvTimeJob.RowTemplate.Height = 24;
            this.dgvTimeJob.Size = new System.Drawing.Size(269, 138);
            this.dgvTimeJob.TabIndex = 2;
            this.dgvTimeJob.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvTimeJob_CellValidated);
            // 
            // colTime
            // 
            this.colTime.HeaderText = "時間";
            this.colTime.Name = "colTime";
            // 
            // colJob
            // 
            this.colJob.HeaderText = "作業";
            this.colJob.Name = "colJob";
            this.colJob.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colJob.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colJob.Width = 120;
            // 
            // BrokerConnectTimeJobFrom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(283, 200);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.dgvTimeJob);
            this.Name = "BrokerConnectTimeJobFrom";
            this.Text = "Broker定時作業";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.dgvTimeJob)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.DataGridView dgvTimeJob;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTime;
        private System.Windows.Forms.DataGridViewComboBoxColumn colJob;
    }
}
