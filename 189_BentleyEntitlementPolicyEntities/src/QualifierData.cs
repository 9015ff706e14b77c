/*
 * A set of qualifiers identified by a GUID, with the time the set was last updated.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    [DataContract]
    public class QualifierData
    {
        [DataMember]
        public Guid QualifierId { get; set; }

        [DataMember]
        public DateTime LastUpdatedOn { get; set; }

        [DataMember]
        public List<Qualifier> Qualifiers { get; set; }
    }
}
