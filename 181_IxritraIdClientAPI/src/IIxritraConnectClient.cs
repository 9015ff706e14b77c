/*
 * Declares an update lookup and a block-wise download for the connect client. Unlike most clients
 * here, neither call takes a session token.
 */
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface IIxritraConnectClient : IBaseClient
    {
        Task<IxritraConnectUpdateMessage> IsIxritraConnectUpdateAvailable(string version, string osVersion);
        Task<byte[]> DownloadIxritraConnectBlock(string downloadKey, int block);

    }
}
