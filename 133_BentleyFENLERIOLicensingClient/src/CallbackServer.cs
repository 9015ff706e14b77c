using Common.Logging;
using System;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Bentley.FENLERIO.Licensing.Client
{
    /// <summary>
    /// Redirect server class for callback from PKCE login page
    /// </summary>
    internal class CallbackServer
    {
        /// <summary>
        /// Named Pipe name to listen to
        /// </summary>
        private readonly string m_name;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">name</param>
        public CallbackServer(string name)
        {
            m_name = name ?? throw new ArgumentNullException(nameof(name));
        }

        /// <summary>
        /// Run a server that will listen to redirect and retrieve the url
        /// </summary>
        /// <param name="token">cancellation token</param>
        /// <returns>url result from callback</returns>
        public async Task<string> RunServer(CancellationToken? token = null)
        {
            // Serves a single connection. It waits for one client, reads until that client closes
            // its end, and returns the text. Any failure, including cancellation of the wait, is
            // logged and returns null instead of throwing.
            token = token ?? CancellationToken.None;
            try
            {
                using (NamedPipeServerStream server = new NamedPipeServerStream(m_name, PipeDirection.In))
                {
                    s_logger.Debug($"Waiting for connection on {m_name}");
                    await server.WaitForConnectionAsync(token.Value);
                    using (StreamReader sr = new StreamReader(server))
                    {
                        // The token covers only the wait. This read ends when the client closes
                        // the pipe, not on cancellation.
                        string url = await sr.ReadToEndAsync();
                        s_logger.Debug($"Connection received at {m_name}: {url}");
                        return url;
                    }
                }
            }
            catch (Exception ex)
            {
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name} - An error occured", ex);
            }
            return null;
        }

        private static readonly ILog s_logger = LogManager.GetLogger<CallbackServer>();
    }
}
