/*
 * Holds the state of one export job as a flat record: owner and identity, the requested type and
 * date window, a status string, lifecycle timestamps, elapsed-time counters, the output file
 * location, size and record count, and an error text. It has no serialization attributes, so
 * serializers use the property names as written.
 */
using Bentley.UsageLogging.ApiContracts.Common;
using Newtonsoft.Json;
using System;

namespace Bentley.UsageLogging.ApiContracts.DataExport
{
    public class DataExportJob : IDataExportJob
    {
        public Guid JobId { get; set; }
        public string JobName { get; set; }
        public long UltimateId { get; set; }
        public Guid ImsUserId { get; set; }
        public string ExportDataType { get; set; }
        public DateTime StartDateUtc { get; set; }
        public DateTime EndDateUtc { get; set; }
        public string JobStatus { get; set; }
        /// <summary>
        /// Nullable, so each of these timestamps stays null until set, unlike the non-nullable
        /// StartDateUtc and EndDateUtc.
        /// </summary>
        public DateTime? ReceivedAt { get; set; }
        public DateTime? EnqueuedAt { get; set; }
        public DateTime? StartedAt { get; set; }
        public DateTime? FailedAt { get; set; }
        public DateTime? CompletedAt { get; set; }
        public DateTime? ExpiresAt { get; set; }
        public string Error { get; set; }
        public int EnqueueTimeMs { get; set; }
        public int StartTimeMs { get; set; }
        public int CompletionTimeMs { get; set; }
        public int FailureTimeMs { get; set; }
        public int TotalTimeMs { get; set; }
        public string ExportDataFileUrl { get; set; }
        public long ExportDataFileSize { get; set; }
        public long ExportRecordCount { get; set; }
        public bool? CreatedByBentley { get; set; }
    }
}
