/*
 * Carries one alerting record pairing a master and product id with display, machine and user names
 * and a Guid id, for data-contract serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    /// <summary>
    /// DataContract makes serialization opt-in, so only DataMember properties are written or read.
    /// </summary>
    [DataContract]
    public class ChildUsageResponse
    {
        [DataMember]
        public int MasterId { get; set; }
        [DataMember]
        public int ProductId { get; set; }
        [DataMember]
        public string DisplayName { get; set; }
        [DataMember]
        public string MachineName { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public Guid ImsId { get; set; }
    }
}
