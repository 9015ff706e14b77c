using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Bentley.Licensing.Common;
using Xunit;

namespace Bentley.Licensing.ServerModeSetup.Tests
{
    /// <summary>
    /// The server-mode setup program run through its own Main on this machine's configuration (Mono's registry);
    /// each test leaves server mode cleared.
    /// </summary>
    public class ServerModeSetupTests : IDisposable
    {
        private static int Run(out string output, params string[] args)
        {
            var writer = new StringWriter();
            TextWriter previous = Console.Out;
            Console.SetOut(writer);
            try
            {
                MethodInfo main = typeof(MainArgs).Assembly.GetType("Bentley.Licensing.ServerModeSetup.Program")
                    .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
                return (int)main.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(previous);
                output = writer.ToString();
            }
        }

        public void Dispose()
        {
            Run(out _, "--clear", "--skipRestart");
        }

        // The activation wizard's call as its headless switches forward it (values behind '/', -nowait added):
        // ports set and server mode on, as the licensing programs read them; --clear takes all of it away again.
        [Fact]
        public void SetsPortsAndServerModeThenClearsThem()
        {
            Assert.Equal(0, Run(out string output, "-c", "/5101", "-l", "/5102", "--skipRestart", "-nowait"));
            Assert.True(MachineConfiguration.ServerModeEnabled);
            Assert.Equal(5101, MachineConfiguration.ServerModeCCPort);
            Assert.Equal(5102, MachineConfiguration.ServerModeLicensingPort);

            Assert.Equal(0, Run(out output, "--clear", "--skipRestart"));
            Assert.False(MachineConfiguration.ServerModeEnabled);
            Assert.Null(MachineConfiguration.ServerModeCCPort);
            Assert.Null(MachineConfiguration.ServerModeLicensingPort);
        }

        // A malformed option prints the usage; a port that is not a port, or twice the same, is invalid (1); a
        // port that something listens on is unavailable (2). None of them turns server mode on.
        [Fact]
        public void RefusesMalformedOptionsInvalidAndBusyPorts()
        {
            Assert.Equal(1, Run(out string output, "--port", "5101"));
            Assert.Contains("ServerModeSetup [-c <ccport> -l <licport>]", output);
            Assert.Equal(1, Run(out output, "-c", "http", "-l", "5102", "--skipRestart"));
            Assert.Equal(1, Run(out output, "-c", "5102", "-l", "5102", "--skipRestart"));

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int busy = ((IPEndPoint)listener.LocalEndpoint).Port;
                Assert.Equal(2, Run(out output, "-c", busy.ToString(), "-l", "5102", "--skipRestart"));
            }
            finally
            {
                listener.Stop();
            }
            Assert.False(MachineConfiguration.ServerModeEnabled);
            Assert.Null(MachineConfiguration.ServerModeLicensingPort);
        }
    }
}
