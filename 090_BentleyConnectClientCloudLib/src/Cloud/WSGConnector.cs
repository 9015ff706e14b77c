using Bentley.Select.Shareable;
using Common.Logging;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;

namespace Bentley.Connect.Client.CloudLib.Cloud
{
    /// <summary>
    /// Connector to connect to WSG-based services.
    /// </summary>
    public class WSGConnector : CloudServiceConnector
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(WSGConnector));

        /// <summary>
        /// Initializes a new instance of the <see cref="WSGConnector"/> class.
        /// </summary>
        /// <param name="baseURL">The base URL.</param>
        /// <param name="securityToken">The security token.</param>
        public WSGConnector(string baseURL, System.IdentityModel.Tokens.SecurityToken securityToken)
            : base(baseURL, securityToken)
        {
            // Both constructors set the same scheme, so either way of building the connector sends
            // token credentials under "Token".
            TokenAuthenticationScheme = "Token";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WSGConnector"/> class.
        /// </summary>
        /// <param name="baseURL">The base URL.</param>
        /// <param name="uname">The uname.</param>
        /// <param name="pass">The pass.</param>
        public WSGConnector(string baseURL, string uname, string pass)
            : base(baseURL, uname, pass)
        {
            TokenAuthenticationScheme = "Token";
        }


        #region Query

        /// <summary>
        /// Queries for objects of a specific class.
        /// </summary>
        /// <param name="objectUrl">Absolute URL of instances (i.e. without $filter=)</param>
        /// <param name="filter">The filter string</param>
        /// <returns></returns>
        protected JObject FilterObject(string objectUrl, string filter)
        {
            try
            {
                var httpClient = GetClient(CloudServiceConnector.GetServiceRelyingPartyFromUrl(objectUrl));

                // The filter is appended as given, without URL encoding, so callers must pass a
                // filter already escaped for a query string.
                string path = string.Format("{0}?$filter={1}", objectUrl, filter);

                s_logger.DebugFormat("FilterObject Url = {0}", path);

                // Blocks on the async call via Result; any failure surfaces wrapped in an
                // AggregateException, which the catch below logs and rethrows unchanged.
                var response = httpClient.GetAsync(path).Result;
                // Only 200 OK is accepted; any other status is reported before the body is read or
                // parsed.
                ErrorIfResponseStatusNotPresent(response, new HttpStatusCode[] { HttpStatusCode.OK });

                string jsonResponseString = response.Content.ReadAsStringAsync().Result;

                s_logger.DebugFormat("{0}() response: {1}", MethodBase.GetCurrentMethod().Name, jsonResponseString);

                // The body must be a JSON object; an array or empty body makes Parse throw, which
                // reaches the catch below.
                JObject returnResponse = JObject.Parse(jsonResponseString);
                return returnResponse;
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat("{0} encountered an error reading project information from server: {1}", MethodBase.GetCurrentMethod().Name, e.Message);
                s_logger.DebugFormat(ExceptionHelper.PrintAllExceptions(e));
                // Rethrows after logging so the caller still sees the original exception and stack
                // trace.
                throw;
            }
        }
        #endregion
    }
}
