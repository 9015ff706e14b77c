using log4net.Appender;
using log4net.Core;

namespace Bentley.Connect.Client
    {
    /// <summary>
    /// Keeps a limited number of events in memory, to prevent memory leaks
    /// </summary>
    public class LimitedMemoryAppender : MemoryAppender
        {
        /// <summary>
        /// appends the event to the memory
        /// </summary>
        /// <param name="loggingEvent">The event.</param>
        protected override void Append(log4net.Core.LoggingEvent loggingEvent)
            {
            // The base class appends first, so the list may briefly hold 101 entries before the
            // trim below restores the cap.
            base.Append(loggingEvent);
            if (m_eventsList.Count > 100)
                {
                // Dropping index 0 discards the oldest event, keeping at most 100 entries.
                m_eventsList.RemoveAt(0);
                }
            }
        }
    }
