/*
 * Enumerates job states, job results and job types; StringEnumConverter writes each one to JSON by
 * member name rather than as a number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.LogProcessorSettings
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum jobState
    {
        /// <summary>
        /// Reordering members changes their numeric values but not their JSON names.
        /// </summary>
        Accepted,
        Compiling,
        Ended,
        New,
        Queued,
        Running,
        Scheduling,
        Starting,
        Paused,
        WaitingForCapacity
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum jobResult
    {
        None,
        Succeeded,
        Cancelled,
        Failed
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum jobType
    {
        USql,
        Hive
    }

}
