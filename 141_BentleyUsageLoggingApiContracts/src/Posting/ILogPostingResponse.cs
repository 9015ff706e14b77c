namespace Bentley.UsageLogging.ApiContracts.Posting
{
    using System;

    /// <summary>
    /// The class contains information about whether a batch/client log posting operation succeeded or failed
    /// </summary>
    public interface ILogPostingResponse
    {
        /// <summary>
        /// Gets or sets a GUID representing the request.
        /// </summary>
        Guid RequestId { get; set; }

        /// <summary>
        /// Gets or sets the status of the request.
        /// </summary>
        LogPostingResponseStatus Status { get; set; }

        /// <summary>
        /// Gets or sets a detail message about the status
        /// </summary>
        string Message { get; set; }

        /// <summary>
        /// Gets or sets time at which request completes.
        /// </summary>
        long TimeCompleted { get; set; }
    }
}
