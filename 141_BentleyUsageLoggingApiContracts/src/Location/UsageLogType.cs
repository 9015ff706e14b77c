namespace Bentley.UsageLogging.ApiContracts.Location
{
    /// <summary>
    /// An enumeration over the kinds of logging events one can track with usage logging.
    /// </summary>
    public enum UsageLogType
    {
        /// <summary>
        /// Indicates that one is logging a default usage event.
        /// </summary>
        UsageLog = 1,

        /// <summary>
        /// Indicates that one is logging a feature accumulation event.
        /// </summary>
        FeatureLog = 2,

        /// <summary>
        /// Indicates that one is logging a default usage event with a client id
        /// </summary>
        ClientIdUsageLog = 3,

        /// <summary>
        /// Indicates that one is logging a feature accumulation event with a client id
        /// </summary>
        ClientIdFeatureLog = 4
    }
}
