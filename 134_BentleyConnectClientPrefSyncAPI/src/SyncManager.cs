/*
 * Runs periodic preference sync through one shared instance that owns a one-shot Timer. Each tick
 * runs SyncCallBack, which checks that a user is logged in and asks SyncAPI for registered apps.
 * It enqueues a SYNC job on the JobQueue for each app that is enabled and has a plugin, then calls
 * SyncAgain to re-arm the timer, either after m_prefSyncInterval or at once while a run-count
 * limit is active. Start creates the timer, StopAutoSync pauses it, Restart resumes it and Dispose
 * destroys it, and all four take s_prefSyncLock together with the callback. A login event triggers
 * RedownloadOldJobs, which wipes the temp folder and re-enqueues jobs once per reset setting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.PrefSyncAPI.Interface;
using ApplicationSettings = Bentley.Licensing.Client.API.Utils.ApplicationSettings;

namespace Bentley.Connect.Client.PrefSyncAPI
{
    public sealed class SyncManager
    {
        /// <summary>
        /// The single instance handed out by GetSyncManager; Dispose sets it back to null so the
        /// next call builds a new one.
        /// </summary>
        private static SyncManager s_syncManager = null;

        private class PrefSyncState
        {
            public PrefSyncState()
            {
                // The state starts as cancelled, so IsRunning is false and Start's check passes on
                // the first call.
                IsPrefSyncCancelled = true;
            }

            internal bool IsPrefSyncCancelled { get; set; }
        }

        /// <summary>
        /// Passed to Timer.Dispose(WaitHandle), which signals it once pending callbacks have
        /// finished.
        /// </summary>
        private readonly ManualResetEvent m_prefSyncDisposed;
        private Timer m_timer;
        private PrefSyncState m_prefSyncState;
        /// <summary>
        /// In milliseconds.
        /// </summary>
        private long m_prefSyncInterval;
        /// <summary>
        /// Ticks counted by SyncAgain since the last StopAutoSync.
        /// </summary>
        private int m_totalCount;
        /// <summary>
        /// A value of -1 means unlimited: the timer waits m_prefSyncInterval between ticks. A
        /// positive value means that many back-to-back ticks.
        /// </summary>
        private int m_runnableCount;
        private bool m_consoleLog;
        private SyncAPI m_syncAPI;
        /// <summary>
        /// Set by CheckRegistration and stamped on every job that SyncCallBack creates.
        /// </summary>
        private string m_lastLoginUserId;
        private JobQueue m_jobQueue;

        private static readonly object s_prefSyncLock = new object();

        public static SyncManager GetSyncManager()
        {

            // Lazily creates the instance. If one already exists, it is returned unchanged.
            if (s_syncManager == null)
                s_syncManager = new SyncManager(new SyncAPI());
            // The lock object is created once and shared by every caller.
            return s_syncManager;
        }

        /// <summary>
        /// The given SyncAPI is used only if no instance exists yet; otherwise it is ignored.
        /// </summary>
        public static SyncManager GetSyncManager(SyncAPI syncAPI)
        {

            if (s_syncManager == null)
                s_syncManager = new SyncManager(syncAPI);
            return s_syncManager;
        }

        public void RedownloadOldJobs()
        {
            // Does nothing unless the reset setting is true. The setting is cleared at the end, so
            // the work runs once per reset; an exception before that leaves it set and the next
            // login tries again.
            if (!ApplicationSettings.GetBoolSetting(ConfigurationSettingKeys.KEY_RESET_PREFSYNC))
                return; 

            // We want to clear out temp folder since we are forcing a redownload
            string tempFolder = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Bentley"),SyncAPI.ROOTTEMPFOLDER);
            // Empties the folder but keeps the folder itself.
            if (Directory.Exists(tempFolder))
            {
                DirectoryInfo di = new DirectoryInfo(tempFolder);

                foreach (FileInfo file in di.GetFiles())
                {
                    file.Delete();
                }
                foreach (DirectoryInfo subDirectory in di.GetDirectories())
                {
                    subDirectory.Delete(true);
                }
            }

            // Each job that SyncAPI reports for redownload goes back on the shared job queue.
            List<JobQueueMessage> redownloadJobs = m_syncAPI.GetRedownloadJobs();
            foreach (var job in redownloadJobs)
            {
                JobEnqueue(job);
            }

            // Reschedules the timer when Start has created it.
            lock (s_prefSyncLock)
            {
                if (m_timer != null)
                    SyncAgain();
            }

            // Cleared only after the jobs are queued and the timer is rescheduled.
            ApplicationSettings.SetBoolSetting(ConfigurationSettingKeys.KEY_RESET_PREFSYNC, false);
        }

        /// <summary>
        /// Returns whatever the JobQueue reports for the message.
        /// </summary>
        public bool JobEnqueue(JobQueueMessage msg)
        {
            return m_jobQueue.Enqueue(msg);
        }

        public void Start()
        {
            lock (s_prefSyncLock)
            {
                // Only the first Start creates the timer. After StopAutoSync the timer is still
                // non-null, so Start does nothing and Restart must be used instead.
                if (m_timer == null && m_prefSyncState.IsPrefSyncCancelled)
                {
                    m_prefSyncState.IsPrefSyncCancelled = false;
                    // A due time of 0 fires at once on a thread-pool thread. The infinite period
                    // makes the timer one-shot, so only SyncAgain schedules later ticks.
                    m_timer = new Timer((_) => SyncCallBack(), null, 0, Timeout.Infinite);
                }
            }
        }

        public void Start(int runCount)
        {
            // A runCount of zero or less keeps the previous limit, so the default -1 stays in
            // interval mode.
            if (runCount > 0)
                m_runnableCount = runCount;
            Start();
        }

        public void Restart()
        {

            lock (s_prefSyncLock)
            {
                if (m_prefSyncState.IsPrefSyncCancelled)
                {
                    m_prefSyncState.IsPrefSyncCancelled = false;
                    // Reuses the timer that Start created and fires it at once.
                    m_timer.Change(0, Timeout.Infinite);
                }
            }

        }

        public void Restart(int runCount)
        {
            if (runCount > 0)
                m_runnableCount = runCount;
            Restart();
        }

        public void Stop()
        {
            // The job queue's workers are stopped before timer ticks are halted.
            m_jobQueue.StopWorkerThreads();
            StopAutoSync();
        }

        public void StopAutoSync()
        {
            lock (s_prefSyncLock)
            {
                // Resetting the counter lets a later Restart(runCount) count from zero.
                m_totalCount = 0;
                if (!m_prefSyncState.IsPrefSyncCancelled)
                    m_timer.Change(-1, Timeout.Infinite);
                m_prefSyncState.IsPrefSyncCancelled = true;
            }
        }

        public bool IsRunning()
        {
            return (!m_prefSyncState.IsPrefSyncCancelled);
        }

        public void SetPrefSyncInterval(long newTimeIntervalinSeconds)
        {
            // Seconds become milliseconds, for example 600 becomes 600000. The new value applies
            // when SyncAgain next re-arms the timer.
            m_prefSyncInterval = newTimeIntervalinSeconds * 1000;
        }

        public void Dispose()
        {
            lock (s_prefSyncLock)
            {
                if (!m_prefSyncState.IsPrefSyncCancelled)
                {
                    m_prefSyncState.IsPrefSyncCancelled = true;
                }
                if (m_timer != null)
                {
                    m_timer.Dispose(m_prefSyncDisposed);
                    m_timer = null;
                }

                m_jobQueue.Dispose();
                // Stale instances' login handlers check ReferenceEquals against this field, so
                // after this line they no longer react.
                s_syncManager = null;
            }
        }

        private SyncManager(SyncAPI syncAPI)
        {
            m_prefSyncState = new PrefSyncState();
            m_prefSyncDisposed = new ManualResetEvent(false);
            m_prefSyncInterval = GetDefaultTimeInterval();
            m_syncAPI = syncAPI;
            m_totalCount = 0;
            m_runnableCount = -1;
            m_consoleLog = false;

            m_jobQueue = JobQueue.GetJobQueue(syncAPI);

            // Each instance subscribes; only the current instance reacts to logins.
            Manager.UserHasLoggedIn += (s, e) => 
            {
                if (ReferenceEquals(s_syncManager, this))
                    RedownloadOldJobs();
            };
        }

        ~SyncManager()
        {
            // The finalizer disposes the timer if Dispose never ran.
            if (m_timer != null)
                m_timer.Dispose();
        }

        private static long GetDefaultTimeInterval()
        {
            // Default of 1800000 ms, 30 minutes, kept when the setting cannot be converted; a
            // missing setting also keeps the default.
            int prefSyncTime = 1800000;
            try
            {
                // The value is read in seconds: "900" gives 900000 ms. A non-numeric value throws
                // inside the try, gets logged, and leaves the default.
                string intervalSetting = System.Configuration.ConfigurationManager.AppSettings["ProfileRegistrationSyncIntervalInSeconds"];
                if (intervalSetting != null)
                    prefSyncTime = Convert.ToInt32(intervalSetting) * 1000;
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Debug("No PrefSync Interval found : {0}", e.Message);
            }
            return prefSyncTime;
        }

        public bool CheckRegistration()
        {
            string userGuid = m_syncAPI.GetCurrentUserID();
            // A null id means no user is logged in. Otherwise the id is remembered for the jobs
            // created in SyncCallBack.
            if (userGuid == null) //No user logged in case
            {
                return false;
            }
            else if (m_lastLoginUserId != userGuid)//New User logined
            {
                m_lastLoginUserId = userGuid;
            }

            return true;
        }


        private void SyncCallBack()
        {
            lock (s_prefSyncLock)
            {
                try
                {
                    // A tick can be queued before StopAutoSync takes the lock; this check drops
                    // such a tick without re-arming the timer.
                    if (m_prefSyncState.IsPrefSyncCancelled)
                        return;

                    List<Models.PrefAppDBEntity> prefApps = null;
                    // With no user or a null app list, the timer is re-armed and the method
                    // returns early, skipping the SyncAgain at the end, so the tick is counted
                    // once.
                    if (!CheckRegistration() || null == (prefApps = m_syncAPI.GetPrefApps()))
                    {
                        SyncAgain();
                        return;    // No registrations
                    }
                    foreach (var prefApp in prefApps)
                    {
                        IRoamingProfilePlugin plugin = null;
                        // An app is queued only if it is enabled for its product, version and
                        // project and SyncAPI also returns a plugin for it.
                        if (m_syncAPI.IsPluginEnabled(prefApp.ProductId, prefApp.ProductVersion, prefApp.ProjectId) &&
                            null != (plugin = m_syncAPI.GetPlugin(prefApp.ProductId, prefApp.ProductVersion)))
                        {
                            // The Enqueue result is not checked here.
                            m_jobQueue.Enqueue(m_syncAPI.CreateJobQueueMessage(m_lastLoginUserId, prefApp.ProductId, prefApp.ProductVersion, prefApp.ProjectId, SyncJobAction.SYNC));
                        }
                    }

                }
                catch (Exception e)
                {
                    // The failure is logged and control falls through to SyncAgain, so one failing
                    // tick does not end the schedule.
                    LoggerManager.GetLogger().Debug("The SyncCallBack threw an Exception : {0}", e.Message);
                }
                SyncAgain();
            }
        }

        /// <summary>
        /// Always runs under s_prefSyncLock, from SyncCallBack or RedownloadOldJobs. With runCount
        /// 3 it goes: tick 1 gives 3-1=2, so fire now; tick 2 gives 1, so fire now; tick 3 gives 0,
        /// so StopAutoSync runs. That makes exactly three ticks.
        /// </summary>
        private void SyncAgain()
        {
            m_totalCount++;
            if (m_runnableCount > 0)
            {
                if (m_runnableCount - m_totalCount > 0)
                {
                    m_timer.Change(0, Timeout.Infinite);
                }
                else
                {
                    StopAutoSync();
                }
            }
            else
            {
                // In interval mode, the timer fires once more after m_prefSyncInterval ms.
                m_timer.Change(m_prefSyncInterval, -1);
            }
        }


        private void LogInfoError(string log)
        {
            // Logs at error level and mirrors the text to the console when enabled.
            LoggerManager.GetLogger().Error(log);
            ConsoleLog(log);
        }

        private void LogInfoDebug(string log)
        {
            LoggerManager.GetLogger().Debug(log);
            ConsoleLog(log);
        }

        private void ConsoleLog(string log)
        {
            // The constructor sets m_consoleLog to false.
            if (m_consoleLog)
                Console.WriteLine(log);
        }
    }
}
