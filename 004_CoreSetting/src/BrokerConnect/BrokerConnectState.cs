/*
 * Tracks, for display, the connection state of one broker instance, and keeps a dictionary of
 * these states keyed by broker name. Each BrokerConnectState subscribes to its broker's
 * OnConnectionState. A report from the broker sets State and ConnectStateFlag, which raises
 * PropertyChanged and then OnBrokerConnectStateChanged. BrokerConnectStateList handles that event
 * for every state it creates and re-raises it as OnStateChange without the flag.
 */
using System;
using System.Collections.Generic;

namespace Core.Setting.BrokerConnect
{
    using Core.BaseBroker;
    using System.ComponentModel;
    using ExtLib.PropertyChanged;
    using ExtLib.TypeExt;

    /// <summary>
    /// 設定 - UI的交易系統連線資訊的狀態記錄結構
    /// </summary>
    public class BrokerConnectState : AViewModelBase
    {
        public delegate void BrokerConnectStateChanged(BrokerConnectState state,StateFlag flag);
        private BaseBroker _broker;
        private string _brokerKey = "";
        private string _brokerName = "";
        private string _id;
        public event BrokerConnectStateChanged OnBrokerConnectStateChanged;
        /// <summary>
        /// 記錄交易系統代碼與帳號，屬性！被改變時會觸發 PropertyChanged
        /// </summary>
        public string BrokerKey
        {
            get
            {
                return _brokerKey;
            }
            set
            {
                _brokerKey = value;
                OnPropertyChanged("BrokerKey");
            }
        }

        public string BrokerName
        {
            get
            {
                return _brokerName;
            }
            private set
            {
                _brokerName = value;
                OnPropertyChanged("BrokerName");
            }
        }

        public string ConnectID
        {
            get
            {
                return _id;
            }
            private set
            {
                _id = value;
                OnPropertyChanged("ConnectID");
            }
        }

        /// <summary>
        /// The flag starts as Disconnect and stays that way until the broker first reports.
        /// </summary>
        private StateFlag connectStateFlag = StateFlag.Disconnect;

        public StateFlag ConnectStateFlag
        {
            get { return connectStateFlag; }
            private set 
            {
                connectStateFlag = value;
                // Every assignment sends both notifications, even when the new flag equals the old
                // one.
                OnPropertyChangedExt("ConnectStateFlag");            
                if (OnBrokerConnectStateChanged != null)
                    OnBrokerConnectStateChanged(this, value);
            }
        }

        /// <summary>
        /// True only for ConnectOK. It is marked ChangeDependOn for ConnectStateFlag because it has
        /// no setter from which to raise its own notification.
        /// </summary>
        [ChangeDependOnAttribute("ConnectStateFlag")]
        public bool IsConnected
        {
           get{return ConnectStateFlag == StateFlag.ConnectOK;}
        }

        private string _state = "";

        public string State
        {
            get { return _state; }
            private set { _state = value; OnPropertyChanged("State"); }
        }  

        internal BaseBroker Broker
        {
            get { return _broker; }
        }

        /// <summary>
        /// 呈現於 UI 元件的呈現位置，已經不再使用
        /// </summary>
        public int row = -1;

        /// <summary>
        /// baseBroker must not be null, because its type and event are used straight away.
        /// </summary>
        public BrokerConnectState(string name, BaseBroker baseBroker)
        {
            _broker = baseBroker;
            BrokerKey = name;
            var des = _broker.GetType().GetAttribute<System.ComponentModel.DescriptionAttribute>(false);
            // name is read as "broker-id" and split at the first '-'. "AB-123" gives ConnectID
            // "123", and gives BrokerName "AB" when the broker type has no DescriptionAttribute; a
            // Description, when present, replaces only BrokerName. Without a '-', the whole name
            // becomes BrokerName and ConnectID is "".
            int pos = name.IndexOf('-');
            if (pos >= 0)
            {
                BrokerName = des == null ? name.Substring(0, pos) : des.Description;
                ConnectID = name.Substring(pos + 1);
            }
            else
            {
                BrokerName = des == null ? name : des.Description;
                ConnectID = "";
            }
            // Removing the handler before adding it leaves at most one subscription of this
            // handler on the broker.
            _broker.OnConnectionState -= SetConnectState;//避免重複註冊監聽事件
            _broker.OnConnectionState += SetConnectState;
        }

        ~BrokerConnectState()
        {
            _broker.OnConnectionState -= SetConnectState;
        }

        public void SetConnectState(StateFlag flag, string message)
        {
            // State is set before the flag, so handlers of OnBrokerConnectStateChanged already see
            // the new message.
            State = message;
            ConnectStateFlag = flag;
        }
    }

    /// <summary>
    /// 設定 - UI的交易系統連線資訊的狀態記錄清單
    /// </summary>
    public class BrokerConnectStateList : Dictionary<string, BrokerConnectState>
    {
        object _lock = new object();
        public BrokerConnectStateList()
        {
        }

        /// <summary>
        /// 更新 BrokerKey
        /// </summary>
        public void AddBrokerConnect(string brokerName, BaseBroker broker)
        {
            BrokerConnectState state;
            // The lock makes the check and the add one step with respect to other AddBrokerConnect
            // calls. If the name already exists, the broker passed in is ignored and the existing
            // state stays.
            lock (_lock)
            {
                if (!TryGetValue(brokerName, out state))
                {
                    state = new BrokerConnectState(brokerName, broker);
                    state.OnBrokerConnectStateChanged += OnBrokerConnectStateChanged;
                    Add(brokerName, state);
                }
            }
        }

        /// <summary>
        /// 設定 BrokerConnectState 的 ConnectFlag 與 State
        /// </summary>
        /// <param name="broker">交易系統帳號</param>
        /// <param name="flag">交易系統的連線狀態</param>
        /// <param name="message">狀態訊息</param>
        public void SetState(string broker, StateFlag flag, string message)
        {
            BrokerConnectState value;
            // Broker names that are not in the dictionary are ignored.
            if (TryGetValue(broker, out value))
                value.SetConnectState(flag, message);
        }

        public delegate void StateChange(BrokerConnectState state);
        public event StateChange OnStateChange;

        private void OnBrokerConnectStateChanged(BrokerConnectState state,StateFlag flag)
        {
            if (OnStateChange != null)
                OnStateChange(state);
        }
    }
}
