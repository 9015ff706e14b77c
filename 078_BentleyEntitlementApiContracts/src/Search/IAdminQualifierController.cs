/*
 * Declares the admin qualifier controller: a status lookup, a ping, and V3 and V4 variants of
 * qualifier override, custom message update and reset, and override deletion.
 */
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using Bentley.Entitlement.PolicyEntities;

namespace Bentley.Entitlement.ApiContracts.Search
{
    public interface IAdminQualifierController
    {
        Task<IHttpActionResult> GetRequestStatus(string requestId);

        HttpResponseMessage EntitlementServicePing();

        /// <summary>
        /// The V3 methods take the ultimate-scoped request types, while the V4 methods below take
        /// V4 request types. Every body is bound from the request via FromBody.
        /// </summary>
        Task<IHttpActionResult> QualifierOverrideV3([FromBody] PrincipalSecurableQualifierUltimateRequestData requestData);

        Task<IHttpActionResult> UpdateCustomMessageV3([FromBody] UpdateQualifierUltimateCustomMessages requestData);

        Task<IHttpActionResult> ResetCustomMessageV3([FromBody] ResetQualifierUltimateCustomMessage requestData);

        Task<IHttpActionResult> DeleteQualifierOverrideV3([FromBody] DeleteQualifierOverrideUltimateRequestData requestData);

        /// <summary>
        /// Each V3 operation has a V4 counterpart with the same action but a different request
        /// type.
        /// </summary>
        Task<IHttpActionResult> QualifierOverrideV4([FromBody] PrincipalSecurableQualifierRequestDataV4 requestData);

        Task<IHttpActionResult> UpdateCustomMessageV4([FromBody] UpdateQualifierCustomMessagesV4 requestData);

        Task<IHttpActionResult> ResetCustomMessageV4([FromBody] ResetQualifierCustomMessageV4 requestData);

        Task<IHttpActionResult> DeleteQualifierOverrideV4([FromBody] DeleteQualifierOverrideRequestDataV4 requestData);
    }
}
