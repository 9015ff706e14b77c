/*
 * Declares update checks and downloads for a product version under a session token.
 */
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface ISoftwareUpdateClient : IBaseClient 
    {
        Task<SoftwareUpdateMessage> IsUpdateAvailableAsync(SessionToken sessionId, string product, string version, string osVersion);
        /// <summary>
        /// Fetches one numbered block and, unlike the other two calls, takes no OS version.
        /// </summary>
        Task<byte[]> DownloadBlockAsync(SessionToken sessionId, string product, string version, int block);
        Task<byte[]> DownloadAsync(SessionToken sessionId, string product, string version, string osVersion);
    }
}
