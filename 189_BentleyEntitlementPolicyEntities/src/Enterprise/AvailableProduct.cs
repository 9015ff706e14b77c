/*
 * Combines a licensing Contract with a catalog GPRData entry to describe one product available to
 * a customer. GetAvailableProduct finds the catalog entry whose SecurableId matches the
 * contract's. It passes that entry's name, product id, feature string and free flag to the
 * constructor. The constructor copies every other field from the contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities.Enterprise
{
    public class AvailableProduct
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

        [DataMember(Name = "prdName")]
        public string ProductName { get; set; }

        [DataMember(Name = "lcsnMod")]
        public string LicensingMode { get; set; }

        [DataMember(Name = "lcsTyp")]
        public string LicenseType { get; set; }

        [DataMember(Name = "subDtTm")]
        public DateTimeOffset? SubscriptionEndDateTime { get; set; }

        [DataMember(Name = "qty")]
        public int? Quantity { get; set; }

        [DataMember(Name = "isFree")]
        public bool IsFree { get; set; }

        public AvailableProduct() { }

        public AvailableProduct(Contract contract, string prdName, string productId, string featureString, bool isFree)
        {
            UltimateSAPId = contract.UltimateSAPId;
            UltimateCountryId = contract.UltimateCountryId;
            CountryISO = contract.CountryISO;
            SecurableId = contract.SecurableId;
            ProductId = productId; // could be empty if not found
            FeatureString = featureString; //could be empty if not found
            LicensingMode = contract.LicensingMode;
            LicenseType = contract.LicenseType;
            SubscriptionEndDateTime = contract.SubscriptionEndDateTime;
            Quantity = contract.Quantity;
            ProductName = prdName; //could be empty if not found
            IsFree = isFree;
        }

        public static AvailableProduct GetAvailableProduct(Contract contract, List<GPRData> gprDatas)
        {
            // Matching ignores case and takes the first hit, so duplicate SecurableIds in gprDatas
            // resolve to the earliest entry. For example, contract "ABC" matches a catalog entry
            // "abc".
            GPRData gprData = gprDatas.FirstOrDefault(g => g.SecurableId.Equals(contract.SecurableId, StringComparison.InvariantCultureIgnoreCase));

            // With no match, ProductName becomes an empty string, ProductId and FeatureString stay
            // null, and IsFree is false.
            return new AvailableProduct(contract, gprData?.Name ?? string.Empty, gprData?.ProductId, gprData?.FeatureString, gprData?.InterpretIsFree() ?? false);
        }
    }
}
