/*
 * Returns an integer status code and a message from a settings call.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.LogProcessorSettings
{
    [DataContract]
    public class LogProcessorSettingsResponse
    {
        public int Status { get; set; }
        public string Message { get; set; }
    }
}
