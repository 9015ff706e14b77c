/*
 * Runs a recurring background sync of the user's local project share folder. A single shared
 * manager owns a one-shot System.Threading.Timer whose callback raises start and stop events
 * around one sync run, all under a shared lock so runs never overlap. Each run needs a token,
 * which is requested only after a successful login and a Buddi URL lookup. The run reads optional
 * limits from app settings and passes everything to SyncProjectsHandler.Handle with logging and
 * notification callbacks. After the run, SyncAgain re-arms the timer for the configured interval
 * until Stop or Dispose discards the timer.
 */
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.ProjectShareSync.Properties;
using Bentley.Connect.Client.ProjectShareSync.Sync;
using Bentley.Discovery.Buddi.Client;
using Common.Logging;
using System;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Bentley.Connect.Client.ProjectShareSync
{
    /// <summary>
    /// The constructor is private, so the only way to get an instance is
    /// GetProjectShareSyncManager, which also creates both static lock objects before any instance
    /// method can use them.
    /// </summary>
    public sealed class ProjectShareSyncManager
    {
        static readonly private ILog s_logger = LogManager.GetLogger(typeof(ProjectShareSyncManager));

        /// <summary>
        /// Runs as a one-shot timer with an infinite period, re-armed after each run; it is null
        /// whenever the manager is stopped.
        /// </summary>
        private Timer               m_timer;
        /// <summary>
        /// Means a schedule is active (set by Start, cleared by Stop and Dispose), not that a run
        /// is in progress; IsSyncActive answers that.
        /// </summary>
        bool                        m_syncIsRunning;
        private bool                m_consoleLog;
        private static ProjectShareSyncManager s_projectShareSyncManager = null;

        /// <summary>
        /// Held for the whole of each sync run; IsSyncActive probes it to see whether a run is
        /// underway.
        /// </summary>
        private static object       s_projectShareSyncLock;
        /// <summary>
        /// Serializes Start, Stop, Dispose and forced SyncCall so timer creation and disposal never
        /// interleave.
        /// </summary>
        private static object       s_projectShareSyncStartStopLock;

        public delegate void OnSyncStartEvent(object sender, EventArgs args);
        public delegate void OnSyncStopEventEvent(object sender, EventArgs args);

        public event OnSyncStartEvent startSyncEvent;
        public event OnSyncStopEventEvent stopSyncEvent;

        #region Public Methods

        /// <summary>
        /// After Dispose clears the instance, the next call builds a new manager, while the
        /// existing lock objects are reused.
        /// </summary>
        public static ProjectShareSyncManager GetProjectShareSyncManager()
        {
            if (s_projectShareSyncManager == null)
                s_projectShareSyncManager = new ProjectShareSyncManager();

            if (s_projectShareSyncStartStopLock == null)
                s_projectShareSyncStartStopLock = new Object();
            if (s_projectShareSyncLock == null)
                s_projectShareSyncLock = new Object();
            return s_projectShareSyncManager;
        }

        public bool IsSyncRunning()
        {
            return m_syncIsRunning;
        }

        public bool IsSyncActive()
        {
            // With no timeout this never blocks; if the lock was free it is released at once and
            // the method reports false. Monitor is reentrant, so a thread already inside a run
            // also gets false.
            bool lockAcquired = Monitor.TryEnter(s_projectShareSyncLock);
            if (lockAcquired)
                Monitor.Exit(s_projectShareSyncLock);

            return !lockAcquired;
        }

        /// <summary>
        /// Handlers run on a thread-pool task, so the sync does not wait for them and a handler
        /// exception stays inside that task. The start and stop tasks are independent, so their
        /// handlers are not ordered against each other or against the run.
        /// </summary>
        private void CallStartSyncEvent(EventArgs args)
        {
            Task.Run(() =>
            {
                // The subscriber list is read when the task runs, not when this method is called.
                Delegate[] delegates = startSyncEvent?.GetInvocationList();

                if (delegates == null)
                    return;

                delegates.ForEach(del => del.DynamicInvoke(this, args));
            });
        }

        private void CallStopSyncEvent(EventArgs args)
        {
            Task.Run(() =>
            {
                Delegate[] delegates = stopSyncEvent?.GetInvocationList();

                if (delegates == null)
                    return;

                delegates.ForEach(del => del.DynamicInvoke(this, args));
            });
        }


        public void Start()
        {

            lock (s_projectShareSyncStartStopLock)
            {

                if (m_syncIsRunning == false)
                {
                    m_syncIsRunning = true;

                    // A due time of 0 fires the first run immediately on a pool thread; Infinite
                    // means later runs come only from SyncAgain.
                    if (m_timer == null)
                        m_timer = new Timer(
                                                 (_) => SyncCallBackBase(),
                                                            null,
                                                            0,
                                                            Timeout.Infinite);
                    else
                        m_timer.Change(0, Timeout.Infinite);

                }
            }
        }

        /// <summary>
        /// Runs on the caller's thread and waits if a timer run holds the sync lock. The forced
        /// path also holds the start/stop lock for the whole run, so Start and Stop block until it
        /// ends. Because the run ends in SyncAgain, a manual call also pushes the next timed run a
        /// full interval later.
        /// </summary>
        public void SyncCall(bool forceFully = false)
        {
            if (forceFully)
            {
                lock (s_projectShareSyncStartStopLock)
                {
                    bool isRunning = m_syncIsRunning;
                    m_syncIsRunning = true;
                    SyncCallBackBase();
                    m_syncIsRunning = isRunning;
                }
            }
            else
            {
                SyncCallBackBase();
            }
        }

        /// <summary>
        /// A run already in progress finishes; its SyncAgain then finds no timer or catches the
        /// disposal.
        /// </summary>
        public void Stop()
        {
            lock (s_projectShareSyncStartStopLock)
            {
                m_syncIsRunning = false;
                if (m_timer != null)
                {
                    m_timer.Dispose();
                    m_timer = null;
                }
            }
        }

        public void Dispose()
        {
            lock (s_projectShareSyncStartStopLock)
            {
                m_syncIsRunning = false;
                if (m_timer != null)
                {
                    m_timer.Dispose();
                    m_timer = null;
                }
                // Clearing the instance makes the next GetProjectShareSyncManager call build a
                // fresh manager.
                s_projectShareSyncManager = null;
            }
        }

        public static string GetPathOfShareFolder()
        {
            return UserConfiguration.GetLocalShareFolderPath();
        }
        #endregion

        #region Private Methods

        private ProjectShareSyncManager()
        {
            m_syncIsRunning = false;
            // This is the only place the flag is assigned, so console output stays on.
            m_consoleLog = true; // Default value
        }

        ~ProjectShareSyncManager()
        {
            if (m_timer != null)
                m_timer.Dispose();
        }

        /// <summary>
        /// The setting is in minutes. For example, 15 gives 900000 ms, while 3, or a missing or
        /// unreadable setting, gives one hour.
        /// </summary>
        private static long GetDefaultTimeInterval()
        {
            int sec = 3600000; // 1 hour
            try
            {
                int tmSec = Bentley.Cloud.ThickClient.Util.ApplicationSettings.GetIntSetting("SyncFrequency");

                if (tmSec < 5)
                    sec = 3600000; // 1 hour
                else
                    sec = tmSec * 60000;

            }
            catch (Exception ex)
            {
                s_logger.DebugFormat("No ProjectShare Sync Interval found : {0}", ex.Message);
            }
            return sec;
        }

        private bool LogonCredentialsAvailable()
        {
            try
            {
                // Any failure counts as not logged in, so the run is skipped and rescheduled
                // rather than aborted.
                return Manager.GetManager().UserLoginSucceeded;
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat(String.Format("AuthenticationManager.LogonCredentialsAvailable() threw an error: {0}", e.Message));

                return false;
            }
        }

        // Calls Buddi to get the URL used to access the ProjectShare
        // web server, without leading or trailing slashes. If any errors
        // occur, returns null.
        private string GetBuddiUrl()
        {
            try
            {
                if (!LogonCredentialsAvailable()) return null;

                string projectShareUrl = URLManager.GetProjectShareURL();
                LogInfoDebug("ProjectShare: Buddi returned " + projectShareUrl);
                return projectShareUrl.Trim(new[] { '/' });
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat(String.Format("AuthenticationManager.GetBuddiUrl() threw an error: {0}", e.Message));
                return null;
            }
        }

        private string GetToken()
        {
            string projectShareUrl = GetBuddiUrl();
            if (projectShareUrl == null) return null;

            // The delegate is invoked at once; an exception from it is not caught here and reaches
            // SyncCallBack's handler, which still reschedules.
            var token = Manager.GetManager().UserManager.CreateTokenRequestDelegate(projectShareUrl)();
            return token;

        }

        private void SyncCallBackBase()
        {
            // SyncCallBack takes the same lock again, which Monitor allows on the same thread;
            // that inner lock also guards any direct caller.
            lock (s_projectShareSyncLock)
            {
                CallStartSyncEvent(EventArgs.Empty);
                SyncCallBack();
                CallStopSyncEvent(EventArgs.Empty);
            }
        }


        private void SyncCallBack()
        {
            lock (s_projectShareSyncLock)
            {
                try
                {
                    //get Authentication tocken
                    var token = GetToken();
                    // With no login or URL, the run is skipped, and returning here avoids the
                    // second SyncAgain at the end.
                    if (token == null)
                    {
                        SyncAgain();
                        return;
                    }

                    LogInfoDebug("ProjectShare Sync running");

                    bool useDownloadFileThrottler = global::Bentley.Cloud.ThickClient.Util.ApplicationSettings.GetBoolSetting("EnableDFT");

                    string path = GetPathOfShareFolder();
                    string localDbPath = UserConfiguration.GetLocalDbPath();

                    // Get optional sync cloud enforced limit configuration settings
                    var limits = new Limits();

                    string syncSingleFileSizeLimit = ConfigurationManager.AppSettings["SyncSingleFileSizeLimit"];
                    if (!string.IsNullOrEmpty(syncSingleFileSizeLimit))
                    {
                        limits.SingleFileSizeLimit = Convert.ToInt64(syncSingleFileSizeLimit);
                        LogInfoDebug("SingleFileSizeLimit changed to " + syncSingleFileSizeLimit);
                    }

                    string syncFoldersPerProjectLimit = ConfigurationManager.AppSettings["SyncFoldersPerProjectLimit"];
                    if (!string.IsNullOrEmpty(syncFoldersPerProjectLimit))
                    {
                        limits.FoldersPerProjectLimit = Convert.ToInt32(syncFoldersPerProjectLimit);
                        LogInfoDebug("FoldersPerProjectLimit changed to " + syncFoldersPerProjectLimit);
                    }

                    string syncProjectFileSizeLimit = ConfigurationManager.AppSettings["SyncProjectFileSizeLimit"];
                    if (!string.IsNullOrEmpty(syncProjectFileSizeLimit))
                    {
                        limits.ProjectFileSizeLimit = Convert.ToInt64(syncProjectFileSizeLimit);
                        LogInfoDebug("ProjectFileSizeLimit changed to " + syncProjectFileSizeLimit);
                    }

                    // The URL passed here is fetched again without trimming; the trimmed one
                    // served only for the token request.
                    SyncProjectsHandler.Handle(token,
                                                Manager.GetManager().UserManager.UserId,
                                                path,
                                                localDbPath,
                                                URLManager.GetProjectShareURL(),
                                                useDownloadFileThrottler,
                                                limits,
                                                LogInfoDebug,
                                                NotificationHandler);

                }
                catch (Exception ex)
                {
                    LogInfoError("ProjectShare: The SyncCallBack threw an Exception : " + ex.Message);
                }

                // Reached after success or a caught exception, so a failing run does not end the
                // schedule.
                SyncAgain();

            }
        }

        private void SyncAgain()
        {
            // Copying the field means a concurrent Stop that sets it to null cannot cause a null
            // dereference between the check and Change.
            Timer timer = m_timer;
            if (timer != null)
            {
                try
                {
                    timer.Change(GetDefaultTimeInterval(), Timeout.Infinite);
                }
                catch (ObjectDisposedException)
                {
                    // Stop or Dispose released the timer; nothing further is scheduled.
                }
            }
        }

        private void LogInfoError(string log)
        {
            s_logger.Error(log);
            ConsoleLog(log);
        }

        private void LogInfoDebug(string log)
        {
            s_logger.Debug(log);
            ConsoleLog(log);
        }


        /// <summary>
        /// Called per project. A Failure stat takes precedence, sends the error notification and
        /// skips the change check. Otherwise any listed counter above zero, e.g. FilesDownloaded =
        /// 2, sends one change notification; if all seven are zero or absent, nothing is sent.
        /// </summary>
        private void NotificationHandler(SyncStatistics stats, string projectName)
        {
            if (stats.HasStat("Failure"))
            {
                // send system message
                Bentley.Connect.Client.Framework.Manager.GetManager().SendNotificationMessage(Resources.NotificationTitle, String.Format(Resources.NotificationWithError, projectName));
                return;
            }

            bool changes = ((stats.HasStat("FilesDeleted") && stats.GetStat("FilesDeleted") > 0)
                            || (stats.HasStat("FoldersDeleted") && stats.GetStat("FoldersDeleted") > 0)
                            || (stats.HasStat("FoldersCreated") && stats.GetStat("FoldersCreated") > 0)
                            || (stats.HasStat("FilesMoved") && stats.GetStat("FilesMoved") > 0)
                            || (stats.HasStat("RootFoldersMoved") && stats.GetStat("RootFoldersMoved") > 0)
                            || (stats.HasStat("RootFoldersDeleted") && stats.GetStat("RootFoldersDeleted") > 0)
                            || (stats.HasStat("FilesDownloaded") && stats.GetStat("FilesDownloaded") > 0));

            if (changes)
            {
                // send system message
                Bentley.Connect.Client.Framework.Manager.GetManager().SendNotificationMessage(Resources.NotificationTitle, String.Format(Resources.NotificationChanges, projectName));
            }

            return;
        }

        private void ConsoleLog(string log)
        {
            // Only log to the console if enabled
            if (m_consoleLog)
                Console.WriteLine(log);
        }

        #endregion
    }

    public static class UserConfiguration
    {
        public static string GetLocalShareFolderPath()
        {
            // Resolves to a Share folder directly under the user profile directory.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Share");
        }

        public static string GetLocalDbPath()
        {
            // Path.Combine with three parts nests two fixed subfolders under the local application
            // data folder.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Bentley", "ProjectShareSync");
        }
    }
}
