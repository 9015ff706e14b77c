using Newtonsoft.Json;
namespace Bentley.UsageLogging.ApiContracts.IndexManagement
{
    using System.Collections.Generic;

    /// <summary>
    /// Indexer status with its latest run and history; the parameterless constructor leaves Status
    /// at Unknown.
    /// </summary>
    public class IndexerExecutionInfoResult
    {
        public IndexerExecutionInfoResult()
        {
            
        }
        /// <summary>
        /// All arguments are optional, so callers must pass a value to avoid the ambiguity with the
        /// parameterless constructor.
        /// </summary>
        public IndexerExecutionInfoResult(IndexerStatus status = IndexerStatus.Unknown, 
                                    ExtendedIndexerExecutionResult lastResult = null, 
                                    IList<ExtendedIndexerExecutionResult> executionHistory= null)
        {
            this.Status = status;
            this.LastResult = lastResult;
            this.ExecutionHistory = executionHistory;
        }

        /// <summary>
        /// Gets or sets the overall indexer status.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public IndexerStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the result of the most recent indexer execution, regardless
        /// of whether that execution is still in progress or has completed.
        /// </summary>
        [JsonProperty(PropertyName = "lastResult")]
        public ExtendedIndexerExecutionResult LastResult { get; set; }

        /// <summary>
        /// Gets or sets the history of completed indexer executions.
        /// </summary>
        [JsonProperty(PropertyName = "executionHistory")]
        public IList<ExtendedIndexerExecutionResult> ExecutionHistory { get; set; }
    }
}
