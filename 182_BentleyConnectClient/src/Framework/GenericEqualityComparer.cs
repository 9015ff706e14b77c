using System;
using System.Collections.Generic;

namespace Bentley.Connect.Client.Framework
{
    /// <summary>Compares objects by a key taken from each (an id).</summary>
    public class GenericEqualityComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> m_equals;
        private readonly Func<T, int> m_hash;

        private GenericEqualityComparer(Func<T, T, bool> equals, Func<T, int> hash)
        {
            m_equals = equals;
            m_hash = hash;
        }

        public static GenericEqualityComparer<T> Create<TKey>(Func<T, TKey> key)
        {
            var keys = EqualityComparer<TKey>.Default;
            return new GenericEqualityComparer<T>((a, b) => keys.Equals(key(a), key(b)), a => keys.GetHashCode(key(a)));
        }

        public bool Equals(T x, T y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            return m_equals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return obj == null ? 0 : m_hash(obj);
        }
    }
}
