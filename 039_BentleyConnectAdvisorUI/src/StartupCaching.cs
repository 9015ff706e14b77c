/*
 * Runs a one-time cache warm-up on a background thread. The thread first reads the web-service
 * timeout from the executable's app settings, using a default if the value does not parse. It then
 * loads the common item lists from the web source through the business cache provider. Failures
 * are logged and are not rethrown.
 */
using Bentley.Connect.Advisor.Logging;
using System;
using System.Configuration;
using System.Reflection;
using System.Threading;

namespace Bentley.Connect.Advisor.UI
{
    public static class StartupCaching
    {
        private const int MAX_RETRIES = 10;

        private static Thread s_backgroundThread;
        /// <summary>
        /// Null until StartCaching runs; each later call replaces it with a new thread.
        /// </summary>
        public static Thread CacheBuilderThread => s_backgroundThread;

        public static void StartCaching()
        {
            CALogger.Instance.Info($"{nameof(StartupCaching)}.{nameof(StartCaching)} called");
            s_backgroundThread = new Thread(CacheEverything);
            s_backgroundThread.Priority = ThreadPriority.AboveNormal;
            // As a background thread it does not keep the process alive when the foreground
            // threads end.
            s_backgroundThread.IsBackground = true;
            s_backgroundThread.Start();
        }

        private static void CacheEverything()
        {
            using (var scopedLogger = new CAScopedLogger("CA Caching", logMemory: true))
            {
                try
                {
                    CALogger.Instance.Info("Started caching everything in background");

                    System.Configuration.Configuration _Configuration = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
                    try
                    {
                        // A missing key gives a null setting, so .Value throws; the inner catch
                        // logs this, and caching continues with the timeout unchanged.
                        string _strRequestTimeout = _Configuration.AppSettings.Settings["TimeOutForWebServicesInSeconds"].Value;
                        // "30" gives 30, while an empty or non-numeric value such as "abc" falls
                        // back to the default constant.
                        Utilities.TimeoutForWebServicesInSeconds = int.TryParse(_strRequestTimeout, out int _iRequestTimeout) ?
                                                                        _iRequestTimeout : Utilities.DEFAULT_TimeTimeoutForWebServicesInSeconds;

                        // MaxRetriesForWebServices is read by the business layer's ConnectAdvisorSettings.MaxRetries.
                    }
                    catch (Exception)
                    {
                        CALogger.Instance.Debug("Not found App.config file for project.");
                    }

                    // Runs even when reading the config failed, since that failure is handled by
                    // the inner catch.
                    CacheRSSItemList();

                    CALogger.Instance.Info("Finished caching everything in background");
                }
                catch (Exception ex)
                {
                    // Any other failure ends the thread after logging, and the scoped logger still
                    // closes through the using block.
                    CALogger.Instance.Error("caching everything in background", ex);
                }
            }
        }

        private static void CacheRSSItemList()
        {
            Business.CacheProvider.GetCommonItemsLists(Entity.Enums.DataSource.Web);
        }
    }
}
