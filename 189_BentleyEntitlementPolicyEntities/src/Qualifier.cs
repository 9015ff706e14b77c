/*
 * A named string value with a type and prompt text. ACLQualifierOverrides and the default
 * qualifiers build on it.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    [Serializable]
    [DataContract]
    public class Qualifier
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string Prompt { get; set; }
    }
}
