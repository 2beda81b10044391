using System.Collections.Generic;

namespace EvbeLia.CompareSupport
{
    /// <summary>
    /// Selects the value by which instances of a type are compared for equality.
    /// </summary>
    /// <typeparam name="T">The type of objects to compare.</typeparam>
    /// <param name="obj">The object to select the value from.</param>
    /// <returns>The value used for the comparison.</returns>
    public delegate object EqualityComparison<in T>(T obj);

    /// <summary>
    /// Generic collection comparer.
    /// </summary>
    /// <typeparam name="T">The type of objects to compare.</typeparam>
    public class GenericEqualityComparer<T> : IEqualityComparer<T>
        where T : class
    {
        /// <summary>
        /// _expr
        /// </summary>
        private EqualityComparison<T> _expr { get; set; }

        /// <summary>
        ///  Initializes a new instance of the <see cref="GenericEqualityComparer{T}" /> class.
        /// </summary>
        /// <param name="expr">The expr.</param>
        protected GenericEqualityComparer(EqualityComparison<T> expr)
        {
            _expr = expr;
        }

        /// <summary>
        /// Creates the specified expr.
        /// </summary>
        /// <param name="expr">The expr.</param>
        /// <returns> IEqualityComparer.</returns>
        public static IEqualityComparer<T> Create(EqualityComparison<T> expr)
        {
            return new GenericEqualityComparer<T>(expr);
        }

        /// <summary>
        /// Determines whether the specified x object is equal to the specified y object.
        /// </summary>
        /// <param name="x">The x object.</param>
        /// <param name="y">The y object.</param>
        /// <returns>
        ///     <code>true</code> if the specified Object is equal to the current Object; otherwise, <code>false</code>.
        /// </returns>
        public bool Equals(T x, T y)
        {
            // The selector is called for null arguments too, so it must handle null itself.
            object xv = _expr(x);
            object yv = _expr(y);
            // Two objects whose selected values are both null count as unequal, so they are never
            // merged as duplicates; non-null keys are compared with their own Equals.
            return xv != null && xv.Equals(yv);
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns> System.Int32.</returns>
        public int GetHashCode(T obj)
        {
            object value = _expr(obj);
            // A null key hashes to 0, consistent with Equals, because equal items always have a
            // non-null key.
            return value == null ? 0 : value.GetHashCode();
        }
    }
}
