using System;
using System.Linq;
using System.Runtime.Caching;

namespace Bentley.Connect.Client.Framework
{
    /// <summary>
    /// The client's in-memory cache of server answers (notifications, onboarding lists), keyed by name; cleared
    /// when the user signs out.
    /// </summary>
    public static class ApplicationCache
    {
        private static readonly MemoryCache s_cache = new MemoryCache("Bentley.Connect.Client.ApplicationCache");
        private static readonly object s_lock = new object();

        /// <summary>The cached object, or, when there is none, the one made by create, cached until removed.</summary>
        public static T GetObjectFromCache<T>(string key, Func<T> create)
        {
            return GetObjectFromCache(key, ObjectCache.InfiniteAbsoluteExpiration, create);
        }

        /// <summary>The cached object, or, when there is none (or it expired), the one made by create, cached until expiration.</summary>
        public static T GetObjectFromCache<T>(string key, DateTimeOffset expiration, Func<T> create)
        {
            lock (s_lock)
            {
                object cached = s_cache.Get(key);
                if (cached is T)
                    return (T)cached;
                T value = create();
                if (value != null)
                    s_cache.Set(key, value, expiration);
                return value;
            }
        }

        /// <summary>Replaces the cached object, keeping no expiration.</summary>
        public static void Update<T>(string key, T value)
        {
            lock (s_lock)
                s_cache.Set(key, value, ObjectCache.InfiniteAbsoluteExpiration);
        }

        public static void RemoveObjectFromCache(string key)
        {
            lock (s_lock)
                s_cache.Remove(key);
        }

        public static void Clear()
        {
            lock (s_lock)
                foreach (string key in s_cache.Select(entry => entry.Key).ToList())
                    s_cache.Remove(key);
        }
    }
}
