namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Bentley.UsageLogging.ApiContracts.Common;

    /// <summary>
    /// Overage alert acknowledgement and lookups of concurrent machines.
    /// </summary>
    public interface IAlertingNotificationServiceClient
    {
        /// <summary>
        /// Because of the staggered nature of overage alerts and the various ways a user could be overlimit, there is no need to include feature string, product, version
        /// This will check all viable overage alert record (by most recent) to determine if the users
        /// is still overlimit and whether or not to block the user from using the product. This can be anything like: 
        /// A desktop application overage run that considers the user blocked, will block the user for concurrent checkout products as well
        /// An overage alert alert for Web usage will be subject to the block rules on the website, but not the desktop.
        /// The AcknowledgeAlert response action will be decided upon by the following criteria
        /// 
        /// 1. Success/Blocked
        /// 2. The desired user action (cancel, accept, block)
        /// </summary>
        /// <param name="request"></param>
        Task<AcknowledgeAlertResponse> AcknowledgeOverageAlertAsync(AcknowledgeAlertRequest request);

        /// <summary>
        /// This is just a wrapper that exposes the above method with an access key. remoteSID is optional and included here since it's only business specific and not applicable to ulm.
        /// </summary>
        Task<AccessKeyResponse<AcknowledgeAlertResponse>> AcknowledgeOverageAlertAsync(string accessKey, AcknowledgeAlertRequest request, string remoteSid = null);

        /// <summary>
        /// Gets a list of concurrent machines for all the products in use for this ultimateId
        /// </summary>
        /// <param name="ultimateId"></param>
        /// <returns></returns>
        Task<ApiResponseResult<IList<ConcurrentMachineRecordResponse>, ApiResponseStatus>> GetMachinesForUltimate(long ultimateId);

        /// <summary>
        /// Get the key from table storage.
        /// </summary>
        /// <param name="ultimateId"></param>
        /// <returns></returns>
        Task<ApiResponseResult<IEnumerable<string>, ApiResponseStatus>> GetMachineKeysForUltimate(long ultimateId);

        /// <summary>
        /// Get the machine from table storage.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        Task<ApiResponseResult<ConcurrentMachineRecords, ApiResponseStatus>> GetMachinesByKey(string key);

        /// <summary>
        /// Gets a list of concurrent machines for all the products in use for given list of keys
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        Task<ApiResponseResult<ConcurrentMachineListWithKey[], ApiResponseStatus>> GetMachinesByMultipleKeys(string[] keys);
    }
}
