/*
 * Declares an asynchronous facade that checks entitlement, with or without restrictions. It also
 * answers activation key questions: lookup, whether the key is serviced, its licensing mode and
 * its available products.
 */
using Bentley.SelectServer.SES.ApiContracts;
using System.Threading.Tasks;

namespace Bentley.Licensing.CloudServices.Interfaces
{
    public interface IFacadeClient
    {
        Task<EntitlementCheckResponse> CheckEntitlementAsync(EntitlementCheckRequestData requestData);
        Task<EntitlementCheckWithRestrictionsResponse> CheckEntitlementWithRestrictionsAsync(EntitlementCheckWithRestrictionsRequestData requestData);
        Task<KeyLookupResponse> ActivationKeyLookupAsync(string activationKey);
        /// <summary>
        /// Batch form of ActivationKeyLookupAsync: it takes an array of keys and returns a list of
        /// responses.
        /// </summary>
        Task<System.Collections.Generic.List<KeyLookupResponse>> BulkActivationKeyLookupAsync(string[] activationKeys);
        Task<IsServicedResponse> IsKeyServicedAsync(string activationKey);
        Task<LicensingModeResponse> GetLicensingModeAsync(string activationKey);
        Task<AllAvailableProductsResponse> GetAllAvailableProductsAsync(string activationKey);
    }
}
