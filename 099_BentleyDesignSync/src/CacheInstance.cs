/*
 * Caches comparison data for one sync ID: either the instance itself or its page and index
 * position from the base location, with its hash, target sync ID and compare status.
 */
using Bentley.DesignSync.Support;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync
{
    /// <summary>
    /// Used as value in a hashlist on syncid to cache instance's hashvalue and instance itself
    /// </summary>
    class CacheInstance : InstanceLocation
    {
        /// <summary>
        /// HashValue stays null here until it is set.
        /// </summary>
        public CacheInstance (string syncID, IECInstance instance)
            : base (syncID)
        {
            Instance = instance;
        }

        public CacheInstance (string syncID, string hashValue, IECInstance instance)
            : base (syncID)
        {
            HashValue = hashValue;
            Instance = instance;
        }

        /// <summary>
        /// Position-only form: Instance stays null, so the instance is known only by page and
        /// index.
        /// </summary>
        public CacheInstance (string syncID, string hashValue, int page, int indexOnPage, string targetSyncID)
            : base (syncID, page, indexOnPage)
        {
            HashValue = hashValue;
            TargetSyncID = targetSyncID;
        }

        public string TargetSyncID { get; set; }
        public string HashValue { get; set; }
        public IECInstance Instance { get; set; }
        public CompareCache.CompareStatus Status { get; set; }
    }
}
