/*
 * Defines what every client interface here inherits: an availability check, identity values read
 * from a session token, and a SessionUpdated event.
 */
using System;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    /// <summary>
    /// Clients are disposable, so callers own their lifetime.
    /// </summary>
    public interface IBaseClient : IDisposable
    {
        Task<bool> IsAvailableAsync(string proxyCaptionText, string proxyCaptionMessage);

        string GetEmail(SessionToken sessionToken);
        string GetName(SessionToken sessionToken);
        DateTime GetExpiryTime(SessionToken sessionToken);
        string GetIdentifier(SessionToken sessionToken);

        event EventHandler SessionUpdated;
    }
}
