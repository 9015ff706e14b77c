using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.IndexManagement
{
    /// <summary>
    /// Represents the status of an indexer.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum IndexerStatus
    {
        /// <summary>
        /// Indicates that the indexer's status is not known.
        /// </summary>
        Unknown,

        /// <summary>
        /// Indicates that the indexer and/or its execution has failed.
        /// </summary>
        Error,

        /// <summary>
        /// Indicates that the indexer is currently being executed.
        /// </summary>
        Running,
    }
}
