/*
 * Links a product and feature string to a master id. EnterprisePolicyCommonData.GetSels filters
 * these by the requested securables.
 */
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities.Enterprise
{
    public class ChildMasterRelation
    {
        [DataMember(Name = "msterId")]
        public int MasterId { get; set; }

        [DataMember(Name = "prdctId")]
        public string ProductId { get; set; }

        [DataMember(Name = "ftrStr")]
        public string FeatureString { get; set; }

        [DataMember(Name = "msterRqrd")]
        public int MasterRequired { get; set; }
    }
}
