using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Bentley.Entitlement.PolicyEntities
{
    /// <summary>
    /// Grants a principal one kind of access to a securable until ExpiresOn. IsSEL carries no
    /// DataMember, so it is left out of data contract serialization while the other members are
    /// written.
    /// </summary>
    [DataContract]
    public class ACL
    {
        /// <summary>
        /// Identifier for this ACL
        /// </summary>
        [DataMember]
        public Guid PrincipalId { get; set; }

        /// <summary>
        /// Identifier for the securable
        /// </summary>
        [DataMember]
        public Guid SecurableId { get; set; }

        /// <summary>
        /// Access kind of this ACL.
        /// </summary>
        [DataMember]
        public AccessKind AccessKind { get; set; }

        /// <summary>
        /// Expiration Date
        /// </summary>
        [DataMember]
        public DateTime ExpiresOn { get; set; }

        /// <summary>
        /// QualifierOverrides
        /// </summary>
        [DataMember]
        public List<ACLQualifierOverrides> QualifierOverrides { get; set; }

        /// <summary>
        /// IsSEL
        /// </summary>
        public bool? IsSEL { get; set; }
    }
    /// <summary>
    /// Adds the override type to an ACL. It inherits all ACL members and their serialization rules.
    /// </summary>
    public class ACLDetail : ACL
    {
        /// <summary>
        /// Override Type
        /// </summary>
        [DataMember]
        public String AccessOverrideType { get; set; }
    }
}
