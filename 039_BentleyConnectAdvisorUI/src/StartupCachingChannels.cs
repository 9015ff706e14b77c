using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Logging;
using System;
using System.Threading;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Written from UIController and the advisor view model, after StartupCaching: each builds one channel's cache
    /// (the business layer's cache providers) on a background thread, so that StartCaching returns at once.
    /// </summary>
    internal static class ChannelCaching
    {
        internal static Thread Start(string name, Action cache)
        {
            CALogger.Instance.Info(name + ".StartCaching called");
            Thread thread = new Thread(() =>
            {
                using (new CAScopedLogger(name, logMemory: true))
                {
                    // An unhandled exception on a worker thread would end the process.
                    try
                    {
                        cache();
                    }
                    catch (Exception ex)
                    {
                        CALogger.Instance.Error(name, ex);
                    }
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }
    }

    public static class StartupYammerCaching
    {
        public static Thread CacheBuilderThread { get; private set; }

        public static void StartCaching()
        {
            CacheBuilderThread = ChannelCaching.Start(nameof(StartupYammerCaching), CacheProviderYammer.CacheCommonItemList);
        }
    }

    public static class StartupSharePointCaching
    {
        public static Thread CacheBuilderThread { get; private set; }

        public static void StartCaching(string productId)
        {
            CacheBuilderThread = ChannelCaching.Start(nameof(StartupSharePointCaching), () => CacheProviderSharePoint.CacheCommonItemList(productId));
        }
    }

    public static class StartupCachingWhatsNew
    {
        public static Thread CacheBuilderThread { get; private set; }

        public static void StartCaching()
        {
            CacheBuilderThread = ChannelCaching.Start(nameof(StartupCachingWhatsNew), CacheProviderWhatsNew.CacheCommonItemList);
        }
    }

    public static class StartupCachingRecommendation
    {
        public static Thread CacheBuilderThread { get; private set; }

        public static void StartCaching()
        {
            CacheBuilderThread = ChannelCaching.Start(nameof(StartupCachingRecommendation), CacheProviderRecommendation.CacheCommonItemList);
        }
    }
}
