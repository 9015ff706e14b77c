/*
 * Carries a web entitlement result: policy creation and expiry times, user data, metadata pairs
 * and the list of entitlements, with no validation of its own.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    [DataContract]
    public class WebEntitlement
    {
        [DataMember]
        public DateTime PolicyCreatedOn { get; set; }

        [DataMember]
        public DateTime PolicyExpiresOn { get; set; }

        [DataMember]
        public UserData UserData { get; set; }

        [DataMember]
        public IDictionary<string, string> MetaData { get; set; }
      
        [DataMember]
        public List<Entitlement> Entitlements { get; set; }
    }
}
