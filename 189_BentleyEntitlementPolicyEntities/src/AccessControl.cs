using System;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    /// <summary>
    /// Access control information
    /// </summary>
    public class AccessControl
    {
        /// <summary>
        /// Identifier for the principal 
        /// </summary>
        [DataMember]
        public Guid PrincipalId { get; set; }

        /// <summary>
        /// Identifier that can be used to externally reference this securable.   
        /// </summary>
        [DataMember]
        public Guid SecurableId { get; set; }

        /// <summary>
        /// Product Identifier 
        /// </summary>
        [DataMember]
        public int ProductId { get; set; }

        /// <summary>
        /// Feature String 
        /// </summary>
        [DataMember]
        public string FeatureString { get; set; }

        /// <summary>
        /// Version 
        /// </summary>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Product Name 
        /// </summary>
        [DataMember]
        public string ProductName { get; set; }

        /// <summary>
        /// License Status 
        /// </summary>
        [DataMember]
        public LicenseStatus LicenseStatus { get; set; }

        /// <summary>
        /// Expiration Date
        /// </summary>
        [DataMember]
        public DateTime ExpiresOn { get; set; }
    }
}
