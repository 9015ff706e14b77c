/*
 * One concurrent machine record as Json.NET reads and writes it. It has the same fields as
 * ConcurrentMachineResponse plus an ExpiresOn time, and every property carries JsonProperty, so it
 * is still serialized under opt-in member handling.
 */
using System;
using Newtonsoft.Json.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Posting
{
    public class ConcurrentMachineRecordResponse
    {
        /// <summary>
        /// Explicit PropertyName values fix the JSON keys, so renaming a C# property here leaves
        /// the wire format unchanged.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "UltimateId")]
        public long UltimateId { get; set; }
        /// <summary>
        /// CountryIso has no explicit name, so its JSON key follows the property name and would
        /// change on a rename.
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
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "ExpiresOn")]
        public DateTime ExpiresOn { get; set; }
    }
}
