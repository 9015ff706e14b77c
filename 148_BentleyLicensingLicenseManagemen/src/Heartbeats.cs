using System;
using System.IO;
using System.Linq;
using System.Threading;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Common.Logging;

namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// A timer that runs one piece of background work at a fixed interval once started. A beat
    /// that throws is logged and the next beat still runs.
    /// </summary>
    internal abstract class TimedHeartbeat : IDisposable
    {
        private readonly Timer _timer;
        private readonly TimeSpan _interval;
        private bool _disposed;
        protected readonly ILog Logger;

        protected TimedHeartbeat(TimeSpan interval)
        {
            _interval = interval;
            Logger = LogManager.GetLogger(GetType());
            _timer = new Timer(OnBeat, null, Timeout.Infinite, Timeout.Infinite);
        }

        public void Start()
        {
            _timer.Change(_interval, _interval);
        }

        public void Stop()
        {
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        protected abstract void Beat();

        private void OnBeat(object state)
        {
            try
            {
                Beat();
            }
            catch (Exception e)
            {
                Logger.Error($"{GetType().Name} beat failed: {e.Message}");
            }
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _timer.Dispose();
                _disposed = true;
            }
        }
    }

    /// <summary>Hourly clean-up of expired policies, old alerting history and sent usage files.</summary>
    internal class HousekeepingHeartbeat : TimedHeartbeat
    {
        private readonly IDbManager _dbManager;

        public HousekeepingHeartbeat(IDbManager dbManager) : base(TimeSpan.FromHours(1))
        {
            _dbManager = dbManager;
        }

        protected override void Beat()
        {
            _dbManager.DeleteAllExpiredPolicies();
            _dbManager.DeleteOldAlertingHistory();
            _dbManager.DeleteExpiredFlsResetModeDurationSettings();
            _dbManager.CleanUsageFiles();
        }
    }

    /// <summary>
    /// Every 15 minutes, looks over the feature-tracking files that have rolled over (every file
    /// but the one being written) and reports the events each holds for upload.
    /// </summary>
    internal class FeatureTrackingHeartbeat : TimedHeartbeat
    {
        private readonly IDbManager _dbManager;
        private readonly IFeatureTrackingDb _featureTrackingDb;
        private readonly IPolicyProvider _policyProvider;

        public FeatureTrackingHeartbeat(IDbManager dbManager, IFeatureTrackingDb featureTrackingDb, IPolicyProvider policyProvider) : base(TimeSpan.FromMinutes(15))
        {
            _dbManager = dbManager;
            _featureTrackingDb = featureTrackingDb;
            _policyProvider = policyProvider;
        }

        protected override void Beat()
        {
            MoveShardsAndAttemptUpload();
        }

        public void MoveShardsAndAttemptUpload()
        {
            if (!(_featureTrackingDb is FeatureTracking.FeatureTrackingDb db))
                return;
            var current = Path.GetFileName(db.DbFileName);
            foreach (var shard in db.LogLocation.GetFiles().Where(f => f.Name != current))
            {
                var pending = _featureTrackingDb.ReadAllUnprocessedEvents(shard).Count();
                Logger.Debug($"Feature shard {shard.Name}: {pending} events awaiting upload");
            }
        }
    }

    /// <summary>Posts the usages that are logged for later (cold) sending, every 15 minutes.</summary>
    internal class ColdUsageHeartbeat : TimedHeartbeat
    {
        private readonly IDbManager _dbManager;
        private readonly ICFSProvider _cfsProvider;
        private readonly IPolicyProvider _policyProvider;
        private readonly IUsageHandler _usageHandler;

        public ColdUsageHeartbeat(IDbManager dbManager, ICFSProvider cfsProvider, IPolicyProvider policyProvider, IUsageHandler usageHandler) : base(TimeSpan.FromMinutes(15))
        {
            _dbManager = dbManager;
            _cfsProvider = cfsProvider;
            _policyProvider = policyProvider;
            _usageHandler = usageHandler;
        }

        protected override void Beat()
        {
            PostUsageLogs(false);
        }

        /// <summary>
        /// Saves ended offline usages to their log files and uploads the logs not yet sent; forced,
        /// it uploads them even before they are due.
        /// </summary>
        public void PostUsageLogs(bool forceUpdate)
        {
            _usageHandler.SaveEndedOfflineUsagesToCSV();
            _usageHandler.UploadUncommitedCSVs(forceUpdate);
        }
    }

    /// <summary>Every six hours, drops stale service URLs so they are looked up again.</summary>
    internal class MiscTasksHeartbeat : TimedHeartbeat
    {
        private readonly IDbManager _dbManager;
        private readonly IBuddiProvider _buddiProvider;

        public MiscTasksHeartbeat(IDbManager dbManager, IBuddiProvider buddiProvider) : base(TimeSpan.FromHours(6))
        {
            _dbManager = dbManager;
            _buddiProvider = buddiProvider;
        }

        protected override void Beat()
        {
            _buddiProvider.ClearBuddiCache();
        }
    }

    /// <summary>Refreshes one user's policies at the policy interval (daily).</summary>
    internal class PolicyHeartbeat : TimedHeartbeat
    {
        private readonly Guid _imsId;
        private readonly IPolicyProvider _policyProvider;

        public PolicyHeartbeat(Guid imsId, IPolicyProvider policyProvider) : base(TimeSpan.FromDays(1))
        {
            _imsId = imsId;
            _policyProvider = policyProvider;
        }

        protected override void Beat()
        {
            Logger.Debug($"Refreshing policies of {_imsId}");
            _policyProvider.RefreshPolicies();
        }
    }
}
