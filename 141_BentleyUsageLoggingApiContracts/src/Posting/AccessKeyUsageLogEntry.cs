using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Posting
{
    /// <summary>
    /// A Data Contract for providing an access key usage log entry 
    /// </summary>
    [DataContract]
    public class AccessKeyUsageLogEntry : IAccessKeyUsageLogEntry
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public AccessKeyUsageLogEntry()
        {
            
        }

        #endregion

        #region Properties

        /// <summary>
        /// Usage log entry
        /// </summary>
        [DataMember(Name = "usageLog")]
        [JsonProperty("usageLog", Required = Required.Always)]
        public UsageLogEntry UsageLog { get; set; }

        /// <summary>
        /// The raw unencrypted access key
        /// </summary>
        [DataMember(Name = "accesskey")]
        [JsonProperty("accesskey", Required = Required.Always)]
        public string AccessKey { get; set; }
        
        /// <summary>
        /// Remote identifier for the remote end (optional)
        /// </summary>
        [DataMember(Name = "cSID")]
        [JsonProperty("cSID", Required = Required.Default)]
        public string RemoteSid { get; set; }

        /// <summary>
        /// Should skip ims id validation
        /// </summary>
        [DataMember(Name = "disableImsIdValidation")]
        [JsonProperty("disableImsIdValidation", Required = Required.Default)]
        public bool DisableImsIdValidation { get; set; }

        #endregion
    }
}
