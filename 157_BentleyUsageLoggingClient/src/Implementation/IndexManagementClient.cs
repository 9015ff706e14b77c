using Bentley.UsageLogging.ApiContracts.IndexManagement;
using System;
using System.IdentityModel.Tokens;
using System.Net.Http;
using System.Threading.Tasks;
using Common.Logging;

namespace Bentley.UsageLogging.Client.Implementation
{
    /// <summary>
    /// Client Implementation for the ULAS IndexManagement Rest Service.
    /// </summary>
    internal class IndexManagementClient : BaseClient, IIndexManagementClient
    {
        /// <summary>
        /// Constructor for the ULAS IndexManagement Client.
        /// </summary>
        /// <param name="buddiKey">Buddi information key.</param>
        /// <param name="options">Client options.</param>
        /// <param name="token">The security token. Can be an SCIM token for S2S API calls, or an IMS SAML Token for regular user API calls.  See <code>SamlTokenHelper.GetSaml</code> or SCIMTokenHelper.GetScimToken for more info.</param>
        /// <param name="logger">The logging adaptor.</param>
        public IndexManagementClient(string buddiKey, IUlasClientOptions options, SecurityToken token, ILog logger = null)
            : base(buddiKey, options, token, logger) { }
        /// <summary>
        /// Constructor for the ULAS IndexManagement Client.
        /// </summary>
        /// <param name="buddiKey">Buddi information key.</param>
        /// <param name="options">Client options.</param>
        /// <param name="authData">The AuthData object holds the OAuth token.  Can be an SCIM token for S2S API calls, or an IMS SAML Token for regular user API calls.  See <code>SamlTokenHelper.GetSaml</code> or SCIMTokenHelper.GetScimToken for more info.</param>
        /// <param name="logger">The logging adaptor.</param>
        public IndexManagementClient(string buddiKey, IUlasClientOptions options, AuthData authData, ILog logger = null)
            : base(buddiKey, options, authData, logger) { }

        #region IIndexManagementClient Methods

        /// <summary>
        /// Runs the indexer with the specified name.
        /// </summary>
        /// <param name="indexerName">Indexer name.</param>
        /// <returns>Result of the asynchronous operation.</returns> 
        public async Task<HttpResponseMessage> RunIndexer(string indexerName)
        {
            // Logged before validation, so a call with a bad name still leaves a trace in the
            // debug log.
            Logger.Debug("Running indexer");

            try
            {
                // The indexer name is checked before any request is built. On failure the
                // exception is logged and then rethrown unchanged, so callers still see the
                // original argument exception.
                ArgumentChecker.CheckIfNotEmpty(indexerName, "indexerName", false);
            }
            catch (Exception ex)
            {
                Logger.Error("Argument exception occurred: " + ex.FormatException(false));
                throw;
            }

            // The name is substituted as-is, without URL encoding. A name containing '/' or '?'
            // therefore changes the shape of the path rather than staying one segment.
            var path = "indexers/{indexerName}/run".Replace("{indexerName}", indexerName);
            // Awaiting inside the using block keeps the request alive until MakeRequest has
            // finished with it. Returning the task without awaiting would dispose the request
            // while it may still be in use.
            using (var req = new HttpRequestMessage(HttpMethod.Post, path))
            {
                // The caller receives the raw HttpResponseMessage and is responsible for disposing
                // it.
                return await MakeRequest<HttpResponseMessage>(req);
            }
        }

        /// <summary>
        /// Gets the statistics for the index with the specified name.
        /// </summary>
        /// <param name="indexName">Index name.</param>
        /// <returns>Result of the asynchronous operation containing index statistics (document count and storage size).</returns>          
        public async Task<IndexStatistics> GetIndexStatistics(string indexName)
        {
            Logger.Debug("Getting index statistics");

            try
            {
                ArgumentChecker.CheckIfNotEmpty(indexName, "indexName", false);
            }
            catch (Exception ex)
            {
                Logger.Error("Argument exception occurred: " + ex.FormatException(false));
                throw;
            }

            // The index name goes into the path unencoded, just as in RunIndexer.
            var path = "indexes/{indexName}".Replace("{indexName}", indexName);

            using (var req = new HttpRequestMessage(HttpMethod.Get, path))
            {
                return await MakeRequest<IndexStatistics>(req);
                
            }
        }

        /// <summary>
        /// Gets the most recent orchestration and time-based trigger statistics for the specified indexer.
        /// </summary>
        /// <param name="indexerName">The name of the indexer for which the orchestration and trigger statistics are sought.</param>
        /// <param name="maxExecutionHistories">The upper limit of historical execution records returned by the API; defaults to 10.</param>
        /// <returns>Result of the asynchronous operation containing orchestration and trigger statistics for the specified indexer.</returns> 
        public async Task<IndexerExecutionInfoResult> GetIndexerStatistics(string indexerName, int maxExecutionHistories = 10)
        {
            Logger.Debug("Getting indexer statistics");

            try
            {
                ArgumentChecker.CheckIfNotEmpty(indexerName, "indexerName", false);
            }
            catch (Exception ex)
            {
                // Same validate, log and rethrow pattern as the other methods.
                Logger.Error("Argument exception occurred" + ex.FormatException(false));
                throw;
            }

            // Both route tokens are filled in textually. For example, "idx" with the default of 10
            // gives "indexers/idx/10". The count is not range-checked, so zero or a negative value
            // is sent as written.
            var path = "indexers/{indexerName}/{maxExecutionHistories:int?}".Replace("{indexerName}", indexerName).Replace("{maxExecutionHistories:int?}", maxExecutionHistories.ToString());

            using (var req = new HttpRequestMessage(HttpMethod.Get, path))
            {
                return await MakeRequest<IndexerExecutionInfoResult>(req);
            }
        }

        /// <summary>
        /// This synchronous interface form runs the async ping on a thread-pool thread and blocks
        /// for the result. Doing so keeps the await from trying to resume on a caller's
        /// synchronization context that is itself blocked waiting here.
        /// </summary>
        HttpResponseMessage IIndexManagementClient.IndexManagementServicePing()
        {
            return Task.Run(async () => { return await IndexManagementServicePing(); }).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Pings the Index Management Rest Service.
        /// </summary>
        /// <returns>Returns an HttpResponseMessage, or null if the request failed.</returns>
        public async Task<HttpResponseMessage> IndexManagementServicePing()
        {
            Logger.Debug("Index Management ping");
            // Unlike the other calls, the ping never throws. Any failure, including transport
            // errors, is logged and turned into a null result, so callers must check for null.
            try
            {
                // HEAD asks only for status and headers, so the check carries no response body.
                using (var req = new HttpRequestMessage(HttpMethod.Head, "ping"))
                {
                    return await MakeRequest(req);
                }
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("Ping error: {0}", ex.FormatException(false));
                return null;
            }
        }
        #endregion
    }
}
