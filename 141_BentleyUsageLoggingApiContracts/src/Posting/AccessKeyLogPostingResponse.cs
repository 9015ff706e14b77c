using System.Collections.Generic;
using System.Runtime.Serialization;
using ApiContracts.AccessKey;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Posting
{
    /// <summary>
    /// A Data Contract for providing an endpoint response for a posted access key usage log
    /// </summary>
    [DataContract]
    public class AccessKeyLogPostingResponse : LogPostingResponse
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public AccessKeyLogPostingResponse()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="response">The log posting response object</param>
        /// <param name="badData">An optional list of bad data</param>
        public AccessKeyLogPostingResponse(ILogPostingResponse response, IList<BadData> badData = null)
        {
            // Wrapping a response always marks the key Valid; callers reporting any other key
            // status must overwrite it afterwards.
            AccessKeyStatus = AccessKeyStatus.Valid;
            // Copies the four shared fields; a null response throws here.
            Message = response.Message;
            RequestId = response.RequestId;
            Status = response.Status;
            TimeCompleted = response.TimeCompleted;
            // The list is kept by reference, not copied. It may be null: the badData key must
            // still be present on read, but null is accepted.
            BadData = badData;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The status of the access key
        /// </summary>
        [DataMember(Name = "keyStatus")]
        [JsonProperty("keyStatus", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public AccessKeyStatus AccessKeyStatus { get; set; }

        /// <summary>
        /// A collection of bad (and rejected) data in the log posting
        /// </summary>
        [DataMember(Name = "badData")]
        [JsonProperty("badData", Required = Required.AllowNull)]
        public IList<BadData> BadData { get; set; }

        #endregion
    }
}
