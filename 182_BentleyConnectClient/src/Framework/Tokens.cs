using System;
using System.IdentityModel.Tokens;
using System.Text;
using Bentley.OIDC.Login;
using Newtonsoft.Json.Linq;

namespace Bentley.Connect.Client.Framework
{
    /// <summary>Token texts to tokens and back: OIDC tokens from their JSON web token text, SAML tokens to a header value.</summary>
    public static class Tokens
    {
        /// <summary>The OIDC token of a JSON web token text.</summary>
        public static SecurityToken DeserializeOidcToken(string jwt)
        {
            return new OidcSecurityToken(jwt);
        }

        /// <summary>A member of a token endpoint's JSON answer (a token text), or null when it has none.</summary>
        public static object GetObjectFromTokenResponse(string tokenResponse, string name)
        {
            JToken value = JObject.Parse(tokenResponse)[name];
            return value == null ? null : ((JValue)value).Value;
        }

        /// <summary>Base64 of the token's XML (UTF-8), as a "Token" authorization header carries it; null for no token.</summary>
        public static string SerializeToken(SecurityToken token)
        {
            string xml = Manager.SerializeToken(token);
            return xml == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(xml));
        }
    }
}
