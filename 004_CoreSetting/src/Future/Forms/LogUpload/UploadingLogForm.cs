/*
 * Shows a progress window while it uploads one log file to an FTP folder, and closes itself when
 * the upload finishes. Set LogName and FtpFolder before calling UploadFile.
 */
using System;
using System.Windows.Forms;
using WinFormExtLib;

namespace Core.Setting.Future.Forms.LogUpload
{
    /// <summary>
    /// Log上傳進度Form
    /// </summary>
    public partial class UploadingLogForm : Form
    {
        /// <summary>
        /// 要上傳的log完整檔案路徑
        /// </summary>
        public string LogName = "";
        /// <summary>
        /// 上傳目的位置(資料夾)
        /// </summary>
        public string FtpFolder = "";
        /// <summary>
        /// 上傳log檔作業Form的建構子
        /// </summary>
        public UploadingLogForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 上傳Log
        /// </summary>
        public void UploadFile()
        {
            if (string.IsNullOrEmpty(LogName))
            {
                MessageBox.Show("找不到要上傳的Log檔", "Log上傳");
                return;
            }
            System.Net.FtpWebResponse ftpResponse = null;
            System.IO.Stream requestStream = null;
            System.IO.FileStream fileStream=null;

            //上傳者帳密
            string account = "<FTP_ACCOUNT>";
            string password = "<FTP_PASSWORD>";
            //上傳目的位置
            string ftpName = FtpFolder + System.IO.Path.GetFileName(LogName);

            try
            {
                System.Net.FtpWebRequest reqFTP = (System.Net.FtpWebRequest)System.Net.WebRequest.Create(ftpName);
                reqFTP.Credentials = new System.Net.NetworkCredential(account, password);
                reqFTP.Method = System.Net.WebRequestMethods.Ftp.UploadFile;
                requestStream = reqFTP.GetRequestStream();
                // FileMode.Open throws if the file is gone; the catch then shows the stack trace
                // and the form stays open.
                fileStream = System.IO.File.Open(LogName, System.IO.FileMode.Open);
                long size = fileStream.Length, length = 0;
                byte[] buffer = new byte[1024];
                int offset = 0;
                while (true)
                {
                    offset = fileStream.Read(buffer, 0, buffer.Length);
                    if (offset == 0) break;
                    requestStream.Write(buffer, 0, offset);
                    length += offset;
                    // Gives the percentage of bytes sent: for a 3000-byte file, the first
                    // 1024-byte chunk gives 34.1, shown as 34.
                    double dPercentage = (double)length / size * 100.0;
                    this.InvokeExt(() => { barProgress.Value = (int)dPercentage; });
                }
                this.InvokeExt(() => { barProgress.Value = barProgress.Maximum; });
                // The request stream is closed before GetResponse so the upload is finished.
                // LogName is then cleared, so a second call only reports that there is no file to
                // upload.
                requestStream.Close();
                LogName = "";
                ftpResponse = (System.Net.FtpWebResponse)reqFTP.GetResponse();

                Console.WriteLine("完成上傳檔案.");
                this.InvokeExt(() => { Close(); });
                  
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace.ToString());
            }
            finally
            {
                // Closing objects that were already closed in the try has no further effect.
                if (ftpResponse != null)
                    ftpResponse.Close();
                if (requestStream != null)
                    requestStream.Close();
                if (fileStream!=null)
                    fileStream.Close();
            }
            
        }  
   
    }
}
