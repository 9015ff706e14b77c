using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Web.Http;
using Bentley.UsageLogging.ApiContracts.Common;

namespace Bentley.UsageLogging.ApiContracts.AccessKey
{
    using System.Collections.Generic;

    using Bentley.UsageLogging.ApiContracts.Common;

    /// <summary>
    /// Contract for the access key service; every call except the ping wraps its data in
    /// ApiResponseResult with an ApiResponseStatus code.
    /// </summary>
    public interface IAccessKeyServiceClient
    {
        /// <summary>
        /// Create an access key for the passed user and country
        /// </summary>
        Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> GenerateAccessKey(AccessKeyRequest request);

        /// <summary>
        /// Creates an access key on the behalf of an already existing access key.
        /// This is intended for use by administrators creating access keys on behalf of a real ultimate used/country.
        /// </summary>
        /// <returns></returns>
        Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> GenerateAccessKeyOnBehalfOf(AccessKeyRequest request);

        /// <summary>
        /// Update the an access key for the passed user and country
        /// </summary>
        Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> UpdateAccessKey(AccessKeyUpdateRequest updateRequest);

        /// <summary>
        /// Delete an access key if it exists
        /// Note, this is a hard delete from the database based on the lookup parameters
        /// Either use GetAccessKey() to find records prior to calling delete and do the deletes based on count
        /// or implement the interface to have a better return value if more than one delete occurs.
        /// </summary>
        Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteAccessKey(AccessKeyLookupRequest lookupRequest);

        /// <summary>
        /// Delete all access keys for the passed ultimate id regardless of client.
        /// NOTE: This API should only be used from SAPI, as all ultimate user administrators should have many access keys.
        /// </summary>
        /// <param name="ultimateId">Ultimate Id for access key lookup</param>
        /// <param name="countryIso">Country for access key lookup</param>
        Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteAccessKeyForUltimate(long ultimateId, string countryIso);

        /// <summary>
        /// Gets the access key for the given params
        /// </summary>
        /// <returns>actual access key records that match the request</returns>
        Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> GetAccessKey(AccessKeyLookupRequest lookupRequest);

        /// <summary>
        /// Gets all access key records for the specified ultimate.
        /// </summary>
        /// <returns>All access keys for the ultimate in order descending by last used (latest first).</returns>
        Task<ApiResponseResult<List<AccessKeyDetailedResponse>, ApiResponseStatus>> GetAllAccessKeysForUltimate(long ultimateId, string countryIso);

        /// <summary>
        /// Get information from the passed access key
        /// </summary>
        Task<ApiResponseResult<AccessKeyResponse, ApiResponseStatus>> GetInfoFromAccessKey(AccessKeyInfoRequest requestInfo);

        /// <summary>
        /// Gets up to 'take' number of AccessKeys which have an ExpiresOn date earlier than current date/time.
        /// </summary>
        /// <param name="skip">(required) Number of expired records to skip</param>
        /// <param name="take">(required) Number of expired records to retrieve</param>
        /// <returns></returns>
        Task<ApiResponseResult<IEnumerable<AccessKeyDetailedResponse>, ApiResponseStatus>> GetExpiredAccessKeys(int skip, int take);

        /// <summary>
        /// Deletes AccessKeys which have an ExpiresOn date earlier than current date/time and have now click through usages on record.
        /// </summary>
        Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteExpiredAccessKeys();

        /// <summary>
        /// Test the connection to a specific AccessKey service host, independent of the proxy host that this client is using.
        /// </summary>
        HttpResponseMessage AccessKeyServicePing();
    }
}
