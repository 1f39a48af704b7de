using System.Net;
using System.Net.Sockets;

/// <summary>Ports for the servers the tests start on this machine.</summary>
internal static class TestPorts
{
    /// <summary>A TCP port on 127.0.0.1 that nothing listens on now.</summary>
    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
