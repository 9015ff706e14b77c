using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Database;
using Common.Logging;
using System;
using System.Threading;

namespace Bentley.Connect.Advisor.UI.Initializers
{
    /// <summary>
    /// User specific setting need to be fetched when without waiting for user page selection & need to be persisted even after data/cache is deleted. 
    /// Hence not added it with regular Asset caching (ie., StartupCachingPages)
    /// </summary>
    public static class UserSettingsInitializer
    {
        private static ILog Logger = LogManager.GetLogger(typeof(UserSettingsInitializer));
             
        public static Thread BuilderThread
        {
            get { return s_backgroundThread; }
        }
        static Thread s_backgroundThread = null;
        public static void StartCaching()
        {
            Logger.Info("StartupCachingUserSettings.StartCaching called");
            s_backgroundThread = new Thread(CacheEverything);
            s_backgroundThread.Priority = ThreadPriority.AboveNormal;
            s_backgroundThread.IsBackground = true;
            s_backgroundThread.Start();
        }

        private static void CacheEverything()
        {
            try
            {
                UserSettingsDatabase.Initialize();
                Logger.Debug("Started getting user settings in background");             
                UserSettingsDatabase.GetUserSettingsCommonitems(string.Empty);                    
                Logger.Debug("Finished getting user settings in background");
            }
            catch(Exception ex)
            {
                Logger.Error("getting user settings in background", ex);
            }
        }
    }
}
