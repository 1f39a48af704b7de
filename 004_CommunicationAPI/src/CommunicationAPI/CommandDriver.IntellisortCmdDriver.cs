/*
 * Sends Intellisort and parameter commands to the sorter through the shared _sortCmdFactory and
 * _commandSender. Each method asks the factory for a request wrapper by command id and fills the
 * request payload, if the command has one. It then sends the wrapper, either blocking for a
 * CmdResult or asynchronously with a callback. Query methods first give their outputs default
 * values, then return early on any state other than Success, so callers see those defaults when a
 * send fails. On success they cast the response payload to the expected response type and copy its
 * fields out. Setters and the callback overloads never read a response payload.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Kernel;
using Kernel.Interface.Protocol;
using Protocol_CSharp.ProtocolStruct;
using static Protocol_CSharp.ProtocolStruct.IntellisortProtocol;

namespace CommunicationAPI
{
    internal partial class CommandDriver : ICommandDriver
    {
        #region API

        /// <summary>
        /// Reports the T1 standard deviation. When the device flags the reading as invalid, the
        /// output is Int32.MaxValue rather than the device value, so callers must treat
        /// int.MaxValue as "no valid SD". The output stays null only when the send itself fails.
        /// </summary>
        public CmdResult GetT1SD(out int? resultValue)
        {
            // Out parameters must be assigned before the early return below, and null is what
            // marks a failed send to the caller.
            resultValue = null;
            var p = 
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_GetT1SD, Direct.REQUEST);
            ICmdWrapper pResult;
            // This overload of SyncSendCmd hands back the response wrapper. It is read only after
            // the state check, because it is not used when the command did not succeed.
            var ret = _commandSender.SyncSendCmd(p, out pResult);
            if (ret.CommandState != CmdState.Success)
                return ret;
            // The as cast yields null if the payload is some other response type. The following
            // Debug.Assert checks that only in debug builds.
            var result = pResult.GetCmd() as IntelliSort_1_GetT1SD_Response;
            Debug.Assert(result != null);
            // Any nonzero IsValid counts as valid. For example, IsValid 0 gives 2147483647, while
            // IsValid 1 with T1SD 42 gives 42.
            resultValue = result.IsValid == 0 ? Int32.MaxValue : result.T1SD;
            return ret;
        }

        /// <summary>
        /// Unlike GetT1SD, no value is substituted here: the raw validity byte and all three
        /// figures are passed through, and the caller interprets validVal. All four outputs stay
        /// null if the send fails.
        /// </summary>
        public CmdResult GetT1Info(out byte? validVal, out uint? t1Average, out uint? t1SD, out uint? t1Counter)
        {
            validVal = default(byte?);
            t1Average = default(uint?);
            t1SD = default(uint?);
            t1Counter = default(uint?);
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_QueryT1Info, Direct.REQUEST);
            ICmdWrapper pResult;
            var ret = _commandSender.SyncSendCmd(p, out pResult);
            if (ret.CommandState != CmdState.Success)
                return ret;
            var result = pResult.GetCmd() as IntelliSort_1_QueryT1Info_Response;
            Debug.Assert(result != null);
            validVal = result.IsValid;
            t1Average = result.T1Average;
            t1SD = result.T1SD;
            t1Counter = result.T1Counter;
            return ret;
        }

        /// <summary>
        /// Uses the same invalid marker as GetT1SD: IsValid 0 yields Int32.MaxValue, and any other
        /// value yields T1Avg.
        /// </summary>
        public CmdResult QueryT1(out int? resultValue)
        {
            resultValue = null;
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_QueryT1, Direct.REQUEST);
            ICmdWrapper pResult;
            var ret = _commandSender.SyncSendCmd(p, out pResult);
            if (ret.CommandState != CmdState.Success)
                return ret;
            var result = pResult.GetCmd() as IntelliSort_1_QueryT1_Response;
            Debug.Assert(result != null);
            resultValue = result.IsValid == 0 ? Int32.MaxValue : result.T1Avg;
            return ret;
        }

        /// <summary>
        /// The request fields are written into the payload held by p before sending, so these
        /// assignments must come before SyncSendCmd. The single-argument send returns only the
        /// CmdResult.
        /// </summary>
        public CmdResult SetT1(float fValue, float t1SD)
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_SetT1, Direct.REQUEST);
            var rawCmd = p.GetCmd() as IntelliSort_1_SetT1_Requset;
            Debug.Assert(rawCmd != null);
            rawCmd.T1Value = fValue;
            rawCmd.T1SD = t1SD;
            var result = _commandSender.SyncSendCmd(p);
            return result;
        }
        
        /// <summary>
        /// Uses the ParameterProtocol command set rather than Intellisort.
        /// List&lt;short&gt;.ToArray copies the list, so changing the caller's list after this call
        /// does not alter the request. A null lut throws NullReferenceException before anything is
        /// sent.
        /// </summary>
        public CmdResult SetParticleSizeLUT(List<short> lut)
        {
            var p = _sortCmdFactory.BuildCmdWrapper(Protocol_CSharp.ProtocolStruct.ParameterProtocol.CMDParameter_1_SetParticleSizeLUT,
                Direct.REQUEST);
            var rawCmd = p.GetCmd() as Protocol_CSharp.ProtocolStruct.ParameterProtocol.Parameter_1_SetParticleSizeLUT_Requset;
            Debug.Assert(rawCmd != null);
            rawCmd.LUT = lut.ToArray();
            var result = _commandSender.SyncSendCmd(p);
            return result;
        }

        /// <summary>
        /// The int is forwarded unchanged into OnOff. No range check is done here, so any integer
        /// reaches the device.
        /// </summary>
        public CmdResult SetLedSwitch(int isOn)
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_SetLedSwitch, Direct.REQUEST);
            var rawCmd = p.GetCmd() as IntelliSort_1_SetLedSwitch_Requset;
            Debug.Assert(rawCmd != null);
            rawCmd.OnOff = isOn;
            var result = _commandSender.SyncSendCmd(p);
            return result;
        }

        /// <summary>
        /// A trigger command with no payload fields; only the command id is sent.
        /// </summary>
        public CmdResult SetT1Trigger()
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_SetT1Trigger, Direct.REQUEST);
            var result = _commandSender.SyncSendCmd(p);
            return result;
        }

        /// <summary>
        /// Both limits are forwarded as given, and the order of lowLimite and upLimite is not
        /// compared here.
        /// </summary>
        public CmdResult SetT1Limite(uint lowLimite, uint upLimite)
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_SetT1Limit, Direct.REQUEST);
            var rawCmd = p.GetCmd() as IntelliSort_1_SetT1Limit_Requset;
            Debug.Assert(rawCmd != null);
            rawCmd.LowLimitation = lowLimite;
            rawCmd.UpLimitation = upLimite;
            var result = _commandSender.SyncSendCmd(p);
            return result;
        }

        /// <summary>
        /// Reads back the pair written by SetT1Limite. Both outputs stay null when the send fails.
        /// </summary>
        public CmdResult GetT1Limit(out uint? uLow, out uint? uUp)
        {
            uLow = default(uint?);
            uUp = default(uint?);
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_QueryT1Limit, Direct.REQUEST);
            ICmdWrapper pResult;
            var ret = _commandSender.SyncSendCmd(p, out pResult);
            if (ret.CommandState != CmdState.Success)
                return ret;
            var result = pResult.GetCmd() as IntelliSort_1_QueryT1Limit_Response;
            Debug.Assert(result != null);
            uLow = result.LowLimitation;
            uUp = result.UpLimitation;
            return ret;
        }

        /// <summary>
        /// Returns the amplitude as float?, which stays null on a failed send.
        /// </summary>
        public CmdResult QueryAmplitude(out float? resultValue)
        {
            resultValue = null;
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_QueryAmplitude, Direct.REQUEST);
            ICmdWrapper pResult;
            var ret = _commandSender.SyncSendCmd(p, out pResult);
            if (ret.CommandState != CmdState.Success)
                return ret;
            var result = pResult.GetCmd() as IntelliSort_1_QueryAmplitude_Response;
            Debug.Assert(result != null);
            resultValue = result.Amplitude;
            return ret;
        }

        /// <summary>
        /// Frequency goes through Convert.ToInt32. That call throws OverflowException for values
        /// outside int range. If Frequency is floating point, it rounds to nearest with ties to
        /// even, so 2.5 becomes 2.
        /// </summary>
        public CmdResult QueryFrequency(out int? resultValue)
        {
            resultValue = null;
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_QueryFrequency, Direct.REQUEST);
            ICmdWrapper pResult;
            var ret = _commandSender.SyncSendCmd(p, out pResult);
            if (ret.CommandState != CmdState.Success)
                return ret;
            var result = pResult.GetCmd() as IntelliSort_1_QueryFrequency_Response;
            Debug.Assert(result != null);
            resultValue = Convert.ToInt32(result.Frequency);
            return ret;
        }

        /// <summary>
        /// Start and stop of debug state are separate payload-free commands. Nothing here tracks
        /// whether debug state is currently active.
        /// </summary>
        public CmdResult StartDebugState()
        {
            var p = _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_StartDebugState,
                Direct.REQUEST);
            var result = _commandSender.SyncSendCmd(p);
            return result;
        }

        public CmdResult StopDebugState()
        {
            var p = _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_StopDebugState,
                Direct.REQUEST);
            var result = _commandSender.SyncSendCmd(p);
            return result;
        }

        /// <summary>
        /// Frequency is sent as an unsigned integer, while QueryFrequency returns it converted to
        /// int.
        /// </summary>
        public CmdResult SetFrequency(uint fValue)
        {
            var p = _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_SetFrequency, Direct.REQUEST);
            var rawCmd = p.GetCmd() as IntelliSort_1_SetFrequency_Requset;
            Debug.Assert(rawCmd != null);
            rawCmd.Frequency = fValue;
            var result = _commandSender.SyncSendCmd(p);
            return result;
        }

        /// <summary>
        /// Amplitude is sent as a float, matching the type that QueryAmplitude returns.
        /// </summary>
        public CmdResult SetAmplitude(float fValue)
        {
            var p = _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_SetAmplitude,
                Direct.REQUEST);
            var rawCmd = p.GetCmd() as IntelliSort_1_SetAmplitude_Requset;
            Debug.Assert(rawCmd != null);
            rawCmd.Amplitude = fValue;
            var result = _commandSender.SyncSendCmd(p);
            return result;
        }

        public CmdResult SetStrobePhase(uint uiValue)
        {
            var p = _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_SetStrobePhase,
                Direct.REQUEST);
            var rawCmd = p.GetCmd() as IntelliSort_1_SetStrobePhase_Requset;
            Debug.Assert(rawCmd != null);
            rawCmd.StrobePhase = uiValue;
            var result = _commandSender.SyncSendCmd(p);
            return result;
        }

        /// <summary>
        /// The output is a plain uint, so a failed send leaves 0, which looks the same as a real
        /// phase of 0. Callers must check the returned CmdResult.
        /// </summary>
        public CmdResult QueryStrobePhase(out uint resultValue)
        {
            resultValue = 0;
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_QueryStrobePhase,
                    Direct.REQUEST);
            ICmdWrapper pResult;
            var ret = _commandSender.SyncSendCmd(p, out pResult);
            if (ret.CommandState != CmdState.Success)
                return ret;
            var result = pResult.GetCmd() as IntelliSort_1_QueryStrobePhase_Response;
            Debug.Assert(result != null);
            resultValue = result.StrobePhase;
            return ret;
        }

        /// <summary>
        /// Sets the strobe phase width. It is read back through a different command,
        /// GetStrobeLEDWidth.
        /// </summary>
        public CmdResult SetStrobePhaseWidth(uint uiValue)
        {
            var p = _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_SetStrobePhaseWidth,
                Direct.REQUEST);
            var rawCmd = p.GetCmd() as IntelliSort_1_SetStrobePhaseWidth_Requset;
            Debug.Assert(rawCmd != null);
            rawCmd.PhaseWidth = uiValue;
            var result = _commandSender.SyncSendCmd(p);
            return result;
        }

        /// <summary>
        /// Valid is true only when IsValid equals exactly 1, so a value of 2 gives false; this is
        /// stricter than the nonzero test in GetT1SD. DropDelay and RawDropDelay are copied
        /// whatever Valid is, and resultValue stays null on a failed send.
        /// </summary>
        public CmdResult QueryDropDelay(out QueryDropDelayParameters resultValue)
        {
            resultValue = null;
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_QueryDropDelay, Direct.REQUEST);
            ICmdWrapper pResult;
            var ret = _commandSender.SyncSendCmd(p, out pResult);
            if (ret.CommandState != CmdState.Success)
                return ret;
            var result = pResult.GetCmd() as IntelliSort_1_QueryDropDelay_Response;
            Debug.Assert(result != null);
            resultValue = new QueryDropDelayParameters
            {
                Valid = result.IsValid == 1, DropDelay = result.DropDelay, RawDropDelay = result.RawDropDelay
            };
            return ret;
        }

        /// <summary>
        /// The new drop delay is sent as a float. QueryDropDelay returns it together with a raw
        /// value and a validity flag.
        /// </summary>
        public CmdResult SetDropDelay(float fDropDelay)
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_SetDropDelay,
                    Direct.REQUEST);
            var rawCmd = p.GetCmd() as IntelliSort_1_SetDropDelay_Requset;
            Debug.Assert(rawCmd != null);
            rawCmd.DropDelay = fDropDelay;
            var result = _commandSender.SyncSendCmd(p);
            return result;
        }

        /// <summary>
        /// The blocking forms of the start and stop procedure commands below wait for the sender's
        /// result. Their callback overloads further down use the same command ids.
        /// </summary>
        public CmdResult StopIntellisortCalibration()
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_StopIntellisortCalibration,
                    Direct.REQUEST);
            var ret = _commandSender.SyncSendCmd(p);
            return ret;
        }

        /// <summary>
        /// Payload-free stop command; its blocking form returns the sender's CmdResult unchanged.
        /// </summary>
        public CmdResult StopMaintain()
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_StopMaintain,
                    Direct.REQUEST);
            var ret = _commandSender.SyncSendCmd(p);
            return ret;
        }

        /// <summary>
        /// Payload-free start command, sent synchronously with only the command id.
        /// </summary>
        public CmdResult StartMaintain()
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_StartMaintain,
                    Direct.REQUEST);
            var ret = _commandSender.SyncSendCmd(p);
            return ret;
        }

        /// <summary>
        /// Manual variant of the start command, with its own command id and no payload.
        /// </summary>
        public CmdResult StartMaintainManually()
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_StartMaintainManually,
                    Direct.REQUEST);
            var ret = _commandSender.SyncSendCmd(p);
            return ret;
        }

        /// <summary>
        /// Starts drop delay calibration synchronously; any calibration values are read later
        /// through QueryDropDelay.
        /// </summary>
        public CmdResult StartDropDelayCalibration()
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_StartDropDelayCalibration,
                    Direct.REQUEST);
            var ret = _commandSender.SyncSendCmd(p);
            return ret;
        }

        /// <summary>
        /// Blocking form of the droplet optimization start; its callback overload follows.
        /// </summary>
        public CmdResult StartOptimizeDroplet()
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_StartOptimizeDroplet,
                    Direct.REQUEST);
            var ret = _commandSender.SyncSendCmd(p);
            return ret;
        }

        /// <summary>
        /// Returns right away; the CmdResult is delivered through callback by AsyncSendCmd. No
        /// response payload is read, so the CmdResult is all the caller receives.
        /// </summary>
        public void StartOptimizeDroplet(Action<CmdResult> callback)
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_StartOptimizeDroplet,
                    Direct.REQUEST);
            _commandSender.AsyncSendCmd(p, callback);
        }

        /// <summary>
        /// Callback form of StartDropDelayCalibration, with the same command id and no payload.
        /// </summary>
        public void StartDropDelayCalibration(Action<CmdResult> callback)
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_StartDropDelayCalibration,
                    Direct.REQUEST);
            _commandSender.AsyncSendCmd(p, callback);
        }

        /// <summary>
        /// Callback form of StartMaintain, handing the built wrapper to AsyncSendCmd.
        /// </summary>
        public void StartMaintain(Action<CmdResult> callback)
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_StartMaintain,
                    Direct.REQUEST);
            _commandSender.AsyncSendCmd(p, callback);
        }

        /// <summary>
        /// Callback form of StartMaintainManually, with no payload and no return value.
        /// </summary>
        public void StartMaintainManually(Action<CmdResult> callback)
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_StartMaintainManually,
                    Direct.REQUEST);
            _commandSender.AsyncSendCmd(p, callback);
        }

        /// <summary>
        /// Callback form of StopMaintain; completion arrives only through callback.
        /// </summary>
        public void StopMaintain(Action<CmdResult> callback)
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_StopMaintain,
                    Direct.REQUEST);
            _commandSender.AsyncSendCmd(p, callback);
        }

        /// <summary>
        /// Callback form of StopIntellisortCalibration, built the same way as its blocking
        /// overload.
        /// </summary>
        public void StopIntellisortCalibration(Action<CmdResult> callback)
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_StopIntellisortCalibration,
                    Direct.REQUEST);
            _commandSender.AsyncSendCmd(p, callback);
        }

        /// <summary>
        /// The list is a positional record. Index 0 is FrequencyMin, 1 is FrequencyMax, and so on
        /// up to 14, which is LEDDeathRegion. Fields that read like switches or checks, such as
        /// ErrorEstimateEnable or CheckSymmetry, still take float values from the list.
        /// </summary>
        public CmdResult SetIntellisortConfiguration(List<float> listValues)
        {
            // The count check runs before any wrapper is built, so a wrong-sized list sends
            // nothing. For example, 14 values throw ArgumentException, and a null list throws
            // NullReferenceException on Count.
            if (listValues.Count != 15)
                throw new ArgumentException("Need listValues to contain 15 parameters.");
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_SetIntellisortParameter,
                    Direct.REQUEST);
            var rawCmd = p.GetCmd() as IntelliSort_1_SetIntellisortParameter_Requset;
            Debug.Assert(rawCmd != null);
            // The order of these assignments must match the index layout described above.
            // Inserting or reordering an entry shifts every later field.
            rawCmd.FrequencyMin = listValues[0];
            rawCmd.FrequencyMax = listValues[1];
            rawCmd.FrequencyStep = listValues[2];
            rawCmd.AmplitudePerLow = listValues[3];
            rawCmd.AmplitudePerHigh = listValues[4];
            rawCmd.AmplitudePerStep = listValues[5];
            rawCmd.ChargePhasOffset = listValues[6];
            rawCmd.ErrorEstimateEnable = listValues[7];
            rawCmd.MaxVelocity = listValues[8];
            rawCmd.MonitorTime = listValues[9];
            rawCmd.SlopeErrorEstimateModel = listValues[10];
            rawCmd.InterceptErrorEstimateModel = listValues[11];
            rawCmd.CheckSatellites = listValues[12];
            rawCmd.CheckSymmetry = listValues[13];
            rawCmd.LEDDeathRegion = listValues[14];
            var result = _commandSender.SyncSendCmd(p);
            return result;
        }

        /// <summary>
        /// Returns the LED width as uint?, which stays null on a failed send.
        /// </summary>
        public CmdResult GetStrobeLEDWidth(out uint? resultValue)
        {
            resultValue = default(uint?);
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_GetStrobeLEDWidth,
                    Direct.REQUEST);
            ICmdWrapper pResult;
            var ret = _commandSender.SyncSendCmd(p, out pResult);
            if (ret.CommandState != CmdState.Success)
                return ret;
            var result = pResult.GetCmd() as IntelliSort_1_GetStrobeLEDWidth_Response;
            Debug.Assert(result != null);
            resultValue = result.LEDWidth;
            return ret;
        }

        /// <summary>
        /// Only a callback form exists for this command; the result arrives through callback.
        /// </summary>
        public void SetupMaintain(Action<CmdResult> callback)
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_SetupMaintain,
                    Direct.REQUEST);
            _commandSender.AsyncSendCmd(p, callback);
        }

        /// <summary>
        /// Sends the validity flag together with T1, its SD, and the two baseline values in one
        /// request.
        /// </summary>
        public CmdResult SetT1InfoValid(bool isValid, float t1, float sd, float sheathTemperatureBase,
            float solPressureBase)
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_SetT1InfoValid,
                    Direct.REQUEST);

            var raw = p.GetCmd() as IntelliSort_1_SetT1InfoValid_Request;

            Debug.Assert(raw != null);

            raw.IsValid = isValid;
            raw.T1 = t1;
            raw.SD = sd;
            raw.SheathTemperatureBase = sheathTemperatureBase;
            raw.SOLPressureBase = solPressureBase;
            
            var result = _commandSender.SyncSendCmd(p);
            return result;
        }

        /// <summary>
        /// The outputs are non-nullable, so a failed send leaves false and 0 values. Callers cannot
        /// tell these from real device values without checking the returned CmdResult.
        /// </summary>
        public CmdResult GetT1InfoValid(out bool isValid, out float t1, out float sd, out float sheathTemperatureBase,
            out float solPressureBase)
        {
            isValid = default;
            t1 = default;
            sd = default;
            sheathTemperatureBase = default;
            solPressureBase = default;
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_GetT1InfoValid,
                    Direct.REQUEST);
            ICmdWrapper pResult;
            var ret = _commandSender.SyncSendCmd(p, out pResult);
            if (ret.CommandState != CmdState.Success)
                return ret;

            var raw = pResult.GetCmd() as IntelliSort_1_GetT1InfoValid_Response;
            Debug.Assert(raw != null);

            isValid = raw.IsValid;
            t1 = raw.T1;
            sd = raw.SD;
            sheathTemperatureBase = raw.SheathTemperatureBase;
            solPressureBase = raw.SOLPressureBase;
            
            return ret;
        }

        /// <summary>
        /// The byte is forwarded unchanged; GetSkipLEDAndOrificeChecking reads the setting back.
        /// </summary>
        public CmdResult SetSkipLEDAndOrificeChecking(byte isOnOff)
        {
            var p =
                _sortCmdFactory.BuildCmdWrapper(IntellisortProtocol.CMDIntellisort_1_SetSkipLEDAndOrificeChecking,
                    Direct.REQUEST);

            var raw = p.GetCmd() as IntelliSort_1_SetSkipLEDAndOrificeChecking_Request;
            Debug.Assert(raw != null);

            raw.IsOnOff = isOnOff;
           
            var result = _commandSender.SyncSendCmd(p);
            return result;
        }

        /// <summary>
        /// State works in both directions. The caller's value goes out in the request, and on
        /// success it is replaced by the state the device returns. For example, sending 1 and
        /// receiving 3 leaves state at 3. On a failed send, state keeps the caller's original
        /// value.
        /// </summary>
        public CmdResult UpdateDropDelayState(ref byte state)
        {
            var p = _sortCmdFactory.BuildCmdWrapper(
                IntellisortProtocol.CMDIntellisort_1_UpdateDropDelayState,
                Direct.REQUEST);

            var req = p.GetCmd() as IntelliSort_1_UpdateDropDelayState_Request;
            Debug.Assert(req != null);

            req.State = state;

            var ret = _commandSender.SyncSendCmd(p, out var response);
            if (ret.CommandState != CmdState.Success)
                return ret;

            var raw = response.GetCmd() as IntelliSort_1_UpdateDropDelayState_Response;
            Debug.Assert(raw != null);

            state = raw.State;

            return ret;
        }

        /// <summary>
        /// State starts at 0 and is overwritten only on success, so a failure and a real state of 0
        /// look the same unless the CmdResult is checked.
        /// </summary>
        public CmdResult GetSkipLEDAndOrificeChecking(out byte state)
        {
            state = 0;
            var p = _sortCmdFactory.BuildCmdWrapper(
                IntellisortProtocol.CMDIntellisort_1_GetSkipLEDAndOrificeChecking,
                Direct.REQUEST);

            var ret = _commandSender.SyncSendCmd(p, out var response);
            if (ret.CommandState != CmdState.Success)
                return ret;

            var raw = response.GetCmd() as IntelliSort_1_GetSkipLEDAndOrificeChecking_Response;
            Debug.Assert(raw != null);

            state = raw.State;

            return ret;
        }
        #endregion
    }
}
