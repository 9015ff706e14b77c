namespace Bentley.UsageLogging.ApiContracts.IndexManagement
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using Newtonsoft.Json;

    /// <summary>
    /// One indexer run; tracking states are also exposed as parsed date, long and double forms.
    /// </summary>
    public class ExtendedIndexerExecutionResult
    {
        private string _finalTrackingState;
        private string _initialTrackingState;
        private TimeSpan? _elapsedTime;

        /// <summary>
        /// Newtonsoft.Json uses this constructor, so missing "status" becomes TransientFailure.
        /// Derived Date, Long and Double values in the JSON are ignored and recomputed from the
        /// tracking strings.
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
            this.Status = status;
            this.ErrorMessage = errorMessage;
            this.StartTime = startTime;
            this.EndTime = endTime;
            this.Errors = errors;
            this.ItemCount = itemCount;
            this.FailedItemCount = failedItemCount;
            this.InitialTrackingState = initialTrackingState;
            this.FinalTrackingState = finalTrackingState;
        }

        /// <summary>
        /// Shallow copy: the Errors list is shared with the source object.
        /// </summary>
        public ExtendedIndexerExecutionResult(ExtendedIndexerExecutionResult other)
            : this(
                other.Status,
                other.ErrorMessage,
                other.StartTime,
                other.EndTime,
                other.Errors,
                other.ItemCount,
                other.FailedItemCount,
                other.InitialTrackingState,
                other.FinalTrackingState)
        {
        }

        /// <summary>
        /// Gets or sets the error message or a combination of error messages, if any, if the indexer execution failed.
        /// </summary>
        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets item level errors.
        /// </summary>
        [JsonProperty(PropertyName = "errors")]
        public IList<ItemLevelIndexingError> Errors { get; set; }

        /// <summary>
        /// Gets or sets the number of items that failed to be indexed.
        /// </summary>
        [JsonProperty(PropertyName = "itemsFailed")]
        public int FailedItemCount { get; set; }

        /// <summary>
        /// Gets or sets the final tracking state for the execution.
        /// </summary>
        [JsonProperty(PropertyName = "finalTrackingState")]
        public string FinalTrackingState
        {
            get
            {
                return this._finalTrackingState;
            }

            set
            {
                DateTimeOffset finalTrackingStateDate;
                // Tried first with invariant culture; a string without offset is taken as UTC. A
                // date also sets Long to its Ticks, for example midnight 1 Jan 2000 UTC gives
                // 630822816000000000.
                if (DateTimeOffset.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out finalTrackingStateDate))
                {
                    this.FinalTrackingStateDate = finalTrackingStateDate;
                    this.FinalTrackingStateLong = finalTrackingStateDate.Ticks;
                }
                else
                {
                    this.FinalTrackingStateDate = null;
                    this.FinalTrackingStateLong = null;
                }

                // Only a non-date string falls back to plain integer parsing, so "12345" gives
                // Long 12345 while a date keeps its ticks.
                if (!this.FinalTrackingStateLong.HasValue)
                {
                    long finalTrackingStateLong;
                    if (long.TryParse(value, out finalTrackingStateLong))
                    {
                        this.FinalTrackingStateLong = finalTrackingStateLong;
                    }
                }

                double finalTrackingStateDouble;
                // Parsed with the current culture and independent of the steps above, so a date
                // string leaves Double null.
                if (double.TryParse(value, out finalTrackingStateDouble))
                {
                    this.FinalTrackingStateDouble = finalTrackingStateDouble;
                }
                else
                {
                    this.FinalTrackingStateDouble = null;
                }

                // Stored last; a null value clears all three derived forms.
                this._finalTrackingState = value;
            }
        }

        /// <summary>
        /// Gets the equivalent DateTimeOffset representation of the final state of this indexer execution.
        /// </summary>
        [JsonProperty(PropertyName = "finalTrackingStateDate")]
        public DateTimeOffset? FinalTrackingStateDate { get; private set; }

        /// <summary>
        /// Gets the equivalent Int64 representation of the final state of this indexer execution.
        /// </summary>
        [JsonProperty(PropertyName = "finalTrackingStateLong")]
        public long? FinalTrackingStateLong { get; private set; }

        /// <summary>
        /// Gets the equivalent Double-precision floating point representation of the final state of this indexer execution.
        /// </summary>
        [JsonProperty(PropertyName = "finalTrackingStateDouble")]
        public double? FinalTrackingStateDouble { get; private set; }

        /// <summary>
        /// Gets or sets the high water-mark tracking state for the start of an indexer execution.
        /// </summary>
        [JsonProperty(PropertyName = "initialTrackingState")]
        public string InitialTrackingState
        {
            get
            {
                return this._initialTrackingState;
            }

            set
            {
                DateTimeOffset initialTrackingStateDate;
                // Same rules as FinalTrackingState: date first, then long, then double.
                if (DateTimeOffset.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out initialTrackingStateDate))
                {
                    this.InitialTrackingStateDate = initialTrackingStateDate;
                    this.InitialTrackingStateLong = initialTrackingStateDate.Ticks;
                }
                else
                {
                    this.InitialTrackingStateDate = null;
                    this.InitialTrackingStateLong = null;
                }

                // Only when the date parse failed.
                if (!this.InitialTrackingStateLong.HasValue)
                {
                    long initialTrackingStateLong;
                    if (long.TryParse(value, out initialTrackingStateLong))
                    {
                        this.InitialTrackingStateLong = initialTrackingStateLong;
                    }
                }

                double initialTrackingStateDouble;
                if (double.TryParse(value, out initialTrackingStateDouble))
                {
                    this.InitialTrackingStateDouble = initialTrackingStateDouble;
                }
                else
                {
                    this.InitialTrackingStateDouble = null;
                }

                this._initialTrackingState = value;
            }
        }

        /// <summary>
        /// Gets the equivalent DateTimeOffset representation of the initial state of this indexer execution.
        /// </summary>
        [JsonProperty(PropertyName = "initialTrackingStateDate")]
        public DateTimeOffset? InitialTrackingStateDate { get; private set; }

        /// <summary>
        /// Gets the equivalent Int64 representation of the initial state of this indexer execution.
        /// </summary>
        [JsonProperty(PropertyName = "initialTrackingStateLong")]
        public long? InitialTrackingStateLong { get; private set; }

        /// <summary>
        /// Gets the equivalent Double-precision floating point representation of the initial state of this indexer execution.
        /// </summary>
        [JsonProperty(PropertyName = "initialTrackingStateDouble")]
        public double? InitialTrackingStateDouble { get; private set; }

        /// <summary>
        /// Gets or sets the number of items that were ingested by the indexer for this execution.
        /// </summary>
        [JsonProperty(PropertyName = "itemsProcessed")]
        public int ItemCount { get; set; }

        /// <summary>
        /// Gets or sets the start time for this execution.
        /// </summary>
        [JsonProperty(PropertyName = "startTime")]
        public DateTimeOffset? StartTime { get; set; }

        /// <summary>
        /// Gets or sets the end time for this execution, or <c>null</c> if the execution is still in progress.
        /// </summary>
        [JsonProperty(PropertyName = "endTime")]
        public DateTimeOffset? EndTime { get; set; }

        /// <summary>
        /// Gets the total elapsed time for this execution if the execution end time is set (i.e. the execution has completed).
        /// Note that this is a computed property based on <see cref="StartTime" /> and <see cref="EndTime" />.
        /// </summary>
        [JsonProperty(PropertyName = "elapsedTime")]
        public TimeSpan? ElapsedTime
        {
            get
            {
                // Cached on first read once both times exist; later changes to StartTime or
                // EndTime do not change it.
                if (!this._elapsedTime.HasValue)
                {
                    // Stays null while the run is in progress or when the start time is missing.
                    if (this.EndTime.HasValue)
                    {
                        if (this.StartTime.HasValue)
                        {
                            this._elapsedTime = this.EndTime.Value.Subtract(this.StartTime.Value);
                        }
                    }
                }

                return this._elapsedTime;
            }
        }

        /// <summary>
        /// Gets or sets the execution status.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public IndexerExecutionStatus Status { get; set; }
    }
}
