namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    /// <summary>
    /// Same sign convention as the other response statuses: zero for success, negative for failure.
    /// </summary>
    public enum WelvalixDebugOutputResponseStatus
    {
        Success = 0,

        // ReSharper disable once InconsistentNaming
        Failure = -1
    }

    /// <summary>
    /// LastModifiedTimeUtc is carried as a string rather than a DateTime, so callers parse it
    /// themselves.
    /// </summary>
    public interface IWelvalixDebugOutputResponse
    {
        /// <summary>
        /// Response status. Success if 0, failure otherwise.
        /// </summary>
        WelvalixDebugOutputResponseStatus Status { get; set; }

        /// <summary>
        /// Timestamp of when the blob file used in the current query was last modified.
        /// </summary>
        string LastModifiedTimeUtc { get; set; }

        /// <summary>
        /// The name of the blob file used in the current query.
        /// </summary>
        string BlobFile { get; set; }

        /// <summary>
        /// A message describing a failure, or possibly warnings during success.
        /// </summary>
        string Message { get; set; }

    }

}
