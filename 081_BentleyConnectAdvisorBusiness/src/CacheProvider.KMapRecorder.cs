using Bentley.Connect.Advisor.Business.DataManagers;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Bentley.Connect.Advisor.Business
{
    /// <summary>
    /// Helper class to cache the kmap recorder
    /// </summary>
    public static class CacheProviderKMapRecorder
    {
        /// <summary>
        /// Null until a build assigns them.
        /// </summary>
        public static List<CommonItem> CommonItemLists = null;
        public static List<CommonItem> QACommonItemLists = null;
        private static List<CommonItem> SelectedKMapItems = null;
        public static string access;

        private static object s_cacheLock = new object();
        public static Stopwatch timer = new Stopwatch();

        public static bool cacheBuildCompleted = false;

        /// <summary>
        /// Never returns null. When nothing is set, it returns a new empty list each time, so items
        /// added to that list are not kept.
        /// </summary>
        public static List<CommonItem> GetSelectedKMapItems { get
            {
                if(SelectedKMapItems == null)
                {
                    return new List<CommonItem>();
                }
                else
                {
                    return SelectedKMapItems;
                }
            }
            set
            {
                SelectedKMapItems = value;
            }
        }

        /// <summary>
        /// Event fired when cache is built and safe to access
        /// </summary>
        public static event EventHandler KMapRecorderCacheCompleted;

        public static DateTime recentCacheBuildTime;

        /// <summary>
        /// Initialize the cache with the knowledge map items. This call will block and wait for the cache to build.
        /// </summary>
        public static void CacheCommonItemList()
        {
            GetCommonItemsLists();
        }
        public static void GetCommonItemsLists()
        {
            new PerformanceLogger("BuildCache in CacheProviderKMapRecorder class");
            try
            {
                // Start is called without a reset, so Elapsed adds up across calls.
                timer.Start();

                var task1 = Task.Run(() =>
                {
                    CommonItemLists = Retry.Run(() => KMapRecorderDataManager.CacheKnowledgeMap(), ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                });
                var task2 = Task.Run(() =>
                {
                    QACommonItemLists = Retry.Run(() => KMapRecorderDataManager.CacheKnowledgeMapQA(), ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                });
                // Both tasks are awaited. The event below fires once CommonItemLists and
                // QACommonItemLists have been set.
                Task.WaitAll(task1, task2);
                
                // Raised with a null sender and null arguments.
                KMapRecorderCacheCompleted?.Invoke(null, null);

                timer.Stop();
            }
            catch (Exception e)
            {
                Logger.OperationError("build KMapRecorder cache", e);
            }
        }

        public static string GetAccessList(string guid)
        {
            new PerformanceLogger("BuildCache in CacheProviderKMapRecorder class");
            try
            {
                // access keeps the last value assigned. If this call throws, access is cleared and
                // null is returned.
                access = Retry.Run(() => KMapRecorderDataManager.GetAccessList(guid), ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                return access;
            }
            catch (Exception e)
            {
                Logger.OperationError("Build KMapRecorder cache", e);
                access = null;
                return access;
            }
        }
    } // class
} //namespace
