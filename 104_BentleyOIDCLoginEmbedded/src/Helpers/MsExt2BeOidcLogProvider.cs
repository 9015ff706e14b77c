using Microsoft.Extensions.Logging;
using System;

namespace Bentley.OIDC.Login.Embedded.Helpers {
    internal class MsExt2BeOidcLogProvider : ILoggerProvider {
        private bool m_disposed;
        private ILogger m_logger;
        /// <summary>
        /// Action to log messages
        /// </summary>
        private Action<int, string> m_logAction = (l, m) => { };

        /// <summary>
        /// Creates a new instance of the Microsoft Extensions Logger Provider
        /// </summary>
        /// <param name="logAction">The action to take on writing messages</param>
        public MsExt2BeOidcLogProvider(Action<int, string> logAction) {
            m_logAction = logAction;
        }

        /// <summary>
        /// One logger is shared by every category, so category names are never passed to the log
        /// action.
        /// </summary>
        public ILogger CreateLogger(string categoryName) {
            if (m_logger == null) {
                m_logger = new MsExt2BeOidcLogger(m_logAction);

            }
            return m_logger;
        }

        /// <summary>
        /// Only flips the flag; there are no resources to release.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!m_disposed) {
                m_disposed = true;
            }
        }

        public void Dispose() {
            Dispose(true);
        }
    }
}
