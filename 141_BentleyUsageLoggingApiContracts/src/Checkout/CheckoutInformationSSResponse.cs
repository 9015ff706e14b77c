using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    /// <summary>
    /// "uID" and "uSID" are optional and may be null, while the machine fields and ids are
    /// required.
    /// </summary>
    [DataContract]
    public class CheckoutInformationSSResponse
    {
        /// <summary>
        /// CheckoutId in ULAS
        /// </summary>
        [JsonProperty("checkoutId", Required = Required.Always)]
        [DataMember]
        public string CheckoutId { get; set; }

        [JsonProperty("hID", Required = Required.Always)]
        [DataMember]
        public string MachineName { get; set; }

        /// <summary>
        /// Computer SID
        /// </summary>
        [JsonProperty("cSID", Required = Required.Always)]
        [DataMember]
        public string MachineSID { get; set; }

        /// <summary>
        /// IMS User Id, IMS Short Name is an Outdated Concept
        /// </summary>
        [JsonProperty("uID", Required = Required.Default)]
        [DataMember]
        public string UserName { get; set; }

        /// <summary>
        /// IMS User Id
        /// </summary>
        [JsonProperty("uSID", Required = Required.Default)]
        [DataMember]
        public string UserSid { get; set; }

        /// <summary>
        /// Product id in IMS at the time of checkout
        /// </summary>
        [JsonProperty("prdid", Required = Required.Always)]
        [DataMember]
        public int ProductId { get; set; }

        /// <summary>
        /// The version is a 64-bit integer here, matching CheckoutProduct.Version and
        /// CheckoutRecordResponse.Version.
        /// </summary>
        [JsonProperty("ver", Required = Required.Always)]
        [DataMember]
        public long Version { get; set; }

        /// <summary>
        /// Policy Id at the time of checkout
        /// </summary>
        [JsonProperty("polID", Required = Required.Always)]
        [DataMember]
        public string PolicyId { get; set; }
    }
}
