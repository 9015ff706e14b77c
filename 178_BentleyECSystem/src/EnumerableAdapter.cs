using System.Collections;
using System.Collections.Generic;
using Bentley.Exceptions;

namespace Bentley.ECSystem
    {
        /// <summary>
        /// Adapts enumerables to strongly typed sequences.
        /// </summary>
        public static class EnumerableAdapter
            {
            /// <summary>
            /// Creates a typed sequence from an untyped enumerable by casting each element.
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="sourceEnumerable"></param>
            /// <returns></returns>
            public static IEnumerable<T> Create<T> (IEnumerable sourceEnumerable)
                {
                // The explicit foreach cast throws InvalidCastException when an element is not a
                // T; this happens lazily, during enumeration.
                foreach (T i in sourceEnumerable)
                    {
                    yield return i;
                    }
                }

            /// <summary>
            /// Creates a sequence of a base type from a sequence of a derived type.
            /// </summary>
            public static IEnumerable<T> Create<T, TAdaptedType> (IEnumerable<TAdaptedType> sourceEnumerable)
                where TAdaptedType : T
                {
                // The constraint guarantees this conversion is always an upcast.
                foreach (T element in sourceEnumerable)
                    {
                    yield return element;
                    }
                }
            }
    }
