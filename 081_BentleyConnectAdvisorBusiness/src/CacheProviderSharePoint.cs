/*
 * Keeps a process-wide cache of SharePoint user-data items grouped by feature key, guarded by
 * s_cacheLock and rebuilt on demand. A caller's product id is stored first, then
 * RebuildCacheIfNecessary runs under the lock: a SystemAggregation request clears and rebuilds,
 * and any other request rebuilds only when the cache is null or has no keys. BuildCache fetches
 * the data, publishes it with SetCache and raises the completion event. A snapshot taken
 * beforehand is restored if nothing new was published.
 */
using Bentley.Connect.Advisor.Business.DataProviders;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace Bentley.Connect.Advisor.Business
{
    public static class CacheProviderSharePoint
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CacheProviderSharePoint));
        /// <summary>
        /// All common item lists, keyed by feature name (like "Recent" or "Highlights"). Or null to indicate cache is empty.
        /// </summary>

        private struct CacheData
        {
            /// <summary>
            /// An empty dictionary also counts as empty to RebuildCacheIfNecessary, so a build that
            /// found nothing repeats on the next read.
            /// </summary>
            public ReadOnlyDictionary<string, List<CommonItem>> CommonItemLists;

            public CacheData(ReadOnlyDictionary<string, List<CommonItem>> commonItemLists)
            {
                CommonItemLists = commonItemLists;
            }

            private static ILog Logger = LogManager.GetLogger(typeof(CacheProviderSharePoint.CacheData));
        }


        /// <summary>
        /// Start resumes rather than restarts, so unless something resets it the time logged after
        /// a build includes all earlier builds.
        /// </summary>
        public static Stopwatch timer = new Stopwatch();
        public static bool cacheBuildCompleted = false;

        /// <summary>
        /// Monitor locks are re-entrant, so the nested locks taken by BuildCache, SetCache and the
        /// helpers succeed on the thread already holding this one.
        /// </summary>
        static object s_cacheLock = new Object();
        static CacheData cacheData;
        /// <summary>
        /// this event is used to update the status bar
        /// </summary>
        public static event EventHandler<string> StatusBarMessage;

        /// <summary>
        /// Stamped in UTC before each build attempt, including attempts that fail.
        /// </summary>
        public static DateTime recentCacheBuildTime;
        public static event EventHandler SharePointCacheCompleted;

        #region Public Functions

        /// <summary>
        /// SystemAggregation makes RebuildCacheIfNecessary clear and rebuild; the returned copy is
        /// discarded.
        /// </summary>
        public static void CacheCommonItemList(string productId)
        {
            var result = CacheProviderSharePoint.GetCommonItemsLists(productId, DataSource.SystemAggregation);
        }
        /// <summary>
        /// Only the outer dictionary is copied; its lists are the cache's own instances, so editing
        /// one edits the cache. If the rebuild leaves the cache null, the Dictionary constructor
        /// throws ArgumentNullException.
        /// </summary>
        public static Dictionary<string, List<CommonItem>> GetCommonItemsLists(string productId, DataSource dataSource = DataSource.All)
        {
            ProductId = productId;

            var cachedRead = GetCachedCommonItemLists(dataSource);

            var result = new Dictionary<string, List<CommonItem>>(cachedRead);
            return result;
        }

        static String productId = string.Empty;
        /// <summary>
        /// Write-once until cleared: from an empty field a set to "A" sticks, and a later set to
        /// "B" is ignored until RebuildCacheIfNecessary resets the field to empty after the read.
        /// </summary>
        public static String ProductId
        {
            get
            {
                return productId;
            }
            set
            {
                if (productId.Equals(string.Empty))
                {
                    productId = value;
                }
            }
        }

        #endregion

        #region Private Functions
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
            CacheData oldCache = CurrentCacheState();
            try
            {
                if (datasource == DataSource.SystemAggregation)
                {
                    ClearCache();
                }

                if (cacheData.CommonItemLists == null || cacheData.CommonItemLists.Count == 0)
                {
                    CacheProviderSharePoint.recentCacheBuildTime = DateTime.UtcNow;
                    BuildCache();
                    // Null here means BuildCache stopped before SetCache; after a
                    // SystemAggregation clear this puts the snapshot back, which may itself be
                    // null.
                    if (cacheData.CommonItemLists == null)
                    {
                        RestoreCache(oldCache);
                    }
                }
                // Cleared whether or not a build ran, so the next caller's product id is accepted.
                productId = string.Empty;
            }
            catch (Exception)
            {
                RestoreCache(oldCache);
                productId = string.Empty;
                throw;
            }
        }

        private static void BuildCache()
        {
            lock (s_cacheLock)
            {
                Object dictionaryAddLock = new Object();
                try
                {
                    timer.Start();
                    var workingCommonItemList = new Dictionary<string, List<CommonItem>>();

                    // Parallel.Invoke returns after every action ends; an exception escaping an
                    // action comes back as AggregateException, reaches the outer catch and skips
                    // SetCache.
                    Parallel.Invoke(
                        //Get SharePoint Items
                        () =>
                        {
                            FeatureTrackingAPIWrapper.MarkFeature(string.Empty, string.Empty, FeatureTrackingAPIWrapper.GetSharePointItems);
                            SendStatusBarMessage(Resources.Retrieving + " " + Resources.Feature_UserData);
                                #region Recently Updated
                                try
                                {

                                    // ProductId is the id stored by the GetCommonItemsLists call
                                    // that triggered this build.
                                    var userData = PluginDataProvider.GetUserData(
                                        ProductId,
                                        CASessionInformation.Generation,
                                        CASessionInformation.ReleaseLabel);
                                    lock (dictionaryAddLock)
                                    {
                                        // Merging into an existing Recent entry skips Distinct;
                                        // only a new entry is de-duplicated, by CommonItem's
                                        // equality, which is reference equality unless CommonItem
                                        // overrides it.
                                        if (workingCommonItemList.ContainsKey(Constants.Feature_Recent))
                                        {
                                            foreach (var item in workingCommonItemList)
                                            {
                                                if (item.Key == Constants.Feature_Recent)
                                                {
                                                    if (userData != null)
                                                        item.Value.AddRange(userData);
                                                }
                                            }
                                        }
                                        else
                                            workingCommonItemList.Add(Constants.Feature_Recent, userData != null ? userData.Distinct().ToList() : new List<CommonItem>());
                                    }

                                }

                                catch (Exception e1)
                                {
                                    // Swallowed, leaving no Recent key; the empty dictionary is
                                    // still published, so the completion event is not raised and
                                    // the next read rebuilds.
                                    Logger.Error("[CA-PC]: User data error in SharePoint cache : ", e1);
                                }
                                SendStatusBarMessage(Resources.Completed + " " + Resources.Feature_UserData);
                                #endregion
                            }
                        );//Parallel.Invoke

                    // Publishes what was gathered even when empty, so the cache is non-null and no
                    // restore happens; the completion event below runs its handlers while
                    // s_cacheLock is still held.
                    SetCache(workingCommonItemList);
                    cacheBuildCompleted = true;
                    timer.Stop();
                    Logger.Debug("[CA-PC]: GetAllProprietaryCacheItems took " + Math.Round(CacheProviderSharePoint.timer.Elapsed.TotalSeconds, 5) + " sec");
                    // The completed event fires only after SetCache has published the Recent entry.
                    if (workingCommonItemList.ContainsKey(Constants.Feature_Recent) && SharePointCacheCompleted != null)
                        SharePointCacheCompleted(null, null);
                }
                catch (Exception e)
                {
                    // Exceptions do not reach RebuildCacheIfNecessary; it restores the previous
                    // cache when no new one was set.
                    Logger.Error("[CA-PC]: build SharePoint cache", e);
                }
            }
        }

        /// <summary>
        /// Sender is null; nothing happens when no handler is attached.
        /// </summary>
        private static void SendStatusBarMessage(string message)
        {
            if (null != StatusBarMessage)
            {
                StatusBarMessage(null, message);
            }
        }

        #endregion


        /// <summary>
        /// Copies only the reference, which is enough for a snapshot because SetCache and
        /// ClearCache replace the field rather than change the old dictionary.
        /// </summary>
        private static CacheData CurrentCacheState()
        {
            lock (s_cacheLock)
            {
                return new CacheData(cacheData.CommonItemLists);
            }
        }

        private static CacheData ClearCache()
        {
            lock (s_cacheLock)
            {
                CacheData result = CacheProviderSharePoint.CurrentCacheState();
                cacheData.CommonItemLists = null;
                CacheProviderSharePoint.Logger.Info("[CA-PC]: SharePoint cache cleared");
                return result;
            }
        }

        /// <summary>
        /// The restored reference may be null; only the log text differs.
        /// </summary>
        private static void RestoreCache(CacheData data)
        {
            lock (s_cacheLock)
            {
                cacheData.CommonItemLists = data.CommonItemLists;

                if (cacheData.CommonItemLists != null)
                {
                    string logText = String.Format("Common Feeds cache restored");
                    CacheProviderSharePoint.Logger.Info("[CA-PC]: " + logText);
                }
                else
                {
                    CacheProviderSharePoint.Logger.Info("[CA-PC]: SharePoint cache restored (but it was empty)");
                }
            }
        }

        /// <summary>
        /// ReadOnlyDictionary wraps the working dictionary without copying it. The count sums list
        /// sizes: keys holding 3 and 5 items log 8.
        /// </summary>
        private static void SetCache(Dictionary<string, List<CommonItem>> commonItemList)
        {
            lock (s_cacheLock)
            {
                cacheData.CommonItemLists = new ReadOnlyDictionary<string, List<CommonItem>>(commonItemList);
                int totalCount = 0;
                foreach (var item in cacheData.CommonItemLists)
                    totalCount += item.Value.Count;

                string logText = String.Format("SharePoint cache set; {0} items", totalCount);
                CacheProviderSharePoint.Logger.Info("[CA-PC]: " + logText);
            }
        }
    }
}
