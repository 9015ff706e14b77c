using Bentley.SelectServer.SES.ApiContracts;
using Bentley.SES.ApiContracts.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    /// <summary>
    /// Base request for policy-related calls; variants extend it with user, access-key or checkout
    /// data.
    /// </summary>
    [DataContract]
    public class RequestData
    {

        [DataMember]
        [Required]
        public List<RequestedSecurable> RequestedSecurables { get; set; }

        [DataMember]
        [Required]
        public string MachineName { get; set; }

        [DataMember]
        [Required]
        [DataType(DataType.DateTime)]
        public DateTime ClientDateTime { get; set; }

        [DataMember]
        public string Locale { get; set; }

        [DataMember]
        [Required]
        [DataType(DataType.Url)]
        public string AppliesTo { get; set; }

        [DataMember]
        public Guid? ProjectId { get; set; }

        [DataMember]
        public Guid? ContextId { get; set; }

        public RequestData()
        { }

        /// <summary>
        /// The securables list is stored by reference, not copied.
        /// </summary>
        public RequestData(string appliesTo, DateTime clientDateTime, string locale, string machineName, List<RequestedSecurable> requestedSecurables, Guid? projectId, Guid? contextId)
        {           
            this.AppliesTo = appliesTo;
            this.ClientDateTime = clientDateTime;
            this.Locale = locale;
            this.MachineName = machineName;
            this.RequestedSecurables = requestedSecurables;
            this.ProjectId = projectId;
            this.ContextId = contextId;
        }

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

        /// <summary>
        /// Checkout requests are recognised by runtime type, so a copy into another request type
        /// loses this.
        /// </summary>
        public bool IsCheckoutRequest()
        {
            return this is CheckoutRequestData;
        }
    }
}
