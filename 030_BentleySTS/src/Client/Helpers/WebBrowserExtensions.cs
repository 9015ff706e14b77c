using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

#nullable disable
namespace Bentley.STS.Client.Helpers {
    
    /// <summary>
    /// Offers support for the <see cref="System.Windows.Forms.WebBrowser"/> control.
    /// </summary>
    public static class WebBrowserExtensions {

        private const int POLL_DELAY = 500;
        private const int INTERNET_OPTION_END_BROWSER_SESSION = 42;
        internal static int BrowserDocumentCompletedEventCount = 0;
        
        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int lpdwBufferLength);


        /// <summary>
        /// Gets called when a Html has been received by the browser (and available in the document)
        /// </summary>
        internal static event EventHandler<string> HtmlReceived;

        /// <summary>
        /// The browser features uses the Compat Mode from IE. By default, this is for IE 7 and an old 
        /// browser with bad rendering of HTML5. 
        /// If you want to enable the new features (H264, HTML5, etc. in IE9, active it with this procedure. 
        /// </summary>
        public static void SetFeatureBrowserEmulation()
        {
            if (LicenseManager.UsageMode != LicenseUsageMode.Runtime)
                return;

            var appName = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION",
                appName, 10000, Microsoft.Win32.RegistryValueKind.DWord);
        }

        /// <summary>
        /// Clears the browsers cache.
        /// </summary>
        /// <param name="webBrowser">The <see cref="System.Windows.Controls.WebBrowser"/> control to operate on.</param>
        internal static void ClearCache(this System.Windows.Controls.WebBrowser webBrowser) {
            InternetSetOption(IntPtr.Zero, INTERNET_OPTION_END_BROWSER_SESSION, IntPtr.Zero, 0);
        }

        /// <summary>
        /// Clears the browsers cache.
        /// </summary>
        /// <param name="webBrowser">The <see cref="System.Windows.Forms.WebBrowser"/> control to operate on.</param>
        internal static void ClearCache(this System.Windows.Forms.WebBrowser webBrowser) {
            InternetSetOption(IntPtr.Zero, INTERNET_OPTION_END_BROWSER_SESSION, IntPtr.Zero, 0);
        }

        /// <summary>
        /// Performs a regex to determine if a certain text is present.
        /// </summary>
        /// <param name="text">Text to look through</param>
        /// <param name="regexMatchString">Regular expression here. If we don't know the exact 
        /// text being looked for, then we can create a regular expression that will provide the 
        /// flexibility needed to search for exact strings.
        /// </param>
        internal static bool ContainsMatchString(this string text, string regexMatchString){
            Regex r = new Regex(regexMatchString,RegexOptions.IgnoreCase | RegexOptions.Compiled);

            return r.Match(text).Success;
        }

        /// <summary>
        /// Triggers callback for all document complete events but only calls back when the html has
        /// a match for the regexMatchString
        /// </summary>
        /// <param name="callBack">Callback only if regex match</param>
        internal static void InternalNavigateAndCheckForMatchString(this System.Windows.Forms.WebBrowser webBrowser, 
            string url, string regexMatchString, Action<string> callBack)
        {
            BrowserDocumentCompletedEventCount = 0;
            WebBrowserDocumentCompletedEventHandler handler = null;
            handler =
                (s, e) =>
                {
                    ++BrowserDocumentCompletedEventCount;

                    if ((s as System.Windows.Forms.WebBrowser).ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
                    {
                        var htmlString = webBrowser.DocumentText;
                        if (HtmlReceived != null)
                            HtmlReceived(null, htmlString);
                        Regex r = new Regex(regexMatchString, RegexOptions.IgnoreCase | RegexOptions.Compiled);

                        if (r.Match(htmlString).Success)
                        {
                            webBrowser.DocumentCompleted -= handler;
                            var wresult = webBrowser.Document.GetElementById("wresult");
                            if (wresult == null)
                                throw new Exception("wresult missing");

                            var requestedSecurityToken = wresult.GetAttribute("value");
                            if (string.IsNullOrEmpty(requestedSecurityToken))
                                throw new Exception("wresult missing");

                            callBack(requestedSecurityToken);
                        }
                    }
                };

            webBrowser.DocumentCompleted += handler;

            try { 
                webBrowser.Navigate(url);
            }
            catch (Exception)
            {
                webBrowser.DocumentCompleted -= handler;
                BrowserDocumentCompletedEventCount = -1;
                throw;
            }
        }

        /// <summary>
        /// Navigate the WebBrowser asynchronously using <see cref="WebBrowser.Navigating"/> event
        /// </summary>
        /// <param name="webBrowser">WebBrowser object</param>
        /// <param name="url">URL to navigate</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>Task object for awaiting</returns>
        internal static async Task<string> InternalNavigateAndWaitForCallbackAsync(this System.Windows.Forms.WebBrowser webBrowser, string url, string callbackUri, CancellationToken token, Action<string> callBack)
        {
            var tcs = new TaskCompletionSource<bool>();

            WebBrowserNavigatingEventHandler webBrowser_Navigating = (s, e) => {
                if (e.Url.AbsoluteUri == callbackUri)
                    tcs.TrySetResult(true);
            };

            using (token.Register(() =>
            {
                webBrowser.Stop();
                tcs.TrySetCanceled();
            }, useSynchronizationContext: true))
            {
                webBrowser.Navigating += webBrowser_Navigating;

                try
                {
                    webBrowser.ScriptErrorsSuppressed = true;
                    webBrowser.Navigate(url);
                    await tcs.Task;  // wait for the event to be raised
                }
                finally
                {
                    webBrowser.Navigating -= webBrowser_Navigating;
                }
            }

            // The event sometimes occures too early so we need to wait for the DOM to load completely
            // http://stackoverflow.com/a/17179816
            var documentElement = webBrowser.Document.GetElementsByTagName("html")[0];
            var html = documentElement.OuterHtml;

            while (true)
            {
                await Task.Delay(POLL_DELAY, token);

                if (!webBrowser.IsBusy)
                {
                    var html2 = documentElement.OuterHtml;
                    if (html == html2)
                        break; // no changes detected, end the poll loop

                    html = html2;
                }
            }

            token.ThrowIfCancellationRequested();
            return html;
        }

        /// <summary>
        /// Navigate the WebBrowser asynchronously using <see cref="WebBrowser.DocumentCompleted"/> event
        /// </summary>
        /// <param name="webBrowser">WebBrowser object</param>
        /// <param name="url">URL to navigate</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>Task object for awaiting</returns>
        public static async Task<string> NavigateAsync(this System.Windows.Forms.WebBrowser webBrowser, string url, CancellationToken token)
        {
            var tcs = new TaskCompletionSource<bool>();

            WebBrowserDocumentCompletedEventHandler handler = (s, arg) => tcs.TrySetResult(true);
            using (token.Register(() =>
            { 
                webBrowser.Stop();
                tcs.TrySetCanceled();
            }, useSynchronizationContext: true))
            {
                webBrowser.DocumentCompleted += handler;
                try
                {
                    webBrowser.Navigate(url);
                    await tcs.Task;  // wait for the event to be raised
                }
                finally
                {
                    webBrowser.DocumentCompleted -= handler;
                }
            }

            // The event sometimes occures too early so we need to wait for the DOM to load completely
            // http://stackoverflow.com/a/17179816
            var documentElement = webBrowser.Document.GetElementsByTagName("html")[0];
            var html = documentElement.OuterHtml;

            while (true)
            {
                await Task.Delay(POLL_DELAY, token);

                if (!webBrowser.IsBusy)
                {
                    var html2 = documentElement.OuterHtml;
                    if (html == html2)
                        break; // no changes detected, end the poll loop

                    html = html2;
                }
            }

            token.ThrowIfCancellationRequested();
            return html;
        }
    }
}
