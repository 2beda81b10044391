using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace PopupNotification
{
    /// <summary>
    /// Small toasts in the lower right corner of the screen. A toast is shown for the given
    /// milliseconds, or until it is closed when that is 0. Every toast is marshalled to one UI
    /// thread, started with the first toast, whichever thread asks for it.
    /// </summary>
    public static class NotificationManager
    {
        private static readonly object _lock = new object();
        private static Control _uiThread;

        public static void Information(string message, int milliseconds)
        {
            Show(message, null, milliseconds, SystemIcons.Information);
        }

        public static void Warning(string message, int milliseconds)
        {
            Show(message, null, milliseconds, SystemIcons.Warning);
        }

        public static void Warning(string message, string title, int milliseconds)
        {
            Show(message, title, milliseconds, SystemIcons.Warning);
        }

        public static void Error(string message, int milliseconds)
        {
            Show(message, null, milliseconds, SystemIcons.Error);
        }

        private static void Show(string message, string title, int milliseconds, Icon icon)
        {
            UiThread().BeginInvoke(new Action(() => new NotificationForm(message, title, milliseconds, icon).Show()));
        }

        private static Control UiThread()
        {
            lock (_lock)
            {
                if (_uiThread == null)
                {
                    ManualResetEvent ready = new ManualResetEvent(false);
                    Thread thread = new Thread(() =>
                    {
                        _uiThread = new Control();
                        _uiThread.CreateControl();
                        ready.Set();
                        Application.Run();
                    });
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.IsBackground = true;
                    thread.Start();
                    ready.WaitOne();
                }
                return _uiThread;
            }
        }

        private class NotificationForm : Form
        {
            private System.Windows.Forms.Timer _closeTimer;

            public NotificationForm(string message, string title, int milliseconds, Icon icon)
            {
                Text = title ?? "";
                FormBorderStyle = FormBorderStyle.FixedToolWindow;
                ShowInTaskbar = false;
                TopMost = true;
                StartPosition = FormStartPosition.Manual;
                ClientSize = new Size(320, 90);
                Rectangle area = Screen.PrimaryScreen.WorkingArea;
                Location = new Point(area.Right - Width - 10, area.Bottom - Height - 10);

                PictureBox picture = new PictureBox
                {
                    Image = icon.ToBitmap(),
                    SizeMode = PictureBoxSizeMode.CenterImage,
                    Location = new Point(8, 8),
                    Size = new Size(32, 32)
                };
                Label label = new Label
                {
                    Text = message,
                    Location = new Point(48, 8),
                    Size = new Size(ClientSize.Width - 56, ClientSize.Height - 16)
                };
                Controls.Add(picture);
                Controls.Add(label);

                if (milliseconds > 0)
                {
                    _closeTimer = new System.Windows.Forms.Timer { Interval = milliseconds };
                    _closeTimer.Tick += (s, e) => { _closeTimer.Stop(); Close(); };
                    _closeTimer.Start();
                }
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                    _closeTimer?.Dispose();
                base.Dispose(disposing);
            }
        }
    }
}
