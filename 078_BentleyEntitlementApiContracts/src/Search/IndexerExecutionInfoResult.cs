using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// Indexer execution information
    /// </summary>
    public class IndexerExecutionInfoResult
    {
        /// <summary>
        /// Parameterless constructor used when deserializing.
        /// </summary>
        public IndexerExecutionInfoResult()
        {
        }

        /// <summary>
        /// With no arguments the status is Unknown and both the last result and the history are
        /// null.
        /// </summary>
        public IndexerExecutionInfoResult(IndexerStatus status = IndexerStatus.Unknown, ExtendedIndexerExecutionResult lastResult = null, IList<ExtendedIndexerExecutionResult> executionHistory = null)
        {
            Status = status;
            LastResult = lastResult;
            ExecutionHistory = executionHistory;
        }

        /// <summary>
        /// Overall indexer status.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public IndexerStatus Status { get; set; }

        /// <summary>
        /// Can be null if there have been no indexer executions historically.
        /// </summary>
        [JsonProperty(PropertyName = "lastResult")]
        public ExtendedIndexerExecutionResult LastResult { get; set; }

        /// <summary>
        /// Execution history is currently capped at the last 50 indexer executions and includes all in-progress and completed executions.
        /// </summary>
        [JsonProperty(PropertyName = "executionHistory")]
        public IList<ExtendedIndexerExecutionResult> ExecutionHistory { get; set; }
    }

    /// <summary>
    /// Represents the details from an indexer execution result.
    /// </summary>
    public class ExtendedIndexerExecutionResult
    {
        /// <summary>
        /// The backing fields let the setters derive the typed views whenever the raw string is
        /// assigned.
        /// </summary>
        private string _finalTrackingState;
        private string _initialTrackingState;
        private TimeSpan? _elapsedTime;

        /// <summary>
        /// Newtonsoft binds the JSON keys to these parameters by name. Keys whose names differ,
        /// such as itemsProcessed and itemsFailed, fall back to the defaults here and are then set
        /// through the properties.
        /// </summary>
        [JsonConstructor]
        public ExtendedIndexerExecutionResult(
            IndexerExecutionStatus status = IndexerExecutionStatus.TransientFailure,
            string errorMessage = null,
            DateTimeOffset? startTime = null,
            DateTimeOffset? endTime = null,
            IList<ItemLevelIndexingError> errors = null,
            int itemCount = 0,
            int failedItemCount = 0,
            string initialTrackingState = null,
            string finalTrackingState = null)
        {
            Status = status;
            ErrorMessage = errorMessage;
            StartTime = startTime;
            EndTime = endTime;
            Errors = errors;
            ItemCount = itemCount;
            FailedItemCount = failedItemCount;
            InitialTrackingState = initialTrackingState;
            FinalTrackingState = finalTrackingState;
        }

        /// <summary>
        /// Shallow copy: the Errors list is shared with the source.
        /// </summary>
        public ExtendedIndexerExecutionResult(ExtendedIndexerExecutionResult other) : this(other.Status, other.ErrorMessage, other.StartTime, other.EndTime, other.Errors, other.ItemCount, other.FailedItemCount, other.InitialTrackingState, other.FinalTrackingState)
        {
        }

        /// <summary>
        /// The error message indicating the top-level error, if any.
        /// </summary>
        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// The item-level indexing errors.
        /// </summary>
        [JsonProperty(PropertyName = "errors")]
        public IList<ItemLevelIndexingError> Errors { get; set; }

        /// <summary>
        /// The number of items that failed to be indexed.
        /// </summary>
        [JsonProperty(PropertyName = "itemsFailed")]
        public int FailedItemCount { get; set; }

        /// <summary>
        /// Change tracking state of the indexer.
        /// </summary>
        [JsonProperty(PropertyName = "finalTrackingState")]
        public string FinalTrackingState
        {
            get
            {
                return _finalTrackingState;
            }
            // Every assignment recomputes the Date, Long and Double views, so they never keep
            // values from an earlier string.
            set
            {
                _finalTrackingState = value;
                DateTimeOffset parsedDate;
                long parsedLong;
                double parsedDouble;
#pragma warning disable AvoidLiteralPropertySetters // Avoid setting the private setters to literal values
                // Strings with no offset are read as UTC. For a date, Long holds its ticks; for
                // example, a midnight UTC date of 0001-01-02 gives 864000000000.
                if (DateTimeOffset.TryParse(value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out parsedDate))
                {
                    FinalTrackingStateDate = parsedDate;
                    FinalTrackingStateLong = parsedDate.Ticks;
                }
                else
                {
                    FinalTrackingStateDate = null;
                    FinalTrackingStateLong = null;
                }

                // The long is parsed only when no date was read, so the ticks from a date take
                // precedence over an integer parse.
                if (FinalTrackingStateLong == null && long.TryParse(value, out parsedLong))
                {
                    FinalTrackingStateLong = parsedLong;
                }

                // Parsed independently of the date, using the current culture. A plain integer
                // string fills both Long and Double.
                if (double.TryParse(value, out parsedDouble))
                {
                    FinalTrackingStateDouble = parsedDouble;
                }
                else
                {
                    FinalTrackingStateDouble = null;
                }
#pragma warning restore AvoidLiteralPropertySetters // Avoid setting the private setters to literal values
            }
        }

        /// <summary>
        /// The private setter is reached only through FinalTrackingState. The value is still
        /// written out to JSON.
        /// </summary>
        [JsonProperty("finalTrackingStateDate")]
        public DateTimeOffset? FinalTrackingStateDate { get; private set; }

        [JsonProperty("finalTrackingStateLong")]
        public long? FinalTrackingStateLong { get; private set; }

        [JsonProperty("finalTrackingStateDouble")]
        public double? FinalTrackingStateDouble { get; private set; }

        /// <summary>
        /// Change tracking state used when the indexing operation started.
        /// </summary>
        [JsonProperty(PropertyName = "initialTrackingState")]
        public string InitialTrackingState
        {
            get
            {
                return _initialTrackingState;
            }
            // Same derivation as FinalTrackingState, applied to the initial state.
            set
            {
                _initialTrackingState = value;
                DateTimeOffset parsedDate;
                long parsedLong;
                double parsedDouble;
#pragma warning disable AvoidLiteralPropertySetters // Avoid setting the private setters to literal values
                // Strings with no offset are read as UTC, and the ticks of the parsed date take
                // the place of an integer parse.
                if (DateTimeOffset.TryParse(value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out parsedDate))
                {
                    InitialTrackingStateDate = parsedDate;
                    InitialTrackingStateLong = parsedDate.Ticks;
                }
                else
                {
                    InitialTrackingStateDate = null;
                    InitialTrackingStateLong = null;
                }

                // This runs only when the date parse failed.
                if (InitialTrackingStateLong == null && long.TryParse(value, out parsedLong))
                {
                    InitialTrackingStateLong = parsedLong;
                }

                // The double parse uses the current culture, unlike the invariant culture used for
                // the date.
                if (double.TryParse(value, out parsedDouble))
                {
                    InitialTrackingStateDouble = parsedDouble;
                }
                else
                {
                    InitialTrackingStateDouble = null;
                }
#pragma warning restore AvoidLiteralPropertySetters // Avoid setting the private setters to literal values
            }
        }

        [JsonProperty("initialTrackingStateDate")]
        public DateTimeOffset? InitialTrackingStateDate { get; private set; }

        [JsonProperty("initialTrackingStateLong")]
        public long? InitialTrackingStateLong { get; private set; }

        [JsonProperty("initialTrackingStateDouble")]
        public double? InitialTrackingStateDouble { get; private set; }

        /// <summary>
        /// The number of items that were processed during the indexing operation. This includes both successful and failed items.
        /// </summary>
        [JsonProperty(PropertyName = "itemsProcessed")]
        public int ItemCount { get; set; }

        /// <summary>
        /// The start time of the indexer execution.
        /// </summary>
        [JsonProperty(PropertyName = "startTime")]
        public DateTimeOffset? StartTime { get; set; }

        /// <summary>
        /// The end time of the indexer execution.
        /// </summary>
        [JsonProperty(PropertyName = "endTime")]
        public DateTimeOffset? EndTime { get; set; }

        /// <summary>
        /// The property is read-only, so elapsedTime is written out but ignored on input.
        /// </summary>
        [JsonProperty("elapsedTime")]
        public TimeSpan? ElapsedTime
        {
            get
            {
                // The value is computed once and cached; changing StartTime or EndTime later
                // leaves the cached value in place. For example, a start at 10:00 and an end at
                // 10:05 give 00:05:00. The result stays null while either time is missing.
                if (!_elapsedTime.HasValue && EndTime.HasValue && StartTime.HasValue)
                {
                    _elapsedTime = EndTime.Value.Subtract(StartTime.Value);
                }

                return _elapsedTime;
            }
        }

        /// <summary>
        /// The status of the indexer execution.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public IndexerExecutionStatus Status { get; set; }
    }

    /// <summary>
    /// Represents a failure to index an individual item.
    /// </summary>
    public class ItemLevelIndexingError
    {
        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public ItemLevelIndexingError()
        {
        }

        /// <summary>
        /// Both values default to null.
        /// </summary>
        public ItemLevelIndexingError(string key = null, string errorMessage = null)
        {
            Key = key;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// The error message indicating why the indexing failed for a particular item.
        /// </summary>
        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// The key of the item that failed indexing.
        /// </summary>
        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }
    }
}
