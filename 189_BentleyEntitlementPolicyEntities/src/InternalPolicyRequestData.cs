/*
 * Request data that can name the user by email or by id, either optional.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    [DataContract]
    public class InternalPolicyRequestData : RequestData
    {
        [DataMember]
        public String UserEmail { get; set; }

        [DataMember]
        public Guid? UserId { get; set; }
    }
}
