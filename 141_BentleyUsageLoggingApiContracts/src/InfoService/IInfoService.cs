namespace Bentley.UsageLogging.ApiContracts.InfoService
{

    using System.Threading.Tasks;
    using Bentley.UsageLogging.ApiContracts.Common;
    using System.Collections.Generic;
    using System.Net.Http;

    /// <summary>
    /// An enumeration over the different states a product can be in regarding certification.
    /// </summary>
    public enum CertificationStatus
    {
        /// <summary>
        /// This value indicates that a product has not (yet) been certified for use.
        /// </summary>
        NotCertified = 0,

        /// <summary>
        /// This value indicates that a product has been certified for use.
        /// </summary>
        Certified,

        /// <summary>
        /// This value indicates that a product is pre-certification and,
        /// therefore, should only be accessible to a restricted audience.
        /// </summary>
        PreCertification,

        /// <summary>
        /// This value indicates that a product has been blocked and should
        /// never be accessible.
        /// </summary>
        Blocked
    }

    /// <summary>
    /// Contract defining the WebAPI Service used to retrieve Info from the usage recording service.
    /// </summary>
    public interface IInfoService
    {
        /// <summary>
        /// Gets a list of master products by product Id.
        /// </summary>
        /// <param name="id">The product id of the selected product.</param>
        /// <param name="continuoustoken">The continuous token to get next 1k records. If not valid product Id pass string.empty.</param>
        /// <returns>List of selected product details with its continuous token.</returns>
        Task<PagingWebApiResult<List<ProductsTableResponse>>> ProductsById(string id, string continuoustoken);

        /// <summary>
        /// Retrieves the association between products and master products.
        /// </summary>
        /// <returns>A list of all the products and their master products..</returns>
        Task<PagingWebApiResult<List<MasterChildProductsTableResponse>>> MasterChildProductsTable();

        /// <summary>
        /// Gets the products table based on parent product id.
        /// </summary>
        /// <param name="parentProductId">The default value is set to empty string i.e. {string.Empty} parameter in WebApi</param>
        /// <returns>A list of all the products and their master products.</returns>
        Task<PagingWebApiResult<List<MasterChildProductsTableResponse>>> MasterChildProductsTable(string parentProductId);

        /// <summary>
        /// Takes the name of licensing key and returns info of the entitled products that it gives access to
        /// </summary>
        /// <returns>ACList of Entitled Products</returns>
        Task<ApiResponseResult<AccessKeyEntitlements, ApiResponseStatus>> GetAccessKeyProducts();

        /// <summary>
        ///  Takes the name of licensing key and returns info of the entitled products that it gives access to
        /// </summary>
        /// <param name="ultimate">Bentley customer identifier. Defaults to EmptyString. ULT ID</param>
        /// <param name="country">Bentley Customer's Country. (Example: USA, UK, Switzerland). Defaults to EmptyString.</param>
        /// <returns>A list of Entitlements - See <see cref="AccessKeyEntitlements"/> </returns>
        Task<ApiResponseResult<AccessKeyEntitlements, ApiResponseStatus>> GetAccessKeyProductsByUltimate(string ultimate, string country);

        /// <summary>
        /// Gets a list of master products.
        /// </summary>
        /// <param name="continuoustoken">The continuous token to get next 1k records</param>
        /// <returns>List of master products with its continuous token.</returns>
        Task<PagingWebApiResult<List<ProductsTableResponse>>> Products(string continuoustoken);

        /// <summary>
        /// Gets the usages of products for a particular student specified by his imsid.
        /// </summary>
        /// <param name="id">  ims id of the student</param>
        /// <param name="continuoustoken">The continuous token to get next 1k records.</param>
        /// <returns>List of students usages by Ims Id with its continuous token.</returns>
        Task<PagingWebApiResult<List<UserUsageResponse>>> StudentProductUsageByImsId(string id, string continuoustoken = "");

        /// <summary>
        /// Takes the name of licensing key and returns info of the entitled products that it gives access to
        /// </summary>
        /// <returns>A list of acconts with user information</returns>
        Task<ApiResponseResult<List<EntitlementAccountSummaryResponse>, ApiResponseStatus>> AccountInfo(string searchstring);

        /// <summary>
        /// gets the feature ids for the particular productid
        /// </summary>
        /// <param name="id">string product id</param>
        /// <param name="continuoustoken">The continuous token to get next 1k records.</param>
        /// <returns>List of featurelnames by Product Id with its continuous token.</returns>
        Task<PagingWebApiResult<List<FeatureIdsResponse>>> FeaturesById(string id, string continuoustoken);

        /// <summary>
        /// Gets the feature Ids.
        /// </summary>
        /// <param name="continuoustoken">The continuous token to get next 1k records.</param>
        /// <returns>List of all featurenames with its continuous token.</returns>
        Task<PagingWebApiResult<List<FeatureIdsResponse>>> Features(string continuoustoken);

        /// <summary>
        /// gets all the feature strings
        /// </summary>
        /// <returns>List of all featurestrings.</returns>
        Task<PagingWebApiResult<List<FeatureStringsResponse>>> FeatureStrings();

        /// <summary>
        /// gets the feature strings for the particular productid
        /// </summary>
        /// <param name="id">string product id</param>
        /// <returns>List of featurestrings.</returns>
        Task<PagingWebApiResult<List<FeatureStringsResponse>>> FeatureStringsById(string id);

        /// <summary>
        /// Return the country where Ultimate is active. In case an Ultimate is active in multiple countries it will return the country where the Ultimate has the best discount
        /// </summary>
        Task<PagingWebApiResult<string>> BestCountryByUltimate(string ultimateId);

        /// <summary>
        ///  Takes an Ultimate and a Country ISO and returns back a list of ranked products by the Number of usages on the past 30 days
        /// </summary>
        Task<ApiResponseResult<List<MostUsedProductsRankingByUltimateCountryResponse>, ApiResponseStatus>> MostUsedProductsRankingByUltimateCountry(string ultimateId, string countryIso, int take = 0);


        /// <summary>
        ///  Post a list of application information with the logEntries Time range
        /// </summary>
        /// <param name="activityInfo">list of ActivityDiagnosticInfo</param>
        /// <returns>Boolean with acknowledge flag.</returns>
        Task<bool> PostDiagnosticInfo(List<ActivityDiagnosticInfo> activityInfo);

        /// <summary>
        /// Verifies if a user (by IMS ID) has admin rights in the usage logging service.
        /// </summary>
        /// <returns>A task.</returns>
        Task<bool> IsUserAdmin();

        /// <summary>
        /// Takes the UltimateId and returns Activation Keys/Identifiers associated with the Ultimate account. Service will use IMS Id from Token to verify if user has access to view activation keys
        /// </summary>
        /// <param name="ultimateId">ULT Id.</param>
        /// <returns>list of Activation Keys/Identifiers</returns>
        Task<ApiResponseResult<IEnumerable<ActivationKey>, ApiResponseStatus>> GetActivationKeysByUltimate(long ultimateId);

        /// <summary>
        /// InfoService Ping
        /// </summary>
        /// <returns>
        /// Pong in form of string
        /// </returns>
        HttpResponseMessage InfoServicePing();
    }
}
