/*
 * Holds fixed identifiers for this client and lazily loads its OIDC client configuration. The
 * first read of OidcClientConfig calls ReadOidcClientConfiguration, which prefers a JSON file
 * named by the "OidcClientConfigPath" application setting and otherwise deserializes the embedded
 * oidc_client_config.json resource. The result is cached in a static field for later reads.
 */
using Bentley.Cloud.ThickClient.Util;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Reflection;
using ApplicationSettings = Bentley.Licensing.Client.API.Utils.ApplicationSettings;

namespace Bentley.Connect.Client.Framework
{
    public static class MySelectConstants
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(MySelectConstants));

        public static readonly int MYSELECT_CLIENT_ID = 1805;
        public static readonly string MYSELECT_CLIENT_DISPLAYNAME = "CONNECTION client";

        public const string Products = "Products";
        public const string Solutions = "Solutions";
        public const string ProductCategories = "ProductCategories";
        public static readonly string UpgradeCode = "{95926386-BC47-4F32-8BAF-BE09EE20CB34}";

        static private OidcClientConfig m_oidcClientConfig = null;
        public static OidcClientConfig OidcClientConfig
        {
            get
            {
                // If the read returns null, the field stays null and the next access reads the
                // configuration again.
                if (m_oidcClientConfig == null)
                {
                    m_oidcClientConfig = ReadOidcClientConfiguration();
                }
                return m_oidcClientConfig;
            }
        }

        private static OidcClientConfig ReadOidcClientConfiguration()
        {
            OidcClientConfig config = new OidcClientConfig();

            try
            {
                // Try to read application setting for override config file location
                string oidcClientConfigPath = ApplicationSettings.GetSetting("OidcClientConfigPath"); // this should be a fully qualified path
                // The override is used only when the setting is non-empty and the file exists;
                // otherwise loading goes straight to the embedded resource.
                if (!string.IsNullOrEmpty(oidcClientConfigPath) && File.Exists(oidcClientConfigPath))
                {
                    s_logger.Debug($"Using Oidc Client Config OVerride = '{oidcClientConfigPath}'");
                    try
                    {
                        config = JsonConvert.DeserializeObject<OidcClientConfig>(File.ReadAllText(oidcClientConfigPath));
                        return config;
                    }
                    catch (Exception exc)
                    {
                        // After a failed override parse, control falls through to the embedded
                        // resource, so a bad override file does not stop loading.
                        s_logger.Debug($"Could not read\\parse configuration '{config}' - {exc.Message} ");
                    }
                }

                // read from the embedded resource of this assembly
                string resourceContents = string.Empty;
                
                s_logger.Debug("Loading Oidc Client Config Resource...");
                
                // If the resource is absent, the stream is null and the StreamReader constructor
                // throws; the outer catch logs it and the default-constructed config is returned.
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(@"oidc_client_config.json"))
                using (StreamReader sr = new StreamReader(stream))
                    resourceContents = sr.ReadToEnd();

                if (resourceContents != null)
                    config = JsonConvert.DeserializeObject<OidcClientConfig>(resourceContents);
            }
            catch (Exception ex)
            {
                s_logger.Error("Error loading oidc_client_config.json from resource location", ex);
            }
            // This is a new, empty OidcClientConfig when neither source loaded.
            return config;
        }       
    }
}
