/*
 * Holds an enterprise policy payload for DataContract serialization: the current ultimate tokens,
 * the per-project ultimate tokens, the shared common data and the certificate bytes, all supplied
 * through the constructor.
 */
using CommonModels;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    [DataContract]
    public class EnterprisePolicyDataToken
    {
        [DataMember]
        [Required]
        public EnterpriseUltimatePolicyDataToken CurrentUltimateTokens { get; private set; }

        /// <summary>
        /// Like its neighbours this property has a DataMember attribute, so it is included in
        /// DataContract serialization.
        /// </summary>
        [DataMember]
        public List<EnterpriseUltimateProjectsToken> ProjectUltimatesTokens { get; private set; }

        /// <summary>
        /// This is the only member with a public setter, so callers can replace it after
        /// construction.
        /// </summary>
        [DataMember]
        [Required]
        public EnterprisePolicyCommonDataToken CommonDataToken { get; set; }

        [DataMember]
        [Required]
        public byte[] CertificateBytes { get; private set; }


        /// <summary>
        /// Stores each argument as given, with no null checks, since Required takes effect only
        /// when a DataAnnotations validator runs. The list and the array are kept by reference, so
        /// later changes the caller makes to them show up in this token.
        /// </summary>
        public EnterprisePolicyDataToken(
            EnterpriseUltimatePolicyDataToken currentUltimateTokens,
            List<EnterpriseUltimateProjectsToken> projectUltimatesTokens,
            EnterprisePolicyCommonDataToken commonDataToken,
            byte[] certificateBytes)
        {
            CurrentUltimateTokens = currentUltimateTokens;
            ProjectUltimatesTokens = projectUltimatesTokens;
            CommonDataToken = commonDataToken;
            CertificateBytes = certificateBytes;
        }
    }
}
