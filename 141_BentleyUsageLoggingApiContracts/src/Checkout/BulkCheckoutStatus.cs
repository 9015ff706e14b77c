/*
 * Tracks the progress of one bulk checkout job: its state, total, completed and failed counts,
 * submitter and result download details. The id is not stored: every read derives it from JobId
 * through GetKey. Assigning either counter also stamps LastModifiedTimeZ with the current UTC
 * time; no other setter does. During reading, setters run in the order the properties appear in
 * the input, so an "lmtUtc" placed before a counter is overwritten by the time of deserialization.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    /// <summary>
    /// Any Property modified need to set LastModifiedTimeZ. 
    /// </summary>
    [Serializable]
    [DataContract]
    public class BulkCheckoutStatus
    {
        /// <summary>
        /// The getter rebuilds Id from JobId each time, and the empty private setter discards any
        /// assigned or deserialized "id", so Id cannot drift from JobId.
        /// </summary>
        [JsonProperty("id", Required = Required.Default)]
        [DataMember(Name = "id")]
        public string Id { get { return GetKey(this); } private set { } }

        [JsonProperty("jobState", Required = Required.Always)]
        [DataMember]
        [JsonConverter(typeof(StringEnumConverter))]
        public BulkCheckoutState JobState { get; set; }

        [JsonProperty("totalCheckouts", Required = Required.Always)]
        [DataMember]
        public int TotalCheckouts { get; set; }

        private int failedCheckouts;
        [JsonProperty("failedCheckouts", Required = Required.Default)]
        [DataMember]
        public int FailedCheckouts
        {
            get
            {
                return failedCheckouts;
            }

            // Every assignment stamps the time, even one that leaves the count unchanged.
            set
            {
                failedCheckouts = value;
                LastModifiedTimeZ = DateTime.UtcNow;
            }
        }

        private int completedCheckouts;
        [JsonProperty("completedCheckouts", Required = Required.Always)]
        [DataMember]
        public int CompletedCheckouts
        {
            get
            {
                return completedCheckouts;
            }

            set
            {
                // Assigning this counter also stamps the time, even when the count does not
                // change.
                completedCheckouts = value;
                LastModifiedTimeZ = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Only FailedCheckouts and CompletedCheckouts refresh this on their own, so any other
        /// change must set it explicitly.
        /// </summary>
        [JsonProperty("lmtUtc", Required = Required.Always)]
        [DataMember]
        public DateTime LastModifiedTimeZ { get; set; }

        [JsonProperty("jobID", Required = Required.Always)]
        [DataMember]
        public Guid JobId { get; set; }

        [JsonProperty("ultID", Required = Required.Always)]
        [DataMember]
        public string UltimateId { get; set; }

        /// <summary>
        /// SAS URL to access the result in the Download Link
        /// Open this URL in a browser to get the result
        /// Available only when job is Finished 
        /// </summary>
        [JsonProperty("downloadLink", Required = Required.Default)]
        [DataMember]
        public string DownloadLink { get; set; }

        /// <summary>
        /// Shared Access Signature needed to access the DownloadLink
        /// Available only when job is Finished 
        /// </summary>
        [JsonProperty("sas", Required = Required.Default)]
        [DataMember]
        public string SharedAccessSignature { get; set; }

        /// <summary>
        /// Description must be present and non-null on input, whereas Message may be left out.
        /// </summary>
        [JsonProperty("description", Required = Required.Always)]
        [DataMember]
        public string Description { get; set; }

        [JsonProperty("SubmittedBy", Required = Required.Always)]
        [DataMember]
        public string SubmittedBy { get; set; }

        /// <summary>
        /// SubmittedBy, SubmittedOnZ and Message are written with capitalized keys, unlike the
        /// camel-case keys used elsewhere in this class.
        /// </summary>
        [JsonProperty("SubmittedOnZ", Required = Required.Always)]
        [DataMember]
        public DateTime SubmittedOnZ { get; set; }


        [JsonProperty("Message", Required = Required.Default)]
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// GetKey formats JobId with the default Guid format: 32 lowercase hex digits grouped by
        /// hyphens, 36 characters in all. A null argument throws NullReferenceException.
        /// </summary>
        public static string GetKey(BulkCheckoutStatus me) { return string.Format("{0}", me.JobId); }
    }
}
