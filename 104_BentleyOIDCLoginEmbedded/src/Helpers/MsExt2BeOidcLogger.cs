/*
 * Turns Microsoft.Extensions.Logging calls into a callback that takes an integer level and a
 * message. Log formats the message, then forwards it for each level from Trace to Critical and
 * drops any other level.
 */
using Microsoft.Extensions.Logging;
using System;

namespace Bentley.OIDC.Login.Embedded.Helpers {
    internal class MsExt2BeOidcLogger : ILogger {
        private bool m_disposed;
            /// <summary>
        /// Action to log messages
        /// </summary>
        private Action<int, string> m_logAction = (l, m) => { };

        /// <summary>
        /// Create an instance of the Identity Logger
        /// </summary>
        /// <param name="logAction">The action to take on the logged messages</param>
        public MsExt2BeOidcLogger(Action<int, string> logAction) {
            m_logAction = logAction;
        }

        public IDisposable BeginScope<TState>(TState state) {
            // No scope is tracked: the state itself is returned when it is disposable, otherwise
            // null.
            return state as IDisposable;
        }

        public bool IsEnabled(LogLevel logLevel) {
            // Every level reports enabled, so the switch in Log does the only filtering.
            return true;
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter) {
                // Formatting runs outside the try, so an exception from the formatter reaches the
                // caller.
                string strmessage = formatter(state, exception);
                try {
                    switch (logLevel) {
                        case LogLevel.Critical:
                        case LogLevel.Error:
                        case LogLevel.Warning:
                        case LogLevel.Information:
                        case LogLevel.Debug:
                        case LogLevel.Trace:
                            // The enum value is passed unchanged, for example Warning becomes 3
                            // and Critical 5.
                            m_logAction((int)logLevel, strmessage);
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception ex) {
                    // If the callback throws, it is called once more at Error level, and a second
                    // failure escapes.
                    m_logAction((int)LogLevel.Error, string.Format("Error in Logging: {0}", ex));
                }
        }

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
