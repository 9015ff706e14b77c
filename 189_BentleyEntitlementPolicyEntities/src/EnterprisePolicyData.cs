/*
 * Bundles an enterprise's policy: the current ultimate's contracts, the per-project ultimates each
 * tied to its project ids, and the shared common data.
 */
using CommonModels;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    public class EnterprisePolicyData
    {
        [DataMember]
        [Required]
        public EnterpriseUltimatePolicyData CurrentUltimate { get; private set; }

        [DataMember]
        [Required]
        public List<EnterpriseUltimateProjects> ProjectUltimates { get; private set; }

        /// <summary>
        /// Unlike the other two members this has a public setter, so the common data can be swapped
        /// after construction.
        /// </summary>
        [DataMember]
        [Required]
        public EnterprisePolicyCommonData CommonData { get; set; }


        public EnterprisePolicyData(EnterpriseUltimatePolicyData currentUltimateData, List<EnterpriseUltimateProjects> projectUltimates, EnterprisePolicyCommonData commonData)
        {
            CurrentUltimate = currentUltimateData;
            ProjectUltimates = projectUltimates;
            CommonData = commonData;
        }
    }
}
