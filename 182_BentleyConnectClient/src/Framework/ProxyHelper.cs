using System;
using System.Net;
using Common.Logging;
using System.Configuration;
using SharpBits.Base;
using Bentley.Cloud.ThickClient;
using Bentley.Update.Client;
using Bentley.Connect.Client.Framework.Licensing;
using Bentley.Discovery.Buddi.Client;
using Bentley.Select.Shareable;

namespace Bentley.Connect.Client.Framework
{
    /// <summary>
    /// Builds a WebProxy from the license-client proxy settings in the registry, falling back to
    /// the system proxy. Also hooks the update client once so BITS downloads get the same proxy.
    /// </summary>
    public class ProxyHelper
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ProxyHelper));
        /// <summary>
        /// Guards RegisterUpdateClientForProxy so the DownloadPackageBegin handler is attached at
        /// most once per process. It is a plain static flag with no locking.
        /// </summary>
        private static bool s_isUpdateClientProxySettingsRegistered = false;

        /// <summary>
        /// Helper method that checks if there is an initialized proxy object from the License Client.
        /// </summary>
        /// <param name="webProxy">Will contain initialized proxy object if available.  Null, if not.</param>
        public static void ProxyCheckFromLicenseClient(out WebProxy webProxy)
        {
            webProxy = null;

            ProxyInfo proxyInfo = ProxyHelper.GetProxyInfo();
            // Read before the branch so that both the custom-proxy path and the system-proxy path
            // can apply default credentials. A null proxyInfo, meaning the registry read failed,
            // counts as false.
            bool useDefaultCredentials = proxyInfo != null && proxyInfo.UseDefaultCredentials;

            // A custom proxy is used only when a server name is present and ProxyEnabled is set.
            // In every other case, including null proxyInfo, the system proxy is used.
            if (!String.IsNullOrEmpty(proxyInfo?.Server) && proxyInfo.IsProxyEnabled)
            {
                s_logger.Info("Found proxy settings from license client");
                string proxyServerName = proxyInfo.Server;
                string proxyUsername = proxyInfo.UserName;
                string encryptedProxyPassword = proxyInfo.Password;
                bool proxyAuth = proxyInfo.RequiresAuth;
                if (proxyAuth)
                {
                    //proxy needs authentication/credentials
                    s_logger.InfoFormat("Proxy needs auth, looking for credentials for: {0}", proxyUsername);
                    // With authentication required but no user name, the method returns with
                    // webProxy null. It does not fall back to the system proxy.
                    if (String.IsNullOrEmpty(proxyUsername))
                    {
                        s_logger.Error("Proxy username missing. Disregarding proxy");
                        webProxy = null;
                        return;
                    }
                    Crypto crypto = new Crypto();
                    NetworkCredential netCred = new NetworkCredential();

                    //check if username has a domain name, domain\\username has a index greater than 0 - is in priority
                    if (proxyUsername.IndexOf('\\') > 0)
                    {
                        // A user name such as "CORP\jdoe" is split into domain "CORP" and user
                        // "jdoe". A leading backslash gives IndexOf 0, so such a name is not split
                        // and is passed whole.
                        string domainName = proxyUsername.Substring(0, proxyUsername.IndexOf('\\'));
                        s_logger.InfoFormat("Setting proxy information with credentials and domain for {0} - {1}", domainName, proxyUsername);
                        proxyUsername = proxyUsername.Substring(proxyUsername.IndexOf('\\') + 1);
                        // The stored password is encrypted and is decrypted only here, at the
                        // point the credential is built.
                        netCred = new NetworkCredential(proxyUsername, encryptedProxyPassword.Decrypt(), domainName);
                    }
                    else
                    {
                        netCred = new NetworkCredential(proxyUsername, encryptedProxyPassword.Decrypt());
                    }
                    s_logger.Info("Setting proxy information with credentials");

                    webProxy = new WebProxy(proxyServerName, BypassOnLocal: false, BypassList: null, Credentials: netCred);
                }
                else
                {
                    s_logger.InfoFormat("Setting proxy information (proxy Server Name={0}", proxyServerName);
                    webProxy = new WebProxy(proxyServerName);
                }

                // Register for update client proxy settings
                ProxyHelper.RegisterUpdateClientForProxy();

                // This runs after the explicit NetworkCredential is set. When
                // ProxyUseDefaultCredentials is on, it replaces that credential with the logged-on
                // user's.
                if (useDefaultCredentials)
                {
                    webProxy.UseDefaultCredentials = true;
                    webProxy.Credentials = CredentialCache.DefaultCredentials;
                }
            }
            else
            {
                s_logger.Debug("ProxyCheckFromLicenseClient - Custom proxy not set, checking system proxy");
                webProxy = ProxyHelper.GetSystemProxy();

                if (useDefaultCredentials && webProxy != null)
                {
                    webProxy.UseDefaultCredentials = true;
                    webProxy.Credentials = CredentialCache.DefaultCredentials;
                }
            }
        }

        /// <summary>
        /// Snapshot of the proxy registry values. Returns null if any read throws, so callers must
        /// handle null.
        /// </summary>
        private static ProxyInfo GetProxyInfo()
        {
            try
            {
                ProxyInfo proxyInfo = new ProxyInfo
                {
                    IsProxyEnabled = LicenseRegistry.ProxyEnabled,
                    IsSystemProxyEnabled = LicenseRegistry.SystemProxyEnabled,
                    Server = LicenseRegistry.ProxyName,
                    UserName = LicenseRegistry.ProxyUserName,
                    Password = LicenseRegistry.ProxyPassword,
                    RequiresAuth = LicenseRegistry.ProxyNeedsAuthentication,
                    UseDefaultCredentials = LicenseRegistry.ProxyUseDefaultCredentials
                };

                return proxyInfo;
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat("GetProxyInfo from registry failed: {0}", e);
                return null;
            }
        }

        // Will only use proxies set in IE and not attempt to locate them (autodect, local file, etc)
        // Any changes here would require corresponding changes in UpdateClient
        private static WebProxy GetSystemProxy()
        {
            // This instance is replaced or discarded on every path and never returned as built.
            WebProxy proxy = new WebProxy();
            string logEntryURL = URLManager.GetUsageLoggingServicesURL() + "realtimelog//ping";
            Uri logEntryURI = new Uri(logEntryURL);

            // A null DefaultWebProxy means no system proxy is configured, so null is returned
            // rather than an empty WebProxy.
            if (null == WebRequest.DefaultWebProxy)
            {
                return null;
            }
            
            // GetProxy returns the destination URI itself when the request would go direct. That
            // is why an equal URI below means "no proxy".
            Uri proxyData = WebRequest.DefaultWebProxy.GetProxy(logEntryURI);

            if (!string.Equals(logEntryURI.AbsoluteUri, proxyData.AbsoluteUri, StringComparison.InvariantCultureIgnoreCase))
            {
                s_logger.InfoFormat("GetSystemProxy: System proxy info found, name is {0}", proxyData.Authority);
                // Only the host:port authority of the proxy URI is kept. Scheme and path are
                // dropped.
                proxy = new WebProxy(proxyData.Authority);
                return proxy;
            }
            else
            {
                s_logger.Info("GetSystemProxy: No proxy found");
                return null;
            }
        }

        private static void RegisterUpdateClientForProxy()
        {
            if (!s_isUpdateClientProxySettingsRegistered)
            {
                UpdateClientModel.Model.DownloadPackageBegin += ProxyHelper.SetBITSProxySettings;
                s_isUpdateClientProxySettingsRegistered = true;
            }
        }

        /// <summary>
        /// Handler run at the start of each update-package download. The registry is read again on
        /// each call, so settings changed after startup take effect.
        /// </summary>
        private static void SetBITSProxySettings(object sender, DownloadBeginPackageArgs e)
        {
            ProxyInfo proxyInfo = ProxyHelper.GetProxyInfo();

            if (proxyInfo == null)
            {
                s_logger.Info("SetBITSProxySettings: No proxy settings available");
                return;
            }

            if (!proxyInfo.IsProxyEnabled)
            {
                s_logger.Info("SetBITSProxySettings: Proxy disabled");
                return;
            }

            s_logger.Info("SetBITSProxySettings: Obtained ProxyUsage Client");

            string proxyServerName = null;
            string proxyUsername = null;
            string encryptedProxyPassword = null;
            Boolean proxyAuth = false;

            // With no server name, the proxy list is left untouched. proxyAuth stays false, so the
            // credential block below is also skipped.
            if (proxyInfo != null && !String.IsNullOrEmpty(proxyInfo.Server))
            {
                proxyServerName = proxyInfo.Server;
                proxyUsername = proxyInfo.UserName;
                encryptedProxyPassword = proxyInfo.Password;
                proxyAuth = proxyInfo.RequiresAuth;


                // If we are already using the License Client to get the service URL then lets also use the proxy from within it to get
                // any associated tools like BITS Server, or Update Server
                e.UseProxy = true;

                //Fallback through ProxyUsage Setting : Exception-ProxyUsage.UseList Pre-ConfiguredProxy-ProxyUsage.UseList UseExplicitSettings-ProxyUsage.OverrideList AutoDetect/NotSet-ProxyUsage.AutoDetect
                string proxyUsageString = ConfigurationManager.AppSettings["UpdateClient.BITS.ProxyUsage"];

                // An optional numeric override of the ProxyUsage enum. A non-numeric value is
                // logged and ignored, keeping the value already on e.
                if (!String.IsNullOrEmpty(proxyUsageString))
                {
                    s_logger.InfoFormat("SetBITSProxySettings: Obtained ProxyUsage from AppSettings. ProxyUsage={0}", proxyUsageString);
                    try
                    {
                        // Any integer is accepted here, including one that matches no ProxyUsage
                        // member.
                        int proxyUsageInt = Convert.ToInt32(proxyUsageString);
                        SharpBits.Base.ProxyUsage proxyUsageEnum = (SharpBits.Base.ProxyUsage)proxyUsageInt;
                        e.ProxyUsage = proxyUsageEnum;
                        s_logger.InfoFormat("SetBITSProxySettings: Succesfully set ProxyUsage from AppSettings. ProxyUsage={0}", proxyUsageEnum.ToString());
                    }
                    catch (Exception exception)
                    {
                        s_logger.InfoFormat("SetBITSProxySettings: Failed to set ProxyUsage from AppSettings. Error={0}", exception.ToString());
                    }
                }

                // Any mode other than AutoDetect is forced to OverrideList, so a configured
                // UseList ends up as OverrideList too.
                if (e.ProxyUsage != SharpBits.Base.ProxyUsage.AutoDetect)
                {
                    string bypassListSetting = ConfigurationManager.AppSettings["UpdateClient.BITS.ProxyBypassList"];

                    // We need to remove HTTP:// or HTTPS:// as the BITS proxy settings require specific settings for SSL connection
                    proxyServerName = proxyServerName.StartsWith("http://") ? proxyServerName.Substring("http://".Length) : proxyServerName;

                    e.ProxyUsage = SharpBits.Base.ProxyUsage.OverrideList;
                    e.ProxyList = string.Format("http=http://{0}", proxyServerName);
                    e.ProxyBypassList = string.IsNullOrEmpty(bypassListSetting) ? string.Empty : bypassListSetting;

                    s_logger.InfoFormat("SetBITSProxySettings: Settings from License Client: ProxyUsage={0}, ProxyList={1}, ProxyBypassList={2}", e.ProxyUsage, e.ProxyList, e.ProxyBypassList);
                }
                else
                {
                    s_logger.Info("SetBITSProxySettings: ProxyUsage=AutoDetect. Hence, not settings ProxyList");
                }
            }

            // proxyUsername comes from the registry and is not checked for null before Contains
            // below.
            if (proxyAuth)
            {
                Crypto crypto = new Crypto();
                e.BitsCredentials = new BitsCredentials();

                //Auto select authentication scheme:
                //AuthenticationScheme is not specified: NTLM scheme is used. BITS first tries an implicit logon by using the credentials
                //of the currently logged on user. If that fails, it sends the credentials that are specified by the SetCredentials method.
                //AuthenticationScheme = AuthenticationScheme.Basic If a user name is specified in the Username member as a fully qualified
                //user name (domain\user or user@domain) or a local user name, the credentials are sent. If a challenge is issued, the secure
                //version of the basic authentication scheme (TLS 1.0 with TLS-RSA ciphers) is used. If the user name is not fully qualified, 
                //NTLM, Negotiate, and Kerberos authentication schemes are used. This is the same default behavior as when AuthenticationScheme
                //is not specified.
                //If AuthenticationScheme is specified as anything other than Basic, BITS first tries an implicit logon by using the credentials
                //of the currently logged on user. If that fails, it sends the credentials that are specified by SetCredentials.

                if (proxyUsername.Contains("\\") || proxyUsername.Contains("@"))
                {
                    e.BitsCredentials.AuthenticationScheme = SharpBits.Base.AuthenticationScheme.Ntlm;
                    s_logger.InfoFormat("SetBITSProxySettings: e.BitsCredentials.AuthenticationScheme=AuthenticationScheme.Ntlm for UserName={0}", proxyUsername);
                }
                else
                {
                    e.BitsCredentials.AuthenticationScheme = SharpBits.Base.AuthenticationScheme.Basic;
                    s_logger.InfoFormat("SetBITSProxySettings: e.BitsCredentials.AuthenticationScheme=AuthenticationScheme.Basic for UserName={0}", proxyUsername);
                }

                // An optional numeric override applied after the default above, so when it parses
                // it wins over the user-name rule.
                string bitsSchemeSetting = ConfigurationManager.AppSettings["UpdateClient.BITSScheme"];
                if (!string.IsNullOrEmpty(bitsSchemeSetting))
                {
                    s_logger.InfoFormat("SetBITSProxySettings: Setting e.BitsCredentials.AuthenticationScheme, as UpdateClient.BITSScheme={0}", bitsSchemeSetting);
                    try
                    {
                        int bitsSchemeInt = Convert.ToInt32(bitsSchemeSetting);
                        SharpBits.Base.AuthenticationScheme bitsSchemeEnum = (SharpBits.Base.AuthenticationScheme)bitsSchemeInt;
                        e.BitsCredentials.AuthenticationScheme = bitsSchemeEnum;
                        s_logger.InfoFormat("SetBITSProxySettings: Succesfully set e.BitsCredentials.AuthenticationScheme={0} as UpdateClient.BITSScheme={1}", bitsSchemeEnum.ToString(), bitsSchemeSetting);
                    }
                    catch (Exception exception)
                    {
                        s_logger.InfoFormat("SetBITSProxySettings: Failed set e.BitsCredentials.AuthenticationScheme as UpdateClient.BITSScheme={0}. Error={1}", bitsSchemeSetting, exception.ToString());
                    }
                }

                e.BitsCredentials.AuthenticationTarget = SharpBits.Base.AuthenticationTarget.Proxy;

                e.BitsCredentials.UserName = proxyUsername;
                e.BitsCredentials.Password = encryptedProxyPassword.Decrypt();
                s_logger.InfoFormat("Setting proxy information with credentials AuthenticationTarget={0}, UserName={1}", e.BitsCredentials.AuthenticationTarget.ToString(), e.BitsCredentials.UserName);
            }
        }

    }


}
