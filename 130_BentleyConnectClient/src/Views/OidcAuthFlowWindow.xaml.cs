/*
 * Hosts a browser-based sign-in page in a WebView2 control and hands a non-http redirect to the
 * program registered for that scheme in the Windows registry. When the window's source is
 * initialized, InitializeAsync builds a WebView2 environment (with a per-scheme profile folder
 * when redirect_uri uses a custom scheme) and wires the navigation and request handlers. It then
 * calls Go, which loads AuthUrl by GET or POSTs Payload. Init registers cleanup on close and an
 * optional timer that closes the window. Three further views take their DataContext from the
 * application's "Locator" resource or from sample data.
 */
using Common.Logging;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Web.WebView2.Core;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Client.Views
{
    /// <summary>
    /// Interaction logic for OidcAuthFlowWindow.xaml
    /// </summary>
    public partial class OidcAuthFlowWindow : Window, System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        static ILog s_logger = LogManager.GetLogger(typeof(OidcAuthFlowWindow));

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When called without an argument, CallerMemberName fills propertyName with the calling
        /// member's name; AuthUrl passes its name explicitly.
        /// </summary>
        protected virtual void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // If any subscribers, notify them
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        private bool m_disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Only flips m_disposedValue the first time, so repeated calls do nothing; the WebView2
        /// control itself is disposed in the Closed handler set up in Init.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposedValue)
            {
                if (disposing)
                {
                }

                m_disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each set raises PropertyChanged, even when the value is unchanged; InitializeAsync reads
        /// it both to find redirect_uri and to start navigation.
        /// </summary>
        public string AuthUrl
        {
            get { return m_authUrl; }
            set { m_authUrl = value; RaisePropertyChanged("AuthUrl"); }
        }
        /// <summary>
        /// Set once in InitializeAsync: either the configured profile folder or a per-scheme folder
        /// beside it.
        /// </summary>
        string RequestProfileFolder { get; set; } = null;

        string Payload { get; set; } = null;

        /// <summary>
        /// Stays -1 until Init reads the setting; a positive value also makes the window close
        /// after a custom-scheme handoff.
        /// </summary>
        int m_timeout = -1;

        /// <summary>
        /// Guards the final navigation block in InitializeAsync.
        /// </summary>
        object m_lock = new object();
        System.Windows.Threading.DispatcherTimer m_timer = null;
        string m_authUrl = null;

        /// <summary>
        /// The URL and payload are only stored here; navigation waits until OnSourceInitialized,
        /// when the window has a handle.
        /// </summary>
        public OidcAuthFlowWindow(string authUrl = "https://www.bentley.com", string payload = null)
        {
            AuthUrl = authUrl;
            Payload = payload;
            this.InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // InitializeAsync is async void, so it returns at its first await and Init runs while
            // WebView2 setup continues in the background.
            InitializeAsync();
            Init();
        }

        void Init()
        {
            // Clears the profile's browsing data as the window closes, so stored sign-in state is
            // not reused.
            this.Closing += (s, e) =>
            {
                s_logger.Debug("window closing");
                s_logger.Debug("clearing browser data");
                this.Dispatcher.Invoke(async () => await this.webBrowser.CoreWebView2.Profile.ClearBrowsingDataAsync());
            };

            // Disposal errors are logged and swallowed so that closing always completes.
            this.Closed += (s, e) =>
            {
                s_logger.Debug("window closed");
                try
                {
                    s_logger.Debug("disposing of webview2 control");
                    this.webBrowser.Dispose();
                }
                catch (Exception ex)
                {
                    s_logger.Error("Error disposing of webBrowser control", ex);
                }
            };

            // Defaults to 5 seconds when the setting is absent.
            m_timeout = Bentley.Cloud.ThickClient.Util.ApplicationSettings.GetIntSetting("TransferTokenWindowTimeoutSeconds", 5);

            // Zero or a negative value means no auto-close timer and no close after handing a
            // redirect to another program.
            if (m_timeout > 0)  // we're in desktop app, so close, if no activity after timeout
            {
                m_timer = new System.Windows.Threading.DispatcherTimer();
                // For example, a timeout of 5 gives an interval of 5 seconds. The Tick handler
                // stops the timer before closing, so it fires once, that many seconds after Init.
                m_timer.Interval = new TimeSpan(0, 0, m_timeout);
                m_timer.Tick += (s, e) =>
                {
                    (s as System.Windows.Threading.DispatcherTimer).Stop();
                    this.Close();
                };
                m_timer.Start();
            }
        }

        private string ConvertUnicodeEscapeSequencetoUTF8Characters(string sourceContent)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(\\u(?<Value>[a-zA-Z0-9]{4}))+", System.Text.RegularExpressions.RegexOptions.Compiled);
            return regex.Replace(sourceContent, (m) =>
            {
                string unicodeEscapeChars = m.Groups[0].Value.Replace(@"\u00", "%");
                string unicodeDecodedChars = System.Web.HttpUtility.UrlDecode(unicodeEscapeChars);
                return unicodeDecodedChars;
            });
        }
        /// <summary>
        /// Splits a registry command line into executable and arguments. A quoted start keeps the
        /// quotes on the executable and uses the trimmed remainder as arguments. Otherwise the
        /// split is at the first space. For example, "\"C:\\a b\\x.exe\" \"u\"" gives ("\"C:\\a
        /// b\\x.exe\"", "\"u\"").
        /// </summary>
        static Tuple<string, string> SeparateExecutableAndArguments(string fullCommandString)
        {
            try
            {
                // Null, empty, or strings of at most two characters come back whole as the
                // executable, with null arguments.
                if (string.IsNullOrEmpty(fullCommandString) || (fullCommandString.Length <= 2))
                    return new Tuple<string, string>(fullCommandString, null);

                string executable = null;
                string arguments = null;

                if (fullCommandString.StartsWith(@""""))
                {
                    int endQuotePos = fullCommandString.IndexOf(@"""", 1);
                    // With no closing quote, or nothing after it, both parts stay null. Likewise
                    // "app.exe" with no space yields (null, null).
                    if ((endQuotePos > 0) && (fullCommandString.Length > endQuotePos + 1))
                    {
                        arguments = fullCommandString.Substring(endQuotePos + 1).Trim();
                        executable = fullCommandString.Substring(0, endQuotePos + 1).Trim();
                    }
                }
                else
                {
                    int endSpacePos = fullCommandString.IndexOf(" "); ;
                    if ((endSpacePos > 0) && (fullCommandString.Length > endSpacePos + 1))
                    {
                        arguments = fullCommandString.Substring(endSpacePos + 1).Trim();
                        executable = fullCommandString.Substring(0, endSpacePos + 1).Trim();
                    }
                }
                return new Tuple<string, string>(executable, arguments);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error encountered separating exe from arguments - " + ex.Message);
            }
            // Reached only after an exception, so callers get null rather than a tuple.
            return null;
        }
        /// <summary>
        /// Wraps a value in double quotes for a Windows command line. Embedded quotes become %22,
        /// and trailing backslashes are doubled so the last one does not escape the closing quote.
        /// For example, abc\ becomes "abc\\".
        /// </summary>
        private static string QuoteCommandLineArgument(string value)
        {
            string escaped = (value ?? string.Empty).Replace("\"", "%22");
            int trailingBackslashes = escaped.Length - escaped.TrimEnd('\\').Length;
            return "\"" + escaped + new string('\\', trailingBackslashes) + "\"";
        }

        private bool IsCustomProtocolScheme(string scheme)
        {
            // The comparison ignores case, and a null scheme also counts as custom, since
            // Contains(null) is false.
            return !(new string[] { "http", "https" }.Contains(scheme?.ToLower()));
        }

        async void InitializeAsync()
        {
            s_logger.Trace("BEGIN: InitializeAsync");

            try
            {
                var customSchemes = new System.Collections.Generic.List<string>();
                string scheme = null;
                if (!string.IsNullOrEmpty(AuthUrl))
                {
                    // redirect_uri is looked up in AuthUrl first and then in the form-encoded
                    // Payload; with neither present, no custom scheme is recorded.
                    string redirect_uri = System.Web.HttpUtility.ParseQueryString(AuthUrl)["redirect_uri"];
                    if (string.IsNullOrEmpty(redirect_uri) && Payload != null)
                        redirect_uri = System.Web.HttpUtility.ParseQueryString(Payload)["redirect_uri"];
                    if (redirect_uri != null)
                    {
                        // A value that is not an absolute URI throws here. That exception lands in
                        // the generic catch below, and navigation is still attempted afterwards.
                        scheme = new Uri(redirect_uri)?.Scheme;
                        if (IsCustomProtocolScheme(scheme))
                            customSchemes.Add(scheme);
                    }
                }

                var webView2Config = ServiceLocator.Current.GetInstance<Bentley.Connect.Client.UITools.IWebView2Configuration>();
                // With a custom scheme, the profile lives beside the configured folder. For
                // example, C:\p\Profile and scheme myapp give C:\p\BeTtAuth\myapp when
                // RandomizeTtUdf is false, or C:\p\BeTtAuth\myapp\<random name> when it is true.
                RequestProfileFolder = (customSchemes?.Count > 0)
                    ? System.IO.Path.Combine(System.IO.Path.GetDirectoryName(webView2Config.ProfileFolder), ! (Bentley.Cloud.ThickClient.Util.ApplicationSettings.GetBoolSetting("RandomizeTtUdf"))
                        // for troubleshooting override - return same UDF on all scans for protocol
                        ? @"BeTtAuth\" + customSchemes[0]
                        // normal processing - return a random UDF for this scann of the protocol
                        : @"BeTtAuth\" + customSchemes[0] + @"\" + System.IO.Path.GetRandomFileName())
                    : webView2Config.ProfileFolder;

                s_logger.Debug("WebView2Configuration: " + Newtonsoft.Json.JsonConvert.SerializeObject(webView2Config));

                // The custom scheme list is passed to the configuration's options builder along
                // with the runtime folder and the chosen profile folder.
                CoreWebView2Environment env = await CoreWebView2Environment.CreateAsync(webView2Config.RuntimeFolder,
                    RequestProfileFolder, webView2Config.GetEnvironmentOptions("BeOidcAuth", customSchemes));

                s_logger.Debug("CoreWebView2Environment: " + Newtonsoft.Json.JsonConvert.SerializeObject(env));

                s_logger.Debug(string.Format(@"webview2\WebBrowser instance id: {0}", webBrowser.GetHashCode()));
 
                webBrowser.CoreWebView2InitializationCompleted += (object s, CoreWebView2InitializationCompletedEventArgs e) =>
                {
                    s_logger.Debug("CoreWebView2 initialization completed");
                };

                webBrowser.SourceChanged += (object s, CoreWebView2SourceChangedEventArgs e) => s_logger.Debug(string.Format("WebView2 Source Changed = {0}", webBrowser.Source));
                webBrowser.SourceUpdated += (object s, System.Windows.Data.DataTransferEventArgs e) => s_logger.Debug(string.Format("WebView2 Source Updated = {0}", webBrowser.Source));

                // CoreWebView2 exists only after this await, so every handler below that uses it
                // must come after it.
                await webBrowser.EnsureCoreWebView2Async(env);

                if (webBrowser.CoreWebView2 == null)
                {
                    s_logger.Error("CoreWebView2 is still null");
                }

                s_logger.Debug(string.Format("WebView2 BrowserProcessId: {0}", webBrowser.CoreWebView2.BrowserProcessId));
                
                // The "*" filter over all contexts makes WebResourceRequested fire for every
                // request, which is how the custom-scheme redirect is seen.
                webBrowser.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);

                webBrowser.CoreWebView2.NavigationStarting += (object s, CoreWebView2NavigationStartingEventArgs e) =>
                {
                    s_logger.Debug("NavigationStarting  = " + e.Uri);
                };

                webBrowser.CoreWebView2.NavigationCompleted += async (object s, CoreWebView2NavigationCompletedEventArgs e) =>
                {
                    s_logger.Debug(string.Format("NavigationCompleted  = HttpStatusCode = {0}", e.HttpStatusCode));

                    var html = await webBrowser.ExecuteScriptAsync("document.documentElement.outerHTML;");
                    html = ConvertUnicodeEscapeSequencetoUTF8Characters(html);
                    html = html.Replace("\\\"", "\"");  // remove problematic slashes

                    // an authorization consent page needs interaction - acknowledge it for the user
                    //   <input type="hidden" name="pf.oauth.authz.consent">
                    if (html.Contains("ping-container") && html.Contains(@"<input type=""hidden"" name=""pf.oauth.authz.consent"">"))
                    {
                        s_logger.Warn("Authorization consent page encountered.  Will attempt acknowledgement for user.");
                        // Calls the page's own postResponse function with 'allow' in place of a
                        // user click.
                        await webBrowser.ExecuteScriptAsync("postResponse('allow');");
                        return;
                    }
                };

                webBrowser.CoreWebView2.WebMessageReceived += (object s, CoreWebView2WebMessageReceivedEventArgs args) =>
                {
                    s_logger.Debug("WebMessageReceived =" + args.TryGetWebMessageAsString());
                };
                
                webBrowser.CoreWebView2.WebResourceRequested += (object s, CoreWebView2WebResourceRequestedEventArgs args) =>
                {
                    s_logger.Debug("WebResourceRequested=" + args.Request.Method + " - " + args.Request.Uri.ToString());
                    // Without a custom scheme, the handler only logs.
                    if (customSchemes == null || customSchemes.Count == 0)
                        return;

                    Uri uri = new Uri(args.Request.Uri);

                    // string.Compare here is case-sensitive, so the request scheme must match the
                    // redirect_uri scheme exactly.
                    if (!string.IsNullOrEmpty(scheme) && (string.Compare(uri.Scheme, scheme) == 0))
                    {
                        try
                        {
                            s_logger.Debug(string.Format("custom protocol {0} intercepted. handle here", uri));

                            // find the application that should handle the incoming scheme
                            // there are two potential sources for the scheme handler entry - HKCU wins if both defined in order of precedence

                            // user-view scheme registration
                            var commandString = global::RegistryHelper.GetRegistryValue(
                                keyRoot: "HKCU",
                                keyPath: @"Software\Classes\" + scheme + @"\shell\open\command",
                                valueName: "") as string;

                            // machine-wide scheme registration
                            if (string.IsNullOrEmpty(commandString))
                                commandString = global::RegistryHelper.GetRegistryValue(
                                keyRoot: "HKLM",
                                keyPath: @"Software\Classes\" + scheme + @"\shell\open\command",
                                valueName: "") as string;

                            // If neither HKCU nor HKLM has a command for the scheme, the request
                            // is left alone and the window stays open.
                            if (string.IsNullOrEmpty(commandString))
                            {
                                s_logger.Error("no protocol handler found in registry");
                                return;
                            }

                            string quotedUri = QuoteCommandLineArgument(uri.AbsoluteUri);
                            var command = SeparateExecutableAndArguments(commandString.Replace(@"""%1""", quotedUri).Replace(@"%1", quotedUri));
                            var executable = command.Item1;
                            var args2 = command.Item2;
                            s_logger.Debug("Starting: " + executable + " " + args2);
                            System.Diagnostics.Process.Start(executable, args2);

                            // The window closes here only when a positive timeout was configured.
                            if (m_timeout > 0)
                            {
                                s_logger.Debug("exiting OidcAuthFlowWindow");
                                this.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures while handing off are logged only at Debug level.
                            s_logger.Debug(@"Exception encountered handling custom protocol", ex);
                        }
                    }
                };

                if (webView2Config.ShowDebugTools)
                {
                    webBrowser.CoreWebView2.OpenDevToolsWindow();
                }
            }
            catch (System.Runtime.InteropServices.COMException comEx)
            {
                // The existing comment explains why this one error code is not logged as an error.
                if (comEx.ErrorCode != -2147023496)  // 0x(80070578) - skip error on invalid window handle - when executed from command line
                {
                    s_logger.ErrorFormat("CoreWebView2 COMs exception: {0}", comEx.ToString());
                }

                // This warning is written for every COMException, whatever its code.
                s_logger.Warn("Invalid Window Handle 0x(" + comEx.ErrorCode.ToString("X") + "). Possible command line launch.");
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("CoreWebView2 init failed: {0}", ex.ToString());
            }

            s_logger.Trace("END: InitializeAsync");

            // after initial construction has completed, navigate to AuthUrl if defined
            lock (m_lock)
            {
                // This runs even when setup above threw. Go catches its own failures, and the
                // separate catch here reports a disposed control.
                if (AuthUrl != null)
                {
                    try
                    {
                        s_logger.InfoFormat("Executing Go() to URL: {0}", AuthUrl);
                        Go(AuthUrl, Payload);
                    }
                    catch (ObjectDisposedException odex)
                    {
                        s_logger.ErrorFormat(@"CoreWebView2 error: '" + odex.ObjectName + "' object has been disposed");
                    }
                }
            }
        }

        /// <summary>
        /// With no payload, the window navigates by GET to AuthUrl. Otherwise it POSTs the payload
        /// as UTF-8 form data to targetUrl, so the payload must already be URL-encoded.
        /// </summary>
        void Go(string targetUrl, string payload = null)
        {
            try
            {
                s_logger.InfoFormat("CoreWebView2 navigating to pending URL: {0}", AuthUrl);
                if (payload == null)
                {
                    webBrowser.CoreWebView2.Navigate(AuthUrl);
                }
                else
                {
                    // payload is url encoded - create a memory stream for the encoded payload
                    var requestContentMemoryStream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(payload ?? ""));

                    // The header string gives the request body its form-urlencoded content type.
                    var webResourceRequest = webBrowser.CoreWebView2.Environment.CreateWebResourceRequest(targetUrl, "POST", requestContentMemoryStream, "Content-Type: application/x-www-form-urlencoded");
                    webBrowser.CoreWebView2.NavigateWithWebResourceRequest(webResourceRequest);
                }
            }
            catch (Exception ex)
            {
                s_logger.Error(@"Error executing Oidc Auth Flow in WebView2 control", ex);
            }
        }
    }

    /// <summary>
    /// Interaction logic for ProductivityControl.xaml
    /// </summary>
    public partial class ProductivityControl : UserControl
    {
        /// <summary>
        /// Defaults to false, which selects the live view model from the locator.
        /// </summary>
        public static readonly System.Windows.DependencyProperty UseSampleDataProperty =
            System.Windows.DependencyProperty.Register("UseSampleData",
                typeof(bool),
                typeof(ProductivityControl),
                new System.Windows.UIPropertyMetadata(false));

        public bool UseSampleData
        {
            get { return (bool)GetValue(UseSampleDataProperty); }
            set { SetValue(UseSampleDataProperty, value); }
        }

        public ProductivityControl()
        {
            this.InitializeComponent();
            // The view model is chosen on Loaded rather than in the constructor, so a
            // UseSampleData value set in XAML has already been applied.
            this.Loaded += (sender, args) =>
            {
                SetupViewModel(UseSampleData);
            };
        }

        void SetupViewModel(bool demoData)
        {
            if (demoData)
            {
                DataContext = new ViewModel.SampleProductivityControlViewModel();
            }
            else
            {
                // This requires an application resource named "Locator" of type ViewModelLocator;
                // otherwise locator is null.
                var locator = Application.Current.Resources["Locator"] as ViewModel.ViewModelLocator;
                DataContext = locator.ProductivityControlView;
            }
        }
    }

    /// <summary>
    /// Interaction logic for ProjectChooserDialog.xaml
    /// </summary>
    public partial class ProjectChooserDialog : Window
    {
        /// <summary>
        /// This is valid only while DataContext is a ProjectChooserViewModel; it returns whatever
        /// project that view model currently has selected.
        /// </summary>
        public Bentley.Connect.Cloud.Interface.IWSGProjectInfo Project => (DataContext as ViewModel.ProjectChooserViewModel).SelectedProject;

        public ProjectChooserDialog()
        {
            InitializeComponent();
        }

        /// <summary>A double-clicked project is chosen through the view model's command (this window, the project).</summary>
        void ProjListView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            (DataContext as ViewModel.ProjectChooserViewModel).AssociateProjectCommand.Execute(new object[] { this, ProjListView.SelectedItem });
        }
    }
    /// <summary>
    /// Interaction logic for Trials.xaml
    /// </summary>
    public partial class Trials : UserControl
    {
        /// <summary>
        /// DataContext is assigned on Loaded from the application's "Locator" resource.
        /// </summary>
        public Trials()
        {
            this.InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                SetupViewModel();
            };
        }

        void SetupViewModel()
        {
            var locator = Application.Current.Resources["Locator"] as ViewModel.ViewModelLocator;
            this.DataContext = locator.TrialsView;
        }

        /// <summary>
        /// Load is called on the DataContext cast to TrialsViewModel; with any other DataContext
        /// the cast yields null.
        /// </summary>
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            (DataContext as ViewModel.TrialsViewModel).Load();
        }
    }
}
