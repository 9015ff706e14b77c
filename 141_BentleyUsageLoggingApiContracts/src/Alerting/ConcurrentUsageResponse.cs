/*
 * Shapes for concurrent machine usage. ConcurrentMachineRecords wraps a set of machine entries
 * with creation and expiry times for the whole set, and ConcurrentMachineListWithKey pairs such a
 * set with a string key. The two record classes repeat the same fields, and the record version
 * adds a per-machine ExpiresOn. [JsonProperty] gives no name here, so Json.NET uses the C#
 * property names.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    public class ConcurrentMachineListWithKey
    {
        public ConcurrentMachineRecords MachineList { get; set; }
        public string Key { get; set; }
    }

    public class ConcurrentMachineRecordResponse
    {
        [JsonProperty] public long UltimateId { get; set; }
        [JsonProperty] public string CountryIso { get; set; }
        [JsonProperty] public int ProductId { get; set; }
        [JsonProperty] public string FeatureString { get; set; }
        [JsonProperty] public DateTime EndTime { get; set; }
        [JsonProperty] public string MachineName { get; set; }
        [JsonProperty] public string UserName { get; set; }
        [JsonProperty] public Guid ImsId { get; set; }
        /// <summary>
        /// Expiry for this one entry, separate from the ExpiresOn of the whole
        /// ConcurrentMachineRecords set.
        /// </summary>
        [JsonProperty] public DateTime ExpiresOn { get; set; }
    }

    public class ConcurrentMachineRecords
    {
        public DateTime CreatedOn { get; set; }
        public DateTime ExpiresOn { get; set; }
        public IEnumerable<ConcurrentMachineRecordResponse> Machines { get; set; }
    }

    public class ConcurrentMachineResponse
    {
        [JsonProperty] public long UltimateId { get; set; }
        [JsonProperty] public string CountryIso { get; set; }
        [JsonProperty] public int ProductId { get; set; }
        [JsonProperty] public string FeatureString { get; set; }
        [JsonProperty] public DateTime EndTime { get; set; }
        [JsonProperty] public string MachineName { get; set; }
        [JsonProperty] public string UserName { get; set; }
        [JsonProperty] public Guid ImsId { get; set; }
    }
}
