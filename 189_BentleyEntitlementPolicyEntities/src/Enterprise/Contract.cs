/*
 * One licensing contract for an ultimate account. It is held in EnterpriseUltimatePolicyData and
 * copied into AvailableProduct, and its members are serialized under short names.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities.Enterprise
{
    [Serializable]
    public class Contract
    {
        [DataMember(Name = "ultSpId")]
        public string UltimateSAPId { get; set; }

        [DataMember(Name = "ultCntrId")]
        public string UltimateCountryId { get; set; }

        [DataMember(Name = "cntrIso")]
        public string CountryISO { get; set; }

        [DataMember(Name = "secId")]
        public string SecurableId { get; set; }

        [DataMember(Name = "prdctId")]
        public string ProductId { get; set; }

        [DataMember(Name = "ftrStr")]
        public string FeatureString { get; set; }

        [DataMember(Name = "lcsnMod")]
        public string LicensingMode { get; set; }

        [DataMember(Name = "lcsTyp")]
        public string LicenseType { get; set; }

        /// <summary>
        /// A contract with a null end date never counts as active, because the lifted &gt;=
        /// comparison in GetActiveContracts is false for null.
        /// </summary>
        [DataMember(Name = "subDtTm")]
        public DateTimeOffset? SubscriptionEndDateTime { get; set; }

        [DataMember(Name = "qty")]
        public int? Quantity { get; set; }
    }
}
