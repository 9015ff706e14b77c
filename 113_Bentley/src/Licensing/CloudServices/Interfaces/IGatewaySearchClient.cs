/*
 * Declares argument-free asynchronous lookups of ultimate contract info, user info and the
 * products available to the user.
 */
using Bentley.Entitlement.ContractEntities;
using Bentley.Entitlement.Gateway.Client;
using System.Net.Http;
using System.Threading.Tasks;

namespace Bentley.Licensing.CloudServices.Interfaces
{
    public interface IGatewaySearchClient
    {
        Task<ContractInfo> GetUltimateEntitlementInformation();
        Task<UserInfo> GetUserEntitlementInformation();

        Task<System.Collections.Generic.IEnumerable<ProductInfo>> GetProductsAvailableToUser();
    }
}
