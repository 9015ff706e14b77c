using System;
using System.Collections.Generic;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Response envelope for the rewards calls; it carries no paging, row count or query fields,
    /// unlike IReportingResponse.
    /// </summary>
    interface IUsagRewardsResponse<T>
    {
        /// <summary>API Response Status</summary>
        Common.ApiResponseStatus Status { get; set; }
        /// <summary>Message related to the API response, will typically contain an error description of the status was not OK</summary>
        string Message { get; set; }
        /// <summary>Query request processing time in millisecs.</summary>
        long QueryTime { get; set; }
        /// <summary>API/EF Request Id</summary>
        Guid RequestId { get; set; }
        /// <summary>Query results</summary>
        IEnumerable<T> QueryResults { get; set; }
    }
}
