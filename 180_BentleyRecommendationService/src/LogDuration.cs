/*
 * Times an operation from construction onward and logs the elapsed milliseconds through
 * Logging.Info, either as completed via Finished or as abandoned via TimedOut.
 */
namespace Bentley.Recommendation.Service
    {
    using System.Diagnostics;

    internal struct LogDuration
        {
        public LogDuration(string operation)
            {
            // A null or empty name is replaced so the logged message still carries a label.
            if (string.IsNullOrEmpty(operation))
                {
                operation = "operation not provided (programmer error)";
                }

            m_operation = operation;
            m_stopwatch = Stopwatch.StartNew();
            }

        private readonly string m_operation;

        private readonly Stopwatch m_stopwatch;

        public void Finished()
            {
            // A default-initialized struct leaves both fields null, so this logs an error instead
            // of throwing a NullReferenceException.
            if (null == m_operation || null == m_stopwatch)
                {
                Logging.Error("LogDuration.Finished() - Programmer error: default constructor must have been used");
                return;
                }

            // The stopwatch is never stopped, so a repeated call reports a larger time.
            var duration = m_stopwatch.ElapsedMilliseconds;
            var message = $"{m_operation} took {duration} milliseconds";

            Logging.Info(message);
            }

        public void TimedOut()
            {
            if (null == m_operation || null == m_stopwatch)
                {
                Logging.Error("LogDuration.TimedOut() - Programmer error: default constructor must have been used");
                return;
                }

            var duration = m_stopwatch.ElapsedMilliseconds;
            var message = $"{m_operation} abandoned after {duration} milliseconds";

            Logging.Info(message);
            }
        }
    }
