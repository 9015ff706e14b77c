/*
 * Declares a client for the log processor service. It starts processing jobs from a reprocess
 * request, tracks or cancels jobs by Guid, and lists running and recently completed jobs. It also
 * adds, renames, deletes and lists files for reprocessing.
 */
using Bentley.UsageLogging.ApiContracts.Common;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Bentley.UsageLogging.ApiContracts.LogProcessorSettings
{
    public interface ILogProcessorSettingsServiceClient
    {
        /// <summary>
        /// Each method that takes a LogProcessorReprocessRequest returns a
        /// LogProcessorReprocessResponse. Its optional JobId is the Guid that GetJobStateAsync,
        /// GetJobResultAsync and CancelJobAsync accept.
        /// </summary>
        Task<LogProcessorReprocessResponse> ExtractionAsync(LogProcessorReprocessRequest request);
        Task<LogProcessorReprocessResponse> IntervalExplosionAsync(LogProcessorReprocessRequest request);
        Task<LogProcessorReprocessResponse> CreateUsageOutputAsync(LogProcessorReprocessRequest request);
        Task<LogProcessorJobStateResponse> GetJobStateAsync(Guid jobID);
        Task<LogProcessorJobResultResponse> GetJobResultAsync(Guid jobID);
        Task<ApiResponse> CancelJobAsync(Guid jobID);
        Task<ApiResponseResult<IList<LogProcessorJobInfo>, ApiResponseStatus>> GetRunningJobsAsync();
        Task<ApiResponseResult<IList<LogProcessorJobInfo>, ApiResponseStatus>> GetTopCompletedJobsAsync(int top);
        Task<ApiResponse> ReprocessAddFileAsync(LogProcessorUploadRequest request);
        Task<ApiResponse> ReprocessRenamePathAsync(LogProcessorRenameRequest request);
        /// <summary>
        /// Add and rename return a plain ApiResponse, but delete returns a list of
        /// LogProcessorFileMoveStatus entries with a per-file outcome.
        /// </summary>
        Task<ApiResponseResult<IList<LogProcessorFileMoveStatus>, ApiResponseStatus>> ReprocessDeleteAsync(LogProcessorDeleteRequest request);
        Task<ApiResponseResult<IList<string>, ApiResponseStatus>> ReprocessFileNamesAsync(LogProcessorFileNamesRequest request);
        /// <summary>
        /// This is the only synchronous member; it returns the raw HttpResponseMessage.
        /// </summary>
        HttpResponseMessage LogProcessorSettingsPing();
        Task<LogProcessorReprocessResponse> FeatureInsertionAsync(LogProcessorReprocessRequest request);
        Task<LogProcessorReprocessResponse> FeatureProcessingAsync(LogProcessorReprocessRequest request);
        Task<LogProcessorReprocessResponse> SplitFeatureMetadataAsync(LogProcessorReprocessRequest request);
        Task<LogProcessorReprocessResponse> SummaryFeatureUsageAsync(LogProcessorReprocessRequest request);
        Task<LogProcessorReprocessResponse> ClientDetailsByMachineAsync(LogProcessorReprocessRequest request);
    }
}
