/*
 * Forwards entitlement admin calls to a remote service over HTTP. Each public method builds a
 * request whose path is relative to the client's base address, serializes any body to JSON, and
 * hands it to BaseClient's MakeRequest along with the shared HttpClient and logger. One of three
 * constructors must run first to build that HttpClient. Two get it from RESTAuthHelper with a SAML
 * token, given either as a base64 string or as a SecurityToken, and the third builds a client with
 * no token. Service URLs come from the BUDDI provider type argument, looked up by key and an
 * optional region code.
 */
using Bentley.Entitlement.ApiContracts.Search;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.IdentityModel.Tokens;
using Bentley.Entitlement.PolicyEntities;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;
using System.Globalization;

namespace Bentley.Entitlement.Gateway.Client
{
    /// <summary>
    /// The BUDDIProvider type argument must have a parameterless constructor, because each instance
    /// creates its own provider with new.
    /// </summary>
    internal class AdminEntitlementClient<BUDDIProvider> : BaseClient, IAdminEntitlementController
        where BUDDIProvider : IBUDDIProvider, new()
    {
        private const string CorrelationId = "X-Correlation-Id";
        /// <summary>
        /// This field is static for each closed generic type, so each constructor call replaces the
        /// logger that every instance of that type then uses.
        /// </summary>
        private static ILog s_logger;
        internal HttpClient m_entitlmentAdminClient { get; private set; }
        private IBUDDIProvider buddiProvider = new BUDDIProvider();
        public AdminEntitlementClient(string samlTokenBase64, ILog logger = null, int? buddiRegionCode = null)
        {
            if (logger == null)
            {
                logger = LogManager.GetLogger(typeof(AdminEntitlementClient<BUDDIProvider>));
            }

            s_logger = logger;
            s_logger.Debug("Initializing AdminEntitlementClient.");
            // The helper is built with the relying-party URL and disposed at the end of the block,
            // but the HttpClient it returns stays in the property.
            using (RESTAuthHelper<BUDDIProvider> restauthHelp = new RESTAuthHelper<BUDDIProvider>(buddiProvider.GetUrl(BuddiKeys.EntitlementASFSearchServiceRP, buddiRegionCode)))
            {
                m_entitlmentAdminClient = restauthHelp.GetClientUsingAuthString(samlTokenBase64, "SAML");
                // Methods send relative paths such as "Access", which HttpClient resolves against
                // this base address.
                m_entitlmentAdminClient.BaseAddress = new Uri(GetBUDDIUrl(buddiProvider.GetUrl(BuddiKeys.EntitlementAdminUrl, buddiRegionCode)));
                m_entitlmentAdminClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(JsonContentType));
            }
        }

        /// <summary>
        /// Same setup as the string-token constructor, except that the client comes from a
        /// SecurityToken instead of a base64 string.
        /// </summary>
        public AdminEntitlementClient(SecurityToken samlToken, ILog logger = null, int? buddiRegionCode = null)
        {
            if (logger == null)
            {
                logger = LogManager.GetLogger(typeof(AdminEntitlementClient<BUDDIProvider>));
            }

            s_logger = logger;
            s_logger.Debug("Initializing AdminEntitlementClient.");
            using (RESTAuthHelper<BUDDIProvider> restauthHelp = new RESTAuthHelper<BUDDIProvider>(buddiProvider.GetUrl(BuddiKeys.EntitlementASFSearchServiceRP, buddiRegionCode)))
            {
                m_entitlmentAdminClient = restauthHelp.GetClientUsingToken(samlToken, "SAML");
                m_entitlmentAdminClient.BaseAddress = new Uri(GetBUDDIUrl(buddiProvider.GetUrl(BuddiKeys.EntitlementAdminUrl, buddiRegionCode)));
                m_entitlmentAdminClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(JsonContentType));
            }
        }

        public AdminEntitlementClient(ILog logger = null, int? buddiRegionCode = null)
        {
            if (logger == null)
            {
                logger = LogManager.GetLogger(typeof(AdminEntitlementClient<BUDDIProvider>));
            }

            s_logger = logger;
            s_logger.Debug("Initializing Unauthorized AdminEntitlementClient.");
            // No token helper runs here, so requests carry no SAML authorization; instead the
            // client gets the current culture as Accept-Language and its timeout from
            // NetworkHelper.
            m_entitlmentAdminClient = NetworkHelper.GetClient();
            m_entitlmentAdminClient.DefaultRequestHeaders.Add("Accept-Language", CultureInfo.CurrentCulture.ToString());
            m_entitlmentAdminClient.Timeout = NetworkHelper.GetSendTimeoutValue();
            m_entitlmentAdminClient.BaseAddress = new Uri(GetBUDDIUrl(buddiProvider.GetUrl(BuddiKeys.EntitlementAdminUrl, buddiRegionCode)));
            m_entitlmentAdminClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(JsonContentType));
        }
        public async Task<IHttpActionResult> Access([FromBody] PrincipalSecurableRequestData requestData)
        {
            string apiPath = "Access";
            using var requestMessage = new HttpRequestMessage(HttpMethod.Post, apiPath);
            // Newtonsoft serializes the body, which is sent as UTF-8 with the JSON content type.
            requestMessage.Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType);

            // The non-generic MakeRequest result is awaited and its response message is wrapped
            // in an IHttpActionResult.
            return new System.Web.Http.Results.ResponseMessageResult(await MakeRequest(m_entitlmentAdminClient, requestMessage, s_logger));
        }

        /// <summary>
        /// Posts the delete data to the same "Access" path that Access uses and returns the
        /// response deserialized into ApiResponseResult by the generic MakeRequest.
        /// </summary>
        public async Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteAccessOverride([FromBody] PrincipalSecurableDeleteRequestData requestData)
        {
            string apiPath = "Access";
            using var requestMessage = new HttpRequestMessage(HttpMethod.Post, apiPath);
            requestMessage.Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType);
            return await MakeRequest<ApiResponseResult<bool, ApiResponseStatus>>(m_entitlmentAdminClient, requestMessage, s_logger);

        }

        public async Task<IHttpActionResult> GetRequestStatus(string requestId)
        {
            // The id is appended as the last path segment without escaping. For example, id "42"
            // gives "GetRequestStatus/42".
            string apiPath = "GetRequestStatus/" + requestId;
            using var requestMessage = new HttpRequestMessage(HttpMethod.Get, apiPath);
            return new System.Web.Http.Results.ResponseMessageResult(await MakeRequest(m_entitlmentAdminClient, requestMessage, s_logger));
        }

        /// <summary>
        /// Sends a HEAD request to "ping" and blocks on the task's Result until the response
        /// arrives; the request message is disposed when the method returns.
        /// </summary>
        public HttpResponseMessage EntitlementServicePing()
        {
            string pingPath = "ping";
            using var requestMessage = new HttpRequestMessage(HttpMethod.Head, pingPath);
            return MakeRequest(m_entitlmentAdminClient, requestMessage, s_logger).Result;
        }

        private string Base64Decode(string encodedString)
        {
            // Throws FormatException when the input is not valid base64; the decoded bytes are
            // read as UTF-8.
            var data = Convert.FromBase64String(encodedString);
            return Encoding.UTF8.GetString(data);
        }
    }
}
