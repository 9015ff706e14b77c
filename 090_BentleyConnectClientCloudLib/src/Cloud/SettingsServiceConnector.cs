/*
 * Fetches product settings over HTTP from the settings service at global or organization scope.
 * Both request methods look up the relying party and the service base URL through URLManager. They
 * build a request URL from the application id, namespace and setting name, get a client for that
 * relying party from the base class, and deserialize a successful JSON body into
 * SettingsServiceResponse<T>. The constructor supplies the token delegate and the SAML scheme on
 * the inherited members.
 */
#define LOGGING_VS
#define LOGGING_COMMON

#region Using directives

using Bentley.Cloud.ThickClient.Util;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json.Linq;
using Common.Logging;
using Bentley.Discovery.Buddi.Client;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.IdentityModel.Tokens;
using System.Security.Cryptography;
using Bentley.Connect.Cloud.Interface;
using Microsoft.Extensions.Logging;

#endregion Using directives

namespace Bentley.Connect.Client.CloudLib.Cloud
{
    public class SettingsServiceConnector : CloudServiceConnector, IProductSettingsServiceProvider
    {
        protected readonly ILogger<SettingsServiceConnector> _logger;

        private SecurityToken _securityToken1;

        /// <summary>
        /// Sets the inherited TokenAuthenticationScheme and RequestTokenFunction members from the
        /// caller's delegate before any request method can run.
        /// </summary>
        public SettingsServiceConnector(RequestTokenDelegate securityToken) : base()
        {
            TokenAuthenticationScheme = "SAML";
            RequestTokenFunction = securityToken;
        }

        /// <summary>
        /// Get Global level Settings.
        /// </summary>
        /// <typeparam name="T">Generic typename to use for result</typeparam>
        /// <param name="appId">Application Identifier</param>
        /// <param name="name">Name of setting</param>
        /// <param name="nameSpace">Namespace of setting</param>
        public async Task<SettingsServiceResponse<T>> GetGlobalSettingsFromPRDSS<T>(string appId, string name, string nameSpace)
        {
            SettingsServiceResponse<T> settingsServiceResponse = new SettingsServiceResponse<T>();

            string rpOrg = URLManager.GetUrl("ProductSettingsService.RP", null);
            string prdss_url = URLManager.GetUrl("NewProductSettingsService.Url", null);

            // The base URL is joined with no separator, so it has to end with a slash. For
            // example, appId A1, nameSpace NS and name Theme give base +
            // Application/A1/Global/Setting/NS/Theme. The namespace comes before the name in the
            // path, although the parameters are in the opposite order.
            string url = string.Format("{0}Application/{1}/Global/Setting/{2}/{3}", prdss_url, appId, nameSpace, name);
            var client = GetClient(rpOrg);

            HttpResponseMessage response = await client.GetAsync(url);
            // A non-success status does not throw; the caller gets the empty response created
            // above and has no access to the status code.
            if (response.IsSuccessStatusCode)
            {
                string jsonString = await response.Content.ReadAsStringAsync();
                settingsServiceResponse = JsonConvert.DeserializeObject<SettingsServiceResponse<T>>(jsonString);
            }
            return settingsServiceResponse;
        }
        /// <summary>
        /// Get Org level Settings.
        /// </summary>
        /// <typeparam name="T">Generic typename to use for result</typeparam>
        /// <param name="appId">Application Identifier</param>
        /// <param name="name">Name of setting</param>
        /// <param name="nameSpace">Namespace of setting</param>
        public async Task<SettingsServiceResponse<T>> GetOrgSettingsFromPRDSS<T>(string appId, string name, string nameSpace)
        {
            SettingsServiceResponse<T> settingsServiceResponse = new SettingsServiceResponse<T>();

            string rpOrg = URLManager.GetUrl("ProductSettingsService.RP", null);
            string prdss_url = URLManager.GetUrl("NewProductSettingsService.Url", null);

            // Same layout as the global request, with Org as the scope segment.
            string url = string.Format("{0}Application/{1}/Org/Setting/{2}/{3}", prdss_url, appId, nameSpace, name);

            var client = GetClient(rpOrg);

            // Unlike the global method, this wraps the URL in a Uri. The Uri constructor throws
            // UriFormatException when the built string is not an absolute URI.
            HttpResponseMessage response = await client.GetAsync(new Uri(url));
            if (response.IsSuccessStatusCode)
            {
                string jsonString = await response.Content.ReadAsStringAsync();
                settingsServiceResponse = JsonConvert.DeserializeObject<SettingsServiceResponse<T>>(jsonString);
            }
            return settingsServiceResponse;
        }
    }
}
