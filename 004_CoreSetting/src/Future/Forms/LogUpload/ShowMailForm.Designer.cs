namespace Core.Setting.Future.Forms.LogUpload
{
    partial class ShowMailForm
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該公開 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.rtxtMailContent = new System.Windows.Forms.RichTextBox();
            this.labMailCOntent1 = new System.Windows.Forms.Label();
            this.txtMailID = new System.Windows.Forms.TextBox();
            this.labMailID = new System.Windows.Forms.Label();
            this.btnRewrite = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rtxtMailContent
            // 
            this.rtxtMailContent.BackColor = System.Drawing.Color.White;
            this.rtxtMailContent.Location = new System.Drawing.Point(16, 78);
            this.rtxtMailContent.Name = "rtxtMailContent";
            this.rtxtMailContent.ReadOnly = true;
            this.rtxtMailContent.Size = new System.Drawing.Size(320, 199);
            this.rtxtMailContent.TabIndex = 11;
            this.rtxtMailContent.Text = "";
            // 
            // labMailCOntent1
            // 
            this.labMailCOntent1.AutoSize = true;
            this.labMailCOntent1.Font = new System.Drawing.Font("新細明體", 12F);
            this.labMailCOntent1.Location = new System.Drawing.Point(15, 50);
            this.labMailCOntent1.Name = "labMailCOntent1";
            this.labMailCOntent1.Size = new System.Drawing.Size(88, 16);
            this.labMailCOntent1.TabIndex = 10;
            this.labMailCOntent1.Text = "上傳內容：";
            // 
            // txtMailID
            // 
            this.txtMailID.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMailID.Location = new System.Drawing.Point(101, 22);
            this.txtMailID.Name = "txtMailID";
            this.txtMailID.ReadOnly = true;
            this.txtMailID.Size = new System.Drawing.Size(119, 15);
            this.txtMailID.TabIndex = 9;
            // 
            // labMailID
            // 
            this.labMailID.AutoSize = true;
            this.labMailID.Font = new System.Drawing.Font("新細明體", 12F);
            this.labMailID.Location = new System.Drawing.Point(23, 21);
            this.labMailID.Name = "labMailID";
            this.labMailID.Size = new System.Drawing.Size(72, 16);
            this.labMailID.TabIndex = 8;
            this.labMailID.Text = "郵件ID：";
            // 
            // btnRewrite
            // 
            this.btnRewrite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRewrite.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnRewrite.Location = new System.Drawing.Point(202, 284);
            this.btnRewrite.Name = "btnRewrite";
            this.btnRewrite.Size = new System.Drawing.Size(75, 23);
            this.btnRewrite.TabIndex = 7;
            this.btnRewrite.Text = "修改";
            this.btnRewrite.UseVisualStyleBackColor = true;
            this.btnRewrite.Click += new System.EventHandler(this.btnRewrite_Click);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(75, 284);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 6;
            this.button1.Text = "傳送";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // ShowMailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(351, 328);
            this.Controls.Add(this.rtxtMailContent);
            this.Controls.Add(this.labMailCOntent1);
            this.Controls.Add(this.txtMailID);
            this.Controls.Add(this.labMailID);
            this.Controls.Add(this.btnRewrite);
            this.Controls.Add(this.button1);
            this.Name = "ShowMailForm";
            this.Text = "ShowMailForm";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RichTextBox rtxtMailContent;
        private System.Windows.Forms.Label labMailCOntent1;
        private System.Windows.Forms.TextBox txtMailID;
        private System.Windows.Forms.Label labMailID;
        private System.Windows.Forms.Button btnRewrite;
        private System.Windows.Forms.Button button1;
    }
}
