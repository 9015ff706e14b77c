using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    /// <summary>
    /// Represents a request to the acknowledge alert service endpoint
    /// </summary>
    [DataContract]
    public class AcknowledgeAlertRequest : IAcknowledgeAlertRequest
    {
        /// <summary>
        /// Gets or sets the request id.
        /// </summary>
        [JsonProperty("reqID", Required = Required.Always)]
        [DataMember(Name = "reqID")]
        public string RequestId { get; set; }

        /// <summary>
        /// Gets or sets the principal id.
        /// </summary>
        [JsonProperty("pid", Required = Required.Always)]
        [DataMember(Name = "pid")]
        public string PrincipalId { get; set; }

        /// <summary>
        /// Gets or sets the policy id of the access token associated with this request.
        /// </summary>
        [JsonProperty("polID", Required = Required.Always)]
        [DataMember(Name = "polID")]
        public Guid PolicyFileId { get; set; }

        /// <summary>
        /// Gets or sets the ims id associated with the access token.
        /// </summary>
        [JsonProperty("imsID", Required = Required.Always)]
        [DataMember(Name = "imsID")]
        public Guid ImsUserId { get; set; }

        /// <summary>
        /// Gets or sets the ultimate site id.
        /// </summary>
        [JsonProperty("ultID", Required = Required.Always)]
        [DataMember(Name = "ultID")]
        public long UltimateId { get; set; }

        /// <summary>
        /// Gets or sets the country/region in ISO 3166-Alpha2.
        /// </summary>
        [JsonProperty("country", Required = Required.Always)]
        [DataMember(Name = "country")]
        public string CountryIso { get; set; }

        /// <summary>
        /// Gets or sets the machine name.
        /// </summary>
        [JsonProperty("hID", Required = Required.Always)]
        [DataMember(Name = "hID")]
        public string HostName { get; set; }

        /// <summary>
        /// Gets or sets the machine security id.
        /// </summary>
        [JsonProperty("cSID", Required = Required.Always)]
        [DataMember(Name = "cSID")]
        public string HostId { get; set; }

        /// <summary>
        /// Gets or sets the product id.
        /// </summary>
        [JsonProperty("prdid", Required = Required.Always)]
        [DataMember(Name = "prdid")]
        public int ProductId { get; set; }

        /// <summary>
        /// Gets or sets the master entitlement product id.
        /// </summary>
        [JsonProperty("mastid", Required = Required.Default)]
        [DataMember(Name = "mastid")]
        public int MasterId { get; set; }

        /// <summary>
        /// Gets or sets the licensed feature string.
        /// </summary>
        [JsonProperty("fstr", Required = Required.Always)]
        [DataMember(Name = "fstr")]
        public string FeatureString { get; set; }

        /// <summary>
        /// Gets or sets the alert mode.
        /// </summary>
        [JsonProperty("alert", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "alert")]
        public AvailableUsageResponseAlertMode AlertMode { get; set; }

        /// <summary>
        /// Gets or sets the current concurrent count.
        /// </summary>
        [JsonProperty("curCnt", Required = Required.Always)]
        [DataMember(Name = "curCnt")]
        public int CurrentCount { get; set; }

        /// <summary>
        /// Gets or sets the max concurrent count.
        /// </summary>
        [JsonProperty("maxCnt", Required = Required.Always)]
        [DataMember(Name = "maxCnt")]
        public int MaxCount { get; set; }

        /// <summary>
        /// Gets or sets the language id.
        /// </summary>
        [JsonProperty("lng", Required = Required.Always)]
        [DataMember(Name ="lng")]
        public string Language { get; set; }

        /// <summary>
        /// Gets or sets the acknowledge alert request action.
        /// </summary>
        [JsonProperty("action", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "action")]
        public OverageAcknowledgeRequestAction Action { get; set; }
    }
}
