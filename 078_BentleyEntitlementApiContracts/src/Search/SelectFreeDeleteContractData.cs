using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// Contract for SELECT FREE delete operation status
    /// </summary>
    public class SelectFreeDeleteContractData
    {
        /// <summary>
        /// True if more records can be deleted
        /// </summary>
        [DataMember]
        public bool MoreRecordsMayExists { get; set; }

        /// <summary>
        /// Actual number of deleted records
        /// </summary>
        [DataMember]
        public int DeletedRecordCount { get; set; }
    }
}
