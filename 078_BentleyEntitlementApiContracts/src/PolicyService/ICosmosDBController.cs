/*
 * Declares the contract for reading, upserting and deleting Cosmos DB documents. It also offers
 * three ways to delete trial-entitlement documents: by a list of principals, by product, or by one
 * product for one user.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using Bentley.Entitlement.PolicyEntities;

namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    public interface ICosmosDBController
    {
        /// <summary>
        /// Get and Delete take the same CosmosDbRequestData, while Upsert takes its own request
        /// type. All three return a raw HttpResponseMessage.
        /// </summary>
        Task<HttpResponseMessage> GetDocumentsFromCosmosDb(CosmosDbRequestData requestData);

        Task<HttpResponseMessage> UpsertDocumentsInCosmosDb(CosmosDbUpsertRequestData requestData);

        Task<HttpResponseMessage> DeleteDocumentsFromCosmosDb(CosmosDbRequestData requestData);

        /// <summary>
        /// The trial-entitlement deletions report their outcome as a bool result paired with an
        /// ApiResponseStatus, not as an HTTP response.
        /// </summary>
        Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteDocumentsFromCosmosDbTrialEntitlement(List<string> principalIds);

        Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteDocumentsFromCosmosDbTrialEntitlementByProductId(int productId);

        Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteDocumentsFromCosmosDbTrialEntitlementByProductIdAndUser(int productId, string principalId);
    }
}
