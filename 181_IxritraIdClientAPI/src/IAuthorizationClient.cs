/*
 * Declares one asynchronous check of whether an external application is allowed for a session
 * token.
 */
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface IAuthorizationClient : IBaseClient 
    {
        Task<AuthorizationResponse> IsExternalApplicationAllowedAsync(SessionToken sessionToken, ExternalAuthorizationRequest requestParameters);
    }
}
