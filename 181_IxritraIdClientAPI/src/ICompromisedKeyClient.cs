/*
 * Declares one asynchronous fetch of compromised keys as a list of strings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface ICompromisedKeyClient : IBaseClient
    {
        Task<List<string>> GetAsync(SessionToken sessionToken);
    }
}
