namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    using System;
    using System.Threading.Tasks;

    using Bentley.UsageLogging.ApiContracts.Common;

    /// <summary>
    /// Real-time usage and availability queries; the usage report may be a few minutes stale
    /// because it comes from a cache.
    /// </summary>
    public interface IAlertingServiceClient
    {
        /// <summary>
        /// Get usage data. This data is served from an in memory cache so it may be stale by a few minutes
        /// </summary>
        Task<RealtimeReportUsageByUltimateCountryResponse> GetRealtimeReportUsageAsync(long ultimateId, string country, bool isGlobal = false);

        /// <summary>
        /// Get Practitioner usage data Machines
        /// </summary>
        Task<PractitionerMachineListResponse> GetPractitionerRealtimeReportUsageAsync(long ultimateId, string country);

        /// <summary>
        /// Get Realtime Summary Report
        /// </summary>
        Task<ApiResponseResult<System.Collections.Generic.List<RealtimeSummaryData>, ApiResponseStatus>> GetRealtimeReportSummaryAsync(int summaryCount);

        /// <summary>
        /// Access key form of the available usage query. Optional arguments default to null,
        /// selMasterId to 0 and isGlobal to false.
        /// </summary>
        Task<AccessKeyResponse<AvailableUsageResponse>> GetAvailableUsageWithKeyAsync(string accessKey, long ultId, int prdId, string hId, string country, string fstr = null, string lng = null, string remoteSid = null, int selMasterId = 0, bool isGlobal = false);

        /// <summary>
        /// Query by ultimate, product, host and country; imsId is optional.
        /// </summary>
        Task<AvailableUsageResponse> GetAvailableUsageAsync(long ultId, int prdId, string hId, string country, string fstr = null, string lng = null, int selMasterId = 0, Guid? imsId = null, bool isGlobal = false);

        /// <summary>
        /// Returns availability for every product under the ultimate in a single response.
        /// </summary>
        Task<AvailableUsageByUltimateResponse> GetAvailableUsageAsync(long ultimateId);

        /// <summary>
        /// Same query, limited to the given practitioner licence.
        /// </summary>
        Task<AvailableUsageResponse> GetAvailableUsageAsync(Guid practitionerLicenseId, long ultId, int prdId, string hId, string country, string fstr = null, string lng = null, int selMasterId = 0, Guid? imsId = null);

        /// <summary>
        /// The language argument is optional; the other filters are required.
        /// </summary>
        Task<MachineListResponse> GetMachineListAsync(long ultId, int prdId, string fstr, string country, string lng = null);
        Task<MachineListResponse> GetMachineListByUltimateAsync(long ultId);

        /// <summary>
        /// Test the connection to a specific service host, independent of the proxy host that this client is using.
        /// </summary>
        System.Net.Http.HttpResponseMessage AlertingServicePing();
    }
}
