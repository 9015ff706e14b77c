/*
 * Stores string-keyed objects in a concurrent dictionary and empties the whole store on a
 * repeating timer, so all entries expire together rather than one by one. A constructor sets the
 * period once. A timeout of -1 minutes or of TimeSpan.Zero creates no timer, so entries stay until
 * they are removed. Every read and write also locks the dictionary, so a Clear from the timer
 * thread cannot interleave with other access.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;

namespace Bentley.Discovery.Buddi.Client
{
    public class Cache
    {
        private readonly ConcurrentDictionary<string, object> m_cache = new ConcurrentDictionary<string, object>();
        /// <summary>
        /// Holding the timer in a field keeps it referenced for as long as the cache is.
        /// </summary>
        private Timer m_timer = null;
        private readonly TimeSpan m_timeOutTimeSpan = TimeSpan.Zero;
        public Cache(int timeOut)
        {
            if (timeOut == -1) return;
            // The int is read as minutes, so 240 gives a four-hour period.
            m_timeOutTimeSpan = new TimeSpan(0, timeOut, 0);
            SetupTimer(m_timeOutTimeSpan);
        }
        public Cache(TimeSpan timeOutTimeSpan)
        {
            if (timeOutTimeSpan == TimeSpan.Zero) return;
            m_timeOutTimeSpan = timeOutTimeSpan;
            SetupTimer(m_timeOutTimeSpan);
        }

        private void SetupTimer(TimeSpan timeOutTimeSpan)
        {
            var tc = new TimerCallback(CachedTimedOut);
            // The due time and the period are the same, so the first clear comes one period after
            // construction and then repeats every period.
            m_timer = new Timer(tc, null, timeOutTimeSpan, timeOutTimeSpan);
        }

        private void CachedTimedOut(object StateObject)
        {
            Clear();
        }

        public object this[string key]
        {
            get
            {
                if (key == null) return null;
                object value;
                lock (m_cache)
                {
                    // A missing key and a stored null both read as null.
                    value = m_cache.ContainsKey(key) ? m_cache[key] : null;
                }
                return value;
            }

            set
            {
                lock (m_cache)
                {
                    // An existing entry is replaced with the new value.
                    m_cache.AddOrUpdate(key, value, (k, ov) => value);
                }
            }
        }

        /// <summary>
        /// Clear cache
        /// </summary>
        public void Clear()
        {
            lock (m_cache)
            {
                m_cache.Clear();
            }
        }

        /// <summary>
        /// adds or updates an entry in the cache
        /// </summary>
        public void Add(string key, object value)
        {
            // A null key is ignored without any error.
            if (key == null) return;

            lock (m_cache)
            {
                m_cache.AddOrUpdate(key, value, (k, ov) => value);
            }
        }

        /// <summary>
        /// removes a value with the specified key from the cache
        /// </summary>
        public void Remove(string key)
        {
            if (key == null) return;

            lock (m_cache)
            {
                object val = null;
                // Removing a key that is not present does nothing.
                m_cache.TryRemove(key, out val);
            }
        }

        /// <summary>
        /// Count the number of items currently in the cache
        /// </summary>
        public int Count()
        {
            lock (m_cache)
            {
                // The count is taken by enumerating the entries while holding the lock.
                return m_cache.Skip(0).Count();
            }
        }
    }
}
