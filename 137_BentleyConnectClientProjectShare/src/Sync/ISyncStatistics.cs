/*
 * Collects named counters and timings; HasStat and IncStat support checking and counting events.
 */
namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
    public interface ISyncStatistics
    {
        void AddStat(string key, long value);
        bool HasStat(string key);
        long GetStat(string key);
        void IncStat(string key);
        void StartStopwatch(string stopwatchName);
        void StopStopwatch(string stopwatchName);

        string ToString();
    }
}
