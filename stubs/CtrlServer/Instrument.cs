// Part of the CtrlServer stand-in: the instrument state that the stand-in keeps and answers from.
// - its clients (registered with RegisterClient; RequireClientInfo lists them);
// - its device log: what happened, each entry with time, catalog, module and level (GetDeviceLog filters it);
// - its device parameters (DiagnosticsProtocol.DeviceParameterType), each with the history of its values
//   (QueryDeviceParameter returns it for a time range); SetSamplePressure / GetSamplePressure change and read one;
// - power and master state: PowerOn and PreparePowerOff (asynchronous) switch them and are answered when done;
// - the fluidic error simulator: the errors it sets are pushed with the device info, and fluidic commands fail with them.
// Device info (ReportDeviceInfo) is pushed (package context 0) after SyncStatusData, on each change and every
// CTRLSERVER_PUSH_MS. A command it does not know is logged and not answered, as when no board answers.
using System.Text;
using Kernel.Interface.Protocol;
using Protocol_CSharp;
using Protocol_CSharp.ProtocolStruct;
using Protocol_CSharp.ProtocolStruct.ErrorCode;
using static Protocol_CSharp.ProtocolStruct.ConnectionSupervisorProtocol;
using static Protocol_CSharp.ProtocolStruct.DiagnosticsProtocol;
using static Protocol_CSharp.ProtocolStruct.FluidicProtocol;
using static Protocol_CSharp.ProtocolStruct.InstrumentProtocol;
using static Protocol_CSharp.ProtocolStruct.StatusProtocol;

namespace CtrlServer;

internal sealed class Instrument
{
    // ReportDeviceInfo.Status: the master board states (as CommunicationAPI's MasterNIOSStates reads them)
    private const byte MasterPowerOff = 0, MasterStandby = 2;
    private const int PowerSwitchMs = 200;

    private readonly object _lock = new();
    private readonly uint _syncTimeoutS, _asyncTimeoutS;
    private readonly List<Session> _sessions = new();
    private readonly List<DeviceLogBlock> _log = new();
    private readonly Dictionary<ushort, List<(DateTime Time, float Value)>> _parameters = new();
    private readonly List<ProtocolErrorCode> _errors = new();
    private PowerState _power = PowerState.PowerOff;
    private byte _master = MasterPowerOff;
    private bool _errorSimulator;

    public Instrument(int syncTimeoutS, int asyncTimeoutS)
    {
        _syncTimeoutS = (uint)syncTimeoutS;
        _asyncTimeoutS = (uint)asyncTimeoutS;
        var now = DateTime.UtcNow;
        foreach (DeviceParameterType id in Enum.GetValues(typeof(DeviceParameterType)))
        {
            _parameters[(ushort)id] = new List<(DateTime, float)> { (now, 0f) };
        }
        Log(LogCatelog.Log, LogModule.CtrlServer, LogLevel.Info, "Control service started");
    }

    public void Register(Session session)
    {
        session.On(CMDConnectionSupervisor_1_RegisterClient, (cmd, context) => RegisterClient(session, (ConnectionSupervisor_1_RegisterClient_Request)cmd, context));
        session.On(CMDStatus_1_SyncStatusData, (_, context) =>
        {
            Session.Response<Status_1_SyncStatusData_Response>(CMDStatus_1_SyncStatusData, out var reply);
            session.Send(reply, context);
            session.Send(DeviceInfo(), 0);
        });
        session.On(CMDStatus_1_ReportDeviceInfo, (_, context) => session.Send(DeviceInfo(), context));
        session.On(CMDDiagnostics_1_RequireClientInfo, (_, context) => session.Send(Clients(), context));
        session.On(CMDDiagnostics_1_GetDeviceLog, (cmd, context) => session.Send(DeviceLog((Diagnostics_1_GetDeviceLog_Request)cmd), context));
        session.On(CMDDiagnostics_1_QueryDeviceParameter, (cmd, context) => session.Send(ParameterHistory((Diagnostics_1_QueryDeviceParameter_Request)cmd), context));
        session.On(CMDFluid_0_SetSamplePressure, (cmd, context) => session.Send(SetSamplePressure(((Fluid_0_SetSamplePressure_Requset)cmd).Pressure), context));
        session.On(CMDFluid_0_GetSamplePressure, (_, context) =>
        {
            var reply = Session.Response<Fluid_0_GetSamplePressure_Response>(CMDFluid_0_GetSamplePressure, out var wrapper);
            lock (_lock) reply.Pressure = Current(DeviceParameterType.SamplePressure);
            session.Send(wrapper, context);
        });
        session.On(CMDFluid_0_SetErrorSimulatingState, (cmd, context) => session.Send(SetErrorSimulator(((Fluid_0_TurnFluidicErrorSimulatorOnOff_Request)cmd).EnableErrorSimulator != 0), context));
        session.On(CMDFluid_0_SetFluidicErrSimulatorError, (cmd, context) => session.Send(SimulateError((Fluid_0_SetFluidicErrSimulatorError_Request)cmd), context));
        session.On(CMDInstrument_1_PowerOn, (_, context) => SwitchPower(session, context, PowerState.PowerOn, MasterStandby));
        session.On(CMDInstrument_1_PreparePowerOff, (_, context) => SwitchPower(session, context, PowerState.PowerOff, MasterPowerOff));
        lock (_lock) _sessions.Add(session);
    }

    public void Unregister(Session session)
    {
        lock (_lock)
        {
            _sessions.Remove(session);
            Log(LogCatelog.Log, LogModule.CtrlServer, LogLevel.Info, $"Client {session.ClientName} {session.ClientGuid} disconnected");
        }
    }

    public void Close()
    {
        lock (_lock) _sessions.ForEach(s => s.Close());
    }

    public void NotAnswered(Session session, uint cmdId)
    {
        lock (_lock) Log(LogCatelog.Communication, LogModule.CtrlServer, LogLevel.Warning, $"Command 0x{cmdId:X6} from {session.ClientName} is not supported: not answered");
    }

    /// <summary>Pushes the device info to every registered client.</summary>
    public void PushDeviceInfo()
    {
        List<Session> sessions;
        lock (_lock) sessions = _sessions.Where(s => s.ClientName.Length > 0).ToList();
        foreach (var session in sessions) session.Send(DeviceInfo(), 0);
    }

    private void RegisterClient(Session session, ConnectionSupervisor_1_RegisterClient_Request request, uint context)
    {
        var reply = Session.Response<ConnectionSupervisor_1_RegisterClient_Response>(CMDConnectionSupervisor_1_RegisterClient, out var wrapper);
        lock (_lock)
        {
            session.ClientName = Encoding.ASCII.GetString(request.StringValue.ToArray());
            Log(LogCatelog.Log, LogModule.CtrlServer, LogLevel.Info, $"Client {session.ClientName} {new Guid(request.GuidBytes)} registered");
        }
        // no data service stands behind this stand-in: port 0
        reply.IPString.AddRange(Encoding.ASCII.GetBytes("127.0.0.1"));
        reply.PortString.AddRange(Encoding.ASCII.GetBytes("0"));
        reply.ExpertSyncTimeout = _syncTimeoutS;
        reply.ExpertAsyncTimeout = _asyncTimeoutS;
        session.Send(wrapper, context);
    }

    private ICmdWrapper Clients()
    {
        var reply = Session.Response<Diagnostics_1_RequireClientInfo_Response>(CMDDiagnostics_1_RequireClientInfo, out var wrapper);
        lock (_lock)
        {
            reply.Clients.AddRange(_sessions.Where(s => s.ClientName.Length > 0)
                .Select(s => new DiagnosticsProtocol.ClientInfo { GuidBytes = s.ClientGuid.ToByteArray(), Name = s.ClientName }));
        }
        return wrapper;
    }

    private ICmdWrapper DeviceLog(Diagnostics_1_GetDeviceLog_Request request)
    {
        var reply = Session.Response<Diagnostics_1_GetDeviceLog_Response>(CMDDiagnostics_1_GetDeviceLog, out var wrapper);
        var (begin, end) = (request.BeginDateTime.ToUniversalTime(), request.EndDateTime.ToUniversalTime());
        lock (_lock)
        {
            reply.DeviceLogs.AddRange(_log.Where(l => l.Time >= begin && l.Time <= end
                && (request.CatelogMask & (byte)l.Catelog) != 0 && (request.ModuleMask & (uint)l.Module) != 0 && (request.LevelMask & (byte)l.Level) != 0));
        }
        return wrapper;
    }

    private ICmdWrapper ParameterHistory(Diagnostics_1_QueryDeviceParameter_Request request)
    {
        if (request.ParameterIds.Any(id => !_parameters.ContainsKey(id)))
        {
            return Session.Factory.BuildCmdWrapper(ExceptionCommand.CMDException_1_InvalidParameters, Kernel.Direct.RESPONSE);
        }
        var reply = Session.Response<Diagnostics_1_QueryDeviceParameter_Response>(CMDDiagnostics_1_QueryDeviceParameter, out var wrapper);
        var (begin, end) = (request.BeginDateTime.ToUniversalTime(), request.EndDateTime.ToUniversalTime());
        lock (_lock)
        {
            foreach (var id in request.ParameterIds.Distinct())
            {
                var values = _parameters[id].Where(v => v.Time >= begin && v.Time <= end).ToList();
                reply.HistoricalData.Add(new DataItem { FieldId = id, Times = values.Select(v => v.Time).ToList(), Value = values.Select(v => v.Value).ToList() });
            }
        }
        return wrapper;
    }

    private ICmdWrapper SetSamplePressure(float pressure)
    {
        lock (_lock)
        {
            if (_errors.Count > 0)
            {
                return FluidicFailure("SetSamplePressure");
            }
            Set(DeviceParameterType.SamplePressure, pressure);
            Log(LogCatelog.Log, LogModule.FluOptNIOS, LogLevel.Info, $"Sample pressure set to {pressure} psi");
        }
        Session.Response<Fluid_0_SetSamplePressure_Response>(CMDFluid_0_SetSamplePressure, out var reply);
        PushDeviceInfo();
        return reply;
    }

    private ICmdWrapper SetErrorSimulator(bool on)
    {
        lock (_lock)
        {
            _errorSimulator = on;
            if (!on) _errors.Clear();
            Log(LogCatelog.Log, LogModule.FluOptNIOS, LogLevel.Info, $"Fluidic error simulator {(on ? "on" : "off")}");
        }
        Session.Response<Fluid_0_TurnFluidicErrorSimulatorOnOff_Response>(CMDFluid_0_SetErrorSimulatingState, out var reply);
        PushDeviceInfo();
        return reply;
    }

    private ICmdWrapper SimulateError(Fluid_0_SetFluidicErrSimulatorError_Request request)
    {
        lock (_lock)
        {
            if (!_errorSimulator)
            {
                Log(LogCatelog.Log, LogModule.FluOptNIOS, LogLevel.Warning, $"Fluidic error 0x{request.ErrorCode:X4} ignored: the error simulator is off");
            }
            else
            {
                _errors.RemoveAll(e => e.ComponentCode == request.ErrorCode);
                if (request.Detected != 0)
                {
                    _errors.Add(new ProtocolErrorCode(ErrorTypes.Instant, ErrorLevels.Error, ErrorBases.Expertise, request.ErrorCode));
                }
                Log(LogCatelog.Log, LogModule.FluOptNIOS, request.Detected != 0 ? LogLevel.Error : LogLevel.Info,
                    $"Fluidic error 0x{request.ErrorCode:X4} {(request.Detected != 0 ? "detected" : "cleared")}");
            }
        }
        Session.Response<Fluid_0_SetFluidicErrSimulatorError_Response>(CMDFluid_0_SetFluidicErrSimulatorError, out var reply);
        PushDeviceInfo();
        return reply;
    }

    /// <summary>A fluidic command refused: the instrument's internal-error reply with the errors (called under the lock).</summary>
    private ICmdWrapper FluidicFailure(string command)
    {
        var reply = Session.Response<ExceptionCommand.Exception_1_InternalError>(ExceptionCommand.CMDException_1_InternalError, out var wrapper);
        reply.ErrorList.AddRange(_errors);
        Log(LogCatelog.Log, LogModule.FluOptNIOS, LogLevel.Error, $"{command} failed: {string.Join(", ", reply.ErrorList.Select(e => $"0x{e.FullCode:X8}"))}");
        return wrapper;
    }

    /// <summary>Power on or off takes a moment; the asynchronous command is answered with its result when done.</summary>
    private void SwitchPower(Session session, uint context, PowerState power, byte master)
    {
        Task.Delay(PowerSwitchMs).ContinueWith(_ =>
        {
            lock (_lock)
            {
                _power = power;
                _master = master;
                Log(LogCatelog.Log, LogModule.MasterNIOS, LogLevel.Info, $"Power {power}");
            }
            var reply = Session.Response<Instrument_1_PollingCmd_Response>(CMDInstrument_1_PollingCmd, out var wrapper);
            reply.Result.ExecuteState = CmdExecuteState.Ok;
            session.Send(wrapper, context);
            PushDeviceInfo();
        });
    }

    private ICmdWrapper DeviceInfo()
    {
        var info = Session.Response<Status_1_ReportDeviceInfo_Response>(CMDStatus_1_ReportDeviceInfo, out var wrapper);
        lock (_lock)
        {
            info.SheathTemperature = Current(DeviceParameterType.SheathTemperature);
            info.SheathPressure = Current(DeviceParameterType.SheathPressure);
            info.SamplePressue = Current(DeviceParameterType.SamplePressure);
            info.OnlineSheathPressure = Current(DeviceParameterType.SheathOnlinePressure);
            info.Amplitude = Current(DeviceParameterType.MaintainAmplitude);
            info.Frequency = (uint)Current(DeviceParameterType.Frequency);
            info.BreakoffPos = Current(DeviceParameterType.BreakOff);
            info.DropDelay = Current(DeviceParameterType.DropDelay);
            // remaining times unknown
            info.SheathLeastRemainTime = info.SheathMostRemainTime = info.WasteLeastRemainTime = info.WasteMostRemainTime = -1;
            info.PowerStatus = _power;
            info.Status = _master;
            info.Errors.AddRange(_errors);
        }
        return wrapper;
    }

    private float Current(DeviceParameterType id) => _parameters[(ushort)id][^1].Value;

    private void Set(DeviceParameterType id, float value)
    {
        var history = _parameters[(ushort)id];
        if (history[^1].Value != value) history.Add((DateTime.UtcNow, value));
    }

    private void Log(LogCatelog catelog, LogModule module, LogLevel level, string message)
    {
        _log.Add(new DeviceLogBlock { Time = DateTime.UtcNow, Catelog = catelog, Module = module, Level = level, LogMessage = message });
        Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {module} {level}: {message}");
    }
}
