/*
 * Keeps an ordered, duplicate-free list of account records for one owner and saves or restores it
 * as a ';'-joined string. AccRecsBase leaves record creation to CreateByAccKey. AccRecs implements
 * that by fetching from AccRec's shared registry, so several lists can hold the same record
 * objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace Core.BaseBroker
{
    public abstract class AccRecsBase<TRec> : IEnumerable<TRec> where TRec : IAccRec
    {
        protected List<TRec> Recs_ = new List<TRec>();
        /// <summary>
        /// Builds a record from one text entry; used by Fetch and when restoring the list from
        /// PersistentString.
        /// </summary>
        protected abstract TRec CreateByAccKey(string accKey);

        public TRec[] ToArray()
        {
            return Recs_.ToArray();
        }

        public int Count
        {
            get { return Recs_.Count; }
        }

        public void Clear()
        {
            Recs_.Clear();
        }

        public void RemoveAt(int index)
        {
            Recs_.RemoveAt(index);
        }

        public bool Remove(TRec accRec)
        {
            return  Recs_.Remove(accRec);
        }

        public bool Contains(TRec accRec)
        {
            return Recs_.Contains(accRec);
        }

        public IEnumerator<TRec> GetEnumerator()
        {
            return Recs_.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Recs_.GetEnumerator();
        }

        public TRec this[int index]
        {
            get { return Recs_[index]; }
        }

        /// <summary>
        /// Uses TRec's default equality. AccRec instances are shared per key, so fetching the same
        /// key twice adds no second entry. Returns false when the record is already present.
        /// </summary>
        public bool Add(TRec acc)
        {
            if (Recs_.IndexOf(acc) >= 0)
                return false;
            Recs_.Add(acc);
            return true;
        }

        /// <summary>
        /// Returns the listed record whose AccKey matches; otherwise creates one through
        /// CreateByAccKey and appends it. For AccRecs a key such as "001-12345-0" parses as branch,
        /// account and sub-account.
        /// </summary>
        public TRec Fetch(string accKey)
        {
            var acc = GetAccRec(accKey);

            if (acc != null)
                return acc;

            Add(acc = CreateByAccKey(accKey));
            return acc;
        }

        /// <summary>
        /// On an AccKey match, replaces the argument with the listed instance and returns true. A
        /// null argument or no match leaves it untouched and returns false.
        /// </summary>
        public bool GetAccRec(ref TRec accRec)
        {
            if (accRec != null)
            {
                foreach (var rec in Recs_)
                {
                    if (rec.AccKey.CompareTo(accRec.AccKey) == 0)
                    {
                        accRec = rec;
                        return true;
                    }
                }
            }

            return false;
        }

        public TRec GetAccRec(string accKey)
        {
            foreach (var rec in Recs_)
            {
                if (rec.AccKey.CompareTo(accKey) == 0)
                {
                    return rec;
                }
            }

            // Null for reference types such as AccRec.
            return default(TRec);
        }

        public string PersistentString
        {
            get
            {
                string persistentString = string.Empty;
                if (Recs_ != null)
                {
                    // Starting at -1 makes the first increment yield 0, so a ';' goes before every
                    // entry except the first.
                    int count = -1;
                    foreach (var accRec in Recs_)
                    {
                        if (++count != 0)
                            persistentString += ";";
                        persistentString += accRec.PersistentString;
                    }
                }
                return persistentString;
            }
            set { SetPersistentString(value); }
        }

        /// <summary>
        /// Replaces the whole list, passing each ';'-separated entry through CreateByAccKey. For
        /// AccRecs, full persistent strings restore market and name in the shared registry. An
        /// empty value still splits into one empty entry and adds one record; a null value throws.
        /// </summary>
        public void SetPersistentString(string value)
        {
            Clear();
            string[] accStrs = value.Split(';');
            foreach (string accStr in accStrs)
            {
                Add(CreateByAccKey(accStr));
            }
        }

    }

    public class AccRecs : AccRecsBase<AccRec>
    {
        protected override AccRec CreateByAccKey(string accKey)
        {
            return AccRec.FetchAccRec(accKey);
        }
    }
}
