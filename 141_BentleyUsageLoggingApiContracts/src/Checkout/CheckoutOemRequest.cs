/*
 * Extends a checkout request with user, organization and ultimate-reference GUIDs and a usage
 * country code. None has a JSON name of its own, so each is serialized under its property name.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    [DataContract]
    public class CheckoutOemRequest : CheckoutRequest
    {
        [DataMember]
        public System.Guid UserId { get; set; }

        [DataMember]
        public System.Guid OrganizationId { get; set; }

        [DataMember]
        public string UsageCountryISO { get; set; }

        [DataMember]
        public Guid UltimateRefId { get; set; }
    }
}
