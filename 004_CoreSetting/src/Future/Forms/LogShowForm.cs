/*
 * Shows log messages raised by the setting object in a list box, and can also append each message
 * to a file the user picks. The constructor subscribes to the setting's written-log event. Each
 * event is moved onto the UI thread, written to the sync file, filtered by the chosen minimum
 * level and queued in a 200-slot cycle queue. A timer empties that queue every RefreshTime
 * milliseconds and inserts the batch at the top of the list, cutting the list to LineMax lines.
 * The sync path reaches the text box through the bound view model and is saved back to the setting
 * when chosen by dialog.
 */
using Core.BusinessLogic.Collections;
using ExtLib.PropertyChanged;
using Logger;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Core.Setting.Future.Forms
{
    public class LogShowForm : Form
    {
        private BaseSetting _setting;

        private LogSetting _showLog;

        /// <summary>
        /// Binding source for the form; each setter raises a change notification so bound controls
        /// refresh. HasSyncPath is declared as depending on SyncPath and drives the clear-path
        /// button's Enabled state.
        /// </summary>
        private class LogViewModel : AViewModelBase
        {
            /// <summary>
            /// An empty string means no sync file; SyncWriteLog returns at once in that case.
            /// </summary>
            private string _syncPath = ""; /// 同步寫入
            #region 監聽屬性
            [ChangeDependOn("SyncPath")]
            public bool HasSyncPath
            {
                get
                {
                    return !string.IsNullOrEmpty(_syncPath);
                }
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

            public ELogType LogType
            {
                get { return _logType; }
                set
                {
                    _logType = value;
                    OnPropertyChanged("LogType");
                }
            }

            #endregion 監聽屬性
        }

        private LogViewModel _model = new LogViewModel();

        /// <summary>
        /// Guards the file append in SyncWriteLog so that only one append runs at a time.
        /// </summary>
        private ReaderWriterLock _locker = new ReaderWriterLock();

        /// <summary>
        /// 顯示Log的最大數量
        /// </summary>
        public int LineMax { get; } = 200;
        public int RefreshTime { get; } = 500;
        /// <summary>
        /// The capacity of 200 matches LineMax, so one drain never holds more entries than the list
        /// keeps.
        /// </summary>
        private CycleQueue<string> _logQueue = new CycleQueue<string>(200);

        public LogShowForm(BaseSetting setting)
        {
            InitializeComponent();
            this.CreateControl();
            _setting = setting;
            _showLog = _setting.LogSetting;

            // Log events may arrive on any thread; the handler re-posts itself to the UI thread.
            _setting.OnSettingWrittenLog += _setting_OnWrittenLog;
            InitializeForm();
            BindingLogViewModel();
            LoadLogSetting();

            // System.Timers.Timer raises Elapsed on a pool thread and repeats by default, so
            // PutLogToScreen runs off the UI thread every 500 ms.
            System.Timers.Timer t = new System.Timers.Timer(RefreshTime);
            t.Elapsed += PutLogToScreen;
            t.Start();

            //抗壓測試
            Test_Button.Enabled = false;
            Test_Button.Visible = false;
        }

        /// <summary>
        /// Drains the queue into one batch and drops null or empty entries. If "a", "" and "b" are
        /// queued, the batch is ["a","b"].
        /// </summary>
        private void PutLogToScreen(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (_logQueue.Count > 0)
            {
                List<string> pool = new List<string>();
                while (_logQueue.Count > 0)
                {
                    string message = _logQueue.Dequeue();
                    if (!string.IsNullOrEmpty(message))
                    {
                        pool.Add(message);
                    }
                }

                // The batch can be empty when every entry was empty; AddLogMessage then only runs
                // the trim.
                AddLogMessage(pool.ToArray());
            }
        }

        /// <summary>
        /// Builds one combo item per ELogType value, with Enum.GetValues order sorted by value.
        /// Index 0 is therefore the lowest level, so by default no message is filtered out.
        /// </summary>
        private void InitializeForm()
        {
            cbViewLevel.DisplayMember = "Display";
            cbViewLevel.ValueMember = "Value";
            List<ComboBoxModelExt<ELogType>> comboboxModel = Enum.GetValues(typeof(ELogType)).Cast<ELogType>().Select(e => new ComboBoxModelExt<ELogType>(e)).ToList();
            cbViewLevel.DataSource = comboboxModel;
            if (comboboxModel.Count > 0)
            {
                cbViewLevel.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Appends msg exactly as given, with no line break added here. Any exception from the lock
        /// or the file is caught by the empty catch.
        /// </summary>
        private void SyncWriteLog(string msg)
        {
            if (string.IsNullOrEmpty(_model.SyncPath))
            {
                return;
            }
            try
            {
                // Waits at most 2000 ms for the writer lock.
                _locker.AcquireWriterLock(2000);
                File.AppendAllText(_model.SyncPath, msg);
            }
            catch
            {
            }
            finally
            {
                _locker.ReleaseWriterLock();
            }
        }

        private void BindingLogViewModel()
        {
            // OnPropertyChanged mode writes a new combo selection into LogType at once, so the
            // filter changes before the next event.
            cbViewLevel.DataBindings.Add("SelectedValue", _model, "LogType", false, DataSourceUpdateMode.OnPropertyChanged);
            btnClearPath.DataBindings.Add("Enabled", _model, "HasSyncPath", false, DataSourceUpdateMode.OnPropertyChanged);
            tbLogFile.DataBindings.Add("Text", _model, "SyncPath", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// 取得Log紀錄的設定值
        /// </summary>
        private void LoadLogSetting()
        {
            // Setting SyncPath raises the change notification, which fills tbLogFile through its
            // binding.
            _model.SyncPath = _showLog.SyncPath;
        }

        /// <summary>
        /// 將Log紀錄的設定值寫入
        /// </summary>
        private void WriteLogSetting()
        {
            // Only updates the in-memory setting; SaveRegistry must follow to persist it.
            _showLog.SyncPath = _model.SyncPath;
        }

        private void SaveRegistry()
        {
            _setting.SaveRegistry();
        }

        /// <summary>
        /// Called from the timer thread; it re-posts itself with BeginInvoke so the ListBox is
        /// changed only on the UI thread.
        /// </summary>
        private void AddLogMessage(string[] txts)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)delegate ()
                { AddLogMessage(txts); });
            }
            else
            {
                lbLog.BeginUpdate();
                foreach (var l in txts)
                {
                    try
                    {
                        // Inserting at index 0 puts later items above earlier ones. The batch
                        // ["a","b"] shows as b, a, then older lines.
                        lbLog.Items.Insert(0, l);
                    }
                    catch (Exception e)
                    {
                        // If an insert throws, the exception's stack trace is shown in place of
                        // the message.
                        lbLog.Items.Insert(0, e.StackTrace);
                    }
                }

                // Removes from the bottom, which holds the oldest lines. With 195 lines and a
                // batch of 10, there are 205 lines and the 5 oldest are removed.
                while (lbLog.Items.Count > LineMax)
                {
                    lbLog.Items.RemoveAt(lbLog.Items.Count - 1);
                }
                lbLog.EndUpdate();
            }
        }

        /// <summary>
        /// The default file name includes the setting Type. When a path already exists, the dialog
        /// opens at that file instead.
        /// </summary>
        private void tbLogFile_MouseClick(object sender, MouseEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FileName = $"PELRATOR_{_setting.Type}.log";
            if (!string.IsNullOrEmpty(_model.SyncPath))
            {
                sfd.InitialDirectory = Path.GetDirectoryName(tbLogFile.Text);
                sfd.FileName = Path.GetFileName(tbLogFile.Text);
            }
            sfd.Filter = "紀錄檔案 (*.log)|*.log|所有檔案 (*.*)|*.*";

            // The path is persisted only when the dialog returns OK; cancelling leaves everything
            // unchanged.
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                _model.SyncPath = sfd.FileName;

                WriteLogSetting();
                SaveRegistry();
            }
        }

        /// <summary>
        /// 關閉此介面時，不做關閉動作，將此介面隱藏
        /// </summary>
        private void LogShowForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the close keeps the form, its queue, timer and event subscription alive;
            // the form is only hidden.
            e.Cancel = true;
            this.Visible = false;
        }

        private object _lock = new object();

        private void _setting_OnWrittenLog(SettingType sType, ELogType type, string channel, string path, string o_message, string message)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)delegate ()
                { _setting_OnWrittenLog(sType, type, channel, path, o_message, message); });
            }
            else
            {
                // The sync write happens before the level check, so the file receives every
                // message and only the display is filtered.
                SyncWriteLog(message);
                //不符合最小等級的Log，不做顯示
                if (type < _model.LogType)
                {
                    return;
                }
                _logQueue.ThreadSafeEnqueue(message);
            }
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            string str = "";
            // Items are joined top to bottom, newest first, each followed by CRLF.
            foreach (var _item in lbLog.Items)
            {
                str += _item + "\r\n";
            }
            try
            {
                // The true argument keeps the text on the clipboard after the application exits;
                // clipboard errors are caught by the empty catch.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke((MethodInvoker)delegate ()
                    { Clipboard.SetDataObject(str, true); });
                }
                else
                {
                    Clipboard.SetDataObject(str, true);
                }
            }
            catch
            {
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            lbLog.Items.Clear();
        }

        private void btnClearPath_Click(object sender, EventArgs e)
        {
            _model.SyncPath = "";
        }

        private void lbLog_DoubleClick(object sender, EventArgs e)
        {
            if (lbLog.SelectedItem != null)
            {
                Clipboard.SetText(lbLog.SelectedItem.ToString());
            }
        }

        #region 抗壓測試

        private Thread[] testThreads = new Thread[0];

        /// <summary>
        /// Toggles a load test. The first click starts three background threads, each calling the
        /// log handler with a random number from 0 to 99 every 50 to 149 ms. The next click aborts
        /// them and resets the array. The button is hidden and disabled in the constructor.
        /// </summary>
        private void Test_Button_Click(object sender, EventArgs e)
        {
            if (testThreads.Length == 0)
            {
                testThreads = new Thread[3];
                for (int i = 0; i < testThreads.Length; i++)
                {
                    testThreads[i] = new Thread(() =>
                       {
                           Random r = new Random();
                           while (true)
                           {
                               _setting_OnWrittenLog(SettingType.Future, ELogType.Info, "Test", @"C:\MC_ORDER_V2_Logs\Future_x64_20211006.log", "壓力測試", "測試亂數:" + r.Next(0, 100));
                               Thread.Sleep(r.Next(50, 150));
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

        #endregion 抗壓測試

        #region 介面配置

        private IContainer components = null;
        private Label label1;
        private Label label2;
        private TextBox tbLogFile;
        private Button btnCopy;
        private Button btnClear;
        private ListBox lbLog;
        private Label label3;
        private ComboBox cbViewLevel;
        private Button btnClearPath;
        private Label label4;
        private Button Test_Button;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.tbLogFile = new TextBox();
            this.btnCopy = new Button();
            this.btnClear = new Button();
            this.lbLog = new ListBox();
            this.label3 = new Label();
            this.cbViewLevel = new ComboBox();
            this.btnClearPath = new Button();
            this.label4 = new Label();
            this.Test_Button = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 362);
            this.label1.Name = "label1";
            this.label1.Size = new Size(95, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "＊保留行數：200";
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(140, 362);
            this.label2.Name = "label2";
            this.label2.Size = new Size(77, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "＊同步寫入：";
            // 
            // tbLogFile
            // 
            this.tbLogFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tbLogFile.Location = new Point(223, 359);
            this.tbLogFile.Name = "tbLogFile";
            this.tbLogFile.ReadOnly = true;
            this.tbLogFile.Size = new Size(224, 22);
            this.tbLogFile.TabIndex = 2;
            this.tbLogFile.MouseClick += new MouseEventHandler(this.tbLogFile_MouseClick);
            // 
            // btnCopy
            // 
            this.btnCopy.Anchor = AnchorStyles.Bottom;
            this.btnCopy.Location = new Point(171, 398);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new Size(75, 39);
            this.btnCopy.TabIndex = 3;
            this.btnCopy.Text = "複製";
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new EventHandler(this.btnCopy_Click);
            // 
            // btnClear
            // 
            this.btnClear.Anchor = AnchorStyles.Bottom;
            this.btnClear.Location = new Point(252, 398);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(75, 39);
            this.btnClear.TabIndex = 3;
            this.btnClear.Text = "清除";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            // 
            // lbLog
            // 
            this.lbLog.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lbLog.FormattingEnabled = true;
            this.lbLog.HorizontalScrollbar = true;
            this.lbLog.ItemHeight = 12;
            this.lbLog.Location = new Point(0, 0);
            this.lbLog.Name = "lbLog";
            this.lbLog.Size = new Size(509, 316);
            this.lbLog.TabIndex = 4;
            this.lbLog.DoubleClick += new EventHandler(this.lbLog_DoubleClick);
            // 
            // label3
            // 
            this.label3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 333);
            this.label3.Name = "label3";
            this.label3.Size = new Size(65, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "＊顯示等級";
            // 
            // cbViewLevel
            // 
            this.cbViewLevel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cbViewLevel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbViewLevel.FormattingEnabled = true;
            this.cbViewLevel.Items.AddRange(new object[] {
            "一般",
            "警示",
            "錯誤"});
            this.cbViewLevel.Location = new Point(83, 329);
            this.cbViewLevel.Name = "cbViewLevel";
            this.cbViewLevel.Size = new Size(121, 20);
            this.cbViewLevel.TabIndex = 6;
            // 
            // btnClearPath
            // 
            this.btnClearPath.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClearPath.Location = new Point(454, 359);
            this.btnClearPath.Name = "btnClearPath";
            this.btnClearPath.Size = new Size(43, 22);
            this.btnClearPath.TabIndex = 7;
            this.btnClearPath.Text = "清除";
            this.btnClearPath.UseVisualStyleBackColor = true;
            this.btnClearPath.Click += new EventHandler(this.btnClearPath_Click);
            // 
            // label4
            // 
            this.label4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label4.AutoSize = true;
            this.label4.Location = new Point(221, 333);
            this.label4.Name = "label4";
            this.label4.Size = new Size(216, 12);
            this.label4.TabIndex = 8;
            this.label4.Text = "＊雙擊Log項目可以將資訊複製到剪貼簿";
            // 
            // Test_Button
            // 
            this.Test_Button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.Test_Button.Enabled = false;
            this.Test_Button.Location = new Point(422, 398);
            this.Test_Button.Name = "Test_Button";
            this.Test_Button.Size = new Size(75, 39);
            this.Test_Button.TabIndex = 9;
            this.Test_Button.Text = "壓力測試";
            this.Test_Button.UseVisualStyleBackColor = true;
            this.Test_Button.Visible = false;
            this.Test_Button.Click += new EventHandler(this.Test_Button_Click);
            // 
            // LogShowForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(509, 449);
            this.Controls.Add(this.Test_Button);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnClearPath);
            this.Controls.Add(this.cbViewLevel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lbLog);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.tbLogFile);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "LogShowForm";
            this.Text = "【期】Log檢視器";
            this.FormClosing += new FormClosingEventHandler(this.LogShowForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion 介面配置
    }
}
