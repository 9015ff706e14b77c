/*
 * Immutable record of one log entry whose severity, text and time are fixed at construction.
 * Worker and Machine append and read these entries through their log files.
 */
using System;

namespace Bentley.DistributedProcessing
{
    /// <summary>
    /// One entry of a worker or machine log of a job.
    /// </summary>
    public class LogMessage
    {
        private LoggingSeverity m_severity;
        private string m_message;
        private DateTime m_time;

        public LogMessage(LoggingSeverity severity, string message, DateTime time)
        {
            m_severity = severity;
            m_message = message;
            m_time = time;
        }

        public LoggingSeverity Severity
        {
            get { return m_severity; }
        }

        public string Message
        {
            get { return m_message; }
        }

        public DateTime Time
        {
            get { return m_time; }
        }
    }
}
