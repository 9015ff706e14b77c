using System.Collections.Generic;

namespace Bentley.ECExchange.Differencing
{
    /// <summary>
    /// Concatenates sequences lazily. Items are read from the sources only when the result is
    /// enumerated, and again on every new enumeration.
    /// </summary>
    internal abstract class EnumerableAggregator<T>
    {
        /// <summary>
        /// Gets the all items.
        /// </summary>
        /// <param name="enumerables">The enumerables.</param>
        public static IEnumerable<T> GetAllItems(IEnumerable<IEnumerable<T>> enumerables)
        {
            foreach (IEnumerable<T> enumerable in enumerables)
                foreach (T item in enumerable)
                    yield return item;
        }

        /// <summary>
        /// Gets the all items.
        /// </summary>
        /// <param name="enumerables">The enumerables.</param>
        public static IEnumerable<T> GetAllItems(params IEnumerable<T>[] enumerables)
        {
            // The cast sends the call to the sequence overload instead of calling this overload
            // again.
            return GetAllItems((IEnumerable<IEnumerable<T>>)enumerables);
        }
    }
}
