/*
 * A data contract for a token request, written by DataContractSerializer as a RequestSecurityToken
 * element in the contract's namespace. Each DataMember Name sets the element name, and that name
 * can differ from the property name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Bentley.Cloud.ThickClient.IMS
{
    /// <summary>
    /// An XML serializable RequestSecurityToken class
    /// </summary>
    [DataContract(Name = "RequestSecurityToken", Namespace = "http://schemas.xmlsoap.org/ws/2005/02/trust")]
    public class RequestSecurityToken
    {
        [DataMember(Name = "TokenType")]
        public string TokenType { get; set; }

        [DataMember(Name = "KeyType")]
        public string KeyType { get; set; }

        [DataMember(Name = "AppliesTo")]
        public string AppliesTo { get; set; }

        [DataMember(Name = "AppliesToBootstrapToken")]
        public string AppliesToBootstrapToken { get; set; }

        /// <summary>
        /// This member is serialized under the element name Claims, not ClaimRequirements.
        /// </summary>
        [DataMember(Name = "Claims")]
        public List<ClaimTypeRequirement> ClaimRequirements { get; set; }

        /// <summary>
        /// Lifetime is a non-nullable int, so an unset request still writes 0.
        /// </summary>
        [DataMember(Name = "Lifetime")]
        public int Lifetime { get; set; }

        [DataMember(Name = "ActAs")]
        public string ActAs { get; set; }

        [DataMember(Name = "OnBehalfOf")]
        public string OnBehalfOf { get; set; }

        /// <summary>
        /// Values are typed object, so DataContractSerializer can only write value types it knows;
        /// any other type needs to be declared as a known type.
        /// </summary>
        [DataMember(Name = "Properties")]
        public Dictionary<string, object> Properties { get; set; }

        [DataMember(Name = "DeviceId")]
        public string DeviceId { get; set; }

        [DataMember(Name = "AppId")]
        public string AppId { get; set; }

        [DataMember(Name = "LoginContext")]
        public string LoginContext { get; set; }

        /// <summary>
        /// With IsRequired false, reading XML that lacks this element leaves the property null
        /// instead of failing.
        /// </summary>
        [DataMember(Name = "BootstrapTokenFormat", IsRequired = false)]
        public string BootstrapTokenFormat { get; set; }
    }
}
