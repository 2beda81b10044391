/*
 * Holds a fixed copy of connection settings. The constructor copies all six values from any
 * IBrokerConnectParam, and the private setters leave no other way to change them.
 * CloneConnectParam returns another copy as the interface type, so each holder keeps its own
 * values.
 */
namespace Core.BaseBroker
{
    public struct BrokerConnectParam : IBrokerConnectParam
    {
        public BrokerConnectParam(IBrokerConnectParam param)
        {
            BrokerName = param.BrokerName;
            ConnectHost = param.ConnectHost;
            ConnectID = param.ConnectID;
            ConnectPwd = param.ConnectPwd;
            ConnectParam_1 = param.ConnectParam_1;
            ConnectParam_2 = param.ConnectParam_2;
        }

        public string BrokerName { get; private set; }
        public string ConnectHost { get; private set; }
        public string ConnectID { get; private set; }
        public string ConnectPwd { get; private set; }
        public string ConnectParam_1 { get; private set; }
        public string ConnectParam_2 { get; private set; }


        public IBrokerConnectParam CloneConnectParam()
        {
            return new BrokerConnectParam(this);
        }
    }
}
