namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    /// <summary>
    /// Success is zero and every failure is negative, so callers can test for zero rather than
    /// compare against each member.
    /// </summary>
    public enum AcknowledgeAlertResponseStatus
    {
        Success = 0,

        // ReSharper disable once InconsistentNaming
        Failure = -1
    }

    /// <summary>
    /// Result of acknowledging an overage alert; Message may be set on success as well as on
    /// failure.
    /// </summary>
    public interface IAcknowledgeAlertResponse
    {
        /// <summary>
        /// Response status. Success if 0, failure otherwise.
        /// </summary>
        AcknowledgeAlertResponseStatus Status { get; set; }

        /// <summary>
        /// A message describing a failure, or possibly warnings during success.
        /// </summary>
        string Message { get; set; }

    }

}
