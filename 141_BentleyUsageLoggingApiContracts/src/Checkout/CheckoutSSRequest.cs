using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    /// <summary>
    /// Data Contract for a request from Select Server to Get Checkout Information
    /// </summary>
    [DataContract]
    public class CheckoutSSRequest
    {
        /// <summary>
        /// The ultimate Id for the user's organization. Empty if an ultimate Id cannot be assigned to the user.
        /// </summary>
        [DataMember]
        [JsonProperty("ultID", Required = Required.Always)]
        public string UltimateId { get; set; }

        /// <summary>
        /// Country ISO2 value to use for max checkout
        /// </summary>
        [DataMember]
        [JsonProperty("country", Required = Required.Always)]
        public string UsageCountryISO { get; set; }

        /// <summary>
        /// PLG-provided string for key activation (bypassing user sign-in)
        /// </summary>
        [DataMember]
        [JsonProperty("activationKey", Required = Required.Always)]
        public string ActivationKey { get; set; }

        /// <summary>
        /// The username of the user with the license being checked out.
        /// </summary>
        [DataMember]
        [JsonProperty("uID", Required = Required.Always)]
        public string UserName { get; set; }

        /// <summary>
        /// The email of the user with the license being checked out.
        /// </summary>
        [DataMember]
        [JsonProperty("userEmail", Required = Required.Always)]
        public string UserEmail { get; set; }

        /// <summary>
        /// The computer name for whom the license is being checked out.
        /// </summary>
        [DataMember]
        [JsonProperty("hID", Required = Required.Always)]
        public string MachineName { get; set; }

        /// <summary>
        /// List of product which are being checked out for the request
        /// </summary>
        [DataMember]
        [JsonProperty("product", Required = Required.Always)]
        public CheckoutProduct Product { get; set; }

        /// <summary>
        /// The Start Date for the checkout
        /// </summary>
        [DataMember]
        [JsonProperty("sDateZ", Required = Required.Always)]
        public DateTime StartDateZ { get; set; }

        /// <summary>
        /// The End Date for the checkout
        /// </summary>
        [DataMember]
        [JsonProperty("eDateZ", Required = Required.Always)]
        public DateTime EndDateZ { get; set; }

        /// <summary>
        /// Gets or sets the client Time.
        /// </summary>
        [DataMember]
        [JsonProperty("clTime", Required = Required.Always)]
        public DateTime ClientTime { get; set; }
    }
}
