/*
 * Drives the single sign-on login view by supplying the SSO control's settings and command
 * targets, switching between the sign-in control and a status display, and finishing the logon. On
 * first run, construction seeds the AutoLogin setting; OnUpdateView then fills the SSO settings
 * and starts the wait state. When a token arrives, OnTokenReceived shows the status display and
 * invokes the internal completion handler. That handler runs Manager.Logon on a thread-pool task
 * and returns to the window's dispatcher for PostSuccessfulLoginProcess.
 * PostSuccessfulLoginProcess then leads to an error, the licence agreement window, or the normal
 * post-login menu, depending on the user's state.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Resources;

using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Helpers;
using Bentley.Connect.Client.Properties;
using Bentley.STS.Client.WPF;
using Bentley.STS.Client.WPF.Views;
using Bentley.Discovery.Buddi.Client;
using System.Threading.Tasks;

namespace Bentley.Connect.Client.ViewModels
{
    /// <summary>
    /// Login control ViewModel
    /// </summary>
    public class LoginControlViewModel : BaseViewModel
    {
        #region Members
        /// <summary>
        /// Delegate field that the constructor wires to OnInternalLogonProcedureComplete.
        /// OnTokenReceived invokes it directly, so that call depends on the subscription having
        /// been made.
        /// </summary>
        private EventHandler<object> InternalLogonProcedureComplete;
        private bool m_isWorking = false;
        private Visibility m_statusVisibility = Visibility.Collapsed;
        private Visibility m_ssoControlVisibility = Visibility.Visible;
        private string m_imsRoot = null;
        private string m_imsMetadataEndpoint = null;
        private string m_errorText = null;
        private string m_errorButtonText = null;
        private string m_productId = null;
        /// <summary>
        /// Starts true, but InitSSOSetup, run from the constructor, replaces it with the result of
        /// GetAutoDetectOrganizationValue.
        /// </summary>
        private bool m_autoDetectOrganization = true;
        private string m_signingInStatusText = null;
        private string m_signInCompleteStatusText = null;
        #endregion Members

        #region Properties
        /// <summary>
        /// Is control working?
        /// </summary>
        public bool IsWorking
        {
            get { return m_isWorking; }
            set
            {
                // Notifies only on an actual change, so assigning the same value twice raises
                // PropertyChanged once.
                if (m_isWorking != value)
                {
                    m_isWorking = value;
                    RaisePropertyChanged(() => IsWorking);
                }
            }
        }

        /// <summary>
        /// Visibility of the status control
        /// </summary>
        public Visibility StatusVisibility
        {
            get { return m_statusVisibility; }
            set
            {
                // Unlike most setters here, this raises PropertyChanged even when the value is
                // unchanged. ShowStatusControl assigns it on every call.
                m_statusVisibility = value;                
                RaisePropertyChanged(() => StatusVisibility);
            }
        }

        /// <summary>
        /// Visibility of the SSO control
        /// </summary>
        public Visibility SSOControlVisibility
        {
            get { return m_ssoControlVisibility; }
            set
            {
                // Also raises PropertyChanged on every assignment. ShowStatusControl always sets
                // it to the opposite of StatusVisibility.
                m_ssoControlVisibility = value;                
                RaisePropertyChanged(() => SSOControlVisibility);
            }
        }
        
        /// <summary>
        /// IMS Root
        /// </summary>        
        public string ImsRoot
        {
            get
            {
                return m_imsRoot;
            }
            set
            {
                if (m_imsRoot != value)
                {
                    m_imsRoot = value;
                    RaisePropertyChanged(() => ImsRoot);
                }
            }
        }

        /// <summary>
        /// IMS Metadata endpoint
        /// </summary>        
        public string ImsMetadataEndpoint
        {
            get
            {
                return m_imsMetadataEndpoint;
            }
            set
            {
                if (m_imsMetadataEndpoint != value)
                {
                    m_imsMetadataEndpoint = value;
                    RaisePropertyChanged(() => ImsMetadataEndpoint);
                }
            }
        }

         /// <summary>
        /// Error text
        /// </summary>        
        public string ErrorText
        {
            get
            {
                return m_errorText;
            }
            set
            {
                if (m_errorText != value)
                {
                    m_errorText = value;
                    RaisePropertyChanged(() => ErrorText);
                }
            }
        }

        /// <summary>
        /// Error connect button text
        /// </summary>        
        public string ErrorConnectButtonText
        {
            get
            {
                return m_errorButtonText;
            }
            set
            {
                if (m_errorButtonText != value)
                {
                    m_errorButtonText = value;
                    RaisePropertyChanged(() => ErrorConnectButtonText);
                }
            }
        }

        /// <summary>
        /// Product id
        /// </summary>        
        public string ProductId
        {
            get
            {
                return m_productId;
            }
            set
            {
                if (m_productId != value)
                {
                    m_productId = value;
                    RaisePropertyChanged(() => ProductId);
                }
            }
        }

        /// <summary>
        /// Auto detect organization automatically
        /// </summary>
        public bool AutoDetectOrganization
        {
            get
            {
                return m_autoDetectOrganization;
            }
            set
            {
                if (m_autoDetectOrganization != value)
                {
                    m_autoDetectOrganization = value;
                    RaisePropertyChanged(() => AutoDetectOrganization);
                }
            }
        }

        /// <summary>
        /// Status label signing in
        /// </summary>        
        public string SigningInStatusText
        {
            get { return m_signingInStatusText; }
            set
            {
                if (m_signingInStatusText != value)
                {
                    m_signingInStatusText = value;
                    RaisePropertyChanged(() => SigningInStatusText);
                }
            }
        }

        /// <summary>
        /// Status label signed in
        /// </summary>        
        public string SignInCompleteStatusText
        {
            get { return m_signInCompleteStatusText; }
            set
            {
                if (m_signInCompleteStatusText != value)
                {
                    m_signInCompleteStatusText = value;
                    RaisePropertyChanged(() => SignInCompleteStatusText);
                }
            }
        }

        /// <summary>
        /// Returns the window passed to the constructor, or the application's main window when none
        /// was given; the parameterless constructor passes null. The dispatcher and cursor calls in
        /// this class go through this property.
        /// </summary>
        protected Window MainWindow
        {
            get { return m_window ?? Application.Current.MainWindow; }
        }

        protected Window m_window = null;

        /// <summary>
        /// Each read builds a new DelegateCommand around OnTokenReceived. The other three commands
        /// follow the same pattern with their own handlers.
        /// </summary>
        public ICommand TokenReceivedCommand
        {
            get { return new DelegateCommand(OnTokenReceived); }
        }

        public ICommand ErrorOccurredCommand
        {
            get { return new DelegateCommand(OnErrorOccurred); }
        }

        public ICommand LogMessageCommand
        {
            get { return new DelegateCommand(OnLogMessage); }
        }

        public ICommand UpdateViewCommand
        {
            get { return new DelegateCommand(OnUpdateView); }
        }
        #endregion Properties

        /// <summary>
        /// constructor
        /// </summary>
        public LoginControlViewModel()
            : this(null)
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        public LoginControlViewModel(Window mainWindow)
        {

            m_window = mainWindow;
            this.PropertyChanged += LoginControlViewModel_PropertyChanged;            
            // Must be done before OnTokenReceived can run, because that method invokes this field
            // without a null check.
            InternalLogonProcedureComplete += OnInternalLogonProcedureComplete;

            // default the 'Auto login at logon' setting the 1st time
            if (null == ApplicationSettings.GetSetting("AutoLogin"))
            {
                // Runs only when AutoLogin has never been stored: the setting is written as true
                // and the client is set to run at login. A stored value, even false, is left
                // untouched on later runs.
                ApplicationSettings.SetBoolSetting("AutoLogin", true);
                Framework.Manager.GetManager().RunClientAtLogin = true;
            }

            // Performs the same refresh as UpdateViewCommand. It fills the SSO settings and enters
            // the wait state, so IsWorking is true and the wait cursor shows as soon as the view
            // model exists.
            OnUpdateView(null);
        }        

        #region SSO Login

        /// <summary>
        /// Initialize SSO setup
        /// </summary>
        protected void InitSSOSetup()
        {
            SigningInStatusText = Resources.SSO_SigningIn_Text; 
            SignInCompleteStatusText = Resources.SSO_SigninComplete_Text;
            // Both IMS addresses are read from URLManager on every call, so each refresh picks up
            // their current values.
            ImsRoot = URLManager.GetIMSFederatedAuthenticationUrl();
            ImsMetadataEndpoint = URLManager.GetIMSFederationMetadataUrl();
            ErrorText = Resources.Login_ErrorText;
            ProductId = "YOUR_PRODUCT_ID";
            ErrorConnectButtonText = Resources.Login_ErrorConnectButtonText;
            AutoDetectOrganization = GetAutoDetectOrganizationValue();
        }

        /// <summary>
        /// Returns true only when all three checks pass, tested in order and stopping at the first
        /// failure. For example, a stored AutoLogin of false returns false even with no noautosso
        /// argument and no explicit sign-out.
        /// </summary>
        public bool GetAutoDetectOrganizationValue()
        {
            if (Globals.Arguments.Exists("noautosso"))
                return false;
            if (Manager.GetManager().ExplicitSignOutDetected)
                return false;
            if (!ApplicationSettings.GetBoolSetting("AutoLogin"))
                return false;

            return true;
        }
        
        /// <summary>
        /// Call back on control property changed
        /// </summary>
        private void LoginControlViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        #endregion SSO Login

        #region Event Handlers
        /// <summary>
        /// Done clicked event
        /// </summary>
        private void OnDoneClick()
        {
            StartWait();                             
        }

        /// <summary>
        /// Internal login procedure complete event
        /// </summary>
        /// <param name="sender">Object invoking the event</param>
        /// <param name="param">object containing args and client window</param>
        private void OnInternalLogonProcedureComplete(object sender, object param)
        {
            try
            {
                // param must be a Tuple<object, object> holding the window and the authentication
                // args, as built by OnTokenReceived. Any other shape throws here and is only
                // logged by the outer catch.
                Tuple<object, object> data = (Tuple<object, object>)param;
                Window win = (Window)(data.Item1);
                AuthenticationEventArgs args = data.Item2 as AuthenticationEventArgs;

                // Switch to background thread since Manager.Logon calls UserProject synchronous query
                var task = System.Threading.Tasks.Task.Run(() =>
                {
                   try
                   {
                   // Exceptions thrown in this task are logged, and the sign-on control is shown
                   // again in place of the status control.
                   Manager.GetManager().Logon(args.Token, args.Principal, true);

                   // Marshals back to the window's dispatcher because PostSuccessfulLoginProcess
                   // opens windows and message boxes. It runs only when Logon returned without
                   // throwing.
                   win.Dispatcher.Invoke(() =>
                   {
                       PostSuccessfulLoginProcess();
                   });
                   }
                   catch (Exception taskEx)
                   {
                       LoggerManager.GetLogger().Error(ExceptionHelper.PrintAllExceptions(taskEx));
                       // StopWait and ShowStatusControl route their cursor and visibility changes
                       // through the main window's dispatcher, which lets this pool thread call
                       // them.
                       StopWait();
                       ShowStatusControl(false);
                   }
                });
            }
            catch (Exception ex)
            {
                // Reached only by failures before the task starts, such as a bad cast of param.
                // Errors inside the task are handled by the task's own catch.
                LoggerManager.GetLogger().Error(ExceptionHelper.PrintAllExceptions(ex));
            }
        }
        #endregion Event Handlers

        #region SSO Controls event handlers
        /// <summary>
        /// Show status control
        /// </summary>
        /// <param name="showit">True to indicate need to show it</param>
        public void ShowStatusControl(bool showit)
        {
            // Invoke lets this be called from any thread, including the logon task. This method
            // always sets the two visibilities to opposite values, so it leaves exactly one of the
            // status display and the SSO control showing.
            MainWindow.Dispatcher.Invoke(() =>
            {
                if (showit)
                {
                    StatusVisibility = Visibility.Visible;
                    SSOControlVisibility = Visibility.Collapsed;
                }
                else
                {                                        
                    StatusVisibility = Visibility.Collapsed;
                    SSOControlVisibility = Visibility.Visible;                    
                }
            });
        }
        
        /// <summary>
        /// Token recived event
        /// </summary>
        /// <param name="parameter">authentication event args</param>
        private void OnTokenReceived(object parameter)
        {
            ShowStatusControl(true);
            // The window is captured here on the calling thread, so the logon task can later
            // dispatch back to it.
            Tuple<object, object> data = new Tuple<object, object>(MainWindow, parameter);
            InternalLogonProcedureComplete(null, data);
        }

        /// <summary>
        /// Error occured delegate
        /// </summary>
        /// <param name="obj">object causing the delegate to be called</param>
        private void OnErrorOccurred(object obj)
        {
            StopWait();
            // obj may be any object. A value that is not an Exception is logged with the fallback
            // text in place of a message.
            Exception ex = obj as Exception;
            LoggerManager.GetLogger(nameof(SingleSignOnControl))      
                .Error("An error occured during federated login process - {0}", ex != null ? ex.Message : "No error information received");
        }

        /// <summary>
        /// Message event
        /// </summary>
        /// <param name="obj">message event args</param>
        private void OnLogMessage(object obj)
        {
            MessageEventArgs args = obj as MessageEventArgs;
            LoggerManager.GetLogger(nameof(SingleSignOnControl)).Debug(args.Message);
        }

        /// <summary>
        /// Update view event
        /// </summary>
        /// <param name="obj">object causing the delegate to be called</param>
        private void OnUpdateView(object obj)
        {            
            // After an explicit sign-out, the SSO control replaces any status display before the
            // settings are refreshed.
            if( Manager.GetManager().ExplicitSignOutDetected )
            {
                ShowStatusControl(false);
            }

            InitSSOSetup();
            // OnDoneClick only calls StartWait, so every view update leaves IsWorking true and the
            // cursor waiting until StopWait runs.
            OnDoneClick();
        }
        #endregion SSO Controls event handlers

        #region utility methods
        /// <summary>
        /// Is object valid?
        /// </summary>
        /// <param name="obj">Object to validate</param>
        /// <returns>True if object is valid</returns>
        private bool IsValid(DependencyObject obj)
        {
            // Recursive: an object counts as valid only if it has no validation error and every
            // DependencyObject among its logical children is valid too.
            return !Validation.GetHasError(obj) &&
                LogicalTreeHelper.GetChildren(obj).OfType<DependencyObject>().All(child => IsValid(child));
        }

        /// <summary>
        /// Post successful login tasks
        /// </summary>
        protected virtual void PostSuccessfulLoginProcess()
        {
            // set the main ui thread startup event
            App.SetStartupEvent();

            // Checked first, so a marketing prospect is reset and shown an error even if the EULA
            // was accepted.
            if (Manager.GetManager().UserManager.IsMarketingProspect == true)
            {
                Manager.Reset();
                MessageBox.Show(Resources.Error_LogonMarketingProspect, Resources.Error_LogonFailure_Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (!Manager.GetManager().UserAcceptedEULA)
            {
                // With no EULA text there is nothing to accept, so the manager is reset and an
                // error is shown. Otherwise the licence agreement window opens.
                if (string.IsNullOrEmpty(Manager.GetManager().EULAText))
                {
                    Manager.Reset();
                    MessageBox.Show(Resources.Error_LogonEULAUnavailable, Resources.Error_LogonFailure_Title, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    MainAppWindow.ShowMessagingWindow(Views.Messaging.MessageWindowView.LicenseAgreement, true);
                }
            }
            else
            {
                if (Manager.GetManager() != null)
                {
                    // The feature mark depends on the runtime type. An
                    // ExternalLoginControlViewModel instance records sign-in from the external
                    // window; any other instance records sign-in from the client.
                    if (this is ExternalLoginControlViewModel)
                        Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_SignIn_FromExternalWindow);
                    else
                        Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_SignIn_FromClient);
                }

                // Same closing sequence as after accepting the licence: reset the menu, show the
                // ViewOnWeb view, then hide the messaging window.
                MainAppWindow.ResetMenu();
                MainAppWindow.ShowMessagingWindow(Views.Messaging.MessageWindowView.ViewOnWeb, true);
                MainAppWindow.HideMessagingWindow();
            }
        }
        #endregion utility methods

        #region work methods

        /// <summary>
        /// Start wait
        /// </summary>
        public virtual void StartWait()
        {
            // IsWorking is set on the calling thread, while the cursor change goes through the
            // window's dispatcher, so this can be called off the UI thread.
            IsWorking = true;
            MainWindow.Dispatcher.Invoke(() =>
            {
                MainWindow.Cursor = System.Windows.Input.Cursors.Wait;
            });
        }

        /// <summary>
        /// Stop wait
        /// </summary>
        public virtual void StopWait()
        {
            // Reverses StartWait: clears IsWorking and restores the arrow cursor through the
            // dispatcher.
            IsWorking = false;
            MainWindow.Dispatcher.Invoke(() =>
            {
                MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            });
        }

        #endregion work methods
    }
}
