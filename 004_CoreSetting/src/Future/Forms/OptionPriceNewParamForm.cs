/*
 * Dialog for entering or editing a named parameter set of risk-free rate, buy volatility and sell
 * volatility. The four-argument constructor fills the fields and relabels the button for editing.
 * On confirm, the fields are checked in order. The first failure shows a message and leaves the
 * dialog open. On success, OnAdd is raised and DialogResult is set to OK, which closes a modal
 * dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Core.Setting.Future.Forms
{
    public class OptionPriceNewParamForm : Form
    {
        /// <summary>
        /// Receives the mode name and the three parsed numbers; an empty numeric field arrives as
        /// 0.
        /// </summary>
        public delegate void Add(string mode, double freeRate, double buyVol, double sellVol);
        public event Add OnAdd;

        public OptionPriceNewParamForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Numbers are shown with the current culture's ToString, and TryParse reads them back in
        /// the same culture.
        /// </summary>
        public OptionPriceNewParamForm(string mode, double risk, double buy, double sell) : this()
        {
            tbModeName.Text = mode;
            tbRiskFreeRate.Text = risk.ToString();
            tbBuyVolatility.Text = buy.ToString();
            tbSellVolatility.Text = sell.ToString();
            btnAdd.Text = "修改";
        }

        private void OptionPriceNewParanForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The mode name is checked only for being empty, so whitespace passes. A non-empty numeric
        /// field must parse and lie in 0 to 100 inclusive. "12.5" passes, "150" is rejected and ""
        /// yields 0.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            string mode = "";
            double risk=0;
            double buy=0;
            double sell=0;

            #region 將資料分配至變數，加入錯誤判斷

            if (tbModeName.Text == "")
            {
                MessageBox.Show("模組名稱不可為空");
                return;
            }
            mode = tbModeName.Text;

            if (tbRiskFreeRate.Text != "")
            {
                if(!double.TryParse(tbRiskFreeRate.Text, out risk))
                {
                    MessageBox.Show("零風險利率格式錯誤，請輸入數字");
                    return;
                }
                if (risk > 100 || risk < 0)
                {
                    MessageBox.Show("零風險利率格式錯誤，請輸入0~100之間的數字");
                    return;
                }
            }

            if (tbBuyVolatility.Text != "")
            {
                if (!double.TryParse(tbBuyVolatility.Text, out buy))
                {
                    MessageBox.Show("買進波動率格式錯誤，請輸入數字");
                    return;
                }

                if (buy > 100 || buy < 0)
                {
                    MessageBox.Show("買進波動率格式錯誤，請輸入0~100之間的數字");
                    return;
                }
            }
            if (tbSellVolatility.Text != "")
            {
                if (!double.TryParse(tbSellVolatility.Text, out sell))
                {
                    MessageBox.Show("賣出波動率格式錯誤，請輸入數字");
                    return;
                }
                if (sell > 100 || sell < 0)
                {
                    MessageBox.Show("賣出波動率格式錯誤，請輸入0~100之間的數字");
                    return;
                }
            }
            #endregion

            // Subscribers run before the dialog closes. With no subscriber nothing is raised, but
            // the dialog still returns OK.
            OnAdd?.Invoke(mode, risk, buy, sell);
            
            this.DialogResult = DialogResult.OK;
        }

        #region 介面配置

        private IContainer components = null;
        private TextBox tbModeName;
        private TextBox tbRiskFreeRate;
        private TextBox tbBuyVolatility;
        private Button btnAdd;
        private Button btnCancel;
        private Label label1;
        private Label label2;
        private Label label3;
        private TextBox tbSellVolatility;
        private Label label4;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The cancel button's DialogResult closes the dialog with Cancel without raising OnAdd.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbModeName = new TextBox();
            this.tbRiskFreeRate = new TextBox();
            this.tbBuyVolatility = new TextBox();
            this.btnAdd = new Button();
            this.btnCancel = new Button();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.tbSellVolatility = new TextBox();
            this.label4 = new Label();
            this.SuspendLayout();
            // 
            // tbModeName
            // 
            this.tbModeName.Location = new Point(103, 12);
            this.tbModeName.Name = "tbModeName";
            this.tbModeName.Size = new Size(169, 22);
            this.tbModeName.TabIndex = 0;
            // 
            // tbRiskFreeRate
            // 
            this.tbRiskFreeRate.Location = new Point(103, 96);
            this.tbRiskFreeRate.Name = "tbRiskFreeRate";
            this.tbRiskFreeRate.Size = new Size(169, 22);
            this.tbRiskFreeRate.TabIndex = 3;
            // 
            // tbBuyVolatility
            // 
            this.tbBuyVolatility.Location = new Point(103, 40);
            this.tbBuyVolatility.Name = "tbBuyVolatility";
            this.tbBuyVolatility.Size = new Size(169, 22);
            this.tbBuyVolatility.TabIndex = 1;
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = AnchorStyles.Bottom;
            this.btnAdd.Location = new Point(64, 135);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(75, 30);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "新增";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(145, 135);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 30);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(22, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(53, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "模組名稱";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(22, 99);
            this.label2.Name = "label2";
            this.label2.Size = new Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "零風險利率";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(22, 43);
            this.label3.Name = "label3";
            this.label3.Size = new Size(65, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "買進波動率";
            // 
            // tbSellVolatility
            // 
            this.tbSellVolatility.Location = new Point(103, 68);
            this.tbSellVolatility.Name = "tbSellVolatility";
            this.tbSellVolatility.Size = new Size(169, 22);
            this.tbSellVolatility.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(22, 71);
            this.label4.Name = "label4";
            this.label4.Size = new Size(65, 12);
            this.label4.TabIndex = 2;
            this.label4.Text = "賣出波動率";
            // 
            // OptionPriceNewParamForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(284, 177);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.tbSellVolatility);
            this.Controls.Add(this.tbBuyVolatility);
            this.Controls.Add(this.tbRiskFreeRate);
            this.Controls.Add(this.tbModeName);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionPriceNewParamForm";
            this.Text = "OptionPriceNewParanForm";
            this.TopMost = true;
            this.Load += new EventHandler(this.OptionPriceNewParanForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion 介面配置
    }
}
