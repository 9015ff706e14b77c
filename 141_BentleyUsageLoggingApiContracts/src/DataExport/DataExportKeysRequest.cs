/*
 * Request body for an export key operation: ultID, isPrimary and regenerate must be present when
 * deserialized, while a missing imsID leaves ImsId as Guid.Empty.
 */
using Bentley.UsageLogging.ApiContracts.Common;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.DataExport
{
    [DataContract]
    public class DataExportKeysRequest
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

        /// <summary>
        /// Required like IsPrimary, so a body that omits regenerate is rejected during
        /// deserialization instead of defaulting to false.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "regenerate")]
        public Boolean Regenerate { get; set; }
    }
}
