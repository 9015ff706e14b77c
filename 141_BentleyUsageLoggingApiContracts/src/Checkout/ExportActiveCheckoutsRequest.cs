using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    /// <summary>
    /// Data Contract to generate csv file
    /// Note: Not using properties with internal fields, as the Respose Deserialize get affected.
    /// </summary>
    public class ExportActiveCheckoutsRequest
    {
        /// <summary>
        /// property to enter start date 
        /// </summary>
        [JsonProperty]
        [DataMember]
        public string StartDate;
    }

}
