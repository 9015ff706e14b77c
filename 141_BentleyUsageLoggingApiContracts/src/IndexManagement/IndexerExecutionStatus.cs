using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.IndexManagement
{
    /// <summary>
    /// Written as names, so renaming a member changes the wire value.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum IndexerExecutionStatus
    {
        /// <summary>
        /// Indicates that an indexer execution has experienced a transient failure.
        /// </summary>
        TransientFailure,

        /// <summary>
        /// Indicates that an indexer execution has been successfully completed.
        /// </summary>
        Success,

        /// <summary>
        /// Default value TransientFailure is the first member, so reordering changes defaults.
        /// </summary>
        InProgress,

        Reset
    }
}
