/*
 * A product and feature string that a client asks about, with validation rules. LicensedSecurable
 * adds nothing to it.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    [DataContract]
    public class RequestedSecurable
    {
        /// <summary>
        /// ProductId must be at least 1; zero or a negative value fails validation with "Invalid
        /// ProductId".
        /// </summary>
        [DataMember]
        [Required]
        [Range(1, int.MaxValue, ErrorMessage = "Invalid ProductId")]
        public int ProductId { get; set; }

        [DataMember]
        [Required(AllowEmptyStrings = true)]
        public string FeatureString { get; set; }

        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// A null count is left out of the serialized output.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? ActiveCheckoutCount { get; set; }
    }

    public class LicensedSecurable : RequestedSecurable
    {
    }
}
