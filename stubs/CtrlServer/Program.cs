// Stand-in for the instrument control service ("CtrlServer") that CommunicationAPI's CommandDriver connects to.
// It listens on 127.0.0.1, port from the setting CTRLSERVER_PORT (default 1500), and speaks the instrument protocol
// through Kernel's ProtocolDriver: see Instrument.cs for what it answers. Stop it with Ctrl+C.
using System.Net;
using System.Net.Sockets;
using CtrlServer;

static int Setting(string name, int defaultValue) =>
    int.TryParse(Environment.GetEnvironmentVariable(name), out var value) ? value : defaultValue;

var instrument = new Instrument(Setting("CTRLSERVER_SYNC_TIMEOUT_S", 10), Setting("CTRLSERVER_ASYNC_TIMEOUT_S", 60));
var listener = new TcpListener(IPAddress.Loopback, Setting("CTRLSERVER_PORT", 1500));
listener.Start();
Console.WriteLine($"CtrlServer listening on {listener.LocalEndpoint}");

var stop = new CancellationTokenSource();
Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Cancel(); };
var pushMs = Setting("CTRLSERVER_PUSH_MS", 1000);
using var pushTimer = new Timer(_ => instrument.PushDeviceInfo(), null, pushMs, pushMs);
try
{
    while (true)
    {
        var socket = await listener.AcceptSocketAsync(stop.Token);
        _ = Task.Run(() => new Session(instrument, socket).Run());
    }
}
catch (OperationCanceledException)
{
}
listener.Stop();
instrument.Close();
