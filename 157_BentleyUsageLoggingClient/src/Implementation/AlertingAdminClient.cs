using System.IdentityModel.Tokens;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Bentley.UsageLogging.ApiContracts.Alerting;
using Bentley.UsageLogging.ApiContracts.Common;
using Common.Logging;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.Client.Implementation
{
    /// <summary>
    /// Client of the alerting configuration: set, read and remove per ultimate and country, optionally
    /// narrowed to a product and a feature string ("alertingConfig/{ultimateId}/{country}[/{productId}[/{featureString}]]").
    /// </summary>
    internal class AlertingAdminClient : BaseClient, IAlertingAdminServiceClient
    {
        public AlertingAdminClient(string buddiKey, IUlasClientOptions options, SecurityToken token, ILog logger = null) : base(buddiKey, options, token, logger)
        {
        }

        public AlertingAdminClient(string buddiKey, IUlasClientOptions options, AuthData authData, ILog logger = null) : base(buddiKey, options, authData, logger)
        {
        }

        private static string Route(long ultimateId, string country, int? productId = null, string featureString = null)
        {
            ArgumentChecker.CheckIfNotEmpty(country, "country", false);
            var route = "alertingConfig/" + ultimateId + "/" + country;
            if (productId.HasValue)
            {
                ArgumentChecker.CheckProductId(productId.Value);
                route += "/" + productId.Value;
            }
            if (featureString != null)
            {
                ArgumentChecker.CheckIfNotEmpty(featureString, "featureString", false);
                route += "/" + System.Uri.EscapeDataString(featureString);
            }
            return route;
        }

        private async Task<T> Send<T>(HttpMethod method, string route, AlertingConfiguration config = null)
        {
            using (var req = new HttpRequestMessage(method, route))
            {
                if (config != null)
                    req.Content = new StringContent(JsonConvert.SerializeObject(config), Encoding.UTF8, JsonContentType);
                return await MakeRequest<T>(req);
            }
        }

        public Task<ApiResponse> SetAlertingConfiguration(long ultimateId, string country, AlertingConfiguration alertingConfig)
        {
            return Send<ApiResponse>(HttpMethod.Put, Route(ultimateId, country), alertingConfig);
        }

        public Task<ApiResponse> SetAlertingConfiguration(long ultimateId, string country, int productId, AlertingConfiguration alertingConfig)
        {
            return Send<ApiResponse>(HttpMethod.Put, Route(ultimateId, country, productId), alertingConfig);
        }

        public Task<ApiResponse> SetAlertingConfiguration(long ultimateId, string country, int productId, string featureString, AlertingConfiguration alertingConfig)
        {
            return Send<ApiResponse>(HttpMethod.Put, Route(ultimateId, country, productId, featureString), alertingConfig);
        }

        public Task<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>> GetAlertingConfiguration(long ultimateId, string country)
        {
            return Send<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>>(HttpMethod.Get, Route(ultimateId, country));
        }

        public Task<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>> GetAlertingConfiguration(long ultimateId, string country, int productId)
        {
            return Send<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>>(HttpMethod.Get, Route(ultimateId, country, productId));
        }

        public Task<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>> GetAlertingConfiguration(long ultimateId, string country, int productId, string featureString)
        {
            return Send<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>>(HttpMethod.Get, Route(ultimateId, country, productId, featureString));
        }

        public Task<ApiResponse> RemoveAlertingConfiguration(long ultimateId, string country, int productId, string featureString)
        {
            return Send<ApiResponse>(HttpMethod.Delete, Route(ultimateId, country, productId, featureString));
        }

        public Task<ApiResponse> RemoveAlertingConfiguration(long ultimateId, string country, int productId)
        {
            return Send<ApiResponse>(HttpMethod.Delete, Route(ultimateId, country, productId));
        }

        public Task<ApiResponse> RemoveAlertingConfiguration(long ultimateId, string country)
        {
            return Send<ApiResponse>(HttpMethod.Delete, Route(ultimateId, country));
        }
    }
}
