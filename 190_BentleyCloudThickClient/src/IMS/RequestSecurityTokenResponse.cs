using System;
using System.Linq;
using System.Xml.Serialization;
using System.IdentityModel.Tokens;
using System.Runtime.Serialization;

namespace Bentley.Cloud.ThickClient.IMS
{
    /// <summary>
    /// WIF RequestSecurityTokenResponse.
    /// http://schemas.xmlsoap.org/ws/2005/02/trust/RequestSecurityTokenResponse.
    /// Representation of the response from the IMS STS.
    /// </summary>
    [DataContract(Name = "RequestSecurityTokenResponse", Namespace = "http://schemas.xmlsoap.org/ws/2005/02/trust")]
    public class RequestSecurityTokenResponse
    {
        /// <summary>
        /// Token definition. The format is based on the profile for supported token types defined in
        /// WS-Security. 
        /// Note that 2005/05 identity schema is SAML and WS-Federation
        /// Typical tokentypes for WS-Trust client are SAML (1.1) (http://docs.oasis-open.org/wss/
        /// oasis-wss-saml-token-profile-1.1#SAMLV1.1) and SAML 2.0 (http://docs.oasis-open.org/
        /// wss/oasis-wss-saml-token-profile-1.1#SAMLV2.0)
        /// </summary>
        [DataMember(Name = "TokenType")]
        public string TokenType { get; set; }

        /// <summary>
        /// Token issued by STS. The format of the security token is identical that is being requested.
        /// </summary>
        [DataMember(Name = "RequestedSecurityToken")]
        public String RequestedSecurityToken { get; set; }
    }
}
