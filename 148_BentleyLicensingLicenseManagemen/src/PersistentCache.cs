/*
 * Keeps string values in the database settings, each under a prefixed key next to a second setting
 * that holds its UTC expiry. SaveString writes both settings and records the key in memory.
 * GetString returns the value only while the stored expiry is still ahead. ResetCache deletes the
 * settings for the keys recorded in memory, which are only those saved through this instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;

namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// A cache kept in the licensing database's settings, so entries outlive the service. Each
    /// entry is stored with its expiry; an expired entry reads as missing.
    /// </summary>
    public class PersistentCache : ICache
    {
        /// <summary>
        /// A key such as "token" is stored as the value setting "Cache.token" and the expiry
        /// setting "Cache.token.Expires".
        /// </summary>
        private const string KeyPrefix = "Cache.";
        private const string ExpirySuffix = ".Expires";
        private readonly IDbManager _dbManager;
        /// <summary>
        /// Holds the keys saved through this instance, each once, and also serves as the lock
        /// object. It starts empty and is not read back from the database.
        /// </summary>
        private readonly List<string> _keys = new List<string>();

        public PersistentCache(IDbManager dbManager)
        {
            _dbManager = dbManager;
        }

        public string GetString(string cacheKey)
        {
            var expires = _dbManager.QuerySetting(KeyPrefix + cacheKey + ExpirySuffix, null);
            // A missing, unparsable or past expiry reads as a miss, and the value setting is then
            // never queried. RoundtripKind keeps the "o" text's UTC kind, so the comparison with
            // UtcNow holds. For example, an entry saved at 12:00Z with a five-minute ttl reads as
            // null from 12:05:00Z on.
            if (expires == null || !DateTime.TryParse(expires, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var expiry) || expiry <= DateTime.UtcNow)
                return null;
            return _dbManager.QuerySetting(KeyPrefix + cacheKey, null);
        }

        public void SaveString(string cacheKey, string value, TimeSpan ttl)
        {
            lock (_keys)
            {
                if (!_keys.Contains(cacheKey))
                    _keys.Add(cacheKey);
            }
            _dbManager.SaveSetting(KeyPrefix + cacheKey, value);
            // The "o" round-trip format keeps the Z marker and full precision, which the parse in
            // GetString relies on.
            _dbManager.SaveSetting(KeyPrefix + cacheKey + ExpirySuffix, DateTime.UtcNow.Add(ttl).ToString("o", CultureInfo.InvariantCulture));
        }

        /// <summary>Drops the entries saved through this cache and returns their keys.</summary>
        public List<string> ResetCache()
        {
            lock (_keys)
            {
                // Works on a copy so the keys can be returned after the list is cleared. The lock
                // stays held while deleting, so a concurrent SaveString waits.
                var removed = new List<string>(_keys);
                foreach (var key in removed)
                {
                    _dbManager.DeleteSetting(KeyPrefix + key);
                    _dbManager.DeleteSetting(KeyPrefix + key + ExpirySuffix);
                }
                _keys.Clear();
                return removed;
            }
        }
    }
}
