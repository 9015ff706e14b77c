using System;
using System.Xml.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// This API contract is used to list ultimate details for 
    /// SAP id used by SELECT FREE. 
    /// </summary>
    [Serializable]
    [ProtoBuf.ProtoContract]
    public class UltimateCountry
    {
        /// <summary>
        /// Gets or sets SAP ultimate id.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public string UltimateId { get; set; }

        /// <summary>
        /// Gets or sets country ISO code. 
        /// </summary>
        [ProtoBuf.ProtoMember(2)]
        public string CountryISO { get; set; }

        /// <summary>
        /// Gets or sets Ultimate country Id. 
        /// </summary>
        [ProtoBuf.ProtoMember(3)]
        public Guid UltimateCountryId { get; set; }
    }
}
