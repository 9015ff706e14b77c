namespace DistributedProcessingController
{
    /// <summary>
    /// Who decides whether the processors run: the schedule (the state the controller starts in),
    /// or the user, who started or stopped them all by hand.
    /// </summary>
    public enum ProcessorState
    {
        OnSchedule,
        ManuallyStarted,
        ManuallyStopped
    }
}
