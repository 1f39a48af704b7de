/*
 * Sends fluidics commands to a device board and reads back its replies. Each method asks
 * `_sortCmdFactory` for a request wrapper keyed by a `FluidicProtocol` command id, fills the typed
 * request fields, and hands the wrapper to `_commandSender`. The send is either synchronous,
 * returning a `CmdResult` and sometimes the response wrapper, or asynchronous, returning at once
 * and passing the `CmdResult` to a callback. Read methods assign their out parameters before
 * sending, then overwrite them from the response only when the result state is `CmdState.Success`.
 * The `Debug.Assert` checks on casts run only in debug builds, so in release builds the field
 * access that follows relies on the factory having returned the matching request or response type.
 */
using System;
using System.Diagnostics;
using Kernel;
using Kernel.Interface.Protocol;
using Protocol_CSharp;
using Protocol_CSharp.ProtocolStruct;
using static Protocol_CSharp.ProtocolStruct.FluidicProtocol;

namespace CommunicationAPI
{
    internal partial class CommandDriver : ICommandDriver
    {
        /// <summary>
        /// Asynchronous self-check with no request fields: the method returns before any reply and
        /// the callback receives the outcome.
        /// </summary>
        public void SideStreamSelfCheck(Action<CmdResult> callback)
        {
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SideStreamSelfCheck, Direct.REQUEST);
            Fluid_0_SideStreamSelfCheck_Request cmd = cmdWrapper.GetCmd() as Fluid_0_SideStreamSelfCheck_Request;
            Debug.Assert(cmd != null);
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// The out value stays null unless the command succeeds, so a caller can tell "no reading"
        /// apart from a reading of zero. For example, a send that ends in a non-Success state
        /// returns that result with `samplePressure` still null.
        /// </summary>
        public CmdResult GetSamplePressure(out float? samplePressure)
        {
            samplePressure = null;
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_GetSamplePressure,
                Direct.REQUEST);
            ICmdWrapper iCmdWrapper;
            // `SyncSendCmd` blocks for the reply and gives the response wrapper through its out
            // parameter; that wrapper is only read after the state check below.
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out iCmdWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }
            // The response wrapper holds a different type from the request built above, so it is
            // cast to the response class matching the command id.
            var res = iCmdWrapper.GetCmd() as Fluid_0_GetSamplePressure_Response;
            Debug.Assert(res != null);
            samplePressure = res.Pressure;
            return result;
        }


        /// <summary>
        /// Same synchronous read pattern as `GetSamplePressure`, but for a single byte: it stays
        /// null on any non-Success result and is set only from a successful response.
        /// </summary>
        public CmdResult GetBubbleState(out byte? btState)
        {
            btState = null;
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_GetBubbleState, Direct.REQUEST);
            ICmdWrapper iCmdWrapper;
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out iCmdWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }
            var res = iCmdWrapper.GetCmd() as Fluid_0_GetBubbleState_Response;
            Debug.Assert(res != null);
            btState = res.BubbleState;
            return result;
        }


        /// <summary>
        /// Both values are reset to null first and copied together on success, so a caller never
        /// sees one set and the other stale.
        /// </summary>
        public CmdResult GetFluidicsSystemState(out uint? uP0, out uint? uP1)
        {
            uP0 = null;
            uP1 = null;
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_GetFluidicsSystemState, Direct.REQUEST);
            ICmdWrapper iCmdWrapper;
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out iCmdWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }
            var res = iCmdWrapper.GetCmd() as Fluid_1_GetFluidicsSystemState_Response;

            Debug.Assert(res != null);
            uP0 = res.P0;
            uP1 = res.P1;

            return result;
        }

        /// <summary>
        /// Returns board identity as two nullable bytes; both stay null when the command does not
        /// succeed.
        /// </summary>
        public CmdResult GetFluidicsBoardInfo(out byte? btBoardID, out byte? btBoardVersion)
        {
            btBoardID = null;
            btBoardVersion = null;
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_GetFluidicsBoardInfo, Direct.REQUEST);

            ICmdWrapper iCmdWrapper;
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out iCmdWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }
            var res = iCmdWrapper.GetCmd() as Fluid_1_GetFluidicsBoardInfo_Response;
            Debug.Assert(res != null);
            btBoardID = res.BoardID;
            btBoardVersion = res.BoardVersion;
            return result;
        }

        /// <summary>
        /// One response fills ten out values. Each is reset first because C# requires every out
        /// parameter to be assigned on the early return path too, and on failure they all stay null
        /// together. Adding a field means adding both its reset here and its copy after the success
        /// check.
        /// </summary>
        public CmdResult GetSOLParameters(out float? fOnlineGain, out float? fOnlineOffset, out int? iTankWeight,
            out float? fChamberOffset, out float? fSamplerOffset, out float? fVacuumOffset,
            out float? fBubbleDetectorVolt, out uint? uMainPumpWorkTime, out uint? uWastePumpWorkTime,
            out float? weightSensorGain)
        {
            fOnlineGain = null;
            fOnlineOffset = null;
            iTankWeight = null;
            fChamberOffset = null;
            fSamplerOffset = null;
            fVacuumOffset = null;
            fBubbleDetectorVolt = null;
            uMainPumpWorkTime = null;
            uWastePumpWorkTime = null;
            weightSensorGain = null;
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_GetSOLParameters, Direct.REQUEST);
            ICmdWrapper iCmdWrapper;
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out iCmdWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            // From here on the command succeeded, so every out value is overwritten from the same
            // response object.
            var res = iCmdWrapper.GetCmd() as Fluid_1_GetSOLParameters_Response;
            Debug.Assert(res != null);
            fOnlineGain = res.OnlineGain;
            fOnlineOffset = res.OnlineOffset;
            iTankWeight = res.TankWeight;
            fChamberOffset = res.ChamberOffset;
            fSamplerOffset = res.SamplerOffset;
            fVacuumOffset = res.VacuumOffset;
            fBubbleDetectorVolt = res.BubbleDetectorVolt;
            uMainPumpWorkTime = res.MainPumpWorkTime;
            uWastePumpWorkTime = res.WastePumpWorkTime;
            weightSensorGain = res.WeightSensorGain;
            return result;
        }

        /// <summary>
        /// Synchronous write using the `SyncSendCmd` overload that returns no response wrapper, so
        /// the returned `CmdResult` is the only report of the outcome.
        /// </summary>
        public CmdResult SaveBubbleDetectorVoltage(float voltage)
        {
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SaveBubbleDetectorVoltage,
                Direct.REQUEST);
            Fluid_1_SaveBubbleDetectorVoltage_Requset cmd =
                cmdWrapper.GetCmd() as Fluid_1_SaveBubbleDetectorVoltage_Requset;
            Debug.Assert(cmd != null);
            // The voltage is copied unchanged into the request; no range check happens on this
            // side.
            cmd.voltage = voltage;
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        /// <summary>
        /// Parameterless synchronous start command whose outcome is reported only through the
        /// returned `CmdResult`; the computed base values come back in the reply to
        /// `StopCalculateSHTBaseAndSOLPBase`.
        /// </summary>
        public CmdResult StartCalculateSHTBaseAndSOLPBase()
        {
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_StartCalculateSHTBaseAndSOLPBase,
                    Direct.REQUEST);
            Fluid_0_StartCalculateSHTBaseAndSOLPBase_Request cmd =
                cmdWrapper.GetCmd() as Fluid_0_StartCalculateSHTBaseAndSOLPBase_Request;
            Debug.Assert(cmd != null);
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        /// <summary>
        /// Asynchronous write of both base values in one request; the callback receives the send
        /// result.
        /// </summary>
        public void SetSHTBaseAndSOLPBase(float shtBase, float solPressure, Action<CmdResult> callback)
        {
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetSHTBaseAndSOLPBase, Direct.REQUEST);
            Fluid_0_SetSHTBaseAndSOLPBase_Request cmd = cmdWrapper.GetCmd() as Fluid_0_SetSHTBaseAndSOLPBase_Request;
            Debug.Assert(cmd != null);
            cmd.SheathTempBase = shtBase;
            cmd.SOLPressureBase = solPressure;
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// Unlike the nullable getters, these out values are non-nullable and default to 0 when the
        /// command fails. A caller must check `CommandState` before trusting a zero, since a zero
        /// state byte from a failed call looks the same as a zero reported by the board.
        /// </summary>
        public CmdResult StopCalculateSHTBaseAndSOLPBase(out byte shtState, out byte solPState, out float shtBase,
            out float solPBase)
        {
            shtState = 0;
            solPState = 0;
            shtBase = 0f;
            solPBase = 0f;
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_StopCalculateSHTBaseAndSOLPBase,
                    Direct.REQUEST);
            ICmdWrapper iCmdWrapper;
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out iCmdWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }
            // Each state byte is copied alongside its base value; the state bytes are passed on as
            // received, without interpretation here.
            var res = iCmdWrapper.GetCmd() as Fluid_0_StopCalculateSHTBaseAndSOLPBase_Response;
            Debug.Assert(res != null);
            shtState = res.SheathTempBaseState;
            shtBase = res.SheathTempBase;
            solPState = res.SOLPressureBaseState;
            solPBase = res.SOLPressureBase; 
            return result;
        }

        /// <summary>
        /// Synchronous command with no request fields; the `CmdResult` is returned directly.
        /// </summary>
        public CmdResult FluidicStartUp()
        {
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_FluidicStartUpProcess, Direct.REQUEST);
            return _commandSender.SyncSendCmd(cmdWrapper);
        }

        /// <summary>
        /// Reads through the `_0_` sheath regulator command and its response type;
        /// `GetSheathRegulatorFromBoard` reads the same-named quantity through the `_1_` command id
        /// instead.
        /// </summary>
        public CmdResult GetSheathPressure(out float? resultValue)
        {
            resultValue = null;
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_GetSheathRegulatorPressure,
                Direct.REQUEST);
            ICmdWrapper iCmdWrapper;
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out iCmdWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }
            var res = iCmdWrapper.GetCmd() as Fluid_0_GetSheathRegulatorPressure_Response;
            Debug.Assert(res != null);
            resultValue = res.Pressure;
            return result;
        }

        /// <summary>
        /// Non-nullable variant: `pressure` stays 0f unless the state is `Success`, so callers must
        /// look at the returned result before using the value.
        /// </summary>
        public CmdResult GetSheathRegulatorFromBoard(out float pressure)
        {
            pressure = 0f;
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_GetSheathRegulatorPressure, Direct.REQUEST);
            ICmdWrapper iCmdWrapper;
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out iCmdWrapper);
            // The success check is written positively here, but it gives the same result as the
            // early-return form used elsewhere.
            if (result.CommandState == CmdState.Success)
            {
                var res = iCmdWrapper.GetCmd() as Fluid_1_GetSheathRegulatorPressure_Response;
                Debug.Assert(res != null);
                pressure = res.Pressure;
            }
            return result;
        }

        /// <summary>
        /// Nullable read of the online sheath pressure; null means the command did not succeed.
        /// </summary>
        public CmdResult GetSheathOnlinePressure(out float? resultValue)
        {
            resultValue = null;
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_GetSheathOnlinePressure, Direct.REQUEST);
            ICmdWrapper iCmdWrapper;
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out iCmdWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            // On success, the value comes from the `_1_` online-pressure response type.
            var res = iCmdWrapper.GetCmd() as Fluid_1_GetSheathOnlinePressure_Response;
            Debug.Assert(res != null);
            resultValue = res.Pressure;
            return result;
        }

        /// <summary>
        /// Asynchronous set through the `_0_` regulator command; the pressure is forwarded
        /// unchanged.
        /// </summary>
        public void SetSheathPressure(float fRegulaterPressure, Action<CmdResult> callback)
        {
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetSheathRegulatorPressure, Direct.REQUEST);
            Fluid_0_SetSheathRegulatorPressure_Request cmd =
                cmdWrapper.GetCmd() as Fluid_0_SetSheathRegulatorPressure_Request;
            Debug.Assert(cmd != null);
            cmd.Pressure = fRegulaterPressure;
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// Synchronous write that sends the on/off byte and the pressure together in one request.
        /// Only the `CmdResult` is returned to the caller.
        /// </summary>
        public CmdResult SetSheathRegulatorToBoard(byte isOnOff, float pressure)
        {
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetSheathRegulator, Direct.REQUEST);
            Fluid_1_SetSheathRegulator_Requset cmd = cmdWrapper.GetCmd() as Fluid_1_SetSheathRegulator_Requset;
            Debug.Assert(cmd != null);
            // The on/off flag is a raw byte passed through as given; its meaning is left to the
            // board.
            cmd.IsOnOff = isOnOff;
            cmd.Pressure = pressure;
            ICmdWrapper iCmdWrapper;
            var result = _commandSender.SyncSendCmd(cmdWrapper, out iCmdWrapper);
            return result;
        }

        /// <summary>
        /// Forwards the gain value unchanged in an asynchronous request; no range check happens
        /// here.
        /// </summary>
        public void SetSheathOnlinePressureGain(float iGain, Action<CmdResult> callback)
        {
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetSheathOnlinePressureGain, Direct.REQUEST);
            Fluid_1_SetSheathOnlinePressureGain_Request cmd =
                cmdWrapper.GetCmd() as Fluid_1_SetSheathOnlinePressureGain_Request;
            Debug.Assert(cmd != null);
            cmd.Gain = iGain;
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// Asynchronous offset write. This setter and the chamber, sampler and vacuum offset
        /// setters below differ only in command id and request type.
        /// </summary>
        public void SetSheathOnlinePressureOffset(float iOffset, Action<CmdResult> callback)
        {
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetSheathOnlinePressureOffset,
                    Direct.REQUEST);
            Fluid_1_SetSheathOnlinePressureOffset_Request cmd =
                cmdWrapper.GetCmd() as Fluid_1_SetSheathOnlinePressureOffset_Request;
            Debug.Assert(cmd != null);
            cmd.Offset = iOffset;
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// Sends the chamber offset through its own command id; the callback receives the result.
        /// </summary>
        public void SetChamberPressureOffset(float iOffset, Action<CmdResult> callback)
        {
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetChamberPressureOffset, Direct.REQUEST);
            Fluid_1_SetChamberPressureOffset_Requset cmd =
                cmdWrapper.GetCmd() as Fluid_1_SetChamberPressureOffset_Requset;
            Debug.Assert(cmd != null);
            cmd.Offset = iOffset;
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// Same shape as the chamber offset setter, but for the sampler pressure command.
        /// </summary>
        public void SetSamplerPressureOffset(float iOffset, Action<CmdResult> callback)
        {
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetSamplerPressureOffset, Direct.REQUEST);
            Fluid_1_SetSamplerPressureOffset_Requset cmd =
                cmdWrapper.GetCmd() as Fluid_1_SetSamplerPressureOffset_Requset;
            Debug.Assert(cmd != null);
            cmd.Offset = iOffset;
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// Same shape again, for the vacuum pressure command.
        /// </summary>
        public void SetVacuumPressureOffset(float iOffset, Action<CmdResult> callback)
        {
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetVacuumPressureOffset, Direct.REQUEST);
            Fluid_1_SetVacuumPressureOffset_Requset cmd =
                cmdWrapper.GetCmd() as Fluid_1_SetVacuumPressureOffset_Requset;
            Debug.Assert(cmd != null);
            cmd.Offset = iOffset;
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// Reads a voltage into a non-nullable float, which stays 0f on any non-Success result.
        /// </summary>
        public CmdResult GetBubbleDetectorState(out float voltage)
        {
            voltage = 0f;
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_GetBubbleDetectorState, Direct.REQUEST);
            ICmdWrapper iCmdWrapper;
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out iCmdWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }
            var res = iCmdWrapper.GetCmd() as Fluid_1_GetBubbleDetectorState_Response;
            Debug.Assert(res != null);
            voltage = res.Voltage;
            return result;
        }

        /// <summary>
        /// Sends the direction as a raw byte. `SampleChamberDown` and `SampleChamberUp` below
        /// instead send dedicated `_0_` commands that have no payload.
        /// </summary>
        public void MoveSampleChamber(byte uUpDown, Action<CmdResult> callback)
        {
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_MoveSampleChamber, Direct.REQUEST);
            Fluid_1_MoveSampleChamber_Request cmd = cmdWrapper.GetCmd() as Fluid_1_MoveSampleChamber_Request;
            Debug.Assert(cmd != null);
            cmd.UpDown = uUpDown;
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// Synchronous LED control. The enum is converted to its numeric value as a byte for the
        /// request, while the on/off and flashing flags are forwarded as raw bytes.
        /// </summary>
        public CmdResult SetLEDs(LEDID LEDId, byte onOff, byte isFlashing)
        {
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetLEDs, Direct.REQUEST);
            Fluid_1_SetLEDs_Request cmd = cmdWrapper.GetCmd() as Fluid_1_SetLEDs_Request;
            Debug.Assert(cmd != null);
            cmd.LEDID = (byte)LEDId;
            cmd.OnOff = onOff;
            cmd.IsFlashing = isFlashing;
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        /// <summary>
        /// All three chain states travel in one request, each converted from `LEDState` to a byte,
        /// so they change in a single command.
        /// </summary>
        public CmdResult SetLEDChainState(LEDState YChainState, LEDState RChainState, LEDState GChainState)
        {
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetLEDChainState, Direct.REQUEST);
            Fluid_1_SetLEDChainState_Request cmd = cmdWrapper.GetCmd() as Fluid_1_SetLEDChainState_Request;
            Debug.Assert(cmd != null);
            cmd.YChainState = (byte)YChainState;
            cmd.RChainState = (byte)RChainState;
            cmd.GChainState = (byte)GChainState;
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }


        /// <summary>
        /// The beep style enum becomes a byte, and the beep count is passed through unchanged.
        /// </summary>
        public CmdResult ControlBeep(BeepStyle beepStyle, byte beepNumber)
        {
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_ControlBeep, Direct.REQUEST);
            Fluid_1_ControlBeep_Request cmd = cmdWrapper.GetCmd() as Fluid_1_ControlBeep_Request;
            Debug.Assert(cmd != null);
            cmd.BeepStyle = (byte)beepStyle;
            cmd.BeepNumber = beepNumber;
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        /// <summary>
        /// Asynchronous notification that carries a single status byte, forwarded as given.
        /// </summary>
        public void QCStatusInform(byte qcStatus, Action<CmdResult> callback)
        {
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_QCStatusInform, Direct.REQUEST);
            Fluid_0_QCStatusInform_Request cmd = cmdWrapper.GetCmd() as Fluid_0_QCStatusInform_Request;
            Debug.Assert(cmd != null);
            cmd.QCStatus = qcStatus;
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// Pump id and on/off flag are raw bytes with no validation here; the command id used is
        /// `CMDFluid_1_SetPump`.
        /// </summary>
        public void TurnOnOffPump(byte uPumpID, byte uOnOff, Action<CmdResult> callback)
        {
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetPump, Direct.REQUEST);
            Fluid_1_SetPump_Request cmd = cmdWrapper.GetCmd() as Fluid_1_SetPump_Request;
            Debug.Assert(cmd != null);
            cmd.PumpID = uPumpID;
            cmd.IsOnOff = uOnOff;
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// No request fields; the command id alone tells the board what to do.
        /// </summary>
        public void BackFlush(Action<CmdResult> callback)
        {
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_Backflush, Direct.REQUEST);
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// Asynchronous overload, with the callback as its first parameter. Both `LoadSample`
        /// overloads build the `CMDFluid_0_SetSampleStart` command, and the factory returns a
        /// `Fluid_0_LoadSample_Request` for it, as the asserted cast expects.
        /// </summary>
        public void LoadSample(Action<CmdResult> callback, byte workflowFlag)
        {
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetSampleStart, Direct.REQUEST);
            Fluid_0_LoadSample_Request cmd = cmdWrapper.GetCmd() as Fluid_0_LoadSample_Request;
            Debug.Assert(cmd != null);
            // The workflow flag is the only request field, and it is forwarded unchanged.
            cmd.WorkflowFlag = workflowFlag;
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// Synchronous overload of the same command, which blocks until the reply and returns its
        /// `CmdResult`.
        /// </summary>
        public CmdResult LoadSample(byte workflowFlag)
        {
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetSampleStart, Direct.REQUEST);
            Fluid_0_LoadSample_Request cmd = cmdWrapper.GetCmd() as Fluid_0_LoadSample_Request;
            Debug.Assert(cmd != null);
            cmd.WorkflowFlag = workflowFlag;
            return _commandSender.SyncSendCmd(cmdWrapper);
        }

        /// <summary>
        /// Asynchronous command with no payload; the caller learns the outcome only through the
        /// callback.
        /// </summary>
        public void UnLoadSample(Action<CmdResult> callback)
        {
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_UnloadSample, Direct.REQUEST);
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// Asynchronous stop command with no request fields.
        /// </summary>
        public void SetSampleStop(Action<CmdResult> callback)
        {
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetSampleStop, Direct.REQUEST);
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// Fixed-direction chamber command with no payload, in contrast to `MoveSampleChamber`,
        /// which takes a direction byte.
        /// </summary>
        public void SampleChamberDown(Action<CmdResult> callback)
        {
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SampleChamberDown, Direct.REQUEST);
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// Counterpart of `SampleChamberDown`, sent through its own `_0_` command id.
        /// </summary>
        public void SampleChamberUp(Action<CmdResult> callback)
        {
            ICmdWrapper cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SampleChamberUp, Direct.REQUEST);
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }
    }
}
