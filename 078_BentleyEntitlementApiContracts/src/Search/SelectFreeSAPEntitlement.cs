using System;
using System.Xml.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// This API contract is used to list entitlements for a SELECT FREE 
    /// SAP id. 
    /// </summary>
    [Serializable]
    [ProtoBuf.ProtoContract]
    public class SelectFreeSAPEntitlement
    {
        /// <summary>
        /// Gets or sets SAP ultimate id.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public string UltimateSAPId { get; set; }

        /// <summary>
        /// Gets or sets country ISO code. 
        /// </summary>
        [ProtoBuf.ProtoMember(2)]
        public string CountryISO { get; set; }

        /// <summary>
        /// Gets or sets country Id. 
        /// </summary>
        [ProtoBuf.ProtoMember(3)]
        public Guid UltimateCountryId { get; set; }

        /// <summary>
        /// Gets or sets eCommerce product ID.
        /// </summary>
        [ProtoBuf.ProtoMember(4)]
        public string ProductID { get; set; }

        /// <summary>
        /// Gets or sets feature string. 
        /// </summary>
        [ProtoBuf.ProtoMember(5)]
        public string FeatureString { get; set; }

        /// <summary>
        /// Gets or sets guid used by get associated applications and also in policy service.
        /// </summary>
        [ProtoBuf.ProtoMember(6)]
        public Guid SecurableId { get; set; }

        /// <summary>
        /// Gets or sets contract type.
        /// </summary>
        [ProtoBuf.ProtoMember(7)]
        public string ContractType { get; set; }

        /// <summary>
        /// Gets or sets license type.
        /// </summary>
        [ProtoBuf.ProtoMember(8)]
        public string LicenseType { get; set; }
    }
}
