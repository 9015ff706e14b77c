using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ApiContracts.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Posting
{
    /// <summary>
    /// A Data Contract for providing a general usage log entry
    /// </summary>
    [DataContract]
    public class UsageLogEntry : IUsageLogEntry
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public UsageLogEntry()
        {
        }

        #endregion

        #region Constants

        /// <summary>
        /// Used only through the DefaultValue attribute on LogVersion, which is metadata: no code
        /// assigns it, so a new entry holds 0.0 until set. Json.NET reads the attribute only under
        /// DefaultValueHandling; with Populate a missing lVer becomes 1.0, and with Ignore a value
        /// of 1.0 is left out of the output. The DefaultValue on LogSource follows the same rule.
        /// Three members must be present on every read: secID, fstr and uType. The uType string is
        /// checked against UsageType names, or their Display names, only when DataAnnotations
        /// validation runs; Json.NET itself does not run it, and a failed check throws
        /// ValidationException rather than returning a failure result.
        /// </summary>
        private const double DefaultLogVersion = 1.0;

        #endregion

        #region Properties

        /// <summary>
        /// A client provided unique identifier for the usage record instance. Only required for raw log post 
        /// service since the BLS log parser will generate the value automatically for log files.
        /// </summary>
        [DataMember(Name = "usageId")]
        [JsonProperty("usageId", Required = Required.Default)]
        public Guid UsageId { get; set; }
        
        /// <summary>
        /// Unique CONNECT ultimate group identifier
        /// </summary>
        [DataMember(Name = "ultID")]
        [JsonProperty("ultID", Required = Required.Default)]
        public long UltimateId { get; set; }

        /// <summary>
        /// The (User) Principal Identifier
        /// </summary>
        [DataMember(Name = "pid")]
        [JsonProperty("pid", Required = Required.Default)]
        public string PrincipalId { get; set; }

        /// <summary>
        /// The IMS User Id
        /// </summary>
        [DataMember(Name = "imsID")]
        [JsonProperty("imsID", Required = Required.Default)]
        public Guid ImsUserId { get; set; }

        /// <summary>
        /// The host server name
        /// </summary>
        [DataMember(Name = "hID")]
        [JsonProperty("hID", Required = Required.Default)]
        public string HostName { get; set; }

        /// <summary>
        /// The host server MAC address (encrypted)
        /// </summary>
        [DataMember(Name = "cSID")]
        [JsonProperty("cSID", Required = Required.Default)]
        public string HostSid { get; set; }

        /// <summary>
        /// The operating system user name on the user machine 
        /// </summary>
        [DataMember(Name = "uID")]
        [JsonProperty("uID", Required = Required.Default)]
        public string UserName { get; set; }

        /// <summary>
        /// The operating system user machine MAC address (encrypted)
        /// </summary>
        [DataMember(Name = "uSID")]
        [JsonProperty("uSID", Required = Required.Default)]
        public string UserSid { get; set; }

        /// <summary>
        /// The policy file identifier which uniquely identifies the policy file used to derive the usage record
        /// </summary>
        [DataMember(Name = "polID")]
        [JsonProperty("polID", Required = Required.Default)]
        public Guid PolicyFileId { get; set; }

        /// <summary>
        /// The securable identifier (must be a unique identifier for the product, feature, or platform relative to the enterprise)
        /// </summary>
        [DataMember(Name = "secID")]
        [JsonProperty("secID", Required = Required.Always)]
        public string SecurableId { get; set; }
        
        /// <summary>
        /// The product identifier
        /// </summary>
        [DataMember(Name = "prdid")]
        [JsonProperty("prdid", Required = Required.Default)]
        public int ProductId { get; set; }

        /// <summary>
        /// The master identifier
        /// </summary>
        [DataMember(Name = "mastid")]
        [JsonProperty("mastid", Required = Required.Default)]
        public int MasterId { get; set; }

        /// <summary>
        /// The Entitlement client ID
        /// </summary>
        [DataMember(Name = "clientid")]
        [JsonProperty("clientid", Required = Required.Default)]
        public string ClientId { get; set; }

        /// <summary>
        /// The feature string (product names must be replaced by the last published product ID 
        /// before being written to a feature string)
        /// </summary>
        [DataMember(Name = "fstr")]
        [JsonProperty("fstr", Required = Required.Always)]
        public string FeatureString { get; set; }

        /// <summary>
        /// The version of the LMA agent used to generate the usage log entry
        /// </summary>
        [DataMember(Name = "ver")]
        [JsonProperty("ver", Required = Required.Default)]
        public long Version { get; set; }

        /// <summary>
        /// Unique identifier for the project in which feature usage occurred
        /// </summary>
        [DataMember(Name = "projID")]
        [JsonProperty("projID", Required = Required.Default)]
        public Guid ProjectId { get; set; }

        /// <summary>
        /// Optional. The correlation correlation identifier if provided by the application instance
        /// </summary>
        [DataMember(Name = "corID")]
        [JsonProperty("corID", Required = Required.Default)]
        public Guid CorrelationId { get; set; }

        /// <summary>
        /// The event date time (in UTC) - used to record the time of feature or product usage in GMT / UTC
        /// </summary>
        [DataMember(Name = "evTimeZ")]
        [JsonProperty("evTimeZ", Required = Required.Default)]
        public DateTime EventTimeUtc { get; set; }

        /// <summary>
        /// Log version used when writing a log file or usage payload to the server (default = 1.0; 
        /// string name = lVer)
        /// </summary>
        [DataMember(Name = "lVer")]
        [JsonProperty("lVer", Required = Required.Default)]
        [DefaultValue(DefaultLogVersion)]
        public double LogVersion { get; set; }

        /// <summary>
        /// Log source (batch log file or data streaming via the API; string name = lSrc)
        /// </summary>
        [DataMember(Name = "lSrc")]
        [JsonProperty("lSrc", Required = Required.Default)]
        [JsonConverter(typeof (StringEnumConverter))]
        [DefaultValue(LogPostingSource.RealTime)]
        public LogPostingSource LogSource { get; set; }

        /// <summary>
        /// If provided, the 2-character Internet country code to indicate the country where the usage occurred
        /// </summary>
        [DataMember(Name = "country")]
        [JsonProperty("country", Required = Required.Default)]
        public string CountryIso { get; set; }

        /// <summary>
        /// Usage type
        /// </summary>
        [DataMember(Name = "uType")]
        [JsonProperty("uType", Required = Required.Always)]
        [EnumStringValidator(typeof(UsageType))]
        public string UsageType { get; set; }

        /// <summary>
        /// Contains a generic dictionary of key value pairs about a given usage log
        /// </summary>
        [DataMember(Name = "uAttributes")]
        [JsonProperty("uAttributes", Required = Required.Default)]
        public IDictionary<string, string> UsageLogAttributes { get; set; }

        #endregion
    }
}
