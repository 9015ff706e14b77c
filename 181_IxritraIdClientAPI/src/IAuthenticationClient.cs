/*
 * Declares session checks keyed by a SessionToken, all returning tasks.
 */
using System;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface IAuthenticationClient : IBaseClient 
    {
        Task<bool> IsSignedInAsync(SessionToken sessionToken);
        /// <summary>
        /// The Tuple items are unnamed, so callers read the two flags and the returned SessionToken
        /// (Item3) by position.
        /// </summary>
        Task<Tuple<bool, bool,SessionToken>> RefreshSessionTokenAsync(SessionToken sessionToken);
        Task<Tuple<bool, bool>> CheckTokenValidAsync(SessionToken sessionToken);
    }
}
