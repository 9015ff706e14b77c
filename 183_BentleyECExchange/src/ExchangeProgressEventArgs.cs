using System;

namespace Bentley.ECExchange
    {
    /// <summary>
    /// Eventargs to report the export/import progress to an application
    /// </summary>
    public class ExchangeProgressEventArgs : EventArgs
        {
        /// <summary>
        /// Starts false; it changes only through the Abort setter, which lets it go from false to
        /// true but never back.
        /// </summary>
        bool m_abort;
        String m_operation;
        int m_overallProgress;
        
        /// <summary>
        /// Initialises an instance of the ExchangeProgressEventArgs class 
        /// </summary>
        /// <param name="operation">Contains the operation being exectued</param>
        /// <param name="overallProgress">Percentage of the overall progress</param>
        public ExchangeProgressEventArgs (string operation, int overallProgress)
            {
            m_operation = operation;
            // Stored as given with no range check, so a value outside 0-100 passes straight
            // through to OverallProgress.
            m_overallProgress = overallProgress;
            }
            
        /// <summary>
        /// Contains the name of the current operation being exectued
        /// </summary>
        public string Operation
            {
            get { return m_operation; }
            }
        
        /// <summary>
        /// A integer that represents the overall progress (%, 0-100)
        /// </summary>
        public int OverallProgress
            {
            get { return m_overallProgress; }
            }

        /// <summary>
        /// Abort the data import/export
        /// </summary>
        /// <remarks>
        /// Once set to true it cannot be reset to false.
        /// </remarks>
        public bool Abort
            {
            get {  return m_abort; }
            // The setter only acts while the flag is false, so one handler's true survives a later
            // handler assigning false; the flag stays raised for the rest of the operation.
            set { if (!m_abort) m_abort = value; }
            }   
        }
    }
