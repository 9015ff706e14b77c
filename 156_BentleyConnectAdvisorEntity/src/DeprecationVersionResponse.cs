/*
 * Data contract reporting a user's current version for a product setting type, plus a list of
 * versions with warning and expiry dates.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Connect.Advisor.Entity
{
    [DataContract]
    public class DeprecationResponse
    {
        [DataMember]
        public string UserId { get; set; }
        [DataMember]
        public string ProductId { get; set; }
        [DataMember]
        public string SettingType { get; set; }
        [DataMember]
        public string CurrentVersion { get; set; }
        [DataMember]
        public List<VersionDetails> VersionList { get; set; }
    }

    public class VersionDetails
    {
        [DataMember]
        public string VersionNo { get; set; }
        /// <summary>
        /// Warning and expiry dates stay as raw strings; nothing here parses them or checks their
        /// format.
        /// </summary>
        [DataMember]
        public string WarningDate { get; set; }
        [DataMember]
        public string ExpiryDate { get; set; }
    }
}
