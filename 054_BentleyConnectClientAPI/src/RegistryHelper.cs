using System;
using System.Linq;
using System.Runtime.Caching;
using Microsoft.Win32;


namespace Bentley.Connect.Client.API
{
    /// <summary>
    /// The Registry Helper class relies on the classes provided under Microsoft.Win32 Namespace to read os registry keys with a trivial caching strategy in place.
    /// The registry values are cached with an absolute expiration of the registry cache expiration time span.
    /// </summary>
    internal class RegistryHelper
    {
        /// <summary>
        /// Stands in for a missing value because MemoryCache cannot store null. A cached miss
        /// returns null without touching the registry until it expires.
        /// </summary>
        private const string NULL_ENTRY = "NULL_REG_ENTRY"; // Any random string to name a NULL Cache Entry
        private const int REG_CACHE_EXP_MINUTES = 5; //Registry Cache Expiry time
        /// <summary>
        /// Only HKLM or HKCU, by short or full name, are accepted; other roots throw. The cache key
        /// is root|path|name, for example
        /// "HKEY_LOCAL_MACHINE|Software\Bentley\BentleyDesktopClient|ConnectAPI_EnableBackupLogging".
        /// The cache is MemoryCache.Default, shared with ApiCache, so ApiCache.Clear also drops
        /// these entries.
        /// </summary>
        internal static object GetRegistryValue(string keyRoot, string keyPath, string valueName, bool skipCacheCheck = false)
        {
            //Overcome the legacy registry key structure and provide backward compatibility as the old structure followed anti-pattern of using HKLM for HKCU access
            keyRoot = keyRoot == "HKLM" ? "HKEY_LOCAL_MACHINE" : keyRoot == "HKCU" ? "HKEY_CURRENT_USER" : keyRoot;

            if (keyRoot != "HKEY_CURRENT_USER" && keyRoot != "HKEY_LOCAL_MACHINE") //Other Root key types are not handled
                throw new Exception("Incorrect root registry key!!!!");
            //Get the Cache object
            var registryCache = MemoryCache.Default;

            //Construct the cache Item name
            string cacheItemName = $@"{keyRoot}|{keyPath}|{valueName}";

            object cacheResult;
            RegistryHive registryHive;

            // Skipping only affects the read; the fresh result is still stored below.
            if (!skipCacheCheck)
            {
                if (registryCache.Contains(cacheItemName))
                {
                    Object returnObj = registryCache[cacheItemName] != NULL_ENTRY ? registryCache[cacheItemName] : null;
                    return returnObj;
                }
            }

            cacheResult = null;

            registryHive = String.Compare("HKEY_CURRENT_USER", keyRoot, true) == 0 ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;

            try
            {
                // The 32-bit view is tried first, and a value found there wins. A missing subkey
                // makes subKey null, and the resulting exception is caught as a miss.
                using (var hive = RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry32))
                {
                    using (var subKey = hive.OpenSubKey(keyPath, false))
                    {
                        cacheResult = subKey.GetValue(valueName);
                    }
                }
            }
            catch
            {
                cacheResult = null;
            }

            if (cacheResult != null)
            {
                registryCache.Set(cacheItemName, cacheResult, new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddMinutes(REG_CACHE_EXP_MINUTES) });
                return cacheResult;
            }

            // try the 64-bit registry view
            try
            {
                using (var hive = RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry64))
                {
                    using (var subKey = hive.OpenSubKey(keyPath, false))
                    {
                        cacheResult = subKey.GetValue(valueName);
                    }
                }
            }
            catch
            {
                cacheResult = null;
            }
            // A miss in both views is cached too. Example: a value created two minutes after a
            // miss is seen only when the entry expires at minute five, or through skipCacheCheck.
            registryCache.Set(cacheItemName, cacheResult ?? NULL_ENTRY, new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddMinutes(REG_CACHE_EXP_MINUTES) });
            return cacheResult;
        }
    }
}
