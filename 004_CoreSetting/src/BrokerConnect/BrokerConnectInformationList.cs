/*
 * Holds a list of connection settings with filtered lookups, plus an obsolete text form separated
 * by '|' that relies on each item's ToString and FormString.
 */
using System;
using System.Collections.Generic;

namespace Core.Setting.BrokerConnect
{
    /// <summary>
    /// 設定 - 敍述交易所連線位址檔與連線參數之結構
    /// </summary>
    public class BrokerConnectInformationList:List<BrokerConnectInformation>
    {
        public BrokerConnectInformationList()
            : base()
        { }

        /// <summary>
        /// 找 broker & id 的連線資訊
        /// </summary>
        public List<BrokerConnectInformation> FindConnectionInformation(string broker, string id)
        {
            // This lookup ignores Enable, unlike the other two, and returns an empty list when
            // nothing matches.
            return FindAll(m => m.Broker == broker && m.ID == id);
        }

        /// <summary>
        /// 找所有啟動且 Broker == brokerID 的連線資訊
        /// </summary>
        public List<BrokerConnectInformation> GetInfoByBrokerID(string brokerID)
        {
            return FindAll(m => m.Broker == brokerID && m.Enable);
        }

        public List<BrokerConnectInformation> GetInfoByAccount(string id)
        {
            return FindAll(m => m.ID == id && m.Enable);
        }

        [Obsolete("已改為Json格式，原方法不應繼續使用")]
        public override string ToString()
        {
            // Each entry is followed by '|', so two entries give "a|b|" and an empty list gives
            // "".
            string txt = "";
            foreach (BrokerConnectInformation s in this)
            {
                txt += string.Format("{0}|", s.ToString());
            }
            return txt;
        }

        [Obsolete("已改為Json格式，原方法不應繼續使用")]
        public void FromString(string txt)
        {
            // Replaces the whole contents of the list, and skips the empty piece left after the
            // trailing '|'.
            Clear();
            foreach (string str in txt.Split(new char[] { '|' }))
            {
                if (str == "")
                    continue;
                BrokerConnectInformation info = new BrokerConnectInformation(str);
                Add(info);
            }
        }
    }
}
