/*
 * Exposes a search service's HTTP API as typed async calls. Each method builds a relative URL with
 * a query string from its arguments, wraps it in an HttpRequestMessage and hands it to the
 * inherited MakeRequest, MakeRequest<T> or MakeNegotiatedRequest. Most return the deserialized
 * body; a few return the raw HttpResponseMessage for the caller to read. Write calls serialize
 * their records to a JSON body. QualifierHttpActionResult only carries a value typed as an
 * IHttpActionResult and cannot be executed.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using Bentley.Entitlement.ApiContracts;
using Bentley.Entitlement.ApiContracts.Search;
using Bentley.Entitlement.ApiContracts.Search.IndexResponseObjects;
using Common.Logging;
using Newtonsoft.Json;
using Microsoft.Azure.Search.Models;
using System.Web.Http;
using Newtonsoft.Json.Linq;
using System.IdentityModel.Tokens;

namespace Bentley.Entitlement.Gateway.Client
{
    /// <summary>
    /// Wraps a value so it can travel where an IHttpActionResult is expected.
    /// </summary>
    public class QualifierHttpActionResult<T> : IHttpActionResult
    {
        public T Result { get; set; }

        /// <summary>
        /// Always throws, so callers must read Result instead of executing it.
        /// </summary>
        public Task<HttpResponseMessage> ExecuteAsync(System.Threading.CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }
    }

    internal class SearchClient : BaseClient, ISearchController
    {
        public SearchClient(string serviceUrl, SecurityToken token, ILog logger = null, string userAgent = "") : base(serviceUrl, token, logger, userAgent)
        {
        }
        public SearchClient(string serviceUrl, AuthData authData, ILog logger = null, string userAgent = "") : base(serviceUrl, authData, logger, userAgent)
        {
        }

        /// <summary>
        /// Turns base64 text into bytes and reads them as UTF-8; input that is not valid base64
        /// makes FromBase64String throw FormatException.
        /// </summary>
        private string Base64Decode(string encodedString)
        {
            var base64EncodedBytes = System.Convert.FromBase64String(encodedString);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }

        public async Task<SearchApiResponse<List<UltimateResponse>>> GetAllSecurables(
                        int? rows = null, 
                        string fctFields = null,
                        bool excludePassportVisa = false,
                        bool includePractitionerLicence = false)
        {
            // string.Format writes null arguments as empty values and bools as True or False, e.g.
            // all defaults give
            // "?rows=&fctFields=&excludePassportVisa=False&includePractitionerLicence=False".
            var url = "api/securables" +
                        string.Format("?rows={0}&fctFields={1}&excludePassportVisa={2}&includePractitionerLicence={3}",
                             rows,
                             fctFields,
                             excludePassportVisa,
                             includePractitionerLicence);

            // The using block disposes the request only after the awaited call has completed.
            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
            {
                return await MakeRequest<SearchApiResponse<List<UltimateResponse>>>(requestMessage);
            }
        }

        public async Task<HttpResponseMessage> GetAllSecurablesV3(
                        int? rows = null,
                        string fctFields = null,
                        bool excludePassportVisa = false,
                        string ultimateSAPId = null,
                        string usageCountryIso = null,
                        string securableId = null,
                        bool includePractitionerLicence = false,
                        bool onlyFeatureStringProducts = false,
                        Guid? userId = null)
        {
            // Same pattern under the v3.0 prefix; a null userId renders as "userId=", and a set
            // one in the Guid's default hyphenated form.
            var url = "v3.0/api/securables" +
                        string.Format("?rows={0}&fctFields={1}&ultimateSAPId={2}&usageCountryIso={3}&excludePassportVisa={4}&securableId={5}&includePractitionerLicence={6}&onlyFeatureStringProducts={7}&userId={8}",
                             rows,
                             fctFields,
                             ultimateSAPId,
                             usageCountryIso,
                             excludePassportVisa,
                             securableId,
                             includePractitionerLicence,
                             onlyFeatureStringProducts,
                             userId);

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
            {
                // The raw response goes to the caller; a failure in MakeRequest surfaces wrapped
                // in an AggregateException because the continuation reads task.Result.
                return await MakeRequest(requestMessage).ContinueWith(task => { return task.Result; });
            }
        }

        public Task<HttpResponseMessage> GetFeatureStringProductsEntitlements()
        {
            var url = "api/Entitlements/FeatureStringProducts";
            // No using block: the task is returned without await, so the request must stay alive
            // after this method returns.
            var requestMessage = new HttpRequestMessage(HttpMethod.Get, url);
            return MakeRequest(requestMessage).ContinueWith(task => { return task.Result; });
        }

        public async Task<SearchApiResponse<List<QualifierOverrideResponse>>> GetQualifierOverrides(
            int? rows = null,
            string fctFields = null)
        {
            // Null rows or fctFields leave "rows=&fctFields=" empty.
            var url = "api/qualifieroverrides" +
                string.Format("?rows={0}&fctFields={1}",
                        rows,
                        fctFields);

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
            {
                return await MakeRequest<SearchApiResponse<List<QualifierOverrideResponse>>>(requestMessage);
            }
        }

        public async Task<List<global::ApiContracts.Search.UltimateContractResponse>> GetAllUltimateContract(string ultimateSAPId = null)
        {
            // Concatenation treats a null ultimateSAPId as empty, giving "ultimateSAPId=" with no
            // value.
            var url = "Entitlements/UltimateContract/All?ultimateSAPId=" + ultimateSAPId;

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
            {
                // global:: selects the root ApiContracts namespace, not
                // Bentley.Entitlement.ApiContracts imported above.
                return await MakeRequest<List<global::ApiContracts.Search.UltimateContractResponse>>(requestMessage);
            }
        }

        public async Task<SearchApiResponse<List<UltimateResponse>>> GetContractDetailsBySecurableId(
            string securableId,
            int? rows = null,
            string fctFields = null, 
            string countryISO = null)
        {
            // The id fills the route placeholder as given, e.g. "S1" with other arguments null
            // gives "api/getdetailsbysec/S1?rows=&fctFields=&countryISO=".
            var url = "api/getdetailsbysec/{securableId}".Replace("{securableId}", securableId) +
                string.Format("?rows={0}&fctFields={1}&countryISO={2}",
                      rows,
                      fctFields,
                      countryISO);

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
            {
                return await MakeRequest<SearchApiResponse<List<UltimateResponse>>>(requestMessage);
            }
        }

        public async Task<SearchApiResponse<List<QualifierResponse>>> GetDefaultQualifiers(
            int? rows = null,
            string fctFields = null)
        {
            // Same paging arguments as the qualifier overrides call, against the default
            // qualifiers route.
            var url = "api/qualifiers" +
                string.Format("?rows={0}&fctFields={1}",
                      rows,
                      fctFields);

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
            {
                return await MakeRequest<SearchApiResponse<List<QualifierResponse>>>(requestMessage);
            }
        }

        public async Task<SearchApiResponse<List<CustomMessageResponse>>> GetMessageOverrides()
        {
            var url = "api/messageoverrides";

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
            {
                return await MakeRequest<SearchApiResponse<List<CustomMessageResponse>>>(requestMessage);
            }
        }

        public async Task<ApiResponse<bool>> AddOrUpdateRecords(IndexType type, object[] records)
        {
            // type.ToString() yields the enum member's name, which becomes the last path segment.
            var url = "api/record/upsert/{type}".Replace("{type}", type.ToString());

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, url))
            {
                // The whole records array is serialized as one JSON array body, using the content
                // type constant inherited from BaseClient.
                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(records), Encoding.UTF8, JsonContentType);
                return await MakeRequest<ApiResponse<bool>>(requestMessage);
            }
        }

        public async Task<IndexerExecutionInfoResult> GetIndexerStatistics(string indexerName, int maxExecutionHistories = 10)
        {
            // Route template placeholders are filled by hand; the default of 10 gives
            // "api/indexers/{indexerName}/10" with the name substituted.
            var url = "api/indexers/{indexerName}/{maxExecutionHistories:int?}".Replace("{indexerName}", indexerName).Replace("{maxExecutionHistories:int?}", maxExecutionHistories.ToString());

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
            {
                return await MakeRequest<IndexerExecutionInfoResult>(requestMessage);
            }
        }

        /// <summary>
        /// Every call draws a build-time warning carrying this message.
        /// </summary>
        [Obsolete("DO NOT USE THIS METHOD: FOR ATPS ONLY")]
        public async Task<ApiResponse<bool>> DeleteRecords(IndexType type, object[] records)
        {
            var url = "api/record/delete/{type}".Replace("{type}", type.ToString());

            // Sends the records with PUT, while the upsert above uses POST.
            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Put, url))
            {
                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(records), Encoding.UTF8, JsonContentType);
                return await MakeRequest<ApiResponse<bool>>(requestMessage);
            }
        }

        public async Task<ApiResponse<SecurableAttributesValuesResponse>> GetSecurable(string productIds, string featureStrings = "")
        {
            // Both values are appended as given; the default empty featureStrings leaves
            // "featureString=" blank.
            var url = "api/GetSecurable?productId=" + productIds + "&featureString=" + featureStrings;

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
            {
                return await MakeRequest<ApiResponse<SecurableAttributesValuesResponse>>(requestMessage);
            }
        }

        [Obsolete("DO NOT USE THIS METHOD: FOR ATPS ONLY")]
        public async Task<ApiResponse<bool>> DeleteATPRecordsFromUltimateContractDetails(string filter, string relType)
        {
            // POST with no body; filter and relType travel only in the query string.
            var url = "api/DeleteATPRecordsFromUltimateContractDetails?filter=" + filter + "&relType=" + relType;

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, url))
            {
                return await MakeRequest<ApiResponse<bool>>(requestMessage);
            }
        }

        [Obsolete("DO NOT USE THIS METHOD: FOR ATPS ONLY")]
        public async Task<ApiResponse<bool>> DeleteSearchIndexRecordsByFilter(string index, string filter)
        {
            // POST with no body; index and filter travel only in the query string.
            var url = "api/DeleteSearchIndexRecordsByFilter?index=" + index + "&filter=" + filter;

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, url))
            {
                return await MakeRequest<ApiResponse<bool>>(requestMessage);
            }
        }

        public async Task<SearchApiResponse<List<UltimateResponse>>> GetUltimateDataByProductId(
            string productid,
            int? count = null)
        {
            // This is the only method here that URL-encodes its argument, so a productid
            // containing "/" or "&" stays one path segment; count is not sent.
            var url = "api/UltimateDataByProductId/{productid}".Replace("{productid}", WebUtility.UrlEncode(productid));

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
            {
                return await MakeRequest<SearchApiResponse<List<UltimateResponse>>>(requestMessage);
            }
        }

        public async Task<SearchApiResponse<List<UltimateResponse>>> GetCountriesByUltimate(
                        string ultimateId = "",
                        int? rows = null,
                        string fctFields = "CountryISO",
                        int facetCount = 1000)
        {
            // Defaults ask for the CountryISO facet with facetCount=1000, and an empty ultimateId
            // leaves "ultimateId=" blank.
            var url = "api/countries?ultimateId=" + ultimateId +
                                string.Format("&rows={0}&fctFields={1}&facetCount={2}",
                                      rows,
                                      fctFields,
                                      facetCount);

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
            {
                return await MakeRequest<SearchApiResponse<List<UltimateResponse>>>(requestMessage);
            }
        }

        public async Task<IHttpActionResult> GetSearchIndexDocumentsForAllRegions(string index, string filter, string facets = null, int? topRows = null)
        {
            // The path keeps the literal "{index}" text and the index is sent as a query
            // parameter; a null topRows or facets leaves its value empty.
            var url = "api/GetSearchIndexDocumentsForAllRegions/{index}" + "?index=" + index + "&filter=" + filter + "&facets=" + facets + "&topRows=" + topRows;

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
            {
                // Returns the negotiated result, with the documents read as a list of dynamic
                // values.
                return  await MakeNegotiatedRequest<List<dynamic>>(requestMessage);
            }
        }

        public async Task<List<Document>> GetSearchIndexDocuments(string index, string filter, string facets = null, int? topRows = null)
        {
            var url = "api/GetSearchIndexDocuments/{index}" + "?index=" + index + "&filter=" + filter + "&facets=" + facets + "&topRows=" + topRows;

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
            {
                // Deserializes into Azure Search Document objects, which map field names to
                // values.
                return await MakeRequest<List<Document>>(requestMessage);
            }
        }

        public async Task<ApiResponse<List<ProductData>>> GetAllAvailableProducts()
        {
            var url = "api/GetAllAvailableProducts";

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
            {
                return await MakeRequest<ApiResponse<List<ProductData>>>(requestMessage);
            }
        }

        public async Task<HttpResponseMessage> GetPBAProducts(string ultimateSAPId = null, string usageCountryISO = null)
        {
            // Null arguments leave "ultimateSAPId=" and "usageCountryIso=" empty.
            var url = "api/ProjectBasedAccountingProducts?ultimateSAPId=" + ultimateSAPId + "&usageCountryIso=" + usageCountryISO;

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
            {
                // Like the v3 securables call, hands the raw response to the caller and rethrows
                // failures wrapped in an AggregateException.
                return await MakeRequest(requestMessage).ContinueWith(task => { return task.Result; });
            }
        }

        public async Task<ApiResponse<UltimateResponse>> GetGarsaviaShared(int productId, string featureString, Guid userIdl)
        {
            // The Guid goes out under the parameter name "userIdl" in its default hyphenated
            // format, and the int productId in plain decimal form.
            var url = "api/GarsaviaShared" +
                string.Format("?productId={0}&featureString={1}&userIdl={2}",
                      productId,
                      featureString,
                      userIdl);

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
            {
                return await MakeRequest<ApiResponse<UltimateResponse>>(requestMessage);
            }
        }
    }
}
