/*
 * Body of a bulk checkout. It adds the target users, a country code and an optional description to
 * the inherited checkout fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    [DataContract]
    [KnownType(typeof(BulkCheckoutUser))]
    public class BulkCheckoutRequest : CheckoutRequestBase
    {
        /// <summary>
        /// Description is a public field rather than a property, yet both serializers still map it
        /// as "description".
        /// </summary>
        [JsonProperty("description", Required = Required.Default)]
        [DataMember(Name = "description")]
        public string Description;

        /// <summary>
        /// For Json.NET, "bulkUsers" must be present and non-null, but an empty array is accepted.
        /// </summary>
        [JsonProperty("bulkUsers", Required = Required.Always)]
        [DataMember]
        public List<BulkCheckoutUser> Users { get; set; }

        [JsonProperty("country", Required = Required.Always)]
        [DataMember]
        public string CountryIso { get; set; }
    }
}
