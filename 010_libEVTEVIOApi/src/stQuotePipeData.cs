/*
 * Carries one tick. WM_Quotation is a reference type with the same five fields, and the internal
 * constructor copies it field by field into the TQuotPipeData struct that the quote queue holds.
 */
namespace libEVTEVIOApi
{
    public class WM_Quotation
    {
        public string Exchange;
        public string Commodity;
        public int LastDate;       //最後成交日期
        public int LastTime;       //最後成交時間
        public double LastPrice;       //最後成交價格
    }

    public struct TQuotPipeData
    {
        public string strExch;//1
        public string strCmdy;//2
        public int Date;//3
        public int Time;//4
        public double LastPrice;//5

        internal TQuotPipeData(WM_Quotation Quot)
        {
            strExch = Quot.Exchange;
            strCmdy = Quot.Commodity;
            Date = Quot.LastDate;
            Time = Quot.LastTime;
            LastPrice = Quot.LastPrice;
        }
    }
}
