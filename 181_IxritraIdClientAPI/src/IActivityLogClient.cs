/*
 * Declares an asynchronous client that sends log entries under a session token: one
 * system-information request, or activity messages either singly or as a list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface IActivityLogClient : IBaseClient 
    {
        Task<bool> LogSystemInformationAsync(SessionToken sessionToken, LogSystemInformationRequest logEntry);
        Task<bool> LogActivityAsync(SessionToken sessionToken, ActivityLogMessage message);
        Task<bool> LogActivityAsync(SessionToken sessionToken, List<ActivityLogMessage> messages);
    }
}
