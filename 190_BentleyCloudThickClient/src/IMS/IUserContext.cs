using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;

namespace Bentley.Cloud.ThickClient.IMS
{
    /// <summary>
    /// The signed-in user as the connection client reads it: profile values, claims-based flags,
    /// and the token with its delegation and refresh.
    /// </summary>
    public interface IUserContext
    {
        SecurityToken SecurityToken { get; }
        string Email { get; }
        string FullName { get; }
        string FirstName { get; }
        string SurName { get; }
        string UserName { get; }
        string UserId { get; }
        string Language { get; }
        string Country { get; }
        bool IsMarketingProspect { get; }
        bool IsBentleyEmployee { get; }
        bool HasSelect { get; }
        string Organization { get; }
        string UltimateSite { get; }
        List<string> Sites { get; }
        List<string> Roles { get; }
        List<string> Entitlements { get; }
        string JobTitle { get; }
        string Phone { get; }
        string City { get; }
        string State { get; }

        SecurityToken GetDelegateToken(string targetRelyingParty, bool ignoreCache = false);
        bool HasRole(Guid roleGuid);
        int RefreshToken(bool ignoreCache = false);
    }
}
