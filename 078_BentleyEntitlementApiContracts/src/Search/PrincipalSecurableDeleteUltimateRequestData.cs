using System;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// PrincipalSecurableDeleteRequestData with ultimate fields
    /// </summary>
    [DataContract]
    public class PrincipalSecurableDeleteUltimateRequestData : PrincipalSecurableDeleteRequestData
    {
        /// <summary>
        /// Ultimate Id 
        /// </summary>
        [DataMember]
        public string UltimateSAPId { get; set; }

        /// <summary>
        /// Country ISO
        /// </summary>
        [DataMember]
        public string CountryISO { get; set; }

        /// <summary>
        /// Ultimate country Id to take precedence over SAPID
        /// </summary>
        [DataMember]
        public Guid? UltimateReferenceId { get; set; }
    }

    /// <summary>
    /// V4 specific data for deleting qualifier override
    /// </summary>
    [DataContract]
    public class PrincipalSecurableDeleteRequestDataV4 : PrincipalSecurableDeleteRequestData
    {
        /// <summary>
        /// Ultimate Id
        /// </summary>
        [DataMember]
        public string UltimateSAPId { get; set; }

        /// <summary>
        /// Country ISO
        /// </summary>
        [DataMember]
        public string CountryISO { get; set; }
    }
}
