using Bentley.UsageLogging.ApiContracts.Common;
using Bentley.UsageLogging.ApiContracts.LogProcessorSettings;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Bentley.UsageLogging.Client.Implementation
{
    /// <summary>
    /// LogProcessorSettings Client.
    /// </summary>
    internal class LogProcessorSettingsClient : BaseClient, ILogProcessorSettingsServiceClient
    {   
        /// <summary>
        /// Constructor for the ULAS LogProcessorSettings client.
        /// </summary>
        /// <param name="buddiKey">Buddi information key.</param>
        /// <param name="options">Client options.</param>
        /// <param name="token">The security token. Can be an SCIM token for S2S API calls, or an IMS SAML Token for regular user API calls.  See <code>SamlTokenHelper.GetSaml</code> or SCIMTokenHelper.GetScimToken for more info.</param>
        /// <param name="logger">The logging adaptor.</param>
        public LogProcessorSettingsClient(string buddiKey, IUlasClientOptions options, SecurityToken token, ILog logger = null)
            : base(buddiKey, options, token, logger) { }
        /// <summary>
        /// Constructor for the ULAS LogProcessorSettings client.
        /// </summary>
        /// <param name="buddiKey">Buddi information key.</param>
        /// <param name="options">Client options.</param>
        /// <param name="authData">The AuthData object holds the OAuth token.  Can be an SCIM token for S2S API calls, or an IMS SAML Token for regular user API calls.  See <code>SamlTokenHelper.GetSaml</code> or SCIMTokenHelper.GetScimToken for more info.</param>
        /// <param name="logger">The logging adaptor.</param>
        public LogProcessorSettingsClient(string buddiKey, IUlasClientOptions options, AuthData authData, ILog logger = null)
            : base(buddiKey, options, authData, logger) { }

        #region ILogProcessorSettingsServiceClient Methods

        /// <summary>
        /// Post to enqueue an Extraction job to the thread pool service.
        /// The Extraction job will fetch documents between start and end time from ADLS and insert them into SQL database.
        /// </summary>
        /// <param name="request">LogProcessorReprocessRequest.</param>
        /// <returns>Result of the asynchronous operation containing meta data of queued Extraction job.</returns>
        public async Task<LogProcessorReprocessResponse> ExtractionAsync(LogProcessorReprocessRequest request)
        {
            Logger.Debug("Posting Reprocess Extraction");
            string jsonString;

            // Only serialization failures are logged here. The argument exceptions thrown inside
            // this block propagate without a log entry.
            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("request");
                }
                // Both ends of the range must be set before the job is queued. No check is made
                // that the start date comes before the end date; the service receives the range as
                // given.
                ArgumentChecker.CheckIfDefault(request.StartDateZ, "LogProcessorReprocessRequest.StartDateZ");
                ArgumentChecker.CheckIfDefault(request.EndDateZ, "LogProcessorReprocessRequest.EndDateZ");
                // The request is serialized before the HTTP message is created, so a validation or
                // serialization failure never opens a request.
                jsonString = JsonConvert.SerializeObject(request);
            }
            catch (JsonSerializationException)
            {
                Logger.Error("Failed to serialize LogProcessorReprocessRequest");
                throw;
            }


            using (var req = new HttpRequestMessage(HttpMethod.Post, "extraction"))
            {
                // The body is UTF-8 JSON labelled with the shared JsonContentType. The service
                // expects this for deserializing the request contract.
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);
                // The returned RequestId is logged so a queued job can be correlated with the
                // service's records.
                var response = await MakeRequest<LogProcessorReprocessResponse>(req);
                Logger.DebugFormat("Finished posting reprocess extraction: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Post to enqueue an Extraction job to the thread pool service.
        /// The Extraction job will fetch documents between start and end time from ADLS, explode every interval per event and insert them into SQL database.
        /// </summary>
        /// <param name="request">LogProcessorReprocessRequest.</param>
        /// <returns>Result of the asynchronous operation containing meta data of queued Interval Explosion job.</returns>
        public async Task<LogProcessorReprocessResponse> IntervalExplosionAsync(LogProcessorReprocessRequest request)
        {
            Logger.Debug("Posting Reprocess Interval Explosion");

            string jsonString;

            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("request");
                }
                // The same range rules as ExtractionAsync apply. Only the route differs.
                ArgumentChecker.CheckIfDefault(request.StartDateZ, "LogProcessorReprocessRequest.StartDateZ");
                ArgumentChecker.CheckIfDefault(request.EndDateZ, "LogProcessorReprocessRequest.EndDateZ");
                jsonString = JsonConvert.SerializeObject(request);
            }
            catch (JsonSerializationException)
            {
                Logger.Error("Failed to serialize LogProcessorReprocessRequest");
                throw;
            }

            // This route queues the interval explosion job rather than a plain extraction.
            using (var req = new HttpRequestMessage(HttpMethod.Post, "intervalexp"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<LogProcessorReprocessResponse>(req);
                Logger.DebugFormat("Finished posting reprocess extraction: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Post to enqueue an Extraction job to the thread pool service.
        /// The Extraction job will fetch aggregated data between start and end time from SQL database, and output as a CSV file into ADLS.
        /// </summary>
        /// <param name="request">LogProcessorReprocessRequest.</param>
        /// <returns>Result of the asynchronous operation containing meta data of queued Create Usage Output job.</returns>
        public async Task<LogProcessorReprocessResponse> CreateUsageOutputAsync(LogProcessorReprocessRequest request)
        {
            Logger.Debug("Posting Reprocess Create Usage Output");

            string jsonString;

            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("request");
                }
                // The same range rules as ExtractionAsync apply.
                ArgumentChecker.CheckIfDefault(request.StartDateZ, "LogProcessorReprocessRequest.StartDateZ");
                ArgumentChecker.CheckIfDefault(request.EndDateZ, "LogProcessorReprocessRequest.EndDateZ");
                jsonString = JsonConvert.SerializeObject(request);
            }
            catch (JsonSerializationException)
            {
                Logger.Error("Failed to serialize LogProcessorReprocessRequest");
                throw;
            }

            using (var req = new HttpRequestMessage(HttpMethod.Post, "createusageoutput"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<LogProcessorReprocessResponse>(req);
                Logger.DebugFormat("Finished posting reprocess extraction: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Fetches the Job State from LogProcessorSettings Service with the specified Job Id.
        /// </summary>
        /// <param name="JobId">Job Id</param>
        /// <returns>Result of the asynchronous operation containing Job State and the last updated time stamp.</returns>
        public async Task<LogProcessorJobStateResponse> GetJobStateAsync(Guid JobId)
        {
            Logger.Debug("Getting Job State");

            // The job id is checked before the path is built; the check names the default Guid as
            // the value to guard against.
            ArgumentChecker.CheckIfDefault(JobId, "JobId");

            // Guid.ToString() uses the hyphenated 36-character form. For example, a job id
            // produces a path like "jobstate/xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx".
            var path = "jobstate/{jobID}".Replace("{jobID}", JobId.ToString());

            using (var req = new HttpRequestMessage(HttpMethod.Get, path))
            {
                var response = await MakeRequest<LogProcessorJobStateResponse>(req);
                Logger.DebugFormat("Finished getting job state of jobId {0} : requestId = {1}", JobId.ToString(), response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Fetches the result of a Job from LogProcessorSettings Service with the specified Job Id.
        /// </summary>
        /// <param name="JobId">Job Id</param>
        /// <returns>Result of the asynchronous operation containing the Job Result.</returns>
        public async Task<LogProcessorJobResultResponse> GetJobResultAsync(Guid JobId)
        {
            Logger.Debug("Getting Job Result");

            ArgumentChecker.CheckIfDefault(JobId, "JobId");

            // The same Guid formatting as GetJobStateAsync applies. Only the route prefix differs.
            var path = "jobresult/{jobID}".Replace("{jobID}", JobId.ToString());

            using (var req = new HttpRequestMessage(HttpMethod.Get, path))
            {
                var response = await MakeRequest<LogProcessorJobResultResponse>(req);
                Logger.DebugFormat("Finished getting job result of jobId {0} : requestId = {1}", JobId.ToString(), response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Cancel the execution of a Job by Id.
        /// </summary>
        /// <param name="JobID">Job Id</param>
        /// <returns>Result of the asynchronous operation Success Response indicating success or failure.</returns>
        public async Task<ApiResponse> CancelJobAsync(Guid JobID)
        {
            Logger.Debug("Cancelling Job");

            ArgumentChecker.CheckIfDefault(JobID, "JobID");

            // Cancellation is a DELETE on the job's route, with no request body.
            var path = "canceljob/{jobID}".Replace("{jobID}", JobID.ToString());

            using (var req = new HttpRequestMessage(HttpMethod.Delete, path))
            {
                var response = await MakeRequest<ApiResponse>(req);
                Logger.DebugFormat("Finished removing job of jobId {0} : requestId = {1}", JobID.ToString(), response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Get All Running Jobs.
        /// </summary>
        public async Task<ApiResponseResult<IList<LogProcessorJobInfo>, ApiResponseStatus>> GetRunningJobsAsync()
        {
            Logger.Debug("Getting Running Jobs");

            // This call has no parameters, so there is nothing to validate before the request.
            var path = "runningjobs";

            using (var req = new HttpRequestMessage(HttpMethod.Get, path))
            {
                var response = await MakeRequest<ApiResponseResult<IList<LogProcessorJobInfo>, ApiResponseStatus>>(req);
                Logger.DebugFormat("Finished getting running jobs : requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Get Last 'N' Completed Jobs
        /// </summary>
        public async Task<ApiResponseResult<IList<LogProcessorJobInfo>, ApiResponseStatus>> GetTopCompletedJobsAsync(int top)
        {
            Logger.Debug("Getting Top Completed Jobs");

            // top is inserted without validation. For example, 5 gives "completedjobs/5"; zero or
            // a negative number is passed to the service unchanged.
            var path = "completedjobs/{top}".Replace("{top}", top.ToString());

            using (var req = new HttpRequestMessage(HttpMethod.Get, path))
            {
                var response = await MakeRequest<ApiResponseResult<IList<LogProcessorJobInfo>, ApiResponseStatus>>(req);
                Logger.DebugFormat("Finished getting top {0} completed jobs : requestId = {1}", top, response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Upload a log file to Azure Data Lake Storage.
        /// </summary>
        /// <param name="request">LogProcessorUploadRequest.</param>
        /// <returns>Result of the asynchronous operation indicating success or failure.</returns>
        public async Task<ApiResponse> ReprocessAddFileAsync(LogProcessorUploadRequest request)
        {
            Logger.Debug("Adding File to ADLS");

            string jsonString;

            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("request");
                }
                // Both the source and destination paths must be non-empty. Their format is left
                // for the service to judge.
                ArgumentChecker.CheckIfNotEmpty(request.SourcePath, "LogProcessorUploadRequest.SourcePath", false);
                ArgumentChecker.CheckIfNotEmpty(request.DestPath, "LogProcessorUploadRequest.DestPath", false);

                jsonString = JsonConvert.SerializeObject(request);
            }
            catch (JsonSerializationException)
            {
                Logger.Error("Failed to serialize LogProcessorUploadRequest");
                throw;
            }

            // Adding a file sends only the JSON request, not file bytes. The file is identified by
            // SourcePath in the body.
            using (var req = new HttpRequestMessage(HttpMethod.Post, "addfile"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);
                return await MakeRequest<ApiResponse>(req);
            }
        }

        /// <summary>
        /// Rename a directory in Azure Data Lake Storage or Rename a file within a directory
        /// </summary>
        /// <param name="request">LogProcessorRenameRequest.</param>
        /// <returns>Result of the asynchronous operation indicating success or failure.</returns>
        public async Task<ApiResponse> ReprocessRenamePathAsync(LogProcessorRenameRequest request)
        {
            Logger.Debug("Renaming Path in ADLS");

            string jsonString;

            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("request");
                }
                // The rename needs both the existing path and the new name, and they are sent as
                // separate fields.
                ArgumentChecker.CheckIfNotEmpty(request.Path, "LogProcessorRenameRequest.Path", false);
                ArgumentChecker.CheckIfNotEmpty(request.NewName, "LogProcessorRenameRequest.NewName", false);

                jsonString = JsonConvert.SerializeObject(request);
            }
            catch (JsonSerializationException)
            {
                Logger.Error("Failed to serialize LogProcessorRenameRequest");
                throw;
            }

            using (var req = new HttpRequestMessage(HttpMethod.Post, "rename"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);
                return await MakeRequest<ApiResponse>(req);
            }
        }

        /// <summary>
        /// Delete a directory or a file within a directory
        /// </summary>
        /// <param name="request">LogProcessorDeleteRequest.</param>
        /// <returns>Result of the asynchronous operation indicading files deleted.</returns>
        public async Task<ApiResponseResult<IList<LogProcessorFileMoveStatus>, ApiResponseStatus>> ReprocessDeleteAsync(LogProcessorDeleteRequest request)
        {
            Logger.Debug("Deleting object in ADLS");

            string jsonString;

            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("request");
                }
                // A null list is rejected here, but an empty list is serialized and sent. What
                // that does is up to the service.
                if (request.PathsList == null)
                {
                    throw new ArgumentNullException("PathsList");
                }

                jsonString = JsonConvert.SerializeObject(request);
            }
            catch (JsonSerializationException)
            {
                Logger.Error("Failed to serialize LogProcessorDeleteRequest");
                throw;
            }

            // This DELETE carries a JSON body listing the paths, which HttpRequestMessage permits.
            // The result reports a status per file rather than a single outcome.
            using (var req = new HttpRequestMessage(HttpMethod.Delete, "delete"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);
                return await MakeRequest<ApiResponseResult<IList<LogProcessorFileMoveStatus>, ApiResponseStatus>>(req);
            }
        }

        /// <summary>
        /// Get a list of files within a folder in Azure Data Lake Storage
        /// </summary>
        /// <param name="request">LogProcessorFileNamesRequest.</param>
        /// <returns>Returns a list of file names in the directory </returns>
        public async Task<ApiResponseResult<IList<string>, ApiResponseStatus>> ReprocessFileNamesAsync(LogProcessorFileNamesRequest request)
        {
            Logger.Debug("Getting File name List in ADLS");

            string jsonString;

            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("request");
                }
                // The folder path must be non-empty.
                ArgumentChecker.CheckIfNotEmpty(request.Path, "LogProcessorFileNamesRequest.Path", false);

                jsonString = JsonConvert.SerializeObject(request);
            }
            catch (JsonSerializationException)
            {
                Logger.Error("Failed to serialize LogProcessorFileNamesRequest");
                throw;
            }

            // The query uses POST so the folder path travels in the JSON body instead of the URL.
            using (var req = new HttpRequestMessage(HttpMethod.Post, "filenames"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);
                return await MakeRequest<ApiResponseResult<IList<string>, ApiResponseStatus>>(req);
            }
        }
        #endregion

        #region ILogProcessorSettingsServiceClient Methods

        /// <summary>
        /// This synchronous interface form uses the same Task.Run pattern as the index ping, for
        /// the same reason of not blocking on a captured synchronization context.
        /// </summary>
        HttpResponseMessage ILogProcessorSettingsServiceClient.LogProcessorSettingsPing()
        {
            return Task.Run(async () => { return await LogProcessorSettingsPing(); }).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Pings the Log Processor Settings Rest Service.
        /// </summary>
        /// <returns>Returns an HttpResponseMessage, or null if the request failed.</returns>
        public async Task<HttpResponseMessage> LogProcessorSettingsPing()
        {
            Logger.Debug("Log Processor Settings ping");
            // Failures are logged and returned as null rather than thrown, so callers must check
            // for null.
            try
            {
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

        #region Reprocess Target-specific APIs

        /// <summary>
        /// Post to enqueue an featureinsertion job to the ThreadPool Service.
        /// </summary>
        /// <param name="request">LogProcessorReprocessRequest.</param>
        /// <returns>Result of the asynchronous operation containing meta data of queued featureinsertion job.</returns>
        public async Task<LogProcessorReprocessResponse> FeatureInsertionAsync(LogProcessorReprocessRequest request)
        {
            Logger.Debug("Posting Reprocess Extraction");
            string jsonString;

            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("request");
                }
                // All target-specific reprocess calls share the extraction request contract and
                // its start and end date requirements.
                ArgumentChecker.CheckIfDefault(request.StartDateZ, "LogProcessorReprocessRequest.StartDateZ");
                ArgumentChecker.CheckIfDefault(request.EndDateZ, "LogProcessorReprocessRequest.EndDateZ");

                jsonString = JsonConvert.SerializeObject(request);
            }
            catch (JsonSerializationException)
            {
                Logger.Error("Failed to serialize LogProcessorReprocessRequest");
                throw;
            }

            // Each target-specific method differs only in its route segment. The route decides
            // which job type the service queues.
            using (var req = new HttpRequestMessage(HttpMethod.Post, "featureinsertion"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<LogProcessorReprocessResponse>(req);
                Logger.DebugFormat("Finished posting reprocess Feature Insertion: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Post to enqueue an featureprocessing job to the ThreadPool Service.
        /// </summary>
        /// <param name="request">LogProcessorReprocessRequest.</param>
        /// <returns>Result of the asynchronous operation containing meta data of queued featureprocessing job.</returns>
        public async Task<LogProcessorReprocessResponse> FeatureProcessingAsync(LogProcessorReprocessRequest request)
        {
            Logger.Debug("Posting Reprocess Extraction");
            string jsonString;

            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("request");
                }
                ArgumentChecker.CheckIfDefault(request.StartDateZ, "LogProcessorReprocessRequest.StartDateZ");
                ArgumentChecker.CheckIfDefault(request.EndDateZ, "LogProcessorReprocessRequest.EndDateZ");

                jsonString = JsonConvert.SerializeObject(request);
            }
            catch (JsonSerializationException)
            {
                Logger.Error("Failed to serialize LogProcessorReprocessRequest");
                throw;
            }

            // The route selects the feature-processing job; validation and body are identical to
            // FeatureInsertionAsync.
            using (var req = new HttpRequestMessage(HttpMethod.Post, "featureprocessing"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<LogProcessorReprocessResponse>(req);
                Logger.DebugFormat("Finished posting reprocess Feature Insertion: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Post to enqueue an splitfeaturemetadata job to the ThreadPool Service.
        /// </summary>
        /// <param name="request">LogProcessorReprocessRequest.</param>
        /// <returns>Result of the asynchronous operation containing meta data of queued splitfeaturemetadata job.</returns>
        public async Task<LogProcessorReprocessResponse> SplitFeatureMetadataAsync(LogProcessorReprocessRequest request)
        {
            Logger.Debug("Posting Reprocess Extraction");
            string jsonString;

            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("request");
                }
                ArgumentChecker.CheckIfDefault(request.StartDateZ, "LogProcessorReprocessRequest.StartDateZ");
                ArgumentChecker.CheckIfDefault(request.EndDateZ, "LogProcessorReprocessRequest.EndDateZ");

                jsonString = JsonConvert.SerializeObject(request);
            }
            catch (JsonSerializationException)
            {
                Logger.Error("Failed to serialize LogProcessorReprocessRequest");
                throw;
            }

            // The route selects the split-feature-metadata job.
            using (var req = new HttpRequestMessage(HttpMethod.Post, "splitfeaturemetadata"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<LogProcessorReprocessResponse>(req);
                Logger.DebugFormat("Finished posting reprocess Feature Insertion: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Post to enqueue an summaryfeatureusage job to the ThreadPool Service.
        /// </summary>
        /// <param name="request">LogProcessorReprocessRequest.</param>
        /// <returns>Result of the asynchronous operation containing meta data of queued summaryfeatureusage job.</returns>
        public async Task<LogProcessorReprocessResponse> SummaryFeatureUsageAsync(LogProcessorReprocessRequest request)
        {
            Logger.Debug("Posting Reprocess Extraction");
            string jsonString;

            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("request");
                }
                ArgumentChecker.CheckIfDefault(request.StartDateZ, "LogProcessorReprocessRequest.StartDateZ");
                ArgumentChecker.CheckIfDefault(request.EndDateZ, "LogProcessorReprocessRequest.EndDateZ");

                jsonString = JsonConvert.SerializeObject(request);
            }
            catch (JsonSerializationException)
            {
                Logger.Error("Failed to serialize LogProcessorReprocessRequest");
                throw;
            }

            // The route selects the summary-feature-usage job.
            using (var req = new HttpRequestMessage(HttpMethod.Post, "summaryfeatureusage"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<LogProcessorReprocessResponse>(req);
                Logger.DebugFormat("Finished posting reprocess Feature Insertion: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Post to enqueue an clientdetailsbymachine job to the ThreadPool Service.
        /// </summary>
        /// <param name="request">LogProcessorReprocessRequest.</param>
        /// <returns>Result of the asynchronous operation containing meta data of queued clientdetailsbymachine job.</returns>
        public async Task<LogProcessorReprocessResponse> ClientDetailsByMachineAsync(LogProcessorReprocessRequest request)
        {
            Logger.Debug("Posting Reprocess Extraction");
            string jsonString;

            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("request");
                }
                ArgumentChecker.CheckIfDefault(request.StartDateZ, "LogProcessorReprocessRequest.StartDateZ");
                ArgumentChecker.CheckIfDefault(request.EndDateZ, "LogProcessorReprocessRequest.EndDateZ");

                jsonString = JsonConvert.SerializeObject(request);
            }
            catch (JsonSerializationException)
            {
                Logger.Error("Failed to serialize LogProcessorReprocessRequest");
                throw;
            }

            // The route selects the client-details-by-machine job.
            using (var req = new HttpRequestMessage(HttpMethod.Post, "clientdetailsbymachine"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<LogProcessorReprocessResponse>(req);
                Logger.DebugFormat("Finished posting reprocess Feature Insertion: requestId = {0}", response.RequestId);
                return response;
            }
        }

        #endregion
    }
}
