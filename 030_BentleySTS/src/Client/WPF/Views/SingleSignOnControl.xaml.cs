/*
 * A WPF user control that hosts a WebView2 browser for single sign-on and passes its settings,
 * navigation requests and results between that browser, a view model and the host application. The
 * constructor creates the view model, forwards its token, error, visibility and log events out as
 * the control's own events, and starts the asynchronous browser setup without awaiting it. Until
 * that setup finishes, URLs the view model asks for are held in one pending slot; the setup then
 * navigates to the latest one. A static lock guards the initialized flag, the pending URL and a
 * static clear-cookies request shared by all instances. After each navigation the page HTML is
 * read back and either restarts the login on an expired page or is handed to the view model to
 * look for a token.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Windows.Shapes;
using Common.Logging;
using Bentley.STS.Client.WPF.ViewModels;
using System.Windows.Markup;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Web;
using System.Runtime.InteropServices;

namespace Bentley.STS.Client.WPF.Views
{
    /// <summary>
    /// Interaction logic for SingleSignOnControl.xaml
    /// </summary>
    public partial class SingleSignOnControl : UserControl, INotifyPropertyChanged, IDisposable
    {
        public event EventHandler<AuthenticationEventArgs> TokenReceived;
        public event EventHandler<Exception> ErrorOccured;
        public event EventHandler<Visibility> BrowserVisibilityStateChanged;
        public event EventHandler<MessageEventArgs> LogMessage;

        /// <summary>
        /// One logger shared by all instances of the control.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger<SingleSignOnControl>();

        public static readonly DependencyProperty ImsRootProperty = DependencyProperty.Register(
            "ImsRoot", typeof(string), typeof(SingleSignOnControl),
            new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty ImsMetadataEndpointProperty = DependencyProperty.Register(
            "ImsMetadataEndpoint", typeof(string), typeof(SingleSignOnControl),
            new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty AutoDetectOrganizationProperty = DependencyProperty.Register(
            "AutoDetectOrganization", typeof(bool), typeof(SingleSignOnControl),
            new UIPropertyMetadata(true));

        public static readonly DependencyProperty SigningInStatusTextProperty = DependencyProperty.Register(
            "SigningInStatusText", typeof(string), typeof(SingleSignOnControl),
            new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// The dependency properties below hold the texts and settings that Update copies into an
        /// SSOOptions for the view model; the defaults that start with a tilde apply when the host
        /// sets nothing.
        /// </summary>
        public static readonly DependencyProperty SignInCompleteStatusTextProperty = DependencyProperty.Register(
            "SignInCompleteStatusText", typeof(string), typeof(SingleSignOnControl),
            new UIPropertyMetadata("~Done."));

        #region ErrorTextProps

        public static readonly DependencyProperty ErrorTitleProperty = DependencyProperty.Register(
            "ErrorTitle", typeof(string), typeof(SingleSignOnControl),
            new UIPropertyMetadata("~Connection issues"));

        public static readonly DependencyProperty ErrorTextProperty = DependencyProperty.Register(
            "ErrorText", typeof(string), typeof(SingleSignOnControl),
            new UIPropertyMetadata("~Could not connect"));

        public static readonly DependencyProperty ErrorConnectButtonProperty = DependencyProperty.Register(
            "ErrorConnectButton", typeof(string), typeof(SingleSignOnControl),
            new UIPropertyMetadata("~Try Again"));
        #endregion

        public static readonly DependencyProperty ProductIdProperty =
            DependencyProperty.Register("ProductId", typeof(string),
            typeof(SingleSignOnControl), new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty BrandingTypeProperty =
            DependencyProperty.Register("BrandingType", typeof(string),
            typeof(SingleSignOnControl), new UIPropertyMetadata(string.Empty));

        public string ImsRoot
        {
            get { return (string)GetValue(ImsRootProperty); }
            set { SetValue(ImsRootProperty, value); }
        }

        public string ImsMetadataEndpoint
        {
            get { return (string)GetValue(ImsMetadataEndpointProperty); }
            set { SetValue(ImsMetadataEndpointProperty, value); }
        }

        public bool AutoDetectOrganization
        {
            get { return (bool)GetValue(AutoDetectOrganizationProperty); }
            set { SetValue(AutoDetectOrganizationProperty, value); }
        }

        public string SigningInStatusText
        {
            get { return (string)GetValue(SigningInStatusTextProperty); }
            set { SetValue(SigningInStatusTextProperty, value); }
        }

        public string SignInCompleteStatusText
        {
            get { return (string)GetValue(SignInCompleteStatusTextProperty); }
            set { SetValue(SignInCompleteStatusTextProperty, value); }
        }

        #region Properties

        public string ErrorText
        {
            get { return (string)GetValue(ErrorTextProperty); }
            set { SetValue(ErrorTextProperty, value); }
        }
        public string ErrorTitle
        {
            get { return (string)GetValue(ErrorTitleProperty); }
            set { SetValue(ErrorTitleProperty, value); }
        }
        public string ErrorConnectButton
        {
            get { return (string)GetValue(ErrorConnectButtonProperty); }
            set { SetValue(ErrorConnectButtonProperty, value); }
        }
        #endregion
                
        public string ProductId
        {
            get { return (string)GetValue(ProductIdProperty); }
            set { SetValue(ProductIdProperty, value); }
        }

        public string BrandingType
        {
            get { return (string)GetValue(BrandingTypeProperty); }
            set { SetValue(BrandingTypeProperty, value); }
        }
        
        // WebView2 requires runtimes to be located outside of the MSI install folder
        public static string EdgeRuntimeFolder { get; set; }
        public static string EdgeProfileFolder  { get; set; }
        public static bool ShowDebugTools { get; set; }

        public static bool EnableNetworkLogCapture { get; set; }
        /// <summary>
        /// Starts as an empty list; the setup code also tolerates the host assigning null.
        /// </summary>
        public static List<string> AdditionalEdgeBrowserArguments { get; set; } = new List<string>();
        public static string NetworkLogCaptureMode { get; set; }

        /// <summary>
        /// Static, so a request made through RequestClearCookies applies to every instance; it is
        /// only ever set to true, so once requested, cookies are deleted before each later
        /// navigation.
        /// </summary>
        private static bool m_requestClearCookies = false;
        /// <summary>
        /// Static lock shared by all instances; it guards the clear-cookies flag and each
        /// instance's initialized flag and pending URL.
        /// </summary>
        private static object m_lock = new object();
        /// <summary>
        /// Matches a run of one or more escapes written as a backslash, 'u' and four letters or
        /// digits, as found in the JSON-encoded HTML that ExecuteScriptAsync returns.
        /// </summary>
        private static Regex _regex = new Regex("(\\\\u(?<Value>[a-zA-Z0-9]{4}))+", RegexOptions.Compiled);

        // ERROR_INVALID_WINDOW_HANDLE (0x80070578)
        private const int HandleObtainErrorCode = unchecked((int)0x80070578);

        /// <summary>
        /// Set under the lock only after the browser setup succeeds; while false, navigation
        /// requests are stored in pendingURL instead of sent.
        /// </summary>
        private bool edgeInitialized;
        /// <summary>
        /// Holds only the most recent URL requested before the browser was ready; a later request
        /// overwrites an earlier one.
        /// </summary>
        private string pendingURL;
        /// <summary>
        /// Last string message the page posted through WebMessageReceived.
        /// </summary>
        private string addressBar = "";
        
        private SingleSignOnControlViewModel ViewModel { get; set; }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> action)
        {
            var propertyName = GetPropertyName(action);
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// The lambda body must be a plain member access such as () =&gt; ErrorText, which gives
        /// "ErrorText"; any other body makes the cast throw InvalidCastException.
        /// </summary>
        private static string GetPropertyName<T>(Expression<Func<T>> action)
        {
            var expression = (MemberExpression)action.Body;
            string propertyName = expression.Member.Name;
            return propertyName;
        }

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected bool IsInDesignMode
        {
            get
            {
                // Checks a fresh DependencyObject, so the answer reflects the designer as a whole
                // rather than this instance.
                return DesignerProperties.GetIsInDesignMode(new DependencyObject());
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // foundational dispose pattern
        // https://msdn.microsoft.com/en-us/library/b1yfkh5e(v=vs.110).aspx
        bool _disposed;
        /// <summary>
        /// Only records that disposal happened; the browser and the view model are not released
        /// here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }
        }

        ~SingleSignOnControl()
        {
            Dispose(false);
        }

        /// <summary>
        /// Wires the view model before it becomes the DataContext, so bindings and handlers see a
        /// fully connected view model.
        /// </summary>
        public SingleSignOnControl()
        {
            this.InitializeComponent();
            //need to wait to create view model so init view doesn't blow up
            ViewModel = new SingleSignOnControlViewModel();
            ViewModel.TokenReceived += (s, t) =>
            {
                ReportTokenReceived(t);
            };

            ViewModel.ErrorOccured += (s, e) =>
            {
                ReportErrorOccured(e);
            };

            ViewModel.BrowserVisibilityStateChanged += (s, e) =>
            {
                ReportBrowserVisibilityState(e);
            };

            ViewModel.LogMessage += (s, e) =>
            {
                ReportLogMessage(e);
            };

            ViewModel.UrlEvent += ViewModel_UrlEvent;

            this.DataContext = ViewModel;

            // Runs as async void and is not awaited: the constructor returns before the browser is
            // ready, and exceptions rethrown in it surface on the dispatcher rather than to the
            // code creating the control.
            this.InitializeAsync();
        }

        private async void InitializeAsync()
        {
            try
            {
                Log.InfoFormat("Beginning CoreWebView2 init");

                string folder = null;
                // A runtime folder that is set but missing is ignored, leaving folder null so the
                // environment uses the installed WebView2 runtime.
                if (!string.IsNullOrEmpty(EdgeRuntimeFolder) && System.IO.Directory.Exists(EdgeRuntimeFolder))
                {
                    Log.InfoFormat("Using edge runtime folder: {0}", EdgeRuntimeFolder);
                    folder = EdgeRuntimeFolder;
                }

                string userDataFolder = null;
                // The profile folder is created when absent; when unset, null lets WebView2 choose
                // its default user data folder.
                if (!string.IsNullOrEmpty(EdgeProfileFolder))
                {
                    if (!System.IO.Directory.Exists(EdgeProfileFolder))
                        System.IO.Directory.CreateDirectory(EdgeProfileFolder);

                    Log.InfoFormat("Using edge profile folder: {0}", EdgeProfileFolder);
                    userDataFolder = EdgeProfileFolder;
                }

                var BrowserCommandLineArgs = new List<string>();
                
                if (EnableNetworkLogCapture)
                {
                    // Network logging writes to the per-process path from
                    // WebView2NetworkLogFilePath, and the capture mode flag is added only when a
                    // mode is given.
                    string NetworkLogFile = WebView2NetworkLogFilePath();
                    BrowserCommandLineArgs.Add("--log-net-log=" + NetworkLogFile); 
                 
                    if (!string.IsNullOrEmpty(NetworkLogCaptureMode))
                    {
                        BrowserCommandLineArgs.Add("--net-log-capture-mode=" + NetworkLogCaptureMode);
                    }
                    Log.Info("Network Traffic Log Capture enabled. Mode: '" + (string.IsNullOrEmpty(NetworkLogCaptureMode) ? "default" : NetworkLogCaptureMode) + " '. Log file path: " + NetworkLogFile);
                }

                 
                // Turns on sign-in with the Windows primary account; all browser switches are
                // joined into one space-separated string below.
                var options = new Microsoft.Web.WebView2.Core.CoreWebView2EnvironmentOptions(null, null, null, false)
                {                    
                    AllowSingleSignOnUsingOSPrimaryAccount = true,
                };

                if (BrowserCommandLineArgs?.Count > 0)
                {
                    options.AdditionalBrowserArguments = string.Join(" ", BrowserCommandLineArgs);
                }

                // Host arguments follow the logging ones, with a space only when something is
                // already there; for example capture mode "Everything" plus extra "--foo" gives
                // "--log-net-log=<path> --net-log-capture-mode=Everything --foo".
                if (AdditionalEdgeBrowserArguments?.Count > 0)
                {
                    options.AdditionalBrowserArguments += 
                        string.IsNullOrWhiteSpace(options.AdditionalBrowserArguments) ? 
                            string.Join(" ", AdditionalEdgeBrowserArguments) : 
                            " " + string.Join(" ", AdditionalEdgeBrowserArguments);  // Append to existing options
                }
                Log.Info("AdditionalBrowserArguments (Full): '" + string.Join(" ", options.AdditionalBrowserArguments) + "'");

                var webView2Environment = await Microsoft.Web.WebView2.Core.CoreWebView2Environment.CreateAsync(folder, userDataFolder, options);

                // Binds the browser control to the environment built above, so its runtime folder,
                // profile and arguments take effect.
                await Browser.EnsureCoreWebView2Async(webView2Environment);

                if (Browser.CoreWebView2 == null)
                {
                    Log.Error("CoreWebView2 is still null");
                }

                if (ShowDebugTools)
                {
                    Browser.CoreWebView2.OpenDevToolsWindow();
                }
                // Keeps the latest string the page posts in addressBar.
                Browser.CoreWebView2.WebMessageReceived += UpdateAddressBar;
            }
            catch (COMException exception)  //only valid for wv2
            {
                // Only the invalid-window-handle error is swallowed. Any other COM error is logged
                // and rethrown. After this warning, the browser is left uninitialized and URLs stay queued.
                if (exception.ErrorCode != HandleObtainErrorCode)
                {
                    Log.ErrorFormat("CoreWebView2 COMs exception: {0}", exception.ToString());
                    throw;
                }
                else
                {
                    // Command Line launched - handled through AttachDialog with no window (as thats not supported)
                    Log.Warn("Invalid Window Handle 0x(" + exception.ErrorCode.ToString("X") + "). Possible command line launch.");
                    return;
                }
            }
            catch (Exception e)
            {
                Log.ErrorFormat("CoreWebView2 init failed: {0}", e.ToString());
                throw;
            }

            // lock
            lock (m_lock)
            {
                edgeInitialized = true;

                if (m_requestClearCookies)
                {
                    // Cookies are cleared before the pending navigation so that first page loads
                    // without earlier sessions.
                    Browser.CoreWebView2.CookieManager.DeleteAllCookies();
                }

                if (pendingURL != null)
                {
                    // WebView2 only, use navigatoin queue
                    try
                    {
                        Log.InfoFormat("CoreWebView2 navigating to pending URL: {0}", pendingURL);
                        Browser.CoreWebView2.Navigate(pendingURL);
                    }
                    catch (ObjectDisposedException ane)
                    {
                        Log.ErrorFormat("CoreWebView2 error: '" + ane.ObjectName + "' object has been disposed");
                    }
                }
            }
        }

        /// <summary>
        /// Builds the file path for the WebView2 network log under the user's local application
        /// data folder; the Logs directory is not created here.
        /// </summary>
        public string WebView2NetworkLogFilePath()
        {
            string logRoot = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string logDir = logRoot + @"\Bentley\Logs";  // output Edge network events to User logs folder (%localappdata% + "\Bentley\Logs"

            // The process id and name keep concurrent processes from writing to the same file, for
            // example "BrimeViaWv2_1234_MyApp.json".
            string logFile = string.Format (@"BrimeViaWv2_{0}_{1}.json", Process.GetCurrentProcess().Id, Process.GetCurrentProcess().ProcessName);
            
            return System.IO.Path.Combine(logDir, logFile);
        }

        /// <summary>
        /// Can be called before any browser is ready; the request is applied during browser setup
        /// or before the next navigation, in every instance.
        /// </summary>
        public static void RequestClearCookies()
        {
            lock(m_lock)
            {
                m_requestClearCookies = true;
            }
        }

        void UpdateAddressBar(object sender, Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs args)
        {
            string source = args.TryGetWebMessageAsString();
            addressBar = source;
        }

        /// <summary>
        /// Called when the view model wants the browser to load a URL; before setup finishes it
        /// only stores the URL.
        /// </summary>
        void ViewModel_UrlEvent(string url)
        {
            ReportLogMessage(new MessageEventArgs(string.Format("ViewModel_UrlEvent: {0}", url)));

            lock (m_lock)
            {
                if (!edgeInitialized)
                {
                    pendingURL = url;
                    return;
                }

                // Cookies are deleted before each navigation while a clear request is set.
                if (m_requestClearCookies)
                {
                    Browser.CoreWebView2.CookieManager.DeleteAllCookies();
                }

                ReportLogMessage(new MessageEventArgs(string.Format("ViewModel_UrlEvent NAV: {0}", url)));
                // Navigate is called inside the lock, so it cannot run at the same time as the end
                // of the browser setup.
                Browser.CoreWebView2.Navigate(url);
                ReportLogMessage(new MessageEventArgs(string.Format("ViewModel_UrlEvent NAV DONE")));
            }
        }

        /// <summary>
        /// Copies the current dependency property values into SSOOptions and hands them to the view
        /// model's loaded command, so later changes to those properties take effect only when
        /// Update runs again.
        /// </summary>
        public void Update()
        {
            SSOOptions options = new SSOOptions
            {
                Root = ImsRoot,
                MetadataEndpoint = ImsMetadataEndpoint,
                AutoDetectOrganization = AutoDetectOrganization,
                SigningInStatus = SigningInStatusText,
                SignInCompleteStatus = SignInCompleteStatusText,
                ErrorConnectButton = ErrorConnectButton,
                ErrorText = ErrorText,
                ErrorTitle = ErrorTitle,
                ProductId = ProductId,
                BrandingType = BrandingType
            };

            this.ViewModel.SingledSignOnControlLoadedCommand.Execute(options);
        }

        /// <summary>
        /// Each Report method raises its event only when a handler is attached, with the control as
        /// sender rather than the view model.
        /// </summary>
        private void ReportTokenReceived(AuthenticationEventArgs args)
        {
            if (this.TokenReceived != null)
                this.TokenReceived.Invoke(this, args);
        }

        private void ReportErrorOccured(Exception exception)
        {
            if (this.ErrorOccured != null)
                this.ErrorOccured.Invoke(this, exception);
        }

        private void ReportBrowserVisibilityState(Visibility browserVisibility)
        {
            if (this.BrowserVisibilityStateChanged != null)
                this.BrowserVisibilityStateChanged.Invoke(this, browserVisibility);
        }

        private void ReportLogMessage(MessageEventArgs args)
        {
            if (this.LogMessage != null)
                this.LogMessage.Invoke(this, args);
        }

        /// <summary>
        /// Skipped in the designer so no sign-in starts at design time.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this.Update();
            }
        }
        /// <summary>
        /// Hands the sender to the view model's document-loaded command.
        /// </summary>
        private void Browser_OnLoadCompleted(object sender, NavigationEventArgs e)
        {
            this.ViewModel.DocumentLoadCompleteCommand.Execute(sender); 
        }

        /// <summary>
        /// Hands the sender to the view model's host-loaded command.
        /// </summary>
        private void Browser_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.ViewModel.WindowsFormHostControlLoaded.Execute(sender);
        }
               
        private void Browser_OnNavigated(object sender, NavigationEventArgs e)
        {
            ReportLogMessage(new MessageEventArgs(string.Format("OnNavigated: {0}", e.Uri)));
        }

        // WebView2 - Special case to handle when SSO server indicates too much time passed between (...ping-container... && <title>Page Expired</title>)
        private async void Browser_NavigationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
        {
            // Reads the whole page back after each completed navigation to check for an expired
            // page or a token.
            ReportLogMessage(new MessageEventArgs(string.Format("Nav Complete")));
            
            string html = await Browser.ExecuteScriptAsync("document.documentElement.outerHTML;");

            html = ConvertUnicodeEscapeSequencetoUTF8Characters(html);
            html = html.Replace("\\\"", "\"");

            // Both markers must be present; an expired page restarts the login and is not checked
            // for a token, while every other page is passed to the view model's
            // DetectTokenPresentString.
            if (html.Contains("ping-container") && html.Contains("<title>Page Expired</title>"))
            {
                ReportLogMessage(new MessageEventArgs(string.Format("Page expired state found, resetting login")));
                ViewModel.RestartLoginProcess();
                return;
            }

            (this.DataContext as SingleSignOnControlViewModel).DetectTokenPresentString(html);
        }


        private static string ConvertUnicodeEscapeSequencetoUTF8Characters(string sourceContent)
        {
            return _regex.Replace(sourceContent, match => HttpUtility.UrlDecode($"{match.Groups[0].Value.Replace("\\u00", "%")}"));            
        }

        /// <summary>
        /// Every navigation start shows the browser through the view model when it is the
        /// DataContext.
        /// </summary>
        private void Browser_NavigationStarting(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationStartingEventArgs e)
        {
            ReportLogMessage(new MessageEventArgs(string.Format("Navigating: {0}", e.Uri)));
            var viewModel = this.DataContext as SingleSignOnControlViewModel;

            if (viewModel != null)
                viewModel.SetVisibility(SingleSignOnControlViewModel.VisibleState.Browser);

            if (e.Uri.ToString().StartsWith("sso://wsfed_desktop/"))
            {
                e.Cancel = true;
                ReportLogMessage(new MessageEventArgs("Canceling sso navigation"));
            }
        }
    }
}
