/*
 * Identifies a product by id, with a feature string that defaults to empty instead of null.
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Bentley.Entitlement.PolicyEntities
{
    public class ProductKey
    {
        [Required]
        [DataMember]
        public int ProductId { get; set; }

        [DataMember]
        public string FeatureString { get; set; } = string.Empty;
    }
}
