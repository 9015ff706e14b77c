namespace Bentley.ScheduleLinker
{
    /// <summary>
    /// Reports progress; returns false to stop processing.
    /// </summary>
    public delegate bool UpdateDelegate(uint completedTasks, uint totalTasks);
}
