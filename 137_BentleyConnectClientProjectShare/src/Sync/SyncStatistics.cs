using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
  public interface ISyncStatistics
  {
    #region Methods

    void AddStat(string key, long value);
    bool HasStat(string key);
    long GetStat(string key);
    void IncStat(string key);
    void StartStopwatch(string stopwatchName);
    void StopStopwatch(string stopwatchName);
    string ToString();

    #endregion Methods
  }

  public class SyncStatistics : ISyncStatistics
  {
    #region Fields

    private Dictionary<string, long> _longStats = new Dictionary<string, long>();
    private Dictionary<string, Stopwatch> _runningStopwatches = new Dictionary<string, Stopwatch>();
    private Dictionary<string, long> _stopwatchesResults = new Dictionary<string, long>();

    #endregion Fields

    /// <summary>
    /// Defines additional statistics info to be collected during synchronization
    /// </summary>
    #region Methods

    public void AddStat(string key, long value)
    {
      if (_longStats.ContainsKey(key))
      {
        _longStats[key] = value;
      }
      else
      {
        _longStats.Add(key, value);
      }
    }

    public bool HasStat(string key)
    {
      return _longStats.ContainsKey(key);
    }

    public long GetStat(string key)
    {
      return _longStats[key];
    }

    public void IncStat(string key)
    {
      // A missing key starts at 1, so the first increment leaves the count at 1.
      if (_longStats.ContainsKey(key)) _longStats[key]++; else _longStats[key] = 1;
    }

    /// <summary>
    /// Collects information about elapsed milliseconds of the synchronization
    /// </summary>
    public void StartStopwatch(string stopwatchName)
    {
      var sw = Stopwatch.StartNew();
      // Starting a name that is already running throws, because Dictionary.Add rejects duplicate
      // keys.
      _runningStopwatches.Add(stopwatchName, sw);
    }

    public void StopStopwatch(string stopwatchName)
    {
      // The stopwatch leaves the running set once stopped, so the same name can be started again
      // and its next stop overwrites the stored result.
      if (!_runningStopwatches.ContainsKey(stopwatchName)) throw new ArgumentException("stopwatch with such name is not started");
      var stopwatch = _runningStopwatches[stopwatchName];
      stopwatch.Stop();
      _stopwatchesResults[stopwatchName] = stopwatch.ElapsedMilliseconds;
      _runningStopwatches.Remove(stopwatchName);
    }

    /// <summary>
    /// Returns the synchronization's statistics collected in a json format.
    /// </summary>
    public override string ToString()
    {
      var longStatsItems = new List<string>();
      foreach (var item in _longStats) longStatsItems.Add(String.Format("{{'{0}': {1}}}", item.Key, item.Value));
      var stopwatchResultsItems = new List<string>();
      foreach (var item in _stopwatchesResults) stopwatchResultsItems.Add(String.Format("{{'{0}': {1}}}", item.Key, item.Value));
      // The output uses single quotes, so it is JSON-like rather than valid JSON. For example:
      // {{'Files': 3}, 'Times': [{'Sync': 120}]}.
      return "{" + string.Join(",", longStatsItems) + ", 'Times': [" + string.Join(",", stopwatchResultsItems) + "]}";
    }

    #endregion Methods
  }
}
