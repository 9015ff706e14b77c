using System;
using Bentley.Connect.Cloud.Interface;

namespace Bentley.Connect.Client.Framework
{
    /// <summary>
    /// The windows the client program shows for the framework: exported through MEF from the entry assembly and
    /// found by ExternalViewManager.
    /// </summary>
    public interface IExternalViewCreate
    {
        bool ShowLoginWindowWithTimeout(IntPtr parentWindowHandle, bool showLoginWarning, TimeSpan timeSpan, bool snoozable);

        bool LaunchOidcAuthWindow(IntPtr parentWindowHandle, string authUrl, string payload);

        IWSGProjectInfo ShowProjectChooserWindow(IntPtr parentWindowHandle, int productID, Guid projectID, string culture, string windowTitle, string prompt);

        void ShowUpdatesWindow();
    }
}
