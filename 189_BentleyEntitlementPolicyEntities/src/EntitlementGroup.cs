using System;
using System.Runtime.Serialization;


namespace Bentley.Entitlement.PolicyEntities
{
    /// <summary>
    /// Entitlement Group
    /// </summary>
    [DataContract]
    public class EntitlementGroup
    {
        /// <summary>
        /// Identifier
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Name of the group
        /// </summary>
        [DataMember]
        public String Name { get; set; }
    }
}
