// App members that its windows and view models use, written from those callers: the messaging and options
// windows it keeps, the main window, and the start-up and refresh signals (the client's named session events,
// which the main windows wait on).
namespace Bentley.Connect.Client
{
    using Bentley.Connect.Client.ConnectionClient.Model;

    public partial class App
    {
        /// <summary>The sign-in / EULA / signed-in window (created by MainAppWindow.ShowMessagingWindow).</summary>
        internal Views.Messaging Messaging { get; set; }

        /// <summary>The options window (created by the tray's configuration entry).</summary>
        internal Views.Configuration Configuration { get; set; }

        internal MainAppWindow MainAppWindow
        {
            get { return MainAppWindow.GetInstance(); }
        }

        /// <summary>Signals that the client has started (after a successful sign-in).</summary>
        public static void SetStartupEvent()
        {
            ClientSessionEvents.CallEvent(SessionEventNames.Startup);
        }

        /// <summary>Asks the main window to refresh its display, as the refresh event from another program does.</summary>
        public void Refresh()
        {
            ClientSessionEvents.CallEvent(SessionEventNames.Refresh);
        }
    }
}
