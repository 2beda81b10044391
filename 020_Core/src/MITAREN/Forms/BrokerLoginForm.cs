/*
 * Shows a modal broker login dialog and hands back the login information returned by the broker
 * login object. On load it restores the remembered username and checkbox state from application
 * settings, fills the version labels from the broker object, and zips the local Logs folder into a
 * timestamped archive. Pressing Enter or clicking the login label runs CheckLogin, which stores a
 * successful result in _tmpLogin and closes the dialog. Once the dialog closes, ShowLoginDialog
 * saves or clears the remembered username and returns _tmpLogin, which stays null unless a login
 * succeeded.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;


using Ionic.Zip;

namespace MITAREN.Forms
{
    public partial class BrokerLoginForm : Form
    {
        private VALRIVIABrokerLogin _brokerLogin;
        private Core.BaseImplMCTP.OEM.OEMLoginInfo _tmpLogin;
        /// <summary>
        /// Server index passed to GetOEMLoginInformation: 0 for the main radio button, 1 for the
        /// simulation one, and 0 if neither is checked.
        /// </summary>
        public int ServerSelect { 
            get { 
                int i = 0;

                if (this.rbtnMain.Checked)
                {
                    i = 0;
                }
                else if (this.rbtnSim.Checked)
                {
                    i = 1;
                }

                return i; 
            } 
        }

        /// <summary>
        /// InitializeComponent runs before the null check, so the controls exist even when the
        /// constructor throws.
        /// </summary>
        public BrokerLoginForm(VALRIVIABrokerLogin brokerLogin)
        {
            InitializeComponent();

            if (brokerLogin == null)
                throw new ArgumentNullException(string.Format("{0} 不可為 Null", "brokerLogin"));

            _brokerLogin = brokerLogin;
        }

		private void BrokerLogin_Load(object sender, EventArgs e)
		{
			// These settings are written back in ShowLoginDialog after the dialog closes.
			this.chkSaveName.Checked = TELDEDEX.Properties.Settings.Default.CheckState;
			this.txtUsername.Text = TELDEDEX.Properties.Settings.Default.LoginUser;

            this.labMainVer.Text = _brokerLogin.MCVersion;
            this.labOrderVer.Text = _brokerLogin.BKVersion;
            this.labDatafeedVer.Text = _brokerLogin.DFVersion;

            // Runs on every load, so each opening of the dialog produces a fresh archive.
            ZipMClog();

            this.Activate();


		}

        protected override void OnShown(EventArgs e)
        {
            // Puts the caret after the restored username with nothing selected, e.g. a
            // five-character name gives SelectionStart 5.
            this.txtUsername.SelectionLength = 0;
            this.txtUsername.SelectionStart = this.txtUsername.Text.Length;

            base.OnShown(e);
        }

        public Core.BaseImplMCTP.OEM.OEMLoginInfo ShowLoginDialog()
        {
            try
            {
                // Blocks until the dialog closes, either through CheckLogin setting DialogResult
                // or through the Exit label.
                base.ShowDialog();

                // The settings are written however the dialog closed, including through Exit.
                if (this.chkSaveName.Checked)
                {
                    TELDEDEX.Properties.Settings.Default.CheckState = true;
                    TELDEDEX.Properties.Settings.Default.LoginUser = this.txtUsername.Text;
                    TELDEDEX.Properties.Settings.Default.Save();
                }
                else
                {
                    TELDEDEX.Properties.Settings.Default.CheckState = false;
                    TELDEDEX.Properties.Settings.Default.LoginUser = "";
                    TELDEDEX.Properties.Settings.Default.Save();
                }
            }
            catch (Exception ex)
            {
                // The error is only shown, and whatever _tmpLogin holds is still returned.
                MessageBox.Show(string.Format("無法完成登入程序: {0}", ex.Message));
            }
            return _tmpLogin;
        }

        /// <summary>
        ///  Please use ShowLoginDialog method to get login imformation
        /// </summary>
        [Obsolete("建議改使用 ShowLoginDialog 取得登入資訊")]
        new public DialogResult ShowDialog()
        {
            // Shows the dialog without saving settings or returning login information.
            return base.ShowDialog();
        }

        /// <summary>
        /// 紀錄mclog，MC系統錯誤訊息
        /// </summary>
        private void ZipMClog()
        {
            // One timestamp names both the archive file and the folder inside it, at minute
            // precision, e.g. 14:05 ends the name in "1405".
            DateTime today = DateTime.Now;

            string localAppAllUserDataPath = Path.Combine(Application.LocalUserAppDataPath.ToString(), "Logs");
            string zipFolderPath = Path.Combine(Application.LocalUserAppDataPath.ToString(), "MCLogZip");
            string zipFilePath = Path.Combine(zipFolderPath, string.Format("{0}.zip", today.ToString("yyyyMMddHHmm")));

            if (!Directory.Exists(zipFolderPath)) Directory.CreateDirectory(zipFolderPath);

            // A second opening within the same minute produces the same path, so the older archive
            // is replaced.
            if (File.Exists(zipFilePath)) File.Delete(zipFilePath);

            try
            {
                // If no Logs folder exists, no archive is written, although MCLogZip has already
                // been created.
                if (Directory.Exists(localAppAllUserDataPath))
                {
                    using (FileStream fsOut = new FileStream(zipFilePath, FileMode.OpenOrCreate))
                    {
                        using (ZipFile zip = new ZipFile(System.Text.Encoding.Default))
                        {
                            // The second argument places every entry under a timestamp-named
                            // folder inside the archive.
                            zip.AddDirectory(localAppAllUserDataPath, today.ToString("yyyyMMddHHmm"));
                            zip.Comment = "This zip was created at " + System.DateTime.Now.ToString("G");
                            zip.Save(fsOut);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is shown rather than thrown, so BrokerLogin_Load continues to
                // Activate.
                MessageBox.Show("MultichartLog檔壓縮Exception:" + ex.Message, "元大MultiCharts");
            }
        }

        private void CheckLogin()
        {
            string username = txtUsername.Text;
            string password = txtPassword.Text;

            // Returns with the dialog still open, so the user can fill in the missing field.
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                MessageBox.Show("請輸入登入帳號及密碼");
                return;
            }
 
            try
            {
                var login = _brokerLogin.GetOEMLoginInformation(username, password,this.ServerSelect);
                // Treats a null result and one without info as failures; a null result shows an
                // empty reason.
                if (login == null || login.HasInfo == false)
                {
                    MessageBox.Show(string.Format("登入失敗: {0}", login == null ? "" : login.ServerMsg));
                    return;
                }
                _tmpLogin = login;
                // Setting DialogResult on a modal form closes it and returns control to
                // ShowLoginDialog.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show("發生錯誤: " + ex.Message);
            }
        }

        private void BrokerLogin_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is the carriage return that the Enter key produces.
            if (e.KeyChar == (char)13)
            {
                CheckLogin();
            }
        }

        private void txtUsername_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the username box also tries to log in, so an empty password gets the
            // prompt.
            if (e.KeyCode == Keys.Return)
            {
                CheckLogin();
            }
        }

        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                CheckLogin();
            }
        }

        private void labelLogin_Click(object sender, EventArgs e)
        {
            CheckLogin();
            
        }

        private void labelLogin_MouseEnter(object sender, EventArgs e)
        {
            // Hover image; MouseLeave restores the normal image.
            this.labelLogin.Image = global::TELDEDEX.Properties.Resources.labelLogin2_Image;
        }

        private void labelLogin_MouseLeave(object sender, EventArgs e)
        {
            this.labelLogin.Image = global::TELDEDEX.Properties.Resources.labelLogin_Image;
        }

        private void labelExit_Click(object sender, EventArgs e)
        {
            // Closes without setting _tmpLogin, so ShowLoginDialog returns null if no login has
            // succeeded.
            this.Close();
        }

        private void labelExit_MouseMove(object sender, MouseEventArgs e)
        {
            this.labelExit.Image = global::TELDEDEX.Properties.Resources.labelExit2_Image;
        }

        private void labelExit_MouseLeave(object sender, EventArgs e)
        {
            this.labelExit.Image = global::TELDEDEX.Properties.Resources.labelExit_Image;
        }

        private void labelSetup_Click(object sender, EventArgs e)
        {
        }
    }
}
