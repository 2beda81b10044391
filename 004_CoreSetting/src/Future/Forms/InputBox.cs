/*
 * Shows a prompt with a title and description given by the caller, and passes the typed text to
 * OnOK subscribers when OK is pressed.
 */
using System;
using System.Windows.Forms;

namespace Core.Setting.Future.Forms
{
    public partial class InputBox : Form
    {
        public delegate void OK(string ModeName);
        public event OK OnOK;
        public InputBox(string title, string description)
        {
            InitializeComponent();
            SetText(title, description);
        }
        public void SetText(string title, string description)
        {
            this.Text = title;
            lbPrompt.Text = description;
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Null or empty text shows a message and skips OnOK, so subscribers never receive an
            // empty string.
            if (string.IsNullOrEmpty(edText.Text))
            {
                MessageBox.Show("請輸入有效的字串（不可為空白或空字串）");
                return;
            }
            OnOK?.Invoke(edText.Text);
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {

        }
    }
}
