using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// Overall status of a search indexer.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum IndexerStatus
    {
        Unknown,
        Error,
        Running
    }

    /// <summary>
    /// Status of one indexer execution.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum IndexerExecutionStatus
    {
        TransientFailure,
        Success,
        InProgress,
        Reset
    }
}
