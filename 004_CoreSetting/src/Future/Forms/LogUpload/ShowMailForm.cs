/*
 * Shows a mail's ID and content read-only in a modal dialog and reports whether the user chose to
 * send it.
 */
using System;
using System.Windows.Forms;
using Core.Setting.Stock.Forms.LogUpload;

namespace Core.Setting.Future.Forms.LogUpload
{
    /// <summary>
    /// Log上傳發信顯示信件內容Form
    /// </summary>
    public partial class ShowMailForm : Form
    {
        /// <summary>
        /// Log上傳發信顯示信件內容Form建構子
        /// </summary>
        public ShowMailForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 顯示傳送郵件內容
        /// </summary>
        /// <param name="ms">郵件結構</param>
        /// <param name="title">視窗標題</param>
        /// <returns>false 為<see cref="btnRewrite"/>按鈕，true 為<see cref="button1"/>按鈕</returns>
        public bool ShowMailContent(MailSender ms, string title)
        {
            txtMailID.Text = ms.mailID;
            rtxtMailContent.Text = ms.mailContent.ToString();
            this.Text = title;
            // Blocks until the dialog closes. The send button carries DialogResult.OK and the edit
            // button Cancel, so only the send button returns true; closing the window any other
            // way returns false.
            ShowDialog();
            if (this.DialogResult == DialogResult.OK) return true;
            else return false;
        }

        private void button1_Click(object sender, EventArgs e)
        {


        }

        private void btnRewrite_Click(object sender, EventArgs e)
        {
        }
        
      
    }
}
