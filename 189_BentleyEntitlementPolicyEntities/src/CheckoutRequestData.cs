using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Bentley.Entitlement.PolicyEntities
{
    /// <summary>
    /// Additional Request Data for checking a policy in/out of vpolicy
    /// </summary>
    [DataContract]
    public class CheckoutRequestData : RequestData
    {
        /// <summary>
        /// PolicyId
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Guid? PolicyId { get; set; }

        /// <summary>
        /// User Id Associated with the checkout
        /// </summary>
        [DataMember]
        [Required]
        public Guid UserId { get; set; }

        /// <summary>
        /// Date and Time of when the policy was checked out. This date and time should not be the confidence level date and time.
        /// </summary>
        [DataMember]
        [DataType(DataType.DateTime)]
        [Required]
        public DateTime CheckedOutDate { get; set; }

        /// <summary>
        /// Parameterless constructor for serializers; UserId and CheckedOutDate keep their defaults
        /// until set.
        /// </summary>
        public CheckoutRequestData() { }

        /// <summary>
        /// Copies the shared request fields from requestData, which must not be null. PolicyId
        /// defaults to null, and EmitDefaultValue = false then omits it from the serialized output.
        /// </summary>
        public CheckoutRequestData(Guid userId, DateTime checkedOutDate, RequestData requestData, Guid? PolicyId = default(Guid?))
            : base(requestData.AppliesTo, requestData.ClientDateTime, requestData.Locale, requestData.MachineName, requestData.RequestedSecurables, requestData.ProjectId, requestData.ContextId)
        {
            UserId = userId;
            CheckedOutDate = checkedOutDate;
            this.PolicyId = PolicyId;
        }
    }
}
