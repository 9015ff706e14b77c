/*
 * Keeps a named set of NamedTimer objects, held both in an insertion-ordered list (used for
 * enumeration, index lookup and report order) and in a dictionary keyed by timer name, so Add,
 * Remove and Clear must update both. CreateTimer and CreateAveragingTimer return the timer already
 * registered under a name or build and register a new one, and Start builds on CreateTimer. The
 * starting and stopped handlers are attached only inside Add, so they must be set before timers
 * are created to reach them. ReportAll sends a title line, a header line and one row per timer
 * through a caller-supplied callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace Bentley.Diagnostics
{
    /// <summary> 
    /// Use the TimerManager to collect a batch of NamedTimers 
    /// Get them to stop so you can query their status
    /// Report on the collection. 
    /// </summary>
    [System.CLSCompliant(true)]
    [DebuggerDisplay("TimerManager: Name={Name}, Count={Count}")]
    public class TimerManager : IEnumerable<NamedTimer>
    {
        /// <summary>
        /// Prepended to every line ReportAll emits, including the title and header lines.
        /// </summary>
        private string m_reportPrefix = "";
        static private TimerManager s_global;
        /// <summary>
        /// Created on first access and shared thereafter; later reads return the same instance.
        /// </summary>
        public static TimerManager Global
        {
            get
            {
                if (TimerManager.s_global == null)
                {
                    s_global = new TimerManager("Global");
                    s_global.Description = "Global TimerManager";
                    s_global.Details = string.Empty;
                }
                return s_global;
            }
        }
        IList<NamedTimer> m_timers = new List<NamedTimer>();
        IDictionary<string, NamedTimer> m_timerIndex = new Dictionary<string, NamedTimer>();
        string m_name;
        string m_description;
        string m_details;
        /// <summary>
        /// Always starts with the two default headers; any further header is used in ReportAll as a
        /// key into each timer's ExtendedData.
        /// </summary>
        List<string> m_columnHeaders;
        public readonly string ColumnHeaderCaseName = "Case name";
        public readonly string ColumnHeaderTime = "Time (seconds)";
        /// <summary>
        /// Write-only; the value is read only when a timer is added, so changing it later does not
        /// affect timers already registered.
        /// </summary>
        public NamedTimer.TimerEventHandler TimerStartingHandler
        {
            [DebuggerStepThrough]
            set { m_timerStartingHandler = value; }
        }
        private NamedTimer.TimerEventHandler m_timerStartingHandler;
        public NamedTimer.TimerEventHandler TimerStoppedHandler
        {
            [DebuggerStepThrough]
            set { m_timerStoppedHandler = value; }
        }
        private NamedTimer.TimerEventHandler m_timerStoppedHandler;
        #region Constructor & Initializers.

        [Obsolete("Deprecated: You should use the TimerManager constructor that takes a 'name' parameter", false)]
        public TimerManager()
        {
            // Gives an empty name, which then appears as such in the report title.
            CommonConstruction("");;
        }
        public TimerManager(string name)
        {
            CommonConstruction(name);
        }
        private void CommonConstruction(string name)
        {
            m_name = name;
            m_description = string.Empty;
            m_details = string.Empty;
            m_columnHeaders = new List<string>();
            // The defaults go first because every report row begins with the timer name and time
            // before any extra columns.
            this.AddColumnHeaders(ColumnHeaderCaseName, ColumnHeaderTime);
        }
        #endregion Constructor & Initializers.

        #region Properties
        public string Name
        {
            [DebuggerStepThrough]
            get { return m_name; }
        }
        public string Description
        {
            [DebuggerStepThrough]
            get { return m_description; }
            [DebuggerStepThrough]
            set { m_description = value; }
        }
        public string Details
        {
            [DebuggerStepThrough]
            get { return m_details; }
            [DebuggerStepThrough]
            set { m_details = value; }
        }
        /// <summary>
        /// A string that fill be fed to a ReportCallbak via ReportAll()
        /// before each row of timing data. The Report prefix is 
        /// and will the Name or Description of enclosing usage. 
        /// It will aid correctly indenting the TimerManager report
        /// within other wider reports.
        /// </summary>
        public string ReportPrefix 
        {
            [DebuggerStepThrough]
            get{return this.m_reportPrefix;} 
            [DebuggerStepThrough]
            set{this.m_reportPrefix =value;} 
        }

        #endregion

        /// <summary>
        /// Headers are appended after those already present, so report columns follow call order.
        /// </summary>
        public void AddColumnHeaders(params string[] columnHeaders)
        {
            m_columnHeaders.AddRange(columnHeaders);
        }

        public void Add(NamedTimer timer)
        {
            m_timers.Add(timer);
            // Dictionary.Add throws on a name already present, so names must be unique within one
            // manager; the Create methods look the name up first for that reason.
            m_timerIndex.Add(timer.Name, timer);
            // Adding a null delegate with += leaves the event unchanged, so unset handlers are
            // harmless here.
            timer.TimerStarting += m_timerStartingHandler;
            timer.TimerStopped += m_timerStoppedHandler;
        }

        public NamedTimer CreateTimer(string name)
        {
            NamedTimer timer;
            // Repeated calls with the same name return the same timer instead of creating a second
            // one.
            if (!m_timerIndex.TryGetValue(name, out timer))
            {
                timer = new NamedTimer(name, this);
                this.Add(timer);
            }
            return timer;
        }

        public AveragingNamedTimer CreateAveragingTimer(string name)
        {
            NamedTimer timer;
            if (!m_timerIndex.TryGetValue(name, out timer))
            {
                timer = new AveragingNamedTimer(name, this);
                this.Add(timer);
            }
            else if (!(timer is AveragingNamedTimer))
            {
                // The exception is passed through ThrowingPolicy.Apply and whatever that returns
                // is thrown.
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new Exception("Attempted to create an AveragingNamedTimer but a non-averaging NamedTimer is already being managed by this TimerManager"));
            }
            // Reached only with a newly created or already averaging timer, so the cast yields a
            // non-null result.
            return timer as AveragingNamedTimer;
        }

        public NamedTimer Start(string name)
        {
            return CreateTimer(name).Start();
        }

        public int Count { get { return m_timers.Count; } }

        public NamedTimer GetTimer(int index)
        {
            // Index follows the order in which timers were added; an out-of-range index makes the
            // list throw.
            return m_timers[index];
        }

        public NamedTimer GetTimer(string name)
        {
            NamedTimer res;
            if (!m_timerIndex.TryGetValue(name, out res)) throw new Exception("No timer named '" + name + "' found in TimerManager");
            return res;
        }

        public NamedTimer Remove(string name)
        {
            // Unknown names throw here, before either collection is changed.
            NamedTimer res = GetTimer(name);
            m_timers.Remove(res);
            m_timerIndex.Remove(name);
            return res;
        }

        public void Clear()
        {
            m_timerIndex.Clear();
            m_timers.Clear();
        }

        #region IEnumerable<NamedTimer> Members

        public IEnumerator<NamedTimer> GetEnumerator()
        {
            return m_timers.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_timers.GetEnumerator();
        }

        #endregion



        /// <summary>
        /// Receives one complete, already formatted report line per call.
        /// </summary>
        public delegate void ReportCallback(string namedTimerToString);

        public void ReportAll(ReportCallback reportCallback)
        {
            // With prefix "  ", Name "Global", Description "Global TimerManager" and empty Details
            // this sends "  Results for: Global, Global TimerManager, ".
            reportCallback(this.ReportPrefix+"Results for: " + Name + ", " + Description + ", " + Details);
            StringBuilder header = new StringBuilder(this.ReportPrefix);
            // Only the first column is written without a leading separator, e.g. "Case name, Time
            // (seconds), Rows".
            bool firstColumn = true;
            foreach(string column in m_columnHeaders)
            {
                if (firstColumn)
                {
                    firstColumn = false;
                    header.Append(column);
                }
                else
                {
                    header.Append( ", " + column);
                }
            }
            reportCallback(header.ToString());
            foreach (NamedTimer timer in this)
            {
                // Milliseconds become seconds with three decimals and at least one integer digit:
                // 1234 gives "1.234", 50 gives "0.050".
                string time = String.Format("{0:#####0.000}", timer.ElapsedMilliseconds / 1000.0);
                string row = ReportPrefix+timer.Name + ", " + time;
                foreach (string column in m_columnHeaders)
                {
                    // The two default columns are already written above; the test is by text, so
                    // an extra header equal to either default is skipped too.
                    if (column == ColumnHeaderCaseName || column == ColumnHeaderTime) continue;
                    object value;
                    if (timer.ExtendedData.TryGetValue(column, out value))
                    {
                        row += ", " + value;
                    }
                    else
                    {
                        // A missing value still writes an empty cell so later columns stay under
                        // their headers.
                        row += ", ";
                    }
                }
                reportCallback(row);
            }
        }
    }
}
