/*
 * Organizes order accounts into named groups and serializes them as "name[" followed by
 * '|'-terminated account lines and "]". OrderAccountGroupList also keeps AllList, one
 * OrderAccountInfo per account key from a broker's AccRecs. MakeAllList sets that broker on the
 * AllList entry and on every grouped entry with the same key, which is how accounts loaded from
 * text get a broker.
 */
using System.Collections.Generic;
using Core.BaseBroker;

namespace Core.Setting.OrderAccount
{
    #region OrderAccountGroup

    public class OrderAccountGroup : Dictionary<string, OrderAccountInfo>
    {
        public string GoupName;

        public OrderAccountGroup()
        {
            
        }

        public OrderAccountGroup(string txt)
        {
            FromString(txt);
        }

        public override string ToString()
        {
            string accStr = "";
            foreach (var kvp in this)
            {
                // Every account line ends with '|', including the last, and FromString skips the
                // empty piece that leaves.
                accStr += $"{kvp.Value.ToString()}|";
            }
            return accStr;
        }
        
        public void FromString(string txt)
        {
            foreach (string accTxt in txt.Split('|'))
            {
                if (accTxt != "")
                {
                    OrderAccountInfo accInfo = new OrderAccountInfo(accTxt);
                    // Entries are keyed by BranchNo-AccNo-SubNo, and a repeated account in the
                    // text makes Add throw.
                    Add(accInfo.Key, accInfo);
                }
            }
        }
    }

    #endregion

    #region OrderAccountGroupList
    public class OrderAccountGroupList : Dictionary<string, OrderAccountGroup>, IMode, ISettingItemSerializable
    {
        private object _accListLock = new object();

        public Dictionary<string,OrderAccountInfo> AllList = new Dictionary<string,OrderAccountInfo>();

        public OrderAccountGroupList()
        {
            
        }




        /// <summary>
        /// Replaces every group but leaves AllList as it is; each "name[accounts]" piece must split
        /// into exactly two parts, so the empty piece after the last ']' is skipped.
        /// </summary>
        public void FromString(string txt)
        {
            Clear();
            foreach (string part in txt.Split(']'))
            {
                string[] kvp = part.Split('[');
                if (kvp.Length == 2)
                {
                    OrderAccountGroup accGroup = new OrderAccountGroup(kvp[1]);
                    Add(kvp[0], accGroup);
                }

            }
        }

        public string ToSerialize()
        {
            string model = "";
            foreach (var kvp in this)
            {
                model += $"{kvp.Key}[{kvp.Value.ToString()}]";
            }
            return model;
        }

        /// <summary>
        /// Adds an empty group only for a new name, so a repeated call keeps the existing group and
        /// its accounts.
        /// </summary>
        public void Add(string modeName)
        {
            if (!ContainsKey(modeName))
                Add(modeName, new OrderAccountGroup());
        }


        public void Delete(string modeName)
        {
            Remove(modeName);
        }



        /// <summary>
        /// For each account record, finds or creates its AllList entry, refreshes its branch,
        /// account and sub numbers and its broker, then sets the broker on grouped accounts with
        /// the same key. The second lookup inside the lock keeps two callers that both missed the
        /// first lookup from adding the same key twice.
        /// </summary>
        public void MakeAllList(BaseBroker.BaseBroker broker)
        {
            foreach (var rec in broker.AccRecs)
            {
                if (!AllList.TryGetValue(rec.AccKey, out var orderAccount))
                    lock (_accListLock)
                    {
                        if (!AllList.TryGetValue(rec.AccKey, out orderAccount))
                        {
                            orderAccount = new OrderAccountInfo();
                            AllList.Add(rec.AccKey, orderAccount);
                        }
                    }

                orderAccount.BranchNo = rec.BranchNo;
                orderAccount.AccNo = rec.AccNo;
                orderAccount.SubNo = rec.SubNo;
                orderAccount.Broker = broker;

                // Grouped entries are matched by key string, so accounts in several groups all get
                // the broker.
                foreach (var g in this)
                foreach (var orderAcc in g.Value)
                    if (orderAcc.Key == orderAccount.Key)
                        orderAcc.Value.Broker = broker;
            }
        }
        public override string ToString()
        {
            return ToSerialize();
        }
        
    }

    #endregion

    
}
