/*
 * Queries and updates a remote agreement REST service about whether the user has accepted the
 * EULA, authenticating with a SAML bootstrap token. EULAText stores that token in a static field.
 * AcceptEULA, TokenAsString and HasAcceptedEULA (when given null) reuse the stored token, so
 * EULAText must run first. Each request builds a new HttpClient through GetClient. GetClient
 * exchanges the bootstrap token for a delegate token scoped to the service base URL and sends it
 * in an Authorization header. Calls block on .Result, and any status other than 200 becomes a
 * WebException.
 */
using Bentley.Cloud.ThickClient.IMS;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Discovery.Buddi.Client;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IdentityModel.Tokens;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;

namespace Bentley.Licensing.IMSLoginClient
{
    class EulaManager
    {
        static ILog s_logger = LogManager.GetLogger("EulaManager");
        /// <summary>
        /// Shared by all callers and written only by EULAText.
        /// </summary>
        private static SecurityToken _bootstrapToken;

        public static string EULAText(SecurityToken bootstrapToken)
        {
            // Stored before the request, so later calls use this token even if fetching the text
            // fails.
            _bootstrapToken = bootstrapToken;

            s_logger.Trace("In {0}....", MethodBase.GetCurrentMethod().Name);
            string url = String.Format("{0}/rest/Agreements/1/Types/EULA/", URLManager.GetConnectAgreementServiceURL());
            // The relying party is the service base URL, not the full request URL, so one delegate
            // token kind serves every endpoint here.
            HttpClient httpClient = GetClient(bootstrapToken, URLManager.GetConnectAgreementServiceURL());

            s_logger.Trace("{0}() getting eula text ....", MethodBase.GetCurrentMethod().Name);
            var task = httpClient.GetAsync(url);
            // Blocks until the response arrives; network failures surface as an AggregateException
            // that this method does not catch.
            var msg = task.Result;
            // Only 200 counts as success; other 2xx codes such as 204 are treated as errors.
            if (msg.StatusCode != HttpStatusCode.OK)
            {
                string detailedMessage = msg.Content.ReadAsStringAsync().Result;
                s_logger.Trace(" EULAText: Http error (full response)- {0}{1}", msg.ToString(), detailedMessage ?? string.Empty);
                // The response body is appended directly after the reason phrase with no
                // separator, e.g. "HTTP Error: Unauthorized - Unauthorized" followed by the body.
                throw new WebException(String.Format("HTTP Error: {0} - {1}{2}", msg.StatusCode, msg.ReasonPhrase, detailedMessage ?? string.Empty));
            }
            // Only parsing is guarded, so callers must handle both a thrown WebException and a
            // null result.
            try
            {
                var content = msg.Content.ReadAsStringAsync();
                var response = JsonConvert.DeserializeObject<AgreementDTO>(content.Result);
                // If the body deserializes to null, the NullReferenceException is caught and the
                // method returns null.
                return response.text;
            }
            catch (Exception e)
            {
                s_logger.Error("EULAText encountered an error parsing response: {0}", e.Message);
            }
            return null;
        }

        public static bool HasAcceptedEULA(SecurityToken bootstrapToken = null)
        {
            try
            {
                // With no argument, the method falls back to the token saved by EULAText; if that
                // is also null, GetClient throws and the catch below returns false.
                if (bootstrapToken == null)
                {
                    bootstrapToken = _bootstrapToken;
                }
                s_logger.Trace("In {0}....", MethodBase.GetCurrentMethod().Name);
                String url = String.Format("{0}/rest/Agreements/1/Types/EULA/state", URLManager.GetConnectAgreementServiceURL());
                HttpClient httpClient = GetClient(bootstrapToken, URLManager.GetConnectAgreementServiceURL());

                s_logger.Trace("{0}() checking eula acceptance ....", MethodBase.GetCurrentMethod().Name);
                var task = httpClient.GetAsync(url);
                var msg = task.Result;

                if (msg.StatusCode != HttpStatusCode.OK)
                {
                    string detailedMessage = msg.Content.ReadAsStringAsync().Result;
                    s_logger.Trace(" HasAcceptedEULA: Http error (full response)- {0}{1}", msg.ToString(), detailedMessage ?? string.Empty);
                    throw new WebException(String.Format("HTTP Error: {0} - {1}{2}", msg.StatusCode, msg.ReasonPhrase, detailedMessage ?? string.Empty));
                }
                var content = msg.Content.ReadAsStringAsync();
                var response = JsonConvert.DeserializeObject<AcceptedDTO>(content.Result);
                s_logger.Trace("Has accepted EULA: " + response.accepted);
                // A JSON body without "accepted" yields the bool default, false.
                return response.accepted;
            }
            catch (Exception e)
            {
                // This catch also receives the HTTP-status WebException and token failures, so
                // every failure reads as "not accepted".
                s_logger.Error("HasAcceptedEULA encountered an error parsing response: {0}", e.Message);
            }
            // if there is a failure at this point, we must assume that the EULA was not accepted
            return false;
        }

        public static void AcceptEULA()
        {
            s_logger.Trace("In {0}....", MethodBase.GetCurrentMethod().Name);
            String url = String.Format("{0}/rest/Agreements/1/Types/EULA/state", URLManager.GetConnectAgreementServiceURL());
            // Only the stored token is used, so EULAText must have run with a valid token.
            HttpClient httpClient = GetClient(_bootstrapToken, URLManager.GetConnectAgreementServiceURL());

            s_logger.Trace("{0}() posting eula acceptance ....", MethodBase.GetCurrentMethod().Name);
            // StringContent(string) labels the body text/plain with UTF-8, even though its content
            // is JSON.
            var task = httpClient.PostAsync(url, new StringContent("{\"accepted\": true}"));
            var msg = task.Result;
            if (msg.StatusCode != HttpStatusCode.OK)
            {
                string detailedMessage = msg.Content.ReadAsStringAsync().Result;
                s_logger.Trace(" AcceptEULA: Http error (full response)- {0}{1}", msg.ToString(), detailedMessage ?? string.Empty);
                throw new WebException(String.Format("HTTP Error: {0} - {1}{2}", msg.StatusCode, msg.ReasonPhrase, detailedMessage ?? string.Empty));
            }
            // The response body is ignored; a 200 status alone means success.
            return;
        }

        public static String TokenAsString()
        {
            // Serializes the stored bootstrap token, not the delegate token sent in request
            // headers.
            return RESTAuthHelper.GetTokenXmlString(_bootstrapToken);
        }

        private static HttpClient GetClient(SecurityToken bookstrapToken, String relyingParty)
        {
            var client = NetworkHelper.GetClient();

            SecurityToken st = GetAlternateRelyingPartyToken(bookstrapToken, relyingParty);
            // A null token covers a missing or expired bootstrap token as well as a failed
            // exchange; both surface as this generic exception.
            if (st == null)
                throw new Exception("Could not Get Client");

            // The header value is "Token " followed by the Base64 of the token's UTF-8 XML text.
            string token = String.Format("Token {0}", Convert.ToBase64String(Encoding.UTF8.GetBytes(RESTAuthHelper.GetTokenXmlString(st)), Base64FormattingOptions.None));
            client.DefaultRequestHeaders.Add("Authorization", token);
            // Sends the current UI culture name, e.g. "fr-FR", which follows any culture chosen at
            // startup.
            client.DefaultRequestHeaders.Add("Accept-Language", Thread.CurrentThread.CurrentUICulture.ToString());
            client.DefaultRequestHeaders.Add("User-Agent", GetClientUserAgent().ToString());
            client.Timeout = NetworkHelper.GetSendTimeoutValue();
            s_logger.Trace("GetClient() Request Timeout Value = {0}", client.Timeout.TotalMinutes);
            return client;
        }

        private static SecurityToken GetAlternateRelyingPartyToken(SecurityToken bootstrapToken , String relyingPartyUrl)
        {
            // A token whose ValidTo is earlier than the current UTC time is rejected without
            // contacting the service.
            if ((bootstrapToken == null) || (DateTime.UtcNow > bootstrapToken.ValidTo))
            {
                s_logger.Error("bootstrapToken is invalid");
                return null;
            }

            SecurityToken token = null;
            try
            {
                using (RESTAuthHelper helper = new RESTAuthHelper(relyingPartyUrl))
                {
                    s_logger.Trace("In {0}()...", MethodBase.GetCurrentMethod().Name);
                    using (var timer = new OperationTimeLogger("Timing:" + MethodBase.GetCurrentMethod().Name))
                    {
                        // The 'as' cast yields null for a token that is not a SamlSecurityToken,
                        // and that null is passed on to the helper.
                        token = helper.GetDelegateToken(bootstrapToken as SamlSecurityToken, relyingPartyUrl);
                    }
                }
            }
            catch (Exception e)
            {
                s_logger.Error(e.Message);
                return null;
            }

            return token;
        }

        /// <summary>
        /// The User-Agent header client name.
        /// </summary>
        static readonly string USER_AGENT_CLIENT_NAME = "Bentley-CONNECT-LicClient";
        private static ClientUserAgent GetClientUserAgent()
        {
            return new ClientUserAgent(USER_AGENT_CLIENT_NAME, GetApplicationVersion());
        }

        /// <summary>
        /// Gets the application version.
        /// </summary>
        /// <returns>Application version.</returns>
        private static string GetApplicationVersion()
        {
            // Reads the file version resource of the assembly's file on disk; the CodeBase URI is
            // converted to a local path first.
            FileVersionInfo version = FileVersionInfo.GetVersionInfo(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            // Formats the four parts, e.g. 10.0.2.15.
            return string.Format("{0}.{1}.{2}.{3}",
                version.FileMajorPart,
                version.FileMinorPart,
                version.FileBuildPart,
                version.FilePrivatePart);
        }

        /// <summary>
        /// Json.NET targets; only accepted and text are read by the methods above.
        /// </summary>
        private class AcceptedDTO
        {
            public bool accepted { get; set; }
            public Object agreementAppUrl { get; set; }
        }
        private class AgreementDTO
        {
            public int id { get; set; }
            public string applicationName { get; set; }
            public string type { get; set; }
            public string description { get; set; }
            public string text{ get; set; }
        }
    }
}
