/*
 * Carries the settings for a feature-logs conversion run: a source blob, an enumeration window and
 * a processing window, account and table details, pool and job sizing, output folders and optional
 * client credentials, all typed as strings. Members marked Always must be present and non-null
 * when Json.NET reads the settings; the rest may be absent and stay null. EncryptConverterSettings
 * and DecryptConverterSettings form a pair. The first packs four key values into one '^'-separated
 * string, and the second unpacks such a string back into the same four properties by position, so
 * both must keep the same order.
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
    public class FeatureLogsConversionSettings
    {
        /// <summary>
        /// Source blob name, container and key are all optional at deserialization; SourceBlobKey
        /// can instead be restored by DecryptConverterSettings.
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "SourceBlobName")]
        public string SourceBlobName { get; set; }
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "SourceBlobContainer")]
        public string SourceBlobContainer { get; set; }
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "SourceBlobKey")]
        public string SourceBlobKey { get; set; }
        /// <summary>
        /// Two separate windows are required: the enumeration dates and the start and end dates
        /// below, each a plain unparsed string.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "EnumerationStartDate")]
        public string EnumerationStartDate { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "EnumerationEndDate")]
        public string EnumerationEndDate { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "StartDate")]
        public string StartDate { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "EndDate")]
        public string EndDate { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "ProcessingMode")]
        public string ProcessingMode { get; set; }
        /// <summary>
        /// One of the four values packed by EncryptConverterSettings, second in order.
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "StorageConnectionString")]
        public string StorageConnectionString { get; set; }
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
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "PoolId")]
        public string PoolId { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "JobId")]
        public string JobId { get; set; }
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "TableStorageAccountName")]
        public string TableStorageAccountName { get; set; }
        /// <summary>
        /// Three table names are required even though the table account name and its connection
        /// string are optional.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "AzureTableName")]
        public string AzureTableName { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "AzureTableNameFilePaths")]
        public string AzureTableNameFilePaths { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "LookupTableName")]
        public string LookupTableName { get; set; }
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "TableStorageConnectionString")]
        public string TableStorageConnectionString { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "MachineSize")]
        public string MachineSize { get; set; }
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
        [DataMember(Name = "FeatureOutputFolder")]
        public string FeatureOutputFolder { get; set; }
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "RecordOutputFolder")]
        public string RecordOutputFolder { get; set; }
        /// <summary>
        /// ClientID, SubscriptionID, TenantID and ADLSAccountName are optional, and ClientKey among
        /// them is also carried through the packed string.
        /// </summary>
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
        [DataMember(Name = "LogDirectory")]
        public string LogDirectory { get; set; }

        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "WriteMissingFiles")]
        public string WriteMissingFiles { get; set; }

        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "MissingFilesFolder")]
        public string MissingFilesFolder { get; set; }

        /// <summary>
        /// Joins SourceBlobKey, StorageConnectionString, ClientKey and BatchAccountKey with '^' in
        /// that order; nulls become empty text, so values "a", "b", null, "d" give "a^b^^d". A '^'
        /// within a connection string or key would add an extra separator and shift every later
        /// value when the string is split again.
        /// </summary>
        public string EncryptConverterSettings()
        {
            var secrets = new string[] { SourceBlobKey, StorageConnectionString, ClientKey, BatchAccountKey };
            return string.Join("^", secrets);
        }

        /// <summary>
        /// Inverse of EncryptConverterSettings by position: parts 0 to 3 go to the four key
        /// properties. Fewer than four parts throws IndexOutOfRangeException after the first
        /// assignments, leaving earlier properties already overwritten. Extra parts are ignored,
        /// and a null argument throws before any assignment.
        /// </summary>
        public void DecryptConverterSettings(string encrypted)
        {
            // Writes progress markers to the console around the split, not the values themselves.
            Console.WriteLine("trying to split");
            // Splitting "a^b^^d" yields four parts with an empty third part, so ClientKey comes
            // back as empty text rather than null.
            var secrets = encrypted.Split('^');
            Console.WriteLine("split success");
            SourceBlobKey = secrets[0];
            StorageConnectionString = secrets[1];
            ClientKey = secrets[2];
            BatchAccountKey = secrets[3];
        }
    }
}
