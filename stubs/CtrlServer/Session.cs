// Part of the CtrlServer stand-in: one client connection. The client first sends its 16-byte GUID unframed; then
// frames (SorterCmdCoderWithContext) go both ways through a ProtocolDriver in ReceiveAsRequest mode, with one
// InstrumentHandler per protocol class on which the instrument registers the commands it answers.
using System.Net.Sockets;
using Kernel;
using Kernel.Device;
using Kernel.Driver;
using Kernel.Interface.Device;
using Kernel.Interface.Driver;
using Kernel.Interface.Protocol;
using Protocol_CSharp;
using Protocol_CSharp.ProtocolStruct;

namespace CtrlServer;

internal sealed class Session
{
    private readonly Instrument _instrument;
    private readonly Socket _socket;
    private readonly SocketDevice _device;
    private readonly ProtocolDriver _driver;
    private readonly Dictionary<byte, ClassHandler> _handlers = new();

    public Session(Instrument instrument, Socket socket)
    {
        _instrument = instrument;
        _socket = socket;
        _device = new SocketDevice(socket);
        _driver = new ProtocolDriver(Factory, SorterCmdCoderWithContext.Instance(), _device);
        foreach (Protocol_ClassID id in Enum.GetValues(typeof(Protocol_ClassID)))
        {
            _handlers[(byte)id] = new ClassHandler(_driver, (byte)id, this);
        }
    }

    public static ICmdFactory Factory => SorterCmdFactory.Instance();
    public Guid ClientGuid { get; private set; }
    public string ClientName { get; set; } = string.Empty;

    public void Run()
    {
        var guid = new byte[16];
        if (!SocketDevice.ReadExactly(_socket, guid))
        {
            _socket.Close();
            return;
        }
        ClientGuid = new Guid(guid);
        _instrument.Register(this);
        _driver.Initialize();
        _driver.StartRun();
        _device.Lost.WaitOne();
        _instrument.Unregister(this);
    }

    public void Close() => _socket.Close();

    /// <summary>Answers cmdId: the handler gets the request and its package context.</summary>
    public void On(uint cmdId, Action<object, uint> handler) =>
        _handlers[(byte)(cmdId >> 16)].On(cmdId, (cmd, _, context) =>
        {
            // a request that does not parse comes as the driver's InvalidParameters reply: send it back
            if (cmd.CommandName == ExceptionCommand.CMDException_1_InvalidParameters) Send(cmd, context);
            else handler(cmd.GetCmd(), context);
        });

    public static T Response<T>(uint cmdId, out ICmdWrapper wrapper)
    {
        wrapper = Factory.BuildCmdWrapper(cmdId, Direct.RESPONSE);
        return (T)wrapper.GetCmd();
    }

    public void Send(ICmdWrapper response, uint context) => _driver.SendCommand(response, context);

    private void NotAnswered(List<byte> buffer) =>
        _instrument.NotAnswered(this, buffer.Count >= 3 ? ProtocolUtility.GetCommandId(buffer[0], buffer[1], buffer[2]) : 0);

    private sealed class ClassHandler : InstrumentHandler
    {
        private readonly Session _session;

        public ClassHandler(IDriver driver, byte classId, Session session) : base(driver, classId) => _session = session;

        public void On(uint cmdId, CommandProcessDelegate handler) => RegisterFunction(cmdId, handler);

        public override void CmdForwardHandler(List<byte> buffer, uint pkgContext) => _session.NotAnswered(buffer);
    }

    /// <summary>The IDevice over the client's socket: the 5-byte frame header, then what the driver asks for with AsyncRead.</summary>
    private sealed class SocketDevice : IDevice
    {
        private const int FrameHeaderLength = 5;
        private readonly Socket _socket;
        private readonly object _sendLock = new();
        private int _nextRead = FrameHeaderLength;

        public SocketDevice(Socket socket) => _socket = socket;

        public ManualResetEvent Lost { get; } = new(false);
        public IDriverContext Context { get; set; }

        public static bool ReadExactly(Socket socket, byte[] buffer)
        {
            try
            {
                for (var read = 0; read < buffer.Length;)
                {
                    var count = socket.Receive(buffer, read, buffer.Length - read, SocketFlags.None);
                    if (count == 0) return false;
                    read += count;
                }
                return true;
            }
            catch (Exception e) when (e is SocketException or ObjectDisposedException)
            {
                return false;
            }
        }

        public bool Run()
        {
            new Thread(() =>
            {
                while (true)
                {
                    var buffer = new byte[_nextRead];
                    _nextRead = FrameHeaderLength;
                    if (!ReadExactly(_socket, buffer)) break;
                    Context.MessageReceived(buffer);
                }
                Lost.Set();
            }) { IsBackground = true, Name = "CtrlServer session" }.Start();
            return true;
        }

        public bool SyncWrite(byte[] buffer)
        {
            try
            {
                lock (_sendLock) _socket.Send(buffer);
                return true;
            }
            catch (Exception e) when (e is SocketException or ObjectDisposedException)
            {
                return false;
            }
        }

        public bool AsyncRead(int length)
        {
            _nextRead = length;
            return true;
        }

        public bool Open() => true;
        public bool Close() => true;
        public bool Stop() => true;
        public bool SyncRead(int length) => false;
        public void SetTransTimeout(uint ulMilliSecond) { }
        public bool IsNormal() => _socket.Connected;
        public int GetLastError() => 0;
    }
}
