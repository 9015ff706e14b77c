/*
 * Keeps a process-wide cache of Yammer items grouped by feature key, guarded by s_cacheLock and
 * rebuilt on demand. RebuildCacheIfNecessary runs under the lock: a SystemAggregation request
 * clears and rebuilds, and any other request rebuilds only when the cache is null or has no keys.
 * Items are fetched only when the session enables Yammer and its channel. A successful fetch sets
 * a pending flag, which GetCachedCommonItemLists turns into YammerCacheCompleted once the lock is
 * released. A snapshot taken before the build is restored if nothing new was published.
 */
using Bentley.Connect.Advisor.Business.DataProviders;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace Bentley.Connect.Advisor.Business
{
    public static class CacheProviderYammer
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CacheProviderYammer));
        /// <summary>
        /// All common item lists, keyed by feature name (like "Recent" or "Highlights"). Or null to indicate cache is empty.
        /// </summary>

        private struct CacheData
        {
            /// <summary>
            /// Null before the first build and after ClearCache; an empty dictionary is treated the
            /// same way by RebuildCacheIfNecessary.
            /// </summary>
            public ReadOnlyDictionary<string, List<CommonItem>> CommonItemLists;

            public CacheData(ReadOnlyDictionary<string, List<CommonItem>> commonItemLists)
            {
                CommonItemLists = commonItemLists;
            }
        }


        /// <summary>
        /// Start resumes the running total, so each logged duration includes earlier builds unless
        /// something resets it.
        /// </summary>
        public static Stopwatch timer = new Stopwatch();
        public static bool cacheBuildCompleted = false;

        /// <summary>
        /// Re-entrant, so the helpers' nested locks succeed while GetCachedCommonItemLists holds
        /// it.
        /// </summary>
        static object s_cacheLock = new Object();
        static CacheData cacheData;
        /// <summary>
        /// this event is used to update the status bar
        /// </summary>
        public static event EventHandler<string> StatusBarMessage;

        public static DateTime recentCacheBuildTime;
        public static event EventHandler YammerCacheCompleted;
        /// <summary>
        /// Set by a successful fetch, then read and cleared under s_cacheLock in
        /// GetCachedCommonItemLists, so each successful build raises YammerCacheCompleted once,
        /// from the call that built it.
        /// </summary>
        static bool s_yammerCacheCompletedPending;

        #region Public Functions

        /// <summary>
        /// Forces a clear and rebuild; the copy returned is discarded.
        /// </summary>
        public static void CacheCommonItemList()
        {
            var result = CacheProviderYammer.GetCommonItemsLists(DataSource.SystemAggregation);
        }
        /// <summary>
        /// The outer dictionary is new but its lists are shared with the cache; a null cache after
        /// a failed first build makes the constructor throw ArgumentNullException.
        /// </summary>
        public static Dictionary<string, List<CommonItem>> GetCommonItemsLists(DataSource dataSource = DataSource.All)
        {
            var cachedRead = GetCachedCommonItemLists(dataSource);

            var result = new Dictionary<string, List<CommonItem>>(cachedRead);
            return result;
        }
        #endregion

        #region Private Functions
        private static ReadOnlyDictionary<string, List<CommonItem>> GetCachedCommonItemLists(DataSource datasource = DataSource.All)
        {
            ReadOnlyDictionary<string, List<CommonItem>> result;
            bool raiseCompleted;
            lock (s_cacheLock)
            {
                RebuildCacheIfNecessary(datasource);
                result = cacheData.CommonItemLists;
                raiseCompleted = s_yammerCacheCompletedPending;
                s_yammerCacheCompletedPending = false;
            }
            // Raised after the lock is released, so handlers run without s_cacheLock held; sender
            // and arguments are null.
            if (raiseCompleted && YammerCacheCompleted != null)
                YammerCacheCompleted(null, null);
            return result;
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

                // Example: with Yammer disabled every build publishes an empty dictionary, so
                // every DataSource.All read takes this branch and builds again.
                if (cacheData.CommonItemLists == null || cacheData.CommonItemLists.Count == 0)
                {
                    CacheProviderYammer.recentCacheBuildTime = DateTime.UtcNow;
                    BuildCache();
                    // Null means BuildCache failed before SetCache; the snapshot, possibly null,
                    // is put back.
                    if (cacheData.CommonItemLists == null)
                    {
                        RestoreCache(oldCache);
                    }
                }
            }
            catch (Exception)
            {
                // Restore the snapshot before rethrowing anything BuildCache did not catch.
                RestoreCache(oldCache);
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

                    // An exception escaping the action comes back wrapped in AggregateException,
                    // lands in the outer catch and skips SetCache, leaving the cache null.
                    Parallel.Invoke(

                        // Get Yammer Items
                        () =>
                        {
                            // When either is false nothing is fetched and the flag stays unset: an
                            // empty dictionary is published and no completion event fires.
                            if (CASessionInformation.IsYammer && CASessionInformation.SessionComData.ShowYammerChannel)
                            {
                                FeatureTrackingAPIWrapper.MarkFeature(string.Empty, string.Empty, FeatureTrackingAPIWrapper.GetYammerItems);
                                SendStatusBarMessage(Resources.Retrieving + " " + Resources.Feature_YammerData);
                                #region Recently Updated
                                try
                                {
                                    // A null result still adds an empty Recent entry and sets the
                                    // flag; an exception here or in the merge skips the flag.
                                    var yammerData = PluginDataProvider.GetYammerData();
                                    lock (dictionaryAddLock)
                                    {
                                        // Only a newly added entry is passed through Distinct,
                                        // which uses CommonItem's equality; merged items are
                                        // appended as they are.
                                        if (workingCommonItemList.ContainsKey(Constants.Feature_Recent))
                                        {
                                            foreach (var item in workingCommonItemList)
                                            {
                                                if (item.Key == Constants.Feature_Recent)
                                                {
                                                    if (yammerData != null)
                                                        item.Value.AddRange(yammerData);
                                                }
                                            }
                                        }
                                        else
                                            workingCommonItemList.Add(Constants.Feature_Recent, yammerData != null ? yammerData.Distinct().ToList() : new List<CommonItem>());
                                    }
                                    // The completion event is raised after the cache is set and
                                    // s_cacheLock is released.
                                    s_yammerCacheCompletedPending = true;
                                }
                                catch (Exception e1)
                                {
                                    // Logged and swallowed; the build goes on to publish what it
                                    // has.
                                    Logger.Error("[CA-PC]: User data error in Yammer cache : ", e1);
                                }
                                SendStatusBarMessage(Resources.Completed + " " + Resources.Feature_YammerData);
                                #endregion
                            }
                        });

                    // End of Parallel.Invoke();

                    SetCache(workingCommonItemList);
                    // Reached only when Parallel.Invoke returned normally, so SetCache has
                    // published the gathered lists and no restore follows.
                    cacheBuildCompleted = true;
                    timer.Stop();
                    Logger.Debug("[CA-PC]: GetAllYammerItems took " + Math.Round(CacheProviderYammer.timer.Elapsed.TotalSeconds, 5) + " sec");
                }
                catch (Exception e)
                {
                    Logger.Error("[CA-PC]: build Yammer cache", e);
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

        /// <summary>
        /// Reference snapshot; builds replace the field instead of changing the old dictionary.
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
                CacheData result = CacheProviderYammer.CurrentCacheState();
                cacheData.CommonItemLists = null;
                CacheProviderYammer.Logger.Info("[CA-PC]: Yammer cache cleared");
                return result;
            }
        }

        /// <summary>
        /// May put back null; only the log line differs.
        /// </summary>
        private static void RestoreCache(CacheData data)
        {
            lock (s_cacheLock)
            {
                cacheData.CommonItemLists = data.CommonItemLists;

                if (cacheData.CommonItemLists != null)
                {
                    string logText = String.Format("Yammer cache restored");
                    CacheProviderYammer.Logger.Info("[CA-PC]: " + logText);
                }
                else
                {
                    CacheProviderYammer.Logger.Info("[CA-PC]: Yammer cache restored (but it was empty)");
                }
            }
        }

        /// <summary>
        /// Wraps rather than copies the working dictionary; the logged total sums list sizes, so
        /// lists of 3 and 5 give 8.
        /// </summary>
        private static void SetCache(Dictionary<string, List<CommonItem>> commonItemList)
        {
            lock (s_cacheLock)
            {
                cacheData.CommonItemLists = new ReadOnlyDictionary<string, List<CommonItem>>(commonItemList);
                int totalCount = 0;
                foreach (var item in cacheData.CommonItemLists)
                    totalCount += item.Value.Count;

                string logText = String.Format("Yammer cache set; {0} items", totalCount);
                CacheProviderYammer.Logger.Info("[CA-PC]: " + logText);
            }
        }
    }
 
}
