/*
 * Token form of EnterprisePolicyCommonData: the GPR attribute values appear as a list of strings
 * and the Part as a single string. GPRDatasTokens stays publicly settable, while only the
 * constructor sets PartToken.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    public class EnterprisePolicyCommonDataToken
    {
        [DataMember]
        [Required]
        public List<string> GPRDatasTokens { get; set; }

        [DataMember]
        [Required]
        public string PartToken { get; private set; }

        public EnterprisePolicyCommonDataToken(List<string> gprDatasTokens, string partToken)
        {
            GPRDatasTokens = gprDatasTokens;
            PartToken = partToken;
        }
    }
}
