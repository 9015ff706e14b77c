/*
 * Carries one recommendation request as a DataContract, so only the DataMember properties are
 * serialized; the item travels as a JSON string with its type, subtype and ID.
 */
using System.Runtime.Serialization;

namespace Bentley.Connect.Advisor.Entity
{
    [DataContract]
    public class RecommendRequest
    {
        [DataMember]
        public string UserId { get; set; }

        [DataMember]
        public string ProductId { get; set; }

        [DataMember]
        public string SettingType { get; set; }

        [DataMember]
        public string ItemType { get; set; }

        [DataMember]
        public string ItemID { get; set; }

        [DataMember]
        public string ItemJsonString { get; set; }

        [DataMember]
        public string ItemSubType { get; set; }
    }
}
