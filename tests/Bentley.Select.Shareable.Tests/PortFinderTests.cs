using System.Net;
using System.Net.Sockets;
using Bentley.Select.Shareable;
using Xunit;

public class PortFinderTests
{
    [Fact]
    public void OpenPort_IsFreeUntilSomeoneListensOnIt()
    {
        int port = PortFinder.GetOpenTcpPort();
        Assert.True(port > 0);
        Assert.True(PortFinder.IsPortAvailable(port));

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        try
        {
            Assert.False(PortFinder.IsPortAvailable(port));
            // The range end is exclusive, so a range holding only the busy port has nothing to give.
            Assert.Equal(0, PortFinder.GetOpenTcpPortInRange(port, port + 1));
        }
        finally
        {
            listener.Stop();
        }
    }
}
