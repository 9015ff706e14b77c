/*
 * Forwards a callback string to a local named-pipe server. The constructor fixes the pipe name.
 * RunClient connects write-only, waits at most ClientConnectTimeoutSeconds for the server, writes
 * the whole string, and closes the pipe. Any failure, including a connect timeout, is logged and
 * not rethrown.
 */
using Common.Logging;
using System;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Threading.Tasks;

namespace Bentley.OIDC.Protocol.Handler
{
    /// <summary>
    /// Named pipe client that forwards the callback.
    /// </summary>
    internal class CallbackClient
    {
        private static readonly ILog s_logger = LogManager.GetLogger<CallbackClient>();

        private readonly string m_name;

        /// <summary>
        /// Seconds to wait for the pipe server. For example, 5 becomes 5000 ms in ConnectAsync.
        /// </summary>
        public int ClientConnectTimeoutSeconds { get; set; } = 5;

        public CallbackClient(string name)
        {
            // The name is required because it is the only thing that identifies which listening
            // server receives the data.
            m_name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public async Task RunClient(string args)
        {
            try
            {
                using (NamedPipeClientStream client = new NamedPipeClientStream(".", m_name, PipeDirection.Out))
                {
                    s_logger.Debug($"Wait timeout = {ClientConnectTimeoutSeconds} seconds");
                    await client.ConnectAsync(ClientConnectTimeoutSeconds * 1000);

                    // Disposing the writer before the pipe flushes the text to the server.
                    using (StreamWriter sw = new StreamWriter(client) { AutoFlush = true })
                    {
                        await sw.WriteAsync(args);
                    }
                }
            }
            catch (Exception ex)
            {
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name} - An error occured connecting to server", ex);
            }
        }
    }
}
