using System.Net.Http;

using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;

using Newtonsoft.Json;

using Bentley.Entitlement.ApiContracts;

using Bentley.UsageLogging.ApiContracts.Common;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Common shape of every paged reporting result; T is the row type and QueryResults holds one
    /// page of it.
    /// </summary>
    interface IReportingResponse<T>
    {
        /// <summary>API Response Status</summary>
        ApiResponseStatus Status { get; set; }

        /// <summary>Message related to the API response, will typically contain an error description of the status was not OK</summary>
        string Message { get; set; }

        /// <summary>
        /// Next Skip value for the $skip parameter to be used in the call to the Transaction Reporting service
        /// to get the next page of records.
        /// </summary>
        long? NextSkip { get; set; }

        /// <summary>Query submitted to the API transformed into the SQL that was executed internally</summary>
        string Query { get; set; }

        /// <summary>Query request processing time in millisecs.</summary>
        long QueryTime { get; set; }
                
        /// <summary>List of column names where the result set will be ordered</summary>
        IEnumerable<string> OrderBy { get; set; }

        /// <summary>Number of rows requested</summary>
        int RowsRequested { get; set; }

        /// <summary>Number of rows returned</summary>
        int RowsReturned { get; set; }

        /// <summary>Number of rows skipped</summary>
        int RowsSkipped { get; set; }

        /// <summary>API/EF Request Id</summary>
        Guid RequestId { get; set; }

        /// <summary>
        /// Total number of records matching the filter criteria sent with the request.
        /// </summary>
        long? TotalRows { get; set; }

        /// <summary>Query results</summary>
        IEnumerable<T> QueryResults { get; set; }

    }

    /// <summary>
    /// Client operations for the reporting service. For the paged calls, top and skip default to -1
    /// and orderby to null when the caller leaves them out.
    /// </summary>
    public interface IReportingServiceClient
    {
        /// <summary>
        /// This is the only peak usage call with no top, skip or orderby parameters.
        /// </summary>
        Task<ReportingResponse<PeakUsageProductSummaryResponse>> GetPeakUsageProductSummaryAsync
        (
            long ultimateId,
            string countryIso,
            DateTime startDate,
            DateTime endDate
        );

        /// <summary>
        /// To fetch the next page, pass the NextSkip value from the previous response as skip.
        /// </summary>
        Task<ReportingResponse<PeakUsageResponse>> GetPeakUsageDataAsync
        (
            long ultimateId,
            string countryIso,
            DateTime startDate,
            DateTime endDate,
            int top = -1,
            int skip = -1,
            string orderby = null
        );

        /// <summary>
        /// Same query as GetPeakUsageDataAsync, narrowed to a single product id.
        /// </summary>
        Task<ReportingResponse<PeakUsageResponse>> GetPeakUsageDataByProductAsync
        (
            long ultimateId,
            string countryIso,
            DateTime startDate,
            DateTime endDate,
            int productId,
            int top = -1,
            int skip = -1,
            string orderby = null
        );

        /// <summary>
        /// Narrowed to a single product and one of its feature strings; both filters are applied
        /// together.
        /// </summary>
        Task<ReportingResponse<PeakUsageResponse>> GetPeakUsageDataByFeatureAsync
        (
            long ultimateId,
            string countryIso,
            DateTime startDate,
            DateTime endDate,
            int productId,
            string featureString,
            int top = -1,
            int skip = -1,
            string orderby = null
        );

        Task<ReportingResponse<HourlyUsageResponse>> GetHourlyUsageAsync
        (
            long ultimateId,
            string countryIso,
            DateTime startDate,
            DateTime endDate,
            int top = -1,
            int skip = -1,
            string orderby = null
        );

        Task<ReportingResponse<HourlyUsageResponse>> GetHourlyUsageByProductAsync
        (
            long ultimateId,
            string countryIso,
            DateTime startDate,
            DateTime endDate,
            int productId,
            int top = -1,
            int skip = -1,
            string orderby = null
        );

        Task<ReportingResponse<HourlyUsageResponse>> GetHourlyUsageByFeatureAsync
        (
            long ultimateId,
            string countryIso,
            DateTime startDate,
            DateTime endDate,
            int productId,
            string featureString,
            int top = -1,
            int skip = -1,
            string orderby = null
        );

        /// <summary>
        /// Unlike the other report calls, this one takes no country or date range, only the
        /// ultimate id.
        /// </summary>
        Task<ReportingResponse<ConnectedUserSummaryResponse>> GetConnectedUserSummaryAsync
        (
            long ultimateId,
            int top = -1,
            int skip = -1,
            string orderby = null
        );

        /// <summary>
        /// Takes a country filter but no date range.
        /// </summary>
        Task<ReportingResponse<ConnectedUserDetailsResponse>> GetConnectedUserDetailsAsync
        (
            long ultimateId,
            string countryIso,
            int top = -1,
            int skip = -1,
            string orderby = null
        );

        /// <summary>
        /// Looks up contracts by search text rather than by ultimate id; the results are paged like
        /// the other reports.
        /// </summary>
        Task<ReportingResponse<ContractHeadersResponse>> GetContractHeadersAsync
        (
            string searchCriteria,
            int top = -1,
            int skip = -1,
            string orderby = null
        );

        /// <summary>
        /// Returns the ApiResponseResult wrapper rather than ReportingResponse, so there are no
        /// paging fields to read. Top defaults to 100 here, not -1.
        /// </summary>
        Task<ApiResponseResult<IEnumerable<ContractHeadersResponse>, ApiResponseStatus>> GetContractHeadersSuggestAsync
        (
            string criteria,
            int top = 100
        );

        /// <summary>
        /// The programId and imsId arguments select one user's achievements in a rewards program.
        /// </summary>
        Task<UsageRewardsResponse<string>> UserAchievements(int programId, string imsId);

        Task<UsageRewardsResponse<UserRankData>> UserRankData(int programId, string imsId);

        /// <summary>
        /// The ultimate id is passed as a string here, but the report calls take it as a long.
        /// </summary>
        Task<UsageRewardsResponse<UserRankData>> OrgRankings(int programId, string ultimateId);

        /// <summary>Send a Ping request to the Transaction Reporting Service.</summary>
        HttpResponseMessage ReportingServicePing();
    }


}
