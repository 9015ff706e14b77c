/*
 * Exposes one logger for the common presentation category; the static field initializer creates
 * it, and every internal caller shares it.
 */
using Bentley.ECSystem.Logging;

namespace Bentley.EC.Presentation
    {
    // internal class for utilizing logging
    internal static class Logger
        {
        private static Bentley.Logging.ILogger m_logInstance = LoggerManager.CreateLogger ("Bentley.EC.Presentation.Common");

        internal static Bentley.Logging.ILogger Instance
            {
            get { return m_logInstance; }
            }
        }
    }
