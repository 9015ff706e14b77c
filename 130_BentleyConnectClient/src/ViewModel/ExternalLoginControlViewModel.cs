using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.ViewModels;
using Bentley.Select.Shareable;
using Bentley.Update.Client;
using Common.Logging;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Bentley.Connect.Client.ViewModel
{
    /// <summary>
    /// A login control view model for a login started from an external window, closed after an optional timeout
    /// </summary>
    public class ExternalLoginControlViewModel : LoginControlViewModel
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ExternalLoginControlViewModel));
        private Timer _timer;
        private TimeSpan _timeout = TimeSpan.MaxValue;

        /// <summary>
        ///  Constructs a new instance of the ExternalLoginControlViewModel
        /// </summary>
        public ExternalLoginControlViewModel(Window window, TimeSpan timeout) : base(ServiceLocator.Current.GetInstance<IMainNavigation>(), window)
        {
            // TimeSpan.MaxValue means no timeout, so no timer is created and the window stays open
            // until sign-in completes.
            if (timeout != TimeSpan.MaxValue)
            {
                _timeout = timeout;
                // The timer fires once, because its period is infinite. Keeping it in a field
                // keeps it reachable until it fires.
                _timer = new Timer(TimeoutElapsed, null, _timeout, Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ExternalLoginControlViewModel()
        {
            // The timer is null when no timeout was given.
            if (_timer != null)
                _timer.Dispose();
        }

        /// <summary>
        /// Performs operations required right after a successful login
        /// </summary>
        protected override void PostSuccessfulLoginProcess()
        {
            //indicate that the app started 
            ApplicationIndicators.IndicateAppStarted();

            // Add a wait for the license ack here if:
            // 1. user hasn't already ack'ed this license version 
            // 2. if we have a license to ack
            AutoResetEvent m_licAckWaitHandle = new AutoResetEvent(false);
            if (!Framework.Manager.GetManager().UserAcceptedEULA)
            {
                // If there is no eula, no license terms should be shown so no need to wait
                if (string.IsNullOrEmpty(Manager.GetManager().EULAText))
                {
                    // Without licence text the user cannot accept. The manager is reset and the
                    // method returns without marking the feature or closing the window.
                    Manager.Reset();
                    MessageBox.Show(Properties.Resources.Error_LogonEULAUnavailable, Properties.Resources.Error_LogonFailure_Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // execute on the main thread since this modifies the UI
                MainWindow.Instance.Dispatcher.Invoke(new Action(() => {
                    MainWindow.Instance.ResetContextMenu();

                    // Display license agreement page
                    _service.NavigateTo("LicenseAgreement", this is ExternalLoginControlViewModel);
                }));
                MainWindow.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        ((MainNavigationService)_service).PageChanged += (o, e) =>
                        {
                            // The handle is set only when navigation reaches "AuthenticatedView".
                            // Other page changes are ignored.
                            if (_service.CurrentPageKey == "AuthenticatedView")
                                m_licAckWaitHandle.Set();
                        };
                        MainNavigationService ms = new MainNavigationService(MainWindow);

                        // Configure the license agreement page
                        ms.Configure("LicenseAgreement", new PageInfo(new Uri("../Views/LicenseAgreement.xaml", UriKind.Relative)));

                        // Display license agreement page
                        ms.NavigateTo("LicenseAgreement", this is ExternalLoginControlViewModel);
                    }
                    catch (Exception ex)
                    {
                        s_logger.ErrorFormat(ExceptionHelper.PrintAllExceptions(ex));
                    }
                }));
            }
            else
            {
                // Terms already accepted, so the waiting task proceeds at once.
                m_licAckWaitHandle.Set();
            }

            CancellationTokenSource ts = new CancellationTokenSource();
            Task.Factory.StartNew(new Action(() =>
            {
                // This wait has no timeout. Feature marking and closing happen only after the
                // handle is set. Waiting on a pool thread keeps the dispatcher free to show the
                // licence page and raise PageChanged.
                m_licAckWaitHandle.WaitOne();
                if (this is ExternalLoginControlViewModel)
                    Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_SignIn_FromExternalWindow);
                else
                    Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_SignIn_FromClient);

                // The window must be closed on its own dispatcher thread.
                m_window.Dispatcher.Invoke(new Action(() =>
                {
                    ExceptionHelper.TryCatchLog(() =>
                    {
                        m_window.Close();
                    });
                }));
            }));
        }

        /// <summary>
        /// Closes the login window when the timeout has elapsed
        /// </summary>
        /// <param name="state">Timer state object not used</param>
        private void TimeoutElapsed(object state)
        {
            CancellationTokenSource ts = new CancellationTokenSource();
            // The timer callback runs on a pool thread, so the close goes through the window's
            // dispatcher.
            Task.Factory.StartNew(new Action(() =>
            {
                // A cancelled dispatcher call is swallowed. Other exceptions fault the task and
                // are logged by the continuation.
                try
                {
                    m_window.Dispatcher.Invoke(new Action(() =>
                    {
                        ExceptionHelper.TryCatchLog(() =>
                        {
                            m_window.Close();
                        });
                    }));
                }
                catch (TaskCanceledException) { }
            }), ts.Token).ContinueWith(r =>
            {
                // Check if there is an exception that is filed
                if (!r.IsCanceled && r.IsFaulted)
                    s_logger.ErrorFormat("TimeoutElapsed exception in task", r.Exception);
            });
        }
    }
}
