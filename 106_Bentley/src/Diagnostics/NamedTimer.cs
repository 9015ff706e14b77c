using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Bentley.Diagnostics
{
    /// <summary>
    /// A stopwatch with a name. Start returns the timer itself so that a using block stops it;
    /// ElapsedMilliseconds is the time of the last run. ExtendedData holds the extra report
    /// columns that a TimerManager looks up by header name.
    /// </summary>
    [DebuggerDisplay("NamedTimer: Name={Name}, ElapsedMilliseconds={ElapsedMilliseconds}")]
    public class NamedTimer : IDisposable
    {
        public delegate void TimerEventHandler(NamedTimer timer);
        public event TimerEventHandler TimerStarting;
        public event TimerEventHandler TimerStopped;

        private readonly string m_name;
        private readonly TimerManager m_manager;
        private readonly Stopwatch m_stopwatch = new Stopwatch();
        private readonly IDictionary<string, object> m_extendedData = new Dictionary<string, object>();

        public NamedTimer(string name) : this(name, null) { }
        public NamedTimer(string name, TimerManager manager)
        {
            m_name = name;
            m_manager = manager;
        }

        public string Name { get { return m_name; } }
        public IDictionary<string, object> ExtendedData { get { return m_extendedData; } }
        public virtual long ElapsedMilliseconds { get { return m_stopwatch.ElapsedMilliseconds; } }
        public double ElapsedSeconds { get { return ElapsedMilliseconds / 1000.0; } }

        public NamedTimer Start()
        {
            if (TimerStarting != null) TimerStarting(this);
            m_stopwatch.Reset();
            m_stopwatch.Start();
            return this;
        }

        /// <summary>
        /// Stopping a timer that is not running does nothing, so Dispose after Stop is harmless.
        /// </summary>
        public void Stop()
        {
            if (!m_stopwatch.IsRunning) return;
            m_stopwatch.Stop();
            OnStopped(m_stopwatch.ElapsedMilliseconds);
            if (TimerStopped != null) TimerStopped(this);
        }

        protected virtual void OnStopped(long runMilliseconds) { }

        public void Dispose()
        {
            Stop();
        }

        public override string ToString()
        {
            return Name + ": " + String.Format("{0:#####0.000}", ElapsedMilliseconds / 1000.0) + " seconds";
        }
    }

    /// <summary>
    /// A NamedTimer whose ElapsedMilliseconds is the mean of all its completed runs.
    /// </summary>
    public class AveragingNamedTimer : NamedTimer
    {
        private long m_totalMilliseconds;
        private int m_runs;

        public AveragingNamedTimer(string name, TimerManager manager) : base(name, manager) { }

        public int Runs { get { return m_runs; } }
        public override long ElapsedMilliseconds { get { return m_runs == 0 ? 0 : m_totalMilliseconds / m_runs; } }

        protected override void OnStopped(long runMilliseconds)
        {
            m_totalMilliseconds += runMilliseconds;
            m_runs++;
        }
    }
}
