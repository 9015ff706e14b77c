/*
 * Request body naming a download by key, UltimateId, job id and, for some requests, a user email.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Common
{
    [DataContract]
    public class DownloadKeyRequest
    {
        [JsonProperty("Key", Required = Required.Default)]
        [DataMember(Name = "Key")]
        public string Key { get; set; }

        /// <summary>
        /// No name is given, so this goes on the wire as UltimateId; every field here is optional,
        /// and absent ones keep their defaults (0, Guid.Empty, null).
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember]
        public long UltimateId { get; set; }

        //uuid of job
        [JsonProperty("jobID", Required = Required.Default)]
        [DataMember(Name = "jobID")]
        public Guid JobId { get; set; }

        //email ID of iOne requesting download, only applies to iOne download requests
        [JsonProperty("userEmail", Required = Required.Default)]
        [DataMember(Name = "userEmail")]
        public string Email { get; set; }
    }
}
