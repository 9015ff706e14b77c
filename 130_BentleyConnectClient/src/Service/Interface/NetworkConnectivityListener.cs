// Written from its caller (App): tells the client when this machine gains or loses a network connection, so
// that the tray icon and the token refresh follow it. Start/Stop attach to and detach from the system's
// network-availability change.
using System;
using System.Net.NetworkInformation;

namespace Bentley.Connect.Client.Service.Interface
{
    public class NetworkConnectivityEventArgs : EventArgs
    {
        public NetworkConnectivityEventArgs(bool isConnectedToInternet)
        {
            IsConnectedToInternet = isConnectedToInternet;
        }

        public bool IsConnectedToInternet { get; }
    }

    public class NetworkConnectivityListener
    {
        public event EventHandler<NetworkConnectivityEventArgs> NetworkConnectivityChanged;

        public void Start()
        {
            NetworkChange.NetworkAvailabilityChanged += OnAvailabilityChanged;
        }

        public void Stop()
        {
            NetworkChange.NetworkAvailabilityChanged -= OnAvailabilityChanged;
        }

        void OnAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            NetworkConnectivityChanged?.Invoke(this, new NetworkConnectivityEventArgs(e.IsAvailable));
        }
    }
}
