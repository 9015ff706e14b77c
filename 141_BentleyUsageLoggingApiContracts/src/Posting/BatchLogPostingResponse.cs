using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Posting
{
    /// <summary>
    /// A Data Contract for providing an endpoint response for a posted batch usage log file
    /// </summary>
    [DataContract]
    public class BatchLogPostingResponse : LogPostingResponse
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public BatchLogPostingResponse()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="response">The log posting response object</param>
        /// <param name="badData">An optional list of bad data</param>
        public BatchLogPostingResponse(ILogPostingResponse response, IList<BadData> badData = null)
        {
            // Copies Message, RequestId, Status and TimeCompleted one by one; a null response
            // throws here.
            Message = response.Message;
            RequestId = response.RequestId;
            Status = response.Status;
            TimeCompleted = response.TimeCompleted;
            // Kept by reference and may be null; readers need the badData key present but accept
            // null as its value.
            BadData = badData;
        }

        #endregion

        #region Properties

        /// <summary>
        /// A collection of bad (and rejected) data in the log posting
        /// </summary>
        [DataMember(Name = "badData")]
        [JsonProperty("badData", Required = Required.AllowNull)]
        public IList<BadData> BadData { get; set; }

        #endregion
    }
}
