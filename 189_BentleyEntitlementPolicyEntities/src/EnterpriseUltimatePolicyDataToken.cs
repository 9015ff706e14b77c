/*
 * Token form of EnterpriseUltimatePolicyData: the contracts become a list of strings, while
 * UltimateId and CountryIso stay as plain values. There is no expiry member, so ExpiresOn is not
 * carried in this form.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    public class EnterpriseUltimatePolicyDataToken
    {
        [DataMember]
        [Required]
        public List<string> ContractsTokens { get; set; }

        [DataMember]
        [Required]
        public long UltimateId { get; private set; }

        [DataMember]
        [Required]
        public string CountryIso { get; private set; }

        public EnterpriseUltimatePolicyDataToken(
            List<string> contractsTokens,
            long ultimateId,
            string countryIso)
        {
            ContractsTokens = contractsTokens;
            UltimateId = ultimateId;
            CountryIso = countryIso;
        }

    }
}
