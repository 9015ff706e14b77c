using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// Data contract object containing the parameters for delete qualifier custom message override v2 API.
    /// </summary>
    /// <seealso cref="Bentley.Entitlement.ApiContracts.Search.DeleteQualifierOverrideRequestData"/>
    [DataContract]
    public class DeleteQualifierOverrideRequestData
    {
        /// <summary>
        /// Gets or sets the principal identifier.
        /// </summary>
        /// <value>The principal identifier.</value>
        [DataMember]
        public Guid PrincipalId { get; set; }

        /// <summary>
        /// Gets or sets the securable identifier.
        /// </summary>
        /// <value>The securable identifier.</value>
        [DataMember]
        public Guid? SecurableId { get; set; }

        /// <summary>
        /// Gets or sets the qualifier identifier.
        /// </summary>
        /// <value>The qualifier identifier.</value>
        [DataMember]
        [Required]
        public Guid QualifierId { get; set; }

        /// <summary>
        /// Validates the object.
        /// </summary>
        public void Validate()
        {
            // Throws ValidationException on the first failed attribute.
            Validator.ValidateObject(this, new ValidationContext(this));
        }

        /// <summary>
        /// Validates the object and retrieve list of validation errors.
        /// </summary>
        /// <returns></returns>
        public bool TryValidate(List<ValidationResult> results)
        {
            // Returns false and adds to results instead of throwing. Required on a non-nullable
            // Guid always passes, even for Guid.Empty.
            return Validator.TryValidateObject(this, new ValidationContext(this), results);
        }
    }

    /// <summary>
    /// Data contract object containing the parameters for delete qualifier custom message override for ultimate v2 API.
    /// </summary>
    /// <seealso cref="Bentley.Entitlement.ApiContracts.Search.DeleteQualifierOverrideUltimateRequestData"/>
    [DataContract]
    public class DeleteQualifierOverrideUltimateRequestData : DeleteQualifierOverrideRequestData
    {
        /// <summary>
        /// Gets or sets the ultimate SAP identifier.
        /// </summary>
        /// <value>The ultimate SAP identifier.</value>
        [DataMember]
        public string UltimateSAPId { get; set; }

        /// <summary>
        /// Gets or sets the ultimate reference identifier.
        /// </summary>
        /// <value>The ultimate reference identifier.</value>
        [DataMember]
        public Guid? UltimateReferenceId { get; set; }
    }

    /// <summary>
    /// Data contract object containing the parameters for delete qualifier custom message override for ultimate v3 API.
    /// </summary>
    /// <seealso cref="Bentley.Entitlement.ApiContracts.Search.DeleteQualifierOverrideRequestDataV4"/>
    [DataContract]
    public class DeleteQualifierOverrideRequestDataV4 : DeleteQualifierOverrideRequestData
    {
        /// <summary>
        /// Gets or sets the ultimate SAP identifier. 
        /// </summary>
        /// <value>The ultimate SAP identifier.</value>
        [DataMember]
        public string UltimateSAPId { get; set; }
    }
}
