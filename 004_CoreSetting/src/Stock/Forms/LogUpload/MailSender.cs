namespace Core.Setting.Stock.Forms.LogUpload
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.IO;
	using System.Net;
	using System.Net.Mail;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Windows.Forms;
	
	using Ionic.Zip;
	
	using Core.BaseBroker;
	using Core.BaseBroker.Attributes;
	using Core.Setting.Future.Forms.LogUpload;
	
	using ExtLib.TypeExt;
	
	using Microsoft.Win32;
	
	/// <summary>
	/// Packs recent logs into three inner archives named by mailID, bundles them into one archive
	/// named by the subject, starts the upload on its own thread and sends the report
	/// asynchronously. Progress is shown in SendingMailForm.
	/// </summary>
	public class MailSender
	{
		public MailAddressCollection mailTo;
		public MailAddressCollection cc;
		public MailAddressCollection bcc;
		private SmtpClient client;
		private SendingMailForm sld;
		
		/// <summary>
		/// Taken from the setting LogZipPath in setMailSender. The trailing separator is required
		/// because the archive paths are built by plain concatenation, not Path.Combine.
		/// </summary>
		private string zipPath = @"C:\temp\";
		private string strZipLogName_ = @"Test-12345678.zip";
		
		/// <summary>
		/// Values 0 to 3 select a named category; any other value, including the default 4, falls
		/// to the "other" text.
		/// </summary>
		internal int iCategoy = 4;
		private string logPath = "";
		
		private string MCzip;
		private string QMzip;
		private string Orderzip;
		
		private EBroker brokerName;
		public string name;
		public string telNumber;
		public string mailAddress;
		public string Salesperson;
		public string problemDiscript;
		public string mailSubject;
		public string mailID;
		public string ServicerName;//服務單位
		public string OrderComponentName;
		public MCKind mcKind;
		/// <summary>
		/// Supplies the SMTP server, the upload folder and the zip folder (HKCU\&lt;regPath&gt;).
		/// </summary>
		public BaseSetting Setting;
        
        public bool isOEM;
		
		public bool IsUploadScreen = true;
		/// <summary>
		/// Set to 1 to use the 64-bit registry key. Leaving it at -1 makes GetStartupPath return
		/// its argument, while GetAppLocalPath treats -1 like any non-1 value.
		/// </summary>
		public int iVersion_ = -1;
		
		private string problemCategory
		{
			get
			{
				switch (iCategoy)
				{
					case 0:  return "登入問題";
					case 1:  return "行情問題";
					case 2:  return "下單問題";
					case 3:  return "設定問題";
					default: return "其他問題";
				}
			}
		}
		
		
		
		public enuMailState mailState_ = enuMailState.None;
		public System.Text.StringBuilder mailContent = new   System.Text.StringBuilder();

		private string ZipPassword_ = string.Empty;
		private static Regex mailRegex = new Regex(@"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*",RegexOptions.IgnoreCase);
		public System.Drawing.Icon icon;
		
		public string frmTitle = "MultiCharts";
		
		public MailSender()
		{
			// Field initializers run before the constructor body, so mInvoker already exists here.
			// This creates its handle on the constructing thread.
			mInvoker.CreateControl();
		}
		
		/// <summary>
		/// The order matters. telNumber and iCategoy seed randNum, so they are set before mailID.
		/// mailID and OrderComponentName both feed the subject in setMailContent. A null tel throws
		/// in randNum, and null brokerTypes throws in setMailContent.
		/// </summary>
		public void setMailSender(string name, string tel, string mail, string salesperson,
		                          int categoy, MCKind kind, string discript,bool isUploadScreen,
		                          string logFilePath,string title,Type[] brokerTypes,System.Drawing.Icon ic,bool isoem)
		{
			this.name = name;
			this.telNumber = tel;
			this.mailAddress = mail;
			this.Salesperson = salesperson;
			this.iCategoy = categoy;
			this._needLogBrokers = brokerTypes;
			this.mcKind = kind;
			this.problemDiscript = discript;
			this.IsUploadScreen = isUploadScreen;
			// Pads to at least eight digits, e.g. 42 gives "00000042". Random.Next can return up
			// to ten digits, which are kept in full.
			this.mailID = string.Format("{0:00000000}", this.randNum());
			this.frmTitle = title;
			this.logPath = logFilePath;
            isOEM = isoem;
			
			this.setReceiver();
			this.setMailContent();
			this.icon = ic;
			this.zipPath = Setting.LogZipPath;
			// For example, mailID "00012345" gives C:\temp\00012345_MC.zip.
			this.MCzip = zipPath+mailID+"_MC.zip";
			this.QMzip = zipPath+mailID+"_QM.zip";
			this.Orderzip = zipPath+mailID+"_Order.zip";
			
			this.sld = new SendingMailForm(this,this.frmTitle);
			this.sld.Icon = ic;
			// Created here so that zipFile and sendMail can write into it.
			if(!Directory.Exists(zipPath))
				Directory.CreateDirectory(zipPath);
			
		}
		
		/// <summary>
		/// Returns false only when building or queuing the message throws. A packing failure only
		/// shows a message and the send still proceeds. True means queued, not delivered; the
		/// outcome arrives in SendCompletedCallback. Expects setMailSender, and normally zipFile,
		/// to have run first.
		/// </summary>
		public bool sendMail()
		{
			bool bOk = true;
			try
			{
				//uploading logs
				try
				{
					// The outer archive is named after the subject, so its file name carries the
					// component, category, user name and mailID.
					strZipLogName_ = zipPath + @mailSubject + @".zip";
					using (System.IO.FileStream fs = new System.IO.FileStream(strZipLogName_,System.IO.FileMode.OpenOrCreate))
					{
						using (ZipFile zip = new ZipFile(System.Text.Encoding.Default))
						{
						    zip.Password = (ZipPassword_ == string.Empty) ? string.Empty : ZipPassword_;
						    List<string> zipList = new List<string>();
						    // Only inner archives that exist are added, all under the "Log"
						    // folder, in the order Order, MC, QM.
						    if (File.Exists(Orderzip)) zipList.Add(Orderzip);
						    if (File.Exists(MCzip))zipList.Add(MCzip);
						    if (File.Exists(QMzip))zipList.Add(QMzip);
						        
						    // With no inner archive nothing is written, but the upload thread and
						    // the mail still start.
						    if(zipList.Count>0)
						    {
						    	foreach(string _zipFile in zipList)
									zip.AddFile(_zipFile, "Log");
						    	
						    	zip.Save(fs);
						    }else
						    	MessageBox.Show("沒有可以上傳的Log檔",frmTitle);
						}
					}
				}catch(Exception e)
				{
					MessageBox.Show("Log檔壓縮Exception:" + e.Message,frmTitle);
				}
				
				// The upload runs on its own thread, and the mail is not held back until it
				// finishes.
				uploadingLogForm = new UploadingLogForm();
				uploadingLogForm.LogName = strZipLogName_;
				uploadingLogForm.FtpFolder = Setting.LogUploadFtp;
				Thread task = new Thread(uploadingLogForm.UploadFile);
				task.Start();
				MailAddress from = new MailAddress("logs@support.example", "FENVIVIA");
				MailMessage message = new MailMessage();
				message.From = from;
				
				foreach(MailAddress address in mailTo)
				{
					message.To.Add(address);
				}
				
				foreach(MailAddress address in cc)
				{
					message.CC.Add(address);
				}
				
				foreach(MailAddress address in bcc)
				{
					message.Bcc.Add(address);
				}
				
				// Replies from the service desk go to the user rather than the sending account. An
				// invalid user address throws here, which ends in the Error state and returns
				// false.
				MailAddress replyTo = new MailAddress(mailAddress,name);
				
				message.Subject = mailSubject;
				message.Body = this.mailContent.ToString();
				message.ReplyTo = replyTo;
				
				client = new SmtpClient(Setting.SmtpHost);
				client.UseDefaultCredentials = false;
				client.EnableSsl = Setting.SmtpEnableSsl;
				NetworkCredential credential = new NetworkCredential("logs@support.example","<SMTP_PASSWORD>" );     
				
				client.Port = Setting.SmtpPort;
				// Each call creates a new client, so a resend attaches exactly one handler to it.
				client.SendCompleted += new SendCompletedEventHandler(SendCompletedCallback);
				client.DeliveryMethod = SmtpDeliveryMethod.Network;
				
				// The cache offers the credential only for this host and port and only for the
				// "login" mechanism.
				CredentialCache cache = new CredentialCache();
				cache.Add(client.Host, client.Port, "login" , credential);
				
				client.Credentials = cache;
				
				// Comes back as e.UserState in SendCompletedCallback.
				string userState = mailID;
				client.SendAsync(message,userState);
				
				this.mailState_ = enuMailState.Sending;
				this.sld.setState(this.mailState_);
				this.sld.BringToFront();
				this.sld.Show();
			}catch(Exception e)
			{
				this.sld.setState(enuMailState.Error);
				MessageBox.Show(string.Format("郵件傳送失敗:\n{0}",e.Message),frmTitle);
				bOk = false;
			}
			
			return bOk;
		}
		
		private UploadingLogForm uploadingLogForm;
		/// <summary>
		/// Reads RootDirectory under the current user's key. When iVersion_ is -1, or the key or
		/// value is missing or empty, it returns the given path unchanged.
		/// </summary>
		public string GetStartupPath(string strStartupPath)
		{
			string strRegPath = "";
			RegistryKey keyApp = null;
			if (iVersion_ != -1)
			{
				if (iVersion_ == 1)
				{
					strRegPath = @"SOFTWARE\TS Support\MultiCharts64";
					
				}else
				{
					strRegPath = @"SOFTWARE\TS Support\MultiCharts";
				}
				keyApp = Registry.CurrentUser.OpenSubKey(strRegPath);
				if (null == keyApp)
					return strStartupPath;
				
				string m_strRootPath = keyApp.GetValue("RootDirectory", "").ToString();
                
				if (m_strRootPath == "")
					return strStartupPath;
				
				return m_strRootPath;
				
			} else {
				return strStartupPath;
			}
		}
		
		/// <summary>
		/// A path that already contains "TS Support" is returned as is. Otherwise this returns
		/// &lt;profile&gt;\Local\TS Support\&lt;exe name&gt;\&lt;ProductVersion&gt;\, where
		/// &lt;profile&gt; is Application.LocalUserAppDataPath cut before "Local\". It returns ""
		/// when that prefix, the registry value or the exe is missing.
		/// </summary>
		public string GetAppLocalPath(string strLocalUserAppDataPath)
		{
			if (!strLocalUserAppDataPath.Contains(@"TS Support"))
			{
				// The prefix comes from Application.LocalUserAppDataPath, not from the argument.
				int iPath = System.Windows.Forms.Application.LocalUserAppDataPath.IndexOf(@"Local\");
				
				if (iPath < 0){
					return "";
				}
				string tempUserAppDataPath = System.Windows.Forms.Application.LocalUserAppDataPath.Substring(0, iPath);
				
				string strRegPath = "";
				string stMainName = "";
				if (iVersion_ == 1)
				{
					stMainName = "MultiCharts64";
					strRegPath = @"SOFTWARE\TS Support\MultiCharts64";
				} else {
					stMainName = "MultiCharts";
					strRegPath = @"SOFTWARE\TS Support\MultiCharts";
				}
				RegistryKey keyApp = Registry.CurrentUser.OpenSubKey(strRegPath);
				if (null == keyApp)
					return "";
				
				string m_strRootPath = keyApp.GetValue("RootDirectory", "").ToString();
				if (m_strRootPath == "")
					return "";
				
				string m_strfilePath = string.Format("{0}\\{1}.exe",m_strRootPath,stMainName);
				if (false == File.Exists(m_strfilePath))
					return "";
				
				string strVersion = FileVersionInfo.GetVersionInfo(m_strfilePath).ProductVersion;
				string localAppdataPath =
					string.Format(@"{0}Local\TS Support\{1}\{2}\",
					              tempUserAppDataPath, stMainName, strVersion);
				return localAppdataPath;
			}
			return strLocalUserAppDataPath;
		}
		
		/// <summary>
		/// Writes the Order, MC and QM inner archives. Each has its own try, so a failure in one
		/// still leaves the others written. Must run after setMailSender, which sets the paths, and
		/// before sendMail.
		/// </summary>
		public void zipFile()
		{
			string m_strLocalUserAppDataPath = GetAppLocalPath(System.Windows.Forms.Application.LocalUserAppDataPath.ToString());
			string orderAppLocalPath = Path.Combine(m_strLocalUserAppDataPath, "Logs");
			string otherAppLocalPath = Path.Combine(Path.GetTempPath(), @"TS Support\Logs\TSSupplier");
			string BaseImpl = @"C:\BaseImp";
			
			// logPath must be a non-empty path. A freshly created folder simply yields no files.
			if (!Directory.Exists(this.logPath))
				Directory.CreateDirectory(this.logPath);
			
			string[] rawFiles = Directory.GetFiles(this.logPath,"*.log", SearchOption.AllDirectories);

			
			// A set, so a file found by more than one search is added once.
			HashSet<string> rawFileList = new HashSet<string>();
			
			Dictionary<string, HashSet<string>> brokerFileList = new Dictionary<string, HashSet<string>>();
            
			foreach(var file in getFilesInThreeDays(rawFiles))
			{
				rawFileList.Add(file);
			}

            // Only top-level files of any extension are taken, and errors here are ignored.
            if (Directory.Exists(BaseImpl))
			{
				try
				{
					string[] files = Directory.GetFiles(BaseImpl);
					foreach(var file in getFilesInThreeDays(files))
					{
						rawFileList.Add(file);
					}
				}catch{}
			}
			
			if (this._needLogBrokers != null && this._needLogBrokers.Length > 0)
			{
				foreach (var brokerType in this._needLogBrokers)
				{
					LogUploadAttribute attr = brokerType.GetAttribute<LogUploadAttribute>(false);
					// Broker types without LogUpload are skipped. If enumerating LogFiles throws,
					// the files gathered so far are kept, and a broker with none is skipped.
					if (attr != null)
					{
						HashSet<string> hs = new HashSet<string>();
						try
						{
							foreach (var item in attr.LogFiles)
							{
								hs.Add(item);
							}
						}
						catch
						{
						}
						if (hs.Count > 0)
						{
							DescriptionAttribute d = brokerType.GetAttribute<DescriptionAttribute>(false);
							string Description = d == null ? brokerType.Name : d.Description;
							// Descriptions must be distinct; Dictionary.Add throws on a duplicate
							// key, outside any try.
							brokerFileList.Add(Description, hs);
						}
					}
				}
			}
			try
			{
				using (System.IO.FileStream fs = new System.IO.FileStream(Orderzip,System.IO.FileMode.OpenOrCreate))
				{
					using (ZipFile zip = new ZipFile(System.Text.Encoding.Default))
					{
						HashSet<string> loginfiles = new HashSet<string>();
						HashSet<string> files = new HashSet<string>();
						foreach (var file in rawFileList)
						{
						    // A case-sensitive match anywhere in the full path sends the file to
						    // Log\Login. All other files go under Log.
						    if (file.Contains("login"))
						    {
						        if (loginfiles.Add(file))
						            zip.AddFile(file, @"Log\Login");
						    }
						    else if (files.Add(file))
						    {
						        zip.AddFile(file, "Log");
						    }
						}
			
						foreach (var pair in brokerFileList)
						{
						    // Each broker's files go under BrokerLog\<description>.
						    string path = System.IO.Path.Combine(@"BrokerLog", pair.Key);
						
						    foreach (var item in pair.Value)
						    {
						        zip.AddFile(item, path);
						    }
						}
						
						zip.Save(fs);
					}
			}
			}catch(Exception e)
			{
				MessageBox.Show("OrderLog檔壓縮Exception:" + e.Message,frmTitle);
			}
			
			try
			{
				using (System.IO.FileStream fs = new System.IO.FileStream(MCzip,System.IO.FileMode.OpenOrCreate))
				{
					using (ZipFile zip = new ZipFile(System.Text.Encoding.Default))
					{
						// Adds the whole folder regardless of file age. A missing folder throws
						// and is reported by the catch below.
						zip.AddDirectory(orderAppLocalPath, "MC");
						// In OEM mode only top-level zips that pass the age filter are added,
						// under MCZipFiles.
						if (isOEM) {
                            string mczipAppLocalPath = Path.Combine(GetAppLocalPath(System.Windows.Forms.Application.LocalUserAppDataPath.ToString()),"MCLogZip");
                            if(Directory.Exists(mczipAppLocalPath))
                            {
                                string[] mczipRawFiles = Directory.GetFiles(mczipAppLocalPath,"*.zip", SearchOption.TopDirectoryOnly);
                                List<string> mczipFiles = new List<string>();
                                mczipFiles = getFilesInThreeDays(mczipRawFiles);
                                zip.AddFiles(mczipFiles, "MCZipFiles");
                            }
						}
						zip.Comment = "This zip was created at " + System.DateTime.Now.ToString("G");
						
						zip.Save(fs);
					}
				}
			}catch(Exception e){
				MessageBox.Show("Multichart主程式Log檔壓縮Exception:" + e.Message,frmTitle);
			}
			
			try
			{
				using (System.IO.FileStream fs = new System.IO.FileStream(QMzip,System.IO.FileMode.OpenOrCreate))
				{
					using (ZipFile zip = new ZipFile(System.Text.Encoding.Default))
					{
						zip.AddDirectory(otherAppLocalPath, "QM");
						zip.Comment = "This zip was created at " + System.DateTime.Now.ToString("G");
						
						zip.Save(fs);
					}
				}
			}catch(Exception e)
			{
				MessageBox.Show("行情Log檔壓縮Exception:" + e.Message,frmTitle);
			}

		}
		
		/// <summary>
		/// Compares calendar dates only and keeps files whose difference from today is 0 to 3,
		/// which is four dates. If today is day D, files from D-3 to D are kept. A file stamped
		/// after today gives a negative difference and is dropped.
		/// </summary>
		private List<string> getFilesInThreeDays(string[] temp)
		{
			DateTime dt = DateTime.Now;
			
			List<string> result = new List<string>();
			foreach (var file in temp)
			{
				var fileTime = File.GetLastWriteTime(file).Date;

				var day = (dt.Date - fileTime).Days;
				
				if (day >= 0 && day < 4)
				{
					result.Add(file);
				}
			}
			
			return result;
		}
		
		public delegate void EventOpenDlg();
		public EventOpenDlg OpenDialog;
		/// <summary>
		/// Does nothing when no handler is subscribed.
		/// </summary>
		public void CallUploadDlg()
		{
			if (OpenDialog != null)
				OpenDialog();
		}
		
		/// <summary>
		/// SmtpClient may raise this off the UI thread. State is computed here and the window is
		/// updated through BeginInvoke on sld's thread. Cancelled is checked before Error.
		/// </summary>
		void SendCompletedCallback(object sender, AsyncCompletedEventArgs e)
		{
			string token = (string)e.UserState;
			
			if(e.Cancelled)
			{
				this.mailState_ = enuMailState.Cancel;
			}
			else if(e.Error != null)
			{
				this.mailState_ = enuMailState.Error;
			}
			else
			{
				this.mailState_ = enuMailState.Susses;
			}
			
			MethodInvoker updateUI = delegate
			{
				if(e.Error != null)
				{
					this.sld.setState(this.mailState_,e.Error.ToString());
				}else
				{
					this.sld.setState(this.mailState_);
				}
			};
			this.sld.BeginInvoke(updateUI);
		}
		
		
		/// <summary>
		/// Routes by mcKind, choosing the desk in To, the salesperson in CC for one kind, copies in
		/// Bcc and the archive password. A kind not listed leaves all three lists empty and the
		/// names and password unset.
		/// </summary>
		private void setReceiver()
		{
			this.mailTo = new MailAddressCollection();
			this.cc = new MailAddressCollection();
			this.bcc = new MailAddressCollection();
			this.mailTo.Clear();
			this.cc.Clear();
			this.bcc.Clear();
			// An 8-byte pointer means the process runs as 64-bit.
			string runType = IntPtr.Size == 8 ? "x64" : "x86";
			switch(this.mcKind)
			{
				case MCKind.Retail:
				case MCKind.OverseasSelfServer:
					this.ServicerName = "凱衛資訊";
					switch (brokerName)
					{
						case EBroker.Capital:
							this.OrderComponentName = string.Format("群益零售{0}", runType);
							break;
						case EBroker.CapitalSGX:
							this.OrderComponentName = string.Format("群益SGX零售{0}", runType);
							break;
						case EBroker.CapitalSpeedy:
							this.OrderComponentName = string.Format("群益Speedy零售{0}", runType);
							break;
						case EBroker.Yuanta:
							this.OrderComponentName = string.Format("元大零售{0}", runType);
							break;
						case EBroker.Concord:
							this.OrderComponentName = string.Format("康和零售{0}", runType);
							break;
						case EBroker.ML:
							this.OrderComponentName = string.Format("元富HTS零售{0}", runType);
							break;
						case EBroker.Cathay:
							this.OrderComponentName = string.Format("國泰零售{0}", runType);
							break;
						case EBroker.Sors:
							this.OrderComponentName = string.Format("凱衛Sors下單{0}", runType);
							break;
						case EBroker.KGI:
							this.OrderComponentName = string.Format("凱基零售{0}", runType);
							break;
						case EBroker.President:
							this.OrderComponentName = string.Format("丙興零售{0}", runType);
							break;
						case EBroker.SelviNia:
							this.OrderComponentName = string.Format("乙豐零售{0}", runType);
							break;
						default:
							this.OrderComponentName = string.Format("MC零售版元件{0}", runType);
							break;
					}
					this.mailTo.Add(new MailAddress("service@support.example","凱衛資訊"));
					this.ZipPassword_ = "<ZIP_PASSWORD_RETAIL>";
					break;
				case MCKind.Capital:
					this.ServicerName = "群益期貨";
					this.OrderComponentName = string.Format("群益期貨{0}", runType);
					this.mailTo.Add(new MailAddress("mc-group@broker-a.example", "群益期貨"));
					if(!string.IsNullOrEmpty(this.Salesperson))
					{
						string[] mails = Salesperson.Split(';');
						for(int i=0;i<mails.Length;i++)
						{
							if (!string.IsNullOrEmpty(mails[i]) && mailRegex.IsMatch(mails[i]))
							{
								this.cc.Add(new MailAddress(mails[i],"營業員"));
							}
						}
					}
					this.bcc.Add(new MailAddress("service@support.example","凱衛資訊"));
					this.bcc.Add(new MailAddress("contact1@broker-a.example","林雅婷"));
					this.ZipPassword_ = "<ZIP_PASSWORD_CAPITAL>";
					break;
				case MCKind.Yuanta:
					this.ServicerName = "元大期貨";
					OrderComponentName = string.Format("元大期貨{0}", runType);
					this.mailTo.Add(new MailAddress("desk1@broker-b.example","元大期貨"));
					this.mailTo.Add(new MailAddress("desk2@broker-b.example","元大期貨"));
					this.bcc.Add(new MailAddress("service@support.example","凱衛資訊"));
					this.ZipPassword_ = "<ZIP_PASSWORD_OBBERA>";
					break;
				case MCKind.Concord:
					this.ServicerName = "康和期貨";
					this.OrderComponentName = string.Format("康和期貨{0}", runType);
					this.mailTo.Add(new MailAddress("mc@broker-c.example","康和期貨"));
					this.bcc.Add(new MailAddress("service@support.example","凱衛資訊"));
					this.ZipPassword_ = "<ZIP_PASSWORD_CONCORD>";
					break;
				case MCKind.Entrust:
					this.ServicerName = "乙豐期貨";
					this.OrderComponentName = string.Format("乙豐期貨{0}", runType);
					this.mailTo.Add(new MailAddress("mc@broker-d.example","乙豐期貨"));
					this.bcc.Add(new MailAddress("service@support.example","凱衛資訊"));
					this.ZipPassword_ = "<ZIP_PASSWORD_ENTRUST>";
					break;
				case MCKind.President:
					this.ServicerName = "丙興期貨";
					this.OrderComponentName = string.Format("丙興期貨{0}", runType);
					this.mailTo.Add(new MailAddress("mc@broker-e.example","丙興期貨"));
					this.bcc.Add(new MailAddress("service@support.example","凱衛資訊"));
					this.ZipPassword_ = "<ZIP_PASSWORD_UNIPRESIDENT>";
					break;
				case MCKind.KGI:
					this.ServicerName = "凱基期貨";
					this.OrderComponentName = string.Format("凱基期貨{0}", runType);
					this.mailTo.Add(new MailAddress("rd@broker-f.example","凱基期貨"));
					this.bcc.Add(new MailAddress("service@support.example","凱衛資訊"));
					this.ZipPassword_ = "<ZIP_PASSWORD_EVTAVIK>";
					break;
			}
		}
		
		/// <summary>
		/// Brokers without LogUpload are marked "(x)" and all are joined with ", ", e.g. "A, B(x)".
		/// The subject is component-category-name-mailID.
		/// </summary>
		private void setMailContent()
		{
			string StrBorkers = "";
			string strComma = "";
			foreach (var item in this._needLogBrokers)
			{
				LogUploadAttribute attr = item.GetAttribute<LogUploadAttribute>(false);
				DescriptionAttribute d = item.GetAttribute<DescriptionAttribute>(false);
				string Description = d == null ? item.Name : d.Description;
				if (attr == null)
				{
					StrBorkers += string.Format("{0}{1}(x)", strComma, Description);
				}
				else
				{
					StrBorkers += string.Format("{0}{1}", strComma, Description);
				}
				strComma = ", ";
			}
			// Cleared so that a second call rebuilds the body instead of appending to it.
			this.mailContent.Remove(0, this.mailContent.Length);
			mailSubject = string.Format("{0}-{1}-{2}-{3}", this.OrderComponentName,
			                            this.problemCategory, this.name, mailID);
			this.mailContent.Append("客戶名稱:"+name+"\n");
			this.mailContent.Append("連絡電話:"+telNumber+"\n");
			this.mailContent.Append("e-mail:"+this.mailAddress+"\n");
			this.mailContent.Append("營業員："+this.Salesperson+"\n");
			this.mailContent.Append("作業系統:"+Environment.OSVersion.ToString()+"\n");
			this.mailContent.Append("上傳券商(x無獨立Log):"+StrBorkers+"\n");
			this.mailContent.Append("問題類型:"+this.problemCategory+"\n");
			this.mailContent.Append("問題描述:\n");
			this.mailContent.Append(this.problemDiscript);
		}
		
		private int randNum()
		{
			// Casting Ticks to int keeps its low 32 bits, and the sum wraps on overflow in the
			// default unchecked context.
			int seed = ((int)DateTime.Now.Ticks+iCategoy+telNumber.GetHashCode());
			Random cRdm = new Random(seed);
			return cRdm.Next();
		}
		
		internal void sendCancel()
		{
			// Reached only from the window while in the Sending state, which sendMail sets after
			// creating client. The result arrives in SendCompletedCallback as Cancelled.
			client.SendAsyncCancel();
		}
		
		private Control mInvoker = new Control();
        private Type[] _needLogBrokers = new Type[0];
	}
}
