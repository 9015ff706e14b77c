using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Bentley.Cloud.ThickClient.IMS
{
    /// <summary>
    /// WIF ClaimType.
    /// Type (Thumbprint) of claim passed from STS to RP.
    /// </summary>
    [DataContract(Name = "ClaimType", Namespace = "http://schemas.microsoft.com/ws/2005/05/identity")]
    public class ClaimTypeRequirement
    {
        [DataMember(Name = "Uri")]
        public string Uri { get; set; }
        [DataMember(Name = "Optional")]
        public bool IsOptional { get; set; }
    }
}
