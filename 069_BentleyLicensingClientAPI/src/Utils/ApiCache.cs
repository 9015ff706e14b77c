using System;
using System.Runtime.Caching;

namespace Bentley.Licensing.Client.API.Utils
{
    /// <summary>
    /// Results of client calls kept in the process's memory cache until their expiry.
    /// </summary>
    internal static class ApiCache
    {
        /// <summary>
        /// Calls objectSettingFunction only on a miss and keeps its result until the given time.
        /// </summary>
        internal static T GetObjectFromCache<T>(string cacheItemName, DateTimeOffset cacheTimeOutOffset, Func<T> objectSettingFunction)
        {
            var cache = MemoryCache.Default;
            object cacheResult = cache.Get(cacheItemName);
            if (cacheResult == null)
            {
                cacheResult = objectSettingFunction();
                cache.Set(cacheItemName, cacheResult, new CacheItemPolicy { AbsoluteExpiration = cacheTimeOutOffset });
            }
            return (T)cacheResult;
        }
    }
}
