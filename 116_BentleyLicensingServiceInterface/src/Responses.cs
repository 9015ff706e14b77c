/*
 * Defines serializable records for product, checkout, peek and batch license queries. ProductInfo
 * can be built from a Product and copies its identifying fields. ProductInfo and Checkout
 * lowercase FeatureString on set, as Product does. PeekEntitlementInfo and BatchLicenseInfo keep
 * their Features string exactly as given.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.Licensing.ServiceInterface.V1
{
    [DataContract]
    public class ProductInfo
    {
        /// <summary>
        /// Leaves every property at its default value.
        /// </summary>
        public ProductInfo()
        {
        }

        /// <summary>The product's id, name, version and feature string.</summary>
        public ProductInfo(Product product)
        {
            // Only these four fields are copied; ImsId, the dates, the flags and Username keep
            // their defaults, and a null product throws NullReferenceException here.
            ProductId = product.Id;
            ProductName = product.Name;
            ProductVersion = product.Version;
            // Goes through the lowercasing setter again, which leaves an already lowercase value
            // unchanged.
            FeatureString = product.FeatureString;
        }

        [DataMember]
        public Guid ImsId { get; set; }

        [DataMember]
        public String ProductName { get; set; }

        [DataMember]
        public int ProductId { get; set; }

        [DataMember]
        public String ProductVersion { get; set; }

        private String _featureString;

        [DataMember]
        public String FeatureString { get { return _featureString; } set { _featureString = value?.ToLowerInvariant(); } }

        [DataMember]
        public DateTime ExpirationDate { get; set; }

        /// <summary>
        /// LastUpdateTime and the bool? fields can be null, unlike ExpirationDate and
        /// OfflineRemaining, which always hold a DateTime.
        /// </summary>
        [DataMember]
        public DateTime? LastUpdateTime { get; set; }

        [DataMember]
        public bool? Reserved { get; set; }

        /// <summary>
        /// Pairs a LicenseType value with a string; the property has the same name as the type it
        /// wraps.
        /// </summary>
        [DataMember]
        public Tuple<LicenseType, String> LicenseType { get; set; }

        [DataMember]
        public int Access { get; set; }

        [DataMember]
        public bool? AllowedOffline { get; set; }

        [DataMember]
        public DateTime OfflineRemaining { get; set; }

        [DataMember]
        public String Username { get; set; }

        [DataMember]
        public int AlertingStatus { get; set; }

        [DataMember]
        public LicenseStatus LastLicenseStatus { get; set; }
    }


    public class Checkout
    {
        /// <summary>
        /// Backing field written only through FeatureString's lowercasing setter.
        /// </summary>
        private String _featureString;

        [DataMember]
        public Guid ImsId { get; set; }

        [DataMember]
        public int ProductId { get; set; }

        [DataMember]
        public String ProductName { get; set; }

        [DataMember]
        public String FeatureString { get { return _featureString; } set { _featureString = value?.ToLowerInvariant(); } }

        [DataMember]
        public String PolicyJwt { get; set; }

        [DataMember]
        public DateTime ExpirationDate { get; set; }

        [DataMember]
        public String Version { get; set; }

        [DataMember]
        public String Machine { get; set; }

        [DataMember]
        public bool CappedPractitioner { get; set; }

        [DataMember]
        public Guid PractitionerId { get; set; }
    }


    [DataContract]
    public class PeekEntitlementInfo
    {
        [DataMember]
        public int ProductId { get; set; }

        /// <summary>
        /// A plain string with no lowercasing, unlike the FeatureString properties.
        /// </summary>
        [DataMember]
        public string Features { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public LicenseType LicenseType { get; set; }
    }
    
    [DataContract]
    public class BatchLicenseInfo
    {
        [DataMember]
        public int ProductId { get; set; }

        [DataMember]
        public string Features { get; set; }

        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// LicenseStatus and LicenseType are plain ints here, whereas PeekEntitlementInfo and
        /// ProductInfo use typed fields.
        /// </summary>
        [DataMember]
        public int LicenseStatus { get; set; }

        [DataMember]
        public Guid usageId { get; set; }

        [DataMember]
        public int LicenseType { get; set; }
    }
}
