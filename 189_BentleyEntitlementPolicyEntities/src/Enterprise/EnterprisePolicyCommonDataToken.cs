/*
 * String-token counterpart of EnterprisePolicyCommonData: one token for the GPR list and one for
 * the part. Only GPRDatasToken has a public setter.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities.Enterprise
{
    public class EnterprisePolicyCommonDataToken
    {

        [DataMember]
        [Required]
        public string GPRDatasToken { get; set; }

        [DataMember]
        [Required]
        public string PartToken { get; private set; }

        public EnterprisePolicyCommonDataToken(string gprDatasToken, string partToken)
        {
            GPRDatasToken = gprDatasToken;
            PartToken = partToken;
        }
    }
}
