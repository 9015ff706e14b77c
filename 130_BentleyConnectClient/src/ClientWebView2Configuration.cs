/*
 * Builds the settings that a WebView2 browser environment is created with. The constructor reads
 * the runtime folder from application settings, creates a profile folder under the temp directory,
 * and reads the capnetlogs, netlogmode and devtools command-line switches into read-only
 * properties. GetEnvironmentOptions then combines those properties with the caller's arguments
 * into a CoreWebView2EnvironmentOptions. It registers non-web URI schemes, adds network-log
 * browser arguments when capture is on, and adds a proxy argument taken from the license client.
 * Any exception there is logged, and null is returned instead of options.
 */
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Service;
using Bentley.Connect.Client.UITools;
using Common.Logging;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;

namespace Bentley.Connect.Client
{
    public class ClientWebView2Configuration : IWebView2Configuration
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ClientWebView2Configuration));
        #region Public Properties
        public string RuntimeFolder { get; private set; }
        public string ProfileFolder { get; private set; }
        public bool ShowDebugTools { get; private set; }
        public bool EnableNetworkLogCapture { get; private set; }
        public string NetworkLogMode { get; private set; }
        #endregion
        /// <summary>
        /// All properties are fixed here, and creating the object touches the file system because
        /// the profile directory is created on demand.
        /// </summary>
        public ClientWebView2Configuration()
        {
            #region Edge Runtime Folder
            // An empty setting is normalised to null, so RuntimeFolder ends up either null or a
            // non-empty string.
            var edgeRuntimeFolder = string.IsNullOrEmpty(ApplicationSettings.GetSetting("EdgeRuntimeFolder")) ? null : ApplicationSettings.GetSetting("EdgeRuntimeFolder");
            // The existence check only decides whether the folder is logged; RuntimeFolder
            // receives the configured value either way.
            if (!string.IsNullOrEmpty(edgeRuntimeFolder) && Directory.Exists(edgeRuntimeFolder))
            {
                s_logger.InfoFormat("Using edge runtime folder: {0}", edgeRuntimeFolder);
            }
            RuntimeFolder = edgeRuntimeFolder;
            #endregion

            #region Edge Profile Folder
            var edgeProfileFolder = Path.Combine(Path.GetTempPath(), "Bentley.STS.Client");
            if (!string.IsNullOrEmpty(edgeProfileFolder))
            {
                if (!Directory.Exists(edgeProfileFolder))
                {
                    Directory.CreateDirectory(edgeProfileFolder);
                }
                s_logger.InfoFormat("Using edge profile folder: {0}", edgeProfileFolder);
            }
            ProfileFolder = edgeProfileFolder;
            #endregion

            #region Logging
            EnableNetworkLogCapture = Globals.Arguments.Exists("capnetlogs");
            // Without the netlogmode switch, the capture mode handed to the browser is the literal
            // string default.
            NetworkLogMode = Globals.Arguments.Exists("netlogmode") ? Globals.Arguments["netlogmode"].Value : "default";
            #endregion

            #region Debug Tools
            ShowDebugTools = Globals.Arguments.Exists("devtools");
            #endregion
        }

        /// <summary>
        /// Scheme registrations are gathered first because they must be passed to the options
        /// constructor; extra browser arguments are joined and assigned afterwards.
        /// logFileNamePrefix matters only when network log capture is on. Callers must handle a
        /// null return, which means building the options threw.
        /// </summary>
        public CoreWebView2EnvironmentOptions GetEnvironmentOptions(string logFileNamePrefix, List<string> customSchemes = null, bool addDefaultSchemeIfExist = true)
        {
            try
            {
                var customSchemeRegistrations = new List<CoreWebView2CustomSchemeRegistration>(); //https://docs.microsoft.com/en-us/microsoft-edge/webview2/reference/win32/icorewebview2environmentoptions6

                #region Add Custom Schemes for creating New WebView2
                if (addDefaultSchemeIfExist)
                {
                    //add default application config scheme if exist and its not web
                    try
                    {
                        var redirectUri = new Uri(MySelectConstants.OidcClientConfig.RedirectUri);
                        var webSchemes = new List<string> { Uri.UriSchemeHttp, Uri.UriSchemeHttps };
                        if (!webSchemes.Contains(redirectUri.Scheme))
                            customSchemeRegistrations.Add(new CoreWebView2CustomSchemeRegistration(redirectUri.Scheme));
                    }
                    catch (Exception e)
                    {
                        s_logger.Error("Could not parse default application configured redirect uri", e);
                    }
                }

                //add custom schemes
                if (customSchemes != null)
                {
                    foreach (var customScheme in customSchemes)
                    {
                        // This is an exact string match, so only lowercase http and https are
                        // filtered out of the caller's list.
                        if (!(new string[] { Uri.UriSchemeHttp, Uri.UriSchemeHttps }).Contains(customScheme))
                            customSchemeRegistrations.Add(new CoreWebView2CustomSchemeRegistration(customScheme));
                    }
                }
                s_logger.Debug($"Custom scheme registrations: {JsonConvert.SerializeObject(customSchemeRegistrations?.Select(s => s.SchemeName))}");
                #endregion

                //create options
                var options = new CoreWebView2EnvironmentOptions(
                        additionalBrowserArguments: null,
                        language: null,
                        targetCompatibleBrowserVersion: null,
                        allowSingleSignOnUsingOSPrimaryAccount: true,
                        customSchemeRegistrations: customSchemeRegistrations);

                //enable network Log Capture
                var additionalBrowserArgs = new List<string>();
                if (EnableNetworkLogCapture)
                {
                    // Without a prefix no log file name can be formed, so capture is skipped with
                    // an error rather than failing the whole call.
                    if (string.IsNullOrEmpty(logFileNamePrefix))
                    {
                        s_logger.Error("EnableNetworkLogCapture is true. But no log file name prefix was specified. Logging parameters will not be added to WebView2 env options");
                    }
                    else
                    {
                        var netLogPath = WebView2NetworkLogFilePath(logFileNamePrefix);
                        additionalBrowserArgs.Add($"--log-net-log={netLogPath}");
                        additionalBrowserArgs.Add($"--net-log-capture-mode={NetworkLogMode}");
                        s_logger.Info($"Network Traffic Log Capture enabled. Mode: '{NetworkLogMode} '. Log file path: {netLogPath}");
                    }
                }

                //add proxy
                WebProxy proxyFromClient = null;
                s_logger.Debug($"Checking for License Client proxy");
                ProxyHelper.ProxyCheckFromLicenseClient(out proxyFromClient);
                if (proxyFromClient != null)
                {
                    s_logger.Info("Setting proxy information");
                    additionalBrowserArgs.Add("--proxy-server=" + proxyFromClient.Address.ToString().TrimEnd(new char[] { '/' }));
                }
                // Arguments are assigned only when there are any; otherwise the options keep the
                // null given to the constructor.
                if (additionalBrowserArgs?.Count > 0)
                    options.AdditionalBrowserArguments = string.Join(" ", additionalBrowserArgs);

                return options;
            }
            catch (Exception e)
            {
                s_logger.Error($"Error constructing WebView2 env options", e);
            }
            return null;
        }

        /// <summary>
        /// Includes the process id and name so that concurrent processes write separate files:
        /// prefix auth, process 1234 named App gives auth_1234_App.json under Bentley\Logs.
        /// </summary>
        private string WebView2NetworkLogFilePath(string logFileNamePrefix)
        {
            // In X user session mode the shared CommonApplicationData folder is used; otherwise
            // the per-user LocalApplicationData folder is used.
            var logFolder = DesktopApiRunMode.IsXUserSessionModeEnabled() ? System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) : System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            string logFileName = string.Format("{0}_{1}_{2}.json", logFileNamePrefix, Process.GetCurrentProcess().Id, Process.GetCurrentProcess().ProcessName);
            var netLogPath = Path.Combine(logFolder + @"\Bentley\Logs", logFileName);
            return netLogPath;
        }
    }
}
