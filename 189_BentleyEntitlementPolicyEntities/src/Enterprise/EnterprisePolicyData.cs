/*
 * Pairs the current ultimate's contracts with the shared common data, so both can be filtered by
 * requested securables through one object.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities.Enterprise
{
    public class EnterprisePolicyData
    {
        [DataMember]
        [Required]
        public EnterpriseUltimatePolicyData CurrentUltimate { get; private set; }

        [DataMember]
        [Required]
        public EnterprisePolicyCommonData CommonData { get; set; }

        public EnterprisePolicyData(EnterpriseUltimatePolicyData currentUltimateData, EnterprisePolicyCommonData commonData)
        {
            CurrentUltimate = currentUltimateData;
            CommonData = commonData;
        }
    }
}
