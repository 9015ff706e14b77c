/*
 * Records application start and stop around a lock file. The static constructor builds a FileLock
 * on startup.lock under a Bentley common application data folder. IndicateAppStarted creates a
 * startup event and tries the lock only when XUser session mode is enabled. IndicateAppStopped
 * releases it.
 */
using System;
using System.IO;
using Bentley.Select.Shareable;
using Common.Logging;
using Bentley.Licensing.Service;

namespace Bentley.Connect.Client
{
    /// <summary>
    /// Indicates application state
    /// </summary>
    public static class ApplicationIndicators
    {
        /// <summary>
        /// Logger for this file
        /// </summary>
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ApplicationIndicators));

        private static FileLock myLock;

        /// <summary>
        /// Runs once before first use, so both methods share this one lock.
        /// </summary>
        static ApplicationIndicators()
        {
            string baseDir = "CONNECTIONClient";
            var wsaDir = new CommonApplicationData("Bentley", baseDir, true);
            var lockfile = new FileInfo(Path.Combine(wsaDir.ToString(), "startup.lock"));
            myLock = new FileLock(lockfile.FullName);
        }

        /// <summary>
        /// Indicates application started
        /// </summary>
        public static void IndicateAppStarted()
        {
            // Any exception from the event or the lock is logged and swallowed, so callers never
            // see a failure.
            try
            {
                ClientSessionEvents.CreateStartupEvent();

                if (Bentley.Connect.Client.Service.DesktopApiRunMode.IsXUserSessionModeEnabled())
                {
                    s_logger.DebugFormat("Checking FileLock='{0}'...", myLock.FilePath);
                    bool result = myLock.Lock();
                    s_logger.DebugFormat("Startup Lock Obtained={0}", result ? "true" : "false");
                    // When Lock returns false, the method returns before the started message is
                    // logged, though the startup event already exists.
                    if (!result)
                    {
                        s_logger.WarnFormat("CONNECTION Client is already running.");
                        return;
                    }
                }

                s_logger.InfoFormat("CONNECTION Client started.");
            }
            catch (Exception exception)
            {
                s_logger.ErrorFormat("IndicateAppStarted() Exception ", exception);
            }
        }

        /// <summary>
        /// Indicates application is closing
        /// </summary>
        public static void IndicateAppStopped()
        {
            s_logger.DebugFormat("Unlocking FileLock='{0}'...", myLock.FilePath);
            // Runs even when IndicateAppStarted never took the lock.
            myLock.Unlock(true);
        }
    }
}
