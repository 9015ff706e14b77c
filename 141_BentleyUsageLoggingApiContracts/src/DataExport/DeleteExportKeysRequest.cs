/*
 * Identifies which export key to delete by ultimate id and primary flag, both required on
 * deserialization. imsID is optional and falls back to Guid.Empty when missing. The fields match
 * DataExportKeysRequest, minus the regenerate flag.
 */
using Bentley.UsageLogging.ApiContracts.Common;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.DataExport
{
    [DataContract]
    public class DeleteExportKeysRequest
    {
        /// <summary> 
        /// Ultimate Id
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "ultID")]
        public long UltimateId { get; set; }

        /// <summary>
        /// Ims Id 
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "imsID")]
        public Guid ImsId { get; set; }

        /// <summary>
        /// Is primary key
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "isPrimary")]
        public Boolean IsPrimary {get; set;}
    }
}
