/*
 * Stores items in a fixed-size circular array and hands them out first-in first-out. The
 * constructor sets the indices to -1 through Init, then SetMaxCount allocates iMax+1 slots and
 * resets both indices to zero. Enqueue writes at m_iEnd and Dequeue reads at m_iBeg, and each
 * advances its index through Add, which wraps to zero after the last slot. One slot stays empty,
 * so beg equal to end means empty.
 */
using System;

namespace Core.BusinessLogic.Collections
{
    public class CycleQueue<T>
    {
        private object m_EnqueueLocker;
        private int m_iMax = 0;
        private T[] m_Data;
        private int m_iBeg = 0;
        private int m_iEnd = 0;
       
        public CycleQueue(int iMax)
        {
            Init();
            SetMaxCount(iMax);
        }

        /// <summary>
        /// 初始化队列
        /// </summary>
        private void Init()
        {
            m_EnqueueLocker = new object();
            m_iMax = -1;
            m_Data = null;
            m_iBeg = -1;
            m_iEnd = -1;
        }

        /// <summary>
        /// 设置队列最大值
        /// </summary>
        /// <param name="iMax"></param>
        public void SetMaxCount(int iMax)
        {
            // One extra slot keeps full and empty apart, so iMax items still fit: iMax 3 gives
            // m_iMax 4 and slots 0 to 3.
            m_iMax = iMax + 1;
            if (null == m_Data)
            {
                m_Data = new T[iMax + 1];
                m_iBeg = 0;
                m_iEnd = 0;
            }

        }

        /// <summary>
        /// 入列
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool Enqueue(T obj)
        {
            // Returns false and leaves the queue unchanged when advancing m_iEnd would reach
            // m_iBeg.
            if (m_iBeg == this.Add(m_iEnd))
            {
                return false;
            }
            m_Data[m_iEnd] = obj;
            m_iEnd = Add(m_iEnd);
            return true;
        }

        /// <summary>
        /// 出列
        /// </summary>
        /// <returns></returns>
        public T Dequeue()
        {
            // An empty queue returns default(T), which cannot be told apart from a stored default
            // value.
            T obj = default(T);
            if (this.Count > 0)// 防止非法出列
            {
                obj = m_Data[m_iBeg];
                m_iBeg = Add(m_iBeg);
            }
            return obj;
        }

        /// <summary>
        /// 获取队列元素数量
        /// </summary>
        public int Count
        {
            get
            {
                int iTemp = m_iEnd - m_iBeg;
                if (0 > iTemp)
                {
                    // In the wrapped case, m_iMax 4 with beg 3 and end 1 gives -2, and adding 4
                    // gives 2 items.
                    iTemp += m_iMax;
                }
                return iTemp;
            }
        }

        /// <summary>
        /// 清空队列
        /// </summary>
        public void Clear()
        {
            m_iBeg = m_iEnd = 0;
        }

        private int Add(int iIDX)
        {
            if (iIDX == (m_iMax - 1))
            {
                return 0;
            }
            return ++iIDX;
        }

        /// <summary>
        /// 防止Enqueue时机突然跳出线程引起Count失常的bug
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool ThreadSafeEnqueue(T obj)
        {
            // Only enqueues share this lock, while Dequeue and Count take no lock.
            lock (m_EnqueueLocker)
            {
                return this.Enqueue(obj);
            }
        }
    }

    public class CycleQueue : CycleQueue<Object>
    {
        public CycleQueue(int iMax)
            : base(iMax)
        {
 
        }
    }
}
