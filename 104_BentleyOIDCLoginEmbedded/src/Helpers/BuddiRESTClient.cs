using System;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace Bentley.OIDC.Login.Embedded.Helpers {
    public static class BuddiRESTClient {

        /// <summary>
        /// Get the url from the application settings or the Buddi server
        /// </summary>
        /// <param name="url">url at Buddi server</param>
        /// <param name="defautlValue">value returned when the server gives no url</param>
        /// <returns>a value according to the input parameters</returns>
        public static async Task<string> GetUrlAsync(string url, string defautlValue = null) {
            // Region is resolved first, so a malformed region code in settings throws before any
            // lookup is attempted.
            return await GetUrlAsync(url, GetBuddiRegionCode(), defautlValue);
        }

        /// <summary>
        /// Get the url from the application settings or the Buddi server
        /// </summary>
        /// <param name="url">url at Buddi server</param>
        /// <param name="region">global region code</param>
        /// <param name="defautlValue">value returned when the server gives no url</param>
        /// <returns>a value according to the input parameters</returns>
        public static async Task<string> GetUrlAsync(string url, int region = 1, string defautlValue = null) {
            try {

                // An app setting keyed by the same url name takes priority, letting a deployment
                // skip the network lookup entirely.
                var cfgValue = ConfigurationManager.AppSettings[url];
                if (!string.IsNullOrEmpty(cfgValue)) {
                    return cfgValue;
                }

                var httpClient = new HttpClient();
                // The url name and region go into the query string unescaped, so names must
                // already be query-safe.
                var httpResponse = await httpClient.GetAsync(string.Format("https://url-discovery.example/WebService/GetUrl?url={0}&region={1}", url, region));

                var javaScriptSerializer = new JavaScriptSerializer();
                // Blocks on the body read inside an async method; the response status is not
                // checked before parsing.
                var obj = javaScriptSerializer.Deserialize<dynamic>(httpResponse.Content.ReadAsStringAsync().Result);
                // The null-conditional guards only a null "url" entry; a missing "result" or "url"
                // key throws from the dictionary lookup.
                var responseValue = obj["result"]["url"]?.ToString();

                // Default applies only when the service gives no url, never when the request or
                // parse fails.
                if (responseValue == null) {
                    responseValue = defautlValue;
                }

                return responseValue;
            }
            catch (Exception ex) {
                // Rethrowing this way resets the stack trace to this method.
                throw ex;
            }
        }

        /// <summary>
        /// Get the url from Buddi server in thread
        /// </summary>
        /// <param name="url">url at Buddi server</param>
        /// <returns>url returned from Buddi server</returns>
        public static string GetUrlInThread(string url, string defautlValue = null) {
            return GetUrlInThread(url, GetBuddiRegionCode(), defautlValue);
        }

        /// <summary>
        /// Get the url from Buddi server
        /// </summary>
        /// <param name="url">url at Buddi server</param>
        /// <param name="region">global region code</param>
        /// <param name="defautlValue">value returned when the server gives no url</param>
        /// <returns>url returned from Buddi server</returns>
        public static string GetUrlInThread(string url, int region=1, string defautlValue = null) {

            // Stays empty only if the lookup throws, in which case the exception is rethrown
            // instead of returned.
            string responseValue = string.Empty;
            ManualResetEvent resetEvent = new ManualResetEvent(false);
            Exception exception = null;

            // Runs the async lookup on a pool thread so a caller with a UI synchronization context
            // does not deadlock waiting on it.
            Task.Run(async () => {
                try {
                    responseValue = await GetUrlAsync(url, region, defautlValue);
                } catch (Exception ex) {
                    exception = ex;
                } finally {
                    resetEvent.Set();
                }

            });
            // Blocks the calling thread with no timeout until the lookup finishes.
            resetEvent.WaitOne();
            if (exception != null) {
                throw exception;
            }
            return responseValue;
        }

        /// <summary>
        /// Gets the Buddi region code.
        /// </summary>
        /// <returns>
        /// The Buddi region code
        /// </returns>
        public static int GetBuddiRegionCode() {
            // Order is app settings, then per-user registry, then machine registry; the first
            // non-empty value wins.
            var cfgValue = ConfigurationManager.AppSettings["BUDDI_REGION_CODE"];
            if (string.IsNullOrEmpty(cfgValue)) {
                cfgValue = GetRegistryValue("HKEY_CURRENT_USER", @"Software\Bentley", "BuddiRegionCode") as string;
            }

            if (string.IsNullOrEmpty(cfgValue)) {
                cfgValue = GetRegistryValue("HKEY_LOCAL_MACHINE", @"SOFTWARE\Bentley", "BuddiRegionCode") as string;
            }

            // Region 1 is used when no source supplies a value.
            var globalRegionCode = 1;

            if (!string.IsNullOrEmpty(cfgValue)) {
                try {
                    // A non-numeric value throws FormatException; out-of-range numbers throw
                    // OverflowException uncaught here.
                    globalRegionCode = int.Parse(cfgValue);
                }
                catch (FormatException ex) {
                    throw ex;
                }
            }
            return globalRegionCode;
        }
        /// <summary>
        /// Gets the registry value.
        /// </summary>
        /// <param name="keyRoot">The key root.</param>
        /// <param name="keyPath">The key path.</param>
        /// <param name="valueName">Name of the value.</param>
        /// <returns>The value, or null if it is not found.</returns>
        private static object GetRegistryValue(string keyRoot, string keyPath, string valueName) {
            // Accepts the short HKLM/HKCU aliases as well as full hive names.
            keyRoot = (keyRoot == "HKLM" ? "HKEY_LOCAL_MACHINE" : (keyRoot == "HKCU" ? "HKEY_CURRENT_USER" : keyRoot));
            if (keyRoot != "HKEY_CURRENT_USER" && keyRoot != "HKEY_LOCAL_MACHINE") {
                throw new Exception("Incorrect root registry key!!!!");
            }

            object value = null;
            var hiveParam = String.Compare("HKEY_CURRENT_USER", keyRoot, true) == 0 ? Microsoft.Win32.RegistryHive.CurrentUser : Microsoft.Win32.RegistryHive.LocalMachine;
            //Try x86
            try {
                // The 32-bit view is read first, so a value there hides one in the 64-bit view.
                using (var root = Microsoft.Win32.RegistryKey.OpenBaseKey(hiveParam, Microsoft.Win32.RegistryView.Registry32))
                using (var key = root.OpenSubKey(keyPath, false)) {
                    // A missing subkey makes key null; the resulting exception is swallowed and
                    // treated as not found.
                    value = key.GetValue(valueName);
                }
            }
            catch {
                value = null;
            }

            if (value != null) {
                return value;
            }

            //Try x64
            try {
                using (var root = Microsoft.Win32.RegistryKey.OpenBaseKey(hiveParam, Microsoft.Win32.RegistryView.Registry64))
                using (var key = root.OpenSubKey(keyPath, false)) {
                    value = key.GetValue(valueName);
                }
            }
            catch {
                value = null;
            }
            return value;
        }
    }
}
