namespace Bentley.UsageLogging.ApiContracts.Location
{

    /// <summary>
    /// Contains information about whether a batch/confirmation operation succeeded or failed
    /// </summary>
    public interface ILogPostingConfirmationResponse
    {
        /// <summary>Gets or sets the status of the request.</summary>
        LogPostingConfirmationRequestStatus Status { get; set; }

        /// <summary>Gets or sets a detail message about the status.</summary>
        string Message { get; set; }
    }
}
