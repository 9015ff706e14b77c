/*
 * Data-contract model pairing a product (ID and name) with a generation (ID and name), plus a
 * status, a change text, a long VersionLock and a VersionString. Every member is a plain
 * serializable property, with no validation.
 */
using System.Runtime.Serialization;

namespace Bentley.Engagement.UpdateService.V1.Models
{
    [DataContract]
    public class UpdateConfigurationSetting
    {
        [DataMember]
        public string GenerationName { get; set; }
        [DataMember]
        public int GenerationID { get; set; }

        [DataMember]
        public string Status { get; set; }

        [DataMember]
        public long VersionLock { get; set; }

        [DataMember]
        public int ProductID { get; set; }

        [DataMember]
        public string VersionString { get; set; }

        [DataMember]
        public string ProductName { get; set; }

        [DataMember]
        public string Change { get; set; }

        public UpdateConfigurationSetting()
        { }


    }
}
