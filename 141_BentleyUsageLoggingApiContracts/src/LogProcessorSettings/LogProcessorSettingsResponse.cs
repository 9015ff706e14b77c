/*
 * Holds a numeric status and text message, serializable as a data contract response.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.LogProcessorSettings
{
    /// <summary>
    /// Under DataContract, only members marked DataMember get serialized.
    /// </summary>
    [DataContract]
    public class LogProcessorSettingsResponse
    {
        [DataMember]
        public int Status { get; set; }
        [DataMember]
        public string Message { get; set; }
    }
}
