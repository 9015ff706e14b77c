using System.IdentityModel.Tokens;
using System.Security.Claims;

namespace Bentley.OIDC.Login.Helpers
{
    public static class Extensions
    {
        /// <summary>The text with a "/" at its end (added when missing).</summary>
        public static string AppendForwardSlash(this string target)
        {
            return target.EndsWith("/") ? target : target + "/";
        }

        /// <summary>The user that an OIDC token describes (its claims), or null for a token of another kind.</summary>
        public static ClaimsPrincipal GetOidcClaimsPrincipal(this SecurityToken token)
        {
            var oidcToken = token as OidcSecurityToken;
            if (oidcToken == null)
                return null;
            return new ClaimsPrincipal(new ClaimsIdentity(oidcToken.Claims, "oidc", "name", "role"));
        }
    }
}
