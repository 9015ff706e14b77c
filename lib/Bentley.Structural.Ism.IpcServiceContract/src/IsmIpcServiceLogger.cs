using System;
using System.Diagnostics;
using Bentley.Logging;

namespace Bentley.Structural.Ism.IpcServiceContract
{
    /// <summary>
    /// Logs the start and the end of one IPC request, on either side of the contract, for the span of a using block.
    /// </summary>
    public sealed class IsmIpcServiceLogger : IDisposable
    {
        private static readonly ILogger s_logger = LoggerFactory.createLogger("Bentley.Structural.Ism.IpcService");
        private readonly int m_requestId;
        private readonly Stopwatch m_watch = Stopwatch.StartNew();
        private bool m_disposed;

        public IsmIpcServiceLogger(int requestId)
        {
            m_requestId = requestId;
            s_logger.debug("IPC request {0} begins", requestId);
        }

        public void Dispose()
        {
            if (m_disposed)
                return;
            m_disposed = true;
            s_logger.debug("IPC request {0} ends after {1} ms", m_requestId, m_watch.ElapsedMilliseconds);
        }
    }
}
