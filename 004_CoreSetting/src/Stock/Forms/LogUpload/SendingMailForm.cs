namespace Core.Setting.Stock.Forms.LogUpload
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Net.Mail;
	using System.ComponentModel;

	/// <summary>
	/// Status window for one send. The meaning of the second button depends on the last state set.
	/// </summary>
	public class SendingMailForm : System.Windows.Forms.Form
	{
		private enuMailState state;
		private MailSender ms;
		
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnReWrite;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.RichTextBox rtxtSendResult;
		private System.Windows.Forms.Panel panel1;
		
		public SendingMailForm()
		{
			InitializeComponent();
		}
		 
		public SendingMailForm(MailSender mailState,string title)
		{
			InitializeComponent();
			this.ms = mailState;
			this.Text = title;
		}
		
		public void setState(enuMailState mailState)
		{
			this.setState(mailState,"");
		}
		
		/// <summary>
		/// Sending and success centre the single button. Cancel and Error move it aside and show
		/// the second button. Any other state only records the value.
		/// </summary>
		public void setState(enuMailState mailState,string strError)
		{
			this.BringToFront();
			this.state = mailState;
			if(mailState == enuMailState.Sending)
			{
				this.rtxtSendResult.Text = "傳送中........";
				btnCancel.Text = "取消";
				btnCancel.SetBounds(this.Width/2-btnCancel.Size.Width/2,btnCancel.Location.Y,btnCancel.Size.Width,btnCancel.Size.Height);
				this.btnReWrite.Visible = false;
			}
			else if(mailState == enuMailState.Susses)
			{
				rtxtSendResult.Text = string.Format("傳送成功，請用郵件單號{0}\n向{1}查詢處理結果 ",this.ms.mailID,this.ms.ServicerName);
				btnCancel.Text = "關閉";
				btnCancel.SetBounds(this.Width/2-btnCancel.Size.Width/2,btnCancel.Location.Y,btnCancel.Size.Width,btnCancel.Size.Height);
				this.btnReWrite.Visible = false;
			}
			else if(mailState == enuMailState.Cancel)
			{
				this.rtxtSendResult.Text = string.Format("[{0}] 取消傳送",this.ms.mailID);
				btnCancel.Text = "關閉";
				this.btnReWrite.Text = "重新填寫";
				btnCancel.SetBounds(162,92,btnCancel.Size.Width,btnCancel.Size.Height);
				this.btnReWrite.Visible = true;
			}
			else if(mailState == enuMailState.Error)
			{
				this.rtxtSendResult.Text = string.Format("[{0}]傳送失敗\n{1} ",this.ms.mailID,strError);
				btnCancel.Text = "關閉";
				this.btnReWrite.Text = "重新傳送";
				btnCancel.SetBounds(162,92,btnCancel.Size.Width,btnCancel.Size.Height);
				this.btnReWrite.Visible = true;
			}
		}
		
		/// <summary>
		/// In the Cancel state this reopens the report dialog through OpenDialog. In the Error
		/// state it resends with the same mailID. The window closes either way.
		/// </summary>
		void btnReWrite_Click(object sender, EventArgs e)
		{
			if(this.state == enuMailState.Cancel)
			{
				MethodInvoker updateUI = delegate
				{
					ms.CallUploadDlg();
				};
				this.Invoke(updateUI);
			}
			else if(this.state == enuMailState.Error)
			{
				MethodInvoker updateUI = delegate
				{
					this.ms.sendMail();
				};
				this.Invoke(updateUI);
			}
			this.Close();
		}
		
		/// <summary>
		/// While sending, this cancels and keeps the window open until the callback switches it to
		/// Cancel.
		/// </summary>
		void btnCancel_Click(object sender, EventArgs e)
		{
			if(this.state == enuMailState.Sending)
			{
				this.ms.sendCancel();
			}
			else
			{
				this.Close();
			}
			
		}
		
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
			this.btnReWrite = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.rtxtSendResult = new System.Windows.Forms.RichTextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnReWrite
			// 
			this.btnReWrite.Location = new System.Drawing.Point(48, 102);
			this.btnReWrite.Name = "btnReWrite";
			this.btnReWrite.Size = new System.Drawing.Size(75, 23);
			this.btnReWrite.TabIndex = 7;
			this.btnReWrite.Text = "重新輸入";
			this.btnReWrite.UseVisualStyleBackColor = true;
			this.btnReWrite.Click += new System.EventHandler(this.btnReWrite_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(165, 102);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "取消";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// rtxtSendResult
			// 
			this.rtxtSendResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.rtxtSendResult.BackColor = System.Drawing.Color.White;
			this.rtxtSendResult.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtxtSendResult.Font = new System.Drawing.Font("新細明體", 11F);
			this.rtxtSendResult.Location = new System.Drawing.Point(18, 16);
			this.rtxtSendResult.Name = "rtxtSendResult";
			this.rtxtSendResult.Size = new System.Drawing.Size(247, 55);
			this.rtxtSendResult.TabIndex = 4;
			this.rtxtSendResult.Text = "";
			// 
			// panel1
			// 
			this.panel1.AutoSize = true;
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.rtxtSendResult);
			this.panel1.Location = new System.Drawing.Point(2, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(283, 84);
			this.panel1.TabIndex = 8;
			// 
			// SendingMailForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(286, 133);
			this.Controls.Add(this.btnReWrite);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.panel1);
			this.Name = "SendingMailForm";
			this.Text = "SendingMailForm";
			this.TopMost = true;
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
