/*
 * Holds one broker connection setting (broker code, host, login, two extra parameters, an enable
 * flag and scheduled time jobs) and gives it to broker code through IBrokerConnectParam. The
 * DataMember attributes choose which properties are written to JSON. ToString and FormString
 * handle an older text form, in which the settings come first and the TimeJobs text follows the
 * last ';'.
 */
using Core.BaseBroker;
using System;
using System.Runtime.Serialization;

namespace Core.Setting.BrokerConnect
{
    /// <summary>
    /// 設定 - 連線帳號資訊
    /// </summary>
    [DataContract]
    // 轉json時使用DataContract
    public class BrokerConnectInformation : IBrokerConnectParam
    {
        #region IBrokerConnectParam 成員

        /// <summary>
        /// The explicit interface members map onto this class's properties.
        /// IBrokerConnectParam.BrokerName returns Broker (the system code), not this class's
        /// BrokerName property.
        /// </summary>
        string IBrokerConnectParam.BrokerName
        {
            get { return Broker; }
        }

        string IBrokerConnectParam.ConnectHost
        {
            get { return Host; }
        }

        string IBrokerConnectParam.ConnectID
        {
            get { return ID; }
        }

        string IBrokerConnectParam.ConnectPwd
        {
            get { return Password; }
        }

        string IBrokerConnectParam.ConnectParam_1
        {
            get { return Param1; }
        }

        string IBrokerConnectParam.ConnectParam_2
        {
            get { return Param2; }
        }

        /// <summary>
        /// Returns a separate BrokerConnectParam built from this object, not this object itself.
        /// </summary>
        public IBrokerConnectParam CloneConnectParam()
        {
            IBrokerConnectParam bParam = new BrokerConnectParam(this);
            return bParam;
        }
        #endregion IBrokerConnectParam 成員

        /// <summary>
        /// 啟用此連線
        /// </summary>
        [DataMember]
        public bool Enable { get; set; }
        /// <summary>
        /// 交易系統代碼
        /// </summary>
        [DataMember]
        public string Broker { get; set; } = "";
        /// <summary>
        /// 交易系統简称
        /// </summary>
        [DataMember]
        public string BrokerName { get; set; } = "";
        /// <summary>
        /// 連線位址
        /// </summary>
        [DataMember]
        public string Host { get; set; } = "";
        /// <summary>
        /// 登入帳號
        /// </summary>
        [DataMember]
        public string ID { get; set; } = "";
        /// <summary>
        /// 登入密碼
        /// </summary>
        [DataMember]
        public string Password { get; set; } = "";
        /// <summary>
        /// 預備參數 1
        /// </summary>
        string _param1 = "";
        [DataMember]
        public string Param1
        {
            get { return _param1; }
            // A null assignment becomes "", so Param1 is never null after a set, including when
            // null is read back from JSON.
            set { _param1 = value ?? ""; }
        }

       
        /// <summary>
        /// 預備參數 2
        /// </summary>
        string _param2 = "";
        [DataMember]
        public string Param2
        {
            get { return _param2; }
            set { _param2 = value ?? ""; }
        }

        /// <summary>
        /// BrokerKey has no DataMember, so it is never written to JSON. It is built as "Broker-ID":
        /// Broker "AB" with ID "123" gives "AB-123".
        /// </summary>
        public string BrokerKey
        {
            get { return string.Format("{0}-{1}", Broker, ID); }
        }

        [DataMember]
        public BrokerConnectTimeJobs TimeJobs { get; set; } = new BrokerConnectTimeJobs();
        public BrokerConnectInformation()
        {
        }

        public BrokerConnectInformation(string txt)
        {
            FormString(txt);
        }

        public override string ToString()
        {
            // Param2 is not written in this form, and Param1 is written under the key "Param". The
            // TimeJobs text follows the ';'.
            return string.Format(
                "Enable={0}," +
                "Broker={1}," +
                "BrokerName={2}," +
                "Host={3}," +
                "ID={4},"+
                "Password={5}," +
                "Param={6};{7}",
                                Enable, Broker, BrokerName, Host, ID,
                                Password,
                                Param1, TimeJobs.ToString());
        }

        public void FormString(string txt)
        {
            // The text is split at the last ';' first, because the TimeJobs text also uses ',' and
            // '=' and its entries would otherwise be read as settings. With no ';', TimeJobs is
            // left as it is; when one is present, TimeJobs.FromString adds to any jobs already
            // held.
            int pos = txt.LastIndexOf(';');
            if (pos >= 0)
            {
                TimeJobs.FromString(txt.Substring(pos + 1));
                txt = txt.Substring(0, pos);
            }

            foreach (string strCmd in txt.Split(new char[] { ',' }))
            {
                string[] strs = strCmd.Split(new char[] { '=' });
                if (strs.Length == 2)
                {
                    switch (strs[0])
                    {
                        case "Enable":
                            // Only the exact text "True" enables the connection; any other value
                            // disables it.
                            Enable = strs[1] == "True" ? true : false;
                            break;
                        case "Broker":
                            Broker = strs[1];
                            break;
                        case "BrokerName":
                            BrokerName = strs[1];
                            break;
                        case "Host":
                            Host = strs[1];
                            break;
                        case "ID":
                            ID = strs[1];
                            break;
                        case "Password":
                            Password = strs[1];
                            break;
                        case "Param":
                            // The "Param" key fills Param1, matching what ToString writes.
                            Param1 = strs[1];
                            break;
                    }
                }
            }
        }
    }
}
