using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// Represents API contract to delete custom message(s)
    /// </summary>
    [DataContract]
    public class ResetQualifierCustomMessage
    {
        /// <summary>
        /// Gets or Sets Principal Id
        /// </summary>
        [DataMember]
        public Guid PrincipalId { get; set; }

        /// <summary>
        /// Gets or Sets Message Override Ids
        /// </summary>
        [DataMember]
        public List<Guid> MessageOverrideIds { get; set; }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public void Validate()
        {
            // No validation attributes are declared here, so this never throws; a null or empty
            // MessageOverrideIds and an empty PrincipalId pass.
            Validator.ValidateObject(this, new ValidationContext(this));
        }

        /// <summary>
        /// Tries to validate the properties of the provided instance based on the validation attribute included in its type definition.
        /// </summary>
        /// <param name="results">List of validations results to be populated.</param>
        /// <returns>true if all the properties are valid; otherwise, false.</returns>
        public bool TryValidate(List<ValidationResult> results)
        {
            // Always returns true and leaves results untouched for this type, because no property
            // carries a validation attribute; derived ultimate and V4 types add none either.
            return Validator.TryValidateObject(this, new ValidationContext(this), results);
        }
    }

    /// <summary>
    /// Request data for resetting qualifier override using ultimate data
    /// </summary>
    [DataContract]
    public class ResetQualifierUltimateCustomMessage : ResetQualifierCustomMessage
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
    /// V4 POCO with additional data for resetting qualifier custom messages
    /// </summary>
    [DataContract]
    public class ResetQualifierCustomMessageV4 : ResetQualifierCustomMessage
    {
        /// <summary>
        /// Ultimate ID
        /// </summary>
        [DataMember]
        public string UltimateSAPId { get; set; }
    }
}
