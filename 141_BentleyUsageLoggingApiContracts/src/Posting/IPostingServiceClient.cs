namespace Bentley.UsageLogging.ApiContracts.Posting
{
    using System.Net.Http;
    using System.Threading.Tasks;
    using Bentley.UsageLogging.ApiContracts.Common;

    /// <summary>
    /// Posting service client.
    /// </summary>
    public interface IPostingServiceClient
    {
        /// <summary>
        /// Posts the client log data.
        /// </summary>
        /// <param name="logData">Posting data.</param>
        /// <returns>
        /// Returns LogPosting Response (Supported as of 11.2016).
        /// </returns>
        Task<LogPostingResponse> PostClientLogAsync(UsageLogEntry logData);

        /// <summary>
        /// Posts client log data confirming over access key.
        /// </summary>
        /// <param name="usageLogBatch">The usage log batch.</param>
        /// <returns>
        /// AccessKeyLogPostingResponse.
        /// </returns>
        Task<AccessKeyLogPostingResponse> PostClientLogAsync(AccessKeyUsageLogEntry[] usageLogBatch);

        /// <summary>
        /// Posts a batch of client logs.
        /// </summary>
        /// <remarks>
        /// Client applications accumulate log data and post on a periodic basis as connectivity is reestablished.
        /// This call supports high performance posting of the batch where each individual log posting may or may not contain the same
        /// request ID.
        /// </remarks>
        /// <param name="usageLogBatch">Each batch is posted with trace/correlation IDs, name/sid and a check sum.</param>
        /// <returns>Ids of each log posting that failed or will be retried.</returns>
        Task<BatchLogPostingResponse> PostClientBatchLogAsync(UsageLogEntry[] usageLogBatch);

        /// <summary>
        /// Posts a batch of client logs.
        /// </summary>
        /// <param name="usageLogBatch">Each batch is posted with trace/correlation IDs, name/sid and a check sum.</param>
        /// <returns>
        /// Returns LogPosting Response (Supported as of 11.2016). This method is added as a replacement for PostClientBatchLogAsync, which will be deprecated.
        ///  Usage summary can be tracked by both response but containes additional information.
        /// </returns>
        Task<LogPostingResponse> PostClientLogAsync(UsageLogEntry[] usageLogBatch);

        /// <summary>
        /// Posts the client log with Access Key authenticated by an Ultimate Customer
        /// </summary>
        /// <remarks>Post single usage log with product key for authorization.</remarks>
        /// <param name="logData">Usage log data to be stored.</param>
        /// <param name="accessKey">key to query a verification service.</param>
        /// <param name="remoteSid">Base64 encoded string of the serialized SID</param>
        /// <param name="disableImsIdValidation">true to skip IMSId validation</param>
        /// <returns>access key response.</returns>
        Task<AccessKeyLogPostingResponse> PostClientLogAsync(UsageLogEntry logData, string accessKey, string remoteSid = null, bool disableImsIdValidation = false);

        /// <summary>
        /// Track feature usage information.
        /// </summary>
        /// <remarks>
        /// Performs an upsert. If document exists, checks that the revision (_rev) is up to date with the passed data.
        ///  If document doesn't exist (_rev == null) it inserts a new doc. For multiple feature log entries only client host info will be validated.
        /// </remarks>
        /// <param name="featureUsageData">Feature log entries to track.</param>
        /// <returns>The asynchronous task.</returns>
        Task<LogPostingResponse> TrackFeatureUsage(FeatureLogEntry[] featureUsageData);

        /// <summary>
        /// Tracks the feature usage.
        /// </summary>
        /// <param name="featureUsageData">The feature usage data.</param>
        /// <param name="accessKey">The access key.</param>
        /// <param name="remoteSid">Base64 encoded string of the serialized SID</param>
        /// <param name="disableImsIdValidation">true to skip IMSId validation</param>
        /// <returns>
        /// access key response.
        /// </returns>
        Task<AccessKeyLogPostingResponse> TrackFeatureUsage(FeatureLogEntry[] featureUsageData, string accessKey, string remoteSid = null, bool disableImsIdValidation = false);

        /// <summary>
        /// Stops the (perhaps) active "machine" usage.
        /// </summary>
        /// <param name="ultimateId">The ultimate identifier.</param>
        /// <param name="country">The country.</param>
        /// <param name="productId">The product identifier.</param>
        /// <param name="machineName">The machine name.</param>
        /// <returns>A task with an ApiResponse.</returns>
        Task<ApiResponse> StopMachineUsage(long ultimateId, string country, int productId, string machineName);

        /// <summary>
        /// Stops the (perhaps) active feature ("machine") usage.
        /// </summary>
        /// <param name="ultimateId">The ultimate identifier.</param>
        /// <param name="country">The country.</param>
        /// <param name="productId">The product identifier.</param>
        /// <param name="featureString">The feature.</param>
        /// <param name="machineName">Name of the machine.</param>
        /// <returns>A task with an ApiResponse.</returns>
        Task<ApiResponse> StopMachineUsage(long ultimateId, string country, int productId, string featureString, string machineName);

        /// <summary>
        /// PostingService Ping
        /// </summary>
        /// <param name="useHead">set false to use GET</param>
        /// <returns>
        /// Pong in form of string
        /// </returns>
        HttpResponseMessage PostingServicePing(bool useHead = true);
    }
}
