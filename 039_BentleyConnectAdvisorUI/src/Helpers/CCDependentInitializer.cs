using System;
using System.Threading;
using System.Threading.Tasks;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.DataProviders;

namespace Bentley.Connect.Advisor.UI.Helpers
{
    /// <summary>
    /// Initializes any modules dependent on ConnectClient, like caching user based suggestions and fetching the learning session cookie.
    /// Initialization runs on a background thread, only when the user is logged in, and is serialized by a lock.
    /// </summary>
    class CCDependentInitializer
    {
        /// <summary>
        /// One instance only
        /// </summary>
        private static Thread s_backgroundThread = null;

        /// <summary>
        /// Initialization lock
        /// </summary>
        static private Object m_initializationLock = new Object();

        public static Thread CacheBuilderThread { get { return s_backgroundThread; } }


        public static void Initialize()
        {
            CALogger.Instance.Info("StartupCaching.StartCaching called");
            // Each call starts a new thread and replaces the reference that CacheBuilderThread
            // exposes.
            s_backgroundThread = new Thread(DoInitialization);
            s_backgroundThread.Priority = ThreadPriority.AboveNormal;
            // A background thread does not keep the process alive on exit.
            s_backgroundThread.IsBackground = true;
            s_backgroundThread.Start();
        }

        private static void DoInitialization()
        {
            try
            {
                // Run initialization code one at a time. Otherwise code might run concurrently when prewarmed
                lock (m_initializationLock)
                {
                    //for sequencing purpose
                    if (ConnectAPI.IsConnectionClientUserLoggedIn(skipInitialUI: true))
                    {
                        // These tasks are only queued while the lock is held. The lock is released
                        // before they finish, so it serializes the login check, not the caching.
                        Task.Run(() =>
                        {
                            UserBasedSuggestion.CacheUserBasedSuggestions();
                        });
                        Task.Run(() =>
                        {
                            LearnDataProvider.Instance.GetReachSessionCookie();
                        });
                    }
                    else
                        s_backgroundThread = null;
                }
            }
            catch (Exception e)
            {
                // As in the logged-out case, a null reference means no initialization was started.
                s_backgroundThread = null;
                CALogger.Instance.Error("CCDependentInitializer DoInitialization", e);
            }
        }
    }
}
