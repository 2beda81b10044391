/*
 * Holds shared enums and a fixed-size ring buffer. CycleQueue<T> leaves one array slot unused so
 * that begin equals end only when the queue is empty, and it refuses an enqueue when full instead
 * of overwriting. EVTEVIOApi uses the object-typed CycleQueue, so structs are boxed on the way in.
 */
using System;

namespace libEVTEVIOApi
{
    /// <summary>
    /// All = -1 sets every bit, so it contains each other flag.
    /// </summary>
    [Flags]
    public enum QuotationType
    {
        All = -1,
        Deal = 1,
        Depth = 2,
        Deal_Extra = 4,
        Depth_Extra = 8
    }

    public enum EnBrokerage
    {
        EB_FENVIVIA = 0,
        EB_CONCORD = 1,
        EB_OBBERA = 2,
        EB_CAPITAL = 3,
        EB_TALLALIO = 4,
        EB_PRESIDENT = 5
    }

    public enum EnCmdyCategory
    {
        UnKnow = 0,   // 未知
        Stock = 1,     // 股票
        Futures = 2,    // 期貨
        OptionCall = 3,  // Call選擇權
        OptionPut = 4,   // Put選擇權
    }

    public enum EnLimitStop
    {
        LimitBuy = 0,       //Limit Buy
        LimitSell = 1,       //Limit Sell     
        StopBuy = 2,       //Stop Buy
        StopSell = 3,       //Stop Sell
        StopLimitBuy = 4,       //Stop Limit Buy
        StopLimitSell = 5        //Stop Limit Sell
    }

    public class CycleQueue<T>   //泛型化、類別、可是用任何型別
    {
        private int m_iMax = 0;
        private T[] m_Data = null;
        private int m_iBeg = 0;
        private int m_iEnd = 0;

        public CycleQueue(int iMax)
        {
            Init();
            SetMaxCount(iMax);
        }
        private void Init()
        {
            m_iMax = -1;
            m_Data = null;
            m_iBeg = -1;
            m_iEnd = -1;
        }

        public void SetMaxCount(int iMax)
        {
            // Reserves one extra slot. With iMax 3 the array has 4 slots, and the queue is full
            // after 3 items, when advancing m_iEnd would reach m_iBeg.
            m_iMax = iMax + 1;
            if (m_Data == null)
            {
                m_Data = new T[iMax + 1];
                m_iBeg = 0;
                m_iEnd = 0;
            }
        }
        public bool Enqueue(T obj)
        {
            if (m_iBeg == Add(m_iEnd))
            {
                return false;
            }
            m_Data[m_iEnd] = obj;
            m_iEnd = Add(m_iEnd);
            return true;
        }

        public T Dequeue()
        {
            // Returns default(T), null for the object queue, when empty, so callers check Count
            // first.
            T tReturn = default(T);
            if (Count > 0)
            {
                tReturn = m_Data[m_iBeg];
                m_iBeg = Add(m_iBeg);
            }
            return tReturn;
        }

        public int Count
        {
            get
            {
                int iCount = m_iEnd - m_iBeg;
                // Example with m_iMax 4: m_iBeg 3 and m_iEnd 1 give -2 + 4 = 2 items.
                if (0 > iCount) iCount += m_iMax;
                return iCount;
            }
        }

        public void Clear()
        {
            // Drops all items by resetting both indices; stored references stay in the array until
            // overwritten.
            m_iBeg = 0;
            m_iEnd = 0;
        }
        /// <summary>
        /// 處理環型佇列遞加
        /// </summary>
        /// <param name="iIDX"> 遞加起始位置 </param>
        /// <returns> 遞加後的位置 </returns>
        private int Add(int iIDX)
        {
            if (iIDX == (m_iMax - 1))
            {
                return 0;
            }
            else
                return ++iIDX;
        }
    }

    public class CycleQueue : CycleQueue<object>
    {
        public CycleQueue(int iMax) : base(iMax)
        { }
    }
}
