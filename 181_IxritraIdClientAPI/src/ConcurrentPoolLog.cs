/*
 * Data contract for a concurrent pool log record: an assignment id, pool size, email, identifier,
 * timestamp and count of active instances. DataMember Order fixes the serialized element order,
 * and ExtensionData keeps members this class does not declare so they survive a round trip.
 */
using System;
using System.Runtime.Serialization;

namespace Ixritra.Id.Client.API
{
    [DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
    public class ConcurrentPoolLog : IExtensibleDataObject
    {
        [DataMember(Order = 1)]
        public int AccountEntitlementAssignmentId { get; set; }

        [DataMember(Order = 2)]
        public int PoolSize { get; set; }

        [DataMember(Order = 3)]
        public string Email { get; set; }

        [DataMember(Order = 4)]
        public string XidIdentifier { get; set; }

        [DataMember(Order = 5)]
        public DateTime Timestamp { get; set; }

        [DataMember(Order = 6)]
        public int ActiveInstances { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Leaves every property at its default; the other constructor sets all six in one call.
        /// </summary>
        public ConcurrentPoolLog() { }
        public ConcurrentPoolLog(int accountEntitlementAssignmentId, int poolSize, string email, string xidIdentifier, DateTime timestamp, int activeInstances)
        {
            AccountEntitlementAssignmentId = accountEntitlementAssignmentId;
            PoolSize = poolSize;
            Email = email;
            XidIdentifier = xidIdentifier;
            Timestamp = timestamp;
            ActiveInstances = activeInstances;
        }
    }
}
