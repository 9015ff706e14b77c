using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.DgnPlatformNET;
using Bentley.Structural.Ism.ApiImp;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;

namespace Bentley.Structural.Ism.IfcIO
{

    /// <summary>
    /// Progress indicator for import/export.
    /// </summary>
    class ProgressIndicator : IfcProgress, IDisposable
    {
        /// <summary>
        /// The progress form runs its modal loop on this thread, so it keeps painting while the
        /// import runs on the caller's thread.
        /// </summary>
        private Thread FormThread;

        public bool Visible;

        // locking the log queue
        private object LogMessageLock = new object();

        // Mutating data
        public int CurrPercent;

        public string PhaseName;

        public bool Finished;

        public bool Canceled;

        public string ToClipboard;

        // Members accessible only inside this class
        private long CurrCounter = 1;      // start from one to handle the case with zero

        private long MaxCounter = 100;     // zero is used for percent

        private List<LogMessage> LogMessages = null;

        // Stage members 
        private double StageStart;

        private double StageEnd = 100;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ProgressIndicator() : base(true)
        {
            // -1 means the percentage is unknown.
            CurrPercent = -1;
            PhaseName = null;
            Finished = false;
            Canceled = false;

            Visible = true;
        }

        /// <summary>
        /// Destructor called by the GC.
        /// </summary>
        ~ProgressIndicator()
        {
            this.Dispose();      // In ProgressIndicator this function don't deal with managed resources
        }

        /// <summary>
        /// Main function of the separate thread.
        /// </summary>
        private void FormThreadProc()
        {
            FormProgress f = new FormProgress(this);
            f.ShowDialog();
            if (ToClipboard != null)
                Clipboard.SetText(ToClipboard);
            Trace.WriteLine("Progress thread finished");
        }

        /// <summary>
        /// Check if the user wants to cancel.
        /// </summary>
        private void CheckCanceled()
        {
            // Any text set by the form is copied on the working thread at each progress callback.
            if (ToClipboard != null)
            {
                Clipboard.SetText(ToClipboard);
            }
            if (Canceled)
            {
                // Finished is set before throwing, so whoever watches it sees the end even though
                // the exception unwinds the import.
                Finished = true;
                throw new OperationCanceledException();
            }
        }

        /// <summary>
        /// Set the currently executing operation.
        /// </summary>
        /// <param name="phase"></param>
        private void SetPhaseName(string phase)
        {
            CheckCanceled();       // the conversion will be stopped in the next native API
            PhaseName = phase;
        }

        /// <summary>
        /// Set progress indicator in percent.
        /// </summary>
        /// <param name="percent">Percent value between 0 and 100; use -1 if not known.</param>
        private void SetProgress(int percent)
        {
            CheckCanceled();       // the conversion will be stopped in the next native API
            // Cancel is still checked even when the value is unchanged.
            if (percent == CurrPercent)
                return;

            CurrPercent = percent;
        }

        public void Start()
        {
            FormThread = new Thread(FormThreadProc);
            FormThread.SetApartmentState(ApartmentState.STA);
            FormThread.Start();
        }

        /// <summary>
        /// Start a numbered phase in the progress indicator.
        /// </summary>
        /// <param name="phaseName">Text descriping the current phase.</param>
        /// <param name="counter">Number to count up to. Use zero for percent.</param>
        public void StartPhase(string phaseName, int counter = -1)
        {
            SetPhaseName(phaseName);
            // Clamped to 1 so the division in IncPahseCounter never divides by zero.
            MaxCounter = Math.Max(counter, 1);
            // Set to -1 so the first increment gives 0%. For example, with counter 4 the
            // increments after that give 25, 50, 75 and 100.
            CurrCounter = -1;
            if (counter > 0)
                IncPahseCounter();
            else
                SetProgress(-1);      // just in case
        }

        /// <summary>
        /// Increment the counter and check if the level is advanced and cancel is needed.
        /// </summary>
        public void IncPahseCounter()
        {
            ++CurrCounter;
            // Rounds to the nearest percent: 1 of 3 gives 33.8, which shows as 33.
            SetProgress((int)(100.0 * CurrCounter / MaxCounter + 0.5));
        }

        public void AddLogMessage(string elem, string format, params object[] args)
        {
            LogMessage msg;
            // A null args array uses the constructor without format arguments.
            if (args != null)
                msg = new LogMessage(elem, format, args);
            else
                msg = new LogMessage(elem, format);

            Trace.WriteLine(msg.MsgTime);
            Trace.WriteLine(msg.Level.ToString());
            Trace.WriteLine(msg.Message);
            // Errors and higher also go to IsmLogger. All levels are traced.
            if (msg.Level >= MessageLevel.Error)
                IsmLogger.error(msg.Message);

            // The lock guards the list against GetLogMessages swapping it out from another thread.
            lock (this.LogMessageLock)
            {
                if (this.LogMessages == null)
                    this.LogMessages = new List<LogMessage>();
                this.LogMessages.Add(msg);
            }
        }

        /// <summary>
        /// Collect all messages from concurrent call to add and return them as a result and
        /// preparing for the next collection.
        /// </summary>
        /// <returns>Enumeration or null.</returns>
        public IEnumerable<LogMessage> GetLogMessages()
        {
            List<LogMessage> list;
            lock (this.LogMessageLock)
            {
                // The caller takes the whole list. The result is null when nothing was added since
                // the last call.
                list = this.LogMessages;
                this.LogMessages = null;
            }
            return list;
        }

        /// <summary>
        /// Close the progress report.
        /// </summary>
        public void Close()
        {
            Trace.WriteLine("Progress close");
            CheckCanceled();
        }

        /// <summary>
        /// Report the count of interest.
        /// </summary>
        /// <param name="pMessage">Description of the event.</param>
        /// <param name="count">Number.</param>
        protected void ReportCountImpl(string pMessage, int count)
        {
            Trace.WriteLine("ReportCountImpl: " + pMessage + " with count" + count);
            CheckCanceled();
        }

        /// <summary>
        /// Report progress event with text and percent.
        /// </summary>
        /// <param name="pMessage">Describes the progress.</param>
        /// <param name="percent">Percent value between 0 and 100.</param>
        protected void ReportProgressImpl(string pMessage, double percent)
        {
            SetPhaseName(pMessage);
            SetProgress((int)(percent + 0.5));
        }

        /// <summary>
        /// Report a progress step.
        /// </summary>
        /// <param name="percent">Percent of the current stage.</param>
        public new void ReportProgressStage(double percent)
        {
            // Percent is scaled as a fraction of the span. For example, StageStart 20, StageEnd 60
            // and percent 0.5 give 20 + 0.5 × 40 = 40.
            double totalPerc = this.StageStart + percent * (StageEnd - StageStart);
            SetProgress((int)(totalPerc + 0.5));
        }

        /// <summary>
        /// Set stage start percentage and size.
        /// </summary>
        /// <param name="startPerc">Percentage of the absolute progress when the stage starts.</param>
        /// <param name="sizePerc">Size of this stage in percentage.</param>
        public new void SetStage(double startPerc, double sizePerc)
        {
            CheckCanceled();
            this.StageStart = startPerc;
            this.StageEnd = sizePerc;
        }

        /// <summary>
        /// Release resources.
        /// </summary>
        public void Dispose()
        {
            // Only raises Finished and holds no handles, so the finalizer can call it too.
            Finished = true;
        }
    }
}
