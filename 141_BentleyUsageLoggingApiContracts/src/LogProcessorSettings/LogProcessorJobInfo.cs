/*
 * Describes one processing job: its identity, name, submitter, timing, priority, parallelism, log
 * folder and file patterns, state, result and job type.
 */
using System;
using System.Collections.Generic;

namespace Bentley.UsageLogging.ApiContracts.LogProcessorSettings
{
    public class LogProcessorJobInfo
    {
        public Nullable<int> DegreeOfParallelism { get; set; }
        public Nullable<DateTimeOffset> EndTime { get; set; }
        public Nullable<Guid> JobId { get; set; }
        public IList<string> LogFilePatterns { get; set; }
        public string LogFolder { get; set; }
        public string Name { get; set; }
        public Nullable<int> Priority { get; set; }
        /// <summary>
        /// Every value-typed member is nullable, so each can be left unset independently; the
        /// enum-typed ones use the converters declared on their enums.
        /// </summary>
        public Nullable<jobResult> Result { get; set; }
        public Nullable<DateTimeOffset> StartTime { get; set; }
        public Nullable<jobState> State { get; set; }
        public string Submitter { get; set; }
        public Nullable<DateTimeOffset> SubmitTime { get; set; }
        public Nullable<jobType> JobType { get; set; }
    }
}
