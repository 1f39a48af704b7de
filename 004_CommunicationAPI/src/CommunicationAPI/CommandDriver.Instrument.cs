/*
 * Sends instrument and Intellisort commands as request and reply exchanges and turns the replies
 * into plain values for callers. Every method takes the same path: _sortCmdFactory builds a
 * wrapper for a protocol command constant, the request object from GetCmd is filled in when the
 * command takes parameters, and _commandSender sends the wrapper. The synchronous methods return
 * the sender's CmdResult unchanged. Query methods read the reply wrapper only when CommandState is
 * Success; otherwise their out parameters keep the defaults assigned first. The power commands and
 * ResetCyclone also have callback forms that pass the wrapper to AsyncSendCmd and hand the outcome
 * to the caller's delegate.
 */
using System;
using System.Diagnostics;
using CommunicationAPI.InstrumentStatus;
using Protocol_CSharp.ProtocolStruct;
using ErrorCode = Protocol_CSharp.ProtocolStruct.ErrorCode;
using Kernel;
using Kernel.Interface;
using Kernel.Interface.Protocol;

namespace CommunicationAPI
{
    #region CommandDriver

    internal partial class CommandDriver : ICommandDriver
    {
        /// <summary>
        /// Reads the manual drop delay permission as a bool. The reply's State byte maps to true
        /// only when it equals 1, so replies of 0 and of 2 both give false.
        /// </summary>
        public CmdResult GetAllowExecuteManualDropDelayFlag(out bool flag) 
        {
            // An out parameter must be assigned before any return, and this default is the value
            // the caller sees when the send does not succeed.
            flag = false;
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_GetAllowExecuteManualDropDelayFlag);

            InstrumentProtocol.Instrument_1_GetAllowExecuteManualDropDelayFlag_Request postCmd = postCmdWrapper.GetCmd() as InstrumentProtocol.Instrument_1_GetAllowExecuteManualDropDelayFlag_Request;
            // In debug builds this stops if the factory built some other request type for this
            // constant; release builds drop the check.
            Debug.Assert(postCmd != null);

            ICmdWrapper resWrapper;
            // This overload also returns the reply wrapper, which is read only after the state
            // check below.
            CmdResult retResult = _commandSender.SyncSendCmd(postCmdWrapper, out resWrapper);

            if (retResult.CommandState == CmdState.Success)
            {
                InstrumentProtocol.Instrument_1_GetAllowExecuteManualDropDelayFlag_Response resCmd =
                    resWrapper.GetCmd() as InstrumentProtocol.Instrument_1_GetAllowExecuteManualDropDelayFlag_Response;

                // Example: State 1 gives true, and State 0 or 255 gives false.
                flag = (resCmd.State == 1);
            }

            return retResult;
        }

        /// <summary>
        /// Encodes the bool as the single byte the protocol carries, sending true as 1 and false as
        /// 0. This mirrors the way the getter above decodes the byte.
        /// </summary>
        public CmdResult SetAllowExecuteManualDropDelayFlag(bool flag) 
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_SetAllowExecuteManualDropDelayFlag);

            InstrumentProtocol.Instrument_1_SetAllowExecuteManualDropDelayFlag_Request postCmd = postCmdWrapper.GetCmd() as InstrumentProtocol.Instrument_1_SetAllowExecuteManualDropDelayFlag_Request;
            Debug.Assert(postCmd != null);
            postCmd.State = flag ? (byte)1 : (byte)0;

            // No reply payload is read here, so the caller learns the outcome only through the
            // returned CmdResult.
            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// Fetches five status bytes in one exchange. Every out byte stays 0 unless the send
        /// succeeds, so a failed call looks the same as a reply of five zeros, and the caller has
        /// to check CommandState before trusting them.
        /// </summary>
        public CmdResult GetRelevantInfoForTestPattern(out byte highVoltageInterlocked, out byte highVoltageError, out byte piezoDriverError, out byte chargeDriverError, out byte highVoltageArcError) {
            highVoltageInterlocked = 0;
            highVoltageError = 0;
            piezoDriverError = 0;
            chargeDriverError = 0;
            highVoltageArcError = 0;

            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_GetRelevantInfoForTestPattern);
            ICmdWrapper resWrapper;
            CmdResult retResult = _commandSender.SyncSendCmd(postCmdWrapper, out resWrapper);
            if(retResult.CommandState == CmdState.Success)
            {
                // Each reply field is copied into the out parameter of the same name, in the order
                // declared.
                var data = resWrapper.GetCmd() as InstrumentProtocol.Instrument_1_GetRelevantInfoForTestPattern_Response;
                highVoltageInterlocked = data.HighVoltageInterlocked;
                highVoltageError = data.HighVoltageError;
                piezoDriverError = data.PiezoDriverError;
                chargeDriverError = data.ChargeDriverError;
                highVoltageArcError = data.HighVoltageArcError;
            }
            return retResult;
        }

        /// <summary>
        /// Returns a nullable byte so that callers can tell a failed query, which leaves null, from
        /// a reply whose mode value is 0.
        /// </summary>
        public CmdResult GetFAPDTestMode(out byte? mode) 
        {
            mode = null;

            ICmdWrapper resWrapper;
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_GetFAPDTestMode);
            CmdResult retResult = _commandSender.SyncSendCmd(postCmdWrapper, out resWrapper);

            // The early return keeps mode null and passes the failure result through untouched.
            if (retResult.CommandState != CmdState.Success)
                return retResult;

            InstrumentProtocol.Instrument_1_GetFAPDTestMode_Response resCmd = 
                resWrapper.GetCmd() as InstrumentProtocol.Instrument_1_GetFAPDTestMode_Response;
            Debug.Assert(resCmd != null);

            mode = resCmd.FAPDMode;
            return retResult;
        }

        /// <summary>
        /// A command with no fields: the wrapper is sent as built, and the result shows only
        /// whether the exchange succeeded.
        /// </summary>
        public CmdResult StandbyToReady()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_StandbyToReady);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// Counterpart of StandbyToReady. It is built and sent the same way, with the opposite
        /// command constant.
        /// </summary>
        public CmdResult ReadyToStandby()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_ReadyToStandby);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// model stays string.Empty when the send fails. On success it holds whatever string the
        /// reply carries, which may itself be empty.
        /// </summary>
        public CmdResult GetInstrumentModel(out string model)
        {
            model = string.Empty;

            ICmdWrapper resWrapper;
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_GetInstrumentModel);
            CmdResult retResult = _commandSender.SyncSendCmd(postCmdWrapper, out resWrapper);

            if (retResult.CommandState != CmdState.Success)
                return retResult;

            InstrumentProtocol.Instrument_1_GetInstrumentModel_Response resCmd =
                resWrapper.GetCmd() as InstrumentProtocol.Instrument_1_GetInstrumentModel_Response;
            Debug.Assert(resCmd != null);

            model = resCmd.Model;
            return retResult;
        }

        /// <summary>
        /// The string goes into the request exactly as given; this method adds no checks of its own
        /// on length or content.
        /// </summary>
        public CmdResult SetInstrumentModel(string instrumentModel)
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_SetInstrumentModel);
            InstrumentProtocol.Instrument_1_SetInstrumentModel_Request postCmd =
                postCmdWrapper.GetCmd() as InstrumentProtocol.Instrument_1_SetInstrumentModel_Request;
            Debug.Assert(postCmd != null);
            postCmd.InstrumentModel = instrumentModel;
            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// Follows the same shape as GetInstrumentModel: an empty string by default, replaced by
        /// the reply's SerialNumber only on Success.
        /// </summary>
        public CmdResult GetSerialNumber(out string serialNumber)
        {
            serialNumber = string.Empty;

            ICmdWrapper resWrapper;
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_GetSerialNumber);
            CmdResult retResult = _commandSender.SyncSendCmd(postCmdWrapper, out resWrapper);

            if (retResult.CommandState != CmdState.Success)
                return retResult;

            InstrumentProtocol.Instrument_1_GetSerialNumber_Response resCmd =
                resWrapper.GetCmd() as InstrumentProtocol.Instrument_1_GetSerialNumber_Response;
            Debug.Assert(resCmd != null);

            serialNumber = resCmd.SerialNumber;
            return retResult;
        }

        /// <summary>
        /// The value is written unchanged to the request's SerialNumber, and only the exchange
        /// result comes back.
        /// </summary>
        public CmdResult SetSerialNumber(string serialNumber)
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_SetSerialNumber);
            InstrumentProtocol.Instrument_1_SetSerialNumber_Request postCmd =
                postCmdWrapper.GetCmd() as InstrumentProtocol.Instrument_1_SetSerialNumber_Request;
            Debug.Assert(postCmd != null);
            postCmd.SerialNumber = serialNumber;
            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// Callback form: the method returns as soon as AsyncSendCmd returns, and the outcome
        /// reaches the caller through callback. The overload below sends the same PowerOn constant
        /// and returns the result directly.
        /// </summary>
        public void TurnOnPower(Action<CmdResult> callback)
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_PowerOn);

            _commandSender.AsyncSendCmd(postCmdWrapper, callback);
        }

        public CmdResult TurnOnPower()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_PowerOn);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// Power-off preparation also has a callback overload and a blocking overload, and both
        /// send the same command constant.
        /// </summary>
        public void PreparePowerOff(Action<CmdResult> callback)
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_PreparePowerOff);

            _commandSender.AsyncSendCmd(postCmdWrapper, callback);
        }

        public CmdResult PreparePowerOff()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_PreparePowerOff);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// The PowerOff outcome is reported only through callback. The caller gets no return value
        /// from this overload.
        /// </summary>
        public void TurnOffPower(Action<CmdResult> callback)
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_PowerOff);

            // 不需要等返回值处理
            _commandSender.AsyncSendCmd(postCmdWrapper, callback);
        }

        /// <summary>
        /// Blocking counterpart of the callback overload above; it sends the same PowerOff
        /// constant.
        /// </summary>
        public CmdResult TurnOffPower()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_PowerOff);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// Starting prime, debubble, backflush and flow cell clean are single commands with no
        /// request fields, and each method returns only the exchange result.
        /// </summary>
        public CmdResult BeginPrime()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_BeginPrime);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        public CmdResult BeginDebubble()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_BeginDebubble);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        public CmdResult BeginBackflush()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_BeginBackflush);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        public CmdResult BeginFlowCellClean()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_BeginFlowCellClean);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// The two post-process methods differ only in the command constant they send. Choosing
        /// between them is left to the caller.
        /// </summary>
        public CmdResult FlowCellCleanPostprocessWithShutdown()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_FlowCellCleanPostprocessWithShutdown);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        public CmdResult FlowCellCleanPostprocessWithoutShutdown()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_FlowCellCleanPostprocessWithoutShutdown);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        public CmdResult CancelFlowCellClean()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_CancelFlowCellClean);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// Sends the PrepareAsepticClean constant and sets no request fields.
        /// </summary>
        public CmdResult StartAsepticClean()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_PrepareAsepticClean);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// soakingTime is written to the request as a ushort, so it ranges from 0 to 65535. This
        /// code does not fix its unit.
        /// </summary>
        public CmdResult StartBleachPerfusing(ushort soakingTime)
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_StartBleachPerfusing);
            InstrumentProtocol.Instrument_1_StartBleachPerfusing_Request postCmd =
                postCmdWrapper.GetCmd() as InstrumentProtocol.Instrument_1_StartBleachPerfusing_Request;
            Debug.Assert(postCmd != null);
            postCmd.SoakingTime = soakingTime;
            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// The DI water and ethanol perfusing steps take no parameters and return only the exchange
        /// result.
        /// </summary>
        public CmdResult StartDIWaterPerfusing()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_StartDIWaterPerfusing);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        public CmdResult StartEthanolPerfusing()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_StartEthanolPerfusing);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// Sends the PerfusingSheathtoTubing constant with no request fields.
        /// </summary>
        public CmdResult StartPBSintoTubing() {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_PerfusingSheathtoTubing);
            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        public CmdResult StartPBSPrefusing() {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_StartPBSSheathPerfusing);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        public CmdResult CancelAsepticClean()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_CancelAsepticClean);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// restoreErrorCode is copied into the request's ErrorCode as a uint. It is not checked
        /// against any list of known codes here.
        /// </summary>
        public CmdResult SetDeviceToRestore(uint restoreErrorCode)
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_SetDeviceToRestore);
            InstrumentProtocol.CMDInstrument_1_SetDeviceToRestore_Request postCmd = postCmdWrapper.GetCmd() as InstrumentProtocol.CMDInstrument_1_SetDeviceToRestore_Request;
            postCmd.ErrorCode = restoreErrorCode;
            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// x and y are signed 16-bit values, so either may be negative, anywhere from -32768 to
        /// 32767. They are written to SortX and SortY in the same order as the parameters.
        /// </summary>
        public CmdResult SetTubeSortPosition(short x, short y)
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_SetTubeSortPosition);
            InstrumentProtocol.CMDInstrument_1_SetTubeSortPosition_Request postCmd = postCmdWrapper.GetCmd() as InstrumentProtocol.CMDInstrument_1_SetTubeSortPosition_Request;
            postCmd.SortX = x;
            postCmd.SortY = y;
            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// Takes no parameters. StartCleaningAfterLongTermShutdown further down sends its own
        /// separate constant.
        /// </summary>
        public CmdResult StartLongTermShutdown() {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_StartLongTermShutdown);
            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// strDongleID stays empty when the send fails. On success it holds the reply's DongleID.
        /// </summary>
        public CmdResult GetDongleID(out string strDongleID) {
            strDongleID = string.Empty;
            ICmdWrapper commandWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_GetDongleID);
            InstrumentProtocol.Instrument_1_GetDongleID_Requset postCmd =
                commandWrapper.GetCmd() as InstrumentProtocol.Instrument_1_GetDongleID_Requset;
            ICmdWrapper resWrapper;
            CmdResult retResult = _commandSender.SyncSendCmd(commandWrapper, out resWrapper);
            if (retResult.CommandState != CmdState.Success)
            {
                return retResult;
            }
            InstrumentProtocol.Instrument_1_GetDongleID_Response resCmd =
                    resWrapper.GetCmd() as InstrumentProtocol.Instrument_1_GetDongleID_Response;
            strDongleID = resCmd.DongleID;
            return retResult;
        }

        /// <summary>
        /// The given string is written to the request's DongleID as it stands, and only the
        /// exchange result is returned.
        /// </summary>
        public CmdResult SetDongleID(string strDongleID) {
            ICmdWrapper commandWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_SetDongleID);
            InstrumentProtocol.Instrument_1_SetDongleID_Requset postCmd =
                commandWrapper.GetCmd() as InstrumentProtocol.Instrument_1_SetDongleID_Requset;
            postCmd.DongleID = strDongleID;
            return _commandSender.SyncSendCmd(commandWrapper);
        }

        public CmdResult SampleDown()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_SampleDown);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// version keeps string.Empty unless CommandState is Success, in which case it takes the
        /// reply's Version.
        /// </summary>
        public CmdResult GetMustangVersion(out string version)
        {
            version = string.Empty;

            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_GetMustangVersion);
            ICmdWrapper resWrapper;
            CmdResult retResult = _commandSender.SyncSendCmd(postCmdWrapper, out resWrapper);

            if (retResult.CommandState != CmdState.Success)
                return retResult;

            InstrumentProtocol.Instrument_1_GetMustangVersion_Response resCmd =
                resWrapper.GetCmd() as InstrumentProtocol.Instrument_1_GetMustangVersion_Response;
            version = resCmd.Version;

            return retResult;
        }

        /// <summary>
        /// Unlike SetAllowExecuteManualDropDelayFlag, this passes the flag as a raw byte, so any
        /// value from 0 to 255 reaches the request without being reduced to 0 or 1.
        /// </summary>
        public CmdResult SetInterLockOpenedFlag(byte flag) 
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_SetInterLockOpenedFlag);
            InstrumentProtocol.Instrument_1_SetInterLockOpenedFlag_Request postCmd = postCmdWrapper.GetCmd() as InstrumentProtocol.Instrument_1_SetInterLockOpenedFlag_Request;
            postCmd.InterLockOpenedFlag = flag;

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        #region 排除故障

        /// <summary>
        /// Sends the FirmwareUpgradeStatus constant with no request fields and returns the exchange
        /// result.
        /// </summary>
        public CmdResult FirmwareUpgrade()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_FirmwareUpgradeStatus);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        // 检修-->DI 水预排空管路
        public CmdResult StartDIWaterCleanBeforeEmpty()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_CleanFluidicBeforeEmpty);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }
        // 检修-->排空Sheath管路
        public CmdResult EmptySheathPath()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_EmptySheathPath);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        /// <summary>
        /// Emptying the fluidic system and cancelling it are separate commands with no fields. Each
        /// sends its constant and returns at once with the result.
        /// </summary>
        public CmdResult EmptyFluidicSystem()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_EmptyFluidicSystem);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        public CmdResult CancelEmptyFluidicSystem()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_CancelEmptyFluidicSystem);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        public CmdResult StartCleaningAfterLongTermShutdown()
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_StartCleaningAfterLongTermShutdown);

            return _commandSender.SyncSendCmd(postCmdWrapper);
        }

        #endregion 排除故障

        /// <summary>
        /// Builds a colon-separated text form of the six MAC fields from the reply. The string
        /// stays empty on failure.
        /// </summary>
        public CmdResult GetInstrumentMacAddress(out string cytometerMAC)
        {
            cytometerMAC = string.Empty;

            ICmdWrapper resWrapper;
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_GetInstrumentMacAddress);
            CmdResult retResult = _commandSender.SyncSendCmd(postCmdWrapper, out resWrapper);
            if (retResult.CommandState != CmdState.Success)
            {
                return retResult;
            }

            InstrumentProtocol.Instrument_1_GetInstrumentMacAddress_Response resCmd =
                resWrapper.GetCmd() as InstrumentProtocol.Instrument_1_GetInstrumentMacAddress_Response;
            Debug.Assert(resCmd != null);
            // Each field is formatted with X2, which gives at least two uppercase hex digits with
            // a leading zero. For example, values 0x00, 0x1A, 0x05, 0xFF, 0x10, 0x2B become
            // 00:1A:05:FF:10:2B.
            cytometerMAC = $"{resCmd.MAC0:X2}:{resCmd.MAC1:X2}:{resCmd.MAC2:X2}:{resCmd.MAC3:X2}:{resCmd.MAC4:X2}:{resCmd.MAC5:X2}";

            return retResult;
        }

        /// <summary>
        /// Same pattern as GetSerialNumber, using its own command constant and reply type.
        /// serialNumber stays empty unless the send succeeds.
        /// </summary>
        public CmdResult GetSOMSerialNumber(out string serialNumber)
        {
            serialNumber = string.Empty;

            ICmdWrapper resWrapper;
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_GetSOMSerialNumber);
            CmdResult retResult = _commandSender.SyncSendCmd(postCmdWrapper, out resWrapper);

            if (retResult.CommandState != CmdState.Success)
                return retResult;

            InstrumentProtocol.Instrument_1_GetSOMSerialNumber_Response resCmd =
                resWrapper.GetCmd() as InstrumentProtocol.Instrument_1_GetSOMSerialNumber_Response;

            serialNumber = resCmd.SerialNumber;
            return retResult;
        }

        /// <summary>
        /// Callback form: the method returns as soon as AsyncSendCmd returns, and whatever outcome
        /// arrives is passed to callback.
        /// </summary>
        public void ResetCyclone(Action<CmdResult> callback) 
        {
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_ResetCyclone);

            // 不需要等返回值处理
            _commandSender.AsyncSendCmd(postCmdWrapper, callback);
        }

        /// <summary>
        /// Builds its wrapper from IntellisortProtocol rather than InstrumentProtocol but sends it
        /// through the same sender. On success, state holds the reply's status and one int per
        /// error entry; on failure, state stays null.
        /// </summary>
        public CmdResult QueryIntellisortStatus(out IntellisortStateAndErrors state)
        {
            state = null;
            ICmdWrapper postCmdWrapper = _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_QueryIntellisortStatus);

            ICmdWrapper resWrapper;
            CmdResult retResult = _commandSender.SyncSendCmd(postCmdWrapper, out resWrapper);
            if (retResult.CommandState != CmdState.Success)
            {
                // 通讯失败
                return retResult;
            }
            else
            {
                // 通讯成功
                IntellisortProtocol.IntelliSort_1_QueryIntellisortStatus_Response resCmd =
                    resWrapper.GetCmd() as IntellisortProtocol.IntelliSort_1_QueryIntellisortStatus_Response;
                Debug.Assert(resCmd != null);

                // The Status number is cast straight to IntellisortStates. A C# enum cast does not
                // check the range, so a value with no named member still produces a state object
                // holding that raw number.
                state = new IntellisortStateAndErrors
                {
                    State = (IntellisortStates)resCmd.Status
                };

                // Convert.ToInt32 on an enum value gives its underlying number, so an entry whose
                // underlying value is 17 is stored as 17. Entries are added in reply order, and an
                // empty Error collection adds nothing.
                foreach (ErrorCode.ProtocolErrorCode errorCode in resCmd.Error)
                {
                    state.ErrorCodeList.Add(Convert.ToInt32(errorCode));
                }

                return retResult;
            }
        }

        /// <summary>
        /// On success, Valid is true only when IsValid equals 1, so replies of 0 and of 2 both give
        /// false. Position is copied whatever Valid turns out to be, so callers should check Valid
        /// before using it. On failure, resultValue stays null.
        /// </summary>
        public CmdResult QueryLaserPos(out LaserPosParameters resultValue)
        {
            resultValue = null;
            ICmdWrapper getCmdWrapper = _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_QueryLaserPos);
            ICmdWrapper resWrapper;
            CmdResult retResult = _commandSender.SyncSendCmd(getCmdWrapper, out resWrapper);
            if (retResult.CommandState != CmdState.Success)
            {
                return retResult;
            }

            IntellisortProtocol.IntelliSort_1_QueryLaserPos_Response resCmd =
                resWrapper.GetCmd() as IntellisortProtocol.IntelliSort_1_QueryLaserPos_Response;
            Debug.Assert(resCmd != null);

            resultValue = new LaserPosParameters
            {
                Valid = resCmd.IsValid == 1,
                Position = resCmd.Position
            };

            return retResult;
        }
    }
    #endregion
}
