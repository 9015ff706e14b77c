/*
 * Exposes the operations of a remote data export service as asynchronous methods: starting export
 * jobs, listing, reading and deleting jobs, fetching download keys or tokens, creating and
 * deleting export keys, reporting job completion, and a ping. Each method follows the same
 * pattern: check some arguments, build a relative path (with a query string) or serialize the
 * request object to a JSON body, send it through the inherited MakeRequest, log the response's
 * RequestId and return the typed result. Authentication, the service address and the actual
 * sending are left to BaseClient, which the two constructors set up. The listing methods page with
 * a size and an optional continuation token.
 */
using Bentley.UsageLogging.ApiContracts.Common;
using Bentley.UsageLogging.ApiContracts.DataExport;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Common.Logging;

namespace Bentley.UsageLogging.Client.Implementation
{
    /// <summary>
    /// The explicit interface member DataExportServicePing is only reachable through an
    /// IDataExportServiceClient reference; the public methods are reachable directly.
    /// </summary>
    internal class DataExportClient : BaseClient, ApiContracts.DataExport.IDataExportServiceClient
    {
        /// <summary>
        /// Builds a client that authenticates with a security token. All four arguments are passed
        /// to BaseClient unchanged; the logger may be left null.
        /// </summary>
        public DataExportClient(string buddiKey, IUlasClientOptions options, SecurityToken token, ILog logger = null) : base(buddiKey, options, token, logger)
        {
        }

        /// <summary>
        /// Same as the token constructor, but authentication comes from an AuthData object handed
        /// straight to BaseClient.
        /// </summary>
        public DataExportClient(string buddiKey, IUlasClientOptions options, AuthData authData, ILog logger = null) : base(buddiKey, options, authData, logger)
        {
        }

        public async Task<InitiateDataExportResponse> InitiateExportJobAsync(InitiateDataExportRequest request)
        {
            Logger.Debug($"Initiating a new data export job");

            // The null check runs before anything reads request, so a missing request fails here
            // with a named ArgumentNullException rather than later, while its properties are read.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request), "Non-null value for input argument is required.");
            }

            // The start date is required, so it is checked against its default value before the
            // request is serialized.
            ArgumentChecker.CheckIfDefault(request.StartDateUtc, nameof(request.StartDateUtc));
            
            // EndDateUtc is nullable: only a value that is present is checked, and a null end date
            // passes through unchecked.
            if (request.EndDateUtc != null)
            {
                ArgumentChecker.CheckIfDefault(request.EndDateUtc.Value, nameof(request.EndDateUtc));
            }

            // The whole request object becomes the JSON body, so every property it serializes
            // reaches the service, not only the two dates checked above.
            string jsonString = JsonConvert.SerializeObject(request);
    
            // The using block disposes the request message and its content once the awaited
            // MakeRequest has finished, so the message must not be reused or kept after this
            // method returns.
            using (var req = new HttpRequestMessage(HttpMethod.Post, ""))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);

                var response = await MakeRequest<InitiateDataExportResponse>(req);

                Logger.DebugFormat("Finished data export job initiation: requestId = {0}", response.RequestId);

                return response;
            }
        }


        /// <summary>
        /// Same validation and body as InitiateExportJobAsync; only the target path differs, so
        /// changes to the checks should be made in both methods.
        /// </summary>
        public async Task<InitiateDataExportResponse> InitiateExportJobByKeyAsync(InitiateDataExportRequest request)
        {
            Logger.Debug($"Initiating a new data export job by key");

            if (request == null)
            {
                throw new ArgumentNullException(nameof(request), "Non-null value for input argument is required.");
            }

            ArgumentChecker.CheckIfDefault(request.StartDateUtc, nameof(request.StartDateUtc));

            if (request.EndDateUtc != null)
            {
                ArgumentChecker.CheckIfDefault(request.EndDateUtc.Value, nameof(request.EndDateUtc));
            }

            string jsonString = JsonConvert.SerializeObject(request);

            using (var req = new HttpRequestMessage(HttpMethod.Post, "initiatedataexportjobbykey"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);

                var response = await MakeRequest<InitiateDataExportResponse>(req);

                Logger.DebugFormat("Finished data export job initiation by key: requestId = {0}", response.RequestId);

                return response;
            }
        }


        /// <summary>
        /// Returns the raw HttpResponseMessage rather than a parsed contract. This method does not
        /// dispose it, so that is left to the caller.
        /// </summary>
        public async Task<HttpResponseMessage> GetDataExportJobScriptAsync(bool downloadJobFile = false)
        {
            Logger.Debug($"Getting data export job script");

            // The flag becomes a path segment through bool.ToString(), which gives "True" or
            // "False"; for example, true produces "dataExportJobScript/True".
            var path = "dataExportJobScript/{downloadJobFile}".Replace("{downloadJobFile}", downloadJobFile.ToString());

            using (var req = new HttpRequestMessage(HttpMethod.Get, path))
            {
                var response = await MakeRequest<HttpResponseMessage>(req);

                Logger.DebugFormat($"Finished getting data export script");

                return response;
            }
        }

        /// <summary>
        /// Posts the whole DownloadKeyRequest as JSON to "fileDownloadKey". Unlike the initiate
        /// methods, it runs no argument checks before serializing.
        /// </summary>
        public async Task<DownloadKeyResponse> GetJobDownloadKey(DownloadKeyRequest request)
        {
            Logger.Debug($"Getting export jobs SAS Key");

            string jsonString = JsonConvert.SerializeObject(request);

            using (var req = new HttpRequestMessage(HttpMethod.Post, "fileDownloadKey"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);

                var response = await MakeRequest<DownloadKeyResponse>(req);

                Logger.DebugFormat("Finished getting data export jobs SAS key: requestId = {0}", response.RequestId);

                return response;
            }
        }

        /// <summary>
        /// Same body and response type as GetJobDownloadKey; only the path
        /// "filedownloadtokenbyauthkey" differs.
        /// </summary>
        public async Task<DownloadKeyResponse> GetJobDownloadSasTokenByAuthKey(DownloadKeyRequest request)
        {
            Logger.Debug($"Getting export jobs SAS Token using Auth Key");

            string jsonString = JsonConvert.SerializeObject(request);

            using (var req = new HttpRequestMessage(HttpMethod.Post, "filedownloadtokenbyauthkey"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);

                var response = await MakeRequest<DownloadKeyResponse>(req);

                Logger.DebugFormat("Finished getting data export jobs SAS Token: requestId = {0}", response.RequestId);

                return response;
            }
        }

        /// <summary>
        /// Lists jobs one page at a time. pageSize defaults to 1000 and is always written into the
        /// query string; the token is added only when it is not empty.
        /// </summary>
        public async Task<PagingApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetAllJobsAsync(int pageSize = 1000, string continuoustoken = "")
        {
            Logger.Debug($"Getting all data export jobs");

            var path = $"jobs";

            // The continuation token is URL-encoded before it goes into the query string.
            // An empty or null token leaves only pageSize, for example
            // "jobs?pageSize=1000".
            path = !string.IsNullOrEmpty(continuoustoken)
                ? $"{path}?pageSize={pageSize}&continuoustoken={Uri.EscapeDataString(continuoustoken)}"
                : $"{path}?pageSize={pageSize}";
            
            using (var req = new HttpRequestMessage(HttpMethod.Get, $"{path}"))
            {
                var response = await MakeRequest<PagingApiResponseResult<IList<DataExportJob>, ApiResponseStatus>>(req);

                Logger.DebugFormat("Finished getting all data export jobs: requestId = {0}", response.RequestId);

                return response;
            }
        }

        /// <summary>
        /// Returns a list type even though a single job is asked for. The optional ultimateId
        /// narrows the lookup only when it is positive.
        /// </summary>
        public async Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobAsync(Guid jobId, long ultimateId = 0)
        {
            Logger.Debug($"Getting data export job by ID {jobId}");

            // jobId is checked against its default value, Guid.Empty, before the path is built.
            ArgumentChecker.CheckIfDefault(jobId, nameof(jobId));

            var path = "jobs/{jobId}".Replace("{jobId}", jobId.ToString());

            // Only a positive ultimateId is appended. For example, 42 gives
            // "jobs/{guid}?ultimateId=42", while 0 (the default) or a negative value leaves the
            // bare "jobs/{guid}" path.
            path = ultimateId > 0 ? $"{path}?ultimateId={ultimateId}" : path;

            using (var req = new HttpRequestMessage(HttpMethod.Get, $"{path}"))
            {
                var response = await MakeRequest<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>>(req);

                Logger.DebugFormat("Finished getting data export job by ID: requestId = {0}", response.RequestId);

                return response;
            }
        }

        /// <summary>
        /// Looks a job up by key with a POST to "jobbykey": the JobId and the rest of the request
        /// travel in the JSON body rather than in the path.
        /// </summary>
        public async Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobByKeyAsync(GetJobByKeyRequest request)
        {
            Logger.Debug($"Getting data export job by ID {request.JobId}");

            // JobId is read from request here and in the log line above, so the request itself
            // must not be null.
            ArgumentChecker.CheckIfDefault(request.JobId, nameof(request.JobId));
            string jsonString = JsonConvert.SerializeObject(request);
            using (var req = new HttpRequestMessage(HttpMethod.Post, "jobbykey"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>>(req);
                Logger.DebugFormat("Finished getting data export job by ID: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Pages through the jobs that belong to one ultimate ID; the ID becomes a path segment
        /// through ToString().
        /// </summary>
        public async Task<PagingApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobsAsync(long ultimateId, int pageSize = 1000, string continuoustoken = "" )
        {
            Logger.Debug($"Getting data export jobs by ultimate ID {ultimateId}");

            var path = "jobs/ultimate/{ultimateId}".Replace("{ultimateId}", ultimateId.ToString());

            // The token is escaped with Uri.EscapeDataString. For example, ultimateId 7, pageSize
            // 50 and the token "a b" give "jobs/ultimate/7?pageSize=50&continuoustoken=a%20b".
            path = !string.IsNullOrEmpty(continuoustoken)
                ? $"{path}?pageSize={pageSize}&continuoustoken={Uri.EscapeDataString(continuoustoken)}"
                : $"{path}?pageSize={pageSize}";

            using (var req = new HttpRequestMessage(HttpMethod.Get, $"{path}"))
            {
                var response = await MakeRequest<PagingApiResponseResult<IList<DataExportJob>, ApiResponseStatus>>(req);

                Logger.DebugFormat("Finished getting data export jobs by ultimate ID: requestId = {0}", response.RequestId);

                return response;
            }
        }


        /// <summary>
        /// This overload differs from the ultimate-ID one only by parameter type: a string picks
        /// this one, a long picks the other.
        /// </summary>
        public async Task<PagingApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobsAsync(string jobStatus, int pageSize = 1000 , string continuoustoken = "")
        {
            Logger.Debug($"Getting data export jobs by status {jobStatus}");
            
            ArgumentChecker.CheckIfNotEmpty(jobStatus, nameof(jobStatus));
            
            // The status is put into the path as given, in front of "jobs". For example, "done"
            // with the default page size and no token gives "done/jobs?pageSize=1000".
            var path = "{jobStatus}/jobs".Replace("{jobStatus}", jobStatus);

            path = !string.IsNullOrEmpty(continuoustoken)
                ? $"{path}?pageSize={pageSize}&continuoustoken={Uri.EscapeDataString(continuoustoken)}"
                : $"{path}?pageSize={pageSize}";
            
            using (var req = new HttpRequestMessage(HttpMethod.Get, $"{path}"))
            {
                var response = await MakeRequest<PagingApiResponseResult<IList<DataExportJob>, ApiResponseStatus>>(req);

                Logger.DebugFormat("Finished getting data export jobs by status: requestId = {0}", response.RequestId);

                return response;
            }
        }

        /// <summary>
        /// Uses the same path and optional ultimateId query as GetJobAsync; only the HTTP method,
        /// DELETE, tells the two apart.
        /// </summary>
        public async Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> DeleteJobAsync(Guid jobId, long ultimateId = 0)
        {
            Logger.Debug($"Deleting data export job by ID {jobId}");

            ArgumentChecker.CheckIfDefault(jobId, nameof(jobId));

            var path = "jobs/{jobId}".Replace("{jobId}", jobId.ToString());

            path = ultimateId > 0 ? $"{path}?ultimateId={ultimateId}" : path;

            using (var req = new HttpRequestMessage(HttpMethod.Delete, $"{path}"))
            {
                var response = await MakeRequest<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>>(req);

                Logger.DebugFormat("Finished deleting data export job by ID: requestId = {0}", response.RequestId);

                return response;
            }
        }

        /// <summary>
        /// Deletes every job under one ultimate ID with DELETE on the same path that GetJobsAsync
        /// reads; the result's value is an int rather than a job list.
        /// </summary>
        public async Task<ApiResponseResult<int, ApiResponseStatus>> DeleteJobsAsync(long ultimateId)
        {
            Logger.Debug($"Deleting data export jobs by ultimate ID {ultimateId}");

            var path = "jobs/ultimate/{ultimateId}".Replace("{ultimateId}", ultimateId.ToString());

            using (var req = new HttpRequestMessage(HttpMethod.Delete, $"{path}"))
            {
                var response = await MakeRequest<ApiResponseResult<int, ApiResponseStatus>>(req);

                Logger.DebugFormat("Finished deleting data export jobs by ultimate ID: requestId = {0}", response.RequestId);

                return response;
            }
        }


        /// <summary>
        /// The status goes into the path as in the matching GetJobsAsync overload, but no paging
        /// parameters are added to this DELETE.
        /// </summary>
        public async Task<ApiResponseResult<int, ApiResponseStatus>> DeleteJobsAsync(string jobStatus)
        {
            Logger.Debug($"Deleting data export jobs by status {jobStatus}");

            ArgumentChecker.CheckIfNotEmpty(jobStatus, nameof(jobStatus));

            var path = "{jobStatus}/jobs".Replace("{jobStatus}", jobStatus);

            using (var req = new HttpRequestMessage(HttpMethod.Delete, $"{path}"))
            {
                var response = await MakeRequest<ApiResponseResult<int, ApiResponseStatus>>(req);

                Logger.DebugFormat("Finished deleting data export jobs by status: requestId = {0}", response.RequestId);

                return response;
            }
        }

        #region IDataExportServiceClient Members

        /// <summary>
        /// Synchronous wrapper for the interface. Task.Run starts the async ping on a thread-pool
        /// thread, so its continuations do not need the caller's synchronization context while this
        /// thread blocks in GetResult.
        /// </summary>
        HttpResponseMessage IDataExportServiceClient.DataExportServicePing()
        {
            return Task.Run(async () => { return await DataExportServicePing(); }).GetAwaiter().GetResult();
        }

        #endregion

        /// <summary>
        /// Sends a HEAD request to "ping" and returns the raw response.
        /// </summary>
        public async Task<HttpResponseMessage> DataExportServicePing()
        {
            Logger.Debug($"Data export ping");

            // Any exception from building or sending the request is caught and logged, and null is
            // returned. Callers must therefore treat null as a failed ping, since no exception
            // reaches them.
            try
            {
                using (var req = new HttpRequestMessage(HttpMethod.Head, "ping"))
                {
                    return await MakeRequest(req);
                }
            }
            catch (Exception x)
            {
                Logger.ErrorFormat("Ping error: {0}", x.FormatException(false));

                return null;
            }
        }

        /// <summary>
        /// Reports that a job has finished, or with error set that it has failed, through a GET
        /// whose path carries both identifiers.
        /// </summary>
        public async Task<ApiResponseResult<bool, ApiResponseStatus>> ExportJobCompleteCallback(Guid jobId, long ultimateId, bool error = false)
        {
            Logger.Debug($"$Triggering data export job complete callback");

            // Both placeholders are filled with ToString(); for example, ultimateId 7 yields
            // "jobs/completecallback/{guid}/7".
            var path = "jobs/completecallback/{jobId}/{ultimateId}"
                .Replace("{jobId}", jobId.ToString())
                .Replace("{ultimateId}", ultimateId.ToString());

            // The error flag is sent only when true, as "?error=true"; false adds no query string
            // at all.
            path = error ? path + "?error=true" : path;


            using (var req = new HttpRequestMessage(HttpMethod.Get, $"{path}"))
            {
                var response = await MakeRequest<ApiResponseResult<bool, ApiResponseStatus>>(req);

                Logger.DebugFormat("Sent data export job complete email success: {0}", response);

                return response;
            }
        }

        /// <summary>
        /// Sends the whole DataExportKeysRequest as JSON to "createdataexportkeys". UltimateId,
        /// ImsId and IsPrimary are read for logging before any check.
        /// </summary>
        public async Task<DataExportKeysResponse> CreateDataExportKeysForUltimateUser(DataExportKeysRequest request)
        {
            Logger.Debug($"Generating key for UltimateID {request.UltimateId} and IMSID {request.ImsId}. Is Primary : {request.IsPrimary}");

            // Only ImsId is checked against its default; UltimateId and IsPrimary are sent without
            // checks.
            ArgumentChecker.CheckIfDefault(request.ImsId, nameof(request.ImsId));

            string jsonString = JsonConvert.SerializeObject(request);

            using (var req = new HttpRequestMessage(HttpMethod.Post, "createdataexportkeys"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);

                var response = await MakeRequest<DataExportKeysResponse>(req);

                Logger.DebugFormat($"Finished generating key for UltimateID {request.UltimateId} , IMSID {request.ImsId} and requestId = {response.RequestId}");

                return response;
            }
        }

        /// <summary>
        /// Mirrors CreateDataExportKeysForUltimateUser with the same ImsId check, but returns a
        /// bool result wrapped in the common response type.
        /// </summary>
        public async Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteDataExportKeysForUltimateUser(DeleteExportKeysRequest request)
        {
            Logger.Debug($"Deleting key for UltimateID {request.UltimateId} and IMSID {request.ImsId}. Is Primary : {request.IsPrimary}");
            ArgumentChecker.CheckIfDefault(request.ImsId, nameof(request.ImsId));
            
            string jsonString = JsonConvert.SerializeObject(request);

            // This DELETE carries a JSON body with the request, unlike the other deletes in this
            // class, which put their identifiers in the path.
            using (var req = new HttpRequestMessage(HttpMethod.Delete, "deletedataexportkeys"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<ApiResponseResult<bool, ApiResponseStatus>>(req);
                Logger.DebugFormat($"Finished deleting key for UltimateID {request.UltimateId} , IMSID {request.ImsId} and requestId = {response.RequestId}");
                return response;
            }
        }

        /// <summary>
        /// Starts an export of the enterprise data package type. After the null check the request
        /// is serialized with no further validation of its fields.
        /// </summary>
        public async Task<InitiateDataExportResponse> InitiateEnterpriseDataPackageExportJobAsync(EnterpriseDataPackageExportRequest request)
        {
            Logger.Debug($"Initiating a new data export job. Data export type: EnterpriseDataPackage");

            if (request == null)
            {
                throw new ArgumentNullException(nameof(request), "Non-null value for input argument is required.");
            }
            string jsonString = JsonConvert.SerializeObject(request);

            // The path "InitiateEDPExportJob" uses mixed case, unlike the lowercase paths used
            // elsewhere; it is sent exactly as written here.
            using (var req = new HttpRequestMessage(HttpMethod.Post, "InitiateEDPExportJob"))
            {
                req.Content = new StringContent(jsonString, Encoding.UTF8, JsonContentType);

                var response = await MakeRequest<InitiateDataExportResponse>(req);

                Logger.DebugFormat("Finished EDP export job initiation: requestId = {0}", response.RequestId);

                return response;
            }
        }
    }
}
