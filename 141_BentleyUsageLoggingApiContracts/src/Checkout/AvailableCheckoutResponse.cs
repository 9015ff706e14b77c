/*
 * Describes, for one product, its maximum, available and active checkout quantities together with
 * child products and practitioner metering flags. Every property keeps its own name on the wire
 * for both Json.NET and the data-contract serializer, because no attribute renames it.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    [Serializable]
    [DataContract]
    public class AvailableCheckoutResponse
    {
        [JsonProperty]
        [DataMember]
        public int ProductID { get; set; }

        [JsonProperty]
        [DataMember]
        public string FeatureString { get; set; }

        [JsonProperty]
        [DataMember]
        public string ProductName { get; set; }

        [JsonProperty]
        [DataMember]
        public int MaxQuantity { get; set; }

        [JsonProperty]
        [DataMember]
        public int AvailableQuantity { get; set; }

        /// <summary>
        /// CheckoutMaxDate is a plain string, so neither serializer parses or checks its date
        /// format.
        /// </summary>
        [JsonProperty]
        [DataMember]
        public string CheckoutMaxDate { get; set; }

        [JsonProperty]
        [DataMember]
        public int ActiveCheckoutQuantity { get; set; }

        /// <summary>
        /// ChildProducts is not initialized, so it stays null when the input omits it.
        /// </summary>
        [JsonProperty]
        [DataMember]
        public Product[] ChildProducts { get; set; }

        // Practitioner License ID
        [JsonProperty]
        [DataMember]
        public Guid? PractitionerLicenseId { get; set; }

        // Is Capped for given Practitioner License ID
        [JsonProperty]
        [DataMember]
        public bool CappedPractitioner { get; set; }
    }
}
