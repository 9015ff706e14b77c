// The windows the client shows for other programs (182's IExternalViewCreate, which its ExternalViewManager composes
// from the entry assembly when a program asks through the client's services): the sign-in window (the sign-in page
// over the external sign-in view model, closed on sign-in or after the timeout), the OIDC window, the project chooser
// and the update client's window. Written from its callers; each window is shown on the client's UI thread.
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Cloud.Interface;

namespace Bentley.Connect.Client
{
    [Export(typeof(IExternalViewCreate))]
    public class ExternalViewCreate : IExternalViewCreate
    {
        public bool ShowLoginWindowWithTimeout(IntPtr parentWindowHandle, bool showLoginWarning, TimeSpan timeSpan, bool snoozable)
        {
            return Application.Current.Dispatcher.Invoke(() =>
            {
                var window = new Window { Title = Properties.Resources.App_Title, SizeToContent = SizeToContent.WidthAndHeight };
                new WindowInteropHelper(window).Owner = parentWindowHandle;
                window.Content = new Views.LoginControl { DataContext = new ViewModels.ExternalLoginControlViewModel(window) };
                EventHandler<EventArgs> signedIn = (s, e) => window.Dispatcher.BeginInvoke(new Action(window.Close));
                Manager.UserHasLoggedIn += signedIn;
                var timer = new DispatcherTimer();
                timer.Tick += (s, e) => { timer.Stop(); window.Close(); };
                if (timeSpan > TimeSpan.Zero && timeSpan.TotalMilliseconds <= int.MaxValue)
                {
                    timer.Interval = timeSpan;
                    timer.Start();
                }
                try
                {
                    window.ShowDialog();
                }
                finally
                {
                    timer.Stop();
                    Manager.UserHasLoggedIn -= signedIn;
                }
                return Manager.GetManager().UserLoginSucceeded;
            });
        }

        public bool LaunchOidcAuthWindow(IntPtr parentWindowHandle, string authUrl, string payload)
        {
            return Application.Current.Dispatcher.Invoke(() =>
            {
                using (var window = new Views.OidcAuthFlowWindow(authUrl, payload))
                {
                    new WindowInteropHelper(window).Owner = parentWindowHandle;
                    window.ShowDialog();
                }
                return Manager.GetManager().UserLoginSucceeded;
            });
        }

        public IWSGProjectInfo ShowProjectChooserWindow(IntPtr parentWindowHandle, int productID, Guid projectID, string culture, string windowTitle, string prompt)
        {
            return Application.Current.Dispatcher.Invoke(() =>
            {
                var locator = Application.Current.Resources["Locator"] as ViewModel.ViewModelLocator;
                var dialog = new Views.ProjectChooserDialog { Title = windowTitle, DataContext = locator.ProjectChooserView };
                new WindowInteropHelper(dialog).Owner = parentWindowHandle;
                return dialog.ShowDialog() == true ? dialog.Project : null;
            });
        }

        public void ShowUpdatesWindow()
        {
            Update.Client.UpdateClient.Client.ShowWindow();
        }
    }
}
