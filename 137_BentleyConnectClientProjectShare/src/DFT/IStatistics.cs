/*
 * Collects named counters and timings for one transfer, and reports efficiency and a text dump.
 */
using System;

namespace Bentley.Connect.Client.ProjectShareSync.DFT
{
    public interface IStatistics
    {
        void AddStat(string key, long value);
        long GetStat(string key);
        double GetEfficieny();
        void StartStopwatch(string stopwatchName);
        void StopStopwatch(string stopwatchName);

        String ToString();
    }
}
