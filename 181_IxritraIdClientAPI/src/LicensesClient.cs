/*
 * Gets a license token for an entitlement and a license name as raw response text, sending the
 * session's access token as a Bearer header. GetLicenseToken does not throw: any failure,
 * including a non-success status, becomes a LicenseToken whose Error holds the exception text.
 */
using Ixritra.Id.Client.API.DataContracts;
using log4net;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public class LicensesClient : BaseClient, ILicensesClient
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(EntitlementsClient));

        /// <summary>
        /// The entitlement id goes into the path and the license name is the whole query string: a
        /// Guid formatted with hyphens, then .jwt?, then the license name.
        /// </summary>
        private static readonly string LicenseTokenUrl = "/authz/entitlements/{0}.jwt?{1}";

        private static readonly string AuthenticationKey = "Bearer";

        /// <summary>
        /// License names that callers can pass as license_name.
        /// </summary>
        public const string CENTRAL_INSTANCE_LOGIN_LICENSE_NAME = "CENTRAL_SERVER_INSTANCE_LOGIN_LI";
        public const string CENTRAL_INSTANCE_ADMIN_LICENSE_NAME = "CENTRAL_SERVER_INSTANCE_ADMIN_LI";
        public const string CENTRAL_LEAPFROG_CONNECTOR_LICENSE_NAME = "CENTRAL_SERVER_LF_LEAPFROG_CONNECTOR_LI";

        public LicensesClient(string baseUri) : base(baseUri) { }

        public async Task<LicenseToken> GetLicenseToken(SessionToken sessionToken, Guid entitlement_id, string license_name)
        {
            try
            {
                SetAuthenticationHeader(sessionToken);
                var response = await WrapCallAsync(sessionToken, () => request.GetAsync(string.Format(LicenseTokenUrl, entitlement_id, license_name))).ConfigureAwait(false);
                // Throws HttpRequestException on a non-success status, so the catch below produces
                // the error result.
                response.EnsureSuccessStatusCode();
                var token = await response.Content.ReadAsStringConfigureAwaitAsync().ConfigureAwait(false);
                return new LicenseToken() { Token = token };
            }
            catch (Exception ex)
            {
                log.Error("LicensesClient::GetLicenseToken", ex);
                return new LicenseToken() { Error = GetExceptionMessage(ex) };
            }
        }

        /// <summary>
        /// Joins the exception message with its inner exception's message, the latter only for
        /// HttpRequestException; each line ends with a line break.
        /// </summary>
        private string GetExceptionMessage(Exception exception)
        {
            var result = new System.Text.StringBuilder();
            result.AppendLine(exception.Message);
            var httpRequestException = exception as HttpRequestException;
            if (httpRequestException != null && httpRequestException.InnerException != null)
            {
                result.AppendLine(httpRequestException.InnerException.Message);
            }
            return result.ToString();
        }

        /// <summary>
        /// Sets the header on DefaultRequestHeaders, so it applies to every later request through
        /// this client, not only the current one.
        /// </summary>
        internal override void SetAuthenticationHeader(SessionToken sessionToken)
        {
            request.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue(AuthenticationKey, sessionToken.AccessToken);
        }
    }
}
