/*
 * Collects named integer counters and named elapsed-time measurements, and formats them as one
 * brace-delimited string. Counters are overwritten by key, and GetEfficieny divides the sum of
 * four transfer counters by "FileSize". A stopwatch must be started before it is stopped. Stopping
 * moves its milliseconds into the results map, so ToString lists only finished timings.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Bentley.Connect.Client.ProjectShareSync.DFT
{
    public class Statistics : IStatistics
    {
        private Dictionary<string, long> _longStats = new Dictionary<string, long>();
        private Dictionary<string, Stopwatch> _runningStopwatches = new Dictionary<string, Stopwatch>();
        private Dictionary<string, long> _stopwatchesResults = new Dictionary<string, long>();

        /// <summary>
        /// Last write wins: a repeated key replaces the earlier value.
        /// </summary>
        public void AddStat(string key, long value)
        {
            if(_longStats.ContainsKey(key))
            {
                _longStats[key] = value;
            }
            else
            {
                _longStats.Add(key, value);
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a key that was never added.
        /// </summary>
        public long GetStat(string key) => _longStats[key];

        public double GetEfficieny()
        {
            // "FileSize" must already be set or this throws. Transfer counters that are absent
            // count as zero.
            var fileSize = _longStats["FileSize"];
            long dataSent = 0;

            if (_longStats.ContainsKey("DownloadedBytes"))
                dataSent += _longStats["DownloadedBytes"];
            if (_longStats.ContainsKey("UploadedBytes"))
                dataSent += _longStats["UploadedBytes"];

            if (_longStats.ContainsKey("DeltaDownloadedSize"))
                dataSent += _longStats["DeltaDownloadedSize"];
            if (_longStats.ContainsKey("DeltaUploadedSize"))
                dataSent += _longStats["DeltaUploadedSize"];

            // A zero file size returns 0.0 rather than dividing. Example: FileSize 200,
            // DownloadedBytes 50 and DeltaUploadedSize 30 give 80 / 200 = 0.4.
            if (fileSize == 0) return 0.0;
            return dataSent / (double)fileSize;
        }

        public void StartStopwatch(string stopwatchName)
        {
            var sw = Stopwatch.StartNew();
            // Starting a name that is still running throws.
            _runningStopwatches.Add(stopwatchName, sw);
        }

        public void StopStopwatch(string stopwatchName)
        {
            if (!_runningStopwatches.ContainsKey(stopwatchName))
                throw new System.ArgumentException("stopwatch with such name is not started");

            var sw = _runningStopwatches[stopwatchName];
            sw.Stop();

            // Timing the same name again replaces its earlier result.
            _stopwatchesResults[stopwatchName] = sw.ElapsedMilliseconds;
            // Removing the entry lets the same name be started again.
            _runningStopwatches.Remove(stopwatchName);
        }

        public override string ToString()
        {
            List<string> longStatsStr = new List<string>();
            foreach(var item in _longStats)
                longStatsStr.Add(string.Format("{{'{0}': {1}}}", item.Key, item.Value));

            // Efficiency is added only when "FileSize" exists, since GetEfficieny would throw
            // without it.
            if (_longStats.ContainsKey("FileSize"))
                longStatsStr.Add(string.Format("{{'Efficiency': {0}}}", GetEfficieny()));

            var sw = new List<string>();
            foreach (var item in _stopwatchesResults)
                sw.Add(string.Format("{{'{0}': {1}}}", item.Key, item.Value));

            // Example result: {{'FileSize': 200},{'Efficiency': 0.4}, 'Times': [{'Sync': 120}]}.
            return "{" + string.Join(",", longStatsStr) + ", 'Times': [" + string.Join(",", sw) + "]}";
        }
    }
}
