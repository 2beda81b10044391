/*
 * Wraps a generic Dictionary so that indexer writes, Add, Clear, Remove and TryGetValue run while
 * holding one shared monitor. Each hides the base member with new and calls it between
 * Monitor.Enter and Monitor.Exit, releasing the lock in finally even when the base call throws.
 */
using System.Collections.Generic;
using System.Threading;

namespace ThreadSafeCollections
{
    public class ThreadSafeDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        /// <summary>
        /// Monitor taken by the locking members below; being public, outside code can lock it too,
        /// to group several calls.
        /// </summary>
        public object Lock = new object();

        public new TValue this[TKey key]
        {
            get => base[key];
            set
            {
                Monitor.Enter(Lock);
                try { base[key] = value; }
                finally { Monitor.Exit(Lock); }
            }
        }

        public new void Add(TKey key, TValue value)
        {
            Monitor.Enter(Lock);
            // A duplicate key makes the base Add throw ArgumentException, and finally still
            // releases the lock.
            try { base.Add(key, value); }
            finally { Monitor.Exit(Lock); }
        }

        public new void Clear()
        {
            Monitor.Enter(Lock);
            try { base.Clear(); }
            finally { Monitor.Exit(Lock); }
        }

        public new bool Remove(TKey key)
        {
            Monitor.Enter(Lock);
            // Returns false rather than throwing when the key is absent.
            try { return base.Remove(key); }
            finally { Monitor.Exit(Lock); }
        }

        public new bool TryGetValue(TKey key, out TValue value)
        {
            Monitor.Enter(Lock);
            // On false, value is the default of TValue.
            try { return base.TryGetValue(key, out value); }
            finally { Monitor.Exit(Lock); }
        }
    }
}
