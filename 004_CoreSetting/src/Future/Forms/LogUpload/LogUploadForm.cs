/*
 * Shows a dialog that collects a contact's name, phone, e-mail, salesperson, problem category and
 * description, lets the user pick which futures broker types to include, and hands everything to a
 * MailSender to zip and send. Broker choices are wrapper models loaded from BrokerManager's future
 * type infos. A context menu is data-bound to those models, and the read-only broker text box
 * echoes the current selection. The constructor must set _setting before Initialize runs, because
 * Initialize passes the setting to the sender and builds the menu from the loaded models. Upload
 * validates the input, configures the sender, optionally previews, then zips and sends, and closes
 * with OK only when sending succeeds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Core.BaseBroker;
using Core.Setting.Stock.Forms.LogUpload;

namespace Core.Setting.Future.Forms.LogUpload
{

    /// <summary>
    /// 期貨Log上傳畫面
    /// </summary>
    public class LogUploadForm : Form
    {
        /// <summary>
        /// Wraps a BrokerTypeInfo with a Selected flag that raises PropertyChanged, so a menu
        /// item's Checked binding follows changes made in code by SelectAll and ClearAll.
        /// </summary>
        private class BrokerTypeInfoExtModel : INotifyPropertyChanged
        {
            private BrokerTypeInfo _info;
            private bool _selected;

            public string Name
            {
                get
                {
                    return _info.Name;
                }
            }

            public Type Type
            {
                get
                {
                    return _info.Type;
                }
            }

            public bool Selected
            {
                get
                {
                    return _selected;
                }

                // Raises the notification on every assignment, even when the value is unchanged.
                set
                {
                    _selected = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Selected"));
                    }
                }
            }

            public BrokerTypeInfoExtModel(BrokerTypeInfo info)
            {
                _info = info;
            }

            public event PropertyChangedEventHandler PropertyChanged;
        }


        private FutureSetting _setting;
        private MailSender mailSender = new MailSender();
        private MCKind mcKind;
        private string caption = ""; //使用者顯示於標題的前綴字串

        private string logPath = ""; //顯示Log路徑

        /// <summary>
        /// Write-only; a null or empty value falls back to the setting's DefaultLogPath, the same
        /// rule the constructor applies.
        /// </summary>
        internal string LogPath
        {
            set { logPath = string.IsNullOrEmpty(value) ? _setting.DefaultLogPath : value; }
        }

        /// <summary>
        /// Order follows FutureTypeInfos and decides both the menu order and the order of names in
        /// tbBroker.
        /// </summary>
        private List<BrokerTypeInfoExtModel> _models = new List<BrokerTypeInfoExtModel>();

        private ContextMenuStrip _menu = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtSalesperson;
        private System.Windows.Forms.Label labSalesperson;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.CheckBox cbDontShow;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnUpload;
        private System.Windows.Forms.RadioButton rbtOther;
        private System.Windows.Forms.RadioButton rbtSetup;
        private System.Windows.Forms.RadioButton rbtOrder;
        private System.Windows.Forms.RadioButton rbtQM;
        private System.Windows.Forms.RadioButton rbtLogin;
        private System.Windows.Forms.TextBox txtDescript;
        private System.Windows.Forms.TextBox txtTel;
        private System.Windows.Forms.TextBox txtMail;
        private System.Windows.Forms.RichTextBox txtName;
        private System.Windows.Forms.Label labDescript;
        private System.Windows.Forms.Label labCategory;
        private System.Windows.Forms.Label labTel;
        private System.Windows.Forms.Label labMail;
        private System.Windows.Forms.Label labName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbBroker;

        /// <summary>
        /// ToolStripMenuItem is a Component rather than a Control, so it has no DataBindings of its
        /// own; implementing IBindableComponent lets its Checked property bind to a model. The
        /// context and collection are created lazily on first access.
        /// </summary>
        private class BindableToolStripMenuItem : ToolStripMenuItem, IBindableComponent
        {
            private BindingContext bindingContext;
            private ControlBindingsCollection dataBindings;

            [Browsable(false)]
            public BindingContext BindingContext
            {
                get
                {
                    if (bindingContext == null)
                        bindingContext = new BindingContext();
                    return bindingContext;
                }
                set { bindingContext = value; }
            }

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            public ControlBindingsCollection DataBindings
            {
                get
                {
                    if (dataBindings == null)
                        dataBindings = new ControlBindingsCollection(this);
                    return dataBindings;
                }
            }
        }

        /// <summary>
        /// InitializeComponent must run first, because Initialize ends with PrintBrokerList, which
        /// writes into tbBroker.
        /// </summary>
        public LogUploadForm(FutureSetting setting)
        {
            InitializeComponent();
            _setting = setting;
            caption = this._setting.MCTPCaption;
            logPath = string.IsNullOrEmpty(_setting.LogPath) ? _setting.DefaultLogPath : _setting.LogPath;
            mcKind = _setting.MultiChartsKind;
            Initialize();
        }

        private void Initialize()
        {
            // The sender receives a delegate that shows this form modally, plus the same setting
            // object.
            mailSender.OpenDialog = () => ShowDialog();
            mailSender.Setting = _setting;

            // Models are loaded before the menu is built because each menu item binds to one
            // model.
            LoadBrokerList();
            InitializeContextMenu();
            PrintBrokerList();
        }

        private void InitializeContextMenu()
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Closing += OnMenuClosing;

            ToolStripMenuItem item;
            item = new ToolStripMenuItem("全選");
            item.Click += SelectAll;
            menu.Items.Add(item);

            item = new ToolStripMenuItem("全取消");
            item.Click += ClearAll;
            menu.Items.Add(item);

            var separator = new ToolStripSeparator();
            menu.Items.Add(separator);

            foreach (var m in _models)
            {
                var menuItem = new BindableToolStripMenuItem();
                menuItem.Text = m.Name;
                menuItem.CheckOnClick = true;
                // Two-way binding with OnPropertyChanged: a click (CheckOnClick) writes to the
                // model at once, and a model change updates Checked.
                menuItem.DataBindings.Add("Checked", m, "Selected", false,
                                          DataSourceUpdateMode.OnPropertyChanged);
                menuItem.Tag = m;
                // Each checked change rebuilds the text of tbBroker, whether it came from a click
                // or through the binding.
                menuItem.CheckedChanged += OnMenuItemCheckedChanged;
                menuItem.MouseEnter += (o, e) => menuItem.DropDown.AutoClose = false;
                menuItem.MouseLeave += (o, e) => menuItem.DropDown.AutoClose = true;

                menu.Items.Add(menuItem);
            }

            _menu = menu;
        }

        /// <summary>
        /// Cancels closing when the cause is an item click, so several brokers can be toggled in
        /// one visit. The Close() calls in SelectAll and ClearAll report a different reason, so
        /// they still close the menu.
        /// </summary>
        private void OnMenuClosing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
                e.Cancel = true;
        }

        private void OnMenuItemCheckedChanged(object sender, EventArgs e)
        {
            PrintBrokerList();
        }

        private void SelectAll(object sender, EventArgs e)
        {
            // Each assignment flows through the binding to Checked and fires
            // OnMenuItemCheckedChanged, so tbBroker is rebuilt once per model.
            foreach (var m in _models)
                m.Selected = true;
            _menu.Close();
        }

        private void ClearAll(object sender, EventArgs e)
        {
            foreach (var m in _models)
                m.Selected = false;
            _menu.Close();
        }

        private void LoadBrokerList()
        {
            _models.Clear();
            foreach (BrokerTypeInfo o in BrokerManager.Manager.FutureTypeInfos)
            {
                _models.Add(new BrokerTypeInfoExtModel(o));
            }

            // With exactly one broker type it is preselected, so the broker check in ValidateData
            // passes without opening the menu. With none, tbBroker stays empty and that check
            // always fails.
            if (_models.Count == 1)
            {
                _models[0].Selected = true;
            }
        }

        /// <summary>
        /// Joins the names of the selected models in list order; for example, with A and C selected
        /// out of A, B and C the text becomes "A, C". It becomes empty when nothing is selected.
        /// </summary>
        private void PrintBrokerList()
        {
            var b = new StringBuilder();
            var separator = "";
            foreach (var m in _models)
            {
                if (m.Selected)
                {
                    b.Append(separator);
                    b.Append(m.Name);
                    separator = ", ";
                }
            }

            tbBroker.Text = b.ToString();
        }

        private bool ValidateData()
        {
            // The pattern is not anchored, so IsMatch succeeds when any part of the text has the
            // shape of an address.
            Regex MailPattern = new Regex(@"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*", RegexOptions.IgnoreCase);

            // Checks run in a fixed order; the first failure shows its message, focuses the field
            // in question and stops.
            if (string.IsNullOrEmpty(txtName.Text))
            {
                MessageBox.Show("請輸入姓名", caption);
                txtName.Focus();
                return false;
            }
            else if (string.IsNullOrEmpty(txtTel.Text))
            {
                MessageBox.Show("請輸入聯絡電話", caption);
                txtTel.Focus();
                return false;
            }
            else if (string.IsNullOrEmpty(txtMail.Text))
            {
                MessageBox.Show("請輸入聯絡e-mail", caption);
                txtMail.Focus();
                return false;
            }
            else if (string.IsNullOrEmpty(txtDescript.Text))
            {
                MessageBox.Show("請輸入問題描述", caption);
                txtDescript.Focus();
                return false;
            }
            else if (!MailPattern.IsMatch(txtMail.Text) && !string.IsNullOrEmpty(txtMail.Text))
            {
                MessageBox.Show("輸入的郵件格式不符", caption);
                txtMail.Focus();
                return false;
            }
            else if (string.IsNullOrEmpty(tbBroker.Text))
            {
                MessageBox.Show("請至少選擇一家券商", caption);
                tbBroker.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps the checked category to a code: Login 0, QM 1, Order 2, Setup 3, and 4 otherwise,
        /// which covers rbtOther, the default.
        /// </summary>
        private int rbtCheck
        {
            get
            {
                if (rbtLogin.Checked)
                    return 0;
                else if (rbtQM.Checked)
                    return 1;
                else if (rbtOrder.Checked)
                    return 2;
                else if (rbtSetup.Checked)
                    return 3;
                else
                    return 4;
            }
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            bool isSendOK = true;

            if (ValidateData())
            {
                // Collects the Type of each selected model, in list order, for the sender.
                var brokerTypes = _models.Where(o => o.Selected).Select(o => o.Type).ToArray();

                // The last argument is true for every MCKind except Profession.
                mailSender.setMailSender(txtName.Text, txtTel.Text, txtMail.Text, txtSalesperson.Text,
                                         rbtCheck,
                                         mcKind, txtDescript.Text, false, logPath,
                                         caption, brokerTypes, Icon, (this.mcKind != MCKind.Profession));

                // If the sender reports it is already sending, the handler stops and the form
                // stays open.
                if (mailSender.mailState_ == Stock.Forms.LogUpload.enuMailState.Sending) return;

                //代表打開這個Dialog顯示信件內容，並沒有直接寄出。
                if (!cbDontShow.Checked)
                {
                    ShowMailForm dlg = new ShowMailForm() {Icon = this.Icon};
                    if (!dlg.ShowMailContent(this.mailSender, this.caption)) return;

                    mailSender.zipFile();
                    isSendOK = mailSender.sendMail();
                }
                else
                {
                    mailSender.zipFile();
                    isSendOK = mailSender.sendMail();
                }

                // On a failed send the form stays open with its input intact so the user can
                // retry.
                if (isSendOK)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Clears only the text fields and the category; broker selection and cbDontShow are left
        /// as they are.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            this.txtName.ResetText();
            this.txtMail.ResetText();
            this.txtTel.ResetText();
            this.txtDescript.ResetText();
            this.txtSalesperson.ResetText();
            this.rbtOther.Checked = true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// The button caption tells the user whether the next click sends directly or previews
        /// first.
        /// </summary>
        private void cbDontShow_CheckedChanged(object sender, EventArgs e)
        {
            if (cbDontShow.Checked)
                this.btnUpload.Text = "傳送";
            else this.btnUpload.Text = "預覽";
        }

        /// <summary>
        /// Opens the broker menu just below the text box, offset horizontally by the text length.
        /// With no broker types it shows a notice instead.
        /// </summary>
        private void tbBroker_MouseClick(object sender, MouseEventArgs e)
        {
            if (_models.Count > 0)
            {
                _menu.Show(this.tbBroker, this.tbBroker.TextLength, this.tbBroker.Height);
            }
            else MessageBox.Show("無券商Log需要額外上傳");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls. rbtOther starts checked, tbBroker is read-only with a hand cursor
        /// so it works as a click target for the menu, and the form stays on top of other windows.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtSalesperson = new System.Windows.Forms.TextBox();
            this.labSalesperson = new System.Windows.Forms.Label();
            this.btnReset = new System.Windows.Forms.Button();
            this.cbDontShow = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnUpload = new System.Windows.Forms.Button();
            this.rbtOther = new System.Windows.Forms.RadioButton();
            this.rbtSetup = new System.Windows.Forms.RadioButton();
            this.rbtOrder = new System.Windows.Forms.RadioButton();
            this.rbtQM = new System.Windows.Forms.RadioButton();
            this.rbtLogin = new System.Windows.Forms.RadioButton();
            this.txtDescript = new System.Windows.Forms.TextBox();
            this.txtTel = new System.Windows.Forms.TextBox();
            this.txtMail = new System.Windows.Forms.TextBox();
            this.txtName = new System.Windows.Forms.RichTextBox();
            this.labDescript = new System.Windows.Forms.Label();
            this.labCategory = new System.Windows.Forms.Label();
            this.labTel = new System.Windows.Forms.Label();
            this.labMail = new System.Windows.Forms.Label();
            this.labName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbBroker = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtSalesperson
            // 
            this.txtSalesperson.Location = new System.Drawing.Point(109, 87);
            this.txtSalesperson.Name = "txtSalesperson";
            this.txtSalesperson.Size = new System.Drawing.Size(196, 22);
            this.txtSalesperson.TabIndex = 23;
            // 
            // labSalesperson
            // 
            this.labSalesperson.AutoSize = true;
            this.labSalesperson.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.labSalesperson.Location = new System.Drawing.Point(24, 91);
            this.labSalesperson.Name = "labSalesperson";
            this.labSalesperson.Size = new System.Drawing.Size(88, 16);
            this.labSalesperson.TabIndex = 35;
            this.labSalesperson.Text = "營業員\u3000：";
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(172, 379);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 33);
            this.btnReset.TabIndex = 34;
            this.btnReset.Text = "重新輸入";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // cbDontShow
            // 
            this.cbDontShow.AutoSize = true;
            this.cbDontShow.Location = new System.Drawing.Point(27, 357);
            this.cbDontShow.Name = "cbDontShow";
            this.cbDontShow.Size = new System.Drawing.Size(108, 16);
            this.cbDontShow.TabIndex = 32;
            this.cbDontShow.Text = "不預覽直接傳送";
            this.cbDontShow.UseVisualStyleBackColor = true;
            this.cbDontShow.CheckedChanged += new System.EventHandler(this.cbDontShow_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(266, 379);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 33);
            this.btnCancel.TabIndex = 36;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnUpload
            // 
            this.btnUpload.Location = new System.Drawing.Point(78, 379);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Size = new System.Drawing.Size(75, 33);
            this.btnUpload.TabIndex = 33;
            this.btnUpload.Text = "預覽";
            this.btnUpload.UseVisualStyleBackColor = true;
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // rbtOther
            // 
            this.rbtOther.AutoSize = true;
            this.rbtOther.Checked = true;
            this.rbtOther.Font = new System.Drawing.Font("新細明體", 11F);
            this.rbtOther.Location = new System.Drawing.Point(351, 156);
            this.rbtOther.Name = "rbtOther";
            this.rbtOther.Size = new System.Drawing.Size(55, 19);
            this.rbtOther.TabIndex = 29;
            this.rbtOther.TabStop = true;
            this.rbtOther.Text = "其他";
            this.rbtOther.UseVisualStyleBackColor = true;
            // 
            // rbtSetup
            // 
            this.rbtSetup.AutoSize = true;
            this.rbtSetup.Font = new System.Drawing.Font("新細明體", 11F);
            this.rbtSetup.Location = new System.Drawing.Point(290, 156);
            this.rbtSetup.Name = "rbtSetup";
            this.rbtSetup.Size = new System.Drawing.Size(55, 19);
            this.rbtSetup.TabIndex = 28;
            this.rbtSetup.Text = "設定";
            this.rbtSetup.UseVisualStyleBackColor = true;
            // 
            // rbtOrder
            // 
            this.rbtOrder.AutoSize = true;
            this.rbtOrder.Font = new System.Drawing.Font("新細明體", 11F);
            this.rbtOrder.Location = new System.Drawing.Point(227, 156);
            this.rbtOrder.Name = "rbtOrder";
            this.rbtOrder.Size = new System.Drawing.Size(55, 19);
            this.rbtOrder.TabIndex = 27;
            this.rbtOrder.Text = "下單";
            this.rbtOrder.UseVisualStyleBackColor = true;
            // 
            // rbtQM
            // 
            this.rbtQM.AutoSize = true;
            this.rbtQM.Font = new System.Drawing.Font("新細明體", 11F);
            this.rbtQM.Location = new System.Drawing.Point(174, 156);
            this.rbtQM.Name = "rbtQM";
            this.rbtQM.Size = new System.Drawing.Size(55, 19);
            this.rbtQM.TabIndex = 26;
            this.rbtQM.Text = "行情";
            this.rbtQM.UseVisualStyleBackColor = true;
            // 
            // rbtLogin
            // 
            this.rbtLogin.AutoSize = true;
            this.rbtLogin.Font = new System.Drawing.Font("新細明體", 11F);
            this.rbtLogin.Location = new System.Drawing.Point(113, 156);
            this.rbtLogin.Name = "rbtLogin";
            this.rbtLogin.Size = new System.Drawing.Size(55, 19);
            this.rbtLogin.TabIndex = 24;
            this.rbtLogin.Text = "登入";
            this.rbtLogin.UseVisualStyleBackColor = true;
            // 
            // txtDescript
            // 
            this.txtDescript.Font = new System.Drawing.Font("新細明體", 11F);
            this.txtDescript.Location = new System.Drawing.Point(27, 222);
            this.txtDescript.Multiline = true;
            this.txtDescript.Name = "txtDescript";
            this.txtDescript.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescript.Size = new System.Drawing.Size(381, 107);
            this.txtDescript.TabIndex = 30;
            // 
            // txtTel
            // 
            this.txtTel.Location = new System.Drawing.Point(306, 15);
            this.txtTel.Name = "txtTel";
            this.txtTel.Size = new System.Drawing.Size(109, 22);
            this.txtTel.TabIndex = 18;
            // 
            // txtMail
            // 
            this.txtMail.Font = new System.Drawing.Font("新細明體", 10F);
            this.txtMail.Location = new System.Drawing.Point(109, 49);
            this.txtMail.Name = "txtMail";
            this.txtMail.Size = new System.Drawing.Size(303, 23);
            this.txtMail.TabIndex = 21;
            // 
            // txtName
            // 
            this.txtName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtName.Font = new System.Drawing.Font("新細明體", 10F);
            this.txtName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.txtName.Location = new System.Drawing.Point(109, 14);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(99, 23);
            this.txtName.TabIndex = 17;
            this.txtName.Text = "";
            // 
            // labDescript
            // 
            this.labDescript.AutoSize = true;
            this.labDescript.Font = new System.Drawing.Font("新細明體", 12F);
            this.labDescript.Location = new System.Drawing.Point(24, 191);
            this.labDescript.Name = "labDescript";
            this.labDescript.Size = new System.Drawing.Size(88, 16);
            this.labDescript.TabIndex = 25;
            this.labDescript.Text = "問題描述：";
            // 
            // labCategory
            // 
            this.labCategory.AutoSize = true;
            this.labCategory.Font = new System.Drawing.Font("新細明體", 12F);
            this.labCategory.Location = new System.Drawing.Point(24, 126);
            this.labCategory.Name = "labCategory";
            this.labCategory.Size = new System.Drawing.Size(88, 16);
            this.labCategory.TabIndex = 22;
            this.labCategory.Text = "券商\u3000\u3000：";
            // 
            // labTel
            // 
            this.labTel.AutoSize = true;
            this.labTel.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.labTel.Location = new System.Drawing.Point(212, 18);
            this.labTel.Name = "labTel";
            this.labTel.Size = new System.Drawing.Size(88, 16);
            this.labTel.TabIndex = 20;
            this.labTel.Text = "連絡電話：";
            // 
            // labMail
            // 
            this.labMail.AutoSize = true;
            this.labMail.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.labMail.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labMail.Location = new System.Drawing.Point(23, 53);
            this.labMail.Name = "labMail";
            this.labMail.Size = new System.Drawing.Size(91, 19);
            this.labMail.TabIndex = 19;
            this.labMail.Text = " E-Mail \u3000：";
            // 
            // labName
            // 
            this.labName.AutoSize = true;
            this.labName.Font = new System.Drawing.Font("新細明體", 12F);
            this.labName.Location = new System.Drawing.Point(24, 18);
            this.labName.Name = "labName";
            this.labName.Size = new System.Drawing.Size(88, 16);
            this.labName.TabIndex = 16;
            this.labName.Text = "姓名\u3000\u3000：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("新細明體", 12F);
            this.label1.Location = new System.Drawing.Point(24, 158);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 37;
            this.label1.Text = "問題類型：";
            // 
            // tbBroker
            // 
            this.tbBroker.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tbBroker.Font = new System.Drawing.Font("新細明體", 10F);
            this.tbBroker.Location = new System.Drawing.Point(109, 123);
            this.tbBroker.Name = "tbBroker";
            this.tbBroker.ReadOnly = true;
            this.tbBroker.Size = new System.Drawing.Size(299, 23);
            this.tbBroker.TabIndex = 38;
            this.tbBroker.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tbBroker_MouseClick);
            // 
            // LogUploadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(433, 431);
            this.Controls.Add(this.tbBroker);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSalesperson);
            this.Controls.Add(this.labSalesperson);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.cbDontShow);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnUpload);
            this.Controls.Add(this.rbtOther);
            this.Controls.Add(this.rbtSetup);
            this.Controls.Add(this.rbtOrder);
            this.Controls.Add(this.rbtQM);
            this.Controls.Add(this.rbtLogin);
            this.Controls.Add(this.txtDescript);
            this.Controls.Add(this.txtTel);
            this.Controls.Add(this.txtMail);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.labDescript);
            this.Controls.Add(this.labCategory);
            this.Controls.Add(this.labTel);
            this.Controls.Add(this.labMail);
            this.Controls.Add(this.labName);
            this.Name = "LogUploadForm";
            this.Text = "【期】Log上傳";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
