// Stand-in for libMdcsAPI, the outside market-data (Mdcs) .NET wrapper library that
// 016_libZENTEDEXQuoteApi uses. Only the members 016 calls: the session state it reports
// through OnSubscribeState, and the quotation types its (older, binary) pipe record
// TQuotPipeData copies fields from and to.
namespace libMdcsAPI
{
    public enum TradeSessionState
    {
        Open
    }

    public struct Mdcs_Quot_Basic
    {
        public TradeSessionState TsState;
    }

    public struct Mdcs_Quot_Deal
    {
    }

    public struct Mdcs_Quot_Depth
    {
    }

    public class Mdcs_Quotation
    {
        public char[] Exchange;
        public char[] Commodity;
        public Mdcs_Quot_Basic Basic;
        public Mdcs_Quot_Deal Deal;
        public Mdcs_Quot_Depth Depth;
    }
}
