/*
 * Fetches the what's-new tags for the session's ProductId on a background, above-normal-priority
 * thread started by StartCaching, logging and swallowing any failure. BuilderThread exposes that
 * thread.
 */
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Entity.Globals;
using Common.Logging;
using System;
using System.Threading;

namespace Bentley.Connect.Advisor.UI.Initializers
{
    internal class WhatsNewTagInitializer
    {
        static Thread s_backgroundThread = null;

        public static Thread BuilderThread
        {
            get { return s_backgroundThread; }
        }

        public static void StartCaching()
        {
            Logger.Info("StartupCachingWhatsNewTag.StartCaching called");
            s_backgroundThread = new Thread(CacheEverything);
            s_backgroundThread.Priority = ThreadPriority.AboveNormal;
            s_backgroundThread.IsBackground = true;
            s_backgroundThread.Start();
        }
        private static void CacheEverything()
        {
            try
            {
                Logger.Info("Started getting user settings in background");
                WhatsNewDatabase.GetWhatsNewTagByProductId(CASessionInformation.ProductId);
                Logger.Info("Finished getting whats new tags from selrabex service in background");
            }
            catch (Exception ex)
            {
                Logger.Error("getting whats new tags from selrabex service in background", ex);

            }
        }
        /// <summary>
        /// Declared last, but as a static field it is still initialized before StartCaching or
        /// CacheEverything first use it.
        /// </summary>
        static ILog Logger = LogManager.GetLogger(typeof(WhatsNewTagInitializer));
    }
}
