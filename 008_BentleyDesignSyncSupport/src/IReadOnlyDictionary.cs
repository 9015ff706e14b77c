using System.Collections.Generic;

#region system.collections

namespace Bentley.DesignSync.Support
    {
    /// <summary>
    /// This is the same interface defined in the .net 4.5 System.Collections.Generic.ReadOnlyDictionary
    /// </summary>
    public interface IReadOnlyDictionary<TKey, TValue>
        {
        /// <summary>
        /// Unlike the framework interface, this one does not extend IEnumerable or
        /// IReadOnlyCollection, so implementations cannot be passed where those types are expected.
        /// </summary>
        bool Contains(KeyValuePair<TKey, TValue> item);

        bool ContainsKey(TKey key);

        int Count { get; }

        IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator();

        /// <summary>
        /// Gets an System.Collections.Generic.ICollection containing the keys of the System.Collections.Generic.IReadOnlyDictionary.
        /// </summary>            
        ICollection<TKey> Keys { get; }

        /// <summary>
        /// The interface exposes no setter or mutating method; writes have to go through the
        /// implementing type.
        /// </summary>
        TValue this[TKey key] { get; }

        bool TryGetValue(TKey key, out TValue value);

        /// <summary>
        /// Gets an System.Collections.Generic.ICollection containing the values of the System.Collections.Generic.IDictionary.
        /// </summary>
        ICollection<TValue> Values { get; }
        }
    }

#endregion
