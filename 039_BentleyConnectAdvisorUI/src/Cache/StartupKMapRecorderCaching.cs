/*
 * Fills the knowledge map recorder cache on the caller's thread, so StartCaching returns only
 * after caching has finished or failed. Despite the log text, no thread is created here. Any
 * exception is logged and not rethrown, so callers never see a failure.
 */
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Logging;
using System;

namespace Bentley.Connect.Advisor.UI.Cache
{
    class StartupKMapRecorderCaching
    {
        public static void StartCaching()
        {
            CacheEverything();
        }

        private static void CacheEverything()
        {
            try
            {
                Logger.Info("Started caching everything in background in StartupCachingRecommendation class");
                CacheProviderKMapRecorder.CacheCommonItemList();
                Logger.Info("Finished caching everything in background for StartupCachingRecommendation class");
            }
            catch (Exception ex)
            {
                Logger.OperationError("caching everything in background for StartupCachingRecommendation class", ex);
            }
        }
    }
}
