/*
 * Holds the fields shared by checkout requests: ultimate ID, product list, usage type, start and
 * end dates, client time and locale. CheckoutRequest and BulkCheckoutRequest extend it. Its
 * KnownType entries let the data-contract serializer accept CheckoutOnBehalfOfRequest and
 * BulkCheckoutRequest where this base type is declared.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ApiContracts.Common;
using Bentley.UsageLogging.ApiContracts.Posting;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    [DataContract]
    [KnownType(typeof(CheckoutOnBehalfOfRequest))]
    [KnownType(typeof(BulkCheckoutRequest))]
    public class CheckoutRequestBase
    {
        [JsonProperty("ultID", Required = Required.Always)]
        [DataMember]
        public string UltimateId { get; set; }

        /// <summary>
        /// For Json.NET, "products" must be present and non-null, though an empty list passes.
        /// </summary>
        [JsonProperty("products", Required = Required.Always)]
        [DataMember]
        public List<CheckoutProduct> Products { get; set; }
        
        /// <summary>
        /// Usage Type
        /// </summary>
        [JsonProperty("uType", Required = Required.Always)]
        [DataMember]
        [EnumStringValidator(typeof(UsageType))]
        public string UsageType { get; set; }

        /// <summary>
        /// All three times are required. Nothing here checks that StartDateZ precedes EndDateZ.
        /// </summary>
        [JsonProperty("sDateZ", Required = Required.Always)]
        [DataMember]
        public DateTime StartDateZ { get; set; }

        [JsonProperty("eDateZ", Required  = Required.Always)]
        [DataMember]
        public DateTime EndDateZ { get; set; }

        [JsonProperty("clTime", Required = Required.Always)]
        [DataMember]
        public DateTime ClientTime { get; set; }

        /// <summary>
        /// The "en-US" default only seeds new objects. Json.NET still rejects input without
        /// "locale".
        /// </summary>
        [JsonProperty("locale", Required = Required.Always)]
        [DataMember]
        public string Locale { get; set; } = "en-US";
    }
}
