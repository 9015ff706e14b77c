/*
 * Declares one asynchronous fetch of CentralServers data for a session token.
 */
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface IEntitlementsClient : IBaseClient 
    {
        Task<Ixritra.Id.Client.API.DataContracts.CentralServers> GetServers(SessionToken sessionId);
    }
}
