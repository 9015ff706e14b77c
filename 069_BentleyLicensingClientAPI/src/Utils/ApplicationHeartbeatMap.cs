/*
 * Keeps one periodic heartbeat per usage Guid in a thread-safe dictionary. Each
 * ApplicationHeartbeatMapEntry wraps a PeriodicTimerTask. Once Start is called, that task
 * repeatedly runs the caller's usage-update action at the given interval and logs a debug line.
 * The constructor does not call Start, so callers build an entry, add it and then start it. The
 * map disposes entries it lets go of: Remove disposes the removed entry, and Clear disposes every
 * entry unless stopAll is false.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Common.Logging;
using Bentley.Licensing.Common;

namespace Bentley.Licensing.Client.API.Utils
    {
    public class ApplicationHeartbeatMap
        {
        private readonly ConcurrentDictionary<Guid, ApplicationHeartbeatMapEntry> m_container = new ConcurrentDictionary<Guid, ApplicationHeartbeatMapEntry>();

        /// <summary>
        /// Reading a missing key returns null instead of throwing. Assigning inserts or overwrites,
        /// and an overwritten entry is dropped from the map without being disposed.
        /// </summary>
        public ApplicationHeartbeatMapEntry this[Guid key]
            {
            get
                {
                ApplicationHeartbeatMapEntry val;
                if (!m_container.TryGetValue(key, out val))
                    {
                    return null;
                    }
                else
                    return val;
                }

            set
                {
                m_container.AddOrUpdate(key, value, (k, ov) =>
                    {
                        return value;
                    });
                }
            }

        public bool ContainsKey(Guid key)
            {
            return m_container.Keys.Contains(key);
            }

        /// <summary>
        /// With stopAll false the entries are only forgotten and stay undisposed, so the caller
        /// must dispose them. The default true disposes each one before emptying the map.
        /// </summary>
        public void Clear(bool stopAll = true)
            {
            if (stopAll)
                {
                foreach (KeyValuePair<Guid, ApplicationHeartbeatMapEntry> entry in m_container)
                    {
                    entry.Value.Dispose();
                    }
                }

            m_container.Clear();
            }

        /// <summary>
        /// Same upsert as the indexer setter: a duplicate key replaces the stored entry, and the
        /// old entry is not disposed.
        /// </summary>
        public void Add(Guid key, ApplicationHeartbeatMapEntry value)
            {
            m_container.AddOrUpdate(key, value, (k, ov) =>
                {
                    return value;
                });
            }

        public bool Remove(Guid key)
            {
            ApplicationHeartbeatMapEntry val;
            // TryRemove leaves val null when the key is absent, so the null check skips disposal
            // and false is returned.
            var result = m_container.TryRemove(key, out val);
            if (val != null)
                {
                val.Dispose();
                }

            return result;
            }

        public int Count()
            {
            // Counts by enumerating the stored pairs rather than reading the dictionary's Count
            // property.
            return m_container.Skip(0).Count();
            }
        }

//....................................................................................
// Main container class for periodic heart beat signaling
public   class ApplicationHeartbeatMapEntry : IDisposable
        {
        private int _productId;
        private string _productName;
        private Guid _usageGuid;
        private TimeSpan _updateInterval = TimeSpan.FromMinutes(1);        // default 1 min
        private PeriodicTimerTask _periodicTimerTask;
        private ILog s_logger = new ApiLogger();

        public ApplicationHeartbeatMapEntry(int productId, string productName, Guid usageGuid,
            Action usageUpdateCall, TimeSpan updateInterval)
            {
            _productId = productId;
            _productName = productName;
            _usageGuid = usageGuid;
            _updateInterval = updateInterval;

            _periodicTimerTask = new PeriodicTimerTask(_updateInterval, cancel => 
                {
                    // A requested cancellation skips both the update call and its log line for
                    // that tick.
                    if (cancel.IsCancellationRequested)
                        return;

                    usageUpdateCall(); s_logger.Debug($"Heartbeat Entry ({_productName} ({_productId}), {_usageGuid}): usage end time updated.");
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

//  Private implementation section
        private bool disposed = false;
            /// <summary>
            /// The disposed flag turns every call after the first into a no-op, so the timer task
            /// is disposed at most once.
            /// </summary>
            void Dispose(bool disposing)
            {
            if (!this.disposed)
                {
                if (disposing)
                    {
                    _periodicTimerTask.Dispose();
                    }

                disposed = true;
                }
            }
        #region IDisposable implementation

        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }
        #endregion
        }
}
