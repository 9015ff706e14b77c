using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// Contains information for a single trial entitlement response.
    /// </summary>
    public class TrialEntitlementResponse
    {
        /// <summary>
        /// Gets or sets the unique identifier of a matching row in TrialGrantedEntitlement table.
        /// </summary>
        /// <value>The unique identifier of a matching row in TrialGrantedEntitlement.</value>
        [DataMember(Name = "key")]
        [JsonProperty(PropertyName = "key", Required = Required.Always)]
        public string RowId { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of the TrialGrantedEntitlement.
        /// </summary>
        /// <value>The unique identifier of the TrialGrantedEntitlement.</value>
        [DataMember(Name = "trialEntitlement")]
        [JsonProperty(PropertyName = "trialEntitlement", Required = Required.Always)]
        public int TrialEntitlementId { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of a principal.
        /// </summary>
        /// <value>The unique identifier of the principal.</value>
        [DataMember(Name = "pcplId")]
        [JsonProperty(PropertyName = "pcplId", Required = Required.Always)]
        public string PrincipalId { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of a product.
        /// </summary>
        /// <value>The unique identifier of the product.</value>
        [DataMember(Name = "prodId")]
        [JsonProperty(PropertyName = "prodId", Required = Required.Always)]
        public string ProductId { get; set; }

        /// <summary>
        /// Gets or sets the version of a product.
        /// </summary>
        /// <value>The version of the product.</value>
        [DataMember(Name = "version")]
        [JsonProperty(PropertyName = "version", Required = Required.AllowNull)]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of a securable.
        /// </summary>
        /// <value>The unique identifier of the securable.</value>
        [DataMember(Name = "secId")]
        [JsonProperty(PropertyName = "secId", Required = Required.Always)]
        public string SecurableId { get; set; }

        /// <summary>
        /// Gets or sets the date-time when the trial has started.
        /// Expected format of date-time is ISO 8601 UTC
        /// i.e. "2019-10-04T19:27:06.2963417Z" where time portion is hh:mm::ssssss
        /// , but can accept a shorter string for format soecifier "o", for instance- "2019-10-04T19:27:06Z".
        /// The API output format is always UTC time with fractional seconds precision upto 7 digits
        /// , but deserializes to DateTimeOffset. Throws error for invalid date-time format.
        /// </summary>
        /// <value>The date-time when the trial has started.</value>
        [DataMember(Name = "trialStartDateTime")]
        [JsonProperty(PropertyName = "trialStartDateTime", Required = Required.Always)]
        public DateTimeOffset TrialStartDateTime { get; set; }

        /// <summary>
        /// Gets or sets the date-time when the trial was last accessed.
        /// Expected format of date-time is ISO 8601 UTC
        /// i.e. "2019-10-04T19:27:06.2963417Z", where time portion is hh:mm::ssssss
        /// , but can accept a shorter string for format soecifier "o", for instance- "2019-10-04T19:27:06Z".
        /// The API output format is always UTC time with fractional seconds precision upto 7 digits
        /// , but deserializes to DateTimeOffset. Throws error for invalid date-time format.
        /// </summary>
        /// <value>The date-time when the trial was last accessed.</value>
        [DataMember(Name = "lastAccessedDateTime")]
        [JsonProperty(PropertyName = "lastAccessedDateTime", Required = Required.Always)]
        public DateTimeOffset LastAccessedDateTime { get; set; }

        /// <summary>
        /// Gets or sets the date-time when the trial entitlement got inserted into the database.
        /// Expected format of date-time is ISO 8601 UTC
        /// i.e. "2019-10-04T19:27:06.2963417Z" where time portion is hh:mm::ssssss
        /// , but can accept a shorter string for format soecifier "o", for instance- "2019-10-04T19:27:06Z".
        /// The API output format is always UTC time with fractional seconds precision upto 7 digits
        /// , but deserializes to DateTimeOffset. Throws error for invalid date-time format.
        /// </summary>
        /// <value>The date-time when the trial entitlement got inserted into the database.</value>
        [DataMember(Name = "insertDateTime")]
        [JsonProperty(PropertyName = "insertDateTime", Required = Required.Always)]
        public DateTimeOffset InsertedDateTime { get; set; }
    }
}
