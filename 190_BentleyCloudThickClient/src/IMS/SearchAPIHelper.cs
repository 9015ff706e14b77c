/*
 * Looks up the IMS user record for the holder of a security token through the IMS Search API.
 * GetIMSUserInfo gets an HttpClient from GetClientWithToken, points it at the search service URL,
 * sends one GET to the user select path and turns the first entry of the JSON "response.docs"
 * array into an IMSUserInfo. GetClientWithToken rejects null or expired tokens and carries the
 * token as a base64 "SAML" Authorization header.
 */
using System;
using System.IO;
using System.Linq;
using System.IdentityModel.Tokens;
using System.IdentityModel.Selectors;
using System.IdentityModel.Configuration;
using System.Net.Http;
using System.Net.Http.Headers;

using System.Data;
using System.Text;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Bentley.Cloud.ThickClient.Util;
using Bentley.Discovery.Buddi.Client;
using Common.Logging;
using Bentley.Cloud.ThickClient.IMS;

namespace Bentley.Cloud.ThickClient.IMS
{
    public class SearchAPIHelper
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(SearchAPIHelper));

        #region Public File/Folder Methods

        /// <summary>
        /// Gets IMSUserInfo, a user data structure for the user identified by the token.
        /// </summary>
        /// <param name="token">token to be used for authentication</param>
        /// <returns>IMSUserInfo</returns>
        public static IMSUserInfo GetIMSUserInfo(SecurityToken token)
        {
            s_logger.Debug("GetIMSUserInfo() called.");

            HttpClient httpClient = null;
            Uri searchAPIUri = new Uri(URLManager.GetIMSSearchServiceUrl());

            try
            {
                httpClient = GetClientWithToken(token);
                s_logger.Debug("HttpClient successfully obtained. Attemping to ping IMS Search API now.");
            }
            catch (Exception ex)
            {
                s_logger.Error("GetIMSUserInfo() encountered an error retrieving a HttpClient from GetClient(): {0}", ex.Message);
                throw;
            }

            // The base address lets the relative "token/IMS/User/select" path below resolve
            // against the search service URL.
            httpClient.BaseAddress = searchAPIUri;

            HttpResponseMessage response = null;
            // The request blocks on Result and sits outside the try, so its failures are not
            // logged here.
            response = httpClient.GetAsync("token/IMS/User/select").Result;
            try
            {
                JToken jsonResult = JToken.Parse(response.Content.ReadAsStringAsync().Result);
                var data = jsonResult["response"]["docs"];
                // No status code is checked; a body without a "response" object makes the indexers
                // throw, which ends in the catch below.
                if (data != null && data.Count() > 0)
                {
                    s_logger.Debug("Received user info! Deserializing into IMSUserInfo obj.");
                    return JsonConvert.DeserializeObject<IMSUserInfo>(jsonResult["response"]["docs"][0].ToString());
                }
                else
                {
                    s_logger.Debug("Received a response from IMS, but it didn't contain the expected json object.");
                    // An empty or missing docs array yields a blank IMSUserInfo rather than null.
                    return new IMSUserInfo();
                }
            }
            catch (Exception ex)
            {
                s_logger.Error("GetIMSUserInfo() encountered an error parsing response from IMS Search API: {0}", ex.Message);
                throw;
            }
        }

        private static HttpClient GetClientWithToken(SecurityToken token)
        {
            // A token whose ValidTo is at or before the current UTC time counts as expired and is
            // refused before any network client is made.
            if (null == token || token.ValidTo <= System.DateTime.UtcNow)
            {
                throw new ArgumentException("GetClient() - Invalid token");
            }

            HttpClient httpClient = NetworkHelper.GetClient();

            // serialize token and add to the authentication header
            string strSAMLToken = RESTAuthHelper.GetTokenXmlString(token);
            // The token's XML is UTF-8 encoded and then base64 encoded, so the header reads "SAML
            // " followed by the base64 text.
            string authHeader = string.Format("SAML {0}", Convert.ToBase64String(Encoding.UTF8.GetBytes(strSAMLToken), Base64FormattingOptions.None));
            httpClient.DefaultRequestHeaders.Add("Authorization", authHeader);
            httpClient.DefaultRequestHeaders.Add("Accept-Language", System.Globalization.CultureInfo.CurrentCulture.ToString());

            // override default timeout
            httpClient.Timeout = NetworkHelper.GetSendTimeoutValue();
            return httpClient;
        }
        #endregion
    }
}
