/*
 * Implements a WPF command that signs the user in through the Connect client API and stores the
 * result on the shared RibbonViewModel. Execute shows a busy cursor and returns early when
 * ConnectHelper already reports an active session. Otherwise it starts the client app if it is not
 * running, shows the login window if there is no session, then copies the session state to the
 * view model.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Bentley.Connect.Client.API.V1;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.RibbonView.ViewModels;

namespace Bentley.RibbonView
    {
    internal class SignInCommand : ICommand
        {
        #region Member Variables

        /// <summary>
        /// Backs the explicitly implemented CanExecuteChanged event.
        /// </summary>
        private EventHandler _canExcecuteChanged;
        private RibbonViewModel _viewModel;
        #endregion

        #region Initialization

        public SignInCommand(RibbonViewModel viewModel)
            {
            _viewModel = viewModel;
            }
        #endregion

        #region ICommand Members

        public bool CanExecute(object parameter)
            {
            return true;
            }

        event EventHandler ICommand.CanExecuteChanged
            {
            add { _canExcecuteChanged += value; }
            remove { _canExcecuteChanged -= value; }
            }

        public void Execute(object parameter)
            {
            try
                {
                // The finally block resets this cursor to null on every path, including the early
                // return and any exception.
                Mouse.OverrideCursor = Cursors.AppStarting;

                // If already logged in, just return
                if (ConnectHelper.Instance.IsUserSessionActive)
                    {
                    _viewModel.IsUserSessionActive = true;
                    return;
                    }

                using (ConnectClientAPI connectAPI = new ConnectClientAPI())
                    {
                    if (!connectAPI.IsRunning())
                        {
                        connectAPI.StartClientApp(true);
                        // Client events are registered on the view model only when this call
                        // starts the client app.
                        _viewModel.RegisterConnectClientEvents();
                        }

                    if (!connectAPI.IsUserSessionActive())
                        {
                        // The login window is parented to the application's main window through
                        // its native handle.
                        connectAPI.ShowLoginWindow(new System.Windows.Interop.WindowInteropHelper(System.Windows.Application.Current.MainWindow).Handle);
                        }

                    // The session state is queried again after the login attempt and stored,
                    // whatever the outcome.
                    _viewModel.IsUserSessionActive = connectAPI.IsUserSessionActive();
                    }
                }
            catch (Exception)
                {
                }
            finally
                {
                Mouse.OverrideCursor = null;
                }
            }
        #endregion

        #region EmptyDelegate

        private static Action EmptyDelegate = delegate () { };
        #endregion
        }
    }
