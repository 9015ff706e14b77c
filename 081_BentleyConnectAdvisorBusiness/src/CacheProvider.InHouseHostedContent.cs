using Bentley.Connect.Advisor.Business.DataProviders;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Constants = Bentley.Connect.SmartAdvisor.UI.Properties.Constants;
using Resources = Bentley.Connect.SmartAdvisor.UI.Properties.Resources;

namespace Bentley.Connect.Advisor.Business
{
    /// <summary>
    /// Helper class to cache the InHouseHostedContent.
    /// </summary>
    public static class CacheProviderInHouseHostedContent
    {
        /// <summary>
        /// Holds one reference. A snapshot copies that reference, not the dictionary, so a restore
        /// puts back the same object.
        /// </summary>
        private struct CacheData
        {
            public ReadOnlyDictionary<string, List<CommonItem>> CommonItemLists;
            public CacheData(ReadOnlyDictionary<string, List<CommonItem>> commonItemLists)
            {
                CommonItemLists = commonItemLists;
            }
        }
        /// <summary>
        /// The default struct has null CommonItemLists, which the next read treats as empty and
        /// builds.
        /// </summary>
        private static CacheData cacheData;
        private static object s_cacheLock = new object();

        /// <summary>
        /// Event used to notify that a new status bar message should be displayed.
        /// We don't say anything about what the status bar is.
        /// </summary>
        public static event EventHandler<string> StatusBarMessage;

        /// <summary>
        /// Event fired when cache is built and safe to access
        /// </summary>
        public static event EventHandler InHouseHostedContentCacheCompleted;

        public static Stopwatch timer = new Stopwatch();

        public static bool cacheBuildCompleted = false;

        /// <summary>
        /// Time when last cache build happened for InHouseHostedContent
        /// </summary>
        public static DateTime recentCacheBuildTime;

        /// <summary>
        /// Initialize the cache with the in-house hosted content. This call will block and wait for the cache to build.
        /// </summary>
        public static void CacheCommonItemList()
        {
            // ADVISOR_FEED_ONLY clears the cache first, so every call here forces a full rebuild.
            GetCommonItemsLists(Enums.DataSource.ADVISOR_FEED_ONLY);
        }
        /// <summary>
        /// Gets a copy of all the cached item lists. Triggers cache build if needed.
        /// Will block and wait for the cache build to complete.
        /// </summary>
        public static Dictionary<string, List<CommonItem>> GetCommonItemsLists(Enums.DataSource dataSource = Enums.DataSource.ADVISOR_FEED_THEN_MMS_ARSN)
        {
            ReadOnlyDictionary<string, List<CommonItem>> commonItemLists = GetCachedCommonItemLists(dataSource);

            // This copy is shallow. The dictionary is new, but the List objects are the cached
            // ones, so changing a list changes the cache.
            Dictionary<string, List<CommonItem>> commonItemListsCopy = new Dictionary<string, List<CommonItem>>(commonItemLists);
            return commonItemListsCopy;
        }


        /// <summary>
        /// Get all feeds, in order, without copying. Use only when you are certain no modifications are ever occur on the result!
        /// If there is nothing in the cache, this rebuilds it.
        /// </summary>
        private static ReadOnlyDictionary<string, List<CommonItem>> GetCachedCommonItemLists(Enums.DataSource datasource = Enums.DataSource.ADVISOR_FEED_THEN_MMS_ARSN)
        {
            // The lock is held for the whole rebuild, so concurrent callers wait until the build
            // ends.
            lock (s_cacheLock)
            {
                RebuildCacheIfNecessary(datasource);
                return cacheData.CommonItemLists;
            }
        }

        /// <summary>
        /// Rebuild the cache if it needs to be done (if there are no feed items).
        /// Performs full cleanup and rebuild if there was an exception.
        /// 
        /// It is important to always call this function instead of BuildCache alone, as there are required steps
        /// before and after any cache build.
        /// </summary>
        private static void RebuildCacheIfNecessary(Enums.DataSource datasource = Enums.DataSource.ADVISOR_FEED_THEN_MMS_ARSN)
        {
            /* Remember these values in case of cache rebuild failure,
             * so we can revert */
            CacheData saveCacheData = CurrentCacheState();
            // The snapshot above is taken before ClearCache, so a throw can put back the previous
            // dictionary.
            try
            {
                if (datasource == Enums.DataSource.ADVISOR_FEED_ONLY)
                {
                    ClearCache();
                }

                // An empty dictionary also counts as unbuilt. When IsInHouseHostedContent is
                // false, nothing is added, so every call rebuilds.
                if (cacheData.CommonItemLists == null || cacheData.CommonItemLists.Count == 0)
                {
                    // Recorded before the build starts, even if the build then fails.
                    recentCacheBuildTime = DateTime.UtcNow;
                    BuildCache();
                    /* the build failed before setting the cache: revert to what had been cached */
                    if (cacheData.CommonItemLists == null)
                        RestoreCache(saveCacheData);
                }
            }
            catch (Exception)
            {
                /* revert to what had been cached */
                RestoreCache(saveCacheData);
                /* proceed to report the error */
                throw;
            }
        }



        /// <summary>
        /// Builds the cache for all connection feed types In house hosted content, specifically.
        /// </summary>
        private static void BuildCache()
        {
            new PerformanceLogger("BuildCache");
            lock (s_cacheLock)
            {
                // Dictionary is not thread-safe, and Parallel.Invoke actions may run on pool
                // threads, so all writes to the working dictionary go through this lock.
                object dictionaryAddLock = new object();
                try
                {
                    // Start is called without a reset, so the logged time adds up across builds.
                    timer.Start();

                    /* go! */
                    Dictionary<string, List<CommonItem>> workingCommonItemList = new Dictionary<string, List<CommonItem>>();
                    bool inHouseContentRetrieved = false;

                    System.Threading.Tasks.Parallel.Invoke(
                        () => {
                            if (CASessionInformation.IsInHouseHostedContent)
                            {
                                SendStatusBarMessage(Resources.Retrieving + " InHouseHostedContent");
                                try
                                {
                                    List<CommonItem> InHouseHostedContenResults = InHouseHostedContentDataProvider.GetCourses();
                                    lock (dictionaryAddLock)
                                    {
                                        // An existing key gets the results appended without
                                        // removing duplicates. A new key gets a Distinct copy,
                                        // which uses CommonItem's own equality.
                                        if (workingCommonItemList.ContainsKey(Constants.Feature_Recent))
                                        {
                                            foreach (var val in workingCommonItemList)
                                            {
                                                if (val.Key == Constants.Feature_Recent)
                                                {
                                                    if (InHouseHostedContenResults != null)
                                                        val.Value.AddRange(InHouseHostedContenResults);
                                                }
                                            }
                                        }
                                        else {
                                            // Null results still add the key, with an empty list.
                                            workingCommonItemList.Add(Constants.Feature_Recent, InHouseHostedContenResults != null ?
                                                        InHouseHostedContenResults.Distinct().ToList() : new List<CommonItem>());
                                        }
                                    }
                                    // The completed event fires after SetCache publishes the result.
                                    inHouseContentRetrieved = true;
                                }
                                catch (Exception e)
                                {
                                    // A provider failure is caught inside the action, so the build
                                    // still publishes whatever was gathered, and "Completed" is
                                    // still sent.
                                    Logger.OperationError("User data error in InHouseHostedContent cache : ", e);
                                }
                                SendStatusBarMessage(Resources.Completed + " InHouseHostedContent");
                            }
                        }
                    );
                    SetCache(workingCommonItemList);
                    // Set even when the result is empty. Nothing in this class sets it back to
                    // false.
                    cacheBuildCompleted = true;
                    timer.Stop();
                    Logger.Debug("Get All InHouseHostedContent Cache Items took " + Math.Round(timer.Elapsed.TotalSeconds, 5) + " sec");
                    if (inHouseContentRetrieved)
                        InHouseHostedContentCacheCompleted?.Invoke(null, null);
                }
                catch (Exception e)
                {
                    Logger.OperationError("build InHouseHostedContent cache", e);
                }
            }
        }

        /// <summary>
        /// Used only during startup (via cache) and rebuild of the cache to to indicate the feed we're waiting
        /// for.
        /// </summary>

        private static void SendStatusBarMessage(string message)
        {
            StatusBarMessage?.Invoke(null, message);
        }

        /// <summary>
        ///  Generate a snapshot from the master cache.
        /// </summary>
        private static CacheData CurrentCacheState()
        {
            lock (s_cacheLock)
            {
                return new CacheData(cacheData.CommonItemLists);
            }
        }

        /// <summary>
        /// Clears the InHouseHostedContent cache and returns a snapshot of what it held.
        /// </summary>
        private static CacheData ClearCache()
        {
            lock (s_cacheLock)
            {
                var snapshot = CurrentCacheState();
                cacheData.CommonItemLists = null;
                Logger.Info("InHouseHostedContent cache cleared");
                return snapshot;
            }
        }

        /// <summary>
        /// Restores the InHouseHostedContent cache data from a snapshot.
        /// </summary>
        private static void RestoreCache(CacheData data)
        {
            lock (s_cacheLock)
            {
                cacheData.CommonItemLists = data.CommonItemLists;
                if (cacheData.CommonItemLists != null)
                {
                    string feedNamesList = string.Format("Common Feeds cache restored");
                    Logger.Info(feedNamesList);
                }
                else
                {
                    Logger.Info("InHouseHostedContent cache restored (but it was empty)");
                }
            }
        }

        /// <summary>
        /// Sets the InHouseHostedContent cache data.
        /// </summary>
        private static void SetCache(Dictionary<string, List<CommonItem>> commonItemList)
        {
            lock (s_cacheLock)
            {
                // ReadOnlyDictionary wraps the dictionary without copying it. The working
                // dictionary is not used after the build, so only the lists inside can still
                // change.
                cacheData.CommonItemLists = new ReadOnlyDictionary<string, List<CommonItem>>(commonItemList);
                int count = 0;
                foreach (KeyValuePair<string, List<CommonItem>> data in cacheData.CommonItemLists)
                {
                    // Sums the items across all keys. For example, keys holding 3 and 4 items log
                    // 7.
                    count += data.Value.Count;
                }
                string countString = string.Format("InHouseHostedContent cache set; {0} items", count);
                Logger.Info(countString);
            }
        }
    } // class
} //namespace
