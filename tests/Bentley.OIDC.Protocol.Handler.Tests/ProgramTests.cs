/*
 * Runs the protocol handler's non-public static async Main through reflection with -r holding a
 * callback URI and -t a number. Main writes the whole URI to a named pipe whose name is the URI's
 * state value. When no pipe listens, or the URI has no state, Main logs an error and completes
 * without throwing.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Common.Logging;
using Common.Logging.Simple;
using Xunit;

namespace Bentley.OIDC.Protocol.Handler.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Static and shared by every test in the class, so each failure test clears it before
        /// running.
        /// </summary>
        static readonly CapturingLoggerFactoryAdapter s_log = new CapturingLoggerFactoryAdapter();

        // The program's loggers are taken in static constructors, so the capturing adapter goes in first.
        static ProgramTests() { LogManager.Adapter = s_log; }

        static Task RunMain(params string[] args)
        {
            // Loaded by assembly-qualified name with throwOnError true, so a missing type fails
            // the test at once.
            MethodInfo main = Type.GetType("Bentley.OIDC.Protocol.Handler.Program, Bentley.OIDC.Protocol.Handler", true)
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            // Main returns a Task; the caller awaits it so the run is complete before assertions.
            return (Task)main.Invoke(null, new object[] { args });
        }

        [Fact]
        public async Task Main_ForwardsResponseToPipeNamedByState()
        {
            // A unique state gives a pipe name no other run can share.
            string state = "oidc" + Guid.NewGuid().ToString("N");
            string response = $"bentley-oidc://callback?code=abc123&state={state}";
            using (var server = new NamedPipeServerStream(state, PipeDirection.In))
            {
                // The blocking wait and read run on another thread while Main connects; ReadToEnd
                // completes once the handler closes its end.
                Task<string> received = Task.Run(() => { server.WaitForConnection(); return new StreamReader(server).ReadToEnd(); });
                await RunMain("-r", response, "-t", "5");
                Assert.Equal(response, await received);
            }
        }

        [Theory]
        [InlineData("bentley-oidc://callback?code=abc123&state=oidcNobodyListening", "An error occured connecting to server", typeof(TimeoutException))]
        [InlineData("bentley-oidc://callback?code=abc123", "Error: no state on response", null)]
        public async Task Main_LogsAndSwallowsFailures(string response, string expected, Type exception)
        {
            s_log.Clear();
            await RunMain("-r", response, "-t", "1");
            // For the missing-state case the expected exception type is null, so the logged event
            // must carry no exception.
            Assert.Contains(s_log.LoggerEvents, e => e.Level == LogLevel.Error && e.RenderedMessage.Contains(expected) && e.Exception?.GetType() == exception);
        }
    }
}
