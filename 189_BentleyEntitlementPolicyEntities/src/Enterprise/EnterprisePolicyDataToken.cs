/*
 * Token form of EnterprisePolicyData: the ultimate's contract tokens and the common-data tokens,
 * plus raw certificate bytes. Only CommonDataToken can be replaced after construction.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities.Enterprise
{
    [DataContract]
    public class EnterprisePolicyDataToken
    {
        [DataMember]
        [Required]
        public EnterpriseUltimatePolicyDataToken CurrentUltimateTokens { get; private set; }

        [DataMember]
        [Required]
        public EnterprisePolicyCommonDataToken CommonDataToken { get; set; }

        /// <summary>
        /// The constructor stores the caller's array reference, not a copy.
        /// </summary>
        [DataMember]
        [Required]
        public byte[] CertificateBytes { get; private set; }

        public EnterprisePolicyDataToken(EnterpriseUltimatePolicyDataToken currentUltimateTokens,
                                         EnterprisePolicyCommonDataToken commonDataToken, byte[] certificateBytes)
        {
            CurrentUltimateTokens = currentUltimateTokens;
            CommonDataToken = commonDataToken;
            CertificateBytes = certificateBytes;
        }
    }
}
