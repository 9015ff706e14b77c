using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Consumption
{
    /// <summary>
    /// Removes a reserved consumption, identified by the ResourceId from reserve.
    /// </summary>
    [DataContract]
    public class DeleteConsumptionEvent : FirstPartyConsumptionEventBase
    {
        private const int DefaultLogVersion = 1;

        /// <summary>
        /// The Resource Id (aka “grant token”) provided by reserve call.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public Guid ResourceId { get; set; }
    }

    /// <summary>
    /// Third-party form of DeleteConsumptionEvent, keyed by ClientId.
    /// </summary>
    [DataContract]
    public class ThirdPartyDeleteConsumptionEvent : ThirdPartyConsumptionEventBase
    {
        private const int DefaultLogVersion = 1;

        /// <summary>
        /// The Resource Id (aka “grant token”) provided by reserve call.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public Guid ResourceId { get; set; }
    }
}
