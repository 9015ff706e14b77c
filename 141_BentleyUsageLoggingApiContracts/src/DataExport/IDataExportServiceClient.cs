namespace Bentley.UsageLogging.ApiContracts.DataExport
{
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;

    using Bentley.UsageLogging.ApiContracts.Common;

    /// <summary>
    /// Data export jobs, download keys and export access keys.
    /// </summary>
    public interface IDataExportServiceClient
    {
        /// <summary>
        /// Generate a measurement data export job using the specified parameters
        /// </summary>
        Task<InitiateDataExportResponse> InitiateExportJobAsync(InitiateDataExportRequest request);

        /// <summary>
        /// Same as InitiateExportJobAsync, but authorised by a key.
        /// </summary>
        Task<InitiateDataExportResponse> InitiateExportJobByKeyAsync(InitiateDataExportRequest request);

        /// <summary>
        /// Get the PowerShell Script which users can run to export their data.
        /// </summary>
        Task<HttpResponseMessage> GetDataExportJobScriptAsync(bool downloadJobFile = false);

        /// <summary>
        /// Returns a key for downloading the output of an export job.
        /// </summary>
        Task<DownloadKeyResponse> GetJobDownloadKey(DownloadKeyRequest request);

        /// <summary>
        /// Returns a SAS token for a download, authorised by an auth key.
        /// </summary>
        Task<DownloadKeyResponse> GetJobDownloadSasTokenByAuthKey(DownloadKeyRequest requestData);

        /// <summary>
        /// Get all measurement data export jobs. Use continuous token for paging.
        /// </summary>
        Task<PagingApiResponseResult<System.Collections.Generic.IList<DataExportJob>, ApiResponseStatus>> GetAllJobsAsync(int pageSize = 1000, string continuoustoken = "");

        /// <summary>
        /// Get a measurement data export job.
        /// </summary>
        Task<ApiResponseResult<System.Collections.Generic.IList<DataExportJob>, ApiResponseStatus>> GetJobAsync(Guid jobId, long ultimateId = 0);

        /// <summary>
        /// Get all measurement data export jobs. Use continuous token for paging.
        /// </summary>
        Task<PagingApiResponseResult<System.Collections.Generic.IList<DataExportJob>, ApiResponseStatus>> GetJobsAsync(long ultimateId, int pageSize = 1000, string continuoustoken = "");

        /// <summary>
        /// Overload that filters by status instead of by ultimate.
        /// </summary>
        Task<PagingApiResponseResult<System.Collections.Generic.IList<DataExportJob>, ApiResponseStatus>> GetJobsAsync(string jobStatus, int pageSize = 1000, string continuoustoken = "");

        /// <summary>
        /// Looks up a job using a key instead of a job id.
        /// </summary>
        Task<ApiResponseResult<System.Collections.Generic.IList<DataExportJob>, ApiResponseStatus>> GetJobByKeyAsync(GetJobByKeyRequest request);

        /// <summary>
        /// ultimateId defaults to 0 when it is not supplied.
        /// </summary>
        Task<ApiResponseResult<System.Collections.Generic.IList<DataExportJob>, ApiResponseStatus>> DeleteJobAsync(Guid jobId, long ultimateId = 0);

        /// <summary>
        /// Returns the number of jobs deleted.
        /// </summary>
        Task<ApiResponseResult<int, ApiResponseStatus>> DeleteJobsAsync(long ultimateId);

        /// <summary>
        /// Deletes every job with the given status and returns how many were removed.
        /// </summary>
        Task<ApiResponseResult<int, ApiResponseStatus>> DeleteJobsAsync(string jobStatus);

        /// <summary>
        /// Test the connection to a specific service host, independent of the proxy host that this client is using.
        /// </summary>
        HttpResponseMessage DataExportServicePing();

        /// <summary>
        /// The export job calls this when it is complete. When all jobs for an ultimate are complete the email
        /// will be deleted. This can be idempotent and call multiple times - we check job status before access key
        /// job status before deletion.
        /// </summary>
        /// <param name="jobId"></param>
        /// <param name="ultimateId"></param>
        /// <param name="error">If true record an error, otherwise record success.</param>
        Task<ApiResponseResult<bool, ApiResponseStatus>> ExportJobCompleteCallback(Guid jobId, long ultimateId, bool error = false);

        /// <summary>
        /// Create an access key and direct the export data to go to the given emailAddress instead of typical ultimate user connection.
        /// Valid email address types: profAdminUser, projAdminUser, extAdmin, extAdmin, technical
        /// Email and ultimate user types are keys in the ProductSitesSubscribers XML.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<DataExportKeysResponse> CreateDataExportKeysForUltimateUser(DataExportKeysRequest request);

        /// <summary>
        /// Delete the data export access keys created for the ultimate user.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteDataExportKeysForUltimateUser(DeleteExportKeysRequest request);

        /// <summary>
        /// Starts an EnterpriseDataPackage export.
        /// </summary>
        Task<InitiateDataExportResponse> InitiateEnterpriseDataPackageExportJobAsync(EnterpriseDataPackageExportRequest request);


    }

    /// <summary>
    /// Explicit values keep the numbers fixed wherever the status is stored or sent as an integer.
    /// </summary>
    public enum DataExportJobStatus
    {
        New = 0,
        Pending = 1,
        InProgress = 2,
        Rejected = 3,
        Failed = 4,
        Succeeded = 5
    }
}
