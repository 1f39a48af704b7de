/*
 * A TCP command driver for the instrument control service. The constructor wires a ProtocolDriver
 * and CommandSender over a TCPClient, registers handlers for pushed reports, and creates a
 * background worker thread that is not yet started. Start must come before any command: it
 * initializes the sender, starts the worker and begins connecting. On connect, the client GUID is
 * written, the client is registered, and the returned timeouts are applied. Then
 * _runningResponseProcess is turned on so the worker starts handling queued replies. The worker
 * drains _pendingResponse: context ID 0 goes to the push handlers, which raise status, error and
 * maintenance events, and other IDs go to the polling center. Camera images use a separate, lazily
 * created UDP connection.
 */
using Kernel;
using Kernel.Driver;
using Kernel.Interface.Device;
using Kernel.Interface.Protocol;
using Protocol_CSharp;
using Protocol_CSharp.ProtocolStruct;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net;
using System.Text;
using System.Threading;
using Kernel.CommunicationCenter;
using Socket.TCP;
using Socket.UDP;
using System.Globalization;
using CommunicationAPI.Log;
using CommunicationAPI.Errors;
using CommunicationAPI.InstrumentStatus;
using static Protocol_CSharp.ProtocolStruct.CameraProtocol;
namespace CommunicationAPI
{
    internal partial class CommandDriver : ICommandDriver
    {
        #region
        /// <summary>
        /// Subscribers receive these events from the connection callbacks and from the worker
        /// thread, not from the caller's thread.
        /// </summary>
        public event EventHandler<SetDataSeverEventArgs> SetDataService;
        public event EventHandler<StatusChangedEventArgs> StatusChanged;
        public event EventHandler<DeviceInfoEventArgs> DeviceInfoChanged;
        public event EventHandler<ErrorsChangedEventArgs> ErrorsChanged;
        public event EventHandler<LogEventArgs> RecordLog;
        public event EventHandler<ConnectEventArgs> ConnectChanged;
        public event EventHandler<MaintainEventArgs> MaintainStateChanged;
        public event EventHandler<DropsEventArgs> DropsStateChanged;
        public event EventHandler<SideStreamMonitorEventArgs> SideStreamMonitorDataChanged;
        public event EventHandler<UpgradeStatusEventArgs> UpgradeStatusDataChanged;
        #endregion

        #region Begin fields
        private readonly ICmdFactory _sortCmdFactory;
        private readonly TCPClient _tcpClient;
        private readonly Thread _responseProcessThread;
        /// <summary>
        /// Set true only after registration succeeds in ServerConnected. Until then the worker
        /// dequeues items and drops them without processing.
        /// </summary>
        private bool _runningResponseProcess;
        private readonly CommandSender _commandSender;

        private readonly Guid _clientGuid;
        private readonly string _clientName;
        private readonly SubNIOSStatusManage _statusManager;
        private bool _severConnected;
        private readonly RecordLog _log;
        /// <summary>
        /// ManualResetEvent, so once Stop sets it, every later one-millisecond WaitOne in the
        /// worker returns true and the loop exits. Start resets it before starting the thread.
        /// </summary>
        private readonly EventWaitHandle _killStatesReportEvent = new ManualResetEvent(false);
        /// <summary>
        /// Filled by EnqueueResponse and drained only by ResponseProcessWorker; the concurrent
        /// queue lets those run on different threads without a lock.
        /// </summary>
        private ConcurrentQueue<ProcessHandler> _pendingResponse;
        private CultureInfo _culture = null;
        private bool _pollingFlag;
        private MaintainStateEnum _lastMaintainStatus;
        private List<InstrumentError> _lastMaintainInstrumentError;
        private DropsNIOSStates _lastDropsStatus;
        private List<InstrumentError> _lastDropsInstrumentError;
        private readonly CommandPollingCenter _pollingCenter;
        #region

        /// <summary>
        /// Maps a pushed command's name to the handler that parses it. The constructor registers
        /// four entries, and ProcessActivePush ignores any command name not in this map.
        /// </summary>
        private Dictionary<uint, Action<ICmdWrapper>> _activePushCmdHandlers =
           new Dictionary<uint, Action<ICmdWrapper>>();
        /// <summary>
        /// When true, a pushed CytometerDown state also calls _commandSender.ServerDisconnected(),
        /// the same call made when the TCP link drops; EnableClearCmdCytometerDown changes it.
        /// </summary>
        private bool _enableClearCmdCytometerDown = true;
        #endregion
        #endregion
        #region Begin properties
        /// <summary>
        /// Reflects only the GUID handshake result and disconnect callbacks; it stays true even if
        /// client registration fails after the handshake.
        /// </summary>
        public bool Connected
        {
            get { return _severConnected; }
        }

        public AsyncCmdCallBackDelegate ExecuteAsyncCmdCallBack { get; set; }

        internal int AsynWaitTimeout
        {
            get
            {
                return _commandSender.AsynWaitTimeout;
            }
        }
        internal RecordLog Log
        {
            get { return _log; }
        }
        public Action<bool> PrepareService
        {
            set
            {
                _tcpClient.PrepareService = value;
            }
        }
        #endregion End properties

        #region Begin constructor and init method
        /// <summary>
        /// Construction order matters: _sortCmdFactory must exist before the ProtocolDriver, the
        /// driver before CommandSender, and _activePushCmdHandlers is filled before any response
        /// can be queued. No network activity starts here; Start does that.
        /// </summary>
        public CommandDriver
        (
            IPAddress serverAddress,
            int serverPort,
            int commandTimeOutMs,
            Guid clientGuid,
            string clientName,
            CultureInfo culture,
            bool pollingFlag = true,
            byte moduleID = 1
        )
        {
            _lastMaintainInstrumentError = null;
            _lastDropsInstrumentError = null;
            _clientGuid = clientGuid;
            _clientName = clientName;
            _culture = culture;

            // Resource strings use the culture from CommandDriverFactory, while the culture
            // argument is only stored in _culture.
            CommunicationAPI.Properties.Resources.Culture = CommandDriverFactory.Culture;
            _statusManager = new SubNIOSStatusManage(this);

            _sortCmdFactory = CommandDriverFactory.CmdFactory;

            ICmdCoder cmdCoder = SorterCmdCoderWithContext.Instance();

            _log = new RecordLog
            {
                WriteLog = WriteLog
            };

            _tcpClient = new TCPClient(serverAddress, serverPort, true);
            _tcpClient.SetTimeout(commandTimeOutMs);
            _tcpClient.ClientConnected += ServerConnected;
            _tcpClient.ClientDisconnected += ServerDisconnected;
            // The protocol driver reads and writes on the TCP client's connection and is set to
            // treat received packets as responses; the CommandSender then uses it for all sends.
            var drv = new ProtocolDriver(_sortCmdFactory, cmdCoder, _tcpClient.TcpConn, true);
            drv.SetMode(DriverMode.ReceiveAsResponse);
            drv.Initialize();
            _commandSender = new CommandSender(drv, this, moduleID);
            _pollingCenter = new CommandPollingCenter(this);
            _activePushCmdHandlers.Add(StatusProtocol.CMDStatus_1_ReportDeviceInfo,
                ActivePushHandler_DeviceInfo);
            _activePushCmdHandlers.Add(StatusProtocol.CMDStatus_1_ReportMaintainStates,
                ActivePushHandler_MaintainStatus);
            _activePushCmdHandlers.Add(StatusProtocol.CMDStatus_1_ReportSideStreamMonitor,
                ActivePushHandler_ReportSideStreamMonitor);
            _activePushCmdHandlers.Add(InstrumentProtocol.CMDInstrument_1_FirmwareUpgradeStatus,
                ActivePushHandler_ReportUpgradeStatus);
            _pollingFlag = pollingFlag;

            _pendingResponse = new ConcurrentQueue<ProcessHandler>();
            // Background thread, so it cannot keep the process alive; it runs
            // ResponseProcessWorker once Start is called.
            _responseProcessThread = new Thread(ResponseProcessWorker) { IsBackground = true };

            _lastMaintainStatus = MaintainStateEnum.Unknow;
            _lastDropsStatus = DropsNIOSStates.Unknow;
        }

        /// <summary>
        /// The thread is started here, and a Thread can be started only once, so a second Start
        /// call throws ThreadStateException. The kill event is reset first so the worker does not
        /// exit at once.
        /// </summary>
        public void Start()
        {
            _commandSender.Initializing();
            if (_responseProcessThread != null)
            {
                _killStatesReportEvent.Reset();
                _responseProcessThread.Start();
            }
            _tcpClient.StartConnect();
        }

        private void WriteLog(LogEventArgs args)
        {
            if (RecordLog != null)
            {
                RecordLog.Invoke(this, args);
            }
        }
        #endregion End constructor and init method

        #region other methods

        /// <summary>
        /// Setting the kill event makes the worker return at its next one-millisecond wait; the
        /// sender is then terminated and the TCP client stops connecting.
        /// </summary>
        public void Stop()
        {
            if (_responseProcessThread != null)
            {
                _killStatesReportEvent.Set();
            }
            _commandSender.Terminate();
            _tcpClient.StopConnect();
        }
        /// <summary>
        /// Runs when the TCP link comes up. The 16-byte client GUID is written first as a
        /// handshake; if that write fails, the link is handled as a disconnect.
        /// </summary>
        private void ServerConnected(object sender, TCPConnectionArg args)
        {
            var clientGuidBytes = _clientGuid.ToByteArray();
            _severConnected = _tcpClient.TcpConn.SyncWrite(clientGuidBytes);
            if (_severConnected)
            {
                _commandSender.Start();
                // Registration is sent right after the sender starts, following a short 5 ms
                // pause.
                Thread.Sleep(5);
                string dataService;
                int dataServiceTimeoutMs;
                int syncTimeoutMs;
                int asyncTimeoutMs;
                // Registration returns the data service endpoint and the sync and async timeouts
                // that replace the sender's current values below.
                CmdResult cmdResult = RegisterClient(_clientGuid, _clientName, out dataService, out dataServiceTimeoutMs, out syncTimeoutMs, out asyncTimeoutMs);
                if (cmdResult.CommandState == CmdState.Success)
                {
                    if(SetDataService!=null)
                    {
                        SetDataService.Invoke(this, new SetDataSeverEventArgs(dataService, dataServiceTimeoutMs));
                    }
                    _commandSender.AsynWaitTimeout = asyncTimeoutMs;
                    _commandSender.SynWaitTimeout = syncTimeoutMs;
                    // The sync timeout is also applied to the TCP connection's transfer timeout,
                    // so single transfers and whole command waits share one limit.
                    _tcpClient.TcpConn.SetTransTimeout((uint)syncTimeoutMs);
                    // Queued replies are processed only from this point; anything dequeued before
                    // successful registration has been discarded by the worker.
                    _runningResponseProcess = true;

                    ICmdWrapper syncStatusDataCmd = _sortCmdFactory.BuildCmdWrapper(
                          StatusProtocol.CMDStatus_1_SyncStatusData, Direct.REQUEST);
                    ICmdWrapper syncStatusRspCmd;
                    // Requests a status sync right after registration; the reply is not read here,
                    // and any resulting state arrives through pushed reports.
                    _commandSender.SyncSendCmd(syncStatusDataCmd, out syncStatusRspCmd);
                }
                else
                {
                    // On registration failure each error is written to the file log, and a single
                    // registration-failed message goes to the system log; the connection is kept
                    // open.
                    StringBuilder errosInfo = new StringBuilder();
                    foreach (var err in cmdResult.Errors)
                    {
                        errosInfo.AppendLine(LogCommon.GenerateErrorLogString(err));
                    }
                    _log.FileLogError(Properties.Resources.MESSAGE_COMMANDEXECUTEFAILED_COMMON, errosInfo.ToString());
                    string str = CytExpertErrors.RegisterCtrlServiceClientFailed.Description;
                    _log.SystemLogError(str);
                }
                if (ConnectChanged != null)
                {
                    ConnectChanged.Invoke(sender, new ConnectEventArgs(_severConnected));
                }
            }
            else
            {
                ServerDisconnected(sender, args);
            }
        }

        /// <summary>
        /// Clears the connected flag, stops the sender, and records CytometerDown and Disconnected
        /// power in the status manager so later status queries see the instrument as offline.
        /// </summary>
        private void ServerDisconnected(object sender, TCPConnectionArg e)
        {
            _severConnected = false;
            if (ConnectChanged != null)
            {
                ConnectChanged.Invoke(sender, new ConnectEventArgs(_severConnected));
            }
            _commandSender.Stop();
            _commandSender.ServerDisconnected();
            var state = new MasterNIOSStatus(MasterNIOSStates.CytometerDown);
            _statusManager.LastMasterNiosStatus = state;
            _statusManager.LastPowerStatus = new PowerStatus(PowerStates.Disconnected);
            var errorInfo = LogCommon.GenerateErrorLogString(CytExpertErrors.ConnectCtrlServiceFailed);
            _log.FileLogError(errorInfo);
            string str = CytExpertErrors.ConnectCtrlServiceFailed.Description;
            _log.SystemLogError(str);
        }

        /// <summary>
        /// The cast throws InvalidCastException for anything that is not a ProcessHandler. Context
        /// ID 0 marks a pushed report, queued only when polling is enabled; replies with any other
        /// ID are always queued.
        /// </summary>
        public void EnqueueResponse(object responseHandler)
        {
            var statusMsg = (ProcessHandler)responseHandler;
            if (statusMsg.PkgContextID == 0)
            {
                if (_pollingFlag)
                {
                    _pendingResponse.Enqueue(responseHandler as ProcessHandler);
                }
            }
            else
            {
                _pendingResponse.Enqueue(responseHandler as ProcessHandler);
            }
        }

        internal void DoCytometerStatusChanged(NIOSStatus status, List<InstrumentError> transferErrors, StateChangeType changeType)
        {
            if (StatusChanged != null)
            {
                StatusChanged.Invoke(this, new StatusChangedEventArgs(status, transferErrors, changeType));
            }
        }
        #endregion End other methods
        #region State
        #region ActivePush
        /// <summary>
        /// ParseMaintainStatusReport updates the two stored error lists in place through ref.
        /// MaintainStateChanged fires on every report: StateMustChanged with the old and new state
        /// when they differ, otherwise OnlyErrorChanged. DropsStateChanged fires only on a change.
        /// </summary>
        private void ActivePushHandler_MaintainStatus(ICmdWrapper cmdWrapper)
        {
            MaintainStateEnum maintainState = MaintainStateEnum.Ready_State;
            DropsNIOSStates dropsState = DropsNIOSStates.Unknow;

            ParseMaintainStatusReport(cmdWrapper, ref maintainState, ref _lastMaintainInstrumentError,
                                      ref dropsState, ref _lastDropsInstrumentError);
            if (!_lastMaintainStatus.Equals(maintainState))
            {
                if (MaintainStateChanged != null)
                    MaintainStateChanged(this, new MaintainEventArgs(maintainState,
                                                  _lastMaintainStatus, _lastMaintainInstrumentError,
                                                  MaintianStateChangeType.StateMustChanged));

                // Updated after raising the event so the event args carry the previous state; for
                // drops the stored value is updated before the event.
                _lastMaintainStatus = maintainState;
            }
            else
            {
                if (MaintainStateChanged != null)
                    MaintainStateChanged(this, new MaintainEventArgs(maintainState,
                                                  maintainState, _lastMaintainInstrumentError,
                                                  MaintianStateChangeType.OnlyErrorChanged));
            }

            if (!_lastDropsStatus.Equals(dropsState))
            {
                _lastDropsStatus = dropsState;
                if (DropsStateChanged != null)
                    DropsStateChanged(this, new DropsEventArgs(dropsState, _lastDropsInstrumentError));
            }
        }

        private void ActivePushHandler_ReportSideStreamMonitor(ICmdWrapper cmdWrapper)
        {
            SideStreamMonitorEventArgs sidestreamData = null;
            // The parser builds the event args, and they are passed on as returned, even if the
            // parser leaves them null.
            ParseSideStreamMonitorReport(cmdWrapper, ref sidestreamData);

            if (SideStreamMonitorDataChanged != null)
                SideStreamMonitorDataChanged(this, sidestreamData);
        }

        private void ActivePushHandler_ReportUpgradeStatus(ICmdWrapper cmdWrapper)
        {
            Debug.Assert(cmdWrapper != null);
            var rsp = cmdWrapper.GetCmd() as InstrumentProtocol.Instrument_1_FirmwareUpgradeStatus_Response;
            Debug.Assert(rsp != null);
            // Status values outside the FirmwareUpgradeStatus enum are dropped silently, so
            // subscribers only ever see defined upgrade states.
            if (Enum.IsDefined(typeof(FirmwareUpgradeStatus), (int)rsp.Status))
            {
                UpgradeStatusEventArgs upgradeStatus = new UpgradeStatusEventArgs();
                upgradeStatus.Status = (FirmwareUpgradeStatus)rsp.Status;
                if (UpgradeStatusDataChanged != null)
                {
                    UpgradeStatusDataChanged.Invoke(this, upgradeStatus);
                }
            }
        }
        /// <summary>
        /// Errors are published through ErrorsChanged only while the instrument is not
        /// CytometerDown. Only errors marked IsStateTransferErrorCode are forwarded as workflow
        /// errors with the state report.
        /// </summary>
        private void ActivePushHandler_DeviceInfo(ICmdWrapper cmdWrapper)
        {
            InstrumentStates status = null;
            List<InstrumentError> currentInsErrors = null;
            ParseDeviceInfoReport(cmdWrapper, ref status, ref currentInsErrors);
            #region
            if (status.Status != MasterNIOSStates.CytometerDown)
            {
                UpdateErrors(currentInsErrors, status);
            }
            #endregion
            List<InstrumentError> workflowErrors = new List<InstrumentError>();
            if (currentInsErrors != null)
            {
                foreach (var err in currentInsErrors)
                {
                    if (err.IsStateTransferErrorCode)
                    {
                        workflowErrors.Add(err);
                    }
                }
            }
            ReportState(status, workflowErrors);
            // A CytometerDown push is handled like a lost connection on the sender side, unless
            // EnableClearCmdCytometerDown(false) was called.
            if (status.Status == MasterNIOSStates.CytometerDown && _enableClearCmdCytometerDown)
                _commandSender.ServerDisconnected();
        }
        /// <summary>
        /// Polls rather than blocks: each pass waits one millisecond on the kill event and then
        /// tries one dequeue, so an empty queue costs about one wake-up per millisecond.
        /// </summary>
        private void ResponseProcessWorker()
        {
            while (true)
            {
                bool killEvent = _killStatesReportEvent.WaitOne(1);
                if (killEvent)
                {
                    return;
                }
                else
                {
                    ProcessHandler processHandler;
                    if (_pendingResponse.TryDequeue(out processHandler))
                    {
                        if (_runningResponseProcess)
                        {
                            // Context ID 0 is a pushed report dispatched by command name; any
                            // other ID belongs to an async polling command, whose result goes to
                            // the polling center.
                            if (processHandler.PkgContextID == 0)
                            {
                                ProcessActivePush(processHandler.Response);
                            }
                            else
                            {
                                _pollingCenter.ProcessAsyncResponse(processHandler.AsyncPollingCmd as PollingCommand);
                            }
                        }
                        else
                            continue;
                    }
                }
            }
        }
        private void ProcessActivePush(ICmdWrapper cmdWrappper)
        {
            // TryGetValue leaves handler null for unregistered command names, so unknown pushes
            // are ignored instead of throwing.
            Action<ICmdWrapper> handler = null;
            _activePushCmdHandlers.TryGetValue(cmdWrappper.CommandName, out handler);
            if (handler != null)
                handler(cmdWrappper);
        }
        #endregion
        #region SubNIOSState
        /// <summary>
        /// Always raises ErrorsChanged, with an empty list when there are no errors. Each event
        /// gets a new list, so subscribers do not share the parser's list.
        /// </summary>
        private void UpdateErrors(List<InstrumentError> currentSystemErrors, InstrumentStates status)
        {
            List<InstrumentError> allErrors = new List<InstrumentError>();

            if (currentSystemErrors == null || currentSystemErrors.Count == 0)
            {
                if (ErrorsChanged != null)
                    ErrorsChanged(this, new ErrorsChangedEventArgs(allErrors));
            }
            else
            {
                allErrors.AddRange(currentSystemErrors);
                if (ErrorsChanged != null)
                    ErrorsChanged(this, new ErrorsChangedEventArgs(allErrors));
            }
        }
        /// <summary>
        /// Builds fluidics errors from the report. Sheath Warning, EmptyError and FullError each
        /// add one error, and waste Warning or Error add one. Any nonzero vacuum or pressure
        /// chamber state adds its own error. Example: sheath Warning, waste Error and vacuum state
        /// 1 give [SheathWarning, WasteFullError, VacummChamberFullError].
        /// </summary>
        private List<InstrumentError> GetFuildicError(InstrumentStates status)
        {
            List<InstrumentError> result = new List<InstrumentError>();

            if (status.SheathState != (int)SheathStatusEnum.Normal)
            {
                switch (status.SheathState)
                {

                    case (int)SheathStatusEnum.Warning:
                        result.Add(CytExpertErrors.SheathWarning);
                        break;
                    case (int)SheathStatusEnum.EmptyError:
                        result.Add(CytExpertErrors.SheathEmptyError);
                        break;
                    case (int)SheathStatusEnum.FullError:
                        result.Add(CytExpertErrors.SheathFullError);
                        break;
                }
            }

            // Unknown is excluded together with Normal, so an unknown waste level never produces
            // an error.
            if (((WasteStatusEnum)status.WasteState != WasteStatusEnum.Normal) &&
                 ((WasteStatusEnum)status.WasteState != WasteStatusEnum.Unknown))
            {
                switch ((WasteStatusEnum)status.WasteState)
                {
                    case WasteStatusEnum.Warning:
                        result.Add(CytExpertErrors.WasteWarning);
                        break;
                    case WasteStatusEnum.Error:
                        result.Add(CytExpertErrors.WasteFullError);
                        break;
                }
            }

            if (status.VacummChamberState != 0)
            {
                result.Add(CytExpertErrors.VacummChamberFullError);
            }

            if (status.PressureChamberState != 0)
            {
                result.Add(CytExpertErrors.PressureChamberFullError);
            }

            return result;
        }
        /// <summary>
        /// DeviceInfoChanged fires on every report. The state change is logged only on the first
        /// report or when the master state differs from the stored one. The stored master and power
        /// statuses are then replaced.
        /// </summary>
        private void ReportState(InstrumentStates status,
                                                List<InstrumentError> workflowErrors)
        {
            if (DeviceInfoChanged != null)
                DeviceInfoChanged(this, new DeviceInfoEventArgs(status));

            var masterNios = new MasterNIOSStatus(status.Status) { WorkflowErrors = workflowErrors };
            if (_statusManager.LastMasterNiosStatus == null ||
                !_statusManager.LastMasterNiosStatus.State.Equals(masterNios.State))
            {
                _log.FileLogSuccess("Receive instrument state changed: {0}", status.Status.ToString());
            }

            _statusManager.LastMasterNiosStatus = masterNios;
            var power = new PowerStatus(status.LastPowerState);
            _statusManager.LastPowerStatus = power;
        }

        #endregion

        #endregion

        #region Sample
        /// <summary>
        /// 开始采集
        /// </summary>
        /// <returns></returns>
        public CmdResult StartAcquisition()
        {
            // Each acquisition command is a parameterless request sent synchronously; only the
            // CmdResult comes back.
            var cmdWrapper = this._sortCmdFactory.BuildCmdWrapper
                (AcquisitionProtocol.CMDAcquisition_1_StartAcquisition, Direct.REQUEST);
            var result = this._commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        public CmdResult RecordAcquisition(bool restart)
        {
            var cmdWrapper = this._sortCmdFactory.BuildCmdWrapper
                   (AcquisitionProtocol.CMDAcquisition_1_RecordAcquisition, Direct.REQUEST);

            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        public CmdResult RestartAcquisition()
        {
            var cmdWrapper = this._sortCmdFactory.BuildCmdWrapper
                (AcquisitionProtocol.CMDAcquisition_1_ReStartAcquisition, Direct.REQUEST);
            var result = this._commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        public CmdResult StopAcquisition()
        {
            var cmdWrapper = this._sortCmdFactory.BuildCmdWrapper
                        (AcquisitionProtocol.CMDAcquisition_1_StopAcquisition, Direct.REQUEST);
            var result = this._commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        public void EnableClearCmdCytometerDown(bool enable)
        {
            _enableClearCmdCytometerDown = enable;
        }
        #endregion
        #region Snap


        #region Field
        /// <summary>
        /// Used as both timeout arguments of the camera UDP connection, 15 seconds each.
        /// </summary>
        private const int CONST_IMAGE_TRANSUPD_TIMEOUTE_MS = 15000;
        private int _cameraImageTransUDPPort = 1600;
        /// <summary>
        /// The camera UDP connection is given the range from _cameraImageTransUDPPort to that value
        /// plus this count, 1600 to 1700 with these defaults.
        /// </summary>
        private int _cameraImageTransUDPOptionalPortCounts = 100;       
        private UdpConnection _udpCleint4CameraImageTrans = null;
        byte[,] _buffer4OriginImage = null;
        /// <summary>
        /// Camera images are requested from the local machine at _cameraImageTransServerPort, 1505
        /// unless SetImageTransServerPort changes it.
        /// </summary>
        private readonly IPAddress _serverIPAddress = IPAddress.Loopback;
        private int _cameraImageTransServerPort = 1505;
        private Bitmap _bitmapOriginImage = null;
        private Bitmap _bitmapOriginImageForDroplet = null;
        private ProtocolDriver _udpClientDriver = null;      
        private Dictionary<CytoInstrumentType, string> _versionInfos = null;
        /// <summary>
        /// Floor applied by SetGain and SetGainList; a requested gain below 218 is sent as 218.
        /// </summary>
        private const int MIN_REASONABLE_VOLTAGE = 218;
        private const int DEFANNING_DROP_NUMBER = 5;
        private const double DEFANNING_RATIO_FACTOR = -1.4426950405;
        public const int DEFANNING_REG_MAX = 16383;

        private const int MAX_CHARGE_VOLT_REG_VALUE = 8191;
        private const int MAX_CHARGE_VOLT_VALUE = 200;
        private const uint MAX_CHARGE_WIDTH_VALUE = 80;

        private const float MinError = 18f;
        private const float MinWarning = 20f;
        private const float MaxWarning = 30f;
        private const float MaxError = 32f;
        #endregion

        #region CameraImage

        /// <summary>
        /// The port is read only when the UDP connection is first built, so changing it after the
        /// first snapshot has no effect on the existing connection.
        /// </summary>
        public void SetImageTransServerPort(ushort port)
        {
            _cameraImageTransServerPort = port;
        }
        /// <summary>
        /// create Additioal udp connection for image trans
        /// </summary>
        private void ConstructSocketAndServerEndPoint4CameraImageTrans()
        {
            // Created once and reused; later snapshots keep the first connection and its server
            // port. Unlike the TCP driver, this one uses SorterCmdCoder rather than the context
            // coder.
            if (_udpCleint4CameraImageTrans == null)
            {
                _udpCleint4CameraImageTrans = new UdpConnection(_cameraImageTransUDPPort, _cameraImageTransUDPPort + _cameraImageTransUDPOptionalPortCounts,
                    CONST_IMAGE_TRANSUPD_TIMEOUTE_MS, CONST_IMAGE_TRANSUPD_TIMEOUTE_MS, _serverIPAddress, _cameraImageTransServerPort);
                var cmdCoder = SorterCmdCoder.Instance();
                _udpClientDriver = new ProtocolDriver(_sortCmdFactory, cmdCoder,
                   this._udpCleint4CameraImageTrans, true);
                _udpClientDriver.SetMode(DriverMode.ReceiveAsResponse);
                _udpClientDriver.Initialize();
                _udpCleint4CameraImageTrans.Run();
            }
        }
        /// <summary>
        /// init Bitmap originImage by image size;
        /// </summary>
        /// <param name="originImage"></param>
        /// <returns></returns>
        private CmdResult ConstructBitmapAndBuffer4OriginImage(out Bitmap originImage)
        {
            originImage = null;
            try
            {
                ICmdWrapper cameraImageTransCmdWrapper = _sortCmdFactory.
                    BuildCmdWrapper(CameraProtocol.CMDCamera_1_RequestImageSize, Direct.REQUEST);
                ICmdWrapper cmdRsp;
                // The image size is requested through SendCameraCmd, not the TCP command sender.
                CmdResult networkResult = SendCameraCmd(cameraImageTransCmdWrapper, out cmdRsp);
                if (networkResult.CommandState != CmdState.Success)
                {
                    return networkResult;
                }
                // A successful send with no reply returns that success result while originImage is
                // still null.
                if (cmdRsp == null)
                {
                    return networkResult;
                }
                object rspCmd = cmdRsp.GetCmd();
                Camera_1_ImageSize_Respond responseMessage = rspCmd as Camera_1_ImageSize_Respond;
                if (responseMessage != null)
                {
                    Size size = new Size(Convert.ToInt32(responseMessage.Width), Convert.ToInt32(responseMessage.Height));
                    //resize
                    if (!((this._buffer4OriginImage != null) && (this._buffer4OriginImage.GetLength(0) == size.Width)
                    && (this._buffer4OriginImage.GetLength(1) == size.Height)))
                    {
                        this._buffer4OriginImage = new byte[responseMessage.Width, responseMessage.Height];
                    }
                    // A new 24-bit RGB bitmap is created on every call, even when the buffer is
                    // reused.
                    originImage = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
                    return new CmdResult();
                }
                else if (rspCmd is Camera_1_ImageError_Report)
                {
                    Camera_1_ImageError_Report errorMessage = rspCmd as Camera_1_ImageError_Report;
                    CmdResult result = new CmdResult();

                    result.CommandState = CmdState.Failed;
                    result.Errors.Add(Errors.ErrorCodeCommon.GetInstrumentErrorByProtocolError(errorMessage.ErrorCode));
                    return result;
                }
                else
                {
                    return new CmdResult() { CommandState = CmdState.Failed };
                }
            }
            catch (Exception e)
            {
                // Any exception is logged with its message and turned into a Failed result, so
                // callers never see the exception.
                this.Log.FileLogError(e.Message);
                return new CmdResult() { CommandState = CmdState.Failed };
            }
        }

        public CmdResult SnapShotForOriginImage(out Image originImage)
        {
            // The lock serializes snapshots so two callers cannot rebuild the shared buffer and
            // bitmap fields at the same time.
            lock (this)
            {
                originImage = null;
                ConstructSocketAndServerEndPoint4CameraImageTrans();
                CmdResult cmdResult = ConstructBitmapAndBuffer4OriginImage(out _bitmapOriginImageForDroplet);
                if (cmdResult.CommandState != CmdState.Success)
                {
                    return cmdResult;
                }
                // The freshly sized bitmap is handed to the Bitmap overload; the caller receives
                // it only when that step succeeds.
                CmdResult rtState = SnapShotForOriginImage(_bitmapOriginImageForDroplet);
                if (rtState.CommandState == CmdState.Success)
                {
                    // The returned image is the field itself, so the next snapshot replaces it
                    // with a new bitmap instead of reusing it.
                    originImage = _bitmapOriginImageForDroplet;
                }

                return rtState;
            }
        }
        public CmdResult SetCameraExposure(float exposure_Monitor_us, float exposure_LaserPos_us, out bool status)
        {
            // status starts true and stays true after a failed send or an unexpected reply type;
            // it becomes false only when the reply's SetSuccess is not 1.
            status = true;
            var cmdGetWrapper = _sortCmdFactory.BuildCmdWrapper(
                          CameraProtocol.CMDCamera_1_SetCameraExposure, Direct.REQUEST);
            var cmd4Send = cmdGetWrapper.GetCmd() as Camera_1_SetCameraExposure_Request;
            Debug.Assert(cmd4Send != null);

            //1.message
            cmd4Send.Exposure_Monitor_us = exposure_Monitor_us;
            cmd4Send.Exposure_LaserPos_us = exposure_LaserPos_us;
            ICmdWrapper cmdRspWrapper;
            var result= this._commandSender.SyncSendCmd(cmdGetWrapper, out cmdRspWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }
            var cmdRsp = cmdRspWrapper.GetCmd() as Camera_1_SetCameraExposure_Response;
            if (cmdRsp == null)
            {
                // A reply of the wrong type turns an otherwise successful CmdResult into Failed
                // without adding any error entries.
                result.CommandState = CmdState.Failed;              
                return result;
            }
            status = cmdRsp.SetSuccess==1?true:false;

            return result;
        }

        public CmdResult GetCameraExposure(out float exposure_Monitor_us, out float exposure_LaserPos_us)
        {
            // Both exposures read 0 after any failure; only CommandState tells a failed read apart
            // from a real zero exposure.
            exposure_Monitor_us = 0;
            exposure_LaserPos_us = 0;
            var cmdGetWrapper = _sortCmdFactory.BuildCmdWrapper(
                          CameraProtocol.CMDCamera_1_GetCameraExposure, Direct.REQUEST);

            ICmdWrapper cmdRspWrapper;
            var result = this._commandSender.SyncSendCmd(cmdGetWrapper, out cmdRspWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }
            var cmdRsp = cmdRspWrapper.GetCmd() as Camera_1_GetCameraExposure_Response;
            if (cmdRsp == null)
            {
                result.CommandState = CmdState.Failed;             
                return result;
            }
            exposure_Monitor_us = cmdRsp.Exposure_Monitor_us;
            exposure_LaserPos_us = cmdRsp.Exposure_LaserPos_us;
            return result;
        }


        #endregion

        #endregion
    }
}
