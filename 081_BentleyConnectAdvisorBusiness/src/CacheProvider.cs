using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.DataManagers;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Bentley.Connect.Advisor.Business
{
    // Caches frequently used data to reduce network traffic and improve user experience. 
    public static class CacheProvider
    {
        static ILog Logger = LogManager.GetLogger(typeof(CacheProvider));

        // the cache data
        // No other fields or members are used
        private struct CacheData
        {
            public ReadOnlyDictionary<string, List<CommonItem>> CommonItemLists;          // common item lists

            public CacheData(ReadOnlyDictionary<string, List<CommonItem>> commonItemLists)
            {
                CommonItemLists = commonItemLists;
            }
        }

        private static CacheData cacheData;            // the cache data
        public static DateTime recentCacheBuildTime;   // the time the Recent cache was built

        // to insure thread safe access
        private static readonly object s_cacheLock = new object();

        public static event EventHandler<string> StatusBarMessage;

        public static Stopwatch timer = new Stopwatch();

        public static bool cacheBuildCompleted = false;

        // Caches the common feeds cache at start up, called async from a background thread
        public static void CacheCommonItemList()
        {
            // Builds with DataSource.Server, so any existing cache is dropped and refetched; the
            // returned copy is discarded because only the side effect of filling the cache is
            // wanted.
            Dictionary<string, List<CommonItem>> CommonItemLists = GetCommonItemsLists(DataSource.Server);
        }

        // Gets the value of the common item lists. If the cache isn't built, yet (eg, during
        // Advisor start-up), it will build the cache (synchronously). The cache is cleared
        // if DataSource.Server if passed and the cache is rebuilt, which incurs additional
        // network overhead.
        // Returns a copy dictionary. Callers can use the dictionary, but cannot affect the cache.
        public static Dictionary<string, List<CommonItem>> GetCommonItemsLists(DataSource dataSource = DataSource.Cache)
        {
            //check for null or empty item list from cache, then build the cache first, then get item lists from cache again (will get refresh)
            ReadOnlyDictionary<string, List<CommonItem>> commonItemLists = GetCachedCommonItemLists(dataSource);   // ReadOnlyDictionary
            // The copy is shallow: the List<CommonItem> values are the same instances held by the
            // cache, so adding to or removing from a returned list changes the cached list too.
            // Only the key set is independent.
            Dictionary<string, List<CommonItem>> commonItemList = new Dictionary<string, List<CommonItem>>(commonItemLists);   // (shallow) copy of it

            return commonItemList;                       // to the caller
        }

        // Gets the read-ony cached value of the common item lists}
        // If called with DataSource.Server, the cache is cleared and then rebuilt.
        // (This incurs additional networking overhead.)
        private static ReadOnlyDictionary<string, List<CommonItem>> GetCachedCommonItemLists(DataSource datasource = DataSource.Cache)
        {
            lock (s_cacheLock) // to ensure thread-safe access
            {
                RebuildCacheIfNecessary(datasource);     // build cache if necessary; clear and build if server
                // Read under the same lock that guarded the rebuild, so the caller gets the
                // dictionary this call built or found, not one half replaced by another thread.
                return cacheData.CommonItemLists;        // present cache; no rebuild if it was already built (cache was cleared)
            }
        }

        // Builds the cache if it's empty. If 'datasource' is 'DataSource.Server', 
        // the cache is cleared and then rebuilt (incurring additional network overhead).
        // Its exceptions are not caught, see BuildCache().
        // Note that if the cache exists, we rebuild it even if it's been built
        // again in another thread while we wait for the lock.
        private static void RebuildCacheIfNecessary(DataSource datasource = DataSource.Cache)
        {
            // Snapshot is taken before any clearing so a failed rebuild can put back the previous
            // dictionary instead of leaving the cache null.
            CacheData oldCacheState = CurrentCacheState();

            try
            {
                // (Optionally) clear the cache, then if its (now) empty, rebuild it
                if (datasource == DataSource.Server)
                    ClearCache();

                // A built cache is never empty here, since BuildCache always adds the placeholder
                // keys, so a Cache request after a successful build does not refetch. After a
                // failed build the old state is restored, and a null old state means the next call
                // tries again.
                if (cacheData.CommonItemLists == null || cacheData.CommonItemLists.Count == 0)      // caution: race condition:
                {
                    // Stamped before the build starts, so it records when the rebuild began even
                    // if the build later throws and the old data is restored.
                    recentCacheBuildTime = DateTime.UtcNow;
                    BuildCache();
                }
            }
            catch (Exception)
            {
                // Restores the reference held before this call; with DataSource.Server that is the
                // cache that ClearCache had just nulled.
                RestoreCache(oldCacheState);     // so the app state isn't changed to something unusable
                throw;
            }
        }

        // Builds the common items cache, including contextual data if project or asset is present, and the search cache.
        // It may be called from a background thread at start up (blocking another thread if GetCachedX() is called
        // before it completes), or from the UI thread when items are requested before the cache is built.
        // Its exceptions are logged and rethrown.
        private static void BuildCache()
        {
            // The lock is reentrant for the owning thread, so taking it again inside
            // GetCachedCommonItemLists does not deadlock. Other callers block for the whole
            // network fetch.
            lock (s_cacheLock) // to ensure thread-safe access
            {
                // Dictionary is not thread safe; every Add from the parallel actions below must go
                // through this lock or concurrent inserts can corrupt it.
                object dictionaryAddLock = new object();
                try
                {
                    // time the on douring cache build operation
                    timer.Start();
                    
                    //Build proper URl for region And cach it 
                    Utilities.GetUrlsByRegionCode(Entity.Globals.CASessionInformation.Regioncode);
                                       
                    // contextual item lists
                    Dictionary<string, List<CommonItem>> workingCommonItemList = new Dictionary<string, List<CommonItem>>(); ;
                    // Parallel.Invoke returns only after every action ends. If any action throws,
                    // the others still run to completion and the failures arrive together as an
                    // AggregateException, which the catch below logs and rethrows.
                    Parallel.Invoke(
                    () =>
                    {
                        // Status messages are raised from worker threads, so StatusBarMessage
                        // handlers that touch WPF controls must marshal to the UI thread
                        // themselves.
                        SendStatusBarMessage(Resources.Retrieving + " " + Resources.Feature_Recent);
                        List<CommonItem> _MostRecentItems = MostRecentDataManager.GetMostRecentItems();
                        lock (dictionaryAddLock)
                        {
                            //Assign data into dictionary
                            workingCommonItemList.Add(Constants.Feature_Recent, _MostRecentItems);
                        }
                        // Each key is added by exactly one action; adding a key twice would make
                        // Dictionary.Add throw and fail the whole build.
                        SendStatusBarMessage(Resources.Completed + " " + Resources.Feature_Recent);
                    },


                    // STOP caching other feeds..because caaching is taking too much time between 37MS to 78MS.
                    // Create a dummy emply list, so I don't have to change anything in UI/ControlBar (Recently cached and advisor feeds are the same, but their sorting is diffrent, i.e. Recent item should be sorted by date time, and advisor should be sorted by product relevancy)
                    () =>
                    {
                        // Empty placeholder lists keep these keys present for consumers that index
                        // them directly, without fetching any data.
                        lock (dictionaryAddLock)
                        {
                            //Assign data into dictionary
                            workingCommonItemList.Add(Constants.Feature_SearchResults, new List<CommonItem>());
                            workingCommonItemList.Add(Constants.Feature_ProjectCollaboration, new List<CommonItem>());
                        }
                    },

                    // Get news card cache
                    () =>
                    {
                        List<CommonItem> _NewsAndAnnouncementsItems = null;
                        // When the channel is disabled the key is not added at all, so consumers
                        // must check for a missing key, not just an empty list.
                        if (Entity.Globals.CASessionInformation.IsEnabledNews && Entity.Globals.CASessionInformation.SessionComData.ShowNewsChannel)
                        {
                            // Marking: microAppId --- app Enviroment name (redIT,WIP.. You can choose these value in Config.settings)
                            SendStatusBarMessage(Resources.Retrieving + " " + Resources.Feature_NewsAndAnnouncements);

                            FeatureTrackingAPIWrapper.MarkFeature(string.Empty, string.Empty, FeatureTrackingAPIWrapper.GetNewsAnnouncements);
                            // A null result after the retries end is stored as an empty list, so a
                            // present key never maps to null.
                            _NewsAndAnnouncementsItems = Retry.Run(() =>
                            {
                                return NewsDataManager.GetNewsAndAnnouncements();
                            }, Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                            lock (dictionaryAddLock)
                            {
                                //Assign data into dictionary
                                workingCommonItemList.Add(Constants.Feature_NewsAndAnnouncements, (_NewsAndAnnouncementsItems != null ? _NewsAndAnnouncementsItems : new List<CommonItem>()));
                            }

                            SendStatusBarMessage(Resources.Completed + " " + Resources.Feature_NewsAndAnnouncements);
                        }
                    },

                    // Get Quick start item cache
                    () =>
                    {
                        List<CommonItem> _QuickStartItems = null;
                        if (Entity.Globals.CASessionInformation.IsEnabledLearn && Entity.Globals.CASessionInformation.SessionComData.ShowLearnChannel)
                        {

                            // Quick starts are fetched only when both the Learn and the
                            // QuickStarts channels are enabled and shown.
                            if (Entity.Globals.CASessionInformation.IsEnabledQuickStarts && Entity.Globals.CASessionInformation.SessionComData.ShowQuickStartsChannel)
                            {
                                SendStatusBarMessage(Resources.Retrieving + " " + Resources.Feature_QuickStarts);
                                // Marking: microAppId --- Product name(RM,CN,..), System Id -- product's ID
                                FeatureTrackingAPIWrapper.MarkFeature(Constants.ProductId, Entity.Globals.CASessionInformation.ProductId.ToString(), FeatureTrackingAPIWrapper.GetQuickStarts);
                                 _QuickStartItems = Retry.Run(() =>
                                {
                                    return QuickStartsDataManager.GetQuickStarts();
                                }, Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                                lock (dictionaryAddLock)
                                {
                                    //Assign data into dictionary
                                    workingCommonItemList.Add(Constants.Feature_QuickStarts, (_QuickStartItems != null ? _QuickStartItems : new List<CommonItem>()));
                                }
                                SendStatusBarMessage(Resources.Completed + " " + Resources.Feature_QuickStarts);
                            }
                        }
                    },

                    // Get upcoming events item cache
                    () =>
                    {

                        List<CommonItem> _UpcomingEventsItems = null;
                        if (Entity.Globals.CASessionInformation.IsEnabledEvents && Entity.Globals.CASessionInformation.SessionComData.ShowEventsChannel)
                        {
                            SendStatusBarMessage(Resources.Retrieving + " " + Resources.Feature_Events);
                            // Marking: microAppId --- Product name(RM,CN,..), System Id -- product's ID
                            FeatureTrackingAPIWrapper.MarkFeature(Constants.ProductId, Entity.Globals.CASessionInformation.ProductId.ToString(), FeatureTrackingAPIWrapper.GetEvents);
                             _UpcomingEventsItems = Retry.Run(() =>
                            {
                                // The Learn channel setting is passed on to the events fetch, so
                                // toggling Learn can change which events are returned.
                                return UpcomingEventsDataManager.GetUpcomingEvents(Entity.Globals.CASessionInformation.SessionComData.ShowLearnChannel);
                            }, Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                            lock (dictionaryAddLock)
                            {
                                //Assign data into dictionary
                                workingCommonItemList.Add(Constants.Feature_Events, (_UpcomingEventsItems != null ? _UpcomingEventsItems : new List<CommonItem>()));
                            }
                            SendStatusBarMessage(Resources.Completed + " " + Resources.Feature_Events);
                        }
                    },

                    //Advisor list will add before adding this list
                    () =>
                    {
                        lock (dictionaryAddLock)
                        {
                            //Assign data into dictionary
                            workingCommonItemList.Add(Constants.Feature_ContextualAdvices, new List<CommonItem>());
                        }
                    }
                    );


                    // Published only after all actions finish, so readers never see a partly
                    // filled dictionary.
                    SetCache(workingCommonItemList);     // update object reference with the data; this is an atomic operation

                    cacheBuildCompleted = true;

                    // The Stopwatch is started but never reset, so elapsed time accumulates across
                    // rebuilds and the logged figure covers every build so far. After a failure it
                    // keeps running until the next successful build stops it.
                    timer.Stop();
                    Logger.Debug("GetAllRecentItems took " + Math.Round(timer.Elapsed.TotalSeconds, 5).ToString() + " sec");
                }
                catch (Exception ex)
                {
                    Logger.Error("build Common Feeds cache", ex);
                    throw; // calling code must handle it
                }
            }// end of lock
        }

        private static void SendStatusBarMessage(string message)
        {
            // The handler list is read twice; a handler removed between the check and the call by
            // another thread could leave a null delegate to invoke.
            if (StatusBarMessage != null)
            {
                StatusBarMessage(null, message);
            }
        }

        // Gets the current cache state (returns a copy)
        private static CacheData CurrentCacheState()
        {
            lock (s_cacheLock) // to ensure thread-safe access
            {
                return new CacheData(
                    cacheData.CommonItemLists);
            }
        }

        // Clears the cache and returns the existing state
        private static CacheData ClearCache()
        {
            lock (s_cacheLock) // to ensure thread-safe access
            {
                // Nested lock on the same object by the same thread; Monitor reentrancy allows it.
                CacheData oldCacheState = CurrentCacheState();

                cacheData.CommonItemLists = null;
                Logger.Info("Common Feeds cache cleared");

                return oldCacheState;
            }
        }

        // Restores the cache to the passed in data (when BuildCache() fails).
        // This is only called from RebuildCacheIfNecessary().
        private static void RestoreCache(CacheData data)
        {
            lock (s_cacheLock) // to ensure thread-safe access
            {
                cacheData.CommonItemLists = data.CommonItemLists;
                if (cacheData.CommonItemLists != null)
                {
                    string LogMessage = String.Format("Common Feeds cache restored");
                    Logger.Info(LogMessage);
                }
                else
                {
                    Logger.Info("Common Feeds cache restored (but it was empty)");
                }
            }
        }

        // Sets the cache to the passed in data. Called internally if BuildCache() succeeds.
        private static void SetCache(Dictionary<string, List<CommonItem>> commonItemList)
        {
            lock (s_cacheLock) // to ensure thread-safe access
            {
                // Wraps without copying, so the wrapper shares the working dictionary instance
                // built in BuildCache; nothing else keeps a reference to it once BuildCache
                // returns.
                cacheData.CommonItemLists = new ReadOnlyDictionary<string, List<CommonItem>>(commonItemList);

                // log the cache info
                int count = 0;
                // Throws if any value is null; BuildCache substitutes empty lists so every value
                // is non-null.
                foreach (KeyValuePair<string, List<CommonItem>> kvp in (cacheData.CommonItemLists))
                    count += kvp.Value.Count;
                string LogMessage = String.Format("Common Feeds cache set; {0} items", count);
                Logger.Info(LogMessage);

            }
        }
    }
}
