/*
 * A sign-in window's view model takes a federated login from its start to a stored credential.
 * InitSSOSetup fills the texts, endpoints and options that the sign-in control binds to. When a
 * token arrives, the EULA check either stores credentials and sets exit code 1, or puts the
 * agreement into HTML and switches to the EULA panel. Accepting the agreement runs
 * EulaManager.AcceptEULA on a BackgroundWorker, then checks again and either stores credentials or
 * reports the error and closes the window. The four Visibility properties act as panels, and the
 * Show* methods set all four so that one of them is Visible.
 */
using System;
using System.IdentityModel.Selectors;
using System.ComponentModel;
using System.Linq;
using System.Security.Authentication;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Bentley.Discovery.Buddi.Client;
using GalaSoft.MvvmLight;
using Bentley.Licensing.IMSLoginClient.Helpers;
using Common.Logging;
using Bentley.Cloud.ThickClient.IMS;
using Bentley.STS.Client.WPF;
using System.Reflection;
using Bentley.Licensing.Client.API.V1;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Cloud.ThickClient.Util.YACLAP;
using System.Windows.Markup;
using System.Xml.Schema;


namespace Bentley.Licensing.IMSLoginClient.ViewModel
{
    /// <summary>
    /// Bound as the window's data context through its commands and properties; every panel switch
    /// and credential write in the sign-in flow passes through this class.
    /// </summary>
    class MainWindowViewModel : ViewModelBase
    {
        #region HACK_COMMAND_LINE_PARAMS

        /// <summary>
        /// Parsed once per process from the raw command line, with '-' and '/' passed as prefix
        /// characters and ':' as the separator. The only lookup here is the "noautosso" check in
        /// GetAutoDetectOrganizationValue.
        /// </summary>
        private static ArgParser argParser = new ArgParser(Environment.GetCommandLineArgs(),  new[] { '-', '/' }, ':');
        #endregion
        /// <summary>
        /// One static logger is shared by every instance; each panel switch writes all four
        /// visibility values to it at debug level.
        /// </summary>
        private static ILog s_logger = LogManager.GetLogger("MainWindowViewModel"); 

        private const string CSS  =".btn,.btn:hover{text-decoration:none}#acceptLink,.btn{color:#fff}.btn{font-family:Arial;font-size:16px;background:#56AA1C;padding:10px 20px}.btn:hover{background:#458716}";
        /// <summary>
        /// Kept out of String.Format on purpose: the braces in its inline CSS would be read as
        /// format items and throw a FormatException.
        /// </summary>
        private const string m_htmlStart = "<html><head><meta charset=\"UTF-8\"></head><style>body {font-family: \"Segoe UI\", \"Segoe\", \"Times New Roman\", Times, serif;} .btn,.btn:hover{text-decoration:none}#acceptLink,.btn{color:#fff}.btn{font-family:Arial;font-size:16px;background:#56AA1C;padding:10px 20px}.btn:hover{background:#458716}</style><body>";
        /// <summary>
        /// Its only brace pair is the {0} placeholder, which GetEulaText fills with the localized
        /// accept label to produce the button below the agreement text.
        /// </summary>
        private const string m_htmlEnd = "<br><br><center><a class='btn' id='acceptLink' href='www.bentley.com/accept' >{0}</a></center><br></body></html>";

        /// <summary>
        /// The status panel starts Collapsed and becomes Visible only while a token or an
        /// acceptance is being processed.
        /// </summary>
        private Visibility m_statusVisibility = Visibility.Collapsed;
        public Visibility StatusVisibility
        {
            get
            {
                return m_statusVisibility;
            }
            set
            {
                // Visibility setters raise PropertyChanged on every assignment, unlike the string
                // setters below, which skip equal values.
                m_statusVisibility = value;
                RaisePropertyChanged(() => StatusVisibility);
            }
        }

        /// <summary>
        /// Has no initializer, so it holds Visibility's default value, Visible (enum value 0). The
        /// sign-in control is therefore the panel that shows first.
        /// </summary>
        private Visibility m_ssoControlVisibility;
        public Visibility SSOControlVisibility
        {
            get
            {
                return m_ssoControlVisibility;
            }
            set
            {
                m_ssoControlVisibility = value;
                RaisePropertyChanged(() => SSOControlVisibility);
            }
        }

        private Visibility m_completeControlVisibility = Visibility.Collapsed;
        public Visibility CompletedControlVisibility
        {
            get
            {
                return m_completeControlVisibility;
            }
            set
            {
                m_completeControlVisibility = value;
                RaisePropertyChanged(() => CompletedControlVisibility);
            }
        }

        private Visibility m_eulaControlVisibility = Visibility.Collapsed;
        public Visibility EULAControlVisibility
        {
            get
            {
                return m_eulaControlVisibility;
            }
            set
            {
                m_eulaControlVisibility = value;
                RaisePropertyChanged(() => EULAControlVisibility);
            }
        }

        protected Window m_window;
        protected Window MainWindow
        {
            get
            {
                // Falls back to the application's main window whenever m_window is null. No code
                // in this class assigns m_window.
                return m_window ?? Application.Current.MainWindow;
            }
        }

        private string m_imsRoot;
        public string ImsRoot
        {
            get
            {
                return m_imsRoot;
            }
            set
            {
                // Compares by string value, so when InitSSOSetup runs again with the same URL no
                // change notification is raised and bindings are not refreshed needlessly.
                if (m_imsRoot != value)
                {
                    m_imsRoot = value;
                    RaisePropertyChanged(() => ImsRoot);
                }
            }
        }

        private string m_imsMetadataEndpoint;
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

        private string m_errorText;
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

        private string m_errorTitle;
        public string ErrorTitle
        {
            get
            {
                return m_errorTitle;
            }
            set
            {
                if (m_errorTitle != value)
                {
                    m_errorTitle = value;
                    RaisePropertyChanged(() => ErrorTitle);
                }
            }
        }

        private string m_errorButtonText;
        public string ErrorConnectButton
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
                    RaisePropertyChanged(() => ErrorConnectButton);
                }
            }
        }

        private string m_productId;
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
        /// Starts as true but is overwritten on every InitSSOSetup call with the result of
        /// GetAutoDetectOrganizationValue.
        /// </summary>
        private bool m_autoDetectOrganization = true;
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

        private string m_signingInStatusText;
        public string SigningInStatusText
        {
            get
            {
                return m_signingInStatusText;
            }
            set
            {
                if (m_signingInStatusText != value)
                {
                    m_signingInStatusText = value;
                    RaisePropertyChanged(() => SigningInStatusText);
                }
            }
        }

        private string m_signInCompleteStatusText;
        public string SignInCompleteStatusText
        {
            get
            {
                return m_signInCompleteStatusText;
            }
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
        /// Holds placeholder markup until GetEulaText supplies the real agreement.
        /// </summary>
        private string m_html = @"<html><h1>Agreement</h1></html>";
        public string HTML
        {
            get
            {
                return m_html;
            }
            set
            {
                // May be set to null when GetEulaText fails; the EULA panel is still shown in that
                // case.
                m_html = value;
                RaisePropertyChanged(() => HTML);
            }
        }

        public MainWindowViewModel() : base()
        {
            Init();           
        }

        /// <summary>
        /// An event delegate with one subscriber. Invoking it directly lets exceptions from
        /// OnInternalLogonProcedure reach OnTokenReceived, and that is how "EULA not accepted" is
        /// signalled.
        /// </summary>
        private EventHandler<object> InternalLogonProcedure;
        /// <summary>
        /// Created only once, in InitializeLoginBackgroundWorker, and reused for every Accept
        /// click.
        /// </summary>
        private BackgroundWorker m_acceptInBackground;

        /// <summary>
        /// Initialization
        /// </summary>
        private void Init()
        {
            var app = Application.Current;
            // The handler is subscribed here, before any command can fire; if OnTokenReceived ran
            // with no subscriber, invoking the null delegate would throw.
            InternalLogonProcedure += OnInternalLogonProcedure;
            InitializeLoginBackgroundWorker();
            // Runs InitSSOSetup right away so the bound texts and endpoints have values before the
            // window first renders.
            OnUpdateView(null);
        }

        public ICommand TokenReceivedCommand
        {
            get
            {
                // Each get builds a new command object around the handler; the commands keep no
                // state between reads.
                return new DelegateCommand(OnTokenReceived,null); 
            }
        }

        public ICommand ErrorOccurredCommand
        {
            get
            {
                return new DelegateCommand(OnErrorOccurred);
            }
        }

        public ICommand LogMessageCommand
        {
            get
            {
                return new DelegateCommand(OnLogMessage);
            }
        }

        public ICommand UpdateViewCommand
        {
            get
            {
                return new DelegateCommand(OnUpdateView);
            }
        }

        public ICommand LoadCompleted
        {
            get
            {
                return new DelegateCommand(OnLoadCompleted);
            }
        }
        public ICommand AcceptCommand
        {
            get
            {
                return new DelegateCommand(OnAcceptClick);
            }
        }

        /// <summary>
        /// Handle when browser is completly loaded
        /// </summary>
        /// <param name="obj"></param>
        private void OnLoadCompleted(object obj)
        {
            // Runs the SSO setup again after the browser loads, which also repeats the browser
            // version check and any message box it shows.
            InitSSOSetup();
        }

              
        /// <summary>
        /// Handle when user clicked the Next Button after EULA has shown.
        /// </summary>
        /// <param name="obj"></param>
        void OnAcceptClick(object obj)
        {
            // BackgroundWorker throws InvalidOperationException if RunWorkerAsync is called while
            // it is busy, so a second click during an acceptance in progress is ignored.
            if (!m_acceptInBackground.IsBusy)
            {
                // The status panel stays up until RunWorkerCompleted either shows the completed
                // panel or closes the window.
                ShowStatusControl();
                m_acceptInBackground.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Update UI after token is received successfuly from STS.
        /// </summary>
        /// <param name="parameter"></param>
        private void OnTokenReceived(object parameter)
        {
            try
            {
                // The order matters: status is shown first, then the logon procedure runs, and the
                // completed panel is shown only if the procedure returned without throwing.
                ShowStatusControl();
                InternalLogonProcedure(null, parameter);
                ShowCompletedControl();
            }  catch(AuthenticationException) //Not Accepted License Exception
            {
                // HTML was already filled by OnInternalLogonProcedure before it threw, so the EULA
                // panel opens with the agreement in place.
                ShowEULAPage();
            }
            catch (Exception ex)
            {
                // Other failures leave the status panel showing. OnInternalLogonProcedure has
                // already logged the same exception before rethrowing, so it appears in the log
                // twice.
                s_logger.Error(ex.Message + ex.StackTrace);
            }
           
        }

        /// <summary>
        /// Log the error and show a message when the token has expired
        /// </summary>
        /// <param name="obj"></param>
        private void OnErrorOccurred(object obj)
        {
            // The argument may be something other than an Exception; in that case the log line
            // uses the fallback text.
            var exception = obj as Exception;
            s_logger.Error("An error occurred during federated login process - " + (exception != null ? exception.Message : "No error information received"));

            // Only an expired security token gets a message box; every other error is written to
            // the log only.
            if (exception is System.IdentityModel.Tokens.SecurityTokenExpiredException)
            {
                System.Windows.MessageBox.Show(Properties.Resources.Error_LogonFailure_DateTime, Properties.Resources.Error_LogonFailure_Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Output app message to log file
        /// </summary>
        /// <param name="obj"></param>
        private void OnLogMessage(object obj)
        {
            // Expects a MessageEventArgs from the sign-in control and logs its message at debug
            // level.
            var param = obj as MessageEventArgs;
            s_logger.Debug(param.Message);
        }

        /// <summary>
        /// Get back to initial SSO mode
        /// </summary>
        /// <param name="obj"></param>
        private void OnUpdateView(object obj)
        {
            InitSSOSetup();
        }
        /// <summary>
        /// Internal logon procedure
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="param"></param>
        private void OnInternalLogonProcedure(object sender, object param)
        {
            try
            {
                // If the argument is not an AuthenticationEventArgs, p is null and p.Token throws.
                // The general catch below then logs that exception and rethrows it.
                var p = param as AuthenticationEventArgs;

                using (ServiceClientAPI serviceWrapper = new ServiceClientAPI())
                {
                    // The token is serialized before the acceptance check but is used only on the
                    // accepted branch.
                    string serializedToken = RESTAuthHelper.GetTokenXmlString(p.Token);
                    if (EulaManager.HasAcceptedEULA(p.Token))
                    {
                        serviceWrapper.SetCredentials(serializedToken);
                        // Exit code 1 is set only after credentials are stored; the completion
                        // handler of the background acceptance does the same on its success path.
                        Environment.ExitCode = 1;
                    }
                    else
                    {
                        // HTML is assigned before the throw so that the EULA panel has content
                        // when OnTokenReceived catches the exception.
                        HTML =  GetEulaText(p.Token);
                        throw new AuthenticationException("EULA Not Accepted");
                    }
                }
            }
            catch (AuthenticationException) //EULA not accepted handled in OnTokenReceived
            {               
                // This catch must come before the general one, or the EULA case would be logged as
                // an error. It rethrows untouched so that OnTokenReceived can tell it apart.
                throw;
            }
            catch (Exception ex)
            {
                // Logs and rethrows, so the caller still sees the failure and skips the completed
                // panel.
                s_logger.Error(ex.Message + ex.StackTrace);
                throw;
            }        
        }

        /// <summary>
        /// Preset texts, URLs and product settings used by the SSO UI
        /// </summary>
        protected void InitSSOSetup()
        {
            // Every call sets all the values again. Equal strings raise no notification, but
            // AutoDetectOrganization is recomputed each time.
            SigningInStatusText = Properties.Resources.IMSLoginClient_SigningIn;
            SignInCompleteStatusText = Properties.Resources.IMSLoginClient_SignInComplete;
            // URLManager supplies both the federated sign-in URL and the metadata URL the sign-in
            // control binds to.
            ImsRoot = URLManager.GetIMSFederatedAuthenticationUrl();
            ImsMetadataEndpoint = URLManager.GetIMSFederationMetadataUrl();
            ErrorText = Properties.Resources.IMSLoginClient_ErrorText;
            ErrorTitle = Properties.Resources.IMSLoginClient_ErrorTitle;
            ProductId = "2572";
            ErrorConnectButton = Properties.Resources.IMSLoginClient_ErrorConnectButton;
            // This may show a message box, so InitSSOSetup is not free of UI side effects; it runs
            // from the constructor, on browser load and from UpdateViewCommand.
            AutoDetectOrganization = GetAutoDetectOrganizationValue();
            s_logger.Debug("InitSSOSetup:AutoDetectOrganization=" + AutoDetectOrganization.ToString());
        }

        private void ShowStatusControl()
        {
            // Dispatcher.Invoke runs the lambda on the window's UI thread and waits for it, so any
            // thread may switch panels. The four assignments run together so no two panels are
            // left Visible at once.
            MainWindow.Dispatcher.Invoke(new Action(() =>
            {
                StatusVisibility = Visibility.Visible;
                SSOControlVisibility = Visibility.Collapsed;
                CompletedControlVisibility = Visibility.Collapsed;
                EULAControlVisibility = Visibility.Collapsed;

                s_logger.Debug("StatusVisibility=" + StatusVisibility.ToString());
                s_logger.Debug("SSOControlVisibility=" + SSOControlVisibility.ToString());
                s_logger.Debug("CompletedControlVisibility=" + CompletedControlVisibility.ToString());
                s_logger.Debug("EULAControlVisibility=" + EULAControlVisibility.ToString());
            }));
        }

        /// <summary>
        /// Puts the view back to the sign-in control; the other three panels are collapsed in the
        /// same dispatcher call.
        /// </summary>
        private void ShowSSOControl()
        {
            MainWindow.Dispatcher.Invoke(new Action(() =>
                                           {
                                               SSOControlVisibility = Visibility.Visible;
                                               StatusVisibility = Visibility.Collapsed;
                                               CompletedControlVisibility = Visibility.Collapsed;
                                               EULAControlVisibility = Visibility.Collapsed;

                                               s_logger.Debug("StatusVisibility=" + StatusVisibility.ToString());
                                               s_logger.Debug("SSOControlVisibility=" + SSOControlVisibility.ToString());
                                               s_logger.Debug("CompletedControlVisibility=" + CompletedControlVisibility.ToString());
                                               s_logger.Debug("EULAControlVisibility=" + EULAControlVisibility.ToString());
                                           })); 
        }

        /// <summary>
        /// Shows the completed panel. Both success paths call it: after a direct token logon and
        /// after a background acceptance.
        /// </summary>
        private void ShowCompletedControl()
        {
            MainWindow.Dispatcher.Invoke(new Action(() =>
                                           {
                                               CompletedControlVisibility = Visibility.Visible;
                                               SSOControlVisibility = Visibility.Collapsed;
                                               StatusVisibility = Visibility.Collapsed;
                                               EULAControlVisibility = Visibility.Collapsed;

                                               s_logger.Debug("StatusVisibility=" + StatusVisibility.ToString());
                                               s_logger.Debug("SSOControlVisibility=" + SSOControlVisibility.ToString());
                                               s_logger.Debug("CompletedControlVisibility=" + CompletedControlVisibility.ToString());
                                               s_logger.Debug("EULAControlVisibility=" + EULAControlVisibility.ToString());
                                           }));
        }

        /// <summary>
        /// Shows the agreement panel that HTML feeds; its Accept action reaches OnAcceptClick
        /// through AcceptCommand.
        /// </summary>
        private void ShowEULAPage()
        {
            MainWindow.Dispatcher.Invoke(new Action(() =>
            {
                CompletedControlVisibility = Visibility.Collapsed;
                SSOControlVisibility = Visibility.Collapsed;
                StatusVisibility = Visibility.Collapsed;
                EULAControlVisibility = Visibility.Visible;

                s_logger.Debug("StatusVisibility=" + StatusVisibility.ToString());
                s_logger.Debug("SSOControlVisibility=" + SSOControlVisibility.ToString());
                s_logger.Debug("CompletedControlVisibility=" + CompletedControlVisibility.ToString());
                s_logger.Debug("EULAControlVisibility=" + EULAControlVisibility.ToString());
            }));
        }
        /// <summary>
        /// Builds the EULA page from the start markup, the token-specific agreement text from
        /// EulaManager, and the formatted end markup with the accept button. On any exception it
        /// logs the message and returns null.
        /// </summary>
        private string GetEulaText(System.IdentityModel.Tokens.SecurityToken bootstrapToken)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                var eulaText = EulaManager.EULAText(bootstrapToken);

                // Concatenation is used here so that only m_htmlEnd goes through String.Format;
                // m_htmlStart, with its CSS braces, is never formatted.
                sb.Append(m_htmlStart + eulaText +
                            String.Format(m_htmlEnd, Properties.Resources.EULA_Accept));
               
                return sb.ToString();
            }
            catch (Exception ex)
            {
                s_logger.Error("Error getting eula text - {0}", ex.Message);
            }
                        
            return null;
        }


        /// <summary>
        /// Returns false when the WebBrowser control reports a version starting with "8." (it also
        /// shows a message box), or when the "noautosso" argument is present, and true otherwise.
        /// For example, version 11.x with no such argument gives true.
        /// </summary>
        private bool GetAutoDetectOrganizationValue()
        {
            // The control is created only to read its Version.
            System.Windows.Forms.WebBrowser webBrowser = new System.Windows.Forms.WebBrowser();
            if (webBrowser.Version.ToString().StartsWith("8."))
            {
                MessageBox.Show(Properties.Resources.Error_IE8, Properties.Resources.IMSLoginClient_Title);
                s_logger.Warn("IE8 is NOT supported");
                return false;
            }
            s_logger.Debug(MethodBase.GetCurrentMethod().Name + ":Globals.Arguments.Exists (\"noautosso\")=" + argParser.Exists("noautosso"));
            if (argParser.Exists("noautosso"))
            {
                return false;
            }

            return true;
        }

        private void InitializeLoginBackgroundWorker()
        {
            // The null check means a second call would not attach the handlers again, which would
            // otherwise make each acceptance run twice.
            if (m_acceptInBackground == null)
            {

                m_acceptInBackground = new BackgroundWorker();

                m_acceptInBackground.DoWork +=
                    new DoWorkEventHandler(m_bwLoginInBackground_DoWork);

                m_acceptInBackground.RunWorkerCompleted +=
                    new RunWorkerCompletedEventHandler(m_bwLoginInBackground_RunWorkerCompleted);

            }
        }

        /// <summary>
        /// Runs off the UI thread. Exceptions are caught and logged here, so e.Error is null
        /// afterwards, and the completion handler decides success by asking EulaManager again
        /// instead of reading e.Error.
        /// </summary>
        private void m_bwLoginInBackground_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                EulaManager.AcceptEULA();
            }
            catch (Exception ex)
            {
                s_logger.Error("Accept eula error: {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Runs once the acceptance work ends, whether AcceptEULA succeeded or threw. Its outcome
        /// is either stored credentials with exit code 1, or an error box followed by closing the
        /// window.
        /// </summary>
        private void m_bwLoginInBackground_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            s_logger.Debug("EULA accept completed");
            // Asked with a null token, unlike OnInternalLogonProcedure; the result depends only on
            // what EulaManager answers without one.
            if (EulaManager.HasAcceptedEULA(null))
            {
                using (ServiceClientAPI serviceWrapper = new ServiceClientAPI())
                {
                    // The credential string comes from EulaManager.TokenAsString here rather than
                    // from RESTAuthHelper as on the direct path.
                    serviceWrapper.SetCredentials(EulaManager.TokenAsString());
                    Environment.ExitCode = 1;
                    ShowCompletedControl();
                }
            }
            else
            {
                // On failure the user sees the error box first; the window closes only after it is
                // dismissed, because MessageBox.Show blocks until then.
                System.Windows.MessageBox.Show(Properties.Resources.Error_AcceptingEULA, Properties.Resources.Error_AcceptingEULA_Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                MainWindow.Close();
            }
        }
        
    }
}
