using System.Collections.Generic;

namespace Bentley.Collections
{
    /// <summary>
    /// Read and remove side of a string keyed collection of named values (keys are case-sensitive and not null).
    /// </summary>
    public interface IReadAndRemoveNamedValues<T> : IEnumerable<KeyValuePair<string, T>>
        where T : class
    {
        /// <summary>Gets the value stored under key; a missing key throws KeyNotFoundException.</summary>
        T this[string key] { get; }
        ICollection<string> Keys { get; }
        ICollection<T> Values { get; }
        int Count { get; }
        bool ContainsKey(string key);
        /// <summary>Gets the value under key when it is present and of type D.</summary>
        bool TryGetValueAs<D>(string key, out D value) where D : T;
        /// <summary>Gets the value under key cast to D, or defaultValue when the key is missing.</summary>
        D GetValueAs<D>(string key, D defaultValue) where D : T;
        bool Remove(string key);
        void Clear();
    }
}
