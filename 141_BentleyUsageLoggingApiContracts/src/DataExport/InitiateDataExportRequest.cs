using Bentley.UsageLogging.ApiContracts.Common;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.DataExport
{
    /// <summary>
    /// A request to start an export. Only jobName, exportDataType and sDateZ must be present. Key,
    /// ultID and userEmail are optional, and an omitted ultID reads as 0.
    /// </summary>
    [DataContract]
    public class InitiateDataExportRequest
    {
        /// <summary>
        /// Data export token 
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "Key")]
        public string Key { get; set; }


        /// <summary>
        /// Ultimate id 
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "ultID")]
        public long UltimateId { get; set; }

        /// <summary>
        /// User email 
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "userEmail")]
        public string Email { get; set; }

        /// <summary>
        /// Job name
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "jobName")]
        public string JobName { get; set; }

        /// <summary>
        /// Export type - associated with output file structure
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        [DataMember(Name = "exportDataType")]
        public ExportDataType ExportDataType { get; set; }


        /// <summary>
        /// Export record start date.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "sDateZ")]
        public DateTime StartDateUtc { get; set; }

        /// <summary>
        /// Export record end date.
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "eDateZ")]
        public DateTime? EndDateUtc { get; set; }

        /// <summary>
        /// A free-form string passed through as it is. Its content is not validated by this
        /// contract.
        /// </summary>
        [JsonProperty("additionalExportJobInputs", Required = Required.Default)]
        [DataMember(Name = "additionalExportJobInputs")]
        public string AdditionalExportJobInputs { get; set; }
    }
}
