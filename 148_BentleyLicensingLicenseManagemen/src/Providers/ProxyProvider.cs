using System;
using System.Net;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Discovery.Buddi.Client;
using Bentley.Licensing.Common;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Properties;
using Bentley.Licensing.LicenseManagement.Utils;
using Common.Logging;

namespace Bentley.Licensing.LicenseManagement.Providers
{
    public class ProxyProvider : IProxyProvider
    {
        private static readonly ILog Logger = LogManager.GetLogger<ProxyProvider>();
        /// <summary>
        /// The DefaultWebProxy as it was before this class first replaced it. It is used to revert,
        /// and as the starting point for system-proxy detection.
        /// </summary>
        private IWebProxy _defaultProxy;
        /// <summary>
        /// Credentials last entered at the prompt. They are tried first on the next 407, so the
        /// user is not asked every time.
        /// </summary>
        private ICredentials _lastInputSysProxyCreds;


        /// <summary>
        /// A null argument changes nothing. The nullable flags overwrite settings only when they
        /// have a value, but name, username and password are overwritten even when null, and
        /// SetupProxy then applies the result.
        /// </summary>
        public void SetProxyInformation(ProxyInfo proxyInfo)
        {
            if (null == proxyInfo)
                return;

            Logger.Debug($"SetProxyInformation (Name='{proxyInfo.ProxyName}').");

            if (proxyInfo.UseProxy.HasValue)
                ProxySettings.UseProxy = proxyInfo.UseProxy.Value;
            if (proxyInfo.UseSystemProxy.HasValue)
                ProxySettings.UseSystemProxy = proxyInfo.UseSystemProxy.Value;
            if (proxyInfo.NeedsAuthentication.HasValue)
                ProxySettings.ProxyNeedsAuthentication = proxyInfo.NeedsAuthentication.Value;
            ProxySettings.ProxyName = proxyInfo.ProxyName;
            ProxySettings.ProxyUsername = proxyInfo.Username;
            ProxySettings.ProxyPassword = proxyInfo.Password;
            SetupProxy();
        }

        public ProxyInfo GetProxyInformation()
        {
            using (new MethodTimeLogger("GetProxyInformation"))
            {
                Logger.Debug(string.Format("GetProxyInformation - ProxySettings.UseProxy:{0}", ProxySettings.UseProxy));
                Logger.Debug(string.Format("GetProxyInformation - ProxySettings.UseSystemProxy:{0}", ProxySettings.UseSystemProxy));
                Logger.Debug("GetProxyInformation - ProxySettings.ProxyName:" + ProxySettings.ProxyName);
                Logger.Debug(string.Format("GetProxyInformation - ProxySettings.ProxyNeedsAuthentication:{0}", ProxySettings.ProxyNeedsAuthentication));
                Logger.Debug("GetProxyInformation - ProxySettings.ProxyUsername:" + ProxySettings.ProxyUsername);
                // Only whether the password is empty is logged, never its value.
                Logger.Debug(string.Format("GetProxyInformation - ProxySettings.ProxyPassword is null or empty: {0}", string.IsNullOrEmpty(ProxySettings.ProxyPassword)));
                Logger.Debug(string.Format("GetProxyInformation - ProxySettings.ProxyUseDefaultCredentials:{0}", ProxySettings.UseDefaultCredentials));
                if (!ProxySettings.UseProxy && !ProxySettings.UseSystemProxy)
                    Logger.Debug("GetProxyInformation - Note that despite not being set the system proxy will be used by default if available");
                // Password is returned in the form it is stored in, which ConfigureProxy later
                // runs through Decrypt unless it is blank.
                return new ProxyInfo
                {
                    UseProxy = ProxySettings.UseProxy,
                    UseSystemProxy = ProxySettings.UseSystemProxy,
                    ProxyName = ProxySettings.ProxyName,
                    NeedsAuthentication = ProxySettings.ProxyNeedsAuthentication,
                    Username = ProxySettings.ProxyUsername,
                    Password = ProxySettings.ProxyPassword,
                    UseDefaultCredentials = ProxySettings.UseDefaultCredentials
                };
            }
        }

        /// <summary>
        /// Create and sets a WebProxy object with information from the ProxySetttings class
        /// </summary>
        public void SetupProxy()
        {
            try
            {
                WebProxy webProxy;
                // _defaultProxy is captured only once, before the first replacement, so later
                // calls never save one of this class's own proxies as the default.
                if (ConfigureProxy(out webProxy))
                {
                    //Save off the default proxy
                    if (null == _defaultProxy)
                        _defaultProxy = WebRequest.DefaultWebProxy;

                    WebRequest.DefaultWebProxy = webProxy;
                    UrlCache.Proxy = webProxy;
                }
                else
                {
                    //Revert back to the default proxy
                    if (_defaultProxy != null)
                        WebRequest.DefaultWebProxy = _defaultProxy;
                    // With no proxy to apply, the saved default is restored (if one was ever
                    // saved) and the UrlCache proxy is cleared.
                    UrlCache.Proxy = null;
                }
            }
            catch (Exception e)
            {
                // The exception is swallowed, so the proxy globals stay as they were at the point
                // of failure.
                Logger.Error("Unable to configure proxy.");
                Logger.Error("Exception: " + e.Message);
            }
        }

        /// <summary>
        /// With no proxy argument the current ProxySettings are used; TestProxy passes its own
        /// values instead, which are never saved. Returns true only when a WebProxy was built.
        /// </summary>
        private bool ConfigureProxy(out WebProxy webProxy, ProxyInfo proxy = null)
        {
            using (new MethodTimeLogger("ConfigureProxy"))
            {
                webProxy = null;

                if (null == proxy)
                    proxy = GetProxyInformation();

                // useDefaultNetworkCredentials is set seperatly in the WebProxy object.  It is not needed here.
                var proxyName = proxy?.ProxyName;
                var username = proxy?.Username ?? string.Empty;
                var password = proxy?.Password ?? string.Empty;
                // Comparing with true turns a null flag, or a null proxy, into false.
                var usesProxyAuthentication = proxy?.NeedsAuthentication == true;
                var hasProxy = proxy?.UseProxy == true;
                var useSystemProxy = proxy?.UseSystemProxy == true;
                var useDefaultCredentials = proxy?.UseDefaultCredentials == true;

                if (hasProxy)
                {
                    //Setup Proxy using the user defined proxy
                    if (string.IsNullOrEmpty(proxyName)) return false;
                    if (usesProxyAuthentication)
                    {
                        var networkCredentials = new NetworkCredential();
                        // A backslash after the first character splits domain and user, so
                        // "DOM\name" gives domain "DOM" and user "name". A leading backslash or no
                        // backslash leaves the whole string as the username with no domain.
                        if (username.IndexOf('\\') > 0)
                        {
                            var domain = username.Substring(0, username.IndexOf('\\'));
                            username = username.Substring(username.IndexOf('\\') + 1);
                            networkCredentials = new NetworkCredential(username,
                                password.IsNullOrWhiteSpace() ? string.Empty : password.Decrypt(), domain);
                            Logger.InfoFormat("Setting proxy information with credentials and domain for {0} - {1}", domain,username);
                        }
                        else
                        {
                            networkCredentials = new NetworkCredential(username, password.IsNullOrWhiteSpace() ? string.Empty : password.Decrypt());
                        }
                        Logger.Info("Setting proxy information with credentials");
                        // The false argument keeps local addresses going through the proxy as
                        // well, with no bypass list.
                        webProxy = new WebProxy(proxyName, false, null, networkCredentials);
                    }
                    else
                    {
                        webProxy = new WebProxy(proxyName);
                        Logger.InfoFormat("Setting proxy information (proxy Server Name={0})", proxyName);
                    }
                }
                else
                {
                    //Setup Proxy for Broswer and other indirect proxy information
                    webProxy = GetSystemProxy();
                    if (null != webProxy)
                        Logger.InfoFormat("System proxy information was set.");
                    else
                        Logger.InfoFormat("No system proxy setup");
                }
                // Default credentials replace any credentials set above, for both user-defined and
                // system proxies.
                if (useDefaultCredentials && webProxy != null)
                {
                    Logger.InfoFormat("Setting Default Credentials");
                    webProxy.UseDefaultCredentials = true;
                    webProxy.Credentials = CredentialCache.DefaultCredentials;
                }
                return webProxy != null;
            }
        }

        /// <summary>
        /// The global default proxy and its credentials are changed while probing and put back in
        /// the finally block. foundProxy is null when no proxy is found, when the prompt is
        /// cancelled, or when an error happens before it is set.
        /// </summary>
        public WebProxy GetSystemProxy()
        {
            WebProxy foundProxy = null;
            //Saves off the original proxy settings
            IWebProxy origProxy = WebRequest.DefaultWebProxy;
            ICredentials origCreds = origProxy.Credentials;
            //Need to initially remove any application specified credentials in order to properly determine if an unauthenticated or unknown credentials used
            WebRequest.DefaultWebProxy.Credentials = null;
            if (_defaultProxy != null)
            {
                // Detection runs against the saved original default, so a proxy installed by
                // SetupProxy does not hide the real system setting.
                WebRequest.DefaultWebProxy = _defaultProxy;
            }
            try
            {
                string url = URLManager.GetUsageLoggingServicesRealtimeLoggingURL() + "/ping";
                var testUri = new Uri(url);
                var proxyProxy = WebRequest.DefaultWebProxy.GetProxy(testUri);
                //Determine if a proxy is configured or if the test URL goes directly
                if (!String.Equals(testUri.AbsoluteUri, proxyProxy.AbsoluteUri, StringComparison.InvariantCultureIgnoreCase))
                {
                    Logger.InfoFormat("GetSystemProxy: System proxy info found, name is {0}", proxyProxy.Authority);
                    foundProxy = new WebProxy(proxyProxy.Authority);
                    
                    //Determine if the system proxy is overidden to use default credentials (never prompt for credentials)
                    if (ProxySettings.UseDefaultCredentials)
                    {
                        foundProxy.UseDefaultCredentials = true;
                        foundProxy.Credentials = CredentialCache.DefaultCredentials;
                    }
                    //Attempt to resolve any ProxyAuthentication Requirements
                    else
                    {
                        //Make the connection and see what happens
                        //Should return OK or Proxy Authorization Required (407)
                        var response = GetResponseNoEx(url);
                        //If 407 with, prompt and repeat
                        if (response == HttpStatusCode.ProxyAuthenticationRequired && _lastInputSysProxyCreds != null)
                        {
                            // The cached credentials are installed as the global default for the
                            // retry, and the finally block undoes that.
                            foundProxy = new WebProxy(proxyProxy.Authority, false, null, _lastInputSysProxyCreds);
                            WebRequest.DefaultWebProxy = foundProxy;
                            response = GetResponseNoEx(url);
                            
                        }
                        // Still 407 after any retry means the user is prompted. If the retry with
                        // cached credentials succeeded, foundProxy keeps those credentials.
                        if (response == HttpStatusCode.ProxyAuthenticationRequired)
                        {
                            // Prompt User
                            NetworkCredential credentials;
                            Utils.NetworkCredentialPrompt.PromptForNetworkCredentials(Resources.ProxyCredentialsTitle, Resources.ProxyCredentialsMessage, out credentials);
                            if (credentials != null)
                            {
                                Logger.DebugFormat("GetSystemProxy: Credentials supplied via prompt.");
                                foundProxy = new WebProxy(proxyProxy.Authority, false, null, credentials);
                                _lastInputSysProxyCreds = credentials;
                            }
                            else
                            {
                                Logger.DebugFormat("GetSystemProxy: No credentials supplied via prompt.");
                                // A cancelled prompt returns no proxy, so ConfigureProxy reports
                                // false and SetupProxy reverts to the default.
                                foundProxy = null;
                            }
                           
                        }
                        
                    }
                }
                else
                {
                    Logger.Info("GetSystemProxy: No proxy found");
                }
            }
            catch (Exception exception)
            {
                Logger.ErrorFormat("GetSystemProxy: Error - {0}", exception.PrintAllExceptions());
            }
            finally
            {
                //Put the current defaults back to begin with.
                WebRequest.DefaultWebProxy = origProxy;
                // The credentials are put back on the restored original proxy object, which was
                // cleared at the start of the method.
                WebRequest.DefaultWebProxy.Credentials = origCreds;
            }
            return foundProxy;
        }

        /// <summary>
        /// Returns Unused when no proxy could be built from proxyInfo, the ping's status code
        /// otherwise, and BadRequest on any exception. With UseProxy unset this goes through
        /// system-proxy detection, which may prompt.
        /// </summary>
        public HttpStatusCode TestProxy(ProxyInfo proxyInfo)
        {
            try
            {
                WebProxy testProxy;
                ConfigureProxy(out testProxy, proxyInfo);

                if (testProxy == null)
                {
                    Logger.Trace("TestProxy: No proxy was found");
                    return HttpStatusCode.Unused;
                }

                var origDefaultProxy = WebRequest.DefaultWebProxy;
                WebRequest.DefaultWebProxy = testProxy;

                HttpStatusCode result;
                try
                {
                    // An empty URL makes GetResponseNoEx ping the usage-logging service.
                    result = GetResponseNoEx("");
                }
                finally
                {
                    WebRequest.DefaultWebProxy = origDefaultProxy;
                }
                Logger.TraceFormat("TestProxy: Ping result is {0}", result);
                return result;
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("TestProxy: unhandled exception - {0}", ex.ToString());
                return HttpStatusCode.BadRequest;
            }
        }

        /// <summary>
        /// Pings the given url (or the usage logging service) and returns the HTTP status code
        /// </summary>
        /// <param name="url"></param>
        private HttpStatusCode GetResponseNoEx(string url = "")
        {
            if (string.IsNullOrWhiteSpace(url))
                url = URLManager.GetUsageLoggingServicesRealtimeLoggingURL() + "/ping";

            try
            {
                var client = NetworkHelper.GetClient();
                var response = client.GetAsync(url).Result;
                return response.StatusCode;
            }
            catch (AggregateException e)
            {
                if (e.InnerException is System.Net.Http.HttpRequestException &&
                    e.InnerException.InnerException is WebException)
                {
                    //most likely reason for this exception is proxy auth required
                    return ((HttpWebResponse)((WebException)e.InnerException.InnerException).Response).StatusCode;
                }
                Logger.Error("GetResponseNoEx: Non-Web Exception received - " + e.ToString());
                throw;
            }
        }
    }
}
