using System;

namespace Bentley.Update.Client
{
    /// <summary>The schedule of automatic update checks, as the program that runs ScheduledJobs keeps it.</summary>
    public interface ISchedulerSettings
    {
        bool CanCloseSession { get; }
        CheckUpdateOptions CheckUpdateOption { get; }
        bool IsRecommendedProductAllowed { get; }
        bool IsRecommendedUpdateAllowed { get; }
        DateTime LastCheckedDate { get; }
        TimeSpan TimeOfDay { get; }
        Weekday Weekday { get; }
    }
}
