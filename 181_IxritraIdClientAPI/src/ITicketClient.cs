/*
 * Declares ticket calls for a named service with string parameter pairs. CanIssueTicketAsync
 * answers yes or no, and GetTicketAsync returns a TicketMessage.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface ITicketClient : IBaseClient
    {
        Task<bool> CanIssueTicketAsync(SessionToken sessionId, string serviceName, Dictionary<string, string> listOfParameters);
        Task<TicketMessage> GetTicketAsync(SessionToken sessionId, string serviceName, Dictionary<string, string> listOfParameters);
    }
}
