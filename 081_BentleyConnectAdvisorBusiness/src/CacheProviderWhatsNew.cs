/*
 * Caches the What's New items from WhatsNewDataManager under a single feature key and hands
 * callers shallow copies. Reads go through GetCachedCommonItemLists, which holds s_cacheLock while
 * RebuildCacheIfNecessary clears the cache for SystemAggregation and calls BuildCache whenever the
 * stored dictionary is null or empty. BuildCache logs and rethrows its failures. That sends
 * control into RebuildCacheIfNecessary's catch, which restores the snapshot taken before clearing
 * and passes the exception on to the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Common.Logging;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using System.Linq;
using Bentley.Connect.Advisor.Business.DataManagers;
using Bentley.Connect.SmartAdvisor.UI.Properties;
namespace Bentley.Connect.Advisor.Business
{
    public static class CacheProviderWhatsNew
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CacheProviderWhatsNew));

        /// <summary>
        /// All common item lists, keyed by feature name (like "Recent" or "Highlights"). Or null to indicate cache is empty.
        /// </summary>

        private struct CacheData
        {
            /// <summary>
            /// Null before the first build or after ClearCache; otherwise a read-only wrapper over
            /// the dictionary passed to SetCache.
            /// </summary>
            public ReadOnlyDictionary<string, List<CommonItem>> CommonItemLists;

            public CacheData(ReadOnlyDictionary<string, List<CommonItem>> commonItemLists) : this()
            {
                CommonItemLists = commonItemLists;
            }
        }

        /// <summary>
        /// Started without a reset, so Elapsed keeps growing across builds and the logged time is a
        /// running total.
        /// </summary>
        public static Stopwatch timer = new Stopwatch();
        /// <summary>
        /// Set after each successful SetCache; nothing in this class sets it back to false.
        /// </summary>
        public static bool cacheBuildCompleted = false;
        static object s_cacheLock = new Object();
        static CacheData cacheData;
        /// <summary>
        /// this event is used to update the status bar
        /// </summary>
        public static event EventHandler<string> StatusBarMessage;

        /// <summary>
        /// UTC start time of the latest build, set just before BuildCache runs.
        /// </summary>
        public static DateTime recentCacheBuildTime;
        #region Public Functions

        /// <summary>
        /// SystemAggregation clears the cache, so a fresh build always runs. The returned copy is
        /// dropped.
        /// </summary>
        public static void CacheCommonItemList()
        {
            var result = CacheProviderWhatsNew.GetCommonItemsLists(DataSource.SystemAggregation);
        }
        /// <summary>
        /// The outer dictionary is copied, but its List values are shared with the cache.
        /// </summary>
        public static Dictionary<string, List<CommonItem>> GetCommonItemsLists(DataSource dataSource = DataSource.All)
        {
            var cachedRead = GetCachedCommonItemLists(dataSource);

            var result = new Dictionary<string, List<CommonItem>>(cachedRead);
            return result;
        }
       


        #endregion


        #region Private Functions
        /// <summary>
        /// The lock spans the check and the read, and the helpers re-enter it on the same thread.
        /// </summary>
        private static ReadOnlyDictionary<string, List<CommonItem>> GetCachedCommonItemLists(DataSource datasource = DataSource.All)
        {
            lock (s_cacheLock)
            {
                RebuildCacheIfNecessary(datasource);
                return cacheData.CommonItemLists;
            }
        }
        private static void RebuildCacheIfNecessary(DataSource datasource = DataSource.All)
        {
            // Kept so that a failed build can put the earlier lists back.
            CacheData oldCache = CurrentCacheState();
            try
            {
                if (datasource == DataSource.SystemAggregation)
                {
                    ClearCache();
                }

                // Example: once built, the dictionary holds one key even if GetWhatsNewItems
                // returned an empty list. Count is then 1, so later DataSource.All reads reuse it
                // until a SystemAggregation call clears it.
                if (cacheData.CommonItemLists == null || cacheData.CommonItemLists.Count == 0)
                {
                    CacheProviderWhatsNew.recentCacheBuildTime = DateTime.UtcNow;
                    BuildCache();
                }
            }
            catch (Exception)
            {
                // Reached when BuildCache rethrows. After a SystemAggregation clear, the earlier
                // lists come back, then the exception propagates to the caller of
                // GetCommonItemsLists.
                RestoreCache(oldCache);
                throw;
            }
        }

        private static void BuildCache()
        {
            lock (s_cacheLock)
            {
                try
                {
                    timer.Start();
                    var workingCommonItemList = new Dictionary<string, List<CommonItem>>();
                     // After a successful build, the cache holds exactly this one key.
                     workingCommonItemList.Add(Constants.Feature_WhatsNew, WhatsNewDataManager.GetWhatsNewItems());
                    // Only a completion message is sent; no retrieving message precedes the fetch.
                    SendStatusBarMessage(Resources.Completed + " " + Resources.Feature_WhatsNew);

                    SetCache(workingCommonItemList);
                    cacheBuildCompleted = true;
                    timer.Stop();
                    
                    Logger.Debug("GetWhatsNew items took " + Math.Round(CacheProviderWhatsNew.timer.Elapsed.TotalSeconds, 5) + " sec");
                }
                catch (Exception e)
                {
                    Logger.Error("build WhatsNew cache", e);
                    // Rethrown so that RebuildCacheIfNecessary can restore the old cache.
                    throw;
                }
            }
        }

        private static void SendStatusBarMessage(string message)
        {
            if (null != StatusBarMessage)
            {
                StatusBarMessage(null, message);
            }
        }

        #endregion

        private static CacheData CurrentCacheState()
        {
            lock (s_cacheLock)
            {
                return new CacheData(cacheData.CommonItemLists);
            }
        }

        /// <summary>
        /// Returns the snapshot taken before clearing; the rebuild path discards it.
        /// </summary>
        private static CacheData ClearCache()
        {
            lock (s_cacheLock)
            {
                CacheData result = CacheProviderWhatsNew.CurrentCacheState();
                cacheData.CommonItemLists = null;
                CacheProviderWhatsNew.Logger.Info("Common Feeds cache cleared");
                return result;
            }
        }

        /// <summary>
        /// A null snapshot leaves the cache empty, which triggers a build on the next read.
        /// </summary>
        private static void RestoreCache(CacheData data)
        {
            lock (s_cacheLock)
            {
                cacheData.CommonItemLists = data.CommonItemLists;

                if (cacheData.CommonItemLists != null)
                {
                    string logText = String.Format("Common Feeds cache restored");
                    CacheProviderWhatsNew.Logger.Info(logText);
                }
                else
                {
                    CacheProviderWhatsNew.Logger.Info("Common Feeds cache restored (but it was empty)");
                }
            }
        }

        private static void SetCache(Dictionary<string, List<CommonItem>> commonItemList)
        {
            lock (s_cacheLock)
            {
                // Wraps the working dictionary rather than copying it, so the dictionary built in
                // BuildCache becomes the cache.
                cacheData.CommonItemLists = new ReadOnlyDictionary<string, List<CommonItem>>(commonItemList);
                int totalCount = 0;
                foreach (var item in cacheData.CommonItemLists)
                    totalCount += item.Value.Count;

                string logText = String.Format("Common Feeds cache set; {0} items", totalCount);
                CacheProviderWhatsNew.Logger.Info(logText);
            }
        }
    }
}
