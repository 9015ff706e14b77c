using System;
using System.Runtime.Caching;
using Microsoft.Win32;

namespace Bentley.Licensing.Client.API.V1
    {
    /// <summary>
    /// Reads HKLM or HKCU values, looking in the 32-bit registry view first and then the 64-bit
    /// view, so one caller sees a value written by either kind of process.
    /// </summary>
    public class RegistryHelper
        {
        /// <summary>
        /// Sentinel stored in the cache for a lookup that found nothing. MemoryCache cannot hold
        /// null, so a miss is cached as this string and turned back into null on read.
        /// </summary>
        private const string NULL_ENTRY = "NULL_REG_ENTRY";
        private const int REG_CACHE_EXP_MINUTES = 5;

// NOTE: Because the code will be running in a separate address space, we can only use this API to read HKLM & HKCU keys
        internal static object GetRegistryValueAndCache(string keyRoot, string keyPath, string valueName)
            {
            // Both the short forms and the full hive names are accepted. Any other root throws
            // before the cache or the registry is touched.
            keyRoot = (keyRoot == "HKLM") ? "HKEY_LOCAL_MACHINE" :
                                (keyRoot == "HKCU" ? "HKEY_CURRENT_USER" : keyRoot);
            if ((keyRoot != "HKEY_CURRENT_USER") && (keyRoot != "HKEY_LOCAL_MACHINE"))
                throw new Exception("Incorrect root registry key!!!!");

            ObjectCache memCache = MemoryCache.Default;
            // The cache key joins root, path and value name with '|'. For example
            // "HKEY_LOCAL_MACHINE|SOFTWARE\X|Y". It is case sensitive, so the same value asked for
            // with different casing is cached twice.
            string hashVal = keyRoot + "|" + keyPath + "|" + valueName;
            if (memCache.Contains(hashVal))
                {
                // Compares by reference against the sentinel constant. Only the instance stored at
                // the end of this method counts as "not found".
                return (memCache[hashVal] != (object)NULL_ENTRY) ? memCache[hashVal] : null;
                }
            object regKeyVal = null;
            // Only HKEY_CURRENT_USER maps to CurrentUser, and every other root that passed the
            // check maps to LocalMachine.
            RegistryHive rootHive = (string.Compare("HKEY_CURRENT_USER", keyRoot, true) == 0)
                                   ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;
            try
                {
// First check the 32-bit section of the registry
                using (RegistryKey hLKMBase = RegistryKey.OpenBaseKey(rootHive, RegistryView.Registry32))
                    {
                    // OpenSubKey returns null for a missing path. The call on it then throws, and
                    // the catch below treats that the same as a missing value.
                    using (RegistryKey userKeyPath = hLKMBase.OpenSubKey(keyPath, false))
                        {
                        regKeyVal = userKeyPath.GetValue(valueName);
                        }
                    }
                }
            catch
            // We can ignore all errors and continue execution
                {
                regKeyVal = null;
                }

            // A hit in the 32-bit view is cached and returned at once, so the 64-bit view is never
            // read for that key while the entry lives.
            if (regKeyVal != null)
                {
                // Save value to cache
                memCache.Set(hashVal, regKeyVal,
                        new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddMinutes(REG_CACHE_EXP_MINUTES) });
                return regKeyVal;
                }
// Now check the 64-bit section
            try
                {
                // Reached only when the 32-bit view had nothing or failed.
                using (RegistryKey hLKMBase = RegistryKey.OpenBaseKey(rootHive, RegistryView.Registry64))
                    {
                    using (RegistryKey userKeyPath = hLKMBase.OpenSubKey(keyPath, false))
                        {
                        regKeyVal = userKeyPath.GetValue(valueName);
                        }
                    }
                }
            catch
                {
                regKeyVal = null;
                }

// Save value to cache
            memCache.Set(hashVal, regKeyVal ?? NULL_ENTRY, // could be a NULL_ENTRY string
                    new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddMinutes(REG_CACHE_EXP_MINUTES) });
            // Hits and misses both stay cached for five minutes. Registry changes made during that
            // time are not seen here.
            return regKeyVal;
            }

//---------------------------------------------------------------------------------------
// Retrieves the value of a specified subKey <valueName> of the specified sub folder path <keyPath>
// under the HKLM registry root folder. We often use this method when we need to read network
// licensing info(or even CV info) placed in HKLM. If the requested value is not found in HKLM
// the function looks for it under HKCU registry key. Values read here are not cached.
//+---------------+---------------+---------------+---------------+---------------+------
        public static object GetRegistryValue(string keyPath, string valueName)
            {
            // HKLM takes priority. HKCU is read only when HKLM yields null in both views, and
            // nothing is cached.
            object regKeyVal = GetRegistryValue("HKLM", keyPath, valueName);
            if (regKeyVal == null)
                regKeyVal = GetRegistryValue("HKCU", keyPath, valueName);

            return regKeyVal;
            }

//---------------------------------------------------------------------------------------
// Retrieves the value of a specified subKey <valueName> of the specified sub folder path <keyPath>
// under the specified root registry folder <keyRoot>.
//+---------------+---------------+---------------+---------------+---------------+------
        private static object GetRegistryValue(string keyRoot, string keyPath, string valueName)
            {
            // Same root handling as the cached variant, except that this one is uncached and
            // null-safe on missing keys.
            keyRoot = (keyRoot == "HKLM") ? "HKEY_LOCAL_MACHINE" :
                (keyRoot == "HKCU" ? "HKEY_CURRENT_USER" : keyRoot);
            if ((keyRoot != "HKEY_CURRENT_USER") && (keyRoot != "HKEY_LOCAL_MACHINE"))
                throw new Exception("Incorrect root registry key");

            object regKeyVal = null;
            RegistryHive rootHive = (0 == string.Compare("HKEY_CURRENT_USER", keyRoot, true))
                                   ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;
            try
                {
// First check the 32-bit section of the registry
                using (RegistryKey hLKMBase = RegistryKey.OpenBaseKey(rootHive, RegistryView.Registry32))
                    {
                    using (RegistryKey userKeyPath = hLKMBase.OpenSubKey(keyPath, false))
                        {
                        // The null-conditional call turns a missing subkey into null without
                        // throwing, so the catch handles only real access errors.
                        regKeyVal = userKeyPath?.GetValue(valueName);
                        }
                    }
                }
            catch
            // We can ignore all errors and continue execution
                {
                regKeyVal = null;
                }

            // A 32-bit hit wins, and the 64-bit view is consulted only on a miss.
            if (regKeyVal != null)
                return regKeyVal;

            // Now check the 64-bit section
            try
                {
                using (RegistryKey hLKMBase = RegistryKey.OpenBaseKey(rootHive, RegistryView.Registry64))
                    {
                    using (RegistryKey userKeyPath = hLKMBase.OpenSubKey(keyPath, false))
                        {
                        regKeyVal = userKeyPath?.GetValue(valueName);
                        }
                    }
                }
            catch
                {
                regKeyVal = null;
                }

            return regKeyVal;
            }
        }
    }
