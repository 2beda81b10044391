/*
 * Returns the zero-based position of the first element matching the predicate, or -1 when none
 * does; a null predicate matches nothing.
 */
using System;
using System.Collections.Generic;

namespace ExtLib.IEnumerable
{
    public static class IEnumerableExtensions
    {
        public static int IndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            int i = 0;
            foreach (var item in source)
            {
                if (predicate?.Invoke(item) == true) return i;
                i++;
            }

            return -1;
        }
    }
}
