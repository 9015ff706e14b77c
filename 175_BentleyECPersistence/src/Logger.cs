using Bentley.ECSystem.Logging;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// Encapsulated the AS logger for this plugable object
    /// </summary>
    class Logger
        {
        // Prevent creation
        private Logger ()
            {
            }

        /// <summary>
        /// Returns the AS logger class
        /// </summary>
        internal static Bentley.Logging.ILogger Instance
            {
            // Created once during static initialization under the name "Bentley.EC.Persistence".
            // QueryResults uses its own logger with a different category.
            get { return m_logInstance; }
            }
        /// <summary>
        /// the AS logger
        /// </summary>
        private static Bentley.Logging.ILogger m_logInstance = LoggerManager.CreateLogger ( "Bentley.EC.Persistence" );

        }

    }
