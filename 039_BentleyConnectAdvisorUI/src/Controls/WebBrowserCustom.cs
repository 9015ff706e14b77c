/*
 * Hosts a WPF WebBrowser that shows either an HTML string or a URL, chosen by bound dependency
 * properties, and offers script calls, refresh, disposal and WinINet cookie helpers. A change to
 * TextToRender or PDFToRender starts a thread-pool task that waits up to four seconds on a static
 * ManualResetEvent shared by every instance. The constructor and each LoadCompleted set that
 * event, and a PDF request resets it, so a later render waits for the previous URL load to finish.
 * Each task then moves back to the dispatcher to touch the browser. After the first URL
 * navigation, navigation events swap the browser with a loading spinner on a VideoWindowViewModel
 * data context.
 */
using Bentley.Connect.Advisor.UI.ViewModels;
using Common.Logging;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Advisor.UI.Controls
{
    /// <summary>
    /// Interaction logic for WebBrowserCustom.xaml
    /// </summary>
    public partial class WebBrowserCustom : UserControl
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(WebBrowserCustom));

        /// <summary>
        /// Static, so one gate is shared by all instances: a load completing in any control
        /// releases waiting renders in every control.
        /// </summary>
        private static ManualResetEvent mre = new ManualResetEvent(false);
        private string textToRender;
        /// <summary>
        /// Bumped on each accepted TextToRender change; a queued render runs only if its number is
        /// still the latest when it reaches the dispatcher.
        /// </summary>
        private int textRenderVersion;
        private string PDFFileToRender;
        /// <summary>
        /// Used only to tag log lines: text requests draw 1–49 and PDF requests 50–99, so a log
        /// line shows which path and which wait it belongs to.
        /// </summary>
        private static Random random = new Random();
        #region Constants

        /// <summary>
        /// Decision value passed to InternetSetPerSiteCookieDecision by AllowCookie.
        /// </summary>
        private const int COOKIE_STATE_ACCEPT = 1;
        #endregion Constants

        /// <summary>
        /// Two-way by default; each non-null new value is forwarded to the inner browser's
        /// ObjectForScripting.
        /// </summary>
        public static readonly DependencyProperty ScriptingObjectProperty =
            DependencyProperty.Register(
                "ScriptingObject",
                typeof(object),
                typeof(WebBrowserCustom),
                new FrameworkPropertyMetadata { PropertyChangedCallback = OnObjectScriptingChanged, BindsTwoWayByDefault = true });

        public static readonly DependencyProperty PDFToRenderProperty =
            DependencyProperty.Register(
                "PDFToRender",
                typeof(string),
                typeof(WebBrowserCustom),
                new FrameworkPropertyMetadata { PropertyChangedCallback = OnPDFToRenderChanged, BindsTwoWayByDefault = true });

        public static readonly DependencyProperty TextToRenderProperty =
            DependencyProperty.Register(
                "TextToRender",
                typeof(string),
                typeof(WebBrowserCustom),
                new FrameworkPropertyMetadata { PropertyChangedCallback = OnTextToRenderChanged, BindsTwoWayByDefault = true });

        /// <summary>
        /// The bool itself is never read: any change of value, true to false or false to true,
        /// triggers a refresh.
        /// </summary>
        public static readonly DependencyProperty DoRefreshProperty =
            DependencyProperty.Register(
                "DoRefresh",
                typeof(bool),
                typeof(WebBrowserCustom),
                new FrameworkPropertyMetadata { PropertyChangedCallback = OnDoRefresh, BindsTwoWayByDefault = true });

        public bool DoRefresh
        {
            get { return (bool)GetValue(DoRefreshProperty); }
            set { SetValue(DoRefreshProperty, value); }
        }

        public string TextToRender
        {
            get { return (string)GetValue(TextToRenderProperty); }
            set { SetValue(TextToRenderProperty, value); }
        }

        public string PDFToRender
        {
            get { return (string)GetValue(PDFToRenderProperty); }
            set { SetValue(PDFToRenderProperty, value); }
        }

        public object ScriptingObject
        {
            get { return GetValue(ScriptingObjectProperty); }
            set { SetValue(ScriptingObjectProperty, value); }
        }

        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetSetPerSiteCookieDecision(string pchHostName, int dwDecision);

        [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool InternetSetCookie(string url, string name, string data);

        private static void OnObjectScriptingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WebBrowserCustom browser = d as WebBrowserCustom;
            // A null new value is ignored, so clearing the binding leaves the previous scripting
            // object in place.
            if (browser != null && e.NewValue != null && e.OldValue != e.NewValue)
            {
                browser.webBrowser.ObjectForScripting = e.NewValue;
            }
        }

        private static void OnPDFToRenderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WebBrowserCustom browser = d as WebBrowserCustom;
            if (browser != null && e.NewValue != null && e.OldValue != e.NewValue)
            {
                Task.Run(() =>
                {
                    try
                    {
                        int randomNumber = random.Next(50, 100);
                        Logger.Info("Manual Reset event OnPDFToRenderChanged [WAIT ONE] started for " + randomNumber.ToString());
                        // The WaitOne result is ignored: after 4000 ms without a set, the render
                        // goes ahead anyway.
                        mre.WaitOne(4 * 1000);
                        Logger.Info("Manual Reset event OnPDFToRenderChanged [WAIT ONE] completed for " + randomNumber.ToString());
                        // Reset so that the next PDF or text request waits until this navigation's
                        // LoadCompleted sets the event again.
                        mre.Reset();
                        // The browser belongs to the UI thread, so the navigation is marshalled
                        // there and not done on the pool thread.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            browser.PDFFileToRender = e.NewValue.ToString();
                            browser.NavigateToUrl(browser.PDFFileToRender);
                        }));
                        
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("error in OnPDFToRenderChanged thread ", ex);
                    }
                });                
                           
            }
        }

        private static void OnTextToRenderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WebBrowserCustom browser = d as WebBrowserCustom;
            if (browser != null && e.NewValue != null && e.OldValue != e.NewValue)
            {
                // Runs on the UI thread before the task starts. Example: "A" then "B" set quickly
                // get versions 1 and 2; when A's action runs, textRenderVersion is 2, so it
                // returns and only B is shown.
                int version = ++browser.textRenderVersion;
                Task.Run(() =>
                {
                    try
                    {
                        int randomNumber = random.Next(1, 50);
                        Logger.Info("Manual Reset event OnTextToRenderChanged [WAIT ONE] started for " + randomNumber.ToString());
                        // No Reset on this path, so while the event stays set, text renders pass
                        // straight through; only PDF navigations close the gate.
                        mre.WaitOne(4 * 1000);
                        Logger.Info("Manual Reset event OnTextToRenderChanged [WAIT ONE] completed for " + randomNumber.ToString());
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // Drops a render superseded by a newer TextToRender value queued after
                            // it.
                            if (version != browser.textRenderVersion) return;
                            browser.textToRender = e.NewValue.ToString();
                            browser.NavigateToString(browser.textToRender);
                        }));

                    }
                    catch (Exception ex)
                    {
                        Logger.Error("error in OnTextToRenderChanged thread ", ex);
                    }
                });
            }
        }

        private static void OnDoRefresh(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WebBrowserCustom browser = d as WebBrowserCustom;
            if (browser != null)
            {
                browser.Refresh();
            }
        }

        public WebBrowserCustom()
        {
            InitializeComponent();
            Logger.Info("Manual Reset event set in constructor");
            // Opens the gate so the first render does not wait the full four seconds; being
            // static, this also releases waits queued by other instances.
            mre.Set();
        }

        public void NavigateToString(string text)
        {
            try
            {
                // Prepends a meta tag declaring UTF-8 so non-ASCII characters in the string are
                // decoded correctly.
                text = @"<meta http-equiv='Content-Type' content='text/html;charset=UTF-8'>" + text;
                if (this.webBrowser != null)
                {
                    this.webBrowser.NavigateToString(text);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("webBrowserCustom NavigateToString", ex);
            }
        }

        public void InvokeScript(string scriptName, object[] args)
        {
            try
            {
                if (this.webBrowser != null)
                {
                    // The script name is logged only in developer mode.
                    if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                    {
                        Logger.Info("WebBrowserCustom InvokeScript scriptname is : {" + scriptName + "}");
                    }
                    this.webBrowser.InvokeScript(scriptName, args);
                }
            }
            catch (COMException)
            {
                /* COM Exception occurs while invoking InvokeScript when ActiveX is not initialized;
                 * this exception is muted */
            }
            catch (Exception ex)
            {
                Logger.Error("webBrowserCustom InvokeScript", ex);
            }
        }

        /// <summary>
        /// After this the field is null, so NavigateToString, InvokeScript, NavigateToUrl and
        /// Refresh all fall through their null checks and do nothing.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (this.webBrowser != null)
                {
                    this.webBrowser.Dispose();
                }
                this.webBrowser = null;
            }
            catch (Exception ex)
            {
                Logger.Error("webBrowserCustom Dispose", ex);
                // Nulled on failure too, so a failed dispose still leaves the control in the inert
                // state.
                this.webBrowser = null;
            }
        }

        public void AllowCookie(string domain)
        {
            try
            {
                // A false return is logged at Info level and not thrown; callers get no result.
                bool ret = InternetSetPerSiteCookieDecision(domain, COOKIE_STATE_ACCEPT);
                if (ret)
                {
                    Logger.Info("Successfully allowed cookie for " + domain);
                }
                else
                {
                    Logger.Info("Something went wrong while allowing cookie for " + domain);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Something went wrong while allowing cookie for " + domain, ex);
            }
        }

        public void SetCookie(string cookie)
        {
            try
            {
                // The cookie string is applied to a fixed SharePoint host; the name argument is
                // null, so the whole cookie is carried in the data string.
                bool ret = InternetSetCookie("https://bentley.sharepoint.com", null, cookie);
                if (ret)
                {
                    Logger.Info("Successfully allowed set for cookie");
                }
                else
                {
                    Logger.Info("Something went wrong while set cookie");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Something went wrong while set cookie", ex);
            }
        }

        public void SetCookie(string domain, string cookie)
        {
            try
            {
                bool ret = InternetSetCookie(domain, null, cookie);
                if (ret)
                {
                    Logger.Info("Successfully allowed set for cookie for " + domain);
                }
                else
                {
                    Logger.Info("Something went wrong while set cookie for " + domain);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Something went wrong while set cookie for " + domain, ex);
            }
        }

        internal void NavigateToUrl(string url)
        {
            try
            {
                if (this.webBrowser != null)
                {
                    // Handlers are attached here rather than in the constructor; once attached,
                    // they also fire for later NavigateToString calls.
                    this.webBrowser.Navigating += new System.Windows.Navigation.NavigatingCancelEventHandler(WebBrowser_Navigating);
                    this.webBrowser.Navigated += new System.Windows.Navigation.NavigatedEventHandler(WebBrowser_Navigated);
                    this.webBrowser.LoadCompleted += WebBrowser_LoadCompleted;
                    // When this load finishes, WebBrowser_LoadCompleted sets the shared event and
                    // releases queued renders.
                    this.webBrowser.Navigate(url);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("webBrowserCustom NavigateToUrl", ex);
            }
        }
        /// <summary>
        /// Reopens the gate closed by OnPDFToRenderChanged's Reset.
        /// </summary>
        private void WebBrowser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                Logger.Info("Manual Reset event WebBrowser_LoadCompleted [SET]");
                mre.Set();
            }
            catch(Exception ex)
            {
                Logger.Error("load completed error", ex);
            }
        }

        /// <summary>
        /// Ends the loading state: hides the loading bar, shows the browser and clears the spinner
        /// HTML. This happens only when the DataContext is a VideoWindowViewModel.
        /// </summary>
        private void WebBrowser_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                var context = this.DataContext as VideoWindowViewModel;
                if (context != null)
                {
                    context.LoadingBarVisibility = System.Windows.Visibility.Collapsed;
                    webBrowser.Visibility = System.Windows.Visibility.Visible;
                    context.SpinnerText = string.Empty;
                }

            }
            catch (Exception ex)
            {
                Logger.Error("WebBrowser_Navigated ", ex);
            }
        }

        /// <summary>
        /// Starts the loading state, the reverse of WebBrowser_Navigated: spinner HTML set, browser
        /// hidden, loading bar shown.
        /// </summary>
        private void WebBrowser_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            try
            {
                var context = this.DataContext as VideoWindowViewModel;
                if (context != null)
                {
                    context.SpinnerText = Bentley.Connect.Advisor.UI.HtmlProviders.BaseHtmlProvider.GetSpinnerDocument(ResourceProvider.FileNameLoading);
                    webBrowser.Visibility = System.Windows.Visibility.Hidden;
                    context.LoadingBarVisibility = System.Windows.Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("WebBrowser_Navigating ", ex);
                // Makes the browser visible again so a failure here does not leave it hidden.
                webBrowser.Visibility = System.Windows.Visibility.Visible;
            }
        }

        internal void Refresh()
        {
            try
            {
                if (this.webBrowser != null)
                {
                    this.webBrowser.Refresh();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("webBrowserCustom Refresh", ex);
            }
        }
    }
}
