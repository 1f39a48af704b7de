using System.Globalization;
using System.Text;
using Kernel;
using Kernel.CommunicationCenter;
using Kernel.Device;
using Kernel.Driver;
using Kernel.Interface.Device;
using Kernel.Interface.Driver;
using Kernel.Interface.Protocol;
using Protocol_CSharp;
using Protocol_CSharp.ProtocolStruct;
using Protocol_CSharp.ProtocolStruct.ErrorCode;
using Xunit;
using static Protocol_CSharp.ProtocolStruct.ConnectionSupervisorProtocol;
using static Protocol_CSharp.ProtocolStruct.DiagnosticsProtocol;

namespace Protocol.Tests;

public class ProtocolTests
{
    static readonly SorterCmdFactory Factory = SorterCmdFactory.Instance();
    static readonly uint RegisterClient = CMDConnectionSupervisor_1_RegisterClient;

    static List<byte> RegisterRequestBytes(string name)
    {
        var request = Factory.BuildCmdWrapper(RegisterClient, Direct.REQUEST);
        var cmd = (ConnectionSupervisor_1_RegisterClient_Request)request.GetCmd();
        cmd.GuidBytes = Guid.Parse("d9b700f3-0000-4000-8000-000000000001").ToByteArray();
        cmd.StringValue.AddRange(Encoding.ASCII.GetBytes(name));
        var bytes = new List<byte>();
        Assert.True(request.Serialize(ref bytes));
        return bytes;
    }

    static string Text(List<byte> bytes) => Encoding.ASCII.GetString(bytes.ToArray());

    [Fact]
    public void TypedCommandRoundTripsThroughTheFactory()
    {
        var parsed = Factory.BuildCmdWrapper(RegisterRequestBytes("Debug Tool"), Direct.REQUEST);

        var cmd = Assert.IsType<ConnectionSupervisor_1_RegisterClient_Request>(parsed.GetCmd());
        Assert.Equal(RegisterClient, parsed.CommandName);
        Assert.Equal(Guid.Parse("d9b700f3-0000-4000-8000-000000000001"), new Guid(cmd.GuidBytes));
        Assert.Equal("Debug Tool", Text(cmd.StringValue));
        // a command ID no map holds becomes a raw custom command under that ID
        var custom = Factory.BuildCmdWrapper(0x7F0203u);
        Assert.IsType<SorterCustomCmd>(custom);
        Assert.Equal(0x7F0203u, custom.CommandName);
    }

    [Fact]
    public void FieldsGoInOrderWithTheirLengthPrefixes()
    {
        var bytes = RegisterRequestBytes("abc");
        // header: class, instance, method, message ID; then the 16 raw GUID bytes; then a uint count and the bytes
        Assert.Equal(new[] { (byte)(RegisterClient >> 16), (byte)(RegisterClient >> 8), (byte)RegisterClient, (byte)0, (byte)0, (byte)0xF3 }, bytes.Take(6));
        Assert.Equal(new byte[] { 3, 0, 0, 0, (byte)'a', (byte)'b', (byte)'c' }, bytes.Skip(5 + 16));
        // too few bytes: the message does not parse
        Assert.Null(Factory.BuildCmdWrapper(bytes.Take(bytes.Count - 1).ToList(), Direct.REQUEST));

        // the field rules give the bytes of the hand-written device-log serializer (DateTime, enums, uint-prefixed ASCII)
        var log = new Diagnostics_1_GetDeviceLog_Response();
        log.DeviceLogs.Add(new DeviceLogBlock { Time = new DateTime(2024, 5, 6, 7, 8, 9), Catelog = LogCatelog.Log, Module = LogModule.CtrlServer, Level = LogLevel.Warning, LogMessage = "pressure low" });
        var handWritten = new List<byte>();
        log.Serialize(ref handWritten);
        Assert.Equal(handWritten, new ProtocolBuffers().SerializedProtocol(log));

        // strings held in a list or a dictionary get the field's length prefix too
        var names = new NamesMessage { Names = { "ab" }, Labels = { ["k"] = "v" } };
        var wire = new ProtocolBuffers().SerializedProtocol(names);
        Assert.Equal(new byte[] { 1, 2, (byte)'a', (byte)'b', 1, 1, (byte)'k', 1, (byte)'v' }, wire);
        var parsedNames = new NamesMessage();
        new ProtocolBuffers().DeserializeProtocol(wire, ref parsedNames);
        Assert.Equal(["ab"], parsedNames.Names);
        Assert.Equal("v", parsedNames.Labels["k"]);
    }

    sealed class NamesMessage
    {
        [ProtocolField(Order = 0, EnumeratorLengthType = typeof(byte))] public List<string> Names = new();
        [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))] public Dictionary<string, string> Labels = new();
    }

    [Fact]
    public void CodersFrameAndUnframe()
    {
        var payload = RegisterRequestBytes("Debug Tool");
        var output = new List<byte>();
        var left = 0;

        // TCP: u16 length, 3-byte package context, payload, XOR
        Assert.True(SorterCmdCoderWithContext.Instance().Encode(payload, 0x010005, out var frame));
        Assert.Equal(payload.Count + 6, BitConverter.ToUInt16(frame, 0));
        Assert.True(SorterCmdCoderWithContext.Instance().Decode(frame.ToList(), ref output, ref left, out var context));
        Assert.Equal(0x010005u, context);
        Assert.Equal(payload, output);

        // UDP: u16 length, payload, XOR
        Assert.True(SorterCmdCoder.Instance().Encode(payload, 0, out frame));
        Assert.Equal(payload.Count + 3, frame.Length);
        Assert.True(SorterCmdCoder.Instance().Decode(frame.ToList(), ref output, ref left, out _));
        Assert.Equal(payload, output);
    }

    [Fact]
    public void LongMessagesUseTheExtendedLength()
    {
        var payload = RegisterRequestBytes(new string('x', 70000));
        foreach (var coder in new ICmdCoder[] { SorterCmdCoderWithContext.Instance(), SorterCmdCoder.Instance() })
        {
            Assert.True(coder.Encode(payload, 0x010007, out var frame));
            Assert.Equal(0, BitConverter.ToUInt16(frame, 0));
            var output = new List<byte>();
            var left = 0;
            // a partial frame tells how many bytes are still to come
            Assert.False(coder.Decode(frame.Take(20).ToList(), ref output, ref left, out _));
            Assert.Equal(frame.Length - 20, left);
            Assert.True(coder.Decode(frame.ToList(), ref output, ref left, out _));
            Assert.Equal(payload, output);
        }
    }

    [Fact]
    public void ACorruptFrameFailsTheChecksum()
    {
        Assert.True(SorterCmdCoderWithContext.Instance().Encode(RegisterRequestBytes("Debug Tool"), 0x010005, out var frame));
        frame[8] ^= 0x40;
        var output = new List<byte>();
        var left = 0;
        Assert.False(SorterCmdCoderWithContext.Instance().Decode(frame.ToList(), ref output, ref left, out _));
        Assert.Equal(0, left);
        // the driver drops the frame with the CRC error
        var driver = new ProtocolDriver(Factory, SorterCmdCoderWithContext.Instance(), new MemoryDevice());
        Assert.Equal((uint)DriverError.Driver_CRCError, driver.MessageReceived(frame));
    }

    [Fact]
    public void DriverGetsTheResponseTimesOutAndDeliversPushes()
    {
        using var loop = new Loop();
        var answered = loop.Send(RegisterClient, 0x010001, "Debug Tool");
        Assert.True(answered.CommandEvent.WaitOne(5000));
        Assert.Equal(0u, answered.SendCommandError);
        Assert.Equal("Debug Tool", Text(Assert.IsType<ConnectionSupervisor_1_RegisterClient_Response>(answered.Response.GetCmd()).PortString));

        // nobody answers: the timeout error
        var unanswered = loop.Send(CMDDiagnostics_1_GetDeviceLog, 0x010002, timeoutMs: 100);
        Assert.True(unanswered.CommandEvent.WaitOne(5000));
        Assert.Equal((uint)DriverError.Driver_TimeOut, unanswered.SendCommandError);
        Assert.Null(unanswered.Response);

        // context 0: a push, handed to OnResponseReceived
        ProcessHandler pushed = null;
        loop.Center.OnResponseReceived = h => pushed = (ProcessHandler)h;
        Assert.Equal(0u, loop.ServerDriver.SendCommand(Factory.BuildCmdWrapper(StatusProtocol.CMDStatus_1_ReportDeviceInfo, Direct.RESPONSE), 0));
        Assert.IsType<StatusProtocol.Status_1_ReportDeviceInfo_Response>(pushed?.Response.GetCmd());
    }

    [Fact]
    public void RepliesFindTheirRequestsByContext()
    {
        using var loop = new Loop();
        loop.Server.Batch = 2; // the server answers the two requests in reverse order
        var first = loop.Send(RegisterClient, 0x010011, "first");
        var second = loop.Send(RegisterClient, 0x010012, "second");
        Assert.True(first.CommandEvent.WaitOne(5000) && second.CommandEvent.WaitOne(5000));
        Assert.Equal("first", Text(((ConnectionSupervisor_1_RegisterClient_Response)first.Response.GetCmd()).PortString));
        Assert.Equal("second", Text(((ConnectionSupervisor_1_RegisterClient_Response)second.Response.GetCmd()).PortString));

        // a reply that no request waits for is dropped, not pushed
        var pushed = false;
        loop.Center.OnResponseReceived = _ => pushed = true;
        loop.ServerDriver.SendCommand(Factory.BuildCmdWrapper(RegisterClient, Direct.RESPONSE), 0x010099);
        Assert.False(pushed);
    }

    [Fact]
    public void ErrorCodeTurnsIntoItsDescription()
    {
        var code = new ProtocolErrorCode(new ErrorFirstField(ErrorTypes.Instant, ErrorLevels.Error, ErrorBases.Expertise), 0, (ushort)ErrorDefine.CytExpertError.SheathWarning);
        var fromWire = new ProtocolErrorCode(code.FullCode);
        Assert.Equal(ErrorBases.Expertise, fromWire.ErrorTypeAndBase.BaseType);
        Assert.Equal("鞘液瓶余液不足，请更换鞘液", fromWire.GetDescription(CultureInfo.InvariantCulture));
        // a code with no text of its own gets the unknown-error text
        Assert.Equal("未知错误", new ProtocolErrorCode(ErrorTypes.Instant, ErrorLevels.Error, ErrorBases.Expertise, 0x0100).GetDescription(CultureInfo.InvariantCulture));
    }

    /// <summary>Two in-memory devices: what one writes, the other's driver receives at once.</summary>
    sealed class MemoryDevice : IDevice
    {
        public MemoryDevice Peer;
        public IDriverContext Context { get; set; }
        public bool SyncWrite(byte[] buffer) { lock (Peer) Peer.Context.MessageReceived(buffer); return true; }
        public bool Open() => true;
        public bool Close() => true;
        public bool Run() => true;
        public bool Stop() => true;
        public bool AsyncRead(int length) => true;
        public bool SyncRead(int length) => false;
        public void SetTransTimeout(uint ulMilliSecond) { }
        public bool IsNormal() => true;
        public int GetLastError() => 0;
    }

    /// <summary>The client's handler for every class, as CommunicationAPI registers it: replies go to the process center.</summary>
    sealed class ClientHandler(ProtocolDriver driver, byte classId, IProcessCenter center) : InstrumentHandler(driver, classId)
    {
        public override void CmdForwardHandler(List<byte> buffer, uint pkgContext) { }
        public override bool IsCmdRegist(uint cmdName) => true;
        public override void ExecuteHandler(uint cmdName, ICmdWrapper cmd, List<byte> buffer, uint pkgContext) => center.HandleReceivedMessage(cmdName, cmd, buffer, pkgContext);
    }

    /// <summary>The far end: answers RegisterClient with the client's name as PortString, Batch requests at a time, last first.</summary>
    sealed class ServerHandler(ProtocolDriver driver) : InstrumentHandler(driver, (byte)Protocol_ClassID.CConnectionSupervisor)
    {
        public int Batch = 1;
        readonly List<(ICmdWrapper Reply, uint Context)> _held = new();

        protected override void RegisterClassFunction() => RegisterFunction(CMDConnectionSupervisor_1_RegisterClient, Answer);
        public override void CmdForwardHandler(List<byte> buffer, uint pkgContext) { }

        void Answer(ICmdWrapper cmd, List<byte> buffer, uint pkgContext)
        {
            var reply = _cmdFactory.BuildCmdWrapper(CMDConnectionSupervisor_1_RegisterClient, Direct.RESPONSE);
            ((ConnectionSupervisor_1_RegisterClient_Response)reply.GetCmd()).PortString.AddRange(((ConnectionSupervisor_1_RegisterClient_Request)cmd.GetCmd()).StringValue);
            _held.Add((reply, pkgContext));
            if (_held.Count < Batch) return;
            for (var i = _held.Count - 1; i >= 0; i--) SendCommand(_held[i].Reply, _held[i].Context);
            _held.Clear();
        }
    }

    sealed class Loop : IDisposable
    {
        public readonly ProcessCenter Center;
        public readonly ProtocolDriver ServerDriver;
        public readonly ServerHandler Server;

        public Loop()
        {
            var clientDevice = new MemoryDevice();
            var serverDevice = new MemoryDevice { Peer = clientDevice };
            clientDevice.Peer = serverDevice;
            var client = new ProtocolDriver(Factory, SorterCmdCoderWithContext.Instance(), clientDevice, true);
            client.SetMode(DriverMode.ReceiveAsResponse);
            Center = new ProcessCenter(client);
            foreach (Protocol_ClassID id in Enum.GetValues(typeof(Protocol_ClassID))) new ClientHandler(client, (byte)id, Center);
            ServerDriver = new ProtocolDriver(Factory, SorterCmdCoderWithContext.Instance(), serverDevice, true);
            Server = new ServerHandler(ServerDriver);
            Assert.True(client.Initialize() && ServerDriver.Initialize());
            Center.Open();
            Center.Start();
        }

        public ProcessHandler Send(uint cmdId, uint context, string name = "", uint timeoutMs = 5000)
        {
            var request = Factory.BuildCmdWrapper(cmdId, Direct.REQUEST);
            (request.GetCmd() as ConnectionSupervisor_1_RegisterClient_Request)?.StringValue.AddRange(Encoding.ASCII.GetBytes(name));
            var handler = new ProcessHandler { Request = request, CommandEvent = new ManualResetEvent(false), PkgContextID = context, TimeoutMS = timeoutMs };
            Center.SendRequest(handler);
            return handler;
        }

        public void Dispose() => Center.Close();
    }
}
