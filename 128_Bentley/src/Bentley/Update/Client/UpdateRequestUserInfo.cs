namespace Bentley.Update.Client
{
    using System.Collections.Generic;

    /// <summary>
    /// Represent a user info in the context of an update request for a user.
    /// </summary>
    public class UpdateRequestUserInfo
    {
        /// <summary>
        /// Enum member order sets the underlying values: SAML is 0 and OIDC is 1, so a
        /// default-initialized value is SAML even though the constructor defaults to OIDC.
        /// </summary>
        public enum UserTokenType
        {
            /// <summary>
            /// SAML token in base64 encoding.
            /// </summary>
            SAML,

            /// <summary>
            /// OIDC access token opaque string.
            /// </summary>
            OIDC
        }

        /// <summary>
        /// Gets or sets the user token associated to the api call. Token could be a saml token or oidc access token
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Gets or sets the type of user token - Saml or OIDC.
        /// </summary>
        public UserTokenType TokenType { get; set; }

        /// <summary>
        /// Optional extra user data; stays null when the constructor gets none.
        /// </summary>
        public IDictionary<string, object> Data { get; set; }

        /// <summary>
        /// Create a new instance of the UserInfo class.
        /// </summary>
        /// <param name="token">User token.</param>
        /// <param name="tokenType">Type of user token.</param>
        /// <param name="data">User data.</param>
        public UpdateRequestUserInfo(string token, UserTokenType tokenType = UserTokenType.OIDC, IDictionary<string, object> data = null)
        {
            // Values are assigned as given, with no validation; a null or empty token is accepted.
            Token = token;
            TokenType = tokenType;
            Data = data;
        }
    }
}
