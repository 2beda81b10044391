/*
 * Runs a one-off connection test for one BrokerConnectInformation. On load it creates a broker
 * through BrokerManager, hooks the broker's connection-state and tradable-account events, and then
 * calls Init and Connect. State events set the status label and note text. A non-empty account
 * list fills the grid, is handed to OnAcctListBack subscribers and brings the window forward.
 * Closing unhooks the events, then disconnects and disposes the broker. Broker events may come
 * from other threads, so each handler re-posts itself to the UI thread.
 */
using Core.BaseBroker;
using Core.Setting.BrokerConnect;
using System;
using System.Windows.Forms;

namespace Core.Setting.Future.Forms
{
    public partial class BrokerConnectTester : System.Windows.Forms.Form
    {
        /// <summary>
        /// Lets SetlbConnectstateText post itself to the UI thread.
        /// </summary>
        private delegate void SetTextCallback(string text);
        private BrokerConnectInformation _connectInfo;
        private BaseBroker.BaseBroker _broker;
        /// <summary>
        /// The last account list received. ReturnAcctList reads it.
        /// </summary>
        private AccRecs _loadedAccRec;

        /// <summary>
        /// Raised with the received accounts as an array, only after a non-empty list arrives.
        /// </summary>
        internal event OnAcctListBack OnAcctListBack;

        public BrokerConnectTester(BrokerConnectInformation info)
        {
            _connectInfo = info;
            InitializeComponent();
        }

        /// <summary>
        /// _broker is reset to null first. If CreateBrokerInstance returns null, _broker stays
        /// null, the Init call in the Load handler throws, and its catch shows the failure text.
        /// </summary>
        private void LoadBroker()
        {
            _broker = null;
            BrokerManager bm = Core.BaseBroker.BrokerManager.Manager;

            BaseBroker.BaseBroker broker = bm.CreateBrokerInstance(_connectInfo.Broker);

            if (broker != null)
            {
                _broker = broker;
                _broker.OnConnectionState += OnConnectionState;
                _broker.OnCanTradeAccList += OnCanTradeAccList;
            }
        }

        /// <summary>
        /// LoginOK and ConnectOK count as success and clear the note. Connecting and NoResponse show the
        /// test as still connecting. Any other flag is a failure, and the broker's message goes
        /// into the note.
        /// </summary>
        private void OnConnectionState(StateFlag flag, string message)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    OnConnectionState(flag, message);
                }));
                return;
            }

            string displayMessage;

            switch (flag)
            {
                case (StateFlag.LoginOK):
                case (StateFlag.ConnectOK):
                    displayMessage = "恭喜! 您的連線測試成功!";
                    tbNote.Text = string.Empty;
                    break;
                case (StateFlag.Connecting):
                case (StateFlag.NoResponse):
                    {
                        displayMessage = "連線中...";
                        break;
                    }
                default:
                    {
                        displayMessage = "很抱歉! 您的連線測試失敗!";
                        tbNote.Text = message;
                        break;
                    }
            }

            SetlbConnectstateText(displayMessage);
        }

        /// <summary>
        /// The grid is cleared first, so each arrival replaces the previous list. A null or empty
        /// list leaves the grid empty and raises no event.
        /// </summary>
        private void OnCanTradeAccList(AccRecs accs, string errmsg)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    OnCanTradeAccList(accs, errmsg);
                }));
                return;
            }

            dgvSetAccount.Rows.Clear();
            _loadedAccRec = accs;

            if (accs?.Count > 0)
            {
                foreach (var acc in accs.ToArray())
                {
                    var row = new DataGridViewRow();
                    // The values fill the cells in column order: true goes to the hidden
                    // SetDefaultAcc checkbox, and AccKey goes to AvailableAccount.
                    row.CreateCells(dgvSetAccount, true, acc.AccKey);
                    if (row != null)
                    {
                        dgvSetAccount.Rows.Add(row);
                    }
                }
                ReturnAcctList();

                this.WindowState = System.Windows.Forms.FormWindowState.Normal;
                this.BringToFront();

            }
        }

        /// <summary>
        /// It checks the label but posts through the form, and both share the same UI thread.
        /// </summary>
        private void SetlbConnectstateText(string text)
        {
            if (lbConnectstate.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetlbConnectstateText);

                this.BeginInvoke(d, new object[] { text });
            }
            else
            {
                lbConnectstate.Text = text;
            }
        }

        /// <summary>
        /// LoadBroker subscribes to the events before Connect runs, so states raised during the
        /// connect are not missed. Any exception from creation, Init or Connect is shown in the
        /// note.
        /// </summary>
        private void BrokerConnectTester_Load(object sender, EventArgs e)
        {
            try
            {
                SetlbConnectstateText("連線中...");
                LoadBroker();
                _broker.Init(_connectInfo.BrokerName);
                _broker.Connect(_connectInfo.CloneConnectParam());
            }
            catch (Exception ex)
            {
                SetlbConnectstateText("很抱歉! 您的連線測試失敗!");
                tbNote.Text = ex.Message;
            }
        }

        private void ReturnAcctList()
        {
            OnAcctListBack?.Invoke(_loadedAccRec.ToArray());
        }
        /// <summary>
        /// Unhooking before Disconnect means that events raised while disconnecting no longer reach
        /// this form's handlers.
        /// </summary>
        private void BrokerConnectTester_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (_broker != null)
            {
                _broker.OnConnectionState -= OnConnectionState;
                _broker.OnCanTradeAccList -= OnCanTradeAccList;

                _broker.Disconnect();
                _broker.Dispose();
            }
        }

        /// <summary>
        /// Close raises FormClosing, which releases the broker.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
