/*
 * One concurrent machine entry as Json.NET reads and writes it, matching
 * ConcurrentMachineRecordResponse field for field except that it has no ExpiresOn.
 */
using System;
using Newtonsoft.Json.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Posting
{
    public class ConcurrentMachineResponse
    {
        /// <summary>
        /// Fixed PropertyName values keep these JSON keys stable if the C# properties are renamed.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "UltimateId")]
        public long UltimateId { get; set; }
        /// <summary>
        /// Unlike the other properties, CountryIso takes its JSON key from the property name, so
        /// renaming it changes the key.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public string CountryIso { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "ProductId")]
        public int ProductId { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "FeatureString")]
        public string FeatureString { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "EndTime")]
        public DateTime EndTime { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "MachineName")]
        public string MachineName { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "UserName")]
        public string UserName { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "ImsId")]
        public Guid ImsId { get; set; }
    }
}
