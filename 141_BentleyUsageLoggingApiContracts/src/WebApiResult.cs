using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts
{
    /// <summary>
    /// A Data Contract for used to return and return Web API results from any ULAS Web API service
    /// </summary>
    public class WebApiResult<T>
    {
        #region Properties

        /// <summary>
        /// The result of the request
        /// </summary>
        [DataMember, JsonProperty]
        public T Result { get; set; }

        /// <summary>
        /// Provides optional information about the result of the request (e.g. Exception, 
        /// or results of processing including status or statistics.
        /// </summary>
        [DataMember, JsonProperty]
        public string Message { get; set; }

        /// <summary>
        /// Provides a flag indicating if the action completed without an error or not
        /// </summary>
        [DataMember, JsonProperty]
        public bool IsSuccessful { get; set; }

        #endregion
    }
}
