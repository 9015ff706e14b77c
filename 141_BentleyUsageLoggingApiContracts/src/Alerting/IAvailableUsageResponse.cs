namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    public enum AvailableUsageResponseStatus
    {
        /// <summary>
        /// Zero is success and negative is failure, matching the other status enums in these
        /// contracts.
        /// </summary>
        Success =0,
        Failure =-1
    }

    /// <summary>
    /// Starts at 1, so a default (zero) value is not a defined mode and shows the field was never
    /// set.
    /// </summary>
    public enum AvailableUsageResponseAlertMode
    {
        NoAlert = 1,
        ShouldAlert = 2,
        Blocked = 3
    }

    /// <summary>
    /// Answer to an available usage query; AlertMode tells the client whether to carry on, warn the
    /// user or stop.
    /// </summary>
    public interface IAvailableUsageResponse
    {
        /// <summary>
        /// Response status. Success if 0 failure otherwise
        /// </summary>
        AvailableUsageResponseStatus Status { get; set; }

        /// <summary>
        /// @NullForbidden - The amount of usage in use or checked out.
        /// </summary>
        int CurrentCount { get; set; }

        /// <summary>
        /// @NullForbidden - the maximum amount of usage allowed for this ultimate.user/product/feature string.
        /// </summary>
        int MaxCount { get; set; }

        /// <summary>
        /// @NullForbidden
        /// </summary>
        AvailableUsageResponseAlertMode AlertMode { get; set; }

        /// <summary>
        /// A message describing a failure, or possibly warnings during success.
        /// </summary>
        string Message { get; set; }
    }
}
