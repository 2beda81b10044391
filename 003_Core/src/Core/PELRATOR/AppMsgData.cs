using System.Collections.Generic;

namespace Core.PELRATOR
{
    /// <summary>
    /// One account of a connected broker, as pushed to the app service.
    /// </summary>
    public class AppUserInfo
    {
        public string BrokerID;
        public string ConnectionID;
        public string userID;
        /// <summary>Base64 of the MD5 of the password.</summary>
        public string PW;
        public string userAccount;
        /// <summary>"0" for the generic build, "1" for a broker build.</summary>
        public string Kind;
    }

    /// <summary>
    /// The positions a broker reported, as pushed to the app service.
    /// </summary>
    public class AppInventories
    {
        public string brokerID;
        public string status;
        public string userID;
        public List<AppInventoryData> inventories;
    }

    public class AppInventoryData
    {
        public string accNo;
        public string bs;
        public string id;
        public string kind;
        public string symbol;
        public int qty;
    }

    /// <summary>
    /// The state of an order, or of one broker piece of it, as pushed to the app service. Dates
    /// are yyyyMMdd and times HHmmss or HHmm as the sender fills them.
    /// </summary>
    public class AppOrdData
    {
        public string orderKey;
        public int orderID;
        public string Market;
        public string ordstatus;
        public int sendTime;
        public string LastMsg;
        public bool DisableOrder;
        public string symbol;
        public string bs;
        public int orderQty;
        public string orderPType;
        public string eType;
        public string limitPrice;
        public string stopPrice;
        public int orderDate;
        public int orderTime;
        public string orderNo;
        public int canceledQty;
        public string sigleFilledPrice;
        public int sigleFilledQty;
        public string filledPrice;
        public int filledQty;
        public int filledDate;
        public int filledTime;
        public string UserID;
        public string accNo;
        public string brokerID;
    }
}
