/*
 * Data contracts for a WS-Trust style token request and response, plus claim-type requirements.
 * Every member sets an explicit DataMember Name, so the serialized names stay fixed even if a
 * property is renamed. For example, ClaimRequirements is written as "Claims" and IsOptional as
 * "Optional". ADFS_SSO.GetLoggedInUserClaims fills ActAs, KeyType and BootstrapTokenFormat on a
 * request when they are blank.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.STS.Entity
{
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
        [DataMember(Name = "Claims")]
        public List<ClaimTypeRequirement> ClaimRequirements { get; set; }
        /// <summary>
        /// ADFS_SSO treats a value of 0 or less as 60 when it signs in to the Windows endpoint.
        /// </summary>
        [DataMember(Name = "Lifetime")]
        public int Lifetime { get; set; }
        /// <summary>
        /// When both ActAs and OnBehalfOf are blank, GetLoggedInUserClaims fills ActAs with the XML
        /// of the token it gets from the Windows endpoint.
        /// </summary>
        [DataMember(Name = "ActAs")]
        public string ActAs { get; set; }
        [DataMember(Name = "OnBehalfOf")]
        public string OnBehalfOf { get; set; }
        [DataMember(Name = "Properties")]
        public Dictionary<string, object> Properties { get; set; }
        [DataMember(Name = "DeviceId")]
        public string DeviceId { get; set; }
        [DataMember(Name = "AppId")]
        public string AppId { get; set; }
        [DataMember(Name = "LoginContext")]
        public string LoginContext { get; set; }
        /// <summary>
        /// This is the only member marked IsRequired = false. If it is left blank,
        /// GetLoggedInUserClaims sets it to "SAML".
        /// </summary>
        [DataMember(Name = "BootstrapTokenFormat", IsRequired = false)]
        public string BootstrapTokenFormat { get; set; }
    }

    [DataContract(Name = "ClaimType", Namespace = "http://schemas.microsoft.com/ws/2005/05/identity")]
    public class ClaimTypeRequirement
    {
        [DataMember(Name = "Uri")]
        public string Uri { get; set; }
        [DataMember(Name = "Optional")]
        public bool IsOptional { get; set; }
    }

    [DataContract(Name = "RequestSecurityTokenResponse", Namespace = "http://schemas.xmlsoap.org/ws/2005/02/trust")]
    public class RequestSecurityTokenResponse
    {
        [DataMember(Name = "TokenType")]
        public string TokenType { get; set; }
        /// <summary>
        /// The issued token is carried as a string rather than as a typed token object.
        /// </summary>
        [DataMember(Name = "RequestedSecurityToken")]
        public string RequestedSecurityToken { get; set; }
    }
}
