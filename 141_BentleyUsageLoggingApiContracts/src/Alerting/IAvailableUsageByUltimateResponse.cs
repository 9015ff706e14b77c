namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// T is constrained to IAvailableUsageRecord so that every row exposes its counts and alert
    /// mode.
    /// </summary>
    public interface IAvailableUsageByUltimateResponse<T> where T:IAvailableUsageRecord
    {
        /// <summary>
        /// Response status. Success if 0 failure otherwise
        /// </summary>
        AvailableUsageResponseStatus Status { get; set; }

        /// <summary>
        /// A message describing a failure, or possibly warnings during success.
        /// </summary>
        string Message { get; set; }

        /// <summary>
        /// Identifies this request.
        /// </summary>
        Guid RequestId { get; set; }

        long UltimateId { get; set; }

        IEnumerable<T> Results { get; set; }
    }
}
