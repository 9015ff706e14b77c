/*
 * Resolves named service URLs through a BUDDIClient lookup and keeps each result in a shared
 * static cache, keyed by name and region, so repeated calls skip the remote call. When a caller
 * gives no region, a replaceable region getter supplies one. The default getter reads the app
 * settings, then the current-user registry, then the local-machine registry, and falls back to
 * region 1. When the UseSSL setting is true, an http URL is rewritten to https before it is
 * returned. The proxy and the region getter are process-wide static state used by every later
 * lookup.
 */
using System;
using System.Configuration;
using System.Net;
using Common.Logging;
using Microsoft.Win32;

namespace Bentley.Discovery.Buddi.Client
{
    public static class UrlCache
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(UrlCache));
        
        private static readonly Cache s_urlCache;
        /// <summary>
        /// Read on each access rather than stored. A missing, empty or non-boolean value such as
        /// "yes" yields false.
        /// </summary>
        private static bool UseOnlySSL
        {
            get
            {
                string useSSLStr = ConfigurationManager.AppSettings["UseSSL"];
                if (String.IsNullOrEmpty(useSSLStr))
                {
                    return false;
                }

                bool useSSL;

                if (!bool.TryParse(useSSLStr, out useSSL))
                {
                    return false;
                }

                return useSSL;

            }
        }

        private static IBuddiRegionCodeGetter s_buddiRegionGetter = new DefaultBuddiRegionGetter();

        private class DefaultBuddiRegionGetter : IBuddiRegionCodeGetter
        {
            public int GetBuddiRegionCode()
            {
                // Sources are tried in order: app setting, current-user registry, local-machine
                // registry. The first non-empty string wins, and a registry value that isn't a
                // string becomes null through the as cast and falls through to the next source.
                string strBuddiRegionCode = ConfigurationManager.AppSettings["BUDDI_REGION_CODE"];


                if (String.IsNullOrEmpty(strBuddiRegionCode))
                    strBuddiRegionCode = GetRegistryValue("HKEY_CURRENT_USER", @"Software\Bentley", "BuddiRegionCode") as string;

                if (String.IsNullOrEmpty(strBuddiRegionCode))
                    strBuddiRegionCode = GetRegistryValue("HKEY_LOCAL_MACHINE", @"SOFTWARE\Bentley", "BuddiRegionCode") as string;

                // Region 1 is used when no source gives a value. A non-numeric value such as "abc"
                // logs a warning and also returns 1.
                int regionCode = 1;

                if (!String.IsNullOrEmpty(strBuddiRegionCode))
                {
                    try
                    {
                        regionCode = Int32.Parse(strBuddiRegionCode);
                    }
                    catch (FormatException e)
                    {
                        s_logger.WarnFormat("Error Parsing Region Code - returning default region\n{0}", e.ToString());
                    }
                }

                return regionCode;
            }
            /// <summary>
            /// Accepts the HKLM and HKCU short forms and throws for any other root. It tries the
            /// 32-bit registry view before the 64-bit one and returns the first non-null value, or
            /// null. Any exception during a lookup is swallowed and treated as not found.
            /// </summary>
            private static Object GetRegistryValue(String keyRoot, String keyPath, String valueName)
            {
                keyRoot = keyRoot == "HKLM" ? "HKEY_LOCAL_MACHINE" : keyRoot == "HKCU" ? "HKEY_CURRENT_USER" : keyRoot;
                if (keyRoot != "HKEY_CURRENT_USER" && keyRoot != "HKEY_LOCAL_MACHINE")
                {
                    throw new Exception("Incorrect root registry key!!!!");
                }

                Object objReg = null;

                RegistryHive registryHive = string.Compare("HKEY_CURRENT_USER", keyRoot, true) == 0 ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;

                try
                {
                    using (RegistryKey localKey = RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry32))
                    {
                        using (RegistryKey rk = localKey.OpenSubKey(keyPath))
                        {
                            objReg = rk.GetValue(valueName);
                        }
                    }
                }
                catch
                {
                    objReg = null;
                }

                if (objReg != null)
                {
                    return objReg;
                }

                try
                {
                    using (RegistryKey localKey = RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry64))
                    {
                        using (RegistryKey rk = localKey.OpenSubKey(keyPath))
                        {
                            objReg = rk.GetValue(valueName);
                        }
                    }
                }
                catch
                {
                    objReg = null;
                }
                return objReg;
            }
        }



        static UrlCache()
        {
            s_urlCache = new Cache(240);
        }

        /// <summary>
        /// Assigned to each BUDDIClient created on a cache miss. When it is null, the client keeps
        /// its own default.
        /// </summary>
        public static WebProxy Proxy { get; set; }
        public static string GetURLFromBUDDI(string urlName)
        {
            return GetURLFromBUDDI(urlName, GetBUDDIRegionCode());
        }

        public static string GetURLFromBUDDI(string urlName, int regionCode)
        {
            // first check the cache
            string urlNameFromCache = s_urlCache[GetBuddiCacheKey(urlName, regionCode)] as string;

            // if nothing is cached, get it from buddi
            if (String.IsNullOrEmpty(urlNameFromCache))
            {
                var buddiClient = new BUDDIClient();
                if (Proxy != null)
                {
                    buddiClient.Proxy = Proxy;
                }
                urlNameFromCache = buddiClient.GetUrl(urlName, regionCode);
                // Only non-empty results are cached, so a null or empty answer triggers a new
                // remote lookup on the next call.
                if (!String.IsNullOrEmpty(urlNameFromCache))
                {
                    s_urlCache.Add(GetBuddiCacheKey(urlName, regionCode), urlNameFromCache);
                }
            }


            // The URL is returned unchanged when SSL isn't required, when nothing was found, or
            // when the lowercased URL contains "https" anywhere.
            if (!UseOnlySSL || urlNameFromCache == null || urlNameFromCache.ToLower().
                            IndexOf("https", System.StringComparison.Ordinal) != -1)
            {
                s_logger.DebugFormat("URL for {0} = {1}", urlName, urlNameFromCache);
                return urlNameFromCache;
            }

            s_logger.DebugFormat("UseSSL enabled. Overwriting http to https for {0}", urlName);
            if (urlNameFromCache.StartsWith("http:", StringComparison.OrdinalIgnoreCase))
            {
                urlNameFromCache = "https" + urlNameFromCache.Substring(4);
            }
            s_logger.DebugFormat("URL for {0} = {1}", urlName, urlNameFromCache);
            return urlNameFromCache;
        }

        public static int GetBUDDIRegionCode()
        {
            return s_buddiRegionGetter.GetBuddiRegionCode();
        }

        /// <summary>
        /// Passing null restores the default getter. Because cache keys include the region code,
        /// switching getters never returns an entry cached for another region.
        /// </summary>
        public static void SetBuddiRegionGetter(IBuddiRegionCodeGetter buddiRegionGetter)
        {
            if (buddiRegionGetter == null)
            {
                s_buddiRegionGetter = new DefaultBuddiRegionGetter();
                return;
            }

            s_buddiRegionGetter = buddiRegionGetter;
        }

        /// <summary>
        /// For example, "Svc" in region 2 gives the key "Svc|2".
        /// </summary>
        private static string GetBuddiCacheKey(string urlName, int regionCode)
        {
            return urlName + "|" + regionCode;
        }
    }
}
