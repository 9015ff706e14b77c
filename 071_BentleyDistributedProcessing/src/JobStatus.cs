namespace Bentley.DistributedProcessing
{
    /// <summary>
    /// Status of a job, stored by name in the job's status file. The numbers cross to native code
    /// as ints (InteropFunctions.GetJobStatus/SetJobStatus); 4, the value native code gets when no
    /// job is current, is Canceled so that a processor without a job stops.
    /// </summary>
    public enum JobStatus
    {
        None = 0,
        NotStarted = 1,
        Active = 2,
        InProgress = 3,
        Canceled = 4,
        Complete = 5,
        Success = 6,
        Failure = 7,
    }

    /// <summary>
    /// Status of one processor (worker process) of a job, stored by name in its status file.
    /// </summary>
    public enum WorkerStatus
    {
        None = 0,
        Active = 1,
        Processed = 2,
        Failure = 3,
    }

    /// <summary>
    /// Status of a machine taking part in a job, stored by name in its status file. Inactive keeps
    /// the controller of that machine off the job; Restarted lets it work on the job again.
    /// </summary>
    public enum MachineStatus
    {
        None = 0,
        Idle = 1,
        Inactive = 2,
        Processed = 3,
        Restarted = 4,
    }

    /// <summary>
    /// Kind of interrupt written to the cancel messages folder: Cancel ends the job everywhere,
    /// Immediate stops the processors it is addressed to.
    /// </summary>
    public enum JobInterruptType
    {
        None = 0,
        Cancel = 1,
        Immediate = 2,
    }

    /// <summary>
    /// Severity of a job log message, stored by name in the log files. The numbers follow
    /// Bentley.Logging.SEVERITY, shifted by one so that 0 is None.
    /// </summary>
    public enum LoggingSeverity
    {
        None = 0,
        Fatal = 1,
        Error = 2,
        Warning = 3,
        Info = 4,
        Debug = 5,
        Trace = 6,
    }

    /// <summary>
    /// Cached job properties that a JobCacheInvalidated message makes stale.
    /// </summary>
    internal enum JobCacheEnum
    {
        Data,
    }

    public delegate void JobCanceledEventHandler(object sender, JobCanceledEventArgs eventArgs);
    public delegate void JobCreatedEventHandler(object sender, JobCreatedEventArgs eventArgs);
    public delegate void JobDeletedEventHandler(object sender, JobDeletedEventArgs eventArgs);
    public delegate void JobInfoUpdateEventHandler(object sender, JobInfoUpdateEventArgs eventArgs);
    public delegate void JobProgressUpdateEventHandler(object sender, JobProgressUpdateEventArgs eventArgs);
    public delegate void JobStatusUpdateEventHandler(object sender, JobStatusUpdateEventArgs eventArgs);
    public delegate void WorkerAddedEventHandler(object sender, WorkerAddedEventArgs eventArgs);
    public delegate void WorkerUpdatedEventHandler(object sender, WorkerUpdatedEventArgs eventArgs);
    internal delegate void JobCacheInvalidateEventHandler(object sender, JobCacheInvalidateEventArgs eventArgs);
    public delegate void WriteMessageEventHandler(object sender, WriteMessageEventArgs args);
}
