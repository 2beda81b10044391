/*
 * Shows one grid row per broker connection state and keeps each row in step with its connection.
 * The constructor binds the grid to a BindingList of StateModel rows through a BindingSource,
 * loads one row per entry already in the setting's connection list, and subscribes to that list so
 * that a broker reporting a state later gets a row too. Each StateModel follows its own
 * BrokerConnectState and pushes property changes to the UI thread, where every change re-enables
 * or greys out the disconnect buttons. A five-second timer drops rows whose broker is no longer
 * enabled in the settings, and _refreshLock guards the reads and changes of the row list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Core.BaseBroker;
using WinFormExtLib.DataGridViewExt;
using Core.Setting.BrokerConnect;
using System.Timers;
using ExtLib.PropertyChanged;

namespace Core.Setting.Stock.Forms
{
    public partial class BrokerConnectStateForm : Form
    {
        private BrokerConnectStateList _connectStateList;
        private StockSetting _setting;
        /// <summary>
        /// Rows shown in the grid, one per BrokerKey; UpdateStateModel never adds a second row for
        /// a key already present.
        /// </summary>
        private BindingList<StateModel> _dgvList = new BindingList<StateModel>();
        /// <summary>
        /// Sits between the grid and _dgvList, so adding or removing a StateModel adds or removes a
        /// grid row.
        /// </summary>
        private BindingSource _source = new BindingSource();
        private object _refreshLock = new object();

        public BrokerConnectStateForm(StockSetting setting)
        {
            InitializeComponent();
            CreateControl();
            CreateGraphics();

            _setting = setting;
            _connectStateList = _setting.BrokerConnectStateList;
            // Subscribed before LoadBrokerData runs; a key arriving both from an event and from
            // the initial load still yields one row, because UpdateStateModel checks the key
            // first.
            _connectStateList.OnStateChange += StateList_OnStateChange;

            InitializeStateForm();
            LoadBrokerData();

            // A Windows Forms timer ticks on the UI thread; nothing here stops it, so it keeps
            // running while the form is hidden by FormClosing.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 5000;
            timer.Tick += CheckEnableBroker;
            timer.Start();
        }

        /// <summary>
        /// Removes rows for brokers that are shown but no longer enabled in the settings. Example:
        /// rows A and B with only A enabled gives removeItems {B}, so B's row goes and A's stays. A
        /// removed broker comes back only when the state list raises OnStateChange for it again,
        /// which reaches UpdateStateModel.
        /// </summary>
        private void CheckEnableBroker(object sender, EventArgs e)
        {
            string[] dgvItems;
            lock (_refreshLock)
                 dgvItems = _dgvList.Select(s => s.BrokerKey).ToArray();

            var settingitems = (_setting.BrokerConnectInformations.Where(
                                 o => o.Enable == true)).Select(o => o.BrokerKey).ToArray();

            // Deferred LINQ query; it is evaluated on each Contains call below, against the two
            // arrays taken above.
            var removeItems = dgvItems.Except(settingitems);

            // The loop walks a copy, so rows can be removed from _dgvList inside it.
            StateModel[] stateModel;
            lock (_refreshLock)
                stateModel = _dgvList.ToArray();

            foreach (var state in stateModel)
            {
                if (removeItems.Contains(state.BrokerKey))
                {
                    lock (_refreshLock)
                        RemoveFromScreen(state);
                }
            }
        }
        /// <summary>
        /// Adds a row only for a BrokerKey not yet shown; for a key already present nothing happens
        /// here, since that row's StateModel already follows the BrokerConnectState it was built
        /// from.
        /// </summary>
        private void UpdateStateModel(BrokerConnectState state)
        {
            lock (_refreshLock)
            {
                if (_dgvList.Any(o => o.BrokerKey == state.BrokerKey) == false)
                {
                    StateModel stateModel = new StateModel(this, state);
                    AddToScreen(stateModel);
                }
            }
        }
        /// <summary>
        /// Removing the handler before adding it keeps one subscription per model, so each change
        /// raises OnStateItemChange once.
        /// </summary>
        private void AddToScreen(StateModel model)
        {
            model.PropertyChanged -= OnStateItemChange;
            model.PropertyChanged += OnStateItemChange;
            _dgvList.Add(model);
        }
        private void RemoveFromScreen(StateModel model)
        {
            if (_dgvList.Contains(model))
            {
                _dgvList.Remove(model);
            }
        }
        /// <summary>
        /// AutoGenerateColumns is off, so only the designer's columns appear and each text column
        /// is bound by DataPropertyName to a StateModel property; the disconnect column has no
        /// property and shows its column text.
        /// </summary>
        private void InitializeStateForm()
        {
            dgvConnectState.AllowUserToAddRows = false;
            dgvConnectState.AutoGenerateColumns = false;
            dgvConnectState.DataSource = _source;
            lock (_refreshLock)
                _source.DataSource = _dgvList;

            csBroker.DataPropertyName = "BrokerName";
            csID.DataPropertyName = "ConnectID";
            csState.DataPropertyName = "State";
        }

        /// <summary>
        /// 初始化連線資訊
        /// </summary>
        private void LoadBrokerData()
        {
            foreach (var info in _connectStateList)
            {
                UpdateStateModel(info.Value);
            }
        }

        /// <summary>
        /// Runs once the form loads, so the buttons of rows added in the constructor get their
        /// enabled state.
        /// </summary>
        private void BrokerConnectStateForm_Load(object sender, EventArgs e)
        {
            UpdateCellStatus();
        }

        // 此事件可能會從不同 Thread 呼叫
        private void StateList_OnStateChange(BrokerConnectState state)
        {
            // BeginInvoke queues the update on the UI thread and returns at once, so the row may
            // appear after the event source has moved on.
            if (this.InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() =>
                {
                    UpdateStateModel(state);
                }));
                return;
            }

            UpdateStateModel(state);
        }

        // 此事件可能會從不同 Thread 呼叫
        private void OnStateItemChange(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on any row refreshes the buttons of all rows.
            if (this.InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(UpdateCellStatus));
                return;
            }

            UpdateCellStatus();
        }

        private void dgvConnectState_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A RowIndex of -1 is the header row, which has no bound StateModel.
            if (e.ColumnIndex == csDisconnect.Index && e.RowIndex >= 0)
            {
                var row = dgvConnectState.Rows[e.RowIndex];

                StateModel state;
                lock (_refreshLock)
                    state = row.DataBoundItem as StateModel;
                // EnableDisconnectBtn, read from the model rather than from the cell's look,
                // decides whether DisconnectBroker is called; the setting receives a one-element
                // key array.
                if (state != null && state.EnableDisconnectBtn)
                {
                    _setting.DisconnectBroker(new string[] { state.BrokerKey });
                }
            }
        }
        private void BrokerConnectStateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled and the form hidden, so the form, its event subscriptions and
            // its timer stay alive and it can be shown again.
            e.Cancel = true;
            this.Visible = false;
        }

        /// <summary>
        /// Sets each disconnect button's Enabled from its row's EnableDisconnectBtn, moving itself
        /// to the UI thread first when needed.
        /// </summary>
        private void UpdateCellStatus()
        {
            if (this.InvokeRequired)
            {
                BeginInvoke((Action)(UpdateCellStatus));
                return;
            }

            lock (_refreshLock)
            {
                foreach (DataGridViewRow row in dgvConnectState.Rows)
                {
                    StateModel state = row.DataBoundItem as StateModel;
                    if (state != null)
                    {
                        (row.Cells[csDisconnect.Index] as DataGridViewDisableButtonCell).Enabled = state.EnableDisconnectBtn;
                        // 立即更新 DataCell
                        dgvConnectState.NotifyCurrentCellDirty(true);
                        dgvConnectState.NotifyCurrentCellDirty(false);
                    }
                }
            }
        }

        private bool CanUserDisconnect(StateFlag flag)
        {
            if (flag == StateFlag.NoResponse || flag == StateFlag.LoginOK)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Row model for one broker; it copies five values from its BrokerConnectState and copies
        /// them again each time that state raises OnBrokerConnectStateChanged.
        /// </summary>
        private class StateModel : AViewModelBase
        {
            public StateModel(Control parent, BrokerConnectState state)
            {
                _parent = parent;
                _stateObj = state;
                _stateObj.OnBrokerConnectStateChanged += OnBrokerConnectStateChanged;
                SetParam(state);
            }

            private void SetParam(BrokerConnectState state)
            {
                // IMPORTANT
                // 這個方法可能會被多個不同 Thread 呼叫
                // 由於跨 Thread 存取 UI 會有問題, 這裡將 parent 改為由連線控制物件傳入
                if (_parent?.InvokeRequired ?? false)
                {
                    // The call repeats itself on the parent's UI thread, so the property setters,
                    // and the PropertyChanged events the grid listens to, run there.
                    _parent.BeginInvoke((MethodInvoker)(() =>
                    {
                        SetParam(state);
                    }));
                    return;
                }

                // Copying under _lock keeps two SetParam calls from interleaving their five
                // writes.
                lock (_lock)
                {
                    BrokerKey = state.BrokerKey;
                    BrokerName = state.BrokerName;
                    ConnectID = state.ConnectID;
                    State = state.State;
                    Flag = state.ConnectStateFlag;
                }
            }

            private void OnBrokerConnectStateChanged(BrokerConnectState state, StateFlag flag)
            {
                SetParam(state);
            }

            private object _lock = new object();
            private string _brokerKey = "";
            private string _brokerName = "";
            private string _connectID = "";
            private string _state = "";

            private Control _parent;
            private BrokerConnectState _stateObj;
            private StateFlag _flag;

            public string BrokerKey
            {
                get { return _brokerKey; }
                set { _brokerKey = value; OnPropertyChanged("BrokerKey"); }
            }
            public string BrokerName
            {
                get { return _brokerName; }
                set { _brokerName = value; OnPropertyChanged("BrokerName"); }
            }
            public string ConnectID
            {
                get { return _connectID; }
                set { _connectID = value; OnPropertyChanged("ConnectID"); }
            }
            public string State
            {
                get { return _state; }
                set { _state = value; OnPropertyChanged("State"); }
            }
            /// <summary>
            /// Uses OnPropertyChangedExt, unlike the other properties; EnableDisconnectBtn depends
            /// on this value through ChangeDependOn.
            /// </summary>
            public StateFlag Flag
            {
                get { return _flag; }
                set { _flag = value; OnPropertyChangedExt("Flag"); }
            }

            /// <summary>
            /// Recomputed whenever Flag changes. NoResponse, ConnectOK and LoginOK enable the
            /// disconnect button; every other flag disables it.
            /// </summary>
            [ChangeDependOn("Flag")]
            public bool EnableDisconnectBtn
            {
                get
                {
                    switch (_flag)
                    {
                        case StateFlag.NoResponse:
                        case StateFlag.ConnectOK:
                        case StateFlag.LoginOK:
                            return true;
                        case StateFlag.Connecting:
                        case StateFlag.Disconnect:
                        default:
                            break;
                    }

                    return false;
                }
            }
        }
    }
}
