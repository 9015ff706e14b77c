/*
 * A catalog entry that maps a securable id to a product id, feature string and name, with the free
 * flag kept as text.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities.Enterprise
{
    [Serializable]
    public class GPRData
    {
        [DataMember(Name = "secId")]
        public string SecurableId { get; set; }

        [DataMember(Name = "prdctId")]
        public string ProductId { get; set; }

        [DataMember(Name = "ftrStr")]
        public string FeatureString { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "isFree")]
        public string IsFree { get; set; }

        /// <summary>
        /// Parses IsFree ignoring case. Null or non-boolean text such as "1" yields false.
        /// </summary>
        public bool InterpretIsFree()
        {
            return bool.TryParse(IsFree, out bool isFree) && isFree;
        }
    }
}
