using System.Collections;
using System.Collections.Generic;

namespace Bentley.ECSystem
{
    /// <summary>
    /// Provides methods for adapting between generic and non-generic enumerables,
    /// where the object instances are the same.
    /// </summary>
    public static class EnumerableAdapter
    {
        /// <summary>
        /// Converts a non-generic IEnumerable into a generic one.
        /// </summary>
        /// <typeparam name="T">The generic type to adapt to.</typeparam>
        /// <param name="sourceEnumerable">The non-generic IEnumerable.</param>
        public static IEnumerable<T> Create<T>(IEnumerable sourceEnumerable)
        {
            // Each item is cast to T, so an item of another type throws InvalidCastException
            // during enumeration, not at the call.
            foreach (T instance in sourceEnumerable)
                yield return instance;
        }

        /// <summary>
        /// Converts a generic IEnumerable into a different generic one.
        /// </summary>
        /// <typeparam name="T">The generic type to adapt to. This must be the same as or
        /// a base class of <typeparamref name="TAdaptedType"/>.</typeparam>
        /// <typeparam name="TAdaptedType">The source enumerable type.</typeparam>
        /// <param name="sourceEnumerable">The original IEnumerable that needs adaptation.</param>
        public static IEnumerable<T> Create<T, TAdaptedType>(IEnumerable<TAdaptedType> sourceEnumerable) where TAdaptedType : T
        {
            // The constraint makes this an implicit upcast; the same instances are yielded and
            // nothing is copied.
            foreach (TAdaptedType instance in sourceEnumerable)
                yield return instance;
        }
    }
}
