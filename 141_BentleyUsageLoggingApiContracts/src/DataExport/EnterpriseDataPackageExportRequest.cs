/*
 * Extends LogPostingConfirmationResponse with package export inputs, using three requirement
 * levels. ultID may be omitted and then reads 0. country must appear but may be null. jobName must
 * appear with a non-null value, or Json.NET rejects the body.
 */
using Bentley.UsageLogging.ApiContracts.Location;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.DataExport
{
    [DataContract]
    public class EnterpriseDataPackageExportRequest : LogPostingConfirmationResponse
    {
        /// <summary>
        /// Ultimate Id
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "ultID")]
        public long UltimateId { get; set; }

        /// <summary>
        /// Country iso code
        /// </summary>
        [JsonProperty(Required = Required.AllowNull)]
        [DataMember(Name = "country")]
        public string CountryIso { get; set; }

        /// <summary>
        /// Job name
        /// </summary>
        [JsonProperty(Required =Required.Always)]
        [DataMember(Name = "jobName")]
        public string JobName { get; set; }
    }
}
