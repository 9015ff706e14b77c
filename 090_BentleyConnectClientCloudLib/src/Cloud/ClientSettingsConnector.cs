/*
 * Reads named client settings from a remote settings service over HTTP and keeps each found value
 * in the process-wide default MemoryCache for one hour. GetSetting does the work: it checks the
 * cache, sends a GET to the service base URL plus the setting name, screens the reply text, then
 * unwraps a "clientSetting" JSON object. The typed getters and Exists all call GetSetting and
 * convert its string, falling back to a default on empty or unparsable text. Errors are logged and
 * turned into the default rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.Caching;
using System.Web;
using Bentley.Connect.Client.CloudLib.Model;
using Bentley.Connect.Cloud.Interface;
using Bentley.Discovery.Buddi.Client;
using Bentley.Select.Shareable.Util;
using Common.Logging;
using Newtonsoft.Json;

namespace Bentley.Connect.Client.CloudLib.Cloud
{
    public class ClientSettingsConnector : CloudServiceConnector
    {
        #region Logger Initialization

        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ClientSettingsConnector));
        #endregion

        /// <summary>
        /// MemoryCache.Default is shared by the whole process, so entries cached here are visible
        /// to every instance of this connector.
        /// </summary>
        private MemoryCache m_cache = MemoryCache.Default;

        /// <summary>
        /// Only configures the base connector with the SAML scheme and the supplied token delegate;
        /// no request is made until a setting is read.
        /// </summary>
        public ClientSettingsConnector(RequestTokenDelegate tokenRequestFunction) 
        {
            TokenAuthenticationScheme = "SAML";
            RequestTokenFunction = tokenRequestFunction;
        }

        public int GetIntSetting(String setting)
        {
            return GetIntSetting(setting, 0);
        }

        public int GetIntSetting(String setting, int defaultValue)
        {
            String value = GetSetting(setting);

            if (String.IsNullOrEmpty(value))
                return defaultValue;

            int parsedValue;
            // Parsing uses the current culture, and text such as "12abc" fails and yields
            // defaultValue.
            if (Int32.TryParse(value, out parsedValue))
                return parsedValue;

            return defaultValue;
        }

        public double GetDoubleSetting(String setting)
        {
            return GetDoubleSetting(setting, 0);
        }

        public double GetDoubleSetting(String setting, double defaultValue)
        {
            String value = GetSetting(setting);

            if (String.IsNullOrEmpty(value))
                return defaultValue;

            double parsedValue;
            if (Double.TryParse(value, out parsedValue))
                return parsedValue;

            return defaultValue;
        }

        public bool GetBoolSetting(String setting)
        {
            String value = GetSetting(setting);

            if (String.IsNullOrEmpty(value))
                return false;

            bool parsedValue;
            // Boolean.TryParse accepts only "true" or "false" in any letter case; values like "1"
            // or "yes" give false.
            if (Boolean.TryParse(value, out parsedValue))
                return parsedValue;

            return false;
        }

        public Boolean Exists(String setting)
        {
            // GetSetting is called with a null default, so this is true only when a non-empty
            // value was cached or fetched; a service or network error also gives false.
            return GetSetting(setting) != null;
        }

        public String GetSetting(String settingName, String defaultValue = null)
        {
            try
            {

                // A cache hit returns at once without any network call.
                if (m_cache.Contains(settingName)) {
                    s_logger.DebugFormat("Retrieving setting[{0}] from cache...", settingName);
                    return (String)m_cache.Get(settingName);
                }

                String baseUrl = URLManager.GetUsageLoggingServicesClientSettingsURL();

                s_logger.DebugFormat("Retrieving setting[{0}]  from service ('{1}')...", settingName, baseUrl);
                String token = null;

#pragma warning disable CA2000 // Dispose objects before losing scope
                HttpClient httpClient = GetClient(token);
                httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                // A reply larger than 1 MB makes the read throw, which the outer catch turns into
                // defaultValue.
                httpClient.MaxResponseContentBufferSize = 1024 * 1024; // Read up to 1MB from response
                httpClient.Timeout = TimeSpan.FromMilliseconds(5 * 60 * 1000);
#pragma warning restore CA2000 // Dispose objects before losing scope
                Uri uri = new Uri($"{baseUrl}/{settingName}");
                // The call blocks on the task, and the status code is not checked, so an error
                // body is still read and screened below.
                System.Net.Http.HttpResponseMessage response = httpClient.GetAsync(uri.AbsoluteUri).Result;

                string strResponse = response.Content.ReadAsStringAsync().Result;
                // A null body makes the ?. expression null, and null < 0 is false, so the default
                // is returned. Any body containing "not found" or "Failure" in any letter case is
                // also treated as missing.
                if (!(strResponse?.IndexOf("not found", System.StringComparison.OrdinalIgnoreCase) < 0) || 
                    !(strResponse.IndexOf("Failure", System.StringComparison.OrdinalIgnoreCase) < 0))
                {
                    s_logger.WarnFormat("Setting[{0}] not found in settings service. (e1)", settingName);

                    return defaultValue;
                }

                ClientSetting setting = null;
                try
                {
                    // The body must be an object like {"clientSetting":{...}}; a missing key or
                    // malformed JSON throws and returns defaultValue.
                    String json = (String)JsonConvert.DeserializeObject<IDictionary<string, object>>(strResponse)["clientSetting"].ToString();
                    setting = (ClientSetting)JsonConvert.DeserializeObject<ClientSetting>(json);
                }catch(Exception)
                {
                    s_logger.ErrorFormat("Could not parse value returned from setting service for setting[{0}] = '{1}' in settings service ",settingName, setting?.Value);
                    return defaultValue;
                }

                if (setting == null || String.IsNullOrEmpty(setting.Value))
                {
                    s_logger.DebugFormat("Setting[{0}] not found in settings service.  (e2)", settingName);
                    return defaultValue;
                }

                // Absolute expiry means the cached value is refetched one hour after it was
                // stored, however often it is read.
                CacheItemPolicy cacheItemPolicy = new CacheItemPolicy();
                cacheItemPolicy.AbsoluteExpiration = DateTime.Now.AddHours(1);

                // The entry is keyed by the Name from the reply, not by settingName, and
                // MemoryCache.Add leaves an existing entry for that key unchanged.
                m_cache.Add(setting.Name, setting.Value, cacheItemPolicy);

                if (String.IsNullOrEmpty(setting.Value))
                {
                    s_logger.DebugFormat("Found setting[{0}] in settings service, however no value was set.Returning default='{1}' ",settingName, defaultValue);
                    return defaultValue;
                }

                s_logger.DebugFormat("Found setting[{0}]='{1}' in settings service ", settingName, setting.Value);

                return setting.Value;
            }catch (Exception ex)
            {
                s_logger.ErrorFormat("Failed to retrive setting[{0}]: {1}", settingName,ex.ToString());

                return defaultValue;
            }
        }
    }
}
