using System.IdentityModel.Tokens;
using Bentley.Cloud.ThickClient.IMS;
using Bentley.FENLERIO.Licensing.Client;

namespace Bentley.Licensing.CloudServices.Authentication.Client
{
    /// <summary>
    /// Token parsing and expiry checks of the connection client authenticator. The checks read a
    /// token the way the in-process holder does, without touching the holder's own credentials.
    /// </summary>
    public partial class CCAuthenticator
    {
        private const string TokenRelyingParty = "sso://wsfed_desktop/APP_ID";

        private static InternalAuthenticator TokenReader => InternalAuthenticator.GetAuthenticator();

        /// <summary>
        /// Reads the token as a SAML token, else as an OIDC JWT; null when it is neither.
        /// </summary>
        public SecurityToken DecryptToken(string token)
        {
            try
            {
                return new RESTAuthHelper(TokenRelyingParty).DeserializeToken(token);
            }
            catch
            {
                // not SAML
            }

            try
            {
                return new OidcSecurityToken(token);
            }
            catch
            {
                s_logger.Trace("Token is neither SAML nor OIDC");
                return null;
            }
        }

        public bool IsOIDCNotExpired(string token)
        {
            return TokenReader.IsOIDCNotExpired(token);
        }

        public bool IsSAMLNotExpired(string token)
        {
            return TokenReader.IsSAMLNotExpired(token);
        }

        public IMSUserInfo GetOIDCUserInfo(string token)
        {
            return TokenReader.GetOIDCUserInfo(token);
        }

        public IMSUserInfo GetSAMLUserInfo(string token)
        {
            return TokenReader.GetSAMLUserInfo(token);
        }

        /// <summary>
        /// Clears the connection client's cached tokens; on a login they stay while the same user
        /// is signed in.
        /// </summary>
        public void ClearCachedTokens(bool isLogin = false)
        {
            _client.ClearCachedTokens(isLogin);
        }
    }
}
