/*
 * Extends Entitlement with an optional principal id. The copying constructor lifts an existing
 * Entitlement into this shape without changing the base type.
 */
using System;
using System.Runtime.Serialization;


namespace Bentley.Entitlement.PolicyEntities
{
    /// <summary>
    /// Entitlement definition; maps to a single license to a product
    /// </summary>
    public class EntitlementV4 : Entitlement
    {
        /// <summary>
        /// Copies the given entitlement's fields onto a new instance and attaches the principal id,
        /// which may be null.
        /// </summary>
        public EntitlementV4(Entitlement entitlement, Guid? principalId)
        {
            this.ExpiresOn = entitlement.ExpiresOn;
            this.FeatureString = entitlement.FeatureString;
            this.LicenseStatus = entitlement.LicenseStatus;
            this.ProductId = entitlement.ProductId;
            this.ProductName = entitlement.ProductName;
            this.Quantity = entitlement.Quantity;
            this.Version = entitlement.Version;
            this.PrincipalId = principalId;
        }

        /// <summary>
        /// Leaves every field at its default, with PrincipalId null.
        /// </summary>
        public EntitlementV4() { }

        /// <summary>
        /// Principal Identifier
        /// </summary>
        [DataMember]
        public Guid? PrincipalId { get; set; }
    }
    
}
