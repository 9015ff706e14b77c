using System;
using System.IdentityModel.Tokens;

namespace Bentley.Licensing.CloudServices.Interfaces
{
    /// <summary>
    /// Provide access to authentication and profile services.
    /// </summary>
    public interface IAuthentication
    {
        /// <summary>
        /// Raised when the authentication state changes.
        /// </summary>
        event EventHandler<AuthEventArgs> AuthEvents;

        /// <summary>
        /// Check if the user is already logged in.
        /// </summary>
        /// <returns>true if logged in, false otherwise.</returns>
        bool IsLoggedIn();

        /// <summary>
        /// This has no summary, so it is unclear how it differs from IsLoggedIn; the two checks are
        /// separate members and callers should not assume they always agree.
        /// </summary>
        bool IsCCLoggedIn();

        /// <summary>
        /// Gets a serialized delegate security token for the given relying party.
        /// </summary>
        /// <param name="relyingParty">The relying party identifier.</param>
        /// <returns>The serialized token.</returns>
        string GetSerializedDelegateSecurityToken(string relyingParty);

        /// <summary>
        /// Get the ClientUserId of the current user.
        /// </summary>
        Guid GetClientUserId();

        /// <summary>
        /// Profile of the signed-in user, and the profile an OIDC or SAML token carries.
        /// </summary>
        Bentley.Cloud.ThickClient.IMS.IMSUserInfo GetUserInfo();
        Bentley.Cloud.ThickClient.IMS.IMSUserInfo GetOIDCUserInfo(string token);
        Bentley.Cloud.ThickClient.IMS.IMSUserInfo GetSAMLUserInfo(string token);

        /// <summary>
        /// Gets the passive url for the given relying party and url.
        /// </summary>
        /// <param name="relyingParty">One of the supported relying party names.</param>
        /// <param name="url">The url to convert.</param>
        /// <returns>The passive url.</returns>
        string GetActiveToPassiveUrl(string relyingParty, string url);

        /// <summary>
        /// Determines whether the current token is an OIDC token.
        /// </summary>
        /// <returns>True if OIDC is the security token used by the authentication process.</returns>
        bool IsTokenOIDC();

        /// <summary>
        /// Decrypts the specified token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>A SecurityToken.</returns>
        SecurityToken DecryptToken(string token);

        /// <summary>
        /// Determines whether the OIDC token is not expired.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>True if OIDC and not expired.</returns>
        bool IsOIDCNotExpired(string token);
        
        /// <summary>
        /// Determines whether the SAML token is not expired.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>True if SAML and not expired.</returns>
        bool IsSAMLNotExpired(string token);

        /// <summary>
        /// Clears cached tokens.
        /// </summary>
        /// <param name="isLogin">Whether the call is made as part of a login.</param>
        void ClearCachedTokens(bool isLogin = false);
    }
}
