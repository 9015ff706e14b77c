// This code is generated using apiTS (div/featureDevelopment branch). apiTS is a T4 template
// based Typescript / C# api client generator that is used to build isomorphic (same for client and server)
// Typescript clients and C# service interface specifications for the API defined by Bentley.UsageLogging.Client.Generator.Info.IInfoService.
// Changes to this file may cause incorrect behavior and will be overwritten when the file is regenerated.
namespace Bentley.UsageLogging.Client.Implementation {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IdentityModel.Tokens;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;

    using Bentley.UsageLogging.ApiContracts.Common;
    using Bentley.UsageLogging.ApiContracts.InfoService;

    using Common.Logging;

    using Newtonsoft.Json;


    /// <summary>
    /// Define client for service calls of '/V1/info'
    /// </summary>
    internal class InfoClient : BaseClient, IInfoService {
        /// <summary>
        /// Both constructors only forward to the base client, differing in whether a security token
        /// or auth data supplies the credentials.
        /// </summary>
        public InfoClient(string buddiKey, IUlasClientOptions options, SecurityToken token, ILog logger = null) : base(buddiKey, options, token, logger) { }
        public InfoClient(string buddiKey, IUlasClientOptions options, AuthData authData, ILog logger = null) : base(buddiKey, options, authData, logger) { }
        /// <summary>
        /// Returns features used by all users.
        /// The feature list can be extended to be specific to a user by passing in ImsId or UltimateId into the search string parameter 
        /// </summary>
        /// <param name="continuoustoken">Request to be brought next set of result using continuous tokens</param>
        [Obsolete("Do not look up all Feature Ids. Call FeaturesById() instead", true)]
        public async Task<PagingWebApiResult<List<FeatureIdsResponse>>> Features(string continuoustoken)
        {
            Logger.Debug("Getting feature list");

            

            string path = "features";
            // The continuation token is appended as a query string only when it is non-empty. For
            // example, a null token leaves "features" unchanged, and a token "abc" gives
            // "features?continuoustoken=abc".
            path = String.IsNullOrEmpty(continuoustoken) ? path : path + "?continuoustoken=" + Uri.EscapeDataString(continuoustoken);

        
            using (var req = new HttpRequestMessage(HttpMethod.Get, path)) {
                return await MakeRequest<PagingWebApiResult<List<FeatureIdsResponse>>>(req);
            }
                 
        }

        /// <summary>
        /// Gets former product ID for each Student IMS ID
        /// </summary>
        /// <param name="id">Request to get list of users student product usage by ImsId</param>
        /// <param name="continuoustoken">Request to be brought next set of result using continuous tokens</param>
        public async Task<PagingWebApiResult<List<UserUsageResponse>>> StudentProductUsageByImsId(string id, string continuoustoken)
        {
            Logger.Debug("Getting Student's Usage list by ImsId");

            

            try
            {  
                // Only ArgumentNullException is caught and logged here. Any other exception type
                // from the check propagates without this log entry.
                ArgumentChecker.CheckIfNotEmpty(id, "id");
            }
            catch (ArgumentNullException e)
            {
                Logger.Error("ImsId cannot be null. " + e.FormatException(false));
                throw;
            }

            Logger.Debug("ImsId - '" + id + "'. ");

            // The id is substituted into the path as given. For example, "u1" gives
            // "studentproductusage/u1".
            string path = "studentproductusage/{id}".Replace("{id}", id);
            path = String.IsNullOrEmpty(continuoustoken) ? path : path + "?continuoustoken=" + Uri.EscapeDataString(continuoustoken);

            using (var req = new HttpRequestMessage(HttpMethod.Get, path)) {
                return await MakeRequest<PagingWebApiResult<List<UserUsageResponse>>>(req);
            }
                 
        }

        /// <summary>
        /// GET: /info/accountinfo/{searchstring}  where searchstring is a partial UltimateId or UltimateName
        /// </summary>
        /// <param name="searchstring">Request to get list of customers by ultimate</param>
        public async Task<ApiResponseResult<List<EntitlementAccountSummaryResponse>, ApiResponseStatus>> AccountInfo(string searchstring)
        {
            Logger.Debug("Searching for UltimateId or UltimateName in Entitlement Account Summary");

            

            long id;
            // Text that does not parse as a number is accepted as a name search. Numeric text must
            // be positive. For example, "0" and "-5" throw ArgumentException, while "123" and
            // "Acme" pass.
            if(string.IsNullOrEmpty(searchstring) || (long.TryParse(searchstring, out id) && id <= 0))
                throw new ArgumentException("searchstring");

            Logger.Debug("Searching for '" + searchstring + "'.");

            var path = "accountinfo/{searchstring}";
	        // The search string replaces the placeholder verbatim. For example, "123" gives
	        // "accountinfo/123".
	        path = path.Replace("{searchstring}", searchstring);
        
            using (var req = new HttpRequestMessage(HttpMethod.Get, path)) {
                return await MakeRequest<ApiResponseResult<List<EntitlementAccountSummaryResponse>, ApiResponseStatus>>(req);
            }
        }

        /// <summary>
        /// GET: /features/{id} where id is ImsId or UltimateId
        /// </summary>
        /// <param name="id">Request to get list of features by Id</param>
        /// <param name="continuoustoken">Request to be brought next set of result using continuous tokens</param>
        public async Task<PagingWebApiResult<List<FeatureIdsResponse>>> FeaturesById(string id, string continuoustoken)
        {
            Logger.Debug("Getting feature list by Id");

            

            try
            {  
                // An empty or missing id is logged and rethrown before any request is built, so no
                // call reaches the service without an id.
                ArgumentChecker.CheckIfNotEmpty(id, "id");
            }
            catch (ArgumentNullException e)
            {
                Logger.Error("Id cannot be null. " + e.FormatException(false));
                throw;
            }

            Logger.Debug("Id - '" + id + "'. ");

            // For example, id "42" with token "t" gives "features/42?continuoustoken=t", and the
            // same id with no token gives "features/42".
            string path = "features/{id}".Replace("{id}", id);
            path = String.IsNullOrEmpty(continuoustoken) ? path : path + "?continuoustoken=" + Uri.EscapeDataString(continuoustoken);

        
            using (var req = new HttpRequestMessage(HttpMethod.Get, path)) {
                return await MakeRequest<PagingWebApiResult<List<FeatureIdsResponse>>>(req);
            }
                 
        }

        /// <summary>
        /// Returns list of products and their activation id &amp; activation key
        /// </summary>
        /// <param name="continuoustoken">Request to be brought next set of result using continuous tokens</param>
        public async Task<PagingWebApiResult<List<ProductsTableResponse>>> Products(string continuoustoken)
        {
            Logger.Debug("Getting products");

            

            string path = "products";
            // Without a token the first page is requested. Passing the token from a previous
            // result asks for the next page.
            path = String.IsNullOrEmpty(continuoustoken) ? path : path + "?continuoustoken=" + Uri.EscapeDataString(continuoustoken);
        
            using (var req = new HttpRequestMessage(HttpMethod.Get, path)) {
                return await MakeRequest<PagingWebApiResult<List<ProductsTableResponse>>>(req);
            }
                 
        }

        /// <summary>
        /// Gets list of products and their activation id &amp; activation key for the given ims id 
        /// </summary>
        /// <param name="id">Request to get list of products and their activation id &amp; activation key for the given id</param>
        /// <param name="continuoustoken">Request to be brought next set of result using continuous tokens</param>
        public async Task<PagingWebApiResult<List<ProductsTableResponse>>> ProductsById(string id, string continuoustoken)
        {
            Logger.Debug("Getting feature list by Id");

            

            try
            {  
                // The same id check as FeaturesById. Only ArgumentNullException is logged before
                // it is rethrown.
                ArgumentChecker.CheckIfNotEmpty(id, "id");
            }
            catch (ArgumentNullException e)
            {
                Logger.Error("Id cannot be null. " + e.FormatException(false));
                throw;
            }

            Logger.Debug("Id - '" + id + "'. ");

            // For example, id "42" gives "products/42", with "?continuoustoken=..." added only
            // when a token is supplied.
            string path = "products/{id}".Replace("{id}", id);
            path = String.IsNullOrEmpty(continuoustoken) ? path : path + "?continuoustoken=" + Uri.EscapeDataString(continuoustoken);

        
            using (var req = new HttpRequestMessage(HttpMethod.Get, path)) {
                return await MakeRequest<PagingWebApiResult<List<ProductsTableResponse>>>(req);
            }
                 
        }

        /// <summary>
        /// Gets list of feature strings
        /// </summary>
        public async Task<PagingWebApiResult<List<FeatureStringsResponse>>> FeatureStrings()
        {
            Logger.Debug("Getting feature list");

            

            var path = "featurestrings";
	        
        
            using (var req = new HttpRequestMessage(HttpMethod.Get, path)) {
                return await MakeRequest<PagingWebApiResult<List<FeatureStringsResponse>>>(req);
            }
        }

        /// <summary>
        /// Returns list of feature strings for the given id
        /// </summary>
        public async Task<PagingWebApiResult<List<FeatureStringsResponse>>> FeatureStringsById(string id)
        {
            Logger.Debug("Getting feature list for product");
            

            // Null and empty ids both raise ArgumentException before a request is built.
            if(string.IsNullOrEmpty(id)) 
                throw new ArgumentException("id");

            var path = "featurestrings";
	        // The id is appended as a further path segment. For example, "7" gives
	        // "featurestrings/7".
	        path = path + "/" + id ;
        
            using (var req = new HttpRequestMessage(HttpMethod.Get, path)) {
                return await MakeRequest<PagingWebApiResult<List<FeatureStringsResponse>>>(req);
            }
        }

        /// <summary>
        /// Returns list of master product Id and child product Id relationship 
        /// </summary>
        public async Task<PagingWebApiResult<List<MasterChildProductsTableResponse>>> MasterChildProductsTable()
        {
            Logger.Debug("Getting MasterChildProducts");

            

            // This overload takes no filter and requests every master/child product relationship.
            var path = "MasterChildProducts";
	        
        
            using (var req = new HttpRequestMessage(HttpMethod.Get, path)) {
                return await MakeRequest<PagingWebApiResult<List<MasterChildProductsTableResponse>>>(req);
            }
        }

        /// <summary>
        /// /MasterChildProducts/{parentproductid}
        /// </summary>
        /// <param name="parentProductId">Request to get list of master product Id and child product Id relationship with parent product id</param>
        public async Task<PagingWebApiResult<List<MasterChildProductsTableResponse>>> MasterChildProductsTable(string parentProductId)
        {
            Logger.Debug("Getting MasterChildProducts by master product ID");
            

            // Null and empty parent ids raise ArgumentException, which keeps the request from
            // falling back to the unfiltered path.
            if(string.IsNullOrEmpty(parentProductId)) 
                throw new ArgumentException("parentProductId");

            var path = "MasterChildProducts/{parentProductId}";
	        // For example, "100" gives "MasterChildProducts/100".
	        path = path.Replace("{parentProductId}", parentProductId);
        
            using (var req = new HttpRequestMessage(HttpMethod.Get, path)) {
                return await MakeRequest<PagingWebApiResult<List<MasterChildProductsTableResponse>>>(req);
            }
        }

        /// <summary>
        /// Posts activity diagnostic info
        /// </summary>
        /// <param name="activityInfo">Activity diagnostic info to post</param>
        public async Task<bool> PostDiagnosticInfo(List<ActivityDiagnosticInfo> activityInfo)
        {
            // Posts the whole list in a single JSON body and reads the service's reply as a bool.
            Logger.Debug("Getting all PostDiagnosticInfo");
            

            var path = "diaginfo";
        
            // The list is serialized inline, so a serialization exception escapes before the
            // request exists, and there is nothing to dispose.
            var req = new HttpRequestMessage(HttpMethod.Post, path) {
                Content = new StringContent(JsonConvert.SerializeObject(activityInfo), Encoding.UTF8, JsonContentType)
            };

            // The request and its content are disposed only after the awaited response.
            using (req) {
                return await MakeRequest<bool>(req);
            }
                 
        }

        /// <summary>
        /// Checks if user is admin or not 
        /// </summary>
        public async Task<bool> IsUserAdmin()
        {
            Logger.Debug("Checking if user is admin");
            

            var path = "isuseradmin";
        
            using (var req = new HttpRequestMessage(HttpMethod.Get, path)) {
                return await MakeRequest<bool>(req);
            }
                 
        }

        /// <summary>
        /// Returns best country by Ultimate 
        /// </summary>
        public async Task<PagingWebApiResult<String>> BestCountryByUltimate(string ultimateId)
        {
            Logger.Debug("Getting best country by ultimate ");
            // The ultimate id is substituted as given, with no emptiness check in this method. For
            // example, "1001" gives "bestusagecountry/1001".
            var path = "bestusagecountry/{ultimateId}".Replace("{ultimateId}", ultimateId);

            using (var req = new HttpRequestMessage(HttpMethod.Get, path)) {
                return await MakeRequest<PagingWebApiResult<String>>(req);
            }
                 
        }

        /// <summary>
        /// Returns ranking of most used products for given ultimate and country
        /// </summary>
        /// <param name="ultimateId">Ultimate Id</param>
        /// <param name="countryISO">2 digit ISO for country</param>
        /// <param name="take">The number of products that should be returned</param>
        public async Task<ApiResponseResult<List<MostUsedProductsRankingByUltimateCountryResponse>, ApiResponseStatus>> MostUsedProductsRankingByUltimateCountry(string ultimateId, string countryISO, int take = 0)
        {
            Logger.Debug("Getting most used products ranking by ultimate/country ");
            // Both placeholders are replaced together in one step. For example, ultimate "1001"
            // and country "US" give "mostusedproducts/1001/US".
            var path = "mostusedproducts/{ultimateId}/{countryIso}".Replace("{ultimateId}/{countryIso}", ultimateId + "/" + countryISO);
            // The take value, including its default of 0, is handed to
            // NetworkHelper.AddQueryParameter, which decides how it appears in the query.
            path = NetworkHelper.AddQueryParameter(path, "take", take);

            using (var req = new HttpRequestMessage(HttpMethod.Get, path))
            {
                return await MakeRequest<ApiResponseResult<List<MostUsedProductsRankingByUltimateCountryResponse>, ApiResponseStatus>>(req);
            }
        }

        /// <summary>
        /// Returns activation keys by ultimate 
        /// </summary>
        public async Task<ApiResponseResult<IEnumerable<ActivationKey>, ApiResponseStatus>> GetActivationKeysByUltimate(Int64 ultimateId)
        {
            Logger.Debug("Getting ActivationKeys for ultimate");
            // A numeric ultimate id is formatted into the path. For example, 42 gives
            // "activationkeys/42".
            var path = "activationkeys/{ultimateId}".Replace("{ultimateId}", ultimateId.ToString());

            using (var req = new HttpRequestMessage(HttpMethod.Get, path)) {

				ApiResponseResult<IEnumerable<ActivationKey>, ApiResponseStatus> result = await MakeRequest<ApiResponseResult<IEnumerable<ActivationKey>, ApiResponseStatus>>(req);
                // The request id from the result is logged, so a log line can be matched to the
                // service's record of the call. This line reads result.RequestId directly.
                Logger.DebugFormat("Finished getting ActivationKeys for ultimate: requestId = {0}", result.RequestId);
                return result;
            }
        }

        /// <summary>
        /// The synchronous interface member runs the async ping on the thread pool and blocks. This
        /// avoids resuming on a captured synchronization context held by the blocked caller.
        /// </summary>
        HttpResponseMessage IInfoService.InfoServicePing()
        {
            return Task.Run(async () => await InfoServicePing()).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Sends a HEAD to "ping". Failures are logged and reported as a null return instead of an
        /// exception.
        /// </summary>
        public async Task<HttpResponseMessage> InfoServicePing()
        {
            Logger.Debug("Info Service ping");

            try
            {
                using (var req = new HttpRequestMessage(HttpMethod.Head, "ping"))
                    return await MakeRequest(req);
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("Ping error: {0}", ex.FormatException(false));
                return null;
            }
        }

        /// <summary>
        /// Sends a GET to "/healthcheck". Failures are logged and yield null, so null means the
        /// check could not be completed.
        /// </summary>
        public async Task<HttpResponseMessage> CheckHealthStatus()
        {
            Logger.Debug("Info Service CheckHealthStatus");

            try
            {
                using (var req = new HttpRequestMessage(HttpMethod.Get, "/healthcheck"))
                    return await MakeRequest(req);
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("Ping error: {0}", ex.FormatException(false));
                return null;
            }
        }

        public async Task<ApiResponseResult<AccessKeyEntitlements, ApiResponseStatus>> GetAccessKeyProducts()
        {
            Logger.Debug("GetAccessKeyProducts");

            // Takes no arguments, so the service determines whose access key products are
            // returned.
            using (var req = new HttpRequestMessage(HttpMethod.Get, "accessKeyProducts"))
            {
                return await MakeRequest<ApiResponseResult<AccessKeyEntitlements, ApiResponseStatus>>(req);
            }
        }


        public async Task<ApiResponseResult<AccessKeyEntitlements, ApiResponseStatus>> GetAccessKeyProductsByUltimate(string ultimate, string country)
        {
            Logger.Debug("GetAccessKeyProductsByUltimate by ultimate and country");
            // Both placeholders are replaced in one step. For example, "1001" and "US" give
            // "UltimateAccessKeyProducts/1001/US".
            var path = "UltimateAccessKeyProducts/{ultimate}/{country}".Replace("{ultimate}/{country}", ultimate + "/" + country);

            using (var req = new HttpRequestMessage(HttpMethod.Get, path))
            {
                return await MakeRequest<ApiResponseResult<AccessKeyEntitlements, ApiResponseStatus>>(req);
            }
        }
    }
}
