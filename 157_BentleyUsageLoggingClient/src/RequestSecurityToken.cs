using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.Client
{
    /// <summary>
    /// RequestSecurityToken DataContract for serializing RST Request
    /// to be sent to Service.
    /// </summary>
    [DataContract(Name = "RequestSecurityToken", Namespace = "http://schemas.xmlsoap.org/ws/2005/02/trust")]
    public class RequestSecurityToken
    {
        /// <summary>
        /// Gets or sets token type being requested.
        /// </summary>
        [DataMember(Name = "TokenType")]
        public string TokenType { get; set; }

        /// <summary>
        /// Gets or sets the type of key requested.
        /// </summary>
        [DataMember(Name = "KeyType")]
        public string KeyType { get; set; }

        /// <summary>
        /// Gets or sets the service provider entity AppliesTo address.
        /// </summary>
        [DataMember(Name = "AppliesTo")]
        public string AppliesTo { get; set; }

        /// <summary>
        /// Gets or sets the target service provider AppliesTo address.
        /// </summary>
        [DataMember(Name = "AppliesToBootstrapToken")]
        public string AppliesToBootstrapToken { get; set; }

        /// <summary>
        /// Gets or sets the Claim Type Requirements.
        /// </summary>
        [DataMember(Name = "Claims")]
        public List<ClaimTypeRequirement> ClaimRequirements { get; set; }

        /// <summary>
        /// Gets or sets the requested token lifetime.
        /// </summary>
        [DataMember(Name = "Lifetime")]
        public int Lifetime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating what the client intends to subsequently do
        /// with the token. This is used for token delegation support. This token should be passed
        /// in the ActAs element when authenticating with Windows Identity Foundation protocol.
        /// </summary>
        [DataMember(Name = "ActAs")]
        public string ActAs { get; set; }

        /// <summary>
        /// Gets or sets the compact security token representing the user the client acted on behalf of.
        /// </summary>
        [DataMember(Name = "OnBehalfOf")]
        public string OnBehalfOf { get; set; }

        /// <summary>
        /// Gets or sets the service provider properties.
        /// </summary>
        [DataMember(Name = "Properties")]
        public Dictionary<string, object> Properties { get; set; }

        /// <summary>
        /// Gets or sets the device ID.
        /// </summary>
        [DataMember(Name = "DeviceId")]
        public string DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the Application ID.
        /// </summary>
        [DataMember(Name = "AppId")]
        public string AppId { get; set; }

        /// <summary>
        /// Gets or sets the Login Context.
        /// </summary>
        [DataMember(Name = "LoginContext")]
        public string LoginContext { get; set; }

        /// <summary>
        /// Gets or sets the desired Bootstrap Token Format (SWT or JWT).
        /// </summary>
        [DataMember(IsRequired = false, Name = "BootstrapTokenFormat")]
        public string BootstrapTokenFormat { get; set; }
    }
}
