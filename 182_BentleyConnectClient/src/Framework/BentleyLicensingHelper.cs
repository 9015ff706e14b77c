/*
 * Reads proxy settings from the license client and returns them to callers as a WebProxy. Once a
 * proxy is found, it also hooks the update client's package-download event so BITS downloads use
 * the same proxy and credentials. Each proxy query is authorised by a handshake string built from
 * the computer name, a random rotation and repeated SHA-1 hashing. App settings can override the
 * BITS proxy usage and authentication scheme, and can supply a bypass list.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Bentley.Select.Shareable;
using Bentley.Select.Shareable.Logging.V1;
using Bentley.SelectServer.Client;
using Bentley.Update.Client;
using Bentley.Update.Data;
using SharpBits.Base;
using Configuration = System.Configuration.ConfigurationManager;

namespace Bentley.Connect.Client.Framework
{
    /// <summary>
    /// Static-only helpers; the only shared state is the flag recording that the download handler
    /// is attached.
    /// </summary>
    public class BentleyLicensingHelper
    {
        /// <summary>
        /// Checks with license client if a proxy has been configured and if so returns a proxy 
        /// </summary>
        /// <param name="webProxy">WebProxy with Credentials as specified by LicenseClient</param>
        public static bool ProxyCheckFromLicenseClient(out WebProxy webProxy)
        {
            string url = null;
            string user = null;
            string encryptedPwd = null;
            bool needsAuthentication = false;
            // The license client fills these ref values; a null or empty URL means no proxy, so
            // the method returns false with a null proxy.
            int licResult = LicenseClient.GetProxyInformation(
                ref url, ref needsAuthentication, ref user, ref encryptedPwd, GenerateProxyHandshack());
            if (!String.IsNullOrEmpty(url))
            {
                if (needsAuthentication)
                {
                    Crypto cr = new Crypto();
                    var credentials = new NetworkCredential();
                    // A backslash after the first character splits off a domain, e.g. "CORP\name"
                    // gives domain "CORP" and user "name"; with no backslash, or one at index 0,
                    // the whole string is the user name.
                    if (user.IndexOf('\\') > 0)
                    {
                        var domain = user.Substring(0, user.IndexOf('\\'));
                        user = user.Substring(user.IndexOf('\\') + 1);
                        credentials = new NetworkCredential(user, encryptedPwd, domain);
                        LoggerManager.GetLogger().Info("Setting proxy information with credentials and domain for {0} - {1}", domain, user);
                    }
                    else
                    {
                        credentials = new NetworkCredential(user, encryptedPwd);
                    }
                    LoggerManager.GetLogger().Info("Setting proxy information with credentials");
                    // BypassOnLocal is false and no bypass list is given, so local addresses also
                    // go through this proxy.
                    webProxy = new WebProxy(url, false, null, credentials);
                }
                else
                {
                    webProxy = new WebProxy(url);
                    LoggerManager.GetLogger().Info("Setting proxy information (proxy Server Name={0}", url);
                }

                // Done only when a proxy exists; later downloads query the license client again
                // rather than reuse this WebProxy.
                RegisterUpdateClientForProxy();
                return true;
            }

            webProxy = null;
            return false;
        }

        /// <summary>
        /// Stops the download handler from being attached again when ProxyCheckFromLicenseClient is
        /// called repeatedly.
        /// </summary>
        private static bool s_isUpdateClientProxySettingsRegistered = false;

        private static void RegisterUpdateClientForProxy()
        {
            if (!s_isUpdateClientProxySettingsRegistered)
            {
                // The subscription is static and never removed, so the handler runs for every
                // later package download in the process.
                Bentley.Update.Client.UpdateClientModel.Model.DownloadPackageBegin += SetBITSProxySettings;
                s_isUpdateClientProxySettingsRegistered = true;
            }
        }

        /// <summary>
        /// Runs when each package download begins and re-reads the proxy details, so it follows the
        /// license client's current settings.
        /// </summary>
        private static void SetBITSProxySettings(object sender, DownloadBeginPackageArgs e)
        {
            string url = null;
            string user = null;
            string encryptedPwd = null;
            bool needsAuthentication = false;
            int licResult = LicenseClient.GetProxyInformation(
                 ref url,
                 ref needsAuthentication,
                 ref user,
                 ref encryptedPwd,
                 GenerateProxyHandshack());
            LoggerManager.GetLogger().Info("SetBITSProxySettings: Obtained ProxyUsage LicenseClient");

            if (!string.IsNullOrEmpty(url))
            {
                e.UseProxy = true;
                // An optional integer is cast straight to ProxyUsage, and the cast accepts any
                // integer; a non-numeric value is logged and e.ProxyUsage is left unchanged.
                string proxyUsageString = Configuration.AppSettings["UpdateClient.BITS.ProxyUsage"];
                if (!String.IsNullOrEmpty(proxyUsageString))
                {
                    LoggerManager.GetLogger().Info("SetBITSProxySettings: Obtained ProxyUsage from AppSettings. ProxyUsage={0}", proxyUsageString);
                    try
                    {
                        Int32 proxyUsage = Convert.ToInt32(proxyUsageString);
                        ProxyUsage bitsProxyUsage = (ProxyUsage)proxyUsage;
                        e.ProxyUsage = bitsProxyUsage;
                        LoggerManager.GetLogger().Info("SetBITSProxySettings: Succesfully set ProxyUsage from AppSettings. ProxyUsage={0}", bitsProxyUsage.ToString());
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.GetLogger().Info("SetBITSProxySettings: Failed to set ProxyUsage from AppSettings. Error={0}", ex.ToString());
                    }
                }

                // Any result other than AutoDetect is replaced by Override with the license client
                // URL, so other configured values only decide which branch runs.
                if (e.ProxyUsage != ProxyUsage.AutoDetect)
                {
                    var proxyBypassList = Configuration.AppSettings["UpdateClient.BITS.ProxyBypassList"];
                    url = url.StartsWith("http://") ? url.Substring("http://".Length) : url;
                    e.ProxyUsage = ProxyUsage.Override;
                    e.ProxyList = string.Format("http=http://{0}", url);
                    e.ProxyBypassList = string.IsNullOrEmpty(proxyBypassList) ? string.Empty : proxyBypassList;
                    LoggerManager.GetLogger().Info("SetBITSProxySettings: Settings from License Client: ProxyUsage={0}, ProxyList={1}, ProxyBypassList={2}", e.ProxyUsage, e.ProxyList, e.ProxyBypassList);
                }
                else
                {
                    LoggerManager.GetLogger().Info("SetBITSProxySettings: ProxyUsage=AutoDetect. Hence, not settings ProxyList");
                }
            }

            // This check is separate from the URL check, so credentials are filled whenever
            // authentication is reported, even with no URL.
            if (needsAuthentication)
            {
                Crypto cr = new Crypto();

                e.BitsCredentials = new BitsCredentials();
                if (user.Contains(@"\") || user.Contains(@"@"))
                {
                    e.BitsCredentials.AuthenticationScheme = AuthenticationScheme.Ntlm;
                    LoggerManager.GetLogger().Info("SetBITSProxySettings: e.BitsCredentials.AuthenticationScheme=AuthenticationScheme.Ntlm for UserName={0}", user);
                }
                else
                {
                    e.BitsCredentials.AuthenticationScheme = AuthenticationScheme.Basic;
                    LoggerManager.GetLogger().Info("SetBITSProxySettings: e.BitsCredentials.AuthenticationScheme=AuthenticationScheme.Basic for UserName={0}", user);
                }
                // An optional integer override is applied after that choice; if parsing fails, the
                // failure is logged and the earlier scheme is kept.
                string authenticationSchemeString = Configuration.AppSettings["UpdateClient.BITSScheme"];
                if (!String.IsNullOrEmpty(authenticationSchemeString))
                {
                    LoggerManager.GetLogger().Info("SetBITSProxySettings: Setting e.BitsCredentials.AuthenticationScheme, as UpdateClient.BITSScheme={0}", authenticationSchemeString);
                    try
                    {
                        Int32 authenticationScheme = Convert.ToInt32(authenticationSchemeString);
                        AuthenticationScheme bitsAuthenticationScheme = (AuthenticationScheme)authenticationScheme;
                        e.BitsCredentials.AuthenticationScheme = bitsAuthenticationScheme;
                        LoggerManager.GetLogger().Info("SetBITSProxySettings: Succesfully set e.BitsCredentials.AuthenticationScheme={0} as UpdateClient.BITSScheme={1}", bitsAuthenticationScheme.ToString(), authenticationSchemeString);
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.GetLogger().Info("SetBITSProxySettings: Failed set e.BitsCredentials.AuthenticationScheme as UpdateClient.BITSScheme={0}. Error={1}", authenticationSchemeString, ex.ToString());
                    }
                }
                // The credentials target the proxy, and the user name keeps any domain part,
                // unlike the WebProxy path.
                e.BitsCredentials.AuthenticationTarget = AuthenticationTarget.Proxy;
                e.BitsCredentials.UserName = user;
                e.BitsCredentials.Password = encryptedPwd;
                LoggerManager.GetLogger().Info("Setting proxy information with credentials AuthenticationTarget={0}, UserName={1}", e.BitsCredentials.AuthenticationTarget.ToString(), e.BitsCredentials.UserName);
            }
        }

        /// <summary>
        /// Builds the handshake passed to GetProxyInformation; a fresh random value on each call
        /// generally gives a different string each time.
        /// </summary>
        private static string GenerateProxyHandshack()
        {
            // Padding to at least four characters keeps the four-character substrings below in
            // range for short names.
            string compName = LicenseClient.GetComputerName().PadRight(4);
            string part1, part2;
            part1 = compName.ToLower();
            part2 = compName.ToUpper();
            string combo = "";
            // For longer names, combo is 16 characters: the first and last four characters in
            // lower case, then the same in upper case.
            combo += part1.Substring(0, 4);
            combo += part1.Substring((part1.Length - 4), 4);
            combo += part2.Substring(0, 4);
            combo += part2.Substring((part2.Length - 4), 4);

            Random rand = new Random();
            int index = (rand.Next()) % 10;
            // Random.Next is non-negative, so index is 0 to 9; the string is rotated left by index
            // characters, e.g. index 3 moves the first three characters to the end.
            string encString = combo.Substring(index);
            encString += combo.Substring(0, index);

            byte[] buffer = Encoding.Unicode.GetBytes(encString);
            SHA1 sha = new SHA1CryptoServiceProvider();
            byte[] hash;
            // The UTF-16 bytes are hashed 127 + index times, each round hashing the previous
            // digest; index 3 gives 130 rounds.
            for (int i = 0; i < (127 + index); i++)
            {
                hash = buffer;
                buffer = sha.ComputeHash((byte[])hash);
            }
            // The leading character has code 67 + index and is followed by the Base64 of the final
            // 20-byte digest.
            encString = new string((Char)(67 + index), 1);
            encString += System.Convert.ToBase64String(buffer);
            return encString;
        }

        /// <summary>
        /// Maps each listed status to a fixed label; any other value falls to the default.
        /// </summary>
        public static string LicStatusToString(LicenseStatus lstatus)
        {
            switch (lstatus)
            {
                case LicenseStatus.LicStatus_Error:
                    return "LICENSE-ERROR";
                case LicenseStatus.LicStatus_Ok:
                    return "LICENSE-OK";
                case LicenseStatus.LicStatus_Offline:
                    return "LICENSE-OFFLINE (30 day mode)";
                case LicenseStatus.LicStatus_Expired:
                    return "LICENSE-EXPIRED";
                case LicenseStatus.LicStatus_Trial:
                    return "LICENSE-TRIAL";
                case LicenseStatus.LicStatus_Crippled:
                    return "LICENSE-CRIPPLED (Demo mode)";
                default:
                    return "LICENSE-UNKNOWN code";
            }
        }
    }
}
