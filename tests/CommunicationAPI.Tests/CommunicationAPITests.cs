using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using CommunicationAPI;
using CommunicationAPI.Errors;
using CommunicationAPI.InstrumentStatus;
using Xunit;
using static Protocol_CSharp.ProtocolStruct.DiagnosticsProtocol;

namespace CommunicationAPI.Tests;

public class CommunicationAPITests
{
    const string SheathWarningText = "鞘液瓶余液不足，请更换鞘液"; // CytExpertError.SheathWarning (0x0016) in Protocol_CSharp's resources
    /// <summary>
    /// One bound for every wait on a driver event in these tests.
    /// </summary>
    static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    [Fact]
    public void ConnectRegistersSyncsAndFollowsTheConnection()
    {
        using var server = new StandIn();
        // Not started, so the handlers below are attached before the first events can fire.
        var driver = server.Driver(start: false);
        var registered = new ManualResetEventSlim();
        var synced = new ManualResetEventSlim();
        var connects = new BlockingCollection<bool>();
        driver.SetDataService += (_, _) => registered.Set();
        driver.DeviceInfoChanged += (_, _) => synced.Set();
        driver.ConnectChanged += (_, e) => connects.Add(e.IsConnectd);
        driver.Start();

        Assert.True(connects.TryTake(out var up, Wait) && up);
        // SetDataService must already have fired by the time the connection is reported; only the
        // device info sync is waited for.
        Assert.True(registered.IsSet && synced.Wait(Wait));
        Assert.True(driver.Connected);

        server.Kill(); // losing the server is seen, and the driver connects again when it is back
        // Take skips events that don't match, so repeated or stale connection events don't fail
        // the test.
        Take(connects, c => !c);
        Assert.False(driver.Connected);
        using var again = new StandIn(server.Port);
        Take(connects, c => c);

        driver.Stop(); // stopping ends the connection
        Take(connects, c => !c);
        Assert.False(driver.Connected);
    }

    [Fact]
    public void PushedStatusDeviceInfoAndErrorsRaiseTheirEvents()
    {
        using var server = new StandIn();
        var states = new BlockingCollection<StatusChangedEventArgs>();
        var infos = new BlockingCollection<InstrumentStates>();
        var errors = new BlockingCollection<List<InstrumentError>>();
        var driver = server.Driver(start: false);
        driver.StatusChanged += (_, e) => states.Add(e);
        driver.DeviceInfoChanged += (_, e) => infos.Add(e.CurrentStatusTable);
        driver.ErrorsChanged += (_, e) => errors.Add(e.Errors);
        driver.Start();

        Assert.True(states.TryTake(out var state, Wait));
        // The first status pushed is the master NIOS in PowerOff.
        Assert.Equal((SubNIOSType.MasterNIOS, (int)MasterNIOSStates.PowerOff), (state.CurrentNIOSStatus.NIOSType, state.CurrentNIOSStatus.State));
        Assert.True(infos.TryTake(out var info, Wait));
        Assert.Equal(PowerStates.PowerOff, info.LastPowerState);

        Assert.Equal(CmdState.Success, driver.TurnFluidicErrorSimulatorOnOff(1).CommandState);
        Assert.Equal(CmdState.Success, driver.SetFluidicErrSimulatorError(0x16, 1).CommandState);
        var pushed = Take(errors, e => e.Count > 0);
        Assert.Equal(("010022", SheathWarningText), (pushed[0].DisplayErrorCode, pushed[0].Description));
        driver.Stop();
    }

    [Fact]
    public void CommandsAreAnsweredAsynchronouslyOrTimeOut()
    {
        using var server = new StandIn();
        var driver = server.Driver();

        // synchronous: the instrument's answer
        Assert.Equal(CmdState.Success, driver.SetSamplePressure(2.5f).CommandState);
        // The getter returns the value the setter stored: 2.5.
        Assert.Equal(CmdState.Success, driver.GetSamplePressure(out var pressure).CommandState);
        Assert.Equal(2.5f, pressure);

        // asynchronous: the callback gets the result when the instrument is done
        var states = new BlockingCollection<NIOSStatus>();
        driver.StatusChanged += (_, e) => states.Add(e.CurrentNIOSStatus);
        var done = new BlockingCollection<CmdResult>();
        // The result goes to the callback; the Standby status arrives separately through
        // StatusChanged.
        driver.TurnOnPower(done.Add);
        Assert.True(done.TryTake(out var result, Wait));
        Assert.Equal(CmdState.Success, result.CommandState);
        Take(states, s => s.NIOSType == SubNIOSType.MasterNIOS && s.State == (int)MasterNIOSStates.Standby);

        // a command the instrument does not answer: the timeout result after the sync timeout the service gave (1 s)
        var watch = Stopwatch.StartNew();
        result = driver.GetSerialNumber(out _);
        Assert.Equal(CmdState.Timeout, result.CommandState);
        Assert.Equal(CytExpertErrors.CommandTimeout.FullCode, Assert.Single(result.Errors).FullCode);
        Assert.InRange(watch.ElapsedMilliseconds, 900, 5000);
        driver.Stop();
    }

    [Fact]
    public void DeviceLogAndParameterHistoryComeBackForATimeRange()
    {
        using var server = new StandIn();
        var driver = server.Driver();
        var before = DateTime.Now;
        Assert.Equal(CmdState.Success, driver.SetSamplePressure(1.5f).CommandState);
        // The pause keeps "middle" strictly between the two settings, so a range starting there
        // holds only the second one.
        Thread.Sleep(20);
        var middle = DateTime.Now;
        Assert.Equal(CmdState.Success, driver.SetSamplePressure(3f).CommandState);

        // Module values are combined as bit flags.
        var all = (uint)LogModule.CtrlServer | (uint)LogModule.FluOptNIOS;
        Assert.Equal(CmdState.Success, driver.GetDeviceLogInformation(before.AddMinutes(-1), DateTime.Now, all, 0x0F, (byte)LogCatelog.Log, out var logs, 5000).CommandState);
        Assert.Contains(logs, l => l.Module == LogModule.CtrlServer && l.LogMessage.Contains("Debug Tool") && l.LogMessage.Contains("registered"));
        Assert.Contains(logs, l => l.Module == LogModule.FluOptNIOS && l.LogMessage == "Sample pressure set to 3 psi");
        // the range and the masks select
        driver.GetDeviceLogInformation(middle, DateTime.Now, (uint)LogModule.FluOptNIOS, 0x0F, (byte)LogCatelog.Log, out logs, 5000);
        Assert.Equal("Sample pressure set to 3 psi", Assert.Single(logs).LogMessage);

        Assert.Equal(CmdState.Success, driver.QueryDeviceParameterHistoryData(before.AddMinutes(-1), DateTime.Now, new List<int> { 0, 2 }, out var history, 5000).CommandState);
        // Index 2 holds an initial 0, then each pressure set above: 1.5 and 3.
        Assert.Equal(new[] { 0f, 1.5f, 3f }, history.Datas[2].Values);
        Assert.Equal(new[] { 0f }, history.Datas[0].Values);
        driver.QueryDeviceParameterHistoryData(middle, DateTime.Now, new List<int> { 2 }, out history, 5000);
        Assert.Equal(3f, Assert.Single(history.Datas[2].Values));
        // The history times are converted with ToLocalTime before being compared with the local
        // DateTime.Now bounds.
        Assert.InRange(history.Datas[2].Times[0].ToLocalTime(), middle, DateTime.Now);
        driver.Stop();
    }

    [Fact]
    public void ExceptionRepliesAndLostConnectionsMapToTheirResults()
    {
        using var server = new StandIn();
        var driver = server.Driver();

        // an internal-error reply: Failed, with the instrument's errors decoded
        driver.TurnFluidicErrorSimulatorOnOff(1);
        driver.SetFluidicErrSimulatorError(0x16, 1);
        var result = driver.SetSamplePressure(4f);
        Assert.Equal(CmdState.Failed, result.CommandState);
        Assert.Equal(SheathWarningText, Assert.Single(result.Errors).Description);

        // an invalid-parameters reply: a format error
        result = driver.QueryDeviceParameterHistoryData(DateTime.Now.AddHours(-1), DateTime.Now, new List<int> { 999 }, out var history, 5000);
        Assert.Equal(CmdState.CommandFormatError, result.CommandState);
        Assert.Equal(CytExpertErrors.UnsupportedParameters.FullCode, Assert.Single(result.Errors).FullCode);
        Assert.Null(history);

        // no connection: Disconnect
        var down = new ManualResetEventSlim();
        // Attached before Kill, so the disconnect cannot be missed.
        driver.ConnectChanged += (_, e) => { if (!e.IsConnectd) down.Set(); };
        server.Kill();
        Assert.True(down.Wait(Wait));
        // Once the driver is disconnected, a command returns Disconnect instead of waiting for an
        // answer.
        result = driver.GetSamplePressure(out _);
        Assert.Equal(CmdState.Disconnect, result.CommandState);
        Assert.Equal(CytExpertErrors.DisconnectError.FullCode, Assert.Single(result.Errors).FullCode);
        driver.Stop();
    }

    [Fact]
    public void AnErrorCodeDecodesToItsDisplayCodeLevelAndText()
    {
        // first byte: type bit 7, level bits 6-5, base bits 4-0; then the application byte and the 16-bit code
        var error = new InstrumentError(0xE1000016, "", false);
        Assert.Equal("010022", error.DisplayErrorCode);
        Assert.Equal(Protocol_CSharp.ProtocolStruct.ErrorCode.ErrorLevels.Error, error.Level);
        // 0x0016 << 16 | 0x00 << 8 | 0xE1 = 0x001600E1.
        Assert.Equal(0x001600E1u, error.RestoreErrorCode); // code, application byte, first byte
        Assert.Equal(SheathWarningText, CytExpertErrors.SheathWarning.Description);
        Assert.False(error.IsStateTransferErrorCode);
    }

    static T Take<T>(BlockingCollection<T> items, Func<T, bool> match)
    {
        // The deadline bounds the whole search, not each take; non-matching items are consumed and
        // lost.
        var deadline = DateTime.Now + Wait;
        while (items.TryTake(out var item, deadline - DateTime.Now))
        {
            if (match(item)) return item;
        }
        throw new TimeoutException();
    }

    /// <summary>The control service stand-in, started as its own process on a free port (setting CTRLSERVER_PORT).</summary>
    sealed class StandIn : IDisposable
    {
        readonly Process _process;

        public StandIn(int port = 0)
        {
            // Port 0 asks the OS for a free port, which is released here so the child process can
            // bind it.
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            // Uses the dotnet host named in DOTNET_HOST_PATH when set, else dotnet from the PATH.
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", Path.Combine(AppContext.BaseDirectory, "CtrlServer.dll"))
            {
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            start.Environment["CTRLSERVER_PORT"] = port.ToString();
            // This 1 s sync timeout is what the timeout test measures against.
            start.Environment["CTRLSERVER_SYNC_TIMEOUT_S"] = "1";
            _process = Process.Start(start)!;
            // Blocks until the ready line; if output ends without it, ReadLine gives null and the
            // constructor returns anyway.
            while (_process.StandardOutput.ReadLine() is { } line && !line.StartsWith("CtrlServer listening")) { }
            // Keeps draining stdout so the child never blocks on a full pipe; the copy is not
            // awaited.
            _process.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
        }

        public int Port { get; }

        public ICommandDriver Driver(bool start = true)
        {
            var driver = CommandDriverFactory.CreateCommandDriver(IPAddress.Loopback, Port, 5000, Guid.NewGuid(), "Debug Tool", CultureInfo.InvariantCulture, true, CommandDriverFactory.DebugToolID);
            // The caller attaches its handlers and then calls Start itself.
            if (!start) return driver;
            var connected = new ManualResetEventSlim();
            // Attached before Start so the first connect event is not missed.
            driver.ConnectChanged += (_, e) => { if (e.IsConnectd) connected.Set(); };
            driver.Start();
            Assert.True(connected.Wait(Wait));
            return driver;
        }

        public void Kill()
        {
            // Kill can run twice, from a test and again from Dispose.
            if (_process.HasExited) return;
            _process.Kill();
            _process.WaitForExit();
        }

        public void Dispose()
        {
            Kill();
            _process.Dispose();
        }
    }
}
