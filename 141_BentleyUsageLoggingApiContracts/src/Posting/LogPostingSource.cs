namespace Bentley.UsageLogging.ApiContracts.Posting
{
    /// <summary>
    /// An enumeration over the log posting types
    /// </summary>
    public enum LogPostingSource
    {
        /// <summary>
        /// The log is to be posted real-time.
        /// </summary>
        RealTime,

        /// <summary>
        /// Indicates the log is to be posted offline (i.e batch checkin recovery).
        /// </summary>
        Offline,

        /// <summary>
        /// Indicates the log is from a checkout normal use case (i.e. SES)
        /// </summary>
        Checkout,
        // Posted by the licensing client itself, and its check that a posting is its own.
        Client,
        ClientAntiHijack
    }
}
