/*
 * Maps Guid keys to lists of Product in a ConcurrentDictionary behind a small dictionary-like API.
 * Reading a missing key through the indexer stores an empty list and returns it, so a read can add
 * an entry. The setter and Add both insert or overwrite, and lists are handed out directly, so
 * callers share them.
 */
using Bentley.Licensing.Common;
using Bentley.Licensing.CloudServices.Interfaces;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;

namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// PreFetchProductMap is thread safe data structure
    /// </summary>
    internal class PreFetchProductMap
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(PolicyHeartbeatMap));
        private ConcurrentDictionary<Guid, List<Product>> m_container = new ConcurrentDictionary<Guid, List<Product>>();

        public List<Product> this[Guid key]
        {
            get
            {
                List<Product> value;
                // Checking first avoids allocating a list when the key already exists.
                if (!m_container.TryGetValue(key, out value))
                {
                    value = new List<Product>();
                    // If another thread stored a list first, that list is kept and returned, so the
                    // two threads hold the same list.
                    value = m_container.GetOrAdd(key, value);
                }

                return value;
            }

            set
            {
                // Any existing list is replaced because the update delegate ignores the old value.
                m_container.AddOrUpdate(key, value, (k, ov) => value);
            }
        }

        public bool ContainsKey(Guid key)
        {
            return m_container.Keys.Contains(key);
        }

        public void Clear()
        {
            m_container.Clear();
        }

        public void Add(Guid key, List<Product> value)
        {
            // A duplicate key overwrites the stored list rather than throwing.
            m_container.AddOrUpdate(key, value, (k, ov) => value);
        }

        public void Remove(Guid key)
        {
            List<Product> value = null;
            // Removing an absent key does nothing.
            m_container.TryRemove(key, out value);
        }

        public int Count()
        {
            // Counts by enumerating the entries, so concurrent changes during the count may or may
            // not be included.
            return m_container.Skip(0).Count();
        }
    }
}
