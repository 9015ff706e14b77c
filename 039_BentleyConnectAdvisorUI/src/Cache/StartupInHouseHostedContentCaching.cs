/*
 * Fills the in-house hosted content cache on a separate thread so startup does not wait for it.
 * Each StartCaching call creates and starts a new thread and replaces the stored reference.
 * CacheBuilderThread exposes that thread so other code can check or join it. Any exception from
 * caching is logged on that thread and goes no further.
 */
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Logging;
using System;
using System.Threading;

namespace Bentley.Connect.Advisor.UI.Cache
{
    public class StartupInHouseHostedContentCaching
    {
        /// <summary>
        /// Stays null until StartCaching runs, so CacheBuilderThread returns null before then.
        /// </summary>
        static Thread s_backgroundThread = null; 

        public static Thread CacheBuilderThread
        {
            get
            {
                return s_backgroundThread;
            }
        }

        public static void StartCaching()
        {
            Logger.Info("StartupCaching.StartCaching called");
            s_backgroundThread = new Thread(CacheEverything);
            s_backgroundThread.Priority = ThreadPriority.AboveNormal;
            // A background thread does not keep the process alive, so closing the app is not held
            // up by an unfinished cache build.
            s_backgroundThread.IsBackground = true; // NOTE: always set this!
            s_backgroundThread.Start();
        }

        private static void CacheEverything()
        {
            try
            {
                Logger.Info("Started caching everything in background");
                CacheProviderInHouseHostedContent.CacheCommonItemList();
                Logger.Info("Finished caching everything in background");
            }
            catch (Exception ex)
            {
                Logger.OperationError("caching everything in background", ex);
            }
        }

    }
}
