/*
 * Carries an export key on top of the shared response base. Key and keyPreview may be absent, but
 * isPrimary must be present or deserialization fails. The wire name of Key is capitalized, unlike
 * its camel-case siblings.
 */
using Bentley.UsageLogging.ApiContracts.Common;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.DataExport
{
    [DataContract]
    public class DataExportKeysResponse : ApiResponseBase<ApiResponseStatus>
    {
        /// <summary>
        /// Data export key 
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "Key")]
        public string Key { get; set; }

        /// <summary>
        /// Sample key preview, first and last 8 characters
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "keyPreview")]
        public string KeyPreview { get; set; }

        /// <summary>
        /// Is active key
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "isPrimary")]
        public Boolean IsPrimary { get; set; }
         
        /// <summary>
        /// Optional; when ultID is absent the value stays 0.
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "ultID")]
        public long UltimateId { get; set; }
    }
}
