using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Common.Logging;

namespace Bentley.Licensing.LicenseManagement.Utils
{
    /// <summary>
    /// Times the engine's activities (such as a status request) and writes each one, with its
    /// properties and duration, to the log.
    /// </summary>
    public sealed class SystemActivity
    {
        private static readonly ILog Logger = LogManager.GetLogger<SystemActivity>();
        private readonly Dictionary<string, Stopwatch> _running = new Dictionary<string, Stopwatch>();

        public static SystemActivity Instance { get; } = new SystemActivity();

        /// <summary>One id for this run of the service, carried by every activity it logs.</summary>
        public string ActivityId { get; } = Guid.NewGuid().ToString();

        public void StartActivity(string metricName, string metricCategory, string dataName, IDictionary<string, object> properties)
        {
            lock (_running)
                _running[Key(metricName, metricCategory, dataName)] = Stopwatch.StartNew();
            Logger.Debug($"Activity {metricCategory}/{metricName} ({dataName}) started: {Format(properties)}");
        }

        public void StopActivity(string metricName, string metricCategory, string dataName, IDictionary<string, object> properties)
        {
            Stopwatch watch;
            lock (_running)
            {
                _running.TryGetValue(Key(metricName, metricCategory, dataName), out watch);
                _running.Remove(Key(metricName, metricCategory, dataName));
            }
            Logger.Debug($"Activity {metricCategory}/{metricName} ({dataName}) stopped after {watch?.ElapsedMilliseconds ?? 0} ms: {Format(properties)}");
        }

        private static string Key(string metricName, string metricCategory, string dataName) => metricCategory + "/" + metricName + "/" + dataName;

        private static string Format(IDictionary<string, object> properties) => string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
    }
}
