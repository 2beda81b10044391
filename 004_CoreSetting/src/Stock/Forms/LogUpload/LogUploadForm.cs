/*
 * Collects a user's contact details, a problem category, a description and a set of selected
 * brokers, validates them, and hands them to a MailSender that zips the logs and sends the mail.
 * The constructor reads the caption, the log path and the MultiCharts kind from StockSetting, then
 * Initialize builds one model per stock broker from BrokerManager. It also builds a context menu
 * whose check items are bound to those models, and writes the selected names into the read-only
 * tbBroker box. Every check change reprints that box, and its text is what validation uses to
 * require at least one broker. Uploading validates the input, optionally previews it in
 * ShowMailForm, then zips and sends, and closes with OK when sendMail returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Core.Setting.Future.Forms.LogUpload;

namespace Core.Setting.Stock.Forms.LogUpload {
    public partial class LogUploadForm : Form {
        /// <summary>
        /// Wraps a BrokerTypeInfo with a Selected flag, so a menu item can show and change whether
        /// that broker's log is included.
        /// </summary>
        class BrokerTypeInfoExtModel : System.ComponentModel.INotifyPropertyChanged {
            Core.BaseBroker.BrokerTypeInfo _info;
            bool _selected;

            public string Name => _info.Name;

            public Type Type => _info.Type;

            public bool Selected {
                get {
                    return _selected;
                }
                set {
                    _selected = value;
                    // PropertyChanged is raised on every set, even when the value is unchanged.
                    // The bound menu item listens for it to refresh Checked after SelectAll or
                    // ClearAll change the model directly.
                    this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Selected)));
                }
            }

            public BrokerTypeInfoExtModel(Core.BaseBroker.BrokerTypeInfo info) {
                _info = info;
            }

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        }

        MailSender mailSender = new MailSender();
        StockSetting _setting;
        string caption = "";
        string logPath = "";
        Core.BaseBroker.MCKind mcKind;
        List<BrokerTypeInfoExtModel> _models = new List<BrokerTypeInfoExtModel>();
        ContextMenuStrip _menu;

        /// <summary>
        /// ToolStripMenuItem does not derive from Control, so it has no data bindings of its own.
        /// Implementing IBindableComponent, with a BindingContext and ControlBindingsCollection
        /// created on first use, lets Checked be bound to a model's Selected.
        /// </summary>
        class BindableToolStripMenuItem : ToolStripMenuItem, IBindableComponent {
            BindingContext bindingContext;
            ControlBindingsCollection dataBindings;

            [System.ComponentModel.Browsable(false)]
            public BindingContext BindingContext {
                get {
                    if (bindingContext == null)
                        bindingContext = new BindingContext();
                    return bindingContext;
                }
                set {
                    bindingContext = value;
                }
            }

            [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
            public ControlBindingsCollection DataBindings {
                get {
                    if (dataBindings == null)
                        dataBindings = new ControlBindingsCollection(this);
                    return dataBindings;
                }
            }
        }

        public LogUploadForm(StockSetting setting) {
            InitializeComponent();
            _setting = setting;
            caption = _setting.MCTPCaption;
            // A null or empty LogPath falls back to DefaultLogPath. The LogPath setter below
            // applies the same rule to later assignments.
            logPath = string.IsNullOrEmpty(_setting.LogPath) ? _setting.DefaultLogPath : _setting.LogPath;
            mcKind = _setting.MultiChartsKind;
            Initialize();
        }

        internal string LogPath {
            set { logPath = string.IsNullOrEmpty(value) ? _setting.DefaultLogPath : value; }
        }

        void Initialize() {
            // Gives MailSender a callback that shows this form modally again.
            mailSender.OpenDialog = new MailSender.EventOpenDlg(() => {
                this.ShowDialog();
            });
            mailSender.Setting = _setting;
            // LoadBrokerList must run before InitializeContextMenu, because the menu gets one item
            // per model that exists at that moment. PrintBrokerList runs last so a preselected
            // single broker shows at once.
            LoadBrokerList();
            InitializeContextMenu();
            PrintBrokerList();
        }

        void InitializeContextMenu() {
            var menu = new ContextMenuStrip();
            menu.Closing += OnMenuClosing;
            var item = new ToolStripMenuItem("全選");
            item.Click += SelectAll;
            menu.Items.Add(item);
            var itemClear = new ToolStripMenuItem("全取消");
            itemClear.Click += ClearAll;
            menu.Items.Add(itemClear);
            var separator = new ToolStripSeparator();
            menu.Items.Add(separator);
            foreach (var model in _models) {
                var subItem = new BindableToolStripMenuItem();
                subItem.Text = model.Name;
                subItem.CheckOnClick = true;
                // Two-way binding that updates on property change. A click toggles Checked through
                // CheckOnClick, which writes Selected, and setting Selected writes Checked back.
                // Either way CheckedChanged then reprints the list.
                subItem.DataBindings.Add(nameof(subItem.Checked), model, nameof(model.Selected), false, DataSourceUpdateMode.OnPropertyChanged);
                subItem.Tag = model;
                subItem.CheckedChanged += OnMenuItemCheckedChanged;
                subItem.MouseEnter += (o, e) => {
                    subItem.DropDown.AutoClose = false;
                };
                subItem.MouseLeave += (o, e) => {
                    subItem.DropDown.AutoClose = true;
                };
                menu.Items.Add(subItem);
            }
            _menu = menu;
        }

        /// <summary>
        /// Cancelling closes caused by item clicks keeps the menu open so several brokers can be
        /// toggled in one visit. SelectAll and ClearAll call _menu.Close() themselves, and that
        /// close has a different reason, so it is not cancelled.
        /// </summary>
        private void OnMenuClosing(object sender, ToolStripDropDownClosingEventArgs e) {
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
                e.Cancel = true;
        }

        void OnMenuItemCheckedChanged(object sender, EventArgs e) {
            PrintBrokerList();
        }

        void SelectAll(object sender, EventArgs e) {
            foreach (var model in _models) {
                model.Selected = true;
            }
            _menu.Close();
        }
        void ClearAll(object sender, EventArgs e) {
            foreach (var model in _models) {
                model.Selected = false;
            }
            _menu.Close();
        }

        void LoadBrokerList() {
            _models.Clear();
            foreach (var item in Core.BaseBroker.BrokerManager.Manager.StockTypeInfos) {
                _models.Add(new BrokerTypeInfoExtModel(item));
            }
            // With exactly one broker it is selected up front, so tbBroker is filled and the
            // broker check in ValidateData passes without opening the menu.
            if (_models.Count == 1)
                _models[0].Selected = true;
        }
        /// <summary>
        /// Joins the selected names with ", ". cot is empty before the first name, so with A, B and
        /// C where A and C are selected the box shows "A, C".
        /// </summary>
        void PrintBrokerList() {
            StringBuilder sb = new StringBuilder();
            string cot = "";
            foreach (var model in _models) {
                if (!model.Selected)
                    continue;
                sb.Append(cot);
                sb.Append(model.Name);
                cot = ", ";
            }
            tbBroker.Text = sb.ToString();
        }

        bool ValidateData() {
            Regex regMail = new Regex(@"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*", RegexOptions.IgnoreCase);
            if (string.IsNullOrEmpty(txtName.Text)) {
                MessageBox.Show("請輸入姓名", caption);
                txtName.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(txtTel.Text)) {
                MessageBox.Show("請輸入聯絡電話", caption);
                txtTel.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(txtMail.Text)) {
                MessageBox.Show("請輸入聯絡e-mail", caption);
                txtMail.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(txtDescript.Text)) {
                MessageBox.Show("請輸入問題描述", caption);
                txtDescript.Focus();
                return false;
            }
            if (regMail.IsMatch(txtMail.Text) == false && !string.IsNullOrEmpty(txtMail.Text)) {
                MessageBox.Show("輸入的郵件格式不符", caption);
                txtMail.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(tbBroker.Text)) {
                MessageBox.Show("請至少選擇一家券商", caption);
                tbBroker.Focus();
                return false;
            }
            return true;
        }

        private void btnUpload_Click(object sender, EventArgs e) {
            // Starts true and takes sendMail's result. The form closes with OK only while it is
            // true, so a false result leaves the form open.
            bool impossible2Support = true;
            if (ValidateData()) {
                // This query is lazy and is evaluated by ToArray when the call is made, capturing
                // the selection at that moment.
                var types = _models.Where(o => o.Selected).Select(o => o.Type);

                mailSender.setMailSender(txtName.Text, txtTel.Text, txtMail.Text, txtSalesperson.Text,
                    rbtCheck, mcKind, txtDescript.Text, false, logPath, caption, types.ToArray(), this.Icon,
                    mcKind != Core.BaseBroker.MCKind.Profession);
                // If the sender is already sending, the click does nothing.
                if (mailSender.mailState_ != enuMailState.Sending) {
                    if (!cbDontShow.Checked) {
                        ShowMailForm showMailForm = new ShowMailForm();
                        showMailForm.Icon = Icon;
                        // If the preview returns false, the method returns before anything is
                        // zipped or sent.
                        if (!showMailForm.ShowMailContent(mailSender, caption))
                            return;
                        mailSender.zipFile();
                        impossible2Support = mailSender.sendMail();
                    }
                    else {
                        mailSender.zipFile();
                        impossible2Support = mailSender.sendMail();
                    }

                    if (impossible2Support) {
                        DialogResult = System.Windows.Forms.DialogResult.OK;
                        Close();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the text fields and resets the category to Other. Broker selection and cbDontShow
        /// are left unchanged.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e) {
            txtName.ResetText();
            txtMail.ResetText();
            txtTel.ResetText();
            txtDescript.ResetText();
            txtSalesperson.ResetText();
            rbtOther.Checked = true;
        }

        void btnCancel_Click(object sender, EventArgs e) {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void cbDontShow_CheckedChanged(object sender, EventArgs e) {
            if (cbDontShow.Checked) {
                btnUpload.Text = "傳送";
            }
            else {
                btnUpload.Text = "預覽";
            }
        }

        /// <summary>
        /// Maps the checked radio button to an enuProblem value, with Other as the fallback when
        /// none of the four others is checked.
        /// </summary>
        int rbtCheck {
            get {
                if (rbtLogin.Checked) return (int)enuProblem.login;
                else if (rbtQM.Checked) return (int)enuProblem.quotation;
                else if (rbtOrder.Checked) return (int)enuProblem.order;
                else if (rbtSetup.Checked) return (int)enuProblem.setting;
                else return (int)enuProblem.other;
            }
        }

        /// <summary>
        /// Opens the broker menu just below the box, using the text's character count as the x
        /// offset. With no brokers it only shows a message.
        /// </summary>
        private void tbBroker_MouseClick(object sender, MouseEventArgs e) {
            if (_models.Count > 0) {
                _menu.Show(tbBroker, tbBroker.TextLength, tbBroker.Height);
            }
            else {
                MessageBox.Show("無券商Log需要額外上傳");
            }
        }
    }
}
