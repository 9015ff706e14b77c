using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Bentley.Entitlement.PolicyEntities
{
    /// <summary>
    /// CheckoutRequestData for checking out policy for oem
    /// </summary>
    [DataContract]
    public class CheckoutOemRequestData : CheckoutRequestData
    {
        /// <summary>
        /// UserDetail for OEM checkout
        /// </summary>
        [DataMember,Required]
        public UserDetail UserDetail { get; set; }

        /// <summary>
        /// Parameterless constructor for serializers; UserDetail must be set afterwards to satisfy
        /// Required.
        /// </summary>
        public CheckoutOemRequestData() { }

        /// <summary>
        /// Only the checkout fields are forwarded to the base; UserDetail is not set here and stays
        /// null until assigned.
        /// </summary>
        public CheckoutOemRequestData(Guid userId, DateTime checkedOutDate, RequestData requestData, Guid? PolicyId = default(Guid?))
            : base(userId, checkedOutDate, requestData, PolicyId)
        { }
    }
}
