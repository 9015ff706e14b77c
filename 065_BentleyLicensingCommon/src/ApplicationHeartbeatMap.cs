/*
 * Keeps a thread-safe map from Guid keys to heartbeat entries. Each entry wraps a periodic timer
 * task that repeatedly runs a caller-supplied usage update action and logs each run. The map
 * disposes the entries it removes through Remove or Clear, but not the entries it replaces through
 * the indexer or Add. An entry's timer task is created in its constructor but is started only by
 * an explicit Start call, and Dispose releases it once.
 */
using Bentley.Cloud.ThickClient.Util;
using Common.Logging;
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace Bentley.Licensing.Common
{
    public class ApplicationHeartbeatMap
    {
        ConcurrentDictionary<Guid, ApplicationHeartbeatMapEntry> m_container = new ConcurrentDictionary<Guid, ApplicationHeartbeatMapEntry>();
        static readonly ILog s_logger = LogManager.GetLogger(typeof(ApplicationHeartbeatMap));
    	
	    public ApplicationHeartbeatMapEntry this[Guid key]
        {
            get
            {
                ApplicationHeartbeatMapEntry entry;
                // Returns null instead of throwing when the key is absent.
                return m_container.TryGetValue(key, out entry) ? entry : null;
            }
            set
            {
                // Inserts the entry or overwrites the existing one, exactly as Add does.
                m_container.AddOrUpdate(key, value, (k, ov) => value);
            }
        }

        public bool ContainsKey(Guid key)
        {
            return m_container.Keys.Contains(key);
        }

        public void Clear(bool stopAll = true)
        {
            // With stopAll false, the entries are dropped from the map without being disposed, so
            // their timer tasks are left to whoever still holds them.
            if (stopAll)
            {
                foreach (var entry in m_container)
                {
                    entry.Value.Dispose();
                }
            }
            m_container.Clear();
        }

        public void Add(Guid key, ApplicationHeartbeatMapEntry value)
        {
            m_container.AddOrUpdate(key, value, (k, ov) => value);
        }

        public bool Remove(Guid key)
        {
            ApplicationHeartbeatMapEntry val;
            var ret = m_container.TryRemove(key, out val);
            // Disposes only an entry that this call actually removed. A missing key returns false
            // and disposes nothing.
            if (ret && val != null)
            {
                val.Dispose();
            }
            return ret;
        }

        public int Count()
        {
            // Counts by enumerating the dictionary's current contents.
            return m_container.Skip(0).Count();
        }
    }

    public class ApplicationHeartbeatMapEntry : IDisposable
    {
        int _productId;
        String _productName;
        Guid _usageGuid;
        PeriodicTimerTask _periodicTimerTask;
        TimeSpan _updateInterval = TimeSpan.FromMinutes(1);

        private bool disposed = false;

        ILog _logger = LogManager.GetLogger<ApplicationHeartbeatMapEntry>();

        public ApplicationHeartbeatMapEntry(int productId, String productName, Guid usageGuid, Action usageUpdateCall, TimeSpan updateInterval)
        {
            _productId = productId;
            _productName = productName;
            _usageGuid = usageGuid;
            _updateInterval = updateInterval;
            // The callback skips the update when cancellation has already been requested, so a
            // timer that is being stopped does not run one more usage update.
            _periodicTimerTask = new PeriodicTimerTask(_updateInterval, (cancel) =>
            {
                if (cancel.IsCancellationRequested)
                    return;

                usageUpdateCall();
                _logger.Debug("Heartbeat Entry ({0} ({1}), {2}): usage end time updated.", _productName, _productId, _usageGuid.ToString());
            });
        }

        public void Start()
        {
            _periodicTimerTask.Start();
        }
        public void Stop()
        {
            _periodicTimerTask.Stop();
        }
        private void Dispose(bool disposing)
        {
            // The flag turns repeated Dispose calls into no-ops, so the timer task is disposed at
            // most once.
            if (!this.disposed)
            {
                if (disposing)
                {
                    _periodicTimerTask.Dispose();
                }
                this.disposed = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
