/*
 * Marks the service as running by locking a startup.lock file in the folder given by
 * CommonApplicationData: starting takes the lock and records a startup session event, and stopping
 * releases the lock. The static constructor builds the lock once, before either method runs.
 */
using Common.Logging;
using System;
using System.IO;


namespace Bentley.Licensing.Service
{
    public static class ApplicationIndicators
    {
        static FileLock myLock;
        static ILog s_logger;

        static ApplicationIndicators()
        {
            s_logger = LogManager.GetLogger(nameof(ApplicationIndicators));
            string appName = "LicenseService";
            CommonApplicationData localData = new CommonApplicationData("Bentley", appName, true);
            FileInfo startupFile = new FileInfo(Path.Combine(localData.ToString(), @"startup.lock"));
            myLock = new FileLock(startupFile.FullName);

        }

        public static void IndicateAppStarted()
        {
            try
            {
                s_logger.DebugFormat("Locking FileLock='{0}'...", myLock.FilePath);
                // If locking throws, no startup event is created, and the exception is logged
                // rather than passed to the caller.
                myLock.Lock();
                //Startup event
                SessionEvents.CreateStartupEvent();
                s_logger.Info("CONNECTION Client started.");
            }
            catch (Exception ex)
            {
                s_logger.Error("IndicateAppStarted() Exception ", ex);
            }
        }


        public static void IndicateAppStopped()
        {
            s_logger.DebugFormat("Unlocking FileLock='{0}'...", myLock.FilePath);
            // Exceptions here are not caught and reach the caller.
            myLock.Unlock();
        }


    }
}
