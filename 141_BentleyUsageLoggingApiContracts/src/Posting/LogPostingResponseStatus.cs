namespace Bentley.UsageLogging.ApiContracts.Posting
{
    /// <summary>
    /// An enumeration over the different states a batch log posting can be in.
    /// </summary>
    public enum LogPostingResponseStatus
    {
        /// <summary>
        /// Indicates that the batch log posting has been successfully recorded.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Indicates that something has gone wrong with the batch log posting.
        /// </summary>
        Failure = -1
    }
}
