/*
 * Read-only broker connection settings (host, ID, password, two extra parameters) plus a method
 * that produces a copy.
 */
namespace Core.BaseBroker
{
    public interface IBrokerConnectParam
    {
        string BrokerName { get;}
        string ConnectHost { get;}
        string ConnectID { get; }
        string ConnectPwd { get; }
        string ConnectParam_1 { get; }
        string ConnectParam_2{ get; }

        IBrokerConnectParam CloneConnectParam();
    }
}
