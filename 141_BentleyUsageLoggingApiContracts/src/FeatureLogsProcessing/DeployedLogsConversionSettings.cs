/*
 * Carries the settings for a deployed-logs conversion run, read through Json.NET or a data
 * contract, with every value typed as string, so any number or switch among them must be parsed by
 * whoever reads it. The date window, processing mode, pool and job ids, machine size, the
 * dedicated, retry, wait, timeout and per-node task values, and the output folder must be present
 * and non-null. The account names, keys, connection string, client and tenant ids and the folder
 * options may be omitted and then stay null. EncryptConverterSettings packs the two key values
 * into one delimited string.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.FeatureLogsProcessing
{
    /// <summary>
    /// Serializable as well as DataContract, so the type also qualifies for runtime serialization
    /// besides the data-contract and Json.NET paths.
    /// </summary>
    [DataContract, Serializable]
    public class DeployedLogsConversionSettings
    {
        /// <summary>
        /// Dates arrive as plain strings and are not parsed here, so their format is whatever the
        /// sender supplies.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "StartDate")]
        public string StartDate { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "EndDate")]
        public string EndDate { get; set; }
        /// <summary>
        /// Free text; BatchProcessingModes holds the strings hourly, bulk and force_bulk, but
        /// nothing here checks the value against them.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "ProcessingMode")]
        public string ProcessingMode { get; set; }
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "BatchAccountName")]
        public string BatchAccountName { get; set; }
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "BatchAccountKey")]
        public string BatchAccountKey { get; set; }
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "BatchAccountUrl")]
        public string BatchAccountUrl { get; set; }
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "StorageAccountName")]
        public string StorageAccountName { get; set; }
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "StorageAccountKey")]
        public string StorageAccountKey { get; set; }
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "StorageConnectionString")]
        public string StorageConnectionString { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "PoolId")]
        public string PoolId { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "JobId")]
        public string JobId { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "MachineSize")]
        public string MachineSize { get; set; }
        /// <summary>
        /// Kept as text like its neighbours, so a value such as "4" reaches the consumer unparsed.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "TargetDedicated")]
        public string TargetDedicated { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "TaskRetryCount")]
        public string TaskRetryCount { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "WaitForTaskCompletion")]
        public string WaitForTaskCompletion { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "JobCompletionTimeoutInMinutes")]
        public string JobCompletionTimeoutInMinutes { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "DeployedLogsOutputFolder")]
        public string DeployedLogsOutputFolder { get; set; }
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "ClientID")]
        public string ClientID { get; set; }
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "ClientKey")]
        public string ClientKey { get; set; }
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "SubscriptionID")]
        public string SubscriptionID { get; set; }
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "TenantID")]
        public string TenantID { get; set; }
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "ADLSAccountName")]
        public string ADLSAccountName { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "MaxTasksPerComputeNode")]
        public string MaxTasksPerComputeNode { get; set; }

        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "BinDirectory")]
        public string BinDirectory { get; set; }

        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "WriteMissingFiles")]
        public string WriteMissingFiles { get; set; }

        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "MissingFilesFolder")]
        public string MissingFilesFolder { get; set; }
        
        /// <summary>
        /// Joins ClientKey and BatchAccountKey with '^' in that order, so ClientKey "a" and
        /// BatchAccountKey "b" give "a^b". A null entry becomes empty, giving "^b" when ClientKey
        /// is null. A '^' inside either value would make the two parts impossible to tell apart on
        /// splitting.
        /// </summary>
        public string EncryptConverterSettings()
        {
            var secrets = new string[] { ClientKey, BatchAccountKey };
            return string.Join("^", secrets);
        }
    }
}
