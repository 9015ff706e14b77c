/*
 * Extends the admin entitlement contract with three asynchronous queries. Two of them return lists
 * of qualifier overrides or user securables and take an optional usage country and ultimate SAP
 * id. The third returns product checkout info for a request object.
 */
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Bentley.Entitlement.ApiContracts;
using Bentley.Entitlement.ApiContracts.Search;
using Bentley.Entitlement.PolicyEntities;
using Common.Logging;
using Common.Logging.Configuration;
using Newtonsoft.Json;
using Policy = Bentley.Entitlement.PolicyEntities.Policy;
using Bentley.Entitlement.ContractEntities;
using Bentley.Entitlement.Gateway.Client;
using System.Net.Http;

namespace Bentley.Entitlement.Gateway.Client
{
    /// <summary>
    /// Implementers must also supply every member of IAdminEntitlementController.
    /// </summary>
    public interface ILegacyClient : IAdminEntitlementController
    {
        /// <summary>
        /// Both arguments default to null, so callers may omit either or both.
        /// </summary>
        Task<List<Bentley.Entitlement.ApiContracts.Search.LegacyResponse.Response.Doc.QualifierOverrideGet>> GetQualifierOverride_V3(string usageCountryISO = null, long? ultimateSAPId = null);
        /// <summary>
        /// includePractitioner defaults to false unless the caller passes true.
        /// </summary>
        Task<List<Bentley.Entitlement.ApiContracts.Search.LegacyResponse.Response.ImsDoc.SecurableEntitlement>> GetUserSecurables_V3(string usageCountryISO = null, long? ultimateSAPId = null, bool includePractitioner = false);
        Task<List<ProductCheckoutInfo>> GetProductCheckoutInfo(ProductCheckoutInfoRequest productCheckoutInfoRequest);
    }
}
