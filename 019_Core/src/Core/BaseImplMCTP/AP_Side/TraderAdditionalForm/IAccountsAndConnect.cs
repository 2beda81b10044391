/*
 * Declares the connect and disconnect contract for account forms, and the layout choices such
 * forms use.
 */
namespace Core.BaseImplMCTP.AP_Side.TraderAdditionalForm
{
    public interface IConnectForAccs
    {
        bool IsConnected { get; }

        void Connect();

        void Disconnect();
    }

    public enum LayoutType
    {
        CapitalOEM,
        ObberaOEM,
        RenraRexOEM,
        LansaBexOEM,
        ConcordOEM,
        TallaLioOEM,
        PSOEM,
        Cubic,
        CTA,
        None
    }
}
