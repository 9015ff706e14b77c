/*
 * A Qualifier that also carries an integer MessageId, serialized as a data member.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    [Serializable]
    [DataContract]
    public class ACLQualifierOverrides : Qualifier
    {
        [DataMember]
        public int MessageId { get; set; }
    }
}
