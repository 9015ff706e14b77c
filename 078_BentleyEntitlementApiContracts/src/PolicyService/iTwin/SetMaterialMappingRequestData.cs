/*
 * Request to enable or disable a material mapping.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.PolicyService.iTwin
{
    public class SetMaterialMappingRequestData
    {
        [DataMember, Required]
        public string MaterialId { get; set; }

        /// <summary>
        /// A bool is never null, so Required is always met, and an omitted value reads as false.
        /// </summary>
        [Required]
        public bool Enabled { get; set; }
    }
}
