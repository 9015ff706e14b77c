/*
 * Status codes and a generic response shape for realtime usage per ultimate and country, with
 * results of any IRealTimeUsageRecord type.
 */
namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    using System;
    using System.Collections.Generic;

    public enum RealtimeReportUsageResponseStatus
    {
        /// <summary>
        /// Success is 0 and Failure is -1, as in the other response status enums here.
        /// </summary>
        Success = 0,
        Failure = -1
    }

    public interface IRealtimeReportUsageByUltimateCountryResponse<T> where T : IRealTimeUsageRecord
    {
        RealtimeReportUsageResponseStatus Status { get; set; }
        string Message { get; set; }
        Guid RequestId { get; set; }
        long UltimateId { get; set; }
        string CountryISO { get; set; }
        IEnumerable<T> Results { get; set; }
    }
}
