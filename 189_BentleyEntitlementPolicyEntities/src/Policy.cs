using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    /// <summary>
    /// Concrete policy type closing the self-referencing generic base.
    /// </summary>
    [DataContract]
    public class Policy : PolicyBase<Policy>
    {
        public Policy(double version, DateTime policyExpiresOn) : base(version, policyExpiresOn)
        {
        }
    }

    /// <summary>
    /// Self-typed base for policies; T must be the deriving type.
    /// </summary>
    [DataContract]
    public abstract class PolicyBase<T> where T : PolicyBase<T>
    {
      /// <summary>
      /// Each instance gets a fresh id and a UTC creation time, so two policies built with the same
      /// inputs still differ.
      /// </summary>
      public PolicyBase(double version, DateTime policyExpiresOn)
      {
        this.PolicyId = Guid.NewGuid();
        this.PolicyVersion = version;
        this.PolicyCreatedOn = DateTime.UtcNow;
        this.PolicyExpiresOn = policyExpiresOn;
      }

      /// <summary>
      /// Gets or sets an unique id for this policy
      /// </summary>
      [Required]
      [DataMember]
      public Guid PolicyId { get; set; }

      /// <summary>
      /// Gets or sets the policy version
      /// </summary>
      [Required]
      [DataMember]
      public double PolicyVersion { get; set; }

      /// <summary>
      /// Gets or sets the date and time when the policy was created
      /// </summary>
      [Required]
      [DataMember]
      public DateTime PolicyCreatedOn { get; set; }

      /// <summary>
      /// Gets or sets the date and time when the policy expires
      /// </summary>
      [Required]
      [DataMember]
      public DateTime PolicyExpiresOn { get; set; }

      /// <summary>
      /// Gets or sets the original request data for which this policy is created.
      /// </summary>
      [Required]
      [DataMember]
      public PolicyRequestData RequestData { get; set; }

      /// <summary>
      /// Gets or sets the machine signature of user's machine for which PAT is created
      /// </summary>
      [Required]
      [DataMember]
      public string MachineSignature { get; set; }

      /// <summary>
      /// Gets or sets the user id for which PAT response is created
      /// </summary>
      [Required]
      [DataMember]
      public Guid AppliesToUserId { get; set; }

      /// <summary>
      /// Gets or sets the list of securable ids for which PAT response is created
      /// </summary>
      [Required]
      [DataMember]
      [HasElements]
      public List<Guid> AppliesToSecurableIds { get; set; }

      /// <summary>
      /// Gets or sets the list of Access Control List information
      /// </summary>
      [Required]
      [DataMember]
      public List<ACL> ACLs { get; set; }

      /// <summary>
      /// Gets or sets the list of securable related information
      /// </summary>
      [Required]
      [DataMember]
      public List<SecurableData> SecurableData { get; set; }

      /// <summary>
      /// Gets or sets the list of user information
      /// </summary>
      [Required]
      [DataMember]
      public UserData UserData { get; set; }

      /// <summary>
      /// Gets or sets the dictionary containing metadata
      /// </summary>
      [DataMember]
      public IDictionary<string, string> MetaData { get; set; }

      /// <summary>
      /// Gets or sets Default qualifier for a given user.
      /// </summary>
      [Required]
      [DataMember]
      public List<Qualifier> DefaultQualifiers { get; set; }

      /// <summary>
      /// Validates Product Access Token properties based on properties decorated with <see cref="System.ComponentModel.DataAnnotations.RequiredAttribute"/> and
      /// throws <see cref="ValidationException"/> when validation spots invalid or missing property(ies)
      /// </summary>
      /// <param name="validateAllProperties">Indicates whether validation should be performed on all properties or none, by default validation is performed on all properties</param>
      public void Validate(bool validateAllProperties = true)
      {
        // Required and HasElements checks apply only when validateAllProperties is true; otherwise
        // only required members are checked.
        Validator.ValidateObject(this, new ValidationContext(this), validateAllProperties);
      }

      /// <summary>
      /// Validates Product Access Token properties based on properties decorated with <see cref="System.ComponentModel.DataAnnotations.RequiredAttribute"/> and
      /// adds all the validation errors (if any) to Result List
      /// </summary>
      /// <param name="results">List of validation errors. If no objects are specified, just a true or false value is returned</param>
      /// <param name="validateAllProperties">Indicates whether validation should be performed on all properties or none, by default validation is performed on all properties</param>
      public bool TryValidate(List<ValidationResult> results, bool validateAllProperties = true)
      {
        // Same rules as Validate, but failures are added to results instead of thrown.
        return Validator.TryValidateObject(this, new ValidationContext(this), results, validateAllProperties);
      }
    }
}
