/*
 * Defines one trigger request and one commodity's book. In sWMOrderUnion, LWMO and LOrderId are
 * parallel lists kept in the same order. dTouchPrice holds the head order's price, or 0 when a
 * tick empties the book.
 */
using System.Collections.Generic;

namespace libEVTEVIOApi
{
    public struct sWMOrder
    {
        public int iOrderId;
        public string cExch;
        public string cComm;
        public EnLimitStop enLS;
        public double dPrice1;//LIT_LIM_PRI
        public double dRangePrice;
        public int ADM;//ADD 0 DELETE 1 MODIFY 2
        public int iStartTime;//ORD_TIME
        public int iEndTime;//CNT_LOS_TIME
    }

    internal struct sWMOrderUnion
    {
        public double dTouchPrice;
        public bool bTop;
        public List<sWMOrder> LWMO;
        public List<int> LOrderId;
    }
}
