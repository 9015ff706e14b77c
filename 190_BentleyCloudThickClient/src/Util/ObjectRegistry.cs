using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Bentley.Cloud.ThickClient.Util
{
    /// <summary>
    /// Thread-safe keyed registry. Reading an absent key gives default(TValue); Add keeps the
    /// first object under a key; enumeration gives the registered objects.
    /// </summary>
    public class ObjectRegistry<TKey, TValue> : IEnumerable<TValue>
    {
        private readonly ConcurrentDictionary<TKey, TValue> m_objects = new ConcurrentDictionary<TKey, TValue>();

        public TValue this[TKey key]
        {
            get
            {
                TValue value;
                return m_objects.TryGetValue(key, out value) ? value : default(TValue);
            }
            set { m_objects[key] = value; }
        }

        public void Add(TKey key, TValue value)
        {
            m_objects.TryAdd(key, value);
        }

        public void Remove(TKey key)
        {
            TValue value;
            m_objects.TryRemove(key, out value);
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            return m_objects.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
