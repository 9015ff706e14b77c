using System;
using System.Collections.Generic;

namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>An equality comparer made of an equality test and a hash function.</summary>
    public class GenericEqualityComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> _equals;
        private readonly Func<T, int> _hash;

        public GenericEqualityComparer(Func<T, T, bool> equals, Func<T, int> hash)
        {
            _equals = equals;
            _hash = hash;
        }

        public bool Equals(T x, T y) => _equals(x, y);

        public int GetHashCode(T obj) => _hash(obj);
    }
}
