using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Web.Http;
using Bentley.UsageLogging.ApiContracts.Common;
using Bentley.SelectServer.SES.ApiContracts;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    /// <summary>
    /// Values are ordered so that zero is success, negative is failure and positive values are
    /// still running.
    /// </summary>
    public enum BulkCheckoutState
    {
        Queued = 2,
        InProgress = 1,
        Success = 0,
        Failure = -1,
    }

    /// <summary>
    /// Zero for success and negative for failure.
    /// </summary>
    public enum CheckoutRequestStatus
    {
        Success = 0,
        Failure = -1
    }

    /// <summary>
    /// Checkout, check-in and export operations. Methods ending in SS are the Select Server gateway
    /// flows.
    /// </summary>
    public interface ICheckoutServiceClient
    {
        /// <summary>
        /// Triggers an export of checkout data. This is a job that's triggered on an Azure function for security.
        /// </summary>
        Task<string> TriggerExport();

        /// <summary>
        /// Requests whether or not an export is enabled. Should be used before calling TriggerExport()
        /// </summary>
        Task<bool> GetIsEnabled(long ultimateId, string countryIso);

        /// <summary>
        /// Requests the available Products for the user's license AND the requested machinename
        /// </summary>
        /// <param name="ultimateId">Ultimate ID of the User</param>
        /// <param name="machineName">Name of the machine the product is trying to be checked out on.</param>
        /// <param name="includeRestrictions">Indicates whether or not we should return "restriction" products (ALPHA/BETA/SPECIALLY_MADE)</param>
        Task<IEnumerable<AvailableCheckoutResponse>> GetUserProductsAvailableForCheckout(long ultimateId, string machineName = "", bool includeRestrictions = true);

        /// <summary>
        /// Triggers an active checkout export. This is a job that's triggered on an Azure function for security.
        /// </summary>
        Task<string> TriggerActiveCheckoutExport(ExportActiveCheckoutsRequest exportActiveCheckoutsRequest);

        /// <summary>
        /// Gets the available products for checkout based on an ultimate.  Usefull for checking out keys.
        /// </summary>
        /// <param name="ultimateId">Ultimate ID of the User</param>
        /// <param name="countryIso">Country ISO of the user (not usually necessary, as country is in the ult.user table)</param>
        /// <param name="includeRestrictions">Indicates whether or not we should return "restriction" products (ALPHA/BETA/SPECIALLY_MADE)</param>
        /// <param name="explodeChildren"></param>
        /// <param name="activationKey"></param>
        Task<IEnumerable<AvailableCheckoutResponse>> GetProductsAvailableForCheckoutByUltimate(long ultimateId, string countryIso, bool includeRestrictions = false, bool explodeChildren = false, string activationKey = null, bool includePractitioner = true);

        /// <summary>
        /// Get the available checkouts based on various parameters
        /// </summary>
        /// <param name="ultimateId">Ultimate ID of the Company</param>
        /// <param name="machineName">Machine Name to check for available checkouts</param>
        /// <param name="userName">Specific User to check for checkouts</param>
        /// <param name="countryIso">specific country to check for checkouts</param>
        /// <returns>Matching checkout records</returns>
        Task<IEnumerable<CheckoutRecordResponse>> GetCheckouts(long ultimateId, string machineName = null, string userName = null, string countryIso = null, string productId = null, string featureString = null, string policyId = null);

        /// <summary>
        /// Gets the active checkout information for the given ultimate
        /// </summary>
        Task<IEnumerable<CheckoutRecordResponse>> GetActiveCheckoutRecords(long ultimateId, string productId, string countryIso, string featureString, string machineName, string userName, string activationKey, bool convertNames, bool cappedPractitioner = false, string practitionerLicenseId = null, bool isGlobal = false);

        /// <summary>
        /// Checkout the requested product
        /// </summary>
        /// <param name="request">Checkout Request Information</param>
        Task<CheckoutResponse> Checkout(CheckoutRequest request);

        /// <summary>
        /// Checkout the requested product via SAPI gateway for Select Server
        /// </summary>
        /// <param name="request">Checkout Request Information</param>
        Task<CheckoutSSResponse> CheckoutSS(CheckoutSSRequest request);

        /// <summary>
        /// OEM Checkout
        /// Checks out the requested prod without regard to handling limits
        /// </summary>
        /// <param name="request">Checkout Request Information</param>
        Task<CheckoutResponse> CheckoutOem(CheckoutOemRequest request);

        /// <summary>
        /// Redownload Checkout Request
        /// This service will store the redownload to both 'last redownload date' and 'downloaded date'
        /// </summary>
        Task<CheckoutResponse> RedownloadCheckout(CheckoutRenewRequest request);

        /// <summary>
        /// Check out the requested product on behalf of another ultimate.
        /// </summary>
        Task<CheckoutResponse> CheckoutOnBehalfOf(CheckoutOnBehalfOfRequest request);

        /// <summary>
        /// Check out the requested list on behalf of another ultimate.
        /// </summary>
        Task<BulkCheckoutResponse> BulkCheckout(BulkCheckoutRequest bulkRequest);

        /// <summary>
        /// Get the job status for all jobs for an ultimate
        /// </summary>
        /// <param name="ultimateId"></param>
        /// <returns></returns>
        Task<BulkCheckoutStatusResponse> BulkCheckoutStatus(long ultimateId);

        /// <summary>
        /// Get the job status for a bulk checkout operation.
        /// </summary>
        Task<BulkCheckoutStatusResponse> BulkCheckoutStatusByJob(long ultimateId, Guid jobId);

        /// <summary>
        /// Get a SAS token for the bulk Checkout results store.
        /// </summary>
        Task<DownloadKeyResponse> GetBulkJobDownloadKey(DownloadKeyRequest requestData);

        /// <summary>
        /// Deletes a bulk checkout job if's status is not New/InProgress.
        /// </summary>
        Task<bool> DeleteBulkCheckoutJob(long ultimateId, Guid jobId);

        /// <summary>
        /// Check in the requested product
        /// </summary>
        /// <param name="request">Checkin Request Information</param>
        Task<ApiResponse> Checkin(CheckinRequest request);

        /// <summary>
        /// Check in the requested product with OBO
        /// </summary>
        /// <param name="request">Checkin OBO Request Information</param>
        Task<ApiResponse> CheckinOnBehalfOf(CheckinOnBehalfOfRequest request);

        /// <summary>
        /// Check in a given product on behalf of a user from the select server, and updates the details in SAPI DB
        /// </summary>
        Task<ApiResponse> CheckinSS(CheckinSSRequest request);

        /// <summary>
        /// Request the policy Id of the passed machine name.  This is used mostly for CheckinSS() flows.
        /// </summary>
        Task<CheckoutSSResponse> GetCheckedOutLicenseSS(string policyId);

        /// <summary>
        /// Stores the Checkout Information in the database
        /// </summary>
        /// <param name="request">Checkout Information For Select Server Request</param>
        Task<ApiResponse> StoreCheckoutInformationSS(StoreCheckoutInformationSSRequest request);

        /// <summary>
        /// Get Checkout Information by the machine name, product id, and version
        /// </summary>
        /// <param name="machineName">Name of Host Machine to Match</param>
        /// <param name="productId">ProductId to Match</param>
        /// <param name="version">Version to Match</param>
        Task<GetCheckoutInfoByHostNameResponse> GetCheckoutInfoByHostNameSS(string machineName, int productId, long version);

        /// <summary>
        /// Gets the Checkout information based on the given CheckoutId
        /// </summary>
        /// <param name="checkoutId">CheckoutId Information to Query</param>
        Task<GetCheckoutInfoResponse> GetCheckoutInfoSS(string checkoutId);

        /// <summary>
        /// Test the connection to a specific service host, independent of the proxy host that this client is using.
        /// </summary>
        HttpResponseMessage CheckoutServicePing();

        /// <summary>
        /// This is to clean up the checkouts that are checked out from the same host machine as the machine that is requesting checkout.
        /// The user is notfied and also given the option to clean up his own checkouts in the dialog that's displayed.
        /// </summary>
        Task<ApiResponse> CleanupCheckouts(long ultimateId);
        /// <summary>
        /// isGlobal is not a parameter here; isSelectServerGateway picks which flow the checkout id
        /// belongs to.
        /// </summary>
        Task<ApiResponse> CleanupCheckoutInformationByCheckoutId(string checkoutId, bool isSelectServerGateway);

        /// <summary>
        /// Using LINQ to get the most recent date from checkout date for the product
        /// Return null or nothing from LINQ if nothing found
        /// </summary>
        /// <param name="products"></param>
        /// <returns></returns>
        Task<GetMaxCheckoutDateForProductResponse> GetMaxCheckoutDateForProduct(List<Product> products);     
    }

    /// <summary>
    /// Paged version of GetCheckouts; an empty continuoustoken requests the first page.
    /// </summary>
    public interface ICheckoutServiceClientV2
    {
        /// <summary>
        /// When you need to use paging to get the list from result, use "GetCheckoutsWithPaging()"
        /// </summary>
        Task<PagingWebApiResult<IEnumerable<CheckoutRecordResponse>>> GetCheckoutsWithPaging(long ultimateId, string continuoustoken="");
    }

}
