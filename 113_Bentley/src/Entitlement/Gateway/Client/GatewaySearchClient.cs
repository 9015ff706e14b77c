/*
 * Queries a search service for ultimate (contract) and user entitlement records and merges them
 * into the list of products the user may use. Two HTTP clients are held: the inherited one, built
 * on the given service URL, runs the user query, while m_searchClient uses that URL with "/api/"
 * replaced by "/" and runs the ultimate query. Both query methods check status and body, parse the
 * JSON's response.docs array and pass it to ConvertToEntitlementObject. GetProductsAvailableToUser
 * awaits the ultimate query first, then blocks on the user query and filters by country and denied
 * access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Bentley.Entitlement.ApiContracts.Search;
using Bentley.Entitlement.ContractEntities;
using Bentley.Licensing.CloudServices.Interfaces;
using Common.Logging;
using Newtonsoft.Json.Linq;
using System.IdentityModel.Tokens;

namespace Bentley.Entitlement.Gateway.Client
{
    internal class GatewaySearchClient : BaseClient, IGatewaySearchClient
    {
        /// <summary>
        /// Second client for the ultimate query; it shares the token or auth data and the logger,
        /// but has an empty user agent.
        /// </summary>
        private readonly BaseClient m_searchClient;

        public GatewaySearchClient(string serviceUrl, SecurityToken token, ILog logger = null, string userAgent = "") : base(serviceUrl, token, logger, userAgent)
        {
            // string.Replace changes every occurrence, e.g. "a/api/b" becomes "a/b"; a URL without
            // "/api/" is used unchanged.
            string url = serviceUrl.Replace("/api/", "/");
            m_searchClient = new BaseClient(url, token, logger, "");
        }

        public GatewaySearchClient(string serviceUrl, AuthData authData, ILog logger = null, string userAgent = "") : base(serviceUrl, authData, logger, userAgent)
        {
            string url = serviceUrl.Replace("/api/", "/");
            m_searchClient = new BaseClient(url, authData, logger, "");
        }

        public Task<IEnumerable<ProductInfo>> GetProductsAvailableToUser()
        {
            // Runs as a continuation; any exception from either query, including a thrown
            // GatewayException, is logged here and turns into a null result instead of a faulted
            // task.
            return GetUltimateEntitlementInformation().ContinueWith(task =>
            {
                try
                {
                    ContractInfo result = task.Result;
                    // Missing ultimate data or an empty product list ends with null, not an empty
                    // sequence.
                    if (result == null || result.Products == null || result.Products.Count() == 0)
                    {
                        return null;
                    }

                    // Blocks the continuation thread until the user query finishes.
                    UserInfo userInfo = GetUserEntitlementInformation().Result;
                    if (userInfo == null)
                    {
                        // Without user data, every ultimate product is returned with no country or
                        // access filtering.
                        return result.Products;
                    }

                    // Keeps products whose CountryISO matches the user's, ignoring case; the query
                    // is lazy and runs when the caller enumerates it.
                    IEnumerable<ProductInfo> possibleProducts = result.Products.Where(p => string.Compare(p.CountryISO, userInfo.CountryISO, true) == 0);
                    // return early
                    if (userInfo.Products == null || userInfo.Products.Count() == 0)
                    {
                        return possibleProducts;
                    }
                    // Securable ids with AccessKind "NO" in any case are excluded, e.g. a user
                    // product S1 with AccessKind "no" removes ultimate product S1.
                    IEnumerable<string> deniedProducts = userInfo.Products.Where(p => string.Compare(p.AccessKind, "NO", true) == 0).Select(p => p.SecurableId);
                    return possibleProducts.Where(p => !deniedProducts.Contains(p.SecurableId));
                }
                catch (Exception ex)
                {
                    _logger.Error(ex.PrintAllExceptions());
                }
                return null;
            });
        }

        public async Task<ContractInfo> GetUltimateEntitlementInformation()
        {
            // Solr query syntax: filter on EntityType Ultimate and return all fields plus child
            // documents, with the child limit at int.MaxValue so none are cut off; %5B and %5D are
            // encoded square brackets.
            string query = $"token/Ultimate/select?fq=EntityType:Ultimate&fl=*,%5Bchild parentFilter=\"EntityType:Ultimate\" limit=2147483647%5D&wt=json&indent=true&includePractitionerLicence=true";
            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, query))
            {
                // Sent through m_searchClient, not the inherited client that the user query uses.
                return await m_searchClient.MakeRequest(requestMessage).ContinueWith(task =>
                {
                    HttpResponseMessage result = task.Result;
                    string responseMessageContent = result.Content.ReadAsStringAsync().Result;

                    // A non-OK status is logged and thrown, which faults the returned task.
                    if (result.StatusCode != HttpStatusCode.OK)
                    {
                        var ex = new GatewayException(string.Format("Server error: {0}", result.StatusCode), result);
                        _logger.Error("Server error." + ex.FormatException());
                        throw ex;
                    }

                    // Response was empty
                    if (string.IsNullOrEmpty(responseMessageContent))
                    {
                        var ex = new GatewayException("Response body is empty", result);
                        _logger.Error("Server error." + ex.FormatException());
                        throw ex;
                    }

                    // Convert the Json to Model
                    try
                    {
                        // Parse or conversion errors, such as a missing "response" object, are
                        // logged and yield null rather than throwing.
                        JToken parsedJson = JToken.Parse(responseMessageContent);
                        return ConvertToEntitlementObject<ContractInfo>(parsedJson["response"]["docs"]);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex.PrintAllExceptions());
                    }

                    return null;
                });
            }
        }
        public async Task<UserInfo> GetUserEntitlementInformation()
        {
            // Same shape as the ultimate query, filtered on EntityType User and without
            // includePractitionerLicence.
            string query = $"token/User/select?fq=EntityType:User&fl=*,%5Bchild parentFilter=\"EntityType:User\" limit=2147483647%5D&wt=json&indent=true";
            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, query))
            {
                // Make the Request
                return await MakeRequest(requestMessage).ContinueWith(task =>
                {
                    HttpResponseMessage result = task.Result;
                    string responseMessageContent = result.Content.ReadAsStringAsync().Result;

                    if (result.StatusCode != HttpStatusCode.OK)
                    {
                        var ex = new GatewayException(string.Format("Server error: {0}", result.StatusCode), result);
                        _logger.Error("Server error." + ex.FormatException());
                        throw ex;
                    }

                    // Response was empty
                    if (string.IsNullOrEmpty(responseMessageContent))
                    {
                        var ex = new GatewayException("Response body is empty", result);
                        _logger.Error("Server error." + ex.FormatException());
                        throw ex;
                    }

                    // Convert the Json to Model
                    try
                    {
                        JToken parsedJson = JToken.Parse(responseMessageContent);
                        return ConvertToEntitlementObject<UserInfo>(parsedJson["response"]["docs"]);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex.PrintAllExceptions());
                    }

                    return null;
                });
            }
        }

        /// <summary>
        /// Builds one T from a docs array: the first doc whose EntityType equals new T().Type is
        /// deserialized into the result and child documents are added as its Products. A null token
        /// gives null; no matching doc gives a fresh empty T.
        /// </summary>
        private T ConvertToEntitlementObject<T>(JToken jsonToken) where T : EntitlementInfoBase, new()
        {
            if (jsonToken == null) return default(T);

            T infoObj = new T();
            // The EntityType comparison is case-sensitive.
            var jToken = jsonToken.Where(t => string.Compare(t["EntityType"].ToString(),infoObj.Type) == 0).FirstOrDefault();
            if (jToken != null)
            {
                infoObj = jToken.ToObject<T>();

                // Child documents are collected from every doc in the array, not only the matched
                // one; e.g. two docs with two children each add four products.
                var enumerable = (jsonToken.Children()["_childDocuments_"]).Children<JToken>();
                if (enumerable == null)
                    return infoObj;
                
                // Appends to the deserialized object's Products, which must already hold a
                // non-null collection.
                enumerable.ToList().ForEach(j => infoObj.Products.Add(j.ToObject<ProductInfo>()));
            }

            return infoObj;
        }
    }
}
