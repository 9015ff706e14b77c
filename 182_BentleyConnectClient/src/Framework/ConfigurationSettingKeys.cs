namespace Bentley.Connect.Client.Framework
{
    using System.ComponentModel.Composition;
    using System.Security.Cryptography;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Class to hold the setting names that the Launcher.exe.config may contain.
    /// It is a place to define these settings which may also be used by other
    /// assemblies eg. tests. Each setting is exposed as a public static readonly string. It is not
    /// meant to be modified.
    /// </summary>
    public class ConfigurationSettingKeys
    {
        /// <summary>
        /// Client Config key that determines the BDDI region
        /// </summary>
        public static readonly string KEY_BENTLEY_BDDI_REGION = "BUDDI_REGION_CODE";

        /// <summary>
        /// Client Config key that contains the BUDDI URI for runtime provisioning
        /// </summary>
        public static readonly string KEY_RUNTIME_BUDDI_URL = "BentleyBuddiServiceUrl";
        
        /// <summary>
        /// Client Config key that determines whether to use SSL or not in CONNECT environments like Development and QA
        /// </summary>
        public static readonly string KEY_USESSL = "UseSSL";

        /// <summary>
        /// Client Config key that contains the URI of the proxy server
        /// </summary>
        public static readonly string KEY_PROXY_SERVER = "ProxyServer";

        /// <summary>
        /// Client Config key that contains the proxy domain
        /// </summary>
        public static readonly string KEY_PROXY_DOMAIN = "ProxyDomain";

        /// <summary>
        /// Client Config key that contains the name of the user of proxy server
        /// </summary>
        public static readonly string KEY_PROXY_USER_NAME = "ProxyUserName";

        /// <summary>
        /// Client Config key that contains the port number configured for the proxy server
        /// </summary>
        public static readonly string KEY_PROXY_PORT = "ProxyPort";
        /// <summary>
        /// Client Config key that contains the user's password for the proxy server
        /// </summary>
        public static readonly string KEY_PROXY_USER_PASSWORD = "ProxyUserPassword";

        /// <summary>
        /// Client Config key that determines whether preference sync should in be truncate/download mode
        /// </summary>
        public static readonly string KEY_RESET_PREFSYNC = "PREFSYNC_REDOWNLOAD";

        /// <summary>
        /// Client Config key that contains the desktop client's relying party. Typically populated in launch environment.
        /// </summary>
        public static readonly string KEY_DESKTOPCLIENT_RP = "DesktopClientRelyingParty";

        /// <summary>
        /// Client Config key that contains default key to lookup desktop client settings. Typically populated in launch environment.
        /// </summary>
        public static readonly string KEY_DESKTOPCLIENT_OIDC_ID = "DesktopClientOidcId";

        /// <summary>
        /// Client Config key that contains default scopes required from access token for desktop client to make requests. Typically populated in launch environment.
        /// </summary>
        public static readonly string KEY_DESKTOPCLIENT_OIDC_SCOPES = "DesktopClientOidcScopes";
    }
}
