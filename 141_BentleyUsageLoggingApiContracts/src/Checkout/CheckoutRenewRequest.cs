/*
 * Requests renewal of checkouts for a machine. It names the products, a new end date, the locale,
 * the ultimate ID, an optional on-behalf-of user and the practitioner metering fields. Unlike
 * CheckoutRequestBase, it sends only an end date, with no start date or client time.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    [DataContract]
    [KnownType(typeof(CheckoutOnBehalfOfRequest))]
    [KnownType(typeof(BulkCheckoutRequest))]
    public class CheckoutRenewRequest
    {
        [JsonProperty("hID", Required = Required.Always)]
        [DataMember]
        public string MachineName { get; set; }

        /// <summary>
        /// "products" must be present and non-null for Json.NET, though an empty list is accepted.
        /// </summary>
        [JsonProperty("products", Required = Required.Always)]
        [DataMember]
        public List<ReCheckoutProduct> Products { get; set; }

        [JsonProperty("eDateZ", Required = Required.Always)]
        [DataMember]
        public DateTime EndDateZ { get; set; }

        /// <summary>
        /// The "en-US" default applies only when the object is constructed. Input that omits
        /// "locale" or sends null still fails the Required.Always check.
        /// </summary>
        [JsonProperty("locale", Required = Required.Always)]
        [DataMember]
        public string Locale { get; set; } = "en-US";

        /// <summary>
        /// OnBehalfOfImsID is optional, is keyed by its property name and stays null when omitted.
        /// </summary>
        [JsonProperty]
        [DataMember]
        public string OnBehalfOfImsID { get; set; }

        [JsonProperty("ultID", Required = Required.Always)]
        [DataMember]
        public string UltimateId { get; set; }

        // Metering parameters
        // Practitioner License ID
        [JsonProperty("practitionerLicenseId", Required = Required.Default)]
        public Guid? PractitionerLicenseId { get; set; }

        // Is Capped for given Practitioner License ID
        [JsonProperty("cappedPractitioner", Required = Required.Default)]
        [DataMember]
        public bool CappedPractitioner { get; set; }
    }
}
