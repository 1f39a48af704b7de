using CommunicationAPI.InstrumentStatus;
using CommunicationAPI.Log;
using static Protocol_CSharp.ProtocolStruct.ConfigurationProtocol;
using static Protocol_CSharp.ProtocolStruct.DiagnosticsProtocol;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CommunicationAPI
{
    /// <summary>
    /// the driver interface which need to access instrument
    /// </summary>
    public interface ICommandDriver
    {
        /// <summary>
        /// event for set data method. if the operate is set operate, this event need to be triggered
        /// </summary>
        event EventHandler<SetDataSeverEventArgs> SetDataService;

        /// <summary>
        /// event for instrument’s status data which need to be reported from instrument. the event driver upper level system to update instrument current data
        /// </summary>
        event EventHandler<StatusChangedEventArgs> StatusChanged;

        /// <summary>
        /// the event for the device information data which need to be sent to the host to be upper level system
        /// </summary>
        event EventHandler<DeviceInfoEventArgs> DeviceInfoChanged;

        /// <summary>
        /// the event for notify instrument upgrade status
        /// </summary>
        event EventHandler<UpgradeStatusEventArgs> UpgradeStatusDataChanged;

        /// <summary>
        /// event for error data which need to be sent to the host, this event will be trigged when error data changed
        /// </summary>
        event EventHandler<Errors.ErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// event for record app log which need to be sent to the host
        /// </summary>
        event EventHandler<LogEventArgs> RecordLog;

        /// <summary>
        /// This is raised when the connection state changes. The Connected property below reports
        /// the current value.
        /// </summary>
        event EventHandler<ConnectEventArgs> ConnectChanged;
        /// <summary>
        /// event for maintain state when error occured when instrument work
        /// </summary>
        event EventHandler<MaintainEventArgs> MaintainStateChanged;
        /// <summary>
        /// event for drops state
        /// </summary>
        event EventHandler<DropsEventArgs> DropsStateChanged;
        /// <summary>
        /// event for sidestreamipacket data[to be consistent with priority, move to the tail]
        /// </summary>
        event EventHandler<SideStreamMonitorEventArgs> SideStreamMonitorDataChanged;

        /// <summary>
        /// asynchronous command when cmd have return message callback
        /// </summary>
        AsyncCmdCallBackDelegate ExecuteAsyncCmdCallBack { get; set; }

        /// <summary>
        /// 2.4.6.2.	PrepareService
        /// </summary>
        Action<bool> PrepareService { set; }

        /// <summary>
        /// start driver service， need to create thread and call StatusChange method to get status data
        /// </summary>
        void Start();

        /// <summary>
        /// stop driver service, stop thread and close client
        /// </summary>
        void Stop();

        /// <summary>
        /// synchronization send command
        /// </summary>
        /// <param name="classId"></param>
        /// <param name="instanceId"></param>
        /// <param name="methodId"></param>
        /// <param name="inParamInfo">Parameter directory separated by';', the format is parameter name, parameter value, parameter name, parameter value,...</param>
        /// <param name="outParamTypeInfo">Parameter directory separated by';', the format is parameter name, parameter name,...</param>
        /// <param name="outParam">out params, Same as outParamTypeInfo</param>
        /// <returns></returns>
        CmdResult SyncSendCommonCommand(byte classId, byte instanceId, byte methodId, string inParamInfo,
            string outParamTypeInfo, out List<string> outParam);
        /// <summary>
        /// asynchronous send command
        /// </summary>
        /// <param name="classId"></param>
        /// <param name="instanceId"></param>
        /// <param name="methodId"></param>
        /// <param name="inParamInfo">Parameter directory separated by';', the format is parameter name, parameter value, parameter name, parameter value,...</param>
        /// <param name="callback">CmdResult result, out params, Same as outParamTypeInfo</param>
        void AsyncSendCommonCommand(byte classId, byte instanceId, byte methodId, string inParamInfo,
            Action<CmdResult> callback);

        /// <summary>
        /// flow cytometer power down or up, if down,need package send a ClearCytometerDown command
        /// </summary>
        /// <param name="enable"></param>
        void EnableClearCmdCytometerDown(bool enable);

        /// <summary>
        /// CommandDriverWrap start work flag
        /// </summary>
        bool Connected { get; }

        /// <summary>
        /// All firmware versions
        /// Type -> Version string
        /// </summary>
        Dictionary<CytoInstrumentType, String> VersionInfos { get; }

        /// <summary>
        /// 2.4.7.4	Get version.
        /// Get instrument firmware version.
        /// </summary>
        /// <returns></returns>
        CmdResult VersionInfo();

        /// <summary>
        /// 2.4.7.5	BeginStartUp
        /// Start startup workflow actions for waking up.
        /// </summary>
        /// <param name="skipWorkflow">< 2>= 2 Flag indicating if need skip workflow
        /// 0: no skip workflow
        /// 1: skip fluidic workflow
        /// 2: skip fluidic and side stream workflow
        /// 3: For development，skip all workflow</param>
        /// <returns>used by WakeCytometer(from standby to ready)</returns>
        CmdResult BeginStartUp(byte skipWorkflow);

        /// <summary>
        /// 2.4.7.6	StopStartUp
        /// Stop startup workflow actions.
        /// Stop startup procedure immediately, including any operations in progress (due to NG).
        /// </summary>
        CmdResult StopStartUp();

        /// <summary>
        /// 2.4.7.7.1	BeginShutdown
        /// Startup PrepareShutdown workflow actions.
        /// Normal PrepareShutdown actions include shut off fluidic components, sort components, side stream monitor components,
        /// and sample line shutoff valve, etc. Those PrepareShutdown actions may take some time and delay the instrument enter Standby.
        /// So cmd after Dynamics determine this cmd successfully received, and data on status that instrument already entered Standby.
        /// EndShutdown call means instrument is OK to be moved to Standby.
        /// </summary>
        CmdResult BeginShutdown();

        /// <summary>
        /// 2.4.7.7.2	EndShutdown
        /// Startup PrepareShutdown workflow actions.
        /// </summary>
        CmdResult EndShutdown();

        /// <summary>
        /// 2.4.7.8	StopShutdown
        /// Stop PrepareShutdown workflow actions.
        /// Stop PrepareShutdown procedure immediately, including any operations in progress (due to NG cmds).
        /// </summary>
        CmdResult StopShutdown();

        /// <summary>
        /// 2.4.7.9	FAPD Test Mode
        /// Enter FAPD testing mode, simulate error alert when certain failure happened in fluidic system 
        /// or side stream system(for testing purpose only).
        /// </summary>
        /// <param name="mode"><1 mode Testing mode 0: Normal mode 1: FAPD testing mode></param>
        CmdResult FAPDTestMode(byte mode);

        /// <summary>
        /// 2.4.7.10.1	GetFAPDTestMode
        /// Enter FAPD testing mode, simulate error alert when certain failure happened in fluidic system 
        /// or side stream system(for testing purpose only).
        /// </summary>
        /// <param name="mode">mode Testing mode 0: Normal mode 1: FAPD testing mode</param>
        CmdResult GetFAPDTestMode(out byte? mode);

        /// <summary>
        /// 2.4.7.11	NotifyQCState
        /// Notify the cytometer of the QC workflow status
        /// </summary>
        /// <param name="state">< 1= 1 QC Status: 1: QC prepare state 0: Not QC prepare state</param>
        /// <param name="resCode">< 1>= 1 Response Code:00: QC ready01: QC not ready02: Busy01/02: need resend the cmd 02 later again 02： busy02: not accept any cmds when instrument is busy for disable cmds because in critical procedure</param>
        CmdResult NotifyQCState(byte state, out byte resCode);

        /// <summary>
        /// 2.4.7.12.1	GetAllowExecuteManualDropDelayFlag
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        CmdResult GetAllowExecuteManualDropDelayFlag(out bool flag);

        /// <summary>
        /// 2.4.7.12.2	SetAllowExecuteManualDropDelayFlag
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        CmdResult SetAllowExecuteManualDropDelayFlag(bool flag);

        /// <summary>
        /// 2.4.7.130. GetRelevantInfoForTestPattern
        /// Notify the cytometer of the QC workflow status
        /// </summary>
        /// <param name="highVoltageInterlocked"></param>
        ///  <param name="highVoltageError"></param>
        /// <param name="piezoDriverError"></param>
        /// <param name="chargeDriverError"></param>
        ///  <param name="highVoltageArcError"></param>
        CmdResult GetRelevantInfoForTestPattern(out byte highVoltageInterlocked, out byte highVoltageError, out byte piezoDriverError, out byte chargeDriverError, out byte highVoltageArcError);
        /// @brief 2.4.7.16 Set Version Integrity Switch
        /// @param isCheck -【2】is check the version information
        /// @return Cmd Result  
        CmdResult SetVersionIntegritySwitch(byte isCheck);
        /// @brief 2.4.7.17 Get Version Integrity Switch
        /// @param isCheck -【2】is check the version information
        /// @return Cmd Result  
        CmdResult GetVersionIntegritySwitch(out byte? isCheck);

        /// <summary>
        /// 2.4.7.13	Standby To Ready
        /// </summary>
        /// <returns></returns>
        CmdResult StandbyToReady();

        /// <summary>
        /// 2.4.7.14	Ready to Standby
        /// </summary>
        /// <returns></returns>
        CmdResult ReadyToStandby();

        /// <summary>
        /// 2.4.7.15.1 Get Instrument Model
        /// </summary>
        /// <param name="model">Instrument model string.</param>
        /// <returns>CmdResult</returns>
        CmdResult GetInstrumentModel(out string model);

        /// <summary>
        /// 2.4.7.15.2 Set Instrument Model
        /// </summary>
        /// <param name="instrumentModel">Instrument model string.</param>
        /// <returns>CmdResult</returns>
        CmdResult SetInstrumentModel(string instrumentModel);

        /// <summary>
        /// 2.7.24	Get Instrument Serial Number
        /// </summary>
        /// <param name="serialNumber">Instrument serial number string</param>
        /// <returns>CmdResult</returns>
        CmdResult GetSerialNumber(out string serialNumber);
        /// <summary>
        /// 2.4.7.18.1 Set the instrument serial number
        /// </summary>
        /// <param name="serialNumber">The instrument serial number, for example "SN-12345"</param>
        /// <returns>The command processing result</returns>
        CmdResult SetSerialNumber(string serialNumber);

        /// <summary>
        /// 2.4.7.19	BeginPowerOn
        /// </summary>
        void TurnOnPower(Action<CmdResult> callback);
        /// <summary>
        /// Each power step comes in two forms. The callback form takes its CmdResult through the
        /// callback, and the parameterless form returns it.
        /// </summary>
        CmdResult TurnOnPower();
        /// <summary>
        /// This pairs with PreparePowerOff() below in the same callback/return split as
        /// TurnOnPower.
        /// </summary>
        void PreparePowerOff(Action<CmdResult> callback);
        CmdResult PreparePowerOff();
        /// <summary>
        /// This pairs with TurnOffPower() below in the same callback/return split.
        /// </summary>
        void TurnOffPower(Action<CmdResult> callback);
        CmdResult TurnOffPower();
        /// <summary>
        /// 2.4.8.0.	BeginPrime
        /// Initiate a workflow action to perform prime fluidics
        /// </summary>
        CmdResult BeginPrime();
        /// <summary>
        /// These workflow commands take no outputs, so the returned CmdResult is all the caller
        /// gets back.
        /// </summary>
        CmdResult BeginDebubble();
        CmdResult BeginBackflush();
        CmdResult BeginFlowCellClean();
        CmdResult CancelFlowCellClean();
        CmdResult FlowCellCleanPostprocessWithShutdown();
        CmdResult FlowCellCleanPostprocessWithoutShutdown();
        CmdResult StartAsepticClean();
        /// <summary>
        /// soakingTime is a ushort, so the largest value that can be sent is 65535.
        /// </summary>
        CmdResult StartBleachPerfusing(ushort soakingTime);
        CmdResult StartDIWaterPerfusing();
        CmdResult StartEthanolPerfusing();
        CmdResult StartPBSintoTubing();
        CmdResult StartPBSPrefusing();
        CmdResult CancelAsepticClean();
        /// <summary>
        /// restoreErrorCode is an unsigned 32-bit value, so it cannot be negative.
        /// </summary>
        CmdResult SetDeviceToRestore(uint restoreErrorCode);

        /// <summary>
        /// 2.2.7.0.	SetTubeSortPosition
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        CmdResult SetTubeSortPosition(short x, short y);

        /// <summary>
        /// 2.2.7.1.	StartLongTermShutdown
        /// </summary>
        /// <returns></returns>
        CmdResult StartLongTermShutdown();

        /// <summary>
        /// 2.3.0.	GetDongleID
        /// </summary>
        /// <param name="dongleID">16 byte string.</param>
        /// <returns></returns>
        CmdResult GetDongleID(out string dongleID);

        /// <summary>
        /// 2.3.1.	SetDongleID
        /// </summary>
        /// <param name="dongleID">16 byte string.</param>
        /// <returns></returns>
        CmdResult SetDongleID(string dongleID);

        /// <summary>
        /// 2.5.0.	Interlock status
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        CmdResult SetInterLockOpenedFlag(byte flag);

        /// <summary>
        /// 2.5.1.	FirmwareUpgrade
        /// </summary>
        /// <returns></returns>
        CmdResult FirmwareUpgrade();

        /// <summary>
        /// 2.5.2.	GetInstrumentMacAddress
        /// </summary>
        /// <param name="cytometerMAC"></param>
        /// <returns></returns>
        CmdResult GetInstrumentMacAddress(out string cytometerMAC);

        /// <summary>
        /// 2.5.3.	GetSOMSerialNumber
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        CmdResult GetSOMSerialNumber(out string serialNumber);

        #region Record data

        /// <summary>
        /// 2.4.7.4	Start acquisition event data.
        /// </summary>
        /// <returns></returns>
        CmdResult StartAcquisition();

        /// <summary>
        /// 2.4.7.4.1	RecordAcquisition
        /// </summary>
        /// <param name="restart"></param>
        /// <returns></returns>
        CmdResult RecordAcquisition(bool restart);

        /// <summary>
        /// 2.4.7.5.1	Restart acquisition event data.
        /// </summary>
        /// <returns></returns>
        CmdResult RestartAcquisition();

        /// <summary>
        /// 2.4.7.6	Execute stop acquisition event data.
        /// </summary>
        /// <returns></returns>
        CmdResult StopAcquisition();

        #endregion

        #region Configuration

        /// <summary>
        /// 2.5.6 Set/Get hard ware configuration info
        /// </summary>
        CmdResult SetHardwareConfiguration(out byte? resCode, byte[] datas);
        /// <summary>
        /// datas is passed by ref, so the implementation may replace the array. Reread the variable
        /// after the call rather than holding an earlier reference.
        /// </summary>
        CmdResult GetHardwareConfiguration(out byte? resCode, ref byte[] datas);

        /// <summary>
        /// 2.5.8 Set/Get device setting
        /// </summary>
        CmdResult SetDeviceSetting(out byte? resCode, byte[] datas);
        /// <summary>
        /// This uses the same ref contract as GetHardwareConfiguration: read datas after the call
        /// returns.
        /// </summary>
        CmdResult GetDeviceSetting(out byte? resCode, ref byte[] datas);

        /// <summary>
        /// 2.5.8 Set/Get device setting
        /// </summary>
        CmdResult GetCommunicationInfoConfiguration(out string cytoMeterIp, out string cytoMeterPort);
        /// <summary>
        /// The port is passed as a string here and returned as a string by the getter, not as a
        /// number.
        /// </summary>
        CmdResult SetCommunicationInfoConfiguration(string cytoMeterIp, string cytoMeterPort);
        /// <summary>
        /// This takes no arguments and returns no values. Call the getter above to see the values
        /// after a reset.
        /// </summary>
        CmdResult ResetCommunicationInfoConfiguration();

        /// <summary>
        /// 2.5.8 Set/Get historical data config
        /// </summary>
        CmdResult GetHistoricalDataConfiguration(out byte? isRequire,
                            out uint? requireInterval,
                            out bool? isOndemandMode,
                            out uint? ondemandInterval,
                            out uint? ondemandDuration);
        /// <summary>
        /// isOndemandMode is a byte here, while the getter and the reset return it as bool?. The
        /// other four arguments keep the getter's order.
        /// </summary>
        CmdResult SetHistoricalDataConfiguration(byte isRequire,
                                                uint requireInterval,
                                                byte isOndemandMode,
                                                uint ondemandInterval,
                                                uint ondemandDuration);
        /// <summary>
        /// This returns the post-reset values through the same five outs as
        /// GetHistoricalDataConfiguration, so no separate get is needed.
        /// </summary>
        CmdResult ResetHistoricalDataConfiguration(out byte? isRequire,
                            out uint? requireInterval,
                            out bool? isOndemandMode,
                            out uint? ondemandInterval,
                            out uint? ondemandDuration);

        /// <summary>
        /// 2.5.9 Set/Get logging level
        /// </summary>
        CmdResult GetLoggingLevelConfiguration(out byte? loggingLevel);
        /// <summary>
        /// The setter takes a plain byte, while the getter and the reset return byte?.
        /// </summary>
        CmdResult SetLoggingLevelConfiguration(byte loggingLevel);
        /// <summary>
        /// This returns the post-reset level through loggingLevel, like the getter.
        /// </summary>
        CmdResult ResetLoggingLevelConfiguration(out byte? loggingLevel);

        /// <summary>
        /// 2.6.0 Get device setting
        /// </summary>
        CmdResult GetIntelliSortSetting(out IntelliSortSetting setting);
        /// <summary>
        /// The setter takes the same IntelliSortSetting type that the getter and the reset return.
        /// </summary>
        CmdResult SetIntelliSortSetting(IntelliSortSetting setting);
        /// <summary>
        /// This returns the post-reset setting through the out parameter.
        /// </summary>
        CmdResult ResetIntelliSortSetting(out IntelliSortSetting setting);

        /// <summary>
        /// Set Laser Enable
        /// </summary>
        /// <param name="dicLaserEnable"></param>
        /// <returns></returns>
        CmdResult SetLaserEnable(Dictionary<byte, byte> dicLaserEnable);

        #endregion

        #region Specical config

        /// <summary>
        /// 2.4.7.19.1	Set communication log switch
        /// </summary>
        CmdResult SetCommunicationLogSwitch(bool enable);

        /// <summary>
        /// 2.4.7.19.2	Get communication log switch
        /// </summary>
        CmdResult GetCommunicationLogSwitch(out bool enable);

        /// <summary>
        /// 2.4.7.20.1	Get all fields configuration info.
        /// </summary>
        CmdResult GetFieldConfiguration(out List<SorterField> sorterFields);

        /// <summary>
        /// 2.4.7.20.2	Update field store time configuration info.
        /// </summary>
        CmdResult UpdateFieldStoreTime(int fieldId, int newStoreTime, out bool isSuccess);

        /// <summary>
        /// 2.3.1.35	Get Field Display In UI
        /// </summary>
        CmdResult GetFieldDisplayInUI(out List<SorterUIField> sorterFields);

        /// <summary>
        /// 2.4.7.21.1	SetErrorBypassSetting
        /// </summary>
        CmdResult SetErrorBypassSetting(uint uP0, ushort uP1);

        /// <summary>
        /// 2.4.7.21.2	GetErrorBypassSetting
        /// </summary>
        CmdResult GetErrorBypassSetting(out uint? uP0, out ushort? uP1);

        /// <summary>
        /// 2.4.7.27	SetCommunicationLogSettings
        /// </summary>
        CmdResult SetCommunicationLogSettings(uint showSettings);

        /// <summary>
        /// 2.4.7.29	SaveOperateLog
        /// </summary>
        CmdResult SaveOperateLog(int operateID, int userID, object newValue, object oldValue);

        /// <summary>
        /// 2.4.7.28.1	SetUserBypassSetting
        /// </summary>
        CmdResult SetUserBypassSetting(ushort bypassItems);

        /// <summary>
        /// 2.4.7.28.2	GetUserBypassSetting
        /// </summary>
        CmdResult GetUserBypassSetting(out ushort? bypassItems);
        #endregion

        #region Control FF module
        /// <summary>
        /// 2.4.8.9.1	Turn On All Sheaths
        /// </summary>
        /// <returns></returns>
        CmdResult TurnOnSheath();

        /// <summary>
        /// 2.4.8.9.2	Turn Off All Sheaths
        /// </summary>
        /// <returns></returns>
        CmdResult TurnOffSheath();


        /// <summary>If two asynchronous commands, it must all have the same asynchronous commands call back
        /// </summary>
        CmdResult StartFluidicsWarmUp();

        /// <summary>
        /// 2.4.8.9.5	FluidicSelfDiagnose
        /// </summary>
        /// <returns></returns>
        CmdResult FluidicSelfDiagnose();

        /// <summary>
        /// 2.4.8.9.8	SetSamplePressure
        /// </summary>
        void SetSamplePressure(float samplePressure, Action<CmdResult> callback);
        /// <summary>
        /// This is the returning form of the callback overload above. Both take the same
        /// samplePressure.
        /// </summary>
        CmdResult SetSamplePressure(float samplePressure);

        /// <summary>
        /// 2.4.8.9.9	SetSampleRegulator
        /// </summary>
        /// <param name="isOnOff"></param>
        /// <param name="samplePressure"></param>
        /// <returns></returns>
        CmdResult SetSampleRegulator(byte isOnOff, float samplePressure);

        /// <summary>
        /// 2.4.9.0.	Set Pressure Difference
        /// </summary>
        /// <returns></returns>
        CmdResult SetPressureDifference(byte pressureDifferenceLevel);

        /// <summary>
        /// 2.4.9.1.	Set Load Parameter
        /// </summary>
        /// <param name="pressureDifferenceLevel"></param>
        /// <param name="boostTime_ms"></param>
        /// <param name="boostPressure_psi"></param>
        /// <returns></returns>
        CmdResult SetLoadParameter(byte pressureDifferenceLevel, uint boostTime_ms, float boostPressure_psi);

        /// <summary>
        /// 2.4.8.9.10	GetSamplePressure
        /// </summary>
        /// <returns></returns>
        CmdResult GetSamplePressure(out float? samplePressure);

        /// <summary>
        /// 2.4.9.2.	Get Bubble State
        /// </summary>
        /// <returns></returns>
        CmdResult GetBubbleState(out byte? btState);

        /// <summary>
        ///  2.4.9.3.	GetFluidicsSystemState
        /// </summary>
        /// <returns></returns>
        CmdResult GetFluidicsSystemState(out uint? uP0 ,out uint? uP1);

        /// <summary>
        /// 2.4.9.4.	Get Fluidics Board Info
        /// </summary>
        /// <returns></returns>
        CmdResult GetFluidicsBoardInfo(out byte? btBoardID, out byte? btBoardVersion);

        /// <summary>
        /// 2.4.9.5.	GetSOLParameters
        /// </summary>
        /// <returns></returns>
        CmdResult GetSOLParameters(out float? fOnlineGain, out float? fOnlineOffset, out int? iTankWeight, out float? fChamberOffset, out float? fSamplerOffset, out float? fVacuumOffset, out float? fBubbleDetectorVolt, out uint? uMainPumpWorkTime, out uint? uWastePumpWorkTime, out float? weightSensorGain);

        /// <summary>
        /// 2.4.9.7.	SaveBubbleDetectorVoltage
        /// </summary>
        /// <returns></returns>
        CmdResult SaveBubbleDetectorVoltage(float voltage);

        /// <summary>
        /// 2.4.9.8.	StartCalculateSHTBaseAndSOLPBase
        /// </summary>
        /// <returns></returns>
        CmdResult StartCalculateSHTBaseAndSOLPBase();

        /// <summary>
        /// There is only a callback form, so the CmdResult is never returned directly.
        /// </summary>
        void SetSHTBaseAndSOLPBase(float shtBase,float solPressure,Action<CmdResult> callback);

        /// <summary>
        /// 2.4.9.9.	StopCalculateSHTBaseAndSOLPBase
        /// </summary>
        /// <returns></returns>
        CmdResult StopCalculateSHTBaseAndSOLPBase(out byte shtState, out byte solPState, out float shtBase, out float solPBase);


        /// <summary>
        /// 2.5.0.0.	FluidicStartUp
        /// </summary>
        /// <returns></returns>
        CmdResult FluidicStartUp();


        /// <summary>
        /// 2.5.1.0.	GetSheathPressure
        /// </summary>
        /// <returns></returns>
        CmdResult GetSheathPressure(out float? resultValue);

        /// <summary>
        /// 2.5.1.1.	GetSheathOnlinePressure
        /// </summary>
        /// <returns></returns>
        CmdResult GetSheathOnlinePressure(out float? resultValue);

        /// <summary>
        /// 2.5.1.1.	GetSheathRegulatorFromBoard
        /// </summary>
        /// <returns></returns>
        CmdResult GetSheathRegulatorFromBoard(out float resultValue);

        /// <summary>
        /// This setter and the gain and offset setters that follow have no returning form. Failures
        /// reach the caller only through the callback.
        /// </summary>
        void SetSheathPressure(float fRegulaterPressure,Action<CmdResult> callback);

        void SetSheathOnlinePressureGain(float iGain, Action<CmdResult> callback);
        void SetSheathOnlinePressureOffset(float iOffset, Action<CmdResult> callback);






        /// <summary>
        /// These three offset setters are callback-only and take a float offset, like the sheath
        /// setters above.
        /// </summary>
        void SetChamberPressureOffset(float iOffset,Action<CmdResult> callback);
        void SetSamplerPressureOffset(float iOffset, Action<CmdResult> callback);
        void SetVacuumPressureOffset(float iOffset, Action<CmdResult> callback);

        /// <summary>
        /// 2.5.1.7.	GetBubbleDetectorState
        /// </summary>
        /// <returns></returns>
        CmdResult GetBubbleDetectorState(out float voltage);

        /// <summary>
        /// 2.5.1.9.	SetSheathRegulatorToBoard
        /// </summary>
        /// <param name="isOnOff"></param>
        /// <param name="pressure"></param>
        /// <returns></returns>
        CmdResult SetSheathRegulatorToBoard(byte isOnOff, float pressure);
        /// <summary>
        /// This is callback-only. NotifyQCState above is the returning form that also reports
        /// resCode.
        /// </summary>
        void QCStatusInform(byte qcStatus,Action<CmdResult> callback);

        /// <summary>
        /// This takes a pump id and an on/off byte in one call, with the result delivered to the
        /// callback.
        /// </summary>
        void TurnOnOffPump(byte uPumpID, byte uOnOff, Action<CmdResult> callback);
        void MoveSampleChamber(byte uUpDown, Action<CmdResult> callback);
        void BackFlush(Action<CmdResult> callback);
        /// <summary>
        /// callback comes first because the optional workflowFlag must be last. Leaving it out
        /// sends 0.
        /// </summary>
        void LoadSample( Action<CmdResult> callback,byte workflowFlag = 0);
        /// <summary>
        /// This is the returning form. Leaving out workflowFlag sends 0, as in the callback form.
        /// </summary>
        CmdResult LoadSample(byte workflowFlag = 0);
        void UnLoadSample(Action<CmdResult> callback);
        CmdResult SampleDown();

        CmdResult GetMustangVersion(out string version);
        void SampleChamberDown(Action<CmdResult> callback);
        void SampleChamberUp(Action<CmdResult> callback);
        CmdResult GetChamberRunningState(out byte state);
        /// <summary>
        /// This returns no CmdResult. The nullable result adds a third state beside true and false,
        /// which callers must handle.
        /// </summary>
        bool? IsSheathTurnOn();
        CmdResult FluidicShutdown();
        void FluidicPrime(Action<CmdResult> callback);
        void FluidicDeBubble(Action<CmdResult> callback);
        /// <summary>
        /// mixTime is optional and defaults to 0 when left out. mixSpeed and mixTime are both
        /// ushort.
        /// </summary>
        void StartSampleMixing(ushort mixSpeed,Action<CmdResult> callback,ushort mixTime = 0);
        void StopSampleMixing(Action<CmdResult> callback);
        /// <summary>
        /// This is the returning form of StopSampleMixing(callback) above.
        /// </summary>
        CmdResult StopSampleMixing();

        /// <summary>
        /// This has the same defaults as StartSampleMixing, but returns the CmdResult instead of
        /// using a callback.
        /// </summary>
        CmdResult StartSampleMixingForControl(ushort mixSpeed, ushort mixTime = 0);
        CmdResult StopSampleMixingForControl();
        CmdResult TurnOnOffLED(byte iID, byte iONOFF);
        /// <summary>
        /// The values are positional. The interface does not fix how many values there are or what
        /// order they come in.
        /// </summary>
        CmdResult SetFluidicsConfiguration(List<float> fValues);
        /// <summary>
        /// These three sensor reads return float?, so a successful CmdResult can still come with a
        /// null value.
        /// </summary>
        CmdResult GetPressureSensor(out float? fPressure);
        CmdResult GetVacuumSensor(out float? fPressure);
        CmdResult GetSamplerSensor(out float? fPressure);
        void TurnOnOffValve(byte uValveId, byte uOnOff, Action<CmdResult> callback);
        CmdResult GetFluidicsInfo(out FluidicsInfo fluidicsInfo);
        CmdResult GetSoakingRemainingTime(out ushort? remainingTime);
        /// <summary>
        /// This returns a non-nullable int, unlike most getters here.
        /// </summary>
        CmdResult GetTankOrignialWeight(out int orignialWeight);
        CmdResult SetSheathAutoCompensation( byte btEnable);
        CmdResult GetSheathWeight( out int sheathWeight);
        CmdResult SetEmptySheathTankWeight( int weight);
        CmdResult TurnFluidicErrorSimulatorOnOff( byte btOnOff);
        CmdResult SetFluidicErrSimulatorError( ushort uErrCode,byte btDetected);
        void CalibrateBubbleDetector(Action<CmdResult> callback);
        /// <summary>
        /// Both outputs are non-nullable and are always assigned, whatever the CmdResult.
        /// </summary>
        CmdResult GetBubbleDetectorCalibrationResult( out float threshold, out bool calibrationResult);
        CmdResult SetMainPumpWorkingTime(uint workTime);
        CmdResult SetWastePumpWorkingTime(uint workTime);
        /// <summary>
        /// The LED, chain-state and beep arguments use enums from FluidicProtocol, not raw bytes.
        /// </summary>
        CmdResult SetLEDs(Protocol_CSharp.ProtocolStruct.FluidicProtocol.LEDID LEDId, byte onOff, byte isFlashing);
        CmdResult SetLEDChainState(Protocol_CSharp.ProtocolStruct.FluidicProtocol.LEDState YChainState, Protocol_CSharp.ProtocolStruct.FluidicProtocol.LEDState RChainState, Protocol_CSharp.ProtocolStruct.FluidicProtocol.LEDState GChainState);
        CmdResult ControlBeep(Protocol_CSharp.ProtocolStruct.FluidicProtocol.BeepStyle beepStyle, byte beepNumber);
        CmdResult SetWeightSensorGain(float gain);
        CmdResult ResetFluidicSystem();

        #endregion

        #region Control ss

        /// <summary>
        /// 2.5.4	SideStream SelfCheck
        /// </summary>
        void SideStreamSelfCheck(Action<CmdResult> callback);

        /// <summary>
        /// recordType selects the record here, and GetFluidicsDataRecord below takes the same byte.
        /// </summary>
        CmdResult SetFluidicsDataRecordOnOff(byte recordType, byte isOnOff);
        /// <summary>
        /// pressures is allocated by the implementation, and its length is not fixed by the
        /// signature.
        /// </summary>
        CmdResult GetFluidicsDataRecord(byte recordType,out float[] pressures);
        /// <summary>
        /// System.Drawing.Image is IDisposable. The caller receives it through out and owns its
        /// disposal.
        /// </summary>
        CmdResult SnapShotForOriginImage(out Image originImage);
        /// <summary>
        /// This is a rectangular two-dimensional buffer allocated by the implementation.
        /// </summary>
        CmdResult SnapShotOriginImageData(out byte[,] buffer4OriginImageData);
        CmdResult SetCameraExposure(float exposure_Monitor_us, float exposure_LaserPos_us, out bool status);
        CmdResult GetCameraExposure(out float exposure_Monitor_us, out float exposure_LaserPos_us);
        CmdResult GetImageGray(out float avgGray, out float maxRowGray, out float minRowGray);
        CmdResult TakeBackground();
        /// <summary>
        /// thumbnailData is allocated by the implementation, and the width and height outputs come
        /// in the same call.
        /// </summary>
        CmdResult GetDropImageInfo(out float x1, out float x2, out int avgMean, out int maxMean, out int minMean, out int width, out int height, out byte[] thumbnailData);
        CmdResult GetImageInfo(out uint? neckArea, out float? topDropY, out float? neckY);
        CmdResult GetTopDropCenterPos(out float topDropX, out float topDropY);
        /// <summary>
        /// ushort covers 0 to 65535, the full port range. This returns void, so no CmdResult
        /// reports a failure.
        /// </summary>
        void SetImageTransServerPort(ushort port);
        CmdResult RecordCalibrationTopDrop();
        #endregion

        #region Pack Command

        /// <summary>
        /// This sends the client Guid and name, and returns the service address, port and two
        /// timeouts through outs.
        /// </summary>
        CmdResult RegisterClient(Guid clientGuid, string clientName, out string serviceIPAddress, out int servicePort, out int syncTimeout, out int asyncTimeout);

        #region Laser Control
        /// <summary>
        /// state is nullable, so check it even when the CmdResult succeeds.
        /// </summary>
        CmdResult GetLaserStateValue(byte iLaserId, out byte? state);
        /// <summary>
        /// 2.5.2.5.2	Set emission (turn ON/OFF laser)
        /// To turn laser(s) on/off including the main laser
        /// </summary>
        CmdResult SetLaserSwitch(byte iLaserId, byte iOnOff);

        /// <summary>
        /// 2.5.2.6.1	Get current
        /// </summary>
        /// <returns></returns>
        CmdResult GetLaserCurrentValue(byte iLaserId, out float? fCurrentA,out float? fCurrentB);

        /// <summary>
        /// 2.5.2.6.2	Set current
        /// </summary>
        /// <param name="iLaserId"></param>
        /// <param name="fCurrentA"></param>
        /// <param name="fCurrentB"></param>
        /// <returns></returns>
        CmdResult SetLaserCurrentValue(byte iLaserId, float fCurrentA , float fCurrentB  );

        /// <summary>
        /// 2.5.6.1.2	Set current
        /// </summary>
        /// <param name="iLaserId"></param>
        /// <param name="fCurrentA"></param>
        /// <returns></returns>
        CmdResult SetLaserCurrent(byte iLaserId, float fCurrentA);

        /// <summary>
        /// This is the single-value counterpart of GetLaserCurrentValue and pairs with
        /// SetLaserCurrent.
        /// </summary>
        CmdResult GetLaserCurrent(byte laserId, out float? fCurrent);

        /// <summary>
        /// 2.5.2.7	Get Power
        /// This command gets the laser optic power
        /// </summary>
        CmdResult GetLaserPowerValue(byte iLaserId,out float? fPower);

        /// <summary>
        /// 2.5.2.9	Get Temperature
        /// This command gets the laser module temperature
        /// </summary>
        CmdResult GetLaserTemperatureValue(byte iLaserId, out float? getResult);

        /// <summary>
        /// 2.5.3.0.	GetLaserLifeTime
        /// </summary>
        CmdResult GetLaserLifeTime(byte iLaserId, out uint? onOffTimes, out uint? workTime);
        /// <summary>
        /// Both counters default to 0, so calling with only the laser id sends zeros for both.
        /// </summary>
        CmdResult SetLaserLifeTime(byte iLaserId, uint onOffTimes = 0, uint workTime = 0);
        CmdResult GetSystemState(out float? workVoltage, out float? workCurrent, out byte? overVoltageState, out byte? overCurrentState, out byte? interlockState);
        CmdResult GetLaserSystemState(out uint? uP0);
        CmdResult GetLaserBoardInfo(out byte? btBoardID, out byte? btBoardVersion);
        /// <summary>
        /// The setter and the getter below use the same soa-then-dfb order. The getter returns
        /// non-nullable floats.
        /// </summary>
        CmdResult SetLaserCurrentLimitation(byte laserID, float soa, float dfb);
        CmdResult GetLaserCurrentLimitation(byte laserID,out float soa, out float dfb);

        /// <summary>
        /// This takes a raw LED id byte and state byte, unlike SetLEDs, which takes enums.
        /// </summary>
        CmdResult SetLEDState(byte btLEDID, byte btState);

        #endregion

        #region Specical Cmd
        /// <summary>
        /// The direction is a raw byte, and the result is returned as CmdResult.
        /// </summary>
        CmdResult MoveSortRescueMotor(byte btDirection);
        CmdResult StartSortRun();
        CmdResult StopSortRun();

        /// <summary>
        /// 2.5.3.7.2	SetSortingDefinition
        /// </summary>
        CmdResult SetSortingDefinition(string sortInfo);

        /// <summary>
        /// 2.5.3.9.1	Change Gate Region
        /// </summary>
        CmdResult ChangeGateRegion(string gateInfo);

        /// <summary>
        /// 2.5.3.9.2	Change Compensation
        /// </summary>
        CmdResult ChangeCompensation(string compensationInfo);

        /// <summary>
        /// 2.5.4.0.	Set Sort Test Mode
        /// </summary>
        /// <returns></returns>
        CmdResult SetSortTestMode(byte testMode, byte testPattern, ushort skipDrops, ushort totalDeflectDrops, byte manually);

        /// <summary>
        /// 2.5.4.1.PauseSortRun
        /// </summary>
        /// <returns></returns>
        CmdResult PauseSortRun();

        /// <summary>
        /// 2.5.4.2.ResumeSortRun
        /// </summary>
        /// <returns></returns>
        CmdResult ResumeSortRun();

        /// <summary>
        /// 2.5.4.3.	BeginSortCalibration
        /// </summary>
        /// <returns></returns>
        CmdResult BeginSortCalibration();

        /// <summary>
        /// 2.5.4.4.	AbortSortCalibration
        /// </summary>
        /// <returns></returns>
        CmdResult AbortSortCalibration();

        /// <summary>
        /// 2.5.4.5.	EndSortCalibration
        /// </summary>
        /// <returns></returns>
        CmdResult EndSortCalibration();

        /// <summary>
        /// 2.5.4.6.	Deflect Drop(Manual)
        /// Deflect specified number of drops, specified test pattern, and force the test pattern to continuously repeat based on deflect count.
        /// </summary>
        /// <param name="testPattern"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        CmdResult DeflectDrop(byte testPattern, byte count);

        /// <summary>
        /// 2.5.4.7.	 PowerPiezoelectricDrive
        /// Depower or repower the PZ driver.
        /// </summary>
        /// <param name="uiOnOff"></param>
        /// <returns></returns>
        CmdResult PowerPiezoelectricDrive(byte uiOnOff);

        /// <summary>
        /// 2.5.4.8.	 PowerChargingDrive
        /// Depower or repower the charge driver.
        /// </summary>
        /// <param name="uiOnOff"></param>
        /// <returns></returns>
        CmdResult PowerChargingDrive(byte uiOnOff);

        /// <summary>
        /// 2.5.4.9.	 PowerHighVoltageDrive
        /// Depower or repower the HV regulation.
        /// </summary>
        /// <param name="uiOnOff"></param>
        /// <returns></returns>
        CmdResult PowerHighVoltageDrive(byte uiOnOff);

        /// <summary>
        /// 2.5.5.0.	 GetSortControllerSystemState
        /// Get the sort controller system state.
        /// </summary>
        /// <returns></returns>
        CmdResult GetSortControllerSystemState(out uint? uP0);

        /// <summary>
        /// 2.5.5.2.	 GetSortBoardInfo
        /// Get the sort board infomation.
        /// </summary>
        /// <returns></returns>
        CmdResult GetSortBoardInfo(out byte? btBoardID, out byte? btBoardVersion);

        /// <summary>
        /// 2.5.4.8.	 PowerHighVoltageOutputDrive
        /// Depower or repower the HV output.
        /// </summary>
        /// <param name="uiOnOff"></param>
        /// <returns></returns>
        CmdResult PowerHighVoltageOutputDrive(byte uiOnOff);

        /// <summary>
        /// 2.5.5.4.	Set action of rescue actuator
        /// </summary>
        /// <param name="uRescue">1: rescue waster stream 0: cancel rescue</param>
        /// <returns></returns>
        CmdResult SetActionOfWasterCatcher(byte uRescue);

        /// <summary>
        /// 2.5.5.5.	Get waste catcher state
        /// </summary>
        /// <returns></returns>
        CmdResult GetWasteCatcherState(out byte? btState);

        /// <summary>
        /// 2.5.5.6.	Calibrate 561QD power
        /// Initiate the action to calibrate the laser power for 561QD.
        /// empty
        /// Response: empty
        /// </summary>
        /// <returns></returns>
        CmdResult Calibrate561QDPower(byte btState);

        /// <summary>
        /// 2.5.5.7.	Set 561QD power calibration parameters
        /// </summary>
        CmdResult Set561QDCalibrationParameters(ushort calibrationPower, ushort upperlimitofCalibrationPower, ushort lowerlimitofCalibrationPower, ushort errorlimitofCalibrationPower);
                
        /// <summary>
        /// 2.5.5.5.	Get 561QD power calibration parameters
        /// </summary>
        /// <returns></returns>
        CmdResult Get561QDCalibrationParameters(out ushort calibrationPower, out ushort upperlimitofCalibrationPower, out ushort lowerlimitofCalibrationPower, out ushort errorlimitofCalibrationPower);

        /// <summary>
        /// 2.5.5.8.	Get 561QD power calibration state
        /// </summary>
        /// <returns></returns>
        CmdResult Get561QDCalibrationState(out byte btState);

        /// <summary>
        /// 2.2.5.5.	GetInterlockStatus
        /// </summary>
        CmdResult GetInterlockStatus(out bool? lockState);

        /// <summary>
        /// 2.5.5.1.	GetHighVoltPlateVolt
        /// Get the volt on HV plates
        /// </summary>
        /// <param name="fLeftVolt"></param>
        /// <param name="fRightVolt"></param>
        /// <returns></returns>
        CmdResult GetHighVoltPlateVolt(out float? fLeftVolt, out float? fRightVolt);

        /// <summary>
        /// 2.5.5.2.	QueryHighVoltStatus
        /// Query the status of HV regulation.
        /// </summary>
        /// <param name="btStatus"></param>
        /// <returns></returns>
        CmdResult QueryHighVoltStatus(out byte? btStatus);

        /// <summary>
        /// 2.5.5.3.	QueryChargingDriveStatus
        /// Query the status of charging drive.
        /// </summary>
        /// <param name="btStatus"></param>
        /// <returns></returns>
        CmdResult QueryChargingDriveStatus(out byte? btStatus);

        /// <summary>
        /// 2.5.5.4.	GetPiezoeState
        /// Get the state of piezoelectric drive.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        CmdResult GetPiezoeState(out byte state);

        /// <summary>
        /// 2.5.5.5.	GetPiezoelectricVoltage
        /// Get the voltage of piezoelectric drive.
        /// </summary>
        /// <param name="voltage"></param>
        /// <returns></returns>
        CmdResult GetPiezoelectricVoltage(out float voltage);

        /// <summary>
        /// 2.5.5.6.	GetChargingDriverInfo
        /// Get the info of charging drive.
        /// </summary>
        /// <param name="voltage"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        CmdResult GetChargingDriverInfo(out float voltage, out byte state);

        /// <summary>
        /// 2.5.5.7.	MoveMotorToMax
        /// Move motor to max position
        /// </summary>
        /// <returns></returns>
        CmdResult MoveMotorToMax();

        /// <summary>
        /// 2.5.5.8.	SetMaxXYPostion
        /// </summary>
        /// <param name="xMax"></param>
        /// <param name="yMax"></param>
        /// <returns></returns>
        CmdResult SetMaxXYPostion(ushort xMax, ushort yMax);

        /// <summary>
        /// 2.5.5.9.	GetMaxXYPostion
        /// Get Max xy postion
        /// </summary>
        /// <param name="xMax"></param>
        /// <param name="yMax"></param>
        /// <returns></returns>
        CmdResult GetMaxXYPostion(out ushort xMax, out ushort yMax);

        /// <summary>
        /// 2.5.6.0.	QueryCycloneState
        /// Get Cyclone state
        /// </summary>
        /// <param name="cycloneState"></param>
        /// <returns></returns>
        CmdResult QueryCycloneState(out byte cycloneState);

        /// <summary>
        /// 2.5.6.1.	Get SelfTest Result
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        CmdResult GetSelfTestResult(out UInt32 state);

        /// <summary>
        /// 2.5.6.2.	QueryMotorWorkState
        /// </summary>
        /// <param name="motorID"></param>
        /// <param name="runningState"></param>
        /// <param name="errorState"></param>
        /// <returns></returns>
        CmdResult QueryMotorWorkState(byte motorID, out byte runningState, out byte errorState);

        /// <summary>
        /// This returns value, max and min for the left side first, then the same three for the
        /// right.
        /// </summary>
        CmdResult GetHighVoltageConfig(out int leftVoltage, out int leftVoltageMax, out int leftVoltageMin, out int rightVoltage, out int rightVoltageMax, out int rightVoltageMin);

        /// <summary>
        /// This takes the same six values in the same order as GetHighVoltageConfig.
        /// </summary>
        CmdResult SetHighVoltageConfig(int leftVoltage, int leftVoltageMax, int leftVoltageMin, int rightVoltage, int rightVoltageMax, int rightVoltageMin);

        /// <summary>
        /// For hardware test
        /// </summary>
        CmdResult SetGain(int channelId, int value);

        /// <summary>
        /// For hardware test
        /// </summary>
        CmdResult GetGain(int channelId,out int? getResult);

        /// <summary>
        /// For hardware test
        /// </summary>
        CmdResult SetGainList(Dictionary<int, int> idValuePair);

        /// <summary>
        /// For hardware test
        /// </summary>
        CmdResult SetDelay(int channelId, int value);

        /// <summary>
        /// For hardware test
        /// </summary>
        CmdResult SetDelayList(Dictionary<int, int> idValuePair);

        /// <summary>
        /// For hardware test
        /// </summary>
        CmdResult SetDeltaList(Dictionary<int, int> idValuePair);
        /// <summary>
        /// For hardware test
        /// </summary>
        CmdResult SetThreshold(int majorChannelId, int majorMode, int majorThreshold, int minorChannelId, int minorMode, int minorThreshold, int logic);

        /// <summary>
        /// For hardware test
        /// </summary>
        CmdResult GetActualDelay(Dictionary<int, int> getResult);

        /// <summary>
        /// For hardware test
        /// </summary>
        CmdResult SetChannelMap(List<int> listChannelId, List<int> listADid, List<int> listDAid);

        /// <summary>
        /// For hardware test
        /// </summary>
        CmdResult SetTmpSwitch(uint enable);

        /// <summary>
        /// For hardware test
        /// </summary>
        CmdResult GetTmpValue(out uint? temperature);
        #endregion
        #region Cyclone
        /// <summary>
        /// 2.5.6.5.	QueryMotorPosture
        /// </summary>
        /// <param name="iMotorId"></param>
        /// <param name="iPos"></param>
        /// <returns></returns>
        CmdResult QueryMotorPosition(byte iMotorId, out int? iPos);

        /// <summary>
        /// iSteps is a signed 16-bit count from -32768 to 32767, and the direction is passed
        /// separately as a byte.
        /// </summary>
        void SetMotorMoveTo(byte iMotorId, byte iDirection, short iSteps, Action<CmdResult> callback);

        /// <summary>
        /// Note the argument order: row before column, then X,Y for each point.
        /// SetWellPlateConfiguration takes col before row and lists all X values before all Y
        /// values.
        /// </summary>
        CmdResult CycloneSetWellPlateConfiguration(byte row, byte column, short p0_X, short p0_Y, short p1_X, short p1_Y, short p2_X, short p2_Y, short p3_X, short p3_Y);

        /// <summary>
        /// This is the returning form. The overload below takes a callback instead.
        /// </summary>
        CmdResult ResetCycloneToOriginPos();

        void ResetCycloneToOriginPos(Action<CmdResult> callback);

        CmdResult SetCycloneToOperatorPos();

        /// <summary>
        /// Each axis has its own direction byte and a signed 16-bit step count.
        /// </summary>
        void SetMotorsMoveTo(byte xDirection, byte YDirection, short xSteps, short ySteps, Action<CmdResult> callback);

        void ResetCyclone(Action<CmdResult> callBack);
        #endregion

        #region IntelliSort
        /// <summary>
        /// 2.5.7.6.	QueryIntellisortStatus
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        CmdResult QueryIntellisortStatus(out IntellisortStateAndErrors state);

        /// <summary>
        /// All laser position values come back in one LaserPosParameters output.
        /// </summary>
        CmdResult QueryLaserPos(out LaserPosParameters resultValue);





        /// <summary>
        /// 2.5.7.9.1	GetT1SD
        /// </summary>
        /// <returns></returns>
        CmdResult GetT1SD(out int? resultValue);
        /// <summary>
        /// 2.5.7.9.2	GetT1Info
        /// </summary>
        /// <returns></returns>
        CmdResult GetT1Info(out byte? validVal, out uint? t1Average, out uint? t1SD, out uint? t1Counter);


        /// <summary>
        /// 2.5.8.0.	QueryT1
        /// </summary>
        /// <returns></returns>
        CmdResult QueryT1(out int? resultValue);

        /// <summary>
        /// 2.5.8.1.	SetT1
        /// </summary>
        CmdResult SetT1(float fValue, float t1SD);

        /// <summary>
        /// 2.5.8.2.	SetParticleSizeLUT
        /// </summary>
        /// <param name="lut"></param>
        CmdResult SetParticleSizeLUT(List<short> lut);

        /// <summary>
        /// 2.5.8.3.	SetDropEdgeRatio
        /// </summary>
        CmdResult SetDropEdgeRatio(byte btValuePos, byte btValueNeg);

        /// <summary>
        /// 2.5.8.4.	ControlLED
        /// </summary>
        /// <param name="isOn"></param>
        CmdResult SetLedSwitch(int isOn);

        /// <summary>
        /// 2.5.8.5.	SetT1Trigger
        /// </summary>
        CmdResult SetT1Trigger();

        /// <summary>
        /// 2.5.8.6.	SetT1Limite
        /// </summary>
        /// <param name="lowLimite"></param>
        /// <param name="upLimite"></param>
        CmdResult SetT1Limite(uint lowLimite, uint upLimite);

        /// <summary>
        /// 2.5.8.7.	GetT1Limit
        /// </summary>
        /// <param name="uLow"></param>
        /// <param name="uUp"></param>
        CmdResult GetT1Limit(out uint? uLow, out uint? uUp);

        /// <summary>
        /// 2.5.8.8.	QueryAmplitude
        /// </summary>
        CmdResult QueryAmplitude(out float? resultValue);

        /// <summary>
        /// 2.5.8.9.	QueryFrequency
        /// </summary>
        CmdResult QueryFrequency(out int? resultValue);

        /// <summary>
        /// 2.5.9.0.	StartDebugState
        /// </summary>
        CmdResult StartDebugState();

        /// <summary>
        /// 2.5.9.1.	StopDebugState
        /// </summary>
        CmdResult StopDebugState();

        /// <summary>
        /// 2.5.9.2.	SetFrequency
        /// </summary>
        /// <param name="fValue"></param>
        CmdResult SetFrequency(uint fValue);

        /// <summary>
        /// 2.5.9.3.	SetAmplitude
        /// </summary>
        /// <param name="fValue"></param>
        CmdResult SetAmplitude(float fValue);

        /// <summary>
        /// 2.5.9.4.	SetStrobePhase
        /// </summary>
        /// <param name="uiValue"></param>
        CmdResult SetStrobePhase(uint uiValue);

        /// <summary>
        /// 2.5.9.5.	QueryStrobePhase
        /// </summary>
        CmdResult QueryStrobePhase(out uint resultValue);

        /// <summary>
        /// 2.5.9.6.Set Strobe Phase Width
        /// </summary>
        /// <param name="uiValue"></param>
        CmdResult SetStrobePhaseWidth(uint uiValue);

        /// <summary>
        /// 2.5.9.7.	QueryDropDelay
        /// </summary>
        CmdResult QueryDropDelay(out QueryDropDelayParameters resultValue);

        /// <summary>
        /// 2.5.9.8.	SetDropDelay
        /// </summary>
        /// <param name="fDropDelay"></param>
        CmdResult SetDropDelay(float fDropDelay);

        /// <summary>
        /// 2.5.9.9.	StopIntellisort
        /// </summary>
        CmdResult StopIntellisortCalibration();

        /// <summary>
        /// 2.6.0.0.	StopMaintain
        /// </summary>
        CmdResult StopMaintain();

        /// <summary>
        /// 2.6.0.1.	StartMaintain
        /// </summary>
        CmdResult StartMaintain();

        /// <summary>
        /// 2.6.0.1.1	StartMaintainManually
        /// </summary>
        CmdResult StartMaintainManually();

        /// <summary>
        /// 2.6.0.9.	StartDropDelayCalibration
        /// </summary>
        CmdResult StartDropDelayCalibration();

        /// <summary>
        /// 2.6.1.0.	StartOptimizeDroplet
        /// </summary>
        CmdResult StartOptimizeDroplet();

        /// <summary>
        /// 2.6.1.0.	StartOptimizeDroplet
        /// </summary>
        void StartOptimizeDroplet(Action<CmdResult> callback);
        /// <summary>
        /// These are callback forms of commands declared above with a CmdResult return, so either
        /// form can be used for each.
        /// </summary>
        void StartDropDelayCalibration(Action<CmdResult> callback);
        void StartMaintain(Action<CmdResult> callback);
        void StartMaintainManually(Action<CmdResult> callback);
        void StopMaintain(Action<CmdResult> callback);
        void StopIntellisortCalibration(Action<CmdResult> callback);

        /// <summary>
        /// 2.6.1.1.	SetIntellisortConfiguration
        /// </summary>
        CmdResult SetIntellisortConfiguration(List<float> listValues);

        /// <summary>
        /// 2.6.1.3.	GetStrobeLEDWidth
        /// Get Stroble LED width
        /// </summary>
        /// <returns></returns>
        CmdResult GetStrobeLEDWidth(out uint? resultValue);

        /// <summary>
        /// There is only a callback form, so no returning overload exists.
        /// </summary>
        void SetupMaintain(Action<CmdResult> callback);

        /// <summary>
        /// This takes the same five values, in the same order, that GetT1InfoValid returns.
        /// </summary>
        CmdResult SetT1InfoValid(bool isValid, float t1, float sd, float sheathTemperatureBase, float solPressureBase);

        CmdResult GetT1InfoValid(out bool isValid, out float t1, out float sd, out float sheathTemperatureBase, out float solPressureBase);

        /// <summary>
        /// The setter and the getter below exchange the same byte.
        /// </summary>
        CmdResult SetSkipLEDAndOrificeChecking(byte isOnOff);

        CmdResult GetSkipLEDAndOrificeChecking(out byte state);

        #endregion

        CmdResult SetWellPlateConfiguration(byte col, byte row, short x_0_0, short x_0_Row, short x_0_Column, short x_Row_Column, short y_0_0, short y_0_Row, short y_0_Column, short y_Row_Column);

        /// <summary>
        /// This uses the same order as SetWellPlateConfiguration: col, row, four X values, then
        /// four Y values.
        /// </summary>
        CmdResult GetWellPlateConfiguration(out byte col, out byte row, out short x_0_0, out short x_0_Row, out short x_0_Column, out short x_Row_Column, out short y_0_0, out short y_0_Row, out short y_0_Column, out short y_Row_Column);

        /// <summary>
        /// state is passed by ref, so its value goes in and may come back changed.
        /// </summary>
        CmdResult UpdateDropDelayState(ref byte state);

        /// <summary>
        /// wellID is a ushort, and completion is reported through completedAction.
        /// </summary>
        void MoveToWell(ushort wellID, Action<CmdResult> completedAction);

        CmdResult SetIntelliParaByNozzle(float amplitude);

        #region Oscilloscope
        CmdResult SetOscilloscopeParameter(OscilloscopeParameters parameter);

        /// <summary>
        /// The caller allocates data, and its length is not passed separately. haveData is reported
        /// apart from the CmdResult.
        /// </summary>
        CmdResult GetOscilloscopeData(short[] data, out bool haveData);

        CmdResult SetOscilloscopeDataSource(byte type);
        #endregion

        #endregion

        /// <summary>
        /// clients is allocated by the implementation.
        /// </summary>
        CmdResult GetClientInfo(out List<ClientInfo> clients);

        /// <summary>
        /// 2.4.7.20.2	QueryDeviceParameterHistoryData
        /// Query HistoryData by time and parameterids.
        /// </summary>
        CmdResult QueryDeviceParameterHistoryData(DateTime beginDateTime, DateTime endDateTime, List<int> parameterIds, out HistoryData historyData, uint timeOutMS);

        /// <summary>
        /// 2.5.1 Query diagnostics data.
        /// Query device historical data.
        /// </summary>
        /// <param name="beginDateTime">Log begin Date and Time.</param>
        /// <param name="endDateTime">Log end Date and Time.</param>
        /// <param name="timeoutMs">Time Out</param>
        /// <returns></returns>
        CmdResult QueryHistoryDataSettingLog(DateTime beginDateTime, DateTime endDateTime, out List<HistoricalDataSettingLog> settingLogs, uint timeoutMs);

        /// <summary>
        /// 2.5.2.1 Get Real Time Commands.
        /// </summary>
        /// <returns></returns>
        CmdResult GetCommandLogInformation(out List<RealTimeCommandInformation> realTimeCommands);

        /// <summary>
        /// 2.5.2.2 Get Device log.
        /// </summary>
        /// <param name="beginDateTime">Log begin Date and Time</param>
        /// <param name="endDateTime">Log end Date and Time.</param>
        /// <param name="moduleMask">moduleMask.</param>
        /// <param name="levelMask">levelMask.</param>
        /// <param name="catelogMask">catelogMask.</param>
        /// <param name="timeOutMS">Time Out.</param>
        /// <returns></returns>
        CmdResult GetDeviceLogInformation(DateTime beginDateTime, DateTime endDateTime, uint moduleMask, ushort levelMask, byte catelogMask, out List<DeviceLogBlock> deviceLogs, uint timeOutMS);

        #region SheathAndSORConfiguration
        #region Configuration
        // 2.5.7.9.3    Set the last sort calibration time
        CmdResult SetLastSortCalibrationTime(DateTime dateTime, byte success);
        #endregion
        #region Image Record Setting
        // 2.5.8.3.2    Set/Get Image Record Setting
        CmdResult GetImageRecordConfig(out bool isEnable, out uint intervalSec, out uint durationMin);
        /// <summary>
        /// This uses the getter's argument order. Note that the interval and duration carry
        /// different unit suffixes.
        /// </summary>
        CmdResult SetImageRecordConfig(bool isEnable, uint intervalSec, uint durationMin);

        // 2.5.8.3.3    Set/Get Drop Record Setting
        CmdResult GetDropRecordConfig(out bool isTimerEnable, out bool isCalibrationEnable, out uint intervalMS, out uint durationMin);
        /// <summary>
        /// This uses the getter's order. intervalMS and durationMin carry different unit suffixes.
        /// </summary>
        CmdResult SetDropRecordConfig(bool isTimerEnable, bool isCalibrationEnable, uint intervalMS, uint durationMin);
        #endregion
        #region Parameter Settings
        // 2.5.8.3.4.18 Set/Get ChargePhase
        CmdResult GetChargePhase(out uint? uChargePhase);
        CmdResult SetChargePhase(uint uChargePhase);
        /// <summary>
        /// This takes the same uint as SetChargePhase.
        /// </summary>
        CmdResult SetDefaultChargePhase(uint uChargePhase);
        /// <summary>
        /// The width has a register-value pair and a plain-value pair of get and set methods.
        /// </summary>
        CmdResult GetChargePhaseWidthRegValue(out uint? uChargePhaseWidthRegValue);
        CmdResult GetChargePhaseWidth(out uint? uChargePhaseWidth);
        CmdResult SetChargePhaseWidthRegValue(uint uChargePhaseWidthRegValue);
        CmdResult SetChargePhaseWidth(uint uChargePhaseWidth);

        // 2.5.8.3.4.19 Get Defanning Reduction
        CmdResult GetDefanningReduction(out float? fDefanningReduction);
        CmdResult SetDefanningReduction(float fDefanningReduction);

        // 2.5.8.3.4.20 Set/Get Defanning
        CmdResult GetDefanning(out float? fDefanning);
        CmdResult GetCachedDefanning(out float? fDefanning);
        /// <summary>
        /// This takes a decay as well, which neither defanning getter returns.
        /// </summary>
        CmdResult SetDefanning(float fDefanning, float fDecay);

        // 2.5.8.3.4.21 Set/Get Charge Voltage(RegisterValue)
        CmdResult GetChargeVoltageRegValue(int iDirection, out int? iChargeVoltageRegVal);
        /// <summary>
        /// The direction is an int here, while SetChargeVoltage2Mode below takes a byte.
        /// </summary>
        CmdResult GetChargeVoltage(int iDirection, out int? iChargeVoltage);
        CmdResult GetCachedChargeVoltage(int iDirection, out int? iChargeVoltage);
        CmdResult GetCachedRegisterChargeVoltage(int iDirection, out int? iRegChargeVoltage);
        CmdResult ReadSeekChargeVoltsResults(out List<int> lstRes);//2.5.8.8
        CmdResult SetChargeVoltageRegValue(int iDirection, int iChargeVoltageReg);
        CmdResult SetSimulatorTestCase(byte btCaseIndex);
        CmdResult SetChargeVoltage(int iDirection, int iChargeVoltage);
        #endregion
        #region Commands
        // 2.5.8.3.4.24 Start SheathAndSOR Calibration
        void StartSideStreamCalibration(Action<CmdResult> callback);
        /// <summary>
        /// The callback-only stop pairs with StartSideStreamCalibration above.
        /// </summary>
        void StopSideStreamCalibration(Action<CmdResult> callback);
        // 2.5.8.4.1.8  Start SideStream Monitoring
        void StartSideStreamMonitor(bool maintainOn, Action<CmdResult> callback);
        /// <summary>
        /// btStreamIndex is a byte, and uDropsCount is a ushort up to 65535.
        /// </summary>
        void StartCountDetectorDelay(byte btStreamIndex, ushort uDropsCount, Action<CmdResult> callback);
        /// <summary>
        /// This is the returning form of StartSideStreamMonitor. It takes the same maintainOn flag.
        /// </summary>
        CmdResult StartSideStreamMonitor(bool maintainOn);
        // 2.5.8.4.1.9  Stop SideStream Monitoring
        void StopSideStreamMonitor(Action<CmdResult> callback);
        /// <summary>
        /// This is the returning form of StopSideStreamMonitor(callback) above.
        /// </summary>
        CmdResult StopSideStreamMonitor();

        // 2.5.8.4.1.10 Query Photon Detector Data
        CmdResult GetPDValue(byte uPDNum, out int iPDVal);

        // 2.5.8.4.1.11 Get Photon Detector Height
        CmdResult GetPDHeight(byte uPDNum, out uint uiPDVal);

        // 2.5.8.4.1.13 Set Photon Detector Height
        CmdResult SetPDThreshold(byte uPDNum, int iThreshold);

        /// <summary>
        /// The parameters are positional floats, and the signature fixes neither their count nor
        /// their order.
        /// </summary>
        CmdResult DownloadParameters(List<float> listParas);

        /// <summary>
        /// This sends the charge phase, the charge voltages, the defanning and the decay in one
        /// call.
        /// </summary>
        CmdResult DownloadInitSideStreamParameters(uint uChargePhase, List<int> listChargeVolts, float fDefanning, float fDecay);
        #endregion

        #endregion




        /// <summary>
        /// Each of the five voltages is nullable on its own. GetAllChargeVoltage below returns five
        /// non-nullable ints instead.
        /// </summary>
        CmdResult GetCalibrationingChargeVoltage(out Tuple<int?, int?, int?, int?, int?> voltages);
        CmdResult GetSortCalibrationingChargePhase(out uint? chargePhase);
        CmdResult GetSortCalibrationingDefanning(out float? defanning);
        CmdResult GetAllChargeVoltage(out int L2, out int L1, out int central, out int R1, out int R2);
        /// <summary>
        /// direction is a byte here, unlike the int direction in SetChargeVoltage.
        /// </summary>
        CmdResult SetChargeVoltage2Mode(byte direction, int voltage);
        /// <summary>
        /// 2.8.11	Query Status Report（20190114 ++）
        /// </summary>
        CmdResult GetStatusReport(ref InstrumentStates retStatus, ref List<Errors.InstrumentError> retErrors);


        /// <summary>
        /// These fluidic cleanup commands take no arguments and report through CmdResult only.
        /// </summary>
        CmdResult StartDIWaterCleanBeforeEmpty();

        CmdResult EmptySheathPath();

        CmdResult EmptyFluidicSystem();

        CmdResult CancelEmptyFluidicSystem();

        CmdResult StartCleaningAfterLongTermShutdown();

    }
}
