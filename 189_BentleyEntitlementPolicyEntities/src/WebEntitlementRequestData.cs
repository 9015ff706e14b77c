using Bentley.SelectServer.SES.ApiContracts;
using Bentley.SES.ApiContracts.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    [DataContract]
    public class WebEntitlementRequestData: RequestData
    {
        public WebEntitlementRequestData()
        { }

        /// <summary>
        /// UserId may be null; data must not be null, and its securables list is shared.
        /// </summary>
        public WebEntitlementRequestData(Guid? userId, RequestData data)
        {
            this.UserId = userId;
            this.AppliesTo = data.AppliesTo;
            this.ClientDateTime = data.ClientDateTime;
            this.Locale = data.Locale;
            this.MachineName = data.MachineName;
            this.RequestedSecurables =  data.RequestedSecurables;
            this.ProjectId = data.ProjectId;
            this.ContextId = data.ContextId;
        }

        [DataMember]
        public Guid? UserId { get; set; }               

        /// <summary>
        /// Validates Web Entitlement properties based on properties decorated with <see cref="System.ComponentModel.DataAnnotations.RequiredAttribute"/> and
        /// throws <see cref="ValidationException"/> when validation spots invalid or missing property(ies)
        /// </summary>
        public void Validate()
        {
            Validator.ValidateObject(this, new ValidationContext(this));
        }

        /// <summary>
        /// Validates Web Entitlement properties based on properties decorated with <see cref="System.ComponentModel.DataAnnotations.RequiredAttribute"/> and
        /// adds all the validation errors (if any) to Result List
        /// </summary>
        /// <param name="results">List of validation errors. If no objects are specified, just a true or false value is returned</param> 
        public bool TryValidate(List<ValidationResult> results)
        {
            return Validator.TryValidateObject(this, new ValidationContext(this), results);
        }
    }

  [DataContract]
  public class WebEntitlementRequestDataV3 : WebEntitlementRequestData
  {
    public WebEntitlementRequestDataV3() 
    { }

    /// <summary>
    /// Trial creation is off unless asked for.
    /// </summary>
    public WebEntitlementRequestDataV3(Guid? userId, RequestData data, bool createTrial = false) : base(userId, data)
    {
      this.CreateTrial = createTrial;
    }

    [DataMember]
    public bool CreateTrial { get; set; }

  }
}
