/*
 * Declares one asynchronous fetch of TokenData for a named service.
 */
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface ITokenClient : IBaseClient 
    {
        Task<TokenData> GetAsync(SessionToken sessionId, string serviceName);
    }
}
