/*
 * Internal contract for a SignalR client: query connection state, start or stop it, and connect
 * asynchronously using given options.
 */
using Microsoft.AspNet.SignalR.Client;
using System.Threading.Tasks;

namespace SignalRClientLibrary
{
    internal interface ISignalRClient
    {
        bool IsConnected();

        bool IsDisconnected();

        void StopConnection();

        void StartConnection();

        Task ConnectAsync(SignalRConnectionOptions options);
    }
}
