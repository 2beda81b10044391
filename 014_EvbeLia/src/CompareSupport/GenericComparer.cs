using System;
using System.Collections.Generic;

namespace EvbeLia.CompareSupport
{
    /// <summary>
    /// Two instances of the specified type are compared and a signed integer that
    /// indicates their relative values is returned.
    /// </summary>
    /// <typeparam name="T">The Type of object being compared.</typeparam>
    /// <param name="x">The first instance to compare.</param>
    /// <param name="y">The second instance to compare.</param>
    public delegate int Comparison<in T>(T x, T y);

    /// <summary>
    /// General Comparer for all classes that should use a comparer.
    /// </summary>
    /// <typeparam name="T">Type to compare.</typeparam>
    public class GenericComparer<T> : IComparer<T>
    {
        /// <summary>
        /// Expression we wish to compare to
        /// </summary>
        private Comparison<T> _expr { get; set; }

        /// <summary>
        /// static create method
        /// </summary>
        /// <param name="expr">The comparison expression.</param>
        public static IComparer<T> Create(Comparison<T> expr)
        {
            return new GenericComparer<T>(expr);
        }

        /// <summary>
        /// protect constructor; instances are created through Create
        /// </summary>
        /// <param name="expr">The comparison expression.</param>
        protected GenericComparer(Comparison<T> expr)
        {
            // A null comparison is accepted here and only fails on the first Compare call.
            _expr = expr;
        }

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater
        /// than the other.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns> Value Condition Less than zero x is less than y. Zero x equals y. Greater than zero x is
        /// greater than y.</returns>
        public int Compare(T x, T y)
        {
            if (_expr == null)
                throw new NullReferenceException(String.Format("{0} is Null", "_expr"));
            // The delegate must give a consistent ordering, since sort routines rely on it being
            // antisymmetric and transitive.
            return _expr(x, y);
        }
    }
}
