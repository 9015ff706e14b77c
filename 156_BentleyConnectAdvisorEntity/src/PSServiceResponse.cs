/*
 * Data contracts for a settings response: a user id, product id and setting type, plus a list of
 * key-value pairs. DataContractSerializer writes only the members marked DataMember.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Connect.Advisor.Entity
{
    [DataContract]
    public class KeyValList
    {
        [DataMember]
        public string Key { get; set; }
        [DataMember]
        public string Value { get; set; }
    }
    
    [DataContract]
    public class PSServiceResponse
    {
        [DataMember]
        public string UserId { get; set; }
        [DataMember]
        public string ProductId { get; set; }
        [DataMember]
        public string SettingType { get; set; }
        [DataMember]
        public List<KeyValList> KeyValueList { get; set; }
    }

}
