using System;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    /// <summary>
    /// Entitlement definition; maps to a single license to a product
    /// </summary>
    public class Entitlement
    {
        /// <summary>
        /// Product identifier
        /// </summary>
        [DataMember]
        public int ProductId { get; set; }

        /// <summary>
        /// Feature String
        /// </summary>
        [DataMember]
        public string FeatureString { get; set; }

        /// <summary>
        /// Product Name
        /// </summary>
        [DataMember]
        public string ProductName { get; set; }

        /// <summary>
        /// License State
        /// </summary>
        [DataMember]
        public string LicenseStatus { get; set; }

        /// <summary>
        /// Quantity
        /// </summary>
        [DataMember]
        public int Quantity { get; set; }

        /// <summary>
        /// Indicates when this entitlements expires
        /// </summary>
        [DataMember]
        public DateTime ExpiresOn { get; set; }

        /// <summary>
        /// Product version
        /// </summary>
        [DataMember]
        public string Version { get; set; }
        /// <summary>
        /// Usage Type
        /// </summary>
        [DataMember]
        public string UsageType { get; set; }
    }
}
