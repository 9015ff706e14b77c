namespace Bentley.UsageLogging.ApiContracts.Location
{
    /// <summary>
    ///  An enumeration over the types of endpoints provided by location service for log posting.
    /// </summary>
    public enum UsageLoggingEndpointType
    {
        /// <summary>
        /// Indicates the immediate endpoint for real-time log posting.
        /// </summary>
        Realtime = 1,

        /// <summary>
        /// Indicates the offline endpoint for batch checkin log posting.
        /// </summary>
        Offline = 2,

        /// <summary>
        /// Indicates that one is getting the endpoint for usage/feature log posting in SES-format.
        /// </summary>
        DeployedSes = 3
    }
}
