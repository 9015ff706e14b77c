namespace Bentley.UsageLogging.ApiContracts.Location
{
    /// <summary>
    /// An internal mechanism for tracking the success of the log posting functionality.
    /// </summary>
    public enum LogPostingConfirmationRequestStatus
    {
        /// <summary>Indicates that the request was successful.</summary>
        Success = 0,

        /// <summary>Indicates that the request was not successful.</summary>
        Failure = -1
    }
}
