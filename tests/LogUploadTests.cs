using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Core.BaseBroker;
using Core.Setting;
using Core.Setting.Stock.Forms.LogUpload;
using Ionic.Zip;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class LogUploadTests
    {
        /// <summary>Plain SMTP on loopback (no AUTH, no STARTTLS); refuses the first Refuse sessions, keeps the last mail.</summary>
        sealed class SmtpReceiver : IDisposable
        {
            readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            public int Refuse, Sessions;
            public readonly List<string> Rcpt = new List<string>();
            public string Data;
            public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;
            public SmtpReceiver() { _listener.Start(); new Thread(Run) { IsBackground = true }.Start(); }
            void Run()
            {
                try
                {
                    while (true)
                        using (var client = _listener.AcceptTcpClient())
                        {
                            client.ReceiveTimeout = 30000;
                            var r = new StreamReader(client.GetStream(), Encoding.UTF8);
                            var w = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                            if (++Sessions <= Refuse) { w.WriteLine("421 service not available"); continue; }
                            w.WriteLine("220 localhost");
                            string line;
                            while ((line = r.ReadLine()) != null)
                            {
                                string cmd = line.Split(' ')[0].ToUpperInvariant();
                                if (cmd == "RCPT") Rcpt.Add(line.Substring(line.IndexOf(':') + 1).Trim());
                                if (cmd == "DATA")
                                {
                                    w.WriteLine("354 end with .");
                                    var sb = new StringBuilder();
                                    while ((line = r.ReadLine()) != null && line != ".")
                                        sb.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                                    Data = sb.ToString();
                                }
                                if (cmd == "QUIT") { w.WriteLine("221 bye"); break; }
                                w.WriteLine("250 OK");
                            }
                        }
                }
                catch (Exception) { }
            }
            public void Dispose() { _listener.Stop(); }
        }

        /// <summary>Passive-mode FTP on loopback that keeps the last stored file.</summary>
        sealed class FtpReceiver : IDisposable
        {
            readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            public int Uploads;
            public string FileName;
            public byte[] File;
            public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;
            public FtpReceiver() { _listener.Start(); new Thread(Run) { IsBackground = true }.Start(); }
            void Run()
            {
                try
                {
                    while (true)
                        using (var client = _listener.AcceptTcpClient())
                        {
                            client.ReceiveTimeout = 30000;
                            var r = new StreamReader(client.GetStream(), Encoding.UTF8);
                            var w = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                            TcpListener data = null;
                            w.WriteLine("220 ready");
                            string line;
                            while ((line = r.ReadLine()) != null && !line.StartsWith("QUIT"))
                            {
                                string cmd = line.Split(' ')[0].ToUpperInvariant();
                                switch (cmd)
                                {
                                    case "USER": w.WriteLine("331 password"); break;
                                    case "PASS": w.WriteLine("230 logged in"); break;
                                    case "PWD": w.WriteLine("257 \"/\""); break;
                                    case "EPSV": w.WriteLine("500 use PASV"); break;
                                    case "PASV":
                                        data = new TcpListener(IPAddress.Loopback, 0);
                                        data.Start();
                                        int p = ((IPEndPoint)data.LocalEndpoint).Port;
                                        w.WriteLine($"227 Entering Passive Mode (127,0,0,1,{p / 256},{p % 256})");
                                        break;
                                    case "STOR":
                                        w.WriteLine("150 open");
                                        var ms = new MemoryStream();
                                        using (var d = data.AcceptTcpClient()) d.GetStream().CopyTo(ms);
                                        data.Stop();
                                        FileName = line.Substring(5);
                                        File = ms.ToArray();
                                        Uploads++;
                                        w.WriteLine("226 stored");
                                        break;
                                    default: w.WriteLine("200 OK"); break;
                                }
                            }
                            w.WriteLine("221 bye");
                        }
                }
                catch (Exception) { }
            }
            public void Dispose() { _listener.Stop(); }
        }

        static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);

        /// <summary>Joins RFC 2047 words (UTF-8, B or Q) back into text.</summary>
        static string DecodeHeader(string value)
        {
            var bytes = new List<byte>();
            foreach (Match m in Regex.Matches(value, @"=\?utf-8\?([BQ])\?([^?]*)\?=", RegexOptions.IgnoreCase))
            {
                string w = m.Groups[2].Value;
                if (m.Groups[1].Value.ToUpperInvariant() == "B") bytes.AddRange(Convert.FromBase64String(w));
                else
                    for (int i = 0; i < w.Length; i++)
                        if (w[i] == '=') { bytes.Add(Convert.ToByte(w.Substring(i + 1, 2), 16)); i += 2; }
                        else bytes.Add((byte)(w[i] == '_' ? ' ' : w[i]));
            }
            return bytes.Count > 0 ? Encoding.UTF8.GetString(bytes.ToArray()) : value.Trim();
        }

        static bool Unlocked(string path)
        {
            try { using (System.IO.File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) return true; }
            catch (IOException) { return false; }
        }

        static byte[] Entry(ZipFile zip, string suffix, string password = null)
        {
            var entry = zip.Entries.Single(e => e.FileName.EndsWith(suffix));
            var ms = new MemoryStream();
            if (password == null) entry.Extract(ms); else entry.ExtractWithPassword(ms, password);
            return ms.ToArray();
        }

        /// <summary>
        /// Points the mail setting of a fresh registry root at the receivers and writes three logs,
        /// one of them four days old.
        /// </summary>
        static string Prepare(SmtpReceiver smtp, FtpReceiver ftp, out string logDir)
        {
            string root = @"Software\SettingsBTests\LogUpload" + Guid.NewGuid().ToString("N");
            logDir = Path.Combine(Path.GetTempPath(), "sbLogUpload" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(logDir, "day"));
            System.IO.File.WriteAllText(Path.Combine(logDir, "day", "order.log"), "today order line");
            System.IO.File.WriteAllText(Path.Combine(logDir, "login.log"), "today login line");
            string old = Path.Combine(logDir, "old.log");
            System.IO.File.WriteAllText(old, "four days old");
            System.IO.File.SetLastWriteTime(old, DateTime.Now.AddDays(-4));
            // The packer zips the host's log folders whole and reports a missing one. Here the host's
            // folder resolves to "Logs" beside the process.
            Directory.CreateDirectory("Logs");
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), @"TS Support\Logs\TSSupplier"));
            using (var key = Registry.CurrentUser.CreateSubKey(root))
            {
                key.SetValue("LogPath", logDir);
                key.SetValue("LogZipPath", Path.Combine(logDir, "zip") + Path.DirectorySeparatorChar);
                key.SetValue("SmtpHost", "127.0.0.1");
                key.SetValue("SmtpPort", smtp.Port);
                key.SetValue("SmtpEnableSsl", false);
                key.SetValue("LogUploadFtp", $"ftp://127.0.0.1:{ftp.Port}/AppLogs/");
            }
            // As the plug-in registers its broker before the settings are built.
            BrokerManager.Manager.RegisterFutureBroker(typeof(TelmeTro.TelmeTro));
            return root;
        }

        /// <summary>
        /// Builds the future setting, opens the upload form from its tray menu, fills it in and sends
        /// without preview; then runs the UI loop until done (called on the UI thread) holds.
        /// </summary>
        static MailSender Upload(string root, string logDir, Func<MailSender, bool> done)
        {
            Exception error = null;
            MailSender sender = null;
            var ui = new Thread(() =>
            {
                // Mono posts every forms context to the first UI thread of the process, so the mail's
                // completion is left to the thread pool here; the forms marshal it themselves.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                try
                {
                    var setting = new FutureSetting(MCKind.Capital, root, "LogUploadTest", logDir);
                    Form form = null;
                    var timer = new System.Windows.Forms.Timer { Interval = 200 };
                    timer.Tick += (s, e) =>
                    {
                        form = Application.OpenForms.OfType<Core.Setting.Future.Forms.LogUpload.LogUploadForm>().FirstOrDefault(f => f.Visible);
                        if (form == null) return;
                        timer.Stop();
                        Field<Control>(form, "txtName").Text = "Tester";
                        Field<Control>(form, "txtTel").Text = "0212345678";
                        Field<Control>(form, "txtMail").Text = "tester@example.com";
                        Field<Control>(form, "txtDescript").Text = "order rejected";
                        Field<RadioButton>(form, "rbtOrder").Checked = true;
                        Field<CheckBox>(form, "cbDontShow").Checked = true;
                        Field<Button>(form, "btnUpload").PerformClick();
                    };
                    timer.Start();
                    // The tray menu item opens the upload form modally; it closes once the mail is queued.
                    Field<ToolStripMenuItem>(setting, "nmLogUpload").PerformClick();
                    sender = Field<MailSender>(form, "mailSender");
                    for (var until = DateTime.Now.AddSeconds(60); DateTime.Now < until && !done(sender);)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    Field<Form>(sender, "sld").Close();
                    Field<NotifyIcon>(setting, "nIcon").Visible = false;
                }
                catch (Exception ex) { error = ex; }
                finally { WindowsFormsSynchronizationContext.AutoInstall = true; }
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(ui.Join(90000), "the log upload did not finish");
            Assert.Null(error);
            return sender;
        }

        [Fact]
        public void LogUploadMailReachesReceiverWithZippedLogs()
        {
            using (var smtp = new SmtpReceiver())
            using (var ftp = new FtpReceiver())
            {
                string root = Prepare(smtp, ftp, out string logDir);
                var sender = Upload(root, logDir, s => s.mailState_ == enuMailState.Susses && smtp.Data != null && ftp.File != null);
                Assert.Equal(enuMailState.Susses, sender.mailState_);

                // The mail goes to the desk of the kind, its subject names the uploaded archive.
                Assert.Contains("<mc-group@broker-a.example>", smtp.Rcpt);
                var subject = Regex.Match(smtp.Data, @"^Subject: (.*(\r\n[ \t].*)*)", RegexOptions.Multiline).Groups[1].Value;
                Assert.Equal(sender.mailSubject, DecodeHeader(subject));
                Assert.EndsWith("-" + sender.mailID, sender.mailSubject);
                Assert.Equal(sender.mailSubject + ".zip", Path.GetFileName(ftp.FileName));

                // The archive holds the three inner zips; the order zip holds the recent logs only.
                using (var outer = ZipFile.Read(new MemoryStream(ftp.File)))
                {
                    string password = Field<string>(sender, "ZipPassword_");
                    Assert.Equal(new[] { "_MC.zip", "_Order.zip", "_QM.zip" },
                        outer.Entries.Select(e => e.FileName.Substring(e.FileName.LastIndexOf('_'))).OrderBy(n => n).ToArray());
                    using (var order = ZipFile.Read(new MemoryStream(Entry(outer, "_Order.zip", password))))
                    {
                        Assert.Equal("today order line", Encoding.UTF8.GetString(Entry(order, "Log/order.log")));
                        Assert.Equal("today login line", Encoding.UTF8.GetString(Entry(order, "Log/Login/login.log")));
                        Assert.DoesNotContain(order.Entries, e => e.FileName.EndsWith("old.log"));
                    }
                }
                Directory.Delete(logDir, true);
            }
        }

        [Fact]
        public void RefusedLogUploadMailIsResentUnderTheSameMailId()
        {
            using (var smtp = new SmtpReceiver { Refuse = 1 })
            using (var ftp = new FtpReceiver())
            {
                string root = Prepare(smtp, ftp, out string logDir);
                bool resent = false;
                var sender = Upload(root, logDir, s =>
                {
                    // The status window offers 重新傳送 once the refusal comes back as Error (the user
                    // clicks it after the first upload has finished).
                    if (s.mailState_ == enuMailState.Error && ftp.Uploads == 1 && !resent && Unlocked(Field<string>(s, "strZipLogName_")))
                    {
                        resent = true;
                        Field<Button>(Field<Form>(s, "sld"), "btnReWrite").PerformClick();
                    }
                    return s.mailState_ == enuMailState.Susses && ftp.Uploads == 2;
                });
                Assert.True(resent);
                Assert.Equal(enuMailState.Susses, sender.mailState_);
                Assert.Equal(2, smtp.Sessions);
                Assert.EndsWith("-" + sender.mailID, DecodeHeader(Regex.Match(smtp.Data, @"^Subject: (.*(\r\n[ \t].*)*)", RegexOptions.Multiline).Groups[1].Value));
                Directory.Delete(logDir, true);
            }
        }
    }
}
