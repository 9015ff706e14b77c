/*
 * Looks up a single export job. The key and jobID must both be present and non-null, so a body
 * missing either fails deserialization. ultID and userEmail are optional and default to 0 and
 * null. jobID must be text that Json.NET can read as a Guid.
 */
using Bentley.UsageLogging.ApiContracts.Common;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.DataExport
{
    [DataContract]
    public class GetJobByKeyRequest
    {
        /// <summary>
        /// Data export key 
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "Key")]
        public string Key { get; set; }

        /// <summary> 
        /// Ultimate Id
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "ultID")]
        public long UltimateId { get; set; }

        /// <summary>
        /// Id of the job
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "jobID")]
        public Guid JobId { get; set; }

        /// <summary>
        /// User email 
        /// </summary> 
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "userEmail")]
        public string Email { get; set; }
    }
}
