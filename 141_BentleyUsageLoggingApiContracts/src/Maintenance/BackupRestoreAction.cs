namespace Bentley.UsageLogging.ApiContracts.Maintenance
{
    /// <summary>
    /// Enumeration over the types of backup/restore actions to take.
    /// </summary>
    public enum BackupRestoreAction
    {
        /// <summary>
        /// Indicates we should take a full backup of the PostingService database.
        /// </summary>
        FullBackup,

        /// <summary>
        /// Indicates we should take a incremental backup of the PostingService database.
        /// </summary>
        IncrementalBackup,

        /// <summary>
        /// Indicates we should restore the PostingService database from a full backup.
        /// </summary>
        FullRestore,

        /// <summary>
        /// Indicates we should restore the PostingService database from a incremental backup.
        /// </summary>
        IncrementalRestore,

        /// <summary>
        /// Exception is reported if action is failed
        /// </summary>
        Exception,

        /// <summary>
        /// Completed is reported if action is success
        /// </summary>
        Completed
    }
}
