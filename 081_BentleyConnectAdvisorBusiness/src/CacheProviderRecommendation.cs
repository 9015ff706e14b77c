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
    public static class CacheProviderRecommendation
    {
        static ILog Logger = LogManager.GetLogger(typeof(CacheProviderRecommendation));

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

        private static CacheData cacheData;                                  // the cache data
        public static DateTime recentCacheBuildTime;                         // the time the Recent cache was built

        // to insure thread safe access
        private static readonly object s_cacheLock = new object();

        public static event EventHandler<string> StatusBarMessage;

        public static event EventHandler RecommendationCacheCompleted;

        public static Stopwatch timer = new Stopwatch();

        public static bool cacheBuildCompleted = false;

        // Caches the recommendation cache at start up, called async from a background thread
        public static void CacheCommonItemList()
        {
            // Forces a server rebuild and discards the returned copy; only the refreshed cache is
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
           
            // Shallow copy: the returned lists are the cached instances, so changing their
            // contents changes the cache.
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
                return cacheData.CommonItemLists;        // present cache; no rebuild if it was already built (cache was cleared)
            }
        }

        // Builds the cache if it's empty. If 'datasource' is 'DataSource.Server', 
        // the cache is cleared and then rebuilt (incurring additional network overhead).
        // Note that if the cache exists, we rebuild it even if it's been built
        // again in another thread while we wait for the lock.
        private static void RebuildCacheIfNecessary(DataSource datasource = DataSource.Cache)
        {
            CacheData oldCacheState = CurrentCacheState();

            try
            {
                // (Optionally) clear the cache, then if its (now) empty, rebuild it
                if (datasource == DataSource.Server)
                    ClearCache();

                // Unlike the common cache, this build can store an empty dictionary when both
                // channels are disabled, so a Cache request then refetches on every call.
                if (cacheData.CommonItemLists == null || cacheData.CommonItemLists.Count == 0)      // caution: race condition:
                {
                    recentCacheBuildTime = DateTime.UtcNow;
                    BuildCache();
                    if (cacheData.CommonItemLists == null)
                        RestoreCache(oldCacheState);     // build failed; keep the previous state
                }
            }
            catch (Exception)
            {
                // BuildCache here catches its own exceptions, so this restore runs only when
                // ClearCache or the empty check itself throws.
                RestoreCache(oldCacheState);     // so the app state isn't changed to something unusable
                throw;
            }
        }

        // Builds the recommended by others and favorites cache.
        // It may be called from a background thread at start up (blocking another thread if GetCachedX() is called
        // before it completes), or from the UI thread when items are requested before the cache is built.
        // Its exceptions are logged and not rethrown.
        private static void BuildCache()
        {
            lock (s_cacheLock) // to ensure thread-safe access
            {
                // Both actions may write to the same Feature_Favorite key; this lock makes the
                // check-then-add-or-append a single step so neither result is lost.
                object dictionaryAddLock = new object();
                try
                {
                    timer.Start();

                    List<CommonItem> myFavoriteCollection = null;
                    List<CommonItem> myRecommendedCollection = null;

                    // contextual item lists
                    Dictionary<string, List<CommonItem>> workingCommonItemList = new Dictionary<string, List<CommonItem>>(); ;
                    Parallel.Invoke(
                    // Get recommend to other cache
                    () =>
                    {
                        if (Entity.Globals.CASessionInformation.IsEnabledRecommendedToOthers && Entity.Globals.CASessionInformation.SessionComData.ShowRecommendedToOthersChannel)
                        {
                            SendStatusBarMessage(Resources.Retrieving + " " + Resources.Feature_RecommendedByOthers);
                           
                            // Assigned from a worker thread and read after Parallel.Invoke
                            // returns; the join makes the value visible to the calling thread.
                            myRecommendedCollection = Retry.Run(() =>
                            {
                                        return RecommendToOthersDatabase.GetRecommendedItems();

                            }, Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                                    
                            lock (dictionaryAddLock)
                            {
                                // Recommended items and favorites are merged under the one
                                // Feature_Favorite key; whichever action finishes second appends
                                // to the list the first one stored.
                                if (workingCommonItemList.ContainsKey(Constants.Feature_Favorite))
                                    workingCommonItemList[Constants.Feature_Favorite].AddRange(myRecommendedCollection != null ? myRecommendedCollection : new List<CommonItem>());
                                else
                                    workingCommonItemList.Add(Constants.Feature_Favorite, (myRecommendedCollection != null ? myRecommendedCollection : new List<CommonItem>()));
                            }
                            
                            SendStatusBarMessage(Resources.Completed + " " + Resources.Feature_RecommendedByOthers);
                           

                        }

                    },

                     // Get favorites cache
                     () =>
                     {
                         if (Entity.Globals.CASessionInformation.IsEnabledFavorites && Entity.Globals.CASessionInformation.SessionComData.ShowFavoritesChannel)
                         {
                             SendStatusBarMessage(Resources.Retrieving + " " + Resources.Feature_Favorite);
                             
                             myFavoriteCollection = Retry.Run(() =>
                                 {
                                     return FavoritesDataManager.GetMyFavoriteItems();

                                 }, Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                             
                             // Unlike the other channels, completion is reported before the items
                             // are stored in the dictionary.
                             SendStatusBarMessage(Resources.Completed + " " + Resources.Feature_Favorite);
                             
                             lock (dictionaryAddLock)
                             {
                                 if (workingCommonItemList.ContainsKey(Constants.Feature_Favorite))
                                     workingCommonItemList[Constants.Feature_Favorite].AddRange(myFavoriteCollection != null ? myFavoriteCollection : new List<CommonItem>());
                                 else
                                     workingCommonItemList.Add(Constants.Feature_Favorite, (myFavoriteCollection != null ? myFavoriteCollection : new List<CommonItem>()));
                             }
                         }
                         
                     }
                                               
                    );

                   
                    SetCache(workingCommonItemList);     // update object reference with the data; this is an atomic operation

                    // The event is raised only when at least one channel returned a non-null
                    // result. It is raised while s_cacheLock is still held, so a handler that
                    // reads this cache from another thread waits until BuildCache returns.
                    if (myFavoriteCollection != null || myRecommendedCollection != null)
                    {
                        if (RecommendationCacheCompleted != null)
                            RecommendationCacheCompleted(null,null);
                    }

                    cacheBuildCompleted = true;

                    timer.Stop();
                    Logger.Debug("Get Recommend to Others and Favorites cache took " + Math.Round(timer.Elapsed.TotalSeconds, 5).ToString() + " sec");
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and swallowed: the cache stays as it was before the
                    // build (null after a Server request), and RebuildCacheIfNecessary then
                    // restores the previous state when it finds the cache null.
                    Logger.Error("build Recommendation cache", ex);
                }
            }// end of lock
        }

        private static void SendStatusBarMessage(string message)
        {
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
                CacheData oldCacheState = CurrentCacheState();

                cacheData.CommonItemLists = null;
                Logger.Info("Recommendation cache cleared");

                return oldCacheState;
            }
        }

        // Restores the cache to the passed in data (when rebuilding fails).
        // This is only called from RebuildCacheIfNecessary().
        private static void RestoreCache(CacheData data)
        {
            lock (s_cacheLock) // to ensure thread-safe access
            {
                cacheData.CommonItemLists = data.CommonItemLists;
                if (cacheData.CommonItemLists != null)
                {
                    string LogMessage = String.Format("Recommendation cache restored");
                    Logger.Info(LogMessage);
                }
                else
                {
                    Logger.Info("Recommendation cache restored (but it was empty)");
                }
            }
        }

        // Sets the cache to the passed in data. Called internally if BuildCache() succeeds.
        private static void SetCache(Dictionary<string, List<CommonItem>> commonItemList)
        {
            lock (s_cacheLock) // to ensure thread-safe access
            {
                // The wrapper shares the working dictionary, whose Feature_Favorite list was
                // assembled by the merge above.
                cacheData.CommonItemLists = new ReadOnlyDictionary<string, List<CommonItem>>(commonItemList);

                // log the cache info
                int count = 0;
                foreach (KeyValuePair<string, List<CommonItem>> kvp in (cacheData.CommonItemLists))
                    count += kvp.Value.Count;
                string LogMessage = String.Format("Recommendation cache set; {0} items", count);
                Logger.Info(LogMessage);

            }
        }
    }
}
