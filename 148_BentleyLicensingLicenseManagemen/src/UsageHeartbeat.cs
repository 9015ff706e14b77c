/*
 * Runs a timer-driven heartbeat that reads live active usages from the database, posts them
 * through the usage handler, and then deletes expired live usages. The timer is created disarmed.
 * Start arms it with the configured interval, Stop disarms it, and Update can change its period.
 * Each tick goes through OnBeat into PostUsageLogs, which runs under a static lock and compares
 * the time against a static last-beat value shared by every instance. When three minutes or more
 * have passed since the last beat, the beat counts as skipped: the license manager is notified,
 * and usages since that last beat are fetched.
 */
using ApplicationSettings = Bentley.Licensing.Client.API.Utils.ApplicationSettings;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using Bentley.Cloud.ThickClient.Util;

namespace Bentley.Licensing.LicenseManagement
{
    internal class UsageHeartbeat : IDisposable
    {
        private static readonly ILog s_logger = LogManager.GetLogger<UsageHeartbeat>();

        private Timer m_timerTask;

        /// <summary>
        /// Fallback of one minute, in TimeSpan.Parse format, used when the heartbeat setting is
        /// absent.
        /// </summary>
        private readonly string DEFAULT_USAGE_HEARTBEAT = "00:01:00";

        private TimeSpan UsageHeartbeatInterval
        {
            get
            {
                // The setting is read again on every access. A value that cannot be parsed makes
                // TimeSpan.Parse throw out of Start.
                return TimeSpan.Parse(ApplicationSettings.GetSetting(ConfigurationSettingKeys.DEFAULT_HOT_USAGE_TRACKING_HEARTBEAT, DEFAULT_USAGE_HEARTBEAT));
            }
        }


        private IDictionary<Guid, int> m_failedUploadCounts = new Dictionary<Guid, int>();

        public UsageHeartbeat(IDbManager dbManager, IPolicyProvider policyProvider, IMachineConfigResolver machineConfigResolver, IUsageHandler usageHandler)
        {
            _dbManager = dbManager;
            _policyProvider = policyProvider;
            _machineConfigResolver = machineConfigResolver;
            _usageHandler = usageHandler;

            // Because s_lastBeat is static, building any instance resets the shared last-beat time
            // to now, so the first beat is not treated as skipped.
            s_lastBeat = DateTime.UtcNow;

            // A due time and period of -1 (Timeout.Infinite) keep the timer disarmed until Start.
            m_timerTask = new System.Threading.Timer(OnBeat, null, -1, -1);
        }

        /// <summary>
        /// Timer callback. A beat that throws is logged, as an exception left on a pool thread
        /// ends the process; a direct call of PostUsageLogs still throws to its caller.
        /// </summary>
        private void OnBeat(object state)
        {
            try
            {
                PostUsageLogs(state);
            }
            catch (Exception ex)
            {
                s_logger.Error("Usage heartbeat failed", ex);
            }
        }

        private static DateTime s_lastBeat = DateTime.MinValue;

        private static readonly object postLock = new object();
        /// <summary>
        /// Posts one beat. The lock keeps overlapping beats serial, so the skip check and the
        /// update of s_lastBeat happen together.
        /// </summary>
        internal void PostUsageLogs(object state)
        {
            lock (postLock)
            {
                var skip = false;
                var currentTime = DateTime.UtcNow;
                s_logger.TraceFormat("{0} last beat: {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, s_lastBeat);
                // 180000 miliseconds = 3 minutes
                if (s_lastBeat != DateTime.MinValue && DateTime.UtcNow - TimeSpan.FromMinutes(3) >= s_lastBeat)
                {
                    //skipping
                    s_logger.Trace("Beat skipped");
                    // Example: the last beat was at 10:00 and this tick comes at 10:04. The gap of
                    // 4 minutes is at least 3, so the beat is marked skipped.
                    skip = true;

                    LicenseManager.GetManager().NotifyUsageSkipped(s_lastBeat);
                }

                // A skipped beat fetches usages since the last beat rather than the default live
                // set.
                var usages = skip ? _dbManager.GetLiveActiveUsages(s_lastBeat) : _dbManager.GetLiveActiveUsages();
                //update the last beat
                s_lastBeat = DateTime.UtcNow;
                // s_lastBeat is already updated at this point, so if posting throws, the next beat
                // measures its gap from this attempt.
                _usageHandler.PostMultipleUsages(usages);

                // currentTime was captured before the fetch and post, so the expiry cutoff is the
                // moment the beat started.
                _usageHandler.DeleteExpiredLiveUsages(currentTime);
            }
        }

        public void Start()
        {
            currentInterval = (int)UsageHeartbeatInterval.TotalMilliseconds;
            // The due time equals the period, so the first beat fires one full interval after
            // Start.
            m_timerTask.Change(currentInterval, currentInterval);
        }

        public void Stop()
        {
            m_timerTask.Change(-1, -1);
        }

        public void Update(TimeSpan time)
        {
            // A configured setting overrides the argument, so the caller's time applies only when
            // the setting is missing.
            if (ApplicationSettings.Exists(ConfigurationSettingKeys.DEFAULT_HOT_USAGE_TRACKING_HEARTBEAT))
            {
                time = TimeSpan.Parse(ApplicationSettings.GetSetting(ConfigurationSettingKeys.DEFAULT_HOT_USAGE_TRACKING_HEARTBEAT, DEFAULT_USAGE_HEARTBEAT));
            }

            // Zero or negative intervals are ignored. An unchanged interval does not call Change,
            // which would otherwise restart the countdown.
            if (currentInterval != (int)time.TotalMilliseconds && time.TotalMilliseconds > 0)
            {
                m_timerTask.Change((int)time.TotalMilliseconds, (int)time.TotalMilliseconds);
                currentInterval = (int)time.TotalMilliseconds;
            }
        }

        private bool disposed = false;
        private int currentInterval;
        private readonly IDbManager _dbManager;
        private readonly IPolicyProvider _policyProvider;
        private readonly IMachineConfigResolver _machineConfigResolver;
        private readonly IUsageHandler _usageHandler;

        private void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops, so the timer is disposed only once.
            if (!disposed)
            {
                if (disposing)
                {
                    m_timerTask.Dispose();
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
