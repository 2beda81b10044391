/*
 * Shows log messages raised by a BaseSetting in a list, newest first, and can also append every
 * message to a file the user chooses. Setting_OnWrittenLog runs on the UI thread: it appends the
 * message to the sync file, drops it if its level is below the level chosen in the combo box, and
 * otherwise enqueues it. A timer fires every RefreshTime milliseconds, drains the queue and passes
 * the batch to AddLogMessage, which moves back to the UI thread and trims the list to LineMax
 * lines. The sync path and the level are kept in a small view model bound to the controls; only a
 * path chosen in the file dialog is written back and saved to the registry.
 */
using Core.BusinessLogic.Collections;
using ExtLib.PropertyChanged;
using Logger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Core.Setting.Stock.Forms
{
    public partial class LogShowForm : Form
    {
        /// <summary>
        /// Most lines kept in the list box; after each batch the oldest lines are removed from the
        /// bottom.
        /// </summary>
        public int LineMax { get; } = 200;

        public int RefreshTime { get; } = 500;

        class LogViewModel : AViewModelBase
        {
            private string _syncPath = "";

            #region Property宣告區

            /// <summary>
            /// True while a sync path is set; the clear-path button's Enabled is bound to it, and
            /// it is marked as depending on SyncPath.
            /// </summary>
            [ChangeDependOn("SyncPath")]
            public bool HasSyncPath
            {
                get { return !String.IsNullOrEmpty(_syncPath); }
            }

            public string SyncPath
            {
                get { return _syncPath; }
                set
                {
                    _syncPath = value;
                    OnPropertyChanged("SyncPath");
                }
            }

            private ELogType _logType;

            /// <summary>
            /// Lowest level that is shown; it is bound to the combo box's SelectedValue, and a new
            /// choice filters only messages that arrive later.
            /// </summary>
            public ELogType LogType
            {
                get
                {
                    return _logType;
                }
                set
                {
                    _logType = value;
                    OnPropertyChanged("LogType");
                }
            }

            #endregion
        }

        private BaseSetting _setting;

        private LogSetting _showLog;

        private LogViewModel _model = new LogViewModel();

        private System.Threading.ReaderWriterLock _locker = new ReaderWriterLock();

        /// <summary>
        /// Carries messages from the event handler to the timer; it is created with room for 200,
        /// the same number as LineMax.
        /// </summary>
        private Core.BusinessLogic.Collections.CycleQueue<string> _logQueue = new CycleQueue<string>(200);

        private object _lock = new object();
        private Thread[] testThreads = new Thread[0];

        public LogShowForm(BaseSetting setting)
        {
            InitializeComponent();
            // Forces the window handle to exist, so InvokeRequired and BeginInvoke work for log
            // events that arrive before the form is first shown.
            this.CreateControl();
            this._setting = setting;
            this._showLog = this._setting.LogSetting;
            this._setting.OnSettingWrittenLog += Setting_OnWrittenLog;
            InitializeForm();
            BindingLogViewModel();
            LoadLogSetting();

            // Elapsed runs on a thread-pool thread, not the UI thread, which is why AddLogMessage
            // hands its work to the UI thread.
            System.Timers.Timer putTimer = new System.Timers.Timer(RefreshTime);
            putTimer.Elapsed += PutLogToScreen;
            putTimer.Start();

            Test_Button.Enabled = false;
            Test_Button.Visible = false;
        }

        private void PutLogToScreen(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (_logQueue.Count > 0)
            {
                List<string> l = new List<string>();
                // Drains everything queued so far into one batch and skips null or empty strings,
                // so the list box is updated once per tick.
                while (_logQueue.Count > 0)
                {
                    string str = _logQueue.Dequeue();
                    if (!String.IsNullOrEmpty(str))
                    {
                        l.Add(str);
                    }
                }
                AddLogMessage(l.ToArray());
            }
        }

        private void InitializeForm()
        {
            cbViewLevel.DisplayMember = "Display";
            cbViewLevel.ValueMember = "Value";
            // Lists every ELogType value in enum order, each wrapped in ComboBoxModelExt, whose
            // Display and Value members feed the combo box; the first entry is selected when there
            // is any.
            var source = Enum.GetValues(typeof(ELogType)).Cast<ELogType>()
                .Select(e => new ComboBoxModelExt<ELogType>(e)).ToList();
            cbViewLevel.DataSource = source;
            if (source.Count > 0)
            {
                cbViewLevel.SelectedIndex = 0;
            }
        }

        private void SyncWriteLog(string msg)
        {
            string path = _model.SyncPath;
            if (String.IsNullOrEmpty(path))
            {
                return;
            }

            try
            {
                // Waits up to 2000 ms for the lock; an error from the wait or the append falls
                // into the empty catch. The message is appended exactly as given, and no line
                // break is added here.
                _locker.AcquireWriterLock(2000);
                System.IO.File.AppendAllText(path, msg);
            }
            catch { }
            finally
            {
                _locker.ReleaseWriterLock();
            }
        }

        private void BindingLogViewModel()
        {
            // These bindings update the model as soon as the control property changes; the
            // read-only text box shows SyncPath.
            cbViewLevel.DataBindings.Add("SelectedValue", _model, "LogType", false, DataSourceUpdateMode.OnPropertyChanged);
            btnClearPath.DataBindings.Add("Enabled", _model, "HasSyncPath", false, DataSourceUpdateMode.OnPropertyChanged);
            tbLogFile.DataBindings.Add("Text", _model, "SyncPath", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        private void LoadLogSetting()
        {
            _model.SyncPath = this._showLog.SyncPath;
        }

        private void WriteLogSetting()
        {
            this._showLog.SyncPath = _model.SyncPath;
        }

        private void SaveRegistry()
        {
            this._setting.SaveRegistry();
        }

        private void AddLogMessage(string[] txts)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    AddLogMessage(txts);
                }));
                return;
            }
            lbLog.BeginUpdate();
            foreach (string msg in txts)
            {
                try
                {
                    // Each message goes to the top, so for a batch a, b, c the list reads c, b, a
                    // from the top; if an insert throws, the exception's stack trace is inserted
                    // in its place.
                    lbLog.Items.Insert(0, msg);
                }
                catch (Exception e)
                {
                    lbLog.Items.Insert(0, e.StackTrace);
                }
            }
            // Example: 195 lines plus a batch of 10 gives 205, so the 5 oldest lines at the bottom
            // are removed and 200 remain.
            while (lbLog.Items.Count > LineMax)
            {
                lbLog.Items.RemoveAt(lbLog.Items.Count - 1);
            }
            lbLog.EndUpdate();
        }

        private void tbLogFile_MouseClick(object sender, MouseEventArgs e)
        {
            var fileDialog = new System.Windows.Forms.SaveFileDialog();
            // The suggested name uses the setting's Type; when a path is already set, the dialog
            // opens at that file's folder and name instead, read from the text box bound to
            // SyncPath.
            fileDialog.FileName = String.Format("PELRATOR_{0}.log", _setting.Type);
            if (!String.IsNullOrEmpty(_model.SyncPath))
            {
                fileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(tbLogFile.Text);
                fileDialog.FileName = System.IO.Path.GetFileName(tbLogFile.Text);
            }
            fileDialog.Filter = "紀錄檔案 (*.log) | 所有檔案 (*.*)";
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                // Only a confirmed choice is stored, in this order: the model, then the
                // LogSetting, then the registry.
                _model.SyncPath = fileDialog.FileName;
                WriteLogSetting();
                SaveRegistry();
            }
        }

        private void LogShowForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled and the form is only hidden, so the same instance keeps
            // receiving log events and can be shown again.
            e.Cancel = true;
            this.Visible = false;
        }

        private void Setting_OnWrittenLog(SettingType sType, ELogType type, string channel, string path, string o_message, string message)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    Setting_OnWrittenLog(sType, type, channel, path, o_message, message);
                }));
                return;
            }
            // Each message goes to the sync file before the level check, so the file gets all
            // levels while the list shows only the chosen level and above.
            SyncWriteLog(message);
            // Levels compare by enum value: with the second ELogType value chosen, messages of the
            // first value are skipped.
            if (type < _model.LogType)
            {
                return;
            }
            _logQueue.ThreadSafeEnqueue(message);
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            string txt = "";
            foreach (object item in this.lbLog.Items)
            {
                // Lines are joined with CRLF in displayed order, newest first; the true argument
                // keeps the text on the clipboard after the program exits, and clipboard errors
                // are ignored.
                txt += item + "\r\n";
            }
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        Clipboard.SetDataObject(txt, true);
                    }));
                }
                else
                {
                    Clipboard.SetDataObject(txt, true);
                }
            }
            catch { }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            this.lbLog.Items.Clear();
        }

        private void btnClearPath_Click(object sender, EventArgs e)
        {
            // Only the model is cleared; _showLog and the registry keep the old path until a new
            // one is chosen in the dialog.
            _model.SyncPath = "";
        }

        private void lbLog_DoubleClick(object sender, EventArgs e)
        {
            if (this.lbLog.SelectedItem != null)
            {
                Clipboard.SetText(this.lbLog.SelectedItem.ToString());
            }
        }

        private void Test_Button_Click(object sender, EventArgs e)
        {
            // Acts as a toggle: with no threads running it starts three background threads, each
            // raising a random test message every 50 to 150 ms through Setting_OnWrittenLog;
            // otherwise it aborts them and empties the array.
            if (testThreads.Length == 0)
            {
                testThreads = new Thread[3];
                for (int i = 0; i < testThreads.Length; i++)
                {
                    testThreads[i] = new Thread(() =>
                        {
                            Random rnd = new Random();
                            while (true)
                            {
                                Setting_OnWrittenLog(SettingType.Future, 0, "Test", @"C:\MC_ORDER_V2_Logs\Future_x64_20211006.log", "壓力測試", "測試亂數:" + rnd.Next(0, 100));
                                Thread.Sleep(rnd.Next(50, 150));
                            }
                        });
                    testThreads[i].IsBackground = true;
                    testThreads[i].Start();
                }
            }
            else
            {
                for (int i = 0; i < testThreads.Length; i++)
                {
                    testThreads[i].Abort();
                }
                testThreads = new Thread[0];
            }
        }
    }
}
