/*
 * Turns fluidics and instrument-level operations into protocol commands and sends them to the
 * device. Each method asks _sortCmdFactory to build a command wrapper for one protocol command id
 * and, if the command has a request payload, fills its fields. It then passes the wrapper to
 * _commandSender. Synchronous calls return the sender's CmdResult, sometimes with a response
 * wrapper. Asynchronous calls return at once and report the outcome through the caller's callback.
 * Query methods first reset their out values, return the result unchanged on any non-success
 * state, and only on success cast the response payload to its expected type and copy fields out.
 * VersionInfo refills the lazily created VersionInfos dictionary, which persists across calls.
 */
using Kernel;
using Protocol_CSharp.ProtocolStruct;
using static Protocol_CSharp.ProtocolStruct.FluidicProtocol;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Kernel.Interface.Protocol;
using static Protocol_CSharp.ProtocolStruct.InstrumentProtocol;

namespace CommunicationAPI
{
    internal partial class CommandDriver : ICommandDriver
    {
        /// <summary>
        /// 查询预孵化仓的运行状态
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public CmdResult GetChamberRunningState(out Byte state)
        {
            // State is reset first so callers get a defined 0 whenever the send fails and the
            // method returns early.
            state = 0;
            var getCmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_GetChamberRunningState);
            var result = _commandSender.SyncSendCmd(getCmdWrapper, out var resCmdWrapper);
            // Any state other than Success ends the method here without touching the response
            // wrapper, so the caller sees the sender's error result and state stays 0.
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            // The as cast yields null if the payload is of another type. Debug.Assert checks this
            // only in debug builds; in a release build the next line would throw
            // NullReferenceException instead.
            var response = resCmdWrapper.GetCmd() as Fluid_1_GetChamberRunningState_Response;
            Debug.Assert(response != null);
            state = response.State;
            return result;
        }


        /// <summary>
        /// Returns default, which is null for bool?, when the command fails, so callers can tell an
        /// unknown sheath state from an off one. On success it is true only when the reported State
        /// equals 1; any other value gives false.
        /// </summary>
        public bool? IsSheathTurnOn()
        {
            var getCmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_GetSheathState);
            var result = _commandSender.SyncSendCmd(getCmdWrapper, out var resCmdWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return default;
            }

            var response = resCmdWrapper.GetCmd() as Fluid_0_GetSheathState_Response;
            Debug.Assert(response != null);
            return response.State == 1;
        }

        /// <summary>
        /// Sent synchronously without asking for a response wrapper, so only the send outcome is
        /// reported.
        /// </summary>
        public CmdResult FluidicShutdown()
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_ShutDownInstrument);
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        /// <summary>
        /// Returns as soon as the command is handed to the sender; the caller learns the outcome
        /// only through callback.
        /// </summary>
        public void FluidicPrime(Action<CmdResult> callback)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_FlowCellOnLinePrime);
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        public void FluidicDeBubble(Action<CmdResult> callback)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SheathFilterOnLineDebubble);
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// Start and stop use the same SetSamplMixing command and differ by Mode: 1 here, 0 in both
        /// StopSampleMixing overloads. mixTime defaults to 0 and goes into MixingTime unchanged;
        /// mixSpeed goes into MaxMoveSpeed.
        /// </summary>
        public void StartSampleMixing(UInt16 mixSpeed, Action<CmdResult> callback, UInt16 mixTime = 0)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetSamplMixing);
            var request = cmdWrapper.GetCmd() as Fluid_0_SetSamplMixing_Request;
            Debug.Assert(request != null);
            request.Mode = 1;
            request.MixingTime = mixTime;
            request.MaxMoveSpeed = mixSpeed;
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        public void StopSampleMixing(Action<CmdResult> callback)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetSamplMixing);
            var request = cmdWrapper.GetCmd() as Fluid_0_SetSamplMixing_Request;
            Debug.Assert(request != null);
            // Stop sets only Mode 0 and a fixed MaxMoveSpeed of 500. MixingTime is left at
            // whatever value the factory-built request holds.
            request.Mode = 0;
            request.MaxMoveSpeed = 500;
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// Synchronous twin of the callback overload above. It sends the same fields and returns
        /// the result directly, so it suits callers that must know mixing has stopped before
        /// continuing.
        /// </summary>
        public CmdResult StopSampleMixing()
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetSamplMixing);
            var request = cmdWrapper.GetCmd() as Fluid_0_SetSamplMixing_Request;
            Debug.Assert(request != null);
            request.Mode = 0;
            request.MaxMoveSpeed = 500;
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        public CmdResult StartSampleMixingForControl(ushort mixSpeed, ushort mixTime = 0)
        {
            // Uses the separate SetSampleMixingMotor command, whose request carries MixingMode,
            // IntermittentMixingTime and MovingMaxSpeed rather than the fields of SetSamplMixing.
            // It is sent synchronously.
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetSampleMixingMotor);
            var request = cmdWrapper.GetCmd() as Fluid_1_SetSampleMixingMotor_Request;
            Debug.Assert(request != null);
            request.MixingMode = 1;
            request.IntermittentMixingTime = mixTime;
            request.MovingMaxSpeed = mixSpeed;
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        public CmdResult StopSampleMixingForControl()
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetSampleMixingMotor);
            var request = cmdWrapper.GetCmd() as Fluid_1_SetSampleMixingMotor_Request;
            Debug.Assert(request != null);
            // Unlike StopSampleMixing, which keeps a speed of 500, this stop zeroes all three
            // fields explicitly.
            request.MixingMode = 0;
            request.IntermittentMixingTime = 0;
            request.MovingMaxSpeed = 0;
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        public CmdResult TurnOnOffLED(Byte iID, Byte iONOFF)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetLED);
            var request = cmdWrapper.GetCmd() as Fluid_0_SetLED_Requset;
            Debug.Assert(request != null);
            // Both bytes are forwarded unchanged. The LED id and power value are not range-checked
            // here, so the device decides how to treat unknown values.
            request.LEDID = iID;
            request.Power = iONOFF;
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        //0 - Log switch
        //1 - All of lid sensor esd
        //2 - Light Loss 405 esd
        //3 - Light Loss 488 esd
        //4 - Light Loss 561 esd
        //5 - Light Loss 638 esd
        //6 - Light Loss 405B esd
        //7 - Light Loss 488B esd
        //8 - All of lid sensor timeout
        public CmdResult SetFluidicsConfiguration(List<float> fValues)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetFluidicsConfiguration);
            var request = cmdWrapper.GetCmd() as Fluid_0_SetFluidicsConfiguration_Requset;
            Debug.Assert(request != null);
            // Values are appended in list order, so index i of fValues lands in configuration slot
            // i as listed above. For example, a list of three values sets the log switch, lid
            // sensor esd and 405 esd only.
            request.ConfigurationValues.AddRange(fValues);
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        //0x02-获取压力传感器压力值
        public CmdResult GetPressureSensor(out float? fPressure)
        {
            // Null rather than 0 marks a failed read, so callers can tell a missing reading from a
            // real zero pressure.
            fPressure = null;
            var getCmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_GetPressureSensor);
            var result = _commandSender.SyncSendCmd(getCmdWrapper, out var resCmdWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            var response = resCmdWrapper.GetCmd() as Fluid_1_GetPressureSensor_Response;
            Debug.Assert(response != null);
            fPressure = response.Pressure;
            return result;
        }

        //0x03-获取负压传感器压力值
        public CmdResult GetVacuumSensor(out float? fPressure)
        {
            // Same pattern as GetPressureSensor: null on failure, otherwise the Pressure field of
            // the vacuum response.
            fPressure = null;
            var getCmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_GetVacuumSensor);
            var result = _commandSender.SyncSendCmd(getCmdWrapper, out var resCmdWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            var response = resCmdWrapper.GetCmd() as Fluid_1_GetVacuumSensor_Response;
            Debug.Assert(response != null);
            fPressure = response.Pressure;
            return result;
        }

        //0x04-获取采样针压力值
        public CmdResult GetSamplerSensor(out float? fPressure)
        {
            // Same pattern again for the sampler needle reading; only the command id and response
            // type differ.
            fPressure = null;
            var getCmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_GetSamplerSensor);
            var result = _commandSender.SyncSendCmd(getCmdWrapper, out var resCmdWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            var response = resCmdWrapper.GetCmd() as Fluid_1_GetSamplerSensor_Response;
            Debug.Assert(response != null);
            fPressure = response.Pressure;
            return result;
        }

        /// <summary>
        /// 阀门的开关控制
        /// </summary>
        /// <param name="uValveId"></param>
        /// <param name="uOnOff"></param>
        /// <param name="callback"></param>
        public void TurnOnOffValve(Byte uValveId, Byte uOnOff, Action<CmdResult> callback)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetValve);
            var request = cmdWrapper.GetCmd() as Fluid_1_SetValve_Request;
            Debug.Assert(request != null);
            // Valve id and switch byte are forwarded unchanged. The call returns immediately and
            // callback receives the outcome.
            request.ValveId = uValveId;
            request.Switch = uOnOff;
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        //0x07-获取流路系统的状态信息
        public CmdResult GetFluidicsInfo(out FluidicsInfo fluidicsInfo)
        {
            fluidicsInfo = null;
            var getCmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_GetFluidicsCtrl);
            // This is the only call here that passes a third argument, 10000, to SyncSendCmd;
            // every other call uses the sender's default.
            var result = _commandSender.SyncSendCmd(getCmdWrapper, out var resCmdWrapper, 10000);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            var response = resCmdWrapper.GetCmd() as Fluid_1_GetFluidicsCtrl_Response;
            Debug.Assert(response != null);
            // A FluidicsInfo is created only on success, so fluidicsInfo stays null after a failed
            // send. Only the pump and valve states are copied into it.
            fluidicsInfo = new FluidicsInfo();
            fluidicsInfo.PumpState = response.PumpState;
            fluidicsInfo.ValveState = response.ValveState;
            return result;
        }

        //0x08—将漂白液预孵育剩余时间上报给上位机
        public CmdResult GetSoakingRemainingTime(out ushort? remainingTime)
        {
            // Null marks failure, as with the pressure getters.
            remainingTime = null;
            var getCmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_GetBleachSoakingRemainingTime);
            var result = _commandSender.SyncSendCmd(getCmdWrapper, out var resCmdWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            var response = resCmdWrapper.GetCmd() as Fluid_0_GetBleachSoakingRemainingTime_Response;
            Debug.Assert(response != null);
            remainingTime = response.RemainingTime;
            return result;
        }

        //0x09-获取储液罐原始重量
        public CmdResult GetTankOrignialWeight(out int orignialWeight)
        {
            // Unlike the pressure getters, a failure leaves 0 here, which looks the same as a zero
            // weight. Callers must check the returned CmdResult to tell them apart.
            orignialWeight = 0;
            var request = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_GetOriginalWeight);
            var result = _commandSender.SyncSendCmd(request, out var response);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            var resCmd = response.GetCmd() as Fluid_1_GetOriginalWeight_Response;
            Debug.Assert(resCmd != null);
            orignialWeight = resCmd.Weight;
            return result;
        }

        //0x11/ 0x12, 保留，第MSB位表示实时/原始， 0：原始， 1：实时，低7位忽略。
        public CmdResult GetSheathWeight(out int sheathWeight)
        {
            // Same as GetTankOrignialWeight: 0 on failure, otherwise the Weight field of the
            // sheath weight response.
            sheathWeight = 0;
            var request = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_GetSheathWeight);
            var result = _commandSender.SyncSendCmd(request, out var response);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            var resCmd = response.GetCmd() as Fluid_1_GetSheathWeight_Response;
            Debug.Assert(resCmd != null);
            sheathWeight = resCmd.Weight;
            return result;
        }

        /// <summary>
        /// 校准气泡传感器
        /// </summary>
        /// <param name="callback"></param>
        public void CalibrateBubbleDetector(Action<CmdResult> callback)
        {
            // The callback reports only whether the calibrate command completed. The threshold and
            // pass flag are read separately through GetBubbleDetectorCalibrationResult.
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_CalibrateBubbleDetector);
            _commandSender.AsyncSendCmd(cmdWrapper, callback);
        }

        /// <summary>
        /// 获取气泡传感器校准的结果
        /// </summary>
        /// <param name="threshold"></param>
        /// <param name="calibrationResult"></param>
        /// <returns></returns>
        public CmdResult GetBubbleDetectorCalibrationResult(out float threshold, out bool calibrationResult)
        {
            // Both outputs are reset so a failed query yields threshold 0 and calibrationResult
            // false.
            threshold = 0;
            calibrationResult = false;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_GetBubbleDetectorCalibrationResult);
            var result = _commandSender.SyncSendCmd(cmdWrapper, out var resCmdWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            var response = resCmdWrapper.GetCmd() as Fluid_0_GetBubbleDetectorCalibrationResult_Response;
            Debug.Assert(response != null);
            threshold = response.Threshold;
            calibrationResult = response.CalibrationResult;
            return result;
        }

        //0x17设置主泵运行时长
        public CmdResult SetMainPumpWorkingTime(uint workTime)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetMainPumpWorkingTime);
            var request = cmdWrapper.GetCmd() as Fluid_1_SetMainPumpWorkingTime_Request;
            Debug.Assert(request != null);
            // workTime is forwarded unchanged into WorkingTime. No unit conversion or range check
            // happens here.
            request.WorkingTime = workTime;
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        //0x18设置废液泵运行时长
        public CmdResult SetWastePumpWorkingTime(uint workTime)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetWastePumpWorkingTime);
            var request = cmdWrapper.GetCmd() as Fluid_1_SetWastePumpWorkingTime_Request;
            Debug.Assert(request != null);
            // Same shape as SetMainPumpWorkingTime, but uses the waste pump command id.
            request.WorkingTime = workTime;
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        //0x19-设置称重传感器的增益
        public CmdResult SetWeightSensorGain(float gain)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetWeightSensorGain);
            var request = cmdWrapper.GetCmd() as Fluid_1_SetWeightSensorGain_Request;
            Debug.Assert(request != null);
            // The gain value is forwarded unchanged; nothing here validates it.
            request.Gain = gain;
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }


        //0x1A - 设置鞘液罐的初始重量
        public CmdResult SetEmptySheathTankWeight(int weight)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetEmptySheathTankWeight);
            var request = cmdWrapper.GetCmd() as Fluid_1_SetEmptySheathTankWeight_Requset;
            Debug.Assert(request != null);
            // The weight is forwarded unchanged as the empty sheath tank reference.
            request.Weight = weight;
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        public CmdResult ResetFluidicSystem()
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetFluidicSystemSoftReset);
            var request = cmdWrapper.GetCmd() as Fluid_1_SetFluidicSystemSoftReset_Request;
            // The request is fetched only for the assert; no fields are set, so the command goes
            // out with whatever defaults the factory built.
            Debug.Assert(request != null);
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        public CmdResult SetFluidicsDataRecordOnOff(Byte recordType, Byte isOnOff)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetFluidicsDataRecordOnOff);
            var request = cmdWrapper.GetCmd() as Fluid_0_SetFluidicsDataRecordOnOff_Request;
            Debug.Assert(request != null);
            // recordType selects which record stream to switch, and isOnOff is forwarded
            // unchanged.
            request.RecordType = recordType;
            request.IsOnOff = isOnOff;
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        public CmdResult GetFluidicsDataRecord(Byte recordType, out float[] pressures)
        {
            // pressures stays null both when the send fails and when the response carries no
            // Pressures, so callers must handle null on success too.
            pressures = null;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_GetFluidicsDataRecord);
            var request = cmdWrapper.GetCmd() as Fluid_0_GetFluidicsDataRecord_Request;
            Debug.Assert(request != null);
            request.RecordType = recordType;
            var result = _commandSender.SyncSendCmd(cmdWrapper, out var response);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            var resCmd = response.GetCmd() as Fluid_0_GetFluidicsDataRecord_Response;
            Debug.Assert(resCmd != null);
            if (resCmd.Pressures != null)
            {
                // ToArray copies the values into a new array, so the caller's array does not share
                // storage with the response object.
                pressures = resCmd.Pressures.ToArray();
            }

            return result;
        }
        /// <summary>
        /// Created on first access through ??=. The same instance is then returned on every later
        /// access, so callers holding it see VersionInfo refill it in place.
        /// </summary>
        public Dictionary<CytoInstrumentType, string> VersionInfos => _versionInfos ??= new Dictionary<CytoInstrumentType, string>();

        // 版本
        public CmdResult VersionInfo()
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_GetInstrumentVersion);
            var result = _commandSender.SyncSendCmd(cmdWrapper, out var rspCmdWrapper);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            var resCmd = rspCmdWrapper.GetCmd() as Instrument_1_GetInstrumentVersion_Response;
            Debug.Assert(resCmd != null);
            // Clear must come before the Add calls because Dictionary.Add throws ArgumentException
            // on a duplicate key, so a second successful call would otherwise fail. If the send
            // fails, the method returns earlier and the dictionary keeps its previous contents.
            VersionInfos.Clear();
            // Eleven entries are added, one per CytoInstrumentType used here, each mapped to its
            // matching version string from the response.
            VersionInfos.Add(CytoInstrumentType.HPS, resCmd.HPSVersion);
            VersionInfos.Add(CytoInstrumentType.MasterNios, resCmd.MasterNiosVersion);
            VersionInfos.Add(CytoInstrumentType.OpticsFludicsNios, resCmd.OpticsFludicsNiosVersion);
            VersionInfos.Add(CytoInstrumentType.IntellisortNios, resCmd.IntellisortNiosVersion);
            VersionInfos.Add(CytoInstrumentType.DropsNios, resCmd.DropsNiosVersion);
            VersionInfos.Add(CytoInstrumentType.SortDecisionNios, resCmd.SortDecisionNiosVersion);
            VersionInfos.Add(CytoInstrumentType.FludicFirmware, resCmd.FludicFirmwareVersion);
            VersionInfos.Add(CytoInstrumentType.LaserFirmware, resCmd.LaserFirmwareVersion);
            VersionInfos.Add(CytoInstrumentType.SortFirmware, resCmd.SortFirmwareVersion);
            VersionInfos.Add(CytoInstrumentType.FPGA, resCmd.FPGAVersion);
            VersionInfos.Add(CytoInstrumentType.Camera, resCmd.CameraVersion);
            return result;
        }

        // StartUp Begin
        public CmdResult BeginStartUp(Byte skipWorkflow)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_StartUp);
            var request = cmdWrapper.GetCmd() as Instrument_1_StartUp;
            Debug.Assert(request != null);
            // skipWorkflow is forwarded unchanged as IsSkipWorkflow; the byte's meaning is left to
            // the device.
            request.IsSkipWorkflow = skipWorkflow;
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        // StartUp Stop
        public CmdResult StopStartUp()
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_StopStartUp);
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;

        }

        // shutdown Begin
        public CmdResult BeginShutdown()
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_BeginShutDown);
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        // shutdown End
        public CmdResult EndShutdown()
        {
            // Sends no command and returns default(CmdResult) directly.
            return default;
        }

        // shutdown Stop
        public CmdResult StopShutdown()
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_StopShutDown);
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        public CmdResult FAPDTestMode(byte mode)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_SetFAPDTestMode);
            var request = cmdWrapper.GetCmd() as Instrument_1_SetFAPDTestMode;
            Debug.Assert(request != null);
            // The mode byte is written into the request field named Power and forwarded unchanged.
            request.Power = mode;
            var result = _commandSender.SyncSendCmd(cmdWrapper);
            return result;
        }

        public CmdResult NotifyQCState(byte state, out byte resCode)
        {
            // resCode is set on both branches below, so this initial 0 is replaced before return.
            resCode = 0;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(InstrumentProtocol.CMDInstrument_1_NotifyQCState);
            var request = cmdWrapper.GetCmd() as Instrument_1_NotifyQCState_Request;
            Debug.Assert(request != null);

            request.State = state;
            var result = _commandSender.SyncSendCmd(cmdWrapper, out var response);
            if (result.CommandState == CmdState.Success)
            {
                // On success the device's response code is copied out. Here the cast is not
                // asserted before its use.
                var res = response.GetCmd() as Instrument_1_NotifyQCState_Response;
                resCode = res.ResCode;
            }
            else
            {
                // Any non-success send reports 0xFF rather than leaving 0, so callers get the code
                // 0xFF whenever no response code was received.
                resCode = 0xFF;
            }

            return result;
        }
    }
}
