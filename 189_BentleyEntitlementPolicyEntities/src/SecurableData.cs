/*
 * Describes one securable product, with its qualifier overrides and quantity.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    [Serializable]
    [DataContract]
    public class SecurableData
    {
        [DataMember]
        public Guid SecurableId { get; set; }

        [DataMember]
        public int ProductId { get; set; }

        [DataMember]
        public string ProductName { get; set; }

        [DataMember]
        public string FeatureString { get; set; }

        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// IsFree and Message have no DataMember attribute, so the data contract serializer leaves
        /// them out of this DataContract class.
        /// </summary>
        public string IsFree { get; set; }

        [DataMember]
        public int MasterId { get; set; }

        [DataMember]
        public List<PolicyEntities.ACLQualifierOverrides> QualifierOverrides { get; set; }

        public string Message { get; set; }

        [DataMember]
        public int Quantity { get; set; }
    }
}
