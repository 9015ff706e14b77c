namespace Bentley.UsageLogging.ApiContracts.Maintenance
{
    /// <summary>
    /// An enumeration over the types of Request Descriptions used to eventually make a backup or restore request
    /// </summary>
    public enum RequestDescriptionType
    {
        /// <summary>
        /// Point In Time Description: contains the destination database name as well as the point in time to restore to
        /// </summary>
        PointInTime,

        /// <summary>
        /// Azure Scheduler Description: contains properties used to configure the service bus queue messages contents as well as scheduling options
        /// </summary>
        AzureScheduler,

        /// <summary>
        /// Current Restore Description: contains the destination database name but will contain the database contents up until the request was made
        /// </summary>
        Current,

        /// <summary>
        /// Status Description: Contains the status of the job
        /// </summary>
        Status
    }
}
