using System.Collections.Generic;

namespace Bentley.DesignSync
{
    /// <summary>
    /// This is a helper class to define the Location of the instance as a combination of in which
    /// page it exists and what is the index on the page.
    /// </summary>
    internal class InstanceLocation : IEqualityComparer<InstanceLocation>
    {
        public string SyncID { get; set; }
        public int IndexOnPage { get; set; }
        public int Page { get; set; }
        
 
        public InstanceLocation(string syncID)
        {
            SyncID = syncID;
        }

        public InstanceLocation(string syncID,int page, int indexOnPage)
        {
            SyncID = syncID;
            IndexOnPage = indexOnPage;
            Page = page;
        }

        #region IEqualityComparer<InstanceLocation> Members

        public bool Equals(InstanceLocation x, InstanceLocation y)
        {
            // Both arguments are assumed non-null. A null SyncID on both sides counts as equal.
            return x.SyncID == y.SyncID;
        }

        public int GetHashCode(InstanceLocation obj)
        {
            // GetHashCode throws when SyncID is null.
            return obj.SyncID.GetHashCode();
        }

        #endregion
    }
}
