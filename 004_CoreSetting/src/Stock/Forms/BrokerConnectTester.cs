/*
 * Tests one broker connection in a small dialog: on load it creates a broker of the configured
 * type, initialises it and connects with the result of CloneConnectParam. The broker's
 * connection-state and account-list callbacks are moved onto the UI thread, where they update the
 * status label, the note box and the account grid, and a non-empty account list is passed on
 * through OnAcctListBack. Closing the form detaches both handlers, then disconnects and disposes
 * the broker.
 */
using Core.BaseBroker;
using Core.Setting.BrokerConnect;
using System;
using System.Windows.Forms;

namespace Core.Setting.Stock.Forms
{
    public partial class BrokerConnectTester : Form
    {
        public BrokerConnectTester(BrokerConnectInformation info)
        {
            _connectInfo = info;

            InitializeComponent();
        }

        private BrokerConnectInformation _connectInfo;
        private Core.BaseBroker.BaseBroker _broker;
        private AccRecs _loadedAccRecs;


        internal event OnAcctListBack OnAcctListBack;

        /// <summary>
        /// Leaves _broker null when CreateBrokerInstance returns null; the Load handler then fails
        /// on _broker.Init, and its catch block shows the failure text with the exception message.
        /// </summary>
        private void LoadBroker()
        {
            _broker = null;
            var broker = BrokerManager.Manager.CreateBrokerInstance(_connectInfo.Broker);
            if (broker != null)
            {
                _broker = broker;
                _broker.OnConnectionState += OnConnectionState;
                _broker.OnCanTradeAccList += OnCanTradeAccList;
            }
        }

        private void OnConnectionState(StateFlag flag, string message)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() =>
                {
                    OnConnectionState(flag, message);
                }));
                return;
            }
            string tmpMessage;
            // NoResponse still counts as in progress. Only ConnectOK and LoginOK report success,
            // and any other flag reports failure with the gateway's message.
            switch (flag)
            {
                case StateFlag.NoResponse:
                case StateFlag.Connecting:
                    tmpMessage = "連線中...";
                    break;
                case StateFlag.ConnectOK:
                case StateFlag.LoginOK:
                    tmpMessage = "恭喜! 您的連線測試成功!";
                    tbNote.Text = "";
                    break;
                default:
                    tmpMessage = "很抱歉! 您的連線測試失敗!";
                    tbNote.Text = message;
                    break;
            }
            SetlbConnectstateText(tmpMessage);
        }

        /// <summary>
        /// Rebuilds the grid from scratch on each call: the first cell gets true for the hidden
        /// default-account check box, the second gets the account's AccKey. Only a list with at
        /// least one account raises OnAcctListBack and brings the form forward; a null or empty
        /// list just leaves the grid empty.
        /// </summary>
        private void OnCanTradeAccList(AccRecs accs, string errmsg)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() =>
                {
                    OnCanTradeAccList(accs, errmsg);
                }));

                return;
            }

            dgvSetAccount.Rows.Clear();
            _loadedAccRecs = accs;

            if (accs?.Count > 0)
            {
                foreach (var acc in accs.ToArray())
                {
                    DataGridViewRow row = new DataGridViewRow();
                    row.CreateCells(dgvSetAccount, true, acc.AccKey);

                    if (row != null)
                    {
                        dgvSetAccount.Rows.Add(row);
                    }
                }
                ReturnAcctList();
                WindowState = FormWindowState.Normal;
                this.BringToFront();
            }

        }

        /// <summary>
        /// Lets SetlbConnectstateText pass itself to BeginInvoke when it is called off the UI
        /// thread.
        /// </summary>
        private delegate void SetTextCallback(string text);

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
        /// Connection results arrive later through OnConnectionState; this handler only catches
        /// exceptions thrown synchronously while creating, initialising or connecting.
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
            this.OnAcctListBack?.Invoke(_loadedAccRecs.ToArray());
        }

        /// <summary>
        /// Handlers are removed before Disconnect, so state events raised while disconnecting no
        /// longer reach this form's controls.
        /// </summary>
        private void BrokerConnectTester_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_broker != null)
            {
                _broker.OnConnectionState -= OnConnectionState;
                _broker.OnCanTradeAccList -= OnCanTradeAccList;
                _broker.Disconnect();
                _broker.Dispose();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
