/*
 * Declares the admin entitlement controller's request-status lookup and ping.
 */
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;

namespace Bentley.Entitlement.ApiContracts.Search
{
    public interface IAdminEntitlementController
    {
        Task<IHttpActionResult> GetRequestStatus(string requestId);

        /// <summary>
        /// Synchronous, unlike GetRequestStatus, and returns a raw HTTP response.
        /// </summary>
        HttpResponseMessage EntitlementServicePing();
    }
}
