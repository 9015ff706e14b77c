using System;
using System.Runtime.Caching;
using System.Linq;

namespace Bentley.Connect.Client.API
{
    /// <summary>
    /// All entries share MemoryCache.Default with RegistryHelper, so names must not collide with
    /// its root|path|name keys.
    /// </summary>
    internal static class ApiCache
    {
        /// <summary>
        /// Without an expiry the item stays until removed, cleared or evicted under memory
        /// pressure.
        /// </summary>
        internal static void Update(string cacheItemName, object cacheItemValue)
        {
            Update( cacheItemName , cacheItemValue , ObjectCache.InfiniteAbsoluteExpiration );
        }

        internal static void Update(string cacheItemName, object cacheItemValue, DateTimeOffset expiration)
        {
            //Get the Cache object
            var cache = MemoryCache.Default;
            var policy = new CacheItemPolicy()
            {
                AbsoluteExpiration = expiration
            };
            //Update the item value in the cache
            cache.Set(cacheItemName, cacheItemValue, policy);
        }

        /// <summary>
        /// Calls objectSettingFunction only on a miss. A null result from it makes Set throw,
        /// because MemoryCache rejects null values. A miss with no function returns null, and
        /// casting that to a value type throws.
        /// </summary>
        internal static T GetObjectFromCache<T>(string cacheItemName, DateTimeOffset? cacheTimeOutOffset = null, Func<T> objectSettingFunction = null)
        {
            //Get the Cache object
            var cache = MemoryCache.Default;
            //Check for the presence of the object in the cache
            Object cacheResult = cache.Get(cacheItemName);
            if (cacheResult == null && objectSettingFunction != null)
            {
                //Item does not exist, create it with the given absolute expiration if any
                var policy = new CacheItemPolicy();
                if (cacheTimeOutOffset.HasValue)
                    policy.AbsoluteExpiration = cacheTimeOutOffset.Value;
                cacheResult = objectSettingFunction();
                cache.Set(cacheItemName, cacheResult, policy);
            }
            //Return the value
            return (T)cacheResult;
        }

        internal static void RemoveObjectFromCache(string cacheItemName)
        {
            if (string.IsNullOrEmpty(cacheItemName))
                return;

            var cache = MemoryCache.Default;

            cache.Remove(cacheItemName);
        }

        internal static void Clear()
        {
            var cache = MemoryCache.Default;

            // Keys are copied to a list first so that removing entries does not disturb the
            // enumeration.
            var cachekeys = cache.Select(kvp => kvp.Key).ToList();
            foreach (string key in cachekeys)
            {
                cache.Remove(key);
            }
        }
    }
}
