/*
 * A fixed-capacity ring buffer. Enqueue and Dequeue advance two indexes that wrap around a backing
 * array one slot larger than the requested maximum. Count is derived from the two indexes. The
 * generic class is used through a non-generic object subclass.
 */
namespace libZENTEDEXQuoteApi
{
    /// <summary>
    /// The array has iMax+1 slots and one slot always stays empty, so "full" can be told apart from
    /// "empty". With CycleQueue(3), a fourth Enqueue returns false.
    /// </summary>
    public class CycleQueue<T>
    {
        private int m_iMax;
        private T[] m_Data;
        private int m_iBeg;
        private int m_iEnd;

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
            // The queue is full when advancing the end index would land on the begin index. The
            // new item is then rejected and nothing is overwritten.
            if (m_iBeg == Add(m_iEnd)) return false;

            m_Data[m_iEnd] = obj;
            m_iEnd = Add(m_iEnd);
            return true;
        }

        public T Dequeue()
        {
            // On an empty queue this returns default(T), null for the object queue.
            T cur = default(T);
            if (Count > 0)
            {
                cur = m_Data[m_iBeg];
                m_iBeg = Add(m_iBeg);
            }
            return cur;
        }

        /// <summary>
        /// When end has wrapped behind begin, the slot count is added back. With m_iMax=4, begin=3
        /// and end=1 give -2+4=2.
        /// </summary>
        public int Count { get { int cnt = (m_iEnd - m_iBeg); if (0 > cnt) cnt += m_iMax; return cnt; } }

        public void Clear()
        {
            m_iBeg = 0;
            m_iEnd = 0;
        }


        private int Add(int iIDX)
        {
            // The last slot is m_iMax-1, so the index wraps to 0 from there.
            if (iIDX == m_iMax - 1) return 0;
            return iIDX = iIDX + 1;
        }
    }

    public class CycleQueue : CycleQueue<object>
    {
        public CycleQueue(int iMax) : base(iMax) { }
    }
}
