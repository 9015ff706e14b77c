using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    /// <summary>
    /// Data Contract for a request from Select Server to Store Checkout Information
    /// </summary>
    [DataContract]
    public class StoreCheckoutInformationSSRequest
    {
        /// <summary>
        /// The Checkout Id which needs to be stored
        /// </summary>
        [DataMember]
        [JsonProperty("checkoutId", Required = Required.Always)]
        public string CheckoutId { get; set; }

        /// <summary>
        /// The computer name for whom the license is being checked out.
        /// </summary>
        [DataMember]
        [JsonProperty("hID", Required = Required.Always)]
        public string MachineName { get; set; }


        /// <summary>
        /// The computer sid for whom the license is being checked out.
        /// </summary>
        [DataMember]
        [JsonProperty("cSID", Required = Required.Always)]
        public string MachineSID { get; set; }

        /// <summary>
        /// The username of the user with the license being checked out.
        /// </summary>
        [DataMember]
        [JsonProperty("uID", Required = Required.Always)]
        public string UserName { get; set; }

        /// <summary>
        /// The User SID
        /// </summary>
        [DataMember]
        [JsonProperty("uSID", Required = Required.Always)]
        public string UserSid { get; set; }

        /// <summary>
        /// Product Id for the checkout record
        /// </summary>
        [DataMember]
        [JsonProperty("prdid", Required = Required.Always)]
        public int ProductId { get; set; }

        /// <summary>
        /// Product version for the checkout record
        /// </summary>
        [DataMember]
        [JsonProperty("ver", Required = Required.Always)]
        public long Version { get; set; }

        /// <summary>
        /// The policyid for the checkout record
        /// </summary>
        [DataMember]
        [JsonProperty("polID", Required = Required.Always)]
        public string PolicyId { get; set; }
    }
}
