using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// Represents API contract for managing a PrincipalSecurableRelationshipKind
    /// </summary>
    [DataContract]
    public class PrincipalSecurableRequestData
    {

        /// <summary>
        /// Gets or Sets Principal Id
        /// </summary>
        [DataMember]
        [Required]
        public Guid PrincipalId { get; set; }

        /// <summary>
        /// Gets or Sets Securable Id
        /// </summary>
        [DataMember]
        [Required]
        public Guid SecurableId { get; set; }

        /// <summary>
        /// Access Kind Override
        /// </summary>
        [DataMember]
        [Required]
        [Range(1, 3, ErrorMessage = "Invalid Access Kind Override")]
        public int AccessKindOverride { get; set; }

        /// <summary>
        /// Action (Add - 1 or Remove - 2 or AddOrUpdate - 3)
        /// </summary>
        [DataMember]
        [Required]
        public int Action { get; set; }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public void Validate()
        {
            // validateAllProperties is set to true so that the Range(1, 3) on AccessKindOverride
            // is enforced in addition to [Required].
            Validator.ValidateObject(this, new ValidationContext(this), true);
        }

        /// <summary>
        /// Tries to validate the properties of the provided instance based on the validation attribute included in its type definition.
        /// </summary>
        /// <param name="results">List of validations results to be populated.</param>
        /// <returns>true if all the properties are valid; otherwise, false.</returns>
        public bool TryValidate(List<ValidationResult> results)
        {
            // validateAllProperties is true, so an AccessKindOverride of 0 or 9 returns false;
            // Action has no range attribute at all, so callers must check its 1 to 3
            // values themselves.
            return Validator.TryValidateObject(this, new ValidationContext(this), results, true);
        }
    }

    /// <summary>
    /// Represents API contract for managing a PrincipalSecurableRelationshipKind with ultimate data
    /// </summary>
    [DataContract]
    public class PrincipalSecurableUltimateRequestData : PrincipalSecurableRequestData
    {
        /// <summary>
        /// Ultimate Id 
        /// </summary>
        [DataMember]
        public string UltimateSAPId { get; set; }

        /// <summary>
        /// Country Iso
        /// </summary>
        [DataMember]
        public string CountryISO { get; set; }

        /// <summary>
        /// Ultimate country Id to take precedence over SAPID
        /// </summary>
        [DataMember]
        public Guid? UltimateReferenceId { get; set; }

        /// <summary>
        /// Organization Id
        /// </summary>
        [DataMember]
        public Guid? OrganizationId { get; set; }
    }


    /// <summary>
    /// V4 specific data for adding override
    /// </summary>
    [DataContract]
    public class PrincipalSecurableRequestDataV4 : PrincipalSecurableRequestData
    {
        /// <summary>
        /// Ultimate Id
        /// </summary>
        [DataMember]
        public string UltimateSAPId { get; set; }

        /// <summary>
        /// Country ISO
        /// </summary>
        [DataMember]
        public string CountryISO { get; set; }
    }
}
