using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// Represents API contract for deleting a PrincipalSecurableRelationshipKind
    /// </summary>
    [DataContract]
    public class PrincipalSecurableDeleteRequestData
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
        /// Validates this instance.
        /// </summary>
        public void Validate()
        {
            // Throws ValidationException on the first failure; with only property-level
            // attributes, [Required] on a Guid always passes because a non-nullable Guid is never
            // null, even Guid.Empty.
            Validator.ValidateObject(this, new ValidationContext(this));
        }

        /// <summary>
        /// Tries to validate the properties of the provided instance based on the validation attribute included in its type definition.
        /// </summary>
        /// <param name="results">List of validations results to be populated.</param>
        /// <returns>true if all the properties are valid; otherwise, false.</returns>
        public bool TryValidate(List<ValidationResult> results)
        {
            // Without validateAllProperties set to true only [Required] is checked; returns false
            // and appends to results instead of throwing, so results must not be null.
            return Validator.TryValidateObject(this, new ValidationContext(this), results);
        }
    }
}
