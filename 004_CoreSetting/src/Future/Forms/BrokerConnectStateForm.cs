/*
 * Shows one grid row per broker connection state held by the setting's BrokerConnectStateList, and
 * lets the user cut a live connection. Rows are StateModel objects kept in a BindingList that
 * reaches the grid through a BindingSource. A row is added when the list raises OnStateChange for
 * a broker key not yet shown, and when the form is built from the list's current contents. A
 * five-second timer removes rows whose broker is no longer enabled in BrokerConnectInformations.
 * Each StateModel copies its own BrokerConnectState's fields on the UI thread, and any property
 * change re-evaluates the disconnect button of every row, while _refreshLock guards the shared
 * list.
 */
using Core.BaseBroker;
using Core.Setting.BrokerConnect;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Core.Setting.Future.Forms
{
    public partial class BrokerConnectStateForm : Form
    {
        /// <summary>
        /// Each broker key appears here at most once, because UpdateStateModel checks the key
        /// before adding.
        /// </summary>
        private BindingList<StateModel> _dgvList = new BindingList<StateModel>();
        private BindingSource _source = new BindingSource();
        private BrokerConnectStateList _connectStateList;
        /// <summary>
        /// Taken around reads and changes of _dgvList and around the walk over the grid rows, since
        /// these run from the timer, from broker events and from grid clicks.
        /// </summary>
        private object _refreshLock = new object();
        private FutureSetting _setting;

        public BrokerConnectStateForm(FutureSetting setting)
        {
            InitializeComponent();
            // CreateGraphics needs the window handle, so after these two calls the handle exists;
            // without it, the BeginInvoke calls in the event handlers could not post to the UI
            // thread before the form is first shown.
            CreateControl();
            CreateGraphics();
            _setting = setting;
            _connectStateList = _setting.BrokerConnectStateList;
            // The subscription comes before LoadBrokerData, so a state that arrives in between
            // still gets a row. A state seen by both paths is added only once, because of the key
            // check.
            _connectStateList.OnStateChange += StateList_OnStateChange;
            InitializeStateForm();
            LoadBrokerData();

            // A Windows Forms timer raises Tick on the UI thread, so the row removals run on the
            // thread that owns the bound grid.
            Timer ti = new Timer()
            {
                Interval = 5 * 1000
            };
            ti.Tick += (CheckEnableBroker);
            ti.Start();
        }

        /// <summary>
        /// Removes rows whose key is not among the enabled entries, including keys that have no
        /// entry at all. For example, with rows A, B and C and only A and C enabled, disables is
        /// {B}, so B's row goes.
        /// </summary>
        private void CheckEnableBroker(object sender, EventArgs e)
        {
            string[] brokerKeyNames, enableHostList;
            lock (_refreshLock)
            {
                brokerKeyNames = _dgvList.Select(s => s.BrokerKey).ToArray();
            }

            enableHostList = _setting.BrokerConnectInformations.Where(o => o.Enable).Select(o => o.BrokerKey).ToArray();

            //找出非目前已經Enable的項目
            var disables = brokerKeyNames.Except(enableHostList);
            StateModel[] removeList;
            lock (_refreshLock)
            {
                // Loops over a copied array so that removing from _dgvList does not change the
                // collection being enumerated.
                removeList = _dgvList.ToArray();
            }          

            foreach (StateModel model in removeList)
            {
                if (disables.Contains(model.BrokerKey))
                {
                    lock (_refreshLock)
                    {
                        RemoveFromScreen(model);
                    }
                }
            }
        }

        /// <summary>
        /// Only adds a row for an unseen key. Existing rows update themselves through StateModel's
        /// own subscription, so for them the state passed in here is ignored.
        /// </summary>
        private void UpdateStateModel(BrokerConnectState state)
        {
            lock (_refreshLock)
            {
                if (!_dgvList.Any(o => (o.BrokerKey == state.BrokerKey)))
                {
                    StateModel m = new StateModel(this, state);
                    AddToScreen(m);
                }
            }
        }

        /// <summary>
        /// Removing the handler before adding it keeps a single subscription even if the same model
        /// is added twice. Callers hold _refreshLock.
        /// </summary>
        private void AddToScreen(StateModel model)
        {
            model.PropertyChanged -= OnStateItemChange;
            model.PropertyChanged += OnStateItemChange;
            _dgvList.Add(model);
        }

        /// <summary>
        /// Removing the item from the BindingList drops its grid row through the binding. A model
        /// that is not in the list is ignored.
        /// </summary>
        private void RemoveFromScreen(StateModel model)
        {
            if (_dgvList.Contains(model))
                _dgvList.Remove(model);
        }

        /// <summary>
        /// With AutoGenerateColumns off, the grid keeps only the designer columns. The disconnect
        /// column has no DataPropertyName, so its Enabled state is set only by UpdateCellStatus.
        /// With AllowUserToAddRows off, there is no placeholder row that has no bound item.
        /// </summary>
        private void InitializeStateForm()
        {
            this.dgvConnectState.AllowUserToAddRows = false;
            this.dgvConnectState.AutoGenerateColumns = false;
            dgvConnectState.DataSource = _source;
            lock (_refreshLock)
            {
                _source.DataSource = _dgvList;
            }
            csBroker.DataPropertyName = "BrokerName";
            csID.DataPropertyName = "ConnectID";
            csState.DataPropertyName = "State";
        }

        private void LoadBrokerData()
        {
            foreach (var state in _connectStateList)
            {
                UpdateStateModel(state.Value);
            }
        }

        /// <summary>
        /// Runs once the bound rows exist, so the initial button states match each row's flag.
        /// </summary>
        private void BrokerConnectStateForm_Load(object sender, EventArgs e)
        {
            UpdateCellStatus();
        }

        /// <summary>
        /// The list can raise this event off the UI thread. Adding to the bound list changes the
        /// grid, so the add is posted to the UI thread.
        /// </summary>
        private void StateList_OnStateChange(BrokerConnectState state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    UpdateStateModel(state);
                }));
                return;
            }

            UpdateStateModel(state);
        }

        /// <summary>
        /// A change to any property of any row re-evaluates the buttons of all rows.
        /// </summary>
        private void OnStateItemChange(object sender, PropertyChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    UpdateCellStatus();
                }));
                return;
            }

            UpdateCellStatus();
        }

        /// <summary>
        /// Only clicks in the disconnect column count, and a disabled button is also checked here
        /// through EnableDisconnectBtn, so a click on it does nothing. The setting receives a
        /// single-key array.
        /// </summary>
        private void dgvConnectState_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            bool isDisconnect = e.ColumnIndex == csDisconnect.Index;

            if (isDisconnect)
            {
                var rowView = dgvConnectState.Rows[e.RowIndex];

                StateModel viewRow;
                lock (_refreshLock)
                {
                    viewRow = rowView.DataBoundItem as StateModel;
                }

                if (viewRow != null && viewRow.EnableDisconnectBtn)
                {
                    _setting.DisconnectBroker(new string[] { viewRow.BrokerKey });
                }
            }
        }

        /// <summary>
        /// One grid row, mirroring one BrokerConnectState. It re-reads all of that state's fields
        /// whenever the state reports a change.
        /// </summary>
        private class StateModel : AViewModelBase
        {
            /// <summary>
            /// Guards the five assignments in SetParam.
            /// </summary>
            private object _lock = new object();
            private string _brokerKey = "";
            private string _brokerName = "";
            private string _connectID = "";
            private string _state = "";
            private Control _parent;
            private BrokerConnectState _stateObj;
            /// <summary>
            /// Backs EnableDisconnectBtn.
            /// </summary>
            private StateFlag _flag;

            public string BrokerKey
            {
                get { return _brokerKey; }
                set
                {
                    _brokerKey = value;
                    OnPropertyChanged("BrokerKey");
                }
            }

            public string BrokerName
            {
                get { return _brokerName; }
                set
                {
                    _brokerName = value;
                    OnPropertyChanged("BrokerName");
                }
            }

            public string ConnectID
            {
                get { return _connectID; }
                set
                {
                    _connectID = value;
                    OnPropertyChanged("ConnectID");
                }
            }

            public string State
            {
                get { return _state; }
                set
                {
                    _state = value;
                    OnPropertyChanged("State");
                }
            }

            public StateFlag Flag
            {
                get { return _flag; }
                set
                {
                    _flag = value;
                    OnPropertyChangedExt("Flag");
                }
            }

            /// <summary>
            /// The button is usable for Connecting, ConnectOK and LoginOK only. The attribute declares
            /// that this value depends on Flag.
            /// </summary>
            [ExtLib.PropertyChanged.ChangeDependOn("Flag")]
            public bool EnableDisconnectBtn
            {
                get
                {
                    switch (_flag)
                    {
                        case StateFlag.Connecting:
                        case StateFlag.ConnectOK:
                        case StateFlag.LoginOK:
                            return true;
                        default:
                            return false;
                    }
                }
            }

            /// <summary>
            /// The parent is used only to marshal updates onto its UI thread.
            /// </summary>
            public StateModel(Control parent, BrokerConnectState state)
            {
                _parent = parent;
                _stateObj = state;
                _stateObj.OnBrokerConnectStateChanged += OnBrokerConnectStateChanged;
                this.SetParam(state);
            }

            /// <summary>
            /// Posts itself to the parent's UI thread first, because each setter raises
            /// PropertyChanged, which the bound grid and OnStateItemChange react to. One call
            /// raises a notification per setter.
            /// </summary>
            private void SetParam(BrokerConnectState state)
            {
                if (_parent?.InvokeRequired ?? false)
                {
                    _parent.BeginInvoke((MethodInvoker)delegate { SetParam(state); });
                    return;
                }

                lock (_lock)
                {
                    BrokerKey = state.BrokerKey;
                    BrokerName = state.BrokerName;
                    ConnectID = state.ConnectID;
                    State = state.State;
                    Flag = state.ConnectStateFlag;
                }
            }

            /// <summary>
            /// The flag argument is not used, since SetParam reads ConnectStateFlag from the state
            /// object.
            /// </summary>
            private void OnBrokerConnectStateChanged(BrokerConnectState state, StateFlag flag)
            {
                SetParam(state);
            }
        }

        /// <summary>
        /// Walks every row and sets its disconnect cell's Enabled from the row's model. Rows
        /// without a StateModel are skipped.
        /// </summary>
        private void UpdateCellStatus()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(UpdateCellStatus));
                return;
            }

            lock (_refreshLock)
            {
                foreach (DataGridViewRow row in dgvConnectState.Rows)
                {
                    StateModel m = row.DataBoundItem as StateModel;
                    if (m != null)
                    {
                        (row.Cells[csDisconnect.Index] as WinFormExtLib.DataGridViewExt.DataGridViewDisableButtonCell).Enabled = m.EnableDisconnectBtn;
                        dgvConnectState.NotifyCurrentCellDirty(true);
                        dgvConnectState.NotifyCurrentCellDirty(false);
                    }
                }
            }
        }

        private bool CanUserDisconnect(StateFlag flag)
        {
            if (flag == StateFlag.Connecting || flag == StateFlag.LoginOK)
                return true;
            return false;
        }

        /// <summary>
        /// Cancels the close and only hides the form, so the instance, its subscriptions and its
        /// timer stay alive and the form can be shown again.
        /// </summary>
        private void BrokerConnectStateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            this.Visible = false;
        }
    }
}
