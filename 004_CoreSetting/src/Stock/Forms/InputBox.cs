using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Core.Setting.Stock.Forms
{
    /// <summary>
    /// Simple Class just to Input string.
    /// </summary>
    public partial class InputBox : Form
    {
        /// <summary>
        /// When pressed OK button, this event will be fired
        /// use this if you want to use this control to require some string.
        /// </summary>
        public delegate void OK(string ModeName);

        /// <summary>
        /// When pressed OK button, this event will be fired
        /// use this if you want to use this control to require some string.
        /// </summary>
        public event OK OnOK;

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="title">Text on the title bar</param>
        /// <param name="description">Description Text</param>
        public InputBox(string title, string description)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates lbPrompt.
            SetText(title, description);
        }

        /// <summary>
        /// Set Text
        /// </summary>
        public void SetText(string title, string description)
        {
            this.Text = title;
            lbPrompt.Text = description;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // OnOK is raised only for non-empty text. An empty box shows a message and raises
            // nothing.
            if (string.IsNullOrEmpty(edText.Text))
            { MessageBox.Show("請輸入有效的字串（不可為空白或空字串）"); return; }
            if (OnOK != null)
                OnOK(edText.Text);
        }

        /// <summary>
        /// Nothing is done here. The button's DialogResult of Cancel closes a modally shown box.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
        }
    }
}
