using Bentley.OIDC.Login.Embedded.Request;
using IdentityModel.OidcClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using static Bentley.OIDC.Login.Embedded.Helpers.StringExtensions;
using Microsoft.Web.WebView2.Core;
using Bentley.OIDC.Login.Embedded.Helpers;
using System.Diagnostics;
using static System.Environment;

namespace Bentley.OIDC.Login.Embedded

{
    /// <summary>  
    /// Login Control used to display the OIDC login process inside a WebView2 browser.
    /// <remarks> must call dispose() when done</remarks>
    /// </summary> 
    [TemplatePart(Name = PartLoginControl, Type = typeof(UserControl))]
    public class OIDCLoginControl : Control, INotifyPropertyChanged
    {
        #region Enums
        ///<summary>
        ///LogLevel supported by Bentley.OIDC.Login.Control
        ///</summary>
        ///
        public enum LogLevel
        {
            Trace,
            Debug,
            Information,
            Warn,
            Error,
            Fatal,
        }

        /// <summary>   
        /// Log Message event for tracability with logging in the host app. 
        /// </summary> 
        public delegate void LogEventHandler(LogLevel level, string format, params object[] args);

        #endregion

        #region Control Parts
        /// <summary> 
        /// To Build UI
        /// </summary>
        public const string PartBrowserDisplay = "PART_BrowserDisplay";
        public const string PartLoginControl = "PART_LoginControl";
        /// <summary> 
        /// To support launch Window
        /// </summary>
        public const string PartBrowserControl = "PART_BrowserControl";

        /// <summary> 
        /// To support launch Window 
        /// </summary>
        public static readonly DependencyProperty ClientTokenRequestProperty =
            DependencyProperty.Register("ClientTokenRequest", typeof(TokenRequest), typeof(OIDCLoginControl), new FrameworkPropertyMetadata(null));

        /// <summary> 
        /// DependencyProperty for BuddiRegion 
        /// </summary>
        public static readonly DependencyProperty BuddiRegionProperty =
            DependencyProperty.Register("BuddiRegion", typeof(int), typeof(OIDCLoginControl), new FrameworkPropertyMetadata(1));

        /// <summary> 
        /// DependencyProperty for ClearCachedData 
        /// </summary>
        public static readonly DependencyProperty ClearCachedDataProperty =
            DependencyProperty.Register("ClearCachedData", typeof(bool), typeof(OIDCLoginControl), new FrameworkPropertyMetadata(false));

        #region Error Display
        /// <summary> 
        /// To support Error UI
        /// </summary> 
        public const string PartErrorButton = "PART_ErrorButton";

        /// <summary> 
        /// To support Error UI
        /// </summary> 
        public const string PartErrorTitle = "PART_ErrorTitle";

        /// <summary> 
        /// To support Error UI  
        /// </summary> 
        public const string PartErrorMessage = "PART_ErrorMessage";

        /// <summary> 
        /// To support Error UI 
        /// </summary> 
        public const string PartErrorDisplay = "PART_ErrorDisplay";

        /// <summary> 
        /// To support Error UI 
        /// </summary> 
        public static readonly DependencyProperty ErrorTitleProperty =
            DependencyProperty.Register("ErrorTitle", typeof(string), typeof(OIDCLoginControl), new FrameworkPropertyMetadata(null));

        /// <summary> 
        /// To support Error UI 
        /// </summary> 
        public static readonly DependencyProperty ErrorMessageProperty =
            DependencyProperty.Register("ErrorMessage", typeof(string), typeof(OIDCLoginControl), new FrameworkPropertyMetadata(null));

        /// <summary> 
        /// To support Error UI  
        /// </summary> 
        public static readonly DependencyProperty ErrorButtonTextProperty =
            DependencyProperty.Register("ErrorButtonText", typeof(string), typeof(OIDCLoginControl), new FrameworkPropertyMetadata(null));

        /// <summary> 
        /// To support(read optional) messaging back to the browser after the login is complete execute this. Do so asynchronously
        /// </summary> 
        public static readonly DependencyProperty RequestSuccessMessageProperty =
            DependencyProperty.Register("RequestSuccessMessage", typeof(string), typeof(OIDCLoginControl), new FrameworkPropertyMetadata(null));

        /// <summary> 
        /// To support(read optional) messaging back to the user when signin is completed  
        /// </summary> 
        public static readonly DependencyProperty RequestFailureMessageProperty =
            DependencyProperty.Register("RequestFailureMessage", typeof(string), typeof(OIDCLoginControl), new FrameworkPropertyMetadata(null));

        #endregion

        #region WebView2
        /// <summary>
        /// Represents the folder location where Microsoft Edge WebView2 Runtime is present.
        /// </summary>
        public static readonly DependencyProperty EdgeRuntimeFolderProperty =
            DependencyProperty.Register("EdgeRuntimeFolder", typeof(string), typeof(OIDCLoginControl), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Represents the folder location where Microsoft Edge WebView2 Runtime is present.
        /// </summary>
        public static readonly DependencyProperty EdgeProfileFolderProperty =
            DependencyProperty.Register("EdgeProfileFolder", typeof(string), typeof(OIDCLoginControl), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Represents whether debuggin tools should be displayed. Default value: false.
        /// </summary>
        public static readonly DependencyProperty ShowDebugToolsProperty =
            DependencyProperty.Register("ShowDebugTools", typeof(bool), typeof(OIDCLoginControl), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Represents whether network log capture should be enabled. Default value: false.
        /// </summary>
        public static readonly DependencyProperty EnableNetworkLogCaptureProperty =
            DependencyProperty.Register("EnableNetworkLogCapture", typeof(bool), typeof(OIDCLoginControl), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Represents the mode for the Network log capture for WebView2. Set to either 'Default', 'IncludeSensitive', or Everything. 
        /// 'Default' specifies to only log network traffic that do not contain security sentive data, 'IncludeSensitive' logs all 
        /// traffic except for sensitive headers, 'Everything' specifies to log all network traffic.
        /// WARNING: 'Everything' will cause security sensitive data to be written to logs, so extreme caution is suggested to use this option.
        /// </summary>
        public static readonly DependencyProperty NetworkLogCaptureModeProperty =
            DependencyProperty.Register("NetworkLogCaptureMode", typeof(string), typeof(OIDCLoginControl), new FrameworkPropertyMetadata(null));

        /// <summary> 
        /// Used if host process needs to add additional Edge\WebView2 arguments. Format: '--switch1="value" --switch2="value"' 
        /// </summary> 
        public static readonly DependencyProperty AdditionalEdgeBrowserArgumentsProperty =
            DependencyProperty.Register("AdditionalEdgeBrowserArguments", typeof(string), typeof(OIDCLoginControl), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Username for Basic Authentication (proxy). Usually used with AdditionalEdgeBrowserArguments.
        /// </summary>
        public static readonly DependencyProperty BasicAuthenticationUsernameProperty =
            DependencyProperty.Register("BasicAuthenticationUsername", typeof(string), typeof(OIDCLoginControl), new FrameworkPropertyMetadata(null));
        /// <summary>
        /// Password for Basic Authentication (proxy)
        /// </summary>
        public static readonly DependencyProperty BasicAuthenticationPasswordProperty =
            DependencyProperty.Register("BasicAuthenticationPassword", typeof(string), typeof(OIDCLoginControl), new FrameworkPropertyMetadata(null));
        #endregion

        #endregion

        #region Control Parts

        /// <summary> 
        /// Gets or sets the login control UI part
        /// </summary> 
        private UserControl m_userControl;

        /// <summary> 
        /// Gets or sets the browser display UI part
        /// </summary> 
        private Grid m_browserDisplay;

        /// <summary> 
        /// Gets or sets the error display UI part
        /// </summary> 
        private Grid m_errorDisplay;

        /// <summary> 
        /// Gets or sets the browser control UI part
        /// </summary> 
        private Microsoft.Web.WebView2.Wpf.WebView2 m_browserControl;

        /// <summary> 
        /// Gets or sets the error title text block UI part
        /// </summary> 
        private TextBlock m_errorTitleTextBlock;

        /// <summary> 
        /// Gets or sets the error message text block UI part
        /// </summary> 
        private TextBlock m_errorMessageTextBlock;

        /// <summary> 
        /// Gets or sets the error button text UI part
        /// </summary> 
        private Button m_errorButton;

        /// <summary> 
        /// Value captured from the custom protocol callback
        /// </summary> 
        private string m_responseCallbackValue;

        /// <summary> 
        /// Gets or sets the login control UI part
        /// </summary> 
        private UserControl LoginControl
        {
            get { return m_userControl; }
            set { m_userControl = value; }
        }

        /// <summary> 
        /// Gets or sets the browser display UI part
        /// </summary> 
        private Grid BrowserDisplay
        {
            get { return m_browserDisplay; }
            set { m_browserDisplay = value; }
        }

        /// <summary> 
        /// Gets or sets the error display UI part
        /// </summary> 
        private Grid ErrorDisplay
        {
            get { return m_errorDisplay; }
            set { m_errorDisplay = value; }
        }

        /// <summary> 
        /// Gets or sets the browser control UI part
        /// </summary> 
        private Microsoft.Web.WebView2.Wpf.WebView2 BrowserControl
        {
            get { return m_browserControl; }
            set { m_browserControl = value; }
        }

        /// <summary> 
        /// Gets or sets the error title text block UI part
        /// </summary> 
        private TextBlock ErrorTitleTextBlock
        {
            get { return m_errorTitleTextBlock; }
            set { m_errorTitleTextBlock = value; }
        }

        /// <summary> 
        /// Gets or sets the error message text block UI part
        /// </summary> 
        private TextBlock ErrorMessageTextBlock
        {
            get { return m_errorMessageTextBlock; }
            set { m_errorMessageTextBlock = value; }
        }

        /// <summary> 
        /// Gets or sets the error button text UI part
        /// </summary> 
        private Button ErrorButton
        {
            get { return m_errorButton; }
            set { m_errorButton = value; }
        }
        #endregion

        #region Control Properties
        /// <summary>   
        /// When building an auth request you'll need this.
        /// For instance the client_id, response_type, redirect_uri, scope.   
        /// </summary> 
        public TokenRequest ClientTokenRequest
        {
            get
            {
                return (TokenRequest)GetValue(ClientTokenRequestProperty);
            }
            set
            {
                SetValue(ClientTokenRequestProperty, value);
            }
        }
        /// <summary>   
        /// BUDDI Defined LOGIN_URL Region to use   
        /// </summary> 
        public int BuddiRegion
        {
            get
            {
                return (int)GetValue(BuddiRegionProperty);
            }
            set
            {
                SetValue(BuddiRegionProperty, value);
            }
        }
        /// <summary>   
        /// Call Logout to cleanup credentials  
        /// These should be cleared before launching TokenRequest, not after  
        /// </summary> 
        public bool ClearCachedData
        {
            get
            {
                return (bool)GetValue(ClearCachedDataProperty);
            }
            set
            {
                SetValue(ClearCachedDataProperty, value);
            }

        }

        #region Error UI

        /// <summary>   
        /// Error title displayed by the user control in the event of an error.   
        /// </summary> 
        public string ErrorTitle
        {
            get
            {
                return (string)GetValue(ErrorTitleProperty);
            }
            set
            {
                SetValue(ErrorTitleProperty, value);
            }
        }

        /// <summary>   
        /// Error message displayed by the user control in the event of an error.   
        /// </summary> 
        public string ErrorMessage
        {
            get
            {
                return (string)GetValue(ErrorMessageProperty);
            }
            set
            {
                SetValue(ErrorMessageProperty, value);
            }
        }

        /// <summary>   
        /// Error button text to be displayed by the user contorl in the event of an error.   
        /// </summary> 
        public string ErrorButtonText
        {
            get
            {
                return (string)GetValue(ErrorButtonTextProperty);
            }
            set
            {
                SetValue(ErrorButtonTextProperty, value);
            }
        }

        #endregion

        #region Useful for custom protocol(s) only

        /// <summary>   
        /// To support messaging back to the browser after login is completed  
        /// </summary> 
        public string RequestSuccessMessage
        {
            get
            {
                return (string)GetValue(RequestSuccessMessageProperty);
            }
            set
            {
                SetValue(RequestSuccessMessageProperty, value);
            }
        }

        /// <summary>   
        /// optional: This is written to the platform native browser if authentication fails
        /// </summary> 
        public string RequestFailureMessage
        {
            get
            {
                return (string)GetValue(RequestFailureMessageProperty);
            }
            set
            {
                SetValue(RequestFailureMessageProperty, value);
            }
        }

        #endregion


        #region WebViewELF


        /// <summary>
        /// Represents the folder location where Microsoft Edge WebView2 Runtime is present.
        /// </summary>
        public string EdgeRuntimeFolder
        {
            get
            {
                return (string)GetValue(EdgeRuntimeFolderProperty);
            }
            set
            {
                SetValue(EdgeRuntimeFolderProperty, value);
            }
        }

        /// <summary>
        /// Represents the full folder path to the Profile folder. 
        /// </summary>
        public string EdgeProfileFolder
        {
            get
            {
                return (string)GetValue(EdgeProfileFolderProperty);
            }
            set
            {
                SetValue(EdgeProfileFolderProperty, value);
            }
        }

        /// <summary>
        /// Represents whether debuggin tools should be displayed. Default value: false.
        /// </summary>
        public bool ShowDebugTools
        {
            get
            {
                return (bool)GetValue(ShowDebugToolsProperty);
            }
            set
            {
                SetValue(ShowDebugToolsProperty, value);
            }
        }
        /// <summary>
        /// Represents whether network log capture should be enabled. Default value: false.
        /// </summary>
        public bool EnableNetworkLogCapture
        {
            get
            {
                return (bool)GetValue(EnableNetworkLogCaptureProperty);
            }
            set
            {
                SetValue(EnableNetworkLogCaptureProperty, value);
            }
        }
        /// <summary>
        /// Represents the mode for the Network log capture for WebView2. Set to either 'Default', 'IncludeSensitive', or Everything. 
        /// 'Default' specifies to only log network traffic that do not contain security sentive data, 'IncludeSensitive' logs all 
        /// traffic except for sensitive headers, 'Everything' specifies to log all network traffic.
        /// WARNING: 'Everything' will cause security sensitive data to be written to logs, so extreme caution is suggested to use this option.
        /// </summary>
        public string NetworkLogCaptureMode
        {
            get
            {
                return (string)GetValue(NetworkLogCaptureModeProperty);
            }
            set
            {
                SetValue(NetworkLogCaptureModeProperty, value);
            }
        }

        /// <summary> 
        /// Used if host process needs to add additional Edge\WebView2 arguments. Format: '--switch1="value" --switch2="value"' 
        /// </summary> 
        public string AdditionalEdgeBrowserArguments
        {
            get
            {
                return (string)GetValue(AdditionalEdgeBrowserArgumentsProperty);
            }
            set
            {
                SetValue(AdditionalEdgeBrowserArgumentsProperty, value);
            }
        }

        public string BasicAuthenticationUsername
        {
            get
            {
                return (string)GetValue(BasicAuthenticationUsernameProperty);
            }
            set
            {
                SetValue(BasicAuthenticationUsernameProperty, value);
            }
        }

        public string BasicAuthenticationPassword
        {
            get
            {
                return (string)GetValue(BasicAuthenticationPasswordProperty);
            }
            set
            {
                SetValue(BasicAuthenticationPasswordProperty, value);
            }

        }
        #endregion

        #endregion

        #region Events   

        public event EventHandler<String> TokenReceived;

        public event EventHandler<String> ErrorOccurred;

        /// <summary>
        /// REQUIRED: brownser level events to share with OIDCLoginControl user when different  than CommandState
        /// </summary>
        public event LogEventHandler LogMessage;

        #endregion

        #region ControlTemplateInitialization


        private static ResourceDictionary m_resourceDictionary;

        static OIDCLoginControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OIDCLoginControl),
                new FrameworkPropertyMetadata(typeof(OIDCLoginControl)));

            // The theme dictionary is loaded once per AppDomain for all instances. A wrong pack
            // URI throws when the type is first used.
            m_resourceDictionary = new ResourceDictionary
            {
                Source = new Uri("/Bentley.OIDC.Login.Embedded;component/WPF/OIDCLoginControl/Themes/OIDCLoginControl.xaml",
                    UriKind.RelativeOrAbsolute)
            };
        }
        private static object m_lock = new object();
        private bool m_edgeInitialized = false;
        /// <summary>
        /// This page is shown whenever RequestFailureMessage is null after a failed sign-in.
        /// </summary>
        private const string DEFAULT_REQUESTFAILURE_MESSAGE = "<html><head><title>done</title></head><body>~An error has occurred. Please check the application logs.</h1></body></html>";

        #region List of CancellationTokenSources to control Cancelling when it's time
        private List<CancellationTokenSource> m_existingTokenSources = new List<CancellationTokenSource>();
        #endregion

        /// <summary>
        /// Url that the login control is navigating to after all url parameters are set.
        /// Can be used to debug why issues arise in the control. 
        /// </summary>
        public string Url { get; private set; } = string.Empty;
        /// <summary>
        /// The event is set by WebResourceRequested when the custom-scheme redirect is intercepted,
        /// and WaitForCallbackResponseAsync waits on it.
        /// </summary>
        ManualResetEvent m_customProtocolCallbackWait = new ManualResetEvent(false); // CUSTOMPROTOCOL
        #endregion

        #region Instance Constructor       
        public OIDCLoginControl()
        {
            // Initialization waits for Loaded, because WebView2 needs the control in a window with
            // a handle before the browser can be created.
            Loaded += (sender, e) =>
            {
                /// Initialize embedded browser for control
                /// After that's intialized we can run a signin
                InitializeAsync();
            };
        }
        #endregion 

        #region Login Process

        /// <summary>   
        /// Login Process calls either custom or http protocol signin 
        /// depending upon the user's startup redirect URL
        /// </summary>
        private async void StartLoginProcess()
        {
            try
            {
                if (Url != null)
                {
                    /// cleanup any existing token sources and requests
                    m_existingTokenSources.ForEach(s => { s.Cancel(); s.Dispose(); });
                    m_existingTokenSources.Clear();

                    // ClientTokenRequest must be set and its RedirectUri must parse as a URI. A
                    // non-http(s) scheme picks the custom-protocol flow and anything else picks
                    // the local HTTP listener. Exceptions here are only logged.
                    if (ContainsCustomProtocol(new Uri(ClientTokenRequest.RedirectUri)))
                    {
                        await CustomProtocolSignIn();
                    }
                    else
                    {
                        await HttpSysSignIn();
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage?.Invoke(LogLevel.Error, $"{MethodBase.GetCurrentMethod().Name}() exception occured: {0}", ex.ToString());
            }
        }

        #endregion

        #region Protected Methods
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            BrowserDisplay = Template.FindName(PartBrowserDisplay, this) as Grid;
            ErrorDisplay = Template.FindName(PartErrorDisplay, this) as Grid;
            ShowError(false);

            ///
            ///start the user control
            ///
            LoginControl = Template.FindName(PartLoginControl, this) as UserControl;
            ///
            ///start the webview2
            ///
            BrowserControl = Template.FindName(PartBrowserControl, this) as Microsoft.Web.WebView2.Wpf.WebView2;

            ErrorTitleTextBlock = Template.FindName(PartErrorTitle, this) as TextBlock;
            if (string.IsNullOrEmpty(ErrorTitle))
            {
                ErrorTitle = "~Connection issues";
            }


            ErrorMessageTextBlock = Template.FindName(PartErrorMessage, this) as TextBlock;
            if (string.IsNullOrEmpty(ErrorMessage))
            {
                ErrorMessage = "~Could not connect to network";
            }

            ErrorButton = Template.FindName(PartErrorButton, this) as Button;

            if (ErrorButton != null)
            {
                ErrorButton.Click += OnErrorButtonClicked;

                if (string.IsNullOrEmpty(ErrorButtonText))
                {
                    ErrorButtonText = "~Try Again";
                }
            }
        }
        #endregion

        #region Control Specific Functionality ##

        private void ShowError(bool on)
        {
            // Both grids must have come from the template. A missing part throws
            // NullReferenceException, and OnApplyTemplate calls this method before the other parts
            // are looked up.
            ErrorDisplay.Visibility = on ? Visibility.Visible : Visibility.Collapsed;
            BrowserDisplay.Visibility = on ? Visibility.Collapsed : Visibility.Visible;
            LogMessage?.Invoke(LogLevel.Trace, $"ErrorVis ={ErrorDisplay.Visibility}, BrowserVis = {BrowserDisplay.Visibility}");

        }

        private void OnErrorButtonClicked(object sender, RoutedEventArgs e)
        {
            LogMessage?.Invoke(LogLevel.Debug, $"Login button clicked");
            // Retrying goes through the same cancel-and-restart path as the first attempt. Any
            // earlier listener or waiter is cancelled first.
            ShowError(false);
            StartLoginProcess();
        }

        /// <summary>
        /// Gets the full path of webview2 network log. This capture can be done while usingg WebView2. 
        /// Capture will be stored in %localappdata%\Bentley\Logs\BeOidcAuthWv2_{processId}_{processName}.json file.  
        /// NOTE: This is for diagnostics purpose only, need to be enabled with 'EnableNetworkLogCapture' set to true.
        /// </summary>
        /// <returns></returns>
        private string WebView2NetworkLogFilePath()
        {
            var localappdata = GetFolderPath(SpecialFolder.LocalApplicationData);
            // The file name carries the process id and process name, so concurrent processes do
            // not share one capture file. For example, id 1234 in process "App" gives
            // "BeOidcAuthWv2_1234_App.json".
            string networkCaptureFile = $"BeOidcAuthWv2_{Process.GetCurrentProcess().Id}_{Process.GetCurrentProcess().ProcessName}.json";
            string networkFullLogFile = Path.Combine(localappdata + @"\Bentley\Logs", networkCaptureFile);
            return networkFullLogFile;
        }
        /// <summary>
        /// Determines whether custom protocol is being used
        /// </summary>
        /// <param name="uri"></param>
        /// <returns>True when uri has neither http:// nor https://</returns>
        private bool ContainsCustomProtocol(Uri uri)
        {
            if (uri == null || string.IsNullOrEmpty(uri.ToString())) { return false; }

            List<string> supportedSchemes = new List<string> { Uri.UriSchemeHttp, Uri.UriSchemeHttps };
            try
            {
                return supportedSchemes.Contains(uri.Scheme) == false;
            }
            catch (Exception ex)
            {
                LogMessage?.Invoke(LogLevel.Error, $"{MethodBase.GetCurrentMethod().Name} - An error occured {ex}");
            }
            return false;
        }

        /// <summary>
        /// A missing, empty or non-boolean setting all give false.
        /// </summary>
        private bool IsLogSensitiveInfoEnabled()
        {
            try
            {
                var logSensitiveInfo = System.Configuration.ConfigurationManager.AppSettings["NORLANIA_LOG_SENSITIVE_INFO"];
                if (string.IsNullOrEmpty(logSensitiveInfo)) { return false; }

                bool res;
                if (bool.TryParse(logSensitiveInfo, out res))
                {
                    return res;
                }
            }
            catch (Exception ex)
            {
                LogMessage?.Invoke(LogLevel.Error, $"{MethodBase.GetCurrentMethod().Name} - An error occured {ex}");
            }
            return false;
        }
        ///<summary>
        /// Generate OidcClientOptions
        /// </summary>
        /// <returns>returns OidcClientOptions object</returns>
        private OidcClientOptions GetOidcClientOptions()
        {
            try
            {
                var options = new OidcClientOptions()
                {
                    Authority = BuddiRESTClient.GetUrlInThread("IMS.FederatedAuth.Url", BuddiRegion, "https://identity.example/"),
                    ClientId = ClientTokenRequest.ClientId,
                    Scope = ClientTokenRequest.Scope,
                    RedirectUri = ClientTokenRequest.RedirectUri,
                    FilterClaims = false,
                    Policy = new Policy { RequireAccessTokenHash = false, },
                    RefreshTokenInnerHttpHandler = new System.Net.Http.HttpClientHandler()
                };

                return options;
            }
            catch (Exception ex)
            {
                LogMessage?.Invoke(LogLevel.Error, $"error occured creating OidcClientOptons {ex}");
                ShowError(true);
            }

            return null;
        }

        private async Task<string> RunHttpListenerAsync(string callbackUri, CancellationToken token)
        {
            var wait = new TaskCompletionSource<string>();
            using (var listener = new HttpListener())
            {
                try
                {
                    LogMessage?.Invoke(LogLevel.Debug, "starting httplistener @ '" + callbackUri + "'");
                    if (string.IsNullOrEmpty(callbackUri))
                    {
                        LogMessage?.Invoke(LogLevel.Warn, "No CallbackUrl specified for command.  Not sure what to listen back for in browser");
                    }
                    // A listener created a few lines up is not yet listening, so this branch is
                    // not taken as the code stands.
                    if (listener.IsListening) { return await wait.Task; }

                    if (!string.IsNullOrEmpty(callbackUri))
                    {
                        listener.Prefixes.Add(callbackUri.AppendForwardSlash());
                    }

                    ///
                    /// because this is on a UI control and we are using await the  rest of the below code is queued up deeper 
                    /// and wont' listen until another UI event executes
                    /// 
                    token.Register(() =>
                     {
                         Application.Current.Dispatcher.Invoke(() =>
                         {
                             // causes an exception - We are on the other thread and are throwing this to another thread...need to invoke with UI context 
                             LogMessage?.Invoke(LogLevel.Debug, $"In (cancel) token.Register() callback (httplistener)");
                             if (listener.IsListening)
                             {
                                 LogMessage?.Invoke(LogLevel.Debug, $"Calling listener.Stop()");
                                 listener.Stop();
                             }
                         });
                     });
                    // Dispatcher.Invoke with an async lambda only returns the Task of that lambda,
                    // and the outer await waits for it to finish. The listener loop therefore runs
                    // on the UI thread while GetContextAsync itself does not block it.
                    await Application.Current.Dispatcher.Invoke(async () =>
                    {
                        listener.Start();
                        while (!token.IsCancellationRequested)
                        {
                            try
                            {
                                LogMessage?.Invoke(LogLevel.Debug, $"Waiting for request to come...");
                                // Stop, called from the cancel callback, makes this pending
                                // GetContextAsync throw HttpListenerException. The catch below
                                // treats that as the signal to leave the loop.
                                var context = await listener.GetContextAsync();
                                string request = GetRequestAsString(context.Request);

                                // The success page is shown for every request that arrives, even
                                // one whose query or body turns out empty.
                                Go(RequestSuccessMessage);
                                // A request whose body or query is blank does not complete the
                                // wait. The loop still breaks at the bottom, so the awaiting
                                // caller gets nothing from this listener, and the listener is
                                // closed.
                                if (!String.IsNullOrWhiteSpace(request))
                                {
                                    wait.SetResult(request);
                                }
                                LogMessage?.Invoke(LogLevel.Debug, $"Request processed asyncronously.");
                            }
                            catch (Exception ex)
                            {
                                // Any other exception retries GetContextAsync. Only a listener
                                // exception ends the loop.
                                if (ex is HttpListenerException)
                                {
                                    LogMessage?.Invoke(LogLevel.Warn, $"Task received cancel request and exit.");
                                    break;
                                }
                                else
                                {
                                    LogMessage?.Invoke(LogLevel.Error, $"{ex.Message}");
                                    continue;
                                }
                            }
                            // The loop is left after the first request that was handled without an
                            // exception, whether or not it carried a result.
                            break;
                        }

                        listener.Close();
                        LogMessage?.Invoke(LogLevel.Debug, "Listener closed.");
                    }, DispatcherPriority.Normal, token);
                }
                catch (HttpListenerException ex)
                {
                    // 183 is handled as "listener already exists" and only logged. The wait task
                    // is then completed with null, so the await below returns.
                    if (ex.ErrorCode == 183)
                    {
                        LogMessage?.Invoke(LogLevel.Warn, $"httplistener already exists.");
                    }
                    else
                    {
                        LogMessage?.Invoke(LogLevel.Error, $"Error setting up httplistener (1): {ex}");
                    }
                    wait.TrySetResult(null);
                }
                catch (TaskCanceledException ex)
                {
                    LogMessage?.Invoke(LogLevel.Debug, $"task canceled {ex}");
                    // Completing with null lets the caller go on to ProcessResponseAsync with a
                    // null response instead of waiting forever.
                    wait.SetResult(null);
                }
                catch (Exception ex)
                {
                    LogMessage?.Invoke(LogLevel.Error, $"Error setting up listener (2): {ex} ");
                    wait.SetResult(null);
                }

                return await wait.Task;
            }
        }

        private string GetRequestAsString(HttpListenerRequest request)
        {
            // A form_post response carries its parameters in the body. Otherwise the query string
            // with its leading '?' is used, which is the form that ProcessResponseAsync receives.
            if (request.HasEntityBody)
            {
                using (var body = request.InputStream)
                {
                    using (StreamReader reader = new StreamReader(body, request.ContentEncoding))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }

            return request.Url.Query;
        }

        private async void PostResponse(HttpListenerContext context)
        {
            var response = context.Response;
            var responseString = $"<html><head>Response Received</head><body><h3>You may close this tab when ready.</h3></body></html>";
            var buffer = Encoding.UTF8.GetBytes(responseString);
            // Get a response stream and write the response to it.
            response.ContentLength64 = buffer.Length;
            var responseOutput = response.OutputStream;
            await responseOutput.WriteAsync(buffer, 0, buffer.Length);

            // You must close the output stream.
            responseOutput.Close();
        }

        /// <summary>
        /// CUSTOMPROTOCOL - The value is captured inside the WebResourceRequested handler asynchronously.
        /// This awaits the signal and returns the captured value.
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        private async Task<string> WaitForCallbackResponseAsync(CancellationToken token)
        {
            var wait = new TaskCompletionSource<string>();
            try
            {
                LogMessage?.Invoke(LogLevel.Debug, "starting custom protocol waiter @ '" + ClientTokenRequest.RedirectUri + "'");
                ///
                /// because this is on a UI control and we are using await the  rest of the below code is queued up deeper 
                /// and wont' listen until another UI event executes
                /// 
                token.Register(() =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // causes an exception - We are on the other thread and are throwing this to another thread...need to invoke with UI context 
                        LogMessage?.Invoke(LogLevel.Debug, $"In (cancel) token.Register() callback (customproto)");
                    });
                });

                await Application.Current.Dispatcher.Invoke(async () =>
                {
                    while (!token.IsCancellationRequested)
                    {
                        LogMessage?.Invoke(LogLevel.Debug, $"Waiting for custom proto response to come...");
                        try
                        {
                            /// This has to run in its own thread...
                            if (await Task.Run(() => m_customProtocolCallbackWait.WaitOne(500)))
                            {
                                m_customProtocolCallbackWait.Reset();
                                // A signal with an empty captured value still completes the wait.
                                // It completes with that empty value, and only the success page is
                                // skipped.
                                if (!string.IsNullOrEmpty(m_responseCallbackValue))
                                {
                                    Go(RequestSuccessMessage);
                                }
                                // SetResult throws if the task has already completed. The break on
                                // the next lines makes sure that happens at most once per call.
                                wait.SetResult(m_responseCallbackValue);
                                LogMessage?.Invoke(LogLevel.Debug, $"Request processed asyncronously (custom proto).");
                                break;
                            }
                            LogMessage?.Invoke(LogLevel.Debug, $"waiter invoked..");
                        }
                        catch (Exception ex)
                        {
                            LogMessage?.Invoke(LogLevel.Error, $"{ex.Message}");
                        }
                    }

                    if (token.IsCancellationRequested) { LogMessage?.Invoke(LogLevel.Warn, $"Task received cancel request and exit."); }
                }, DispatcherPriority.Normal, token);

                return await wait.Task;
            }
            catch (Exception ex)
            {
                LogMessage?.Invoke(LogLevel.Error, ex.ToString());
            }

            return null;
        }
        #endregion

        #region OidcFlows

        /// <summary>   
        /// CUSTOMPROTOCOL
        /// 1. start the signin request - (navigate the browser control to IMS ) - await blocks until task is awaited
        /// 2. start a responsewaiter and await this too blocks here until a response is received on the callback url - after IMS returns to our app...and not a protocol navigation attempt.
        /// 3. process the token request async
        /// </summary>
        private async Task CustomProtocolSignIn()
        {
            LogMessage?.Invoke(LogLevel.Debug, $"Performing login with custom protocol redirect {ClientTokenRequest.RedirectUri}");
            string redirectUri = ClientTokenRequest.RedirectUri;

            LogMessage?.Invoke(LogLevel.Debug, $"redirect URI: {redirectUri}");

            try
            {
                // create OIDC client options.
                OidcClientOptions options = GetOidcClientOptions();

                // create a client.
                OidcClient client = new OidcClient(options);

                // start sign in -  after this is called the login page will be navigated on embedded browser
                var state = await client.PrepareLoginAsync();

                if (state.IsError)
                {
                    var message = $"{state.Error} - {state.ErrorDescription}";
                    LogMessage?.Invoke(LogLevel.Error, message);
                    ErrorOccurred?.Invoke(this, message);
                    // When RequestFailureMessage is unset, the default failure page is shown, so
                    // the browser never stays on the identity service page after an error.
                    Go(RequestFailureMessage ?? OIDCLoginControl.DEFAULT_REQUESTFAILURE_MESSAGE);
                    return;
                }

                LogMessage?.Invoke(LogLevel.Debug, $"Start URL: {state.StartUrl}");
                Go(new System.Uri(state.StartUrl));
                LogMessage?.Invoke(LogLevel.Debug, $"Running callback manager");

                var cts = new CancellationTokenSource();
                m_existingTokenSources.Add(cts);
                //
                // Wait to receive the response from authorize endpoint, after user has logged in
                //
                string result = await WaitForCallbackResponseAsync(cts.Token);

                LogMessage?.Invoke(LogLevel.Debug, $"Response from authorize endpoint: {result}");

                // sends the response to the /token endpoint and validates
                LoginResult loginResult = await client.ProcessResponseAsync(result, state);

                if (loginResult.IsError)
                {
                    var message = $"{loginResult.Error} - {loginResult.ErrorDescription}";
                    LogMessage?.Invoke(LogLevel.Error, message);
                    ErrorOccurred?.Invoke(this, message);
                    Go(RequestFailureMessage ?? OIDCLoginControl.DEFAULT_REQUESTFAILURE_MESSAGE);
                    return;
                }
                // Tokens and claims are logged only when the NORLANIA_LOG_SENSITIVE_INFO app setting
                // parses as true. A missing or unparsable value counts as false.
                if (IsLogSensitiveInfoEnabled()) //This prevents putting sensitive info in the the log files.
                {
                    LogMessage?.Invoke(LogLevel.Debug, "Claims: {0}", JsonSerializer.Serialize(loginResult?.User?.Claims?.Select(c => new KeyValuePair<string, object>(c.Type, c.Value))));
                    if (!string.IsNullOrWhiteSpace(loginResult.IdentityToken)) { LogMessage?.Invoke(LogLevel.Debug, "Identity token: {0}", loginResult.IdentityToken); }
                    LogMessage?.Invoke(LogLevel.Debug, "Access token: {0}", loginResult.AccessToken);
                    if (!string.IsNullOrWhiteSpace(loginResult.RefreshToken)) { LogMessage?.Invoke(LogLevel.Debug, "Refresh token: {0}", loginResult.RefreshToken); }
                }
                var jsonString = ProcessLoginResult(loginResult);

                try
                {
                    // TokenReceived is raised on the UI thread so that handlers can touch WPF
                    // objects directly. Exceptions thrown by handlers are caught and logged here.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        string token = jsonString;
                        TokenReceived?.Invoke(this, token);
                    });

                }
                catch (Exception ex)
                {
                    LogMessage?.Invoke(LogLevel.Error, $"{MethodBase.GetCurrentMethod().Name} Could not parse token 1: " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                var message = $"error during login (via CustomProtocol): " + ex.Message;
                LogMessage?.Invoke(LogLevel.Error, message);
                ErrorOccurred?.Invoke(this, message);
            }
        }

        /// <summary>   
        /// HTTPSYS
        /// 1. start the signin request - (navigate the browser control to IMS ) - await blocks until task is awaited
        /// 2. start a responsewaiter and await this too blocks here until a response is received on the callback url - after IMS returns to our app...and not a protocol navigation attempt.
        /// 3. process the token request async
        /// </summary>
        private async Task HttpSysSignIn()
        {
            LogMessage?.Invoke(LogLevel.Debug, $"Performing login with http(s) protocol redirect {ClientTokenRequest.RedirectUri}");

            // create OIDC client options.
            var options = GetOidcClientOptions();

            // create a client.
            var client = new OidcClient(options);

            // start sign in
            var state = await client.PrepareLoginAsync();

            if (state.IsError)
            {
                var message = $"{state.Error} - {state.ErrorDescription}";
                LogMessage?.Invoke(LogLevel.Error, message);
                ErrorOccurred?.Invoke(this, message);
                Go(RequestFailureMessage ?? OIDCLoginControl.DEFAULT_REQUESTFAILURE_MESSAGE);
                return;
            }

            LogMessage?.Invoke(LogLevel.Debug, $"Start URL: {state.StartUrl}");
            Go(new System.Uri(state.StartUrl));
            LogMessage?.Invoke(LogLevel.Debug, $"Running http listener");

            var cts = new CancellationTokenSource();
            m_existingTokenSources.Add(cts);
            //
            // Wait to receive the response from authorize endpoint
            //
            var result = await RunHttpListenerAsync(ClientTokenRequest.RedirectUri, cts.Token);

            LogMessage?.Invoke(LogLevel.Debug, $"Response from authorize endpoint: {result}");

            // sends the response to the /token endpoint and validates
            LoginResult loginResult = await client.ProcessResponseAsync(result, state);

            if (loginResult.IsError)
            {
                var message = $"{loginResult.Error} - {loginResult.ErrorDescription}";
                LogMessage?.Invoke(LogLevel.Error, message);
                ErrorOccurred?.Invoke(this, message);
                Go(RequestFailureMessage ?? OIDCLoginControl.DEFAULT_REQUESTFAILURE_MESSAGE);
                return;
            }

            if (IsLogSensitiveInfoEnabled())
            {
                LogMessage?.Invoke(LogLevel.Debug, "Claims: {0}", JsonSerializer.Serialize(loginResult?.User?.Claims?.Select(c => new KeyValuePair<string, object>(c.Type, c.Value))));
                if (!string.IsNullOrWhiteSpace(loginResult.IdentityToken)) { LogMessage?.Invoke(LogLevel.Debug, "Identity token: {0}", loginResult.IdentityToken); }
                LogMessage?.Invoke(LogLevel.Debug, "Access token: {0}", loginResult.AccessToken);
                if (!string.IsNullOrWhiteSpace(loginResult.RefreshToken)) { LogMessage?.Invoke(LogLevel.Debug, "Refresh token: {0}", loginResult.RefreshToken); }
            }

            // do login work.
            var jsonString = ProcessLoginResult(loginResult);

            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    string token = jsonString;
                    TokenReceived?.Invoke(this, token);
                });
            }
            catch (Exception ex)
            {
                LogMessage?.Invoke(LogLevel.Error, $"{MethodBase.GetCurrentMethod().Name} Could not parse token 1: {ex}");
            }
        }

        /// <summary>   
        /// Fixed Dictionary tokens so SamplViewer.exe and other tools have what they want
        /// </summary> 
        /// <param name="loginResult"></param>
        /// <returns></returns>
        public string ProcessLoginResult(LoginResult loginResult)
        {
            double? expiresIn = null;
            
            // Without an authentication time, expires_in falls back to the token response's
            // expires_in. When both are missing it stays null and is left out of the JSON.
            if (loginResult.AuthenticationTime.HasValue)
            {
                // This gives the lifetime in seconds measured from the authentication time. For
                // example, a 10:00:00 auth time and a 11:00:00 expiration give 3600.
                expiresIn = (loginResult.AccessTokenExpiration - loginResult.AuthenticationTime)?.TotalSeconds;
            }

            //These might have changed between calls or we might not have them for other reasons
            //Prefer authtime from jwt's expirationTime and expires_in
            if (!expiresIn.HasValue && loginResult.TokenResponse?.ExpiresIn != null)
            {
                expiresIn = Convert.ToDouble(loginResult.TokenResponse?.ExpiresIn);
            }

            var allResults = new
            {
                id_token = loginResult.IdentityToken,
                access_token = loginResult.AccessToken,
                refresh_token = loginResult.RefreshToken,
                token_type = "Bearer",
                expires_at = loginResult.AccessTokenExpiration,
                issued_at = loginResult.AuthenticationTime,
                expires_in = expiresIn,
                user_claims = new List<KeyValuePair<string, string>>()
            };

            // User must be non-null here. A null user throws out of this method into the calling
            // sign-in flow.
            foreach (var claim in loginResult.User.Claims)
            {
                try
                {
                    LogMessage?.Invoke(LogLevel.Trace, $"Adding Claim: {claim.Type}={claim.Value}");
                    allResults.user_claims.Add(new KeyValuePair<string, string>(claim.Type, claim.Value));
                }
                catch (Exception ex)
                {
                    LogMessage?.Invoke(LogLevel.Error, ex.Message);
                }
            }
            var jsonString = string.Empty;
            try
            {
                // With WhenWritingNull, missing id or refresh tokens and a null expires_in are
                // left out of the JSON entirely. If serialization fails the method returns an
                // empty string, and TokenReceived still receives it.
                jsonString = JsonSerializer.Serialize(allResults, new JsonSerializerOptions { WriteIndented = true, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull });
            }
            catch (Exception ex)
            {
                LogMessage?.Invoke(LogLevel.Error, $"Error parsing result", ex);
            }

            return jsonString;
        }

        /// <summary>   
        /// Utility function to convert unicode escape sequence found in the JSon stream to utf8 string
        /// </summary> 
        /// <param name="sourceContent"></param>
        /// <returns></returns>
        private string ConvertUnicodeEscapeSequencetoUTF8Characters(string sourceContent)
        {
            Regex regEx = new Regex(@"(\\u(?<Value>[a-zA-Z0-9]{4}))+", RegexOptions.Compiled);
            return regEx.Replace(sourceContent, m => HttpUtility.UrlDecode(m.Groups[0].Value.Replace(@"\u00", @"%")));
        }

        #endregion

        #region Browser Setup
        /// <summary>   
        /// Async browser initialization - can't call async in the ctor.  Needs to be done
        /// asynchronously, especially when initing the browser (EnsureCoreWebView2Async)
        /// </summary> 
        private async void InitializeAsync()
        {
            try
            {
                LogMessage?.Invoke(LogLevel.Information, "Beginning CoreWebView2 init");
                string userFolder = null;
                // An invalid runtime folder is ignored silently, and null lets WebView2 find an
                // installed runtime by itself.
                if (!string.IsNullOrEmpty(EdgeRuntimeFolder) && Directory.Exists(EdgeRuntimeFolder))
                {
                    LogMessage?.Invoke(LogLevel.Information, "Using edge runtime folder: {0}", EdgeRuntimeFolder);
                    userFolder = EdgeRuntimeFolder;
                }


                string profileFolder = null;
                if (!string.IsNullOrEmpty(EdgeProfileFolder))
                {
                    if (!Directory.Exists(EdgeProfileFolder))
                    {
                        // The profile folder is created on demand. A failure here aborts
                        // initialization through the general catch below.
                        Directory.CreateDirectory(EdgeProfileFolder);
                    }
                    LogMessage?.Invoke(LogLevel.Information, "Using edge profile folder: {0}", EdgeProfileFolder);
                    profileFolder = EdgeProfileFolder;
                }
                List<string> additionalBrowserArgs = new List<string>();


                if (EnableNetworkLogCapture)
                {
                    var networkFullLogFile = WebView2NetworkLogFilePath();
                    additionalBrowserArgs.Add("--log-net-log=" + networkFullLogFile);
                    if (!string.IsNullOrEmpty(NetworkLogCaptureMode))
                    {   // network capture mode: {Default, IncludeSensitive, or Everything.}
                        additionalBrowserArgs.Add("--net-log-capture-mode=" + NetworkLogCaptureMode);
                    }
                    LogMessage?.Invoke(LogLevel.Information, $"Network Traffic Log Capture enabled. Mode: '{(string.IsNullOrEmpty(NetworkLogCaptureMode) ? "default" : NetworkLogCaptureMode)} '. Log file path: {networkFullLogFile}");
                }

                // CUSTOMPROTOCOL CHECK - do I have a custom protocol?                          
                //Custom scheme registrations
                Uri redirectTokenRequestUri = new Uri(ClientTokenRequest.RedirectUri);
                List<CoreWebView2CustomSchemeRegistration> customUriSchemeRegistrations = new List<CoreWebView2CustomSchemeRegistration>();

                if (ContainsCustomProtocol(redirectTokenRequestUri))
                {
                    // Only the redirect URI's scheme is registered, so navigations to it reach
                    // WebResourceRequested instead of being handed to the operating system.
                    customUriSchemeRegistrations.Add(new CoreWebView2CustomSchemeRegistration(redirectTokenRequestUri.Scheme) { });
                }

                LogMessage?.Invoke(LogLevel.Debug, "Custom scheme registrations: " + JsonSerializer.Serialize(customUriSchemeRegistrations?.Select(s => s.SchemeName)));
                /// We have to know if custom protocol is being used to add CustomSchemeRegistartions; only use when absolutely needed due to the 
                /// overhead in the native layer
                ///
                var options = new CoreWebView2EnvironmentOptions(null, null, null, true, customUriSchemeRegistrations); // Needed to add for TLS1.1 support
                if (additionalBrowserArgs?.Count > 0)
                {   //Process level
                    options.AdditionalBrowserArguments = string.Join(" ", additionalBrowserArgs); // to enable NetworkCapture - param will be networkLogCaptureFile
                }
                if (!string.IsNullOrEmpty(AdditionalEdgeBrowserArguments))
                {
                    // If only host arguments are given, AdditionalBrowserArguments starts out
                    // null, so the result begins with a space. WebView2 tolerates that.
                    options.AdditionalBrowserArguments = options.AdditionalBrowserArguments + " " + AdditionalEdgeBrowserArguments;
                }
                LogMessage?.Invoke(LogLevel.Information, $@"AdditionalBrowserArguments (Full): '{string.Join(" ", new[] { options.AdditionalBrowserArguments })}'");

                CoreWebView2Environment CoreEnv = await CoreWebView2Environment.CreateAsync(userFolder, profileFolder, options);
                LogMessage?.Invoke(LogLevel.Debug, "CoreWebView2Environment: {0}",
                    JsonSerializer.Serialize(CoreEnv, new JsonSerializerOptions { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull })
                    );
                LogMessage?.Invoke(LogLevel.Debug, $"webview2\\WebBrowser instance id: {BrowserControl.GetHashCode()}");

                BrowserControl.CoreWebView2InitializationCompleted += (s, e) =>
                {
                    LogMessage?.Invoke(LogLevel.Debug, $"CoreWebView2 initialization completed");
                };

                BrowserControl.SourceChanged += (s, e) =>
                {
                    LogMessage?.Invoke(LogLevel.Debug, $"WebView2 Source Changed = {BrowserControl.Source}");
                };
                BrowserControl.SourceUpdated += (s, e) =>
                {
                    LogMessage?.Invoke(LogLevel.Debug, $"WebView2 Source Updated = {BrowserControl.Source}");
                };

                await BrowserControl.EnsureCoreWebView2Async(CoreEnv);
                // When CoreWebView2 is null the code only logs it; the next line then throws
                // NullReferenceException, which the general catch logs and rethrows.
                if (null == BrowserControl.CoreWebView2)
                {
                    LogMessage?.Invoke(LogLevel.Error, $"CoreWebView2 is still null");
                }


                LogMessage?.Invoke(LogLevel.Debug, $"WebView2 BrowserProcessId: {BrowserControl.CoreWebView2.BrowserProcessId}");
                BrowserControl.CoreWebView2.NavigationStarting += (s, e) =>
                {
                    LogMessage?.Invoke(LogLevel.Debug, $"NavigationStarting  = " + e.Uri);
                };
                BrowserControl.CoreWebView2.NavigationCompleted += async (s, e) =>
                {
                    LogMessage?.Invoke(LogLevel.Debug, $"NavigationCompleted  = HttpStatusCode = {e.HttpStatusCode}");
                    // ExecuteScriptAsync returns the HTML as a JSON string literal. The unicode
                    // escapes and the escaped quotes are undone so that the plain-text Contains
                    // checks below can match.
                    string htmlContent = await BrowserControl.ExecuteScriptAsync("document.documentElement.outerHTML;");
                    htmlContent = ConvertUnicodeEscapeSequencetoUTF8Characters(htmlContent);
                    htmlContent = htmlContent.Replace(@"\""", "\"");
                    ///
                    /// Session expired page of the identity service: start the login over
                    ///
                    if (htmlContent.Contains("ping-container") && htmlContent.Contains("<title>Page Expired</title>"))
                    {
                        LogMessage?.Invoke(LogLevel.Error, $"Page expired state found, resetting login");
                        StartLoginProcess();
                        return;
                    }

                    // A status code of 0 means no HTTP response was received at all. Such
                    // navigation failures are only logged by the earlier line and do not trigger a
                    // restart.
                    if (!e.IsSuccess && e.HttpStatusCode != 0)
                    {
                        LogMessage?.Invoke(LogLevel.Error, $"NavigationCompleted  = HttpStatusCode = {e.HttpStatusCode}, WebErrorStatus = {Enum.GetName(typeof(CoreWebView2WebErrorStatus), e.WebErrorStatus)}");

                        /// 
                        /// is the web service unavailable, if so want to start over 
                        /// 
                        #region Bentley Login Html - ping container

                        if (htmlContent.Contains("ping-container") && htmlContent.Contains("<title>Error</title>"))
                        {
                            // Check if this is what Ping is doing with the ping-container 
                            if (htmlContent.Contains("<div class=\"ping-note-text\">"))
                            {
                                //Get the innerhtml from the div tag and print it
                                string pingErrorExecuteScriptResult = await BrowserControl.ExecuteScriptAsync($"document.getElementsByClassName(\"ping-note-text\")[0].innerHTML");
                                if (!String.IsNullOrEmpty(pingErrorExecuteScriptResult))
                                {
                                    // The script result is also a JSON literal, so newline escapes
                                    // are removed and the surrounding quotes are trimmed before it
                                    // is logged.
                                    LogMessage?.Invoke(LogLevel.Error, $"ping-note-text='{pingErrorExecuteScriptResult?.Replace("\\n", "")?.Trim(new char[] { '"', ' ' })}'");
                                }
                            }
                            ///
                            /// Want to reload the login page for the user in this case
                            /// 
                            StartLoginProcess();

                        }
                        #endregion
                    }
                };

                BrowserControl.CoreWebView2.WebMessageReceived += (s, args) =>
                {
                    LogMessage?.Invoke(LogLevel.Debug, $@"WebMessageReceived =" + args.TryGetWebMessageAsString());
                };

                ///CUSTOMPROTOCOL -only do this when using Custom Protocol
                ///
                /// Specify what resources to capture into WebResourceReceived an and what to expect with CoreWebView2WebResourceContext
                /// 
                BrowserControl.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
                #region CustomProtocol  handling

                // Every request the page makes passes through this handler, because the filter
                // above is "*" for all contexts. Only a request whose scheme equals the redirect
                // URI's custom scheme is captured. The full URI is stored before the event is set,
                // so the waiter never reads the value before it is written.
                BrowserControl.CoreWebView2.WebResourceRequested += (s, args) =>
                {
                    LogMessage?.Invoke(LogLevel.Debug, $@"WebResourceRequested=" + args.Request.Method + " - " + args.Request.Uri.ToString());
                    if (!ContainsCustomProtocol(redirectTokenRequestUri))
                        return;

                    Uri requestUri = new Uri(args.Request.Uri);
                    if (!string.IsNullOrEmpty(redirectTokenRequestUri.Scheme) && string.Compare(requestUri.Scheme, redirectTokenRequestUri.Scheme) == 0)
                    {
                        try
                        {
                            LogMessage?.Invoke(LogLevel.Debug, $"custom protocol {requestUri} intercepted. handle here");
                            m_responseCallbackValue = requestUri.ToString();
                            m_customProtocolCallbackWait.Set();
                        }
                        catch (Exception ex)
                        {
                            LogMessage?.Invoke(LogLevel.Debug, $"Exception encountered handling custom protocol: {ex}");
                        }

                    }
                };

                // An empty password still counts, because only null disables it. The same
                // credentials are then sent for every basic-auth challenge, not only for a proxy.
                if (!string.IsNullOrEmpty(BasicAuthenticationUsername) && BasicAuthenticationPassword != null)
                {
                    LogMessage?.Invoke(LogLevel.Debug, $"user\\pass combination found for basic authentication[ user = '{BasicAuthenticationUsername}']. Usually specified for proxy authentication. Will specify information on all basic authentication requests");
                    BrowserControl.CoreWebView2.BasicAuthenticationRequested += (s, args) =>
                    {
                        LogMessage?.Invoke(LogLevel.Debug, $"Setting authentication creds for url = '{args.Uri}'");
                        args.Response.UserName = BasicAuthenticationUsername;
                        args.Response.Password = BasicAuthenticationPassword;
                    };
                }
                #endregion


                if (ShowDebugTools)
                {
                    BrowserControl.CoreWebView2.OpenDevToolsWindow();
                }
            }
            catch (System.Runtime.InteropServices.COMException cex)
            {
                // -2147023496 is the only COM error swallowed here; it is logged as an invalid
                // window handle and the method then falls through to start the login with a
                // browser that may not be ready. Every other COM error and every non-COM exception
                // is rethrown from this async void method, so it reaches the dispatcher's
                // unhandled exception handling rather than any caller.
                if (cex.ErrorCode != -2147023496)
                {
                    LogMessage?.Invoke(LogLevel.Error, "CoreWebView2 COMs exception: {0}", cex.ToString());
                    ///
                    /// These errors are unhandleable.
                    /// 
                    throw;
                }
                else
                {
                    LogMessage?.Invoke(LogLevel.Error, "Invalid Window Handle 0x(" + cex.ErrorCode.ToString("X") + "). Possible command line launch.");
                }
            }
            catch (Exception exx)
            {
                LogMessage?.Invoke(LogLevel.Error, "CoreWebView2 init failed: {0}", exx.ToString());
                throw;
            }

            // The initialized flag is set under the static lock before the first login starts,
            // because PrepareToGo refuses every navigation until this flag is true.
            // StartLoginProcess is async void, so the lock is only held until its first await.
            lock (m_lock)
            {
                m_edgeInitialized = true;
                StartLoginProcess();
            }
        }

        /// <summary>
        /// prepare for navigating - clear out existing cookies,...any other house keeping!
        /// </summary>
        private bool PrepareToGo()
        {
            try
            {
                if (!m_edgeInitialized)
                {
                    // PrepareToGo gates every navigation. Before InitializeAsync finishes, Go does
                    // nothing except log.
                    LogMessage?.Invoke(LogLevel.Error, $"Was preparing to Go, but webView2 is not initialized");
                    return false;
                }

                // Clean cookies. 
                if (ClearCachedData)
                {
                    LogMessage?.Invoke(LogLevel.Debug, $"ClearCachedData: {ClearCachedData}");
                    // ClearBrowsingDataAsync is started and not awaited, so the navigation that
                    // follows may begin before the cache is empty. The caller must set
                    // ClearCachedData before the login starts.
                    Application.Current.Dispatcher.Invoke(async () =>
                    {
                        await BrowserControl.CoreWebView2.Profile.ClearBrowsingDataAsync();
                    });
                }
            }
            catch (Exception ex)
            {
                LogMessage?.Invoke(LogLevel.Error, "error during preparation for navigation: " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// resets the browser and navigates to the passed in url
        /// </summary>
        /// <param name="targetUrl"></param>
        private void Go(System.Uri targetUrl, string payload = null)
        {
            //if we aren't ready, don't do anything.
            if (!PrepareToGo())
            {
                LogMessage?.Invoke(LogLevel.Error, $"Given command to Go to targetUrl = '{targetUrl}', but webView2 (or something else) was not ready");
                return;
            }
            try
            {
                LogMessage?.Invoke(LogLevel.Information, "CoreWebView2 navigating to pending URL: {0}", targetUrl);
                if (null == payload)
                {
                    BrowserControl.CoreWebView2.Navigate(targetUrl.ToString());
                }
                else
                {
                    // When a payload is given, the navigation becomes a form-encoded POST built as
                    // a WebView2 request. Without a payload it is a plain GET.
                    var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(payload ?? ""));

                    var request = BrowserControl.CoreWebView2.Environment.CreateWebResourceRequest(
                        targetUrl.ToString(),
                        "POST",
                        stream,
                        "Content-Type: application/x-www-form-urlencoded");

                    BrowserControl.CoreWebView2.NavigateWithWebResourceRequest(request);
                }
            }
            catch (Exception ex)
            {
                LogMessage?.Invoke(LogLevel.Error, $"Error executing Oidc Auth Flow in WebView2 control: {ex}");
            }
        }

        /// <summary>
        /// resets the browser and navigates to the passed in string
        /// </summary> 
        private void Go(string stringContent)
        {
            // The string overload is called from listener and waiter code, so it marshals to the
            // dispatcher before it touches CoreWebView2.
            Application.Current.Dispatcher.Invoke(() =>
            {
                //if we aren't ready, don't do anything.
                if (!PrepareToGo())
                {
                    LogMessage?.Invoke(LogLevel.Error, $"Given command to Go to stringContent = '{stringContent}', but webView2 (or something else) was not ready");
                    return;
                }
                try
                {
                    LogMessage?.Invoke(LogLevel.Information, "CoreWebView2 navigating to string: {0}", stringContent);
                    BrowserControl.CoreWebView2.NavigateToString(stringContent);
                }
                catch (Exception ex)
                {
                    LogMessage?.Invoke(LogLevel.Error, $"Error executing Oidc Auth Flow in WebView2 control: {ex}");
                }
            });
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The CallerMemberName attribute fills in the name of the calling property when no name is
        /// passed.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
