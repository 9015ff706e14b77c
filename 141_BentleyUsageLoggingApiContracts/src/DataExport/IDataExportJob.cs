/*
 * Holds the tracked state of one export job: its request parameters, status, lifecycle timestamps,
 * per-stage durations in milliseconds, and the output file's location, size and record count.
 */
namespace Bentley.UsageLogging.ApiContracts.DataExport
{
    using System;

    public interface IDataExportJob
    {
        Guid JobId { get; set; }
        string JobName { get; set; }
        long UltimateId { get; set; }
        Guid ImsUserId { get; set; }
        /// <summary>
        /// Held as a string, not as the ExportDataType enum.
        /// </summary>
        string ExportDataType { get; set; }
        DateTime StartDateUtc { get; set; }
        DateTime EndDateUtc { get; set; }

        string JobStatus { get; set; }
        /// <summary>
        /// These timestamps are nullable, so stages a job has not reached can stay unset.
        /// </summary>
        DateTime? ReceivedAt { get; set; }
        DateTime? EnqueuedAt { get; set; }
        DateTime? StartedAt { get; set; }
        DateTime? FailedAt { get; set; }
        DateTime? CompletedAt { get; set; }

        string Error { get; set; }

        int EnqueueTimeMs { get; set; }
        int StartTimeMs { get; set; }
        int CompletionTimeMs { get; set; }
        int FailureTimeMs { get; set; }

        int TotalTimeMs { get; set; }

        string ExportDataFileUrl { get; set; }
        long ExportDataFileSize { get; set; }
        long ExportRecordCount { get; set; }
    }
}
