/*
 * A requested securable extended with trial settings, whether and when the trial expires, and its
 * securable id and product name.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    [DataContract]
    public class TrialSecurable : RequestedSecurable
    {
        [DataMember]
        public int DefaultTrialPeriod { get; set; }

        [DataMember]
        public int TrialEntitlementDuration { get; set; }

        [DataMember]
        public bool TrialExpired { get; set; }

        [DataMember]
        public DateTime TrialExpirationDate { get; set; }

        [DataMember]
        public string SecurableId { get; set; }

        [DataMember]
        public string ProductName { get; set; }
    }
}
