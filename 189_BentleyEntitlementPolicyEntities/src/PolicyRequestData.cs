using Bentley.SelectServer.SES.ApiContracts;
using Bentley.SES.ApiContracts.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    /// <summary>
    /// Unified request record copied from any request variant so a policy can store the request
    /// that produced it.
    /// </summary>
    [DataContract]
    public class PolicyRequestData : RequestData
    {
        public PolicyRequestData()
        { }

        /// <summary>
        /// Copies the base fields only; variant-specific fields stay at their defaults.
        /// </summary>
        public PolicyRequestData(RequestData data)
        {
            this.AppliesTo = data.AppliesTo;
            this.ClientDateTime = data.ClientDateTime;
            this.Locale = data.Locale;
            this.MachineName = data.MachineName;
            this.RequestedSecurables = data.RequestedSecurables;
            this.ProjectId = data.ProjectId;
            this.ContextId = data.ContextId;
        }

        /// <summary>
        /// An access-key request leaves UserId as Guid.Empty, which refresh later reads as a
        /// non-on-behalf request.
        /// </summary>
        public PolicyRequestData(AccessKeyRequestData data) : this((RequestData)data)
        {
            this.MachineSID = data.MachineSID;
            this.AccessKey = data.AccessKey;
            // A null key name is stored as empty so AccessKeyName is never null from this
            // constructor.
            this.AccessKeyName = data.AccessKeyName ?? string.Empty;
        }

        /// <summary>
        /// Chains through the on-behalf-of constructor so UserId is copied as well as the key
        /// fields.
        /// </summary>
        public PolicyRequestData(AccessKeyOnBehalfOfRequestData data) : this((OnBehalfOfRequestData)data)
        {
            this.MachineSID = data.MachineSID;
            this.AccessKey = data.AccessKey;
            this.AccessKeyName = data.AccessKeyName ?? string.Empty;
        }

        public PolicyRequestData(OnBehalfOfRequestData data) : this((RequestData)data)
        {
            this.UserId = data.UserId;
        }

        public PolicyRequestData(CheckoutRequestData data) : this((RequestData)data)
        {
            this.UserId = data.UserId;
            this.CheckedOutDate = data.CheckedOutDate;
        }

        [DataMember]
        public string MachineSID { get; set; }

        [DataMember]
        public string AccessKey { get; set; }

        [DataMember]
        public string AccessKeyName { get; set; }

        /// <summary>
        /// Required does not reject Guid.Empty, because a Guid value is never null.
        /// </summary>
        [DataMember]
        [Required]
        public Guid UserId { get; set; }

        [DataMember]
        [DataType(DataType.DateTime)]
        public DateTime? CheckedOutDate { get; set; }

        /// <summary>
        /// Validates Product Access Token properties based on properties decorated with <see cref="System.ComponentModel.DataAnnotations.RequiredAttribute"/> and
        /// throws <see cref="ValidationException"/> when validation spots invalid or missing property(ies)
        /// </summary>
        public void Validate()
        {
            Validator.ValidateObject(this, new ValidationContext(this));
        }

        /// <summary>
        /// Validates Product Access Token properties based on properties decorated with <see cref="System.ComponentModel.DataAnnotations.RequiredAttribute"/> and
        /// adds all the validation errors (if any) to Result List
        /// </summary>
        /// <param name="results">List of validation errors. If no objects are specified, just a true or false value is returned</param> 
        public bool TryValidate(List<ValidationResult> results)
        {
            return Validator.TryValidateObject(this, new ValidationContext(this), results);
        }

    }
}
