using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// Represents API contract for managing a PrincipalSecurableQualifier (adding or deleting)
    /// </summary>
    [DataContract]
    public class PrincipalSecurableQualifierRequestDataV2
    {
        /// <summary>
        /// Gets or Sets Principal Id
        /// </summary>
        [DataMember]
        public Guid? PrincipalId { get; set; }

        /// <summary>
        /// Gets or Sets Securable Id
        /// </summary>
        [DataMember]
        public Guid? SecurableId { get; set; }

        /// <summary>
        /// Gets or Sets Qualifier Id
        /// </summary>
        [Required]
        [DataMember]
        public Guid QualifierId { get; set; }

        /// <summary>
        /// Gets or Sets Qualifier Value OverrideValue
        /// </summary>
        [Required]
        [DataMember]
        public string OverrideValue { get; set; }

        /// <summary>
        /// Action (Add - 1 or Delete - 2)
        /// </summary>
        [Required]
        [DataMember]
        public int Action { get; set; }

        /// <summary>
        /// Descriptions for the Qualifier Override
        /// </summary>
        [DataMember]
        public List<CustomMessage> CustomMessages { get; set; } = null;

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public void Validate()
        {
            // [Required] on OverrideValue rejects null and empty strings; QualifierId and Action
            // are value types, so [Required] never fails for them and Action is not range checked
            // here.
            Validator.ValidateObject(this, new ValidationContext(this));
        }

        /// <summary>
        /// Tries to validate the properties of the provided instance based on the validation attribute included in its type definition.
        /// </summary>
        /// <param name="results">List of validations results to be populated.</param>
        /// <returns>true if all the properties are valid; otherwise, false.</returns>
        public bool TryValidate(List<ValidationResult> results)
        {
            // Only [Required] attributes run because validateAllProperties is not passed;
            // PrincipalId and SecurableId may both be null and still pass.
            return Validator.TryValidateObject(this, new ValidationContext(this), results);
        }
    }

    /// <summary>
    /// RequestData for qualifier for deleting qualifier setting using ultimate data
    /// </summary>
    [DataContract]
    public class PrincipalSecurableQualifierUltimateRequestData : PrincipalSecurableQualifierRequestDataV2
    {
        /// <summary>
        /// Ultimate Id 
        /// </summary>
        [DataMember]
        public string UltimateSAPId { get; set; }

        /// <summary>
        /// Ultimate country Id to take precedence over SAPID
        /// </summary>
        [DataMember]
        public Guid? UltimateReferenceId { get; set; }
    }

    /// <summary>
    /// V4 specific Contract for managing a PrincipalSecurableQualifier (adding or deleting)
    /// </summary>
    [DataContract]
    public class PrincipalSecurableQualifierRequestDataV4 : PrincipalSecurableQualifierRequestDataV2
    {
        /// <summary>
        /// Sap Ultimate Id
        /// </summary>
        [DataMember]
        public string UltimateSAPId { get; set; }
    }
}
