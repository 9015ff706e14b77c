/*
 * Forwards qualifier admin calls to a remote service over HTTP, mostly under the v2 path. Each
 * request method builds a request relative to the client's base address and serializes any body to
 * JSON. It then runs the request through BaseClient's MakeRequest typed as ResponseData and wraps
 * that object in a QualifierHttpActionResult. A constructor must first build the shared
 * HttpClient: two do so through RESTAuthHelper with a SAML token, and the third builds one without
 * a token. The base address comes from the BUDDI provider's qualifier admin URL key and the
 * optional region code.
 */
using Bentley.Entitlement.ApiContracts.Search;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.IdentityModel.Tokens;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;
using System.Globalization;


namespace Bentley.Entitlement.Gateway.Client
{
    /// <summary>
    /// The BUDDIProvider type argument needs a parameterless constructor, because the field
    /// initializer creates one for each instance.
    /// </summary>
    internal class AdminQualifierClient<BUDDIProvider> : BaseClient, IAdminQualifierController
        where BUDDIProvider : IBUDDIProvider, new()
    {
        private const string CorrelationId = "X-Correlation-Id";
        /// <summary>
        /// This field is static for each closed generic type, so the most recent constructor call
        /// sets the logger used by all instances of that type.
        /// </summary>
        private static ILog s_logger;
        internal HttpClient m_entitlmentAdminQualifierClient { get; private set; }
        private IBUDDIProvider buddiProvider = new BUDDIProvider();
        public AdminQualifierClient(string samlTokenBase64, ILog logger = null, int? buddiRegionCode = null)
        {
            if (logger == null)
            {
                logger = LogManager.GetLogger(typeof(AdminQualifierClient<BUDDIProvider>));
            }

            s_logger = logger;
            s_logger.Debug("Initializing AdminQualifierClient.");
            // The token helper's relying-party URL uses the search service key, while the base
            // address below uses the qualifier admin key. The helper is disposed after the block,
            // but the client it returns is kept.
            using (RESTAuthHelper<BUDDIProvider> restauthHelp = new RESTAuthHelper<BUDDIProvider>(buddiProvider.GetUrl(BuddiKeys.EntitlementASFSearchServiceRP, buddiRegionCode)))
            {
                m_entitlmentAdminQualifierClient = restauthHelp.GetClientUsingAuthString(samlTokenBase64, "SAML");
                // Relative paths such as "v2/QualifierOverride" are resolved against this base
                // address.
                m_entitlmentAdminQualifierClient.BaseAddress = new Uri(GetBUDDIUrl(buddiProvider.GetUrl(BuddiKeys.EntitlementQualifierAdminUrl, buddiRegionCode)));
                m_entitlmentAdminQualifierClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(JsonContentType));
            }
        }

        /// <summary>
        /// Same as the string-token constructor, except that the client is built from a
        /// SecurityToken.
        /// </summary>
        public AdminQualifierClient(SecurityToken samlToken, ILog logger = null, int? buddiRegionCode = null)
        {
            if (logger == null)
            {
                logger = LogManager.GetLogger(typeof(AdminQualifierClient<BUDDIProvider>));
            }

            s_logger = logger;
            s_logger.Debug("Initializing AdminQualifierClient.");
            using (RESTAuthHelper<BUDDIProvider> restauthHelp = new RESTAuthHelper<BUDDIProvider>(buddiProvider.GetUrl(BuddiKeys.EntitlementASFSearchServiceRP, buddiRegionCode)))
            {
                m_entitlmentAdminQualifierClient = restauthHelp.GetClientUsingToken(samlToken, "SAML");
                m_entitlmentAdminQualifierClient.BaseAddress = new Uri(GetBUDDIUrl(buddiProvider.GetUrl(BuddiKeys.EntitlementQualifierAdminUrl, buddiRegionCode)));
                m_entitlmentAdminQualifierClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(JsonContentType));
            }
        }

        public AdminQualifierClient(ILog logger = null, int? buddiRegionCode = null)
        {
            if (logger == null)
            {
                logger = LogManager.GetLogger(typeof(AdminQualifierClient<BUDDIProvider>));
            }

            s_logger = logger;
            s_logger.Debug("Initializing Unauthorized AdminQualifierClient.");
            // No token helper is used, so requests carry no SAML authorization; the client gets
            // the current culture as Accept-Language and its timeout from NetworkHelper.
            m_entitlmentAdminQualifierClient = NetworkHelper.GetClient();
            m_entitlmentAdminQualifierClient.DefaultRequestHeaders.Add("Accept-Language", CultureInfo.CurrentCulture.ToString());
            m_entitlmentAdminQualifierClient.Timeout = NetworkHelper.GetSendTimeoutValue();
            m_entitlmentAdminQualifierClient.BaseAddress = new Uri(GetBUDDIUrl(buddiProvider.GetUrl(BuddiKeys.EntitlementQualifierAdminUrl, buddiRegionCode)));
            m_entitlmentAdminQualifierClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(JsonContentType));
        }
        public async Task<IHttpActionResult> QualifierOverride([FromBody] PrincipalSecurableQualifierRequestDataV2 requestData)
        {
            // QualifierOverride and DeleteQualifierOverride share this path and differ only in
            // HTTP method: POST here and PUT there.
            const string apiPath = $"v2/QualifierOverride";
            using var requestMessage = new HttpRequestMessage(HttpMethod.Post, apiPath);
            requestMessage.Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType);
            // The response body is deserialized into ResponseData, which becomes the Result of the
            // returned action result.
            var responseResult = await MakeRequest<ResponseData>(m_entitlmentAdminQualifierClient, requestMessage, s_logger);
            return new QualifierHttpActionResult<ResponseData> { Result = responseResult };
        }       

        public async Task<IHttpActionResult> UpdateCustomMessage([FromBody] UpdateQualifierCustomMessages requestData)
        {
            // Same request pattern as QualifierOverride, with a different path and body type.
            const string apiPath = $"v2/UpdateCustomMessage";
            using var requestMessage = new HttpRequestMessage(HttpMethod.Post, apiPath);
            requestMessage.Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType);
            var responseResult = await MakeRequest<ResponseData>(m_entitlmentAdminQualifierClient, requestMessage, s_logger);
            return new QualifierHttpActionResult<ResponseData> { Result = responseResult };
        }

        public async Task<IHttpActionResult> ResetCustomMessage([FromBody] ResetQualifierCustomMessage requestData)
        {
            string apiPath = $"v2/ResetCustomMessage";
            using var requestMessage = new HttpRequestMessage(HttpMethod.Post, apiPath);
            requestMessage.Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType);
            var responseResult = await MakeRequest<ResponseData>(m_entitlmentAdminQualifierClient, requestMessage, s_logger);
            return new QualifierHttpActionResult<ResponseData> { Result = responseResult };
        }

        public async Task<IHttpActionResult> DeleteQualifierOverride([FromBody] DeleteQualifierOverrideRequestData requestData)
        {
            string apiPath = $"v2/QualifierOverride";
            // PUT is what separates this call from QualifierOverride, which posts to the same v2
            // path.
            using var requestMessage = new HttpRequestMessage(HttpMethod.Put, apiPath);
            requestMessage.Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType);
            var responseResult = await MakeRequest<ResponseData>(m_entitlmentAdminQualifierClient, requestMessage, s_logger);
            return new QualifierHttpActionResult<ResponseData> { Result = responseResult };
        }

        private string Base64Decode(string encodedString)
        {
            // Throws FormatException when the input is not valid base64; the decoded bytes are
            // read as UTF-8.
            var data = Convert.FromBase64String(encodedString);
            return Encoding.UTF8.GetString(data);
        }

        public async Task<IHttpActionResult> GetRequestStatus(string requestId)
        {
            // The raw id is appended as the last path segment. For example, "abc" gives
            // "GetRequestStatus/abc".
            string apiPath = "GetRequestStatus/" + requestId;
            using var requestMessage = new HttpRequestMessage(HttpMethod.Get, apiPath);
            // The entitlement client's status call returns the raw response, but this one returns
            // ResponseData wrapped like the other methods here.
            var responseResult = await MakeRequest<ResponseData>(m_entitlmentAdminQualifierClient, requestMessage, s_logger);
            return new QualifierHttpActionResult<ResponseData> { Result = responseResult };
        }

        public HttpResponseMessage EntitlementServicePing()
        {
            string pingPath = "ping";
            using var requestMessage = new HttpRequestMessage(HttpMethod.Head, pingPath);
            // MakeRequest is typed with HttpResponseMessage as its result and then blocked on
            // through Result; the request message is disposed when the method returns.
            return MakeRequest<HttpResponseMessage>(m_entitlmentAdminQualifierClient, requestMessage, s_logger).Result;
        }
    }
}
