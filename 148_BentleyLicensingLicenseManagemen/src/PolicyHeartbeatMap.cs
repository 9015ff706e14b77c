/*
 * Keeps ongoing policy heartbeats in a thread-safe dictionary keyed by Guid; Remove and Clear
 * dispose what they take out, while Add and the indexer setter overwrite any entry under the same
 * key.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic; 
using System.Linq;
using Common.Logging;

namespace Bentley.Licensing.LicenseManagement
{ 
    /// <summary>
    /// PolicyHeartbeatMap holds the ongoing policy heartbeats, keyed by organization ID
    /// </summary> 
    internal class PolicyHeartbeatMap
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(PolicyHeartbeatMap));
        private ConcurrentDictionary<Guid, PolicyHeartbeat> m_container = new ConcurrentDictionary<Guid, PolicyHeartbeat>();

        public PolicyHeartbeat this[Guid key]
        {
            get
            {
                PolicyHeartbeat value;
                // A missing key yields null rather than an exception, so callers must check the
                // result.
                if (!m_container.TryGetValue(key, out value))
                {
                    return null;
                }
                return value;
            }
            set
            {
                // The update delegate ignores the old value, so setting an existing key simply
                // replaces it, as Add does.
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

        public void Clear(bool stopAll = true)
        {
            // stop all ongoing heartbeats and remove
            if (stopAll)
            {
                foreach (KeyValuePair<Guid, PolicyHeartbeat> pair in m_container)
                {
                    // Each heartbeat is disposed before the map is emptied; passing false only
                    // drops the entries without disposing them.
                    pair.Value.Dispose();
                }
            } 
            
            m_container.Clear();
        }
        public void Add(Guid key, PolicyHeartbeat value)
        {
            m_container.AddOrUpdate(key, value, (k, ov) =>
            {
                return value;
            });
        }

        public void Remove(Guid key)
        {
            PolicyHeartbeat heartbeat = null;

            m_container.TryRemove(key, out heartbeat);
            // TryRemove leaves heartbeat null when the key is absent, so removing an unknown key
            // does nothing.
            heartbeat?.Dispose();
        }

        public int Count()
        {
            return m_container.Skip(0).Count();
        }
    }
}
