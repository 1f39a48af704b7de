/*
 * Wraps the sorter's delay, threshold, channel-map, temperature, charge-phase, defanning and
 * charge-voltage commands as synchronous calls on CommandDriver. Each command-sending method asks
 * _sortCmdFactory for a command wrapper by protocol id, fills the typed request inside it, and
 * hands it to _commandSender.SyncSendCmd, returning that CmdResult. Getters use the overload that
 * also yields a feedback wrapper; when the state is not Success they return early with their out
 * values still null, otherwise they read the typed response. Several pairs share one command and
 * differ only in scaling, raw register value versus percentage or rounded voltage. GetDefanning
 * and SetDefanning each send the defanning-reduction command first and stop if it fails.
 */
using CommunicationAPI.Log;
using Kernel.Interface.Protocol;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Protocol_CSharp.ProtocolStruct;
using static Protocol_CSharp.ProtocolStruct.SideStreamProtocol;
using static Protocol_CSharp.ProtocolStruct.ParameterProtocol;
using CommunicationAPI.Errors;


namespace CommunicationAPI
{
    internal partial class CommandDriver : ICommandDriver
    {
        // sets time delay of specific channel.
        public CmdResult SetDelay(int channelId, int value)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ParameterProtocol.CMDParameter_1_SetDelay);
            // The cast depends on the factory returning the request type matching the protocol id;
            // Debug.Assert only checks this in debug builds, so in release a mismatch gives null
            // and the next field assignment throws NullReferenceException.
            var setDelayCmd = cmdWrapper.GetCmd() as Parameter_1_SetDelay_Requset;
            Debug.Assert(setDelayCmd != null);
            setDelayCmd.ADID = channelId;
            setDelayCmd.Delay = value;
            // No range check is done here; channelId and value are sent exactly as given.
            var setDelayResult = _commandSender.SyncSendCmd(cmdWrapper);

            return setDelayResult;
        }

        // Sets the delay value of multi channe
        public CmdResult SetDelayList(Dictionary<int, int> idValuePair)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ParameterProtocol.CMDParameter_1_SetDelayList);
            var setDelaylisetDelayListCmdt = cmdWrapper.GetCmd() as Parameter_1_SetDelayList_Requset;
            Debug.Assert(setDelaylisetDelayListCmdt != null);

            // Entries are copied one by one into the request's DelayInfo; an empty dictionary
            // still sends the command, with no delay entries.
            foreach (var item in idValuePair)
            {
                setDelaylisetDelayListCmdt.DelayInfo.Add(item.Key, item.Value);
            }

            var result = _commandSender.SyncSendCmd(cmdWrapper);

            return result;
        }

        // Sets the adding (deleting) time delta for specific channels
        public CmdResult SetDeltaList(Dictionary<int, int> idValuePair)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ParameterProtocol.CMDParameter_1_SetDeltaList);
            var setDeltaCmd = cmdWrapper.GetCmd() as Parameter_1_SetDeltaList_Requset;
            Debug.Assert(setDeltaCmd != null);

            foreach (var item in idValuePair)
            {
                // Same pattern as SetDelayList, but the values go into DeltaInfo of the delta-list
                // command.
                setDeltaCmd.DeltaInfo.Add(item.Key, item.Value);
            }

            var setThresholdResult = _commandSender.SyncSendCmd(cmdWrapper);

            return setThresholdResult;
        }

        // Sets the threshold values of the specific sorting channels
        public CmdResult SetThreshold(int majorChannelId, int majorMode, int majorThreshold,
            int minorChannelId, int minorMode, int minorThreshold, int logic)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ParameterProtocol.CMDParameter_1_SetThreshold);
            var setThresholdCmd = cmdWrapper.GetCmd() as Parameter_1_SetThreshold_Requset;
            Debug.Assert(setThresholdCmd != null);
            // The major and minor channel, mode and threshold, plus the logic value, are copied
            // field for field into one request and sent as a single command, unvalidated.
            setThresholdCmd.MajorADId = majorChannelId;
            setThresholdCmd.MajorMode = majorMode;
            setThresholdCmd.MajorThreshold = majorThreshold;
            setThresholdCmd.MinorADId = minorChannelId;
            setThresholdCmd.MinorMode = minorMode;
            setThresholdCmd.MinorThreshold = minorThreshold;
            setThresholdCmd.Logic = logic;

            var setThresholdResult = _commandSender.SyncSendCmd(cmdWrapper);

            return setThresholdResult;
        }

        /// <summary>
        /// Reads the per-channel delays reported by the device into the caller's dictionary.
        /// getResult must not already hold any returned key, because Dictionary.Add throws
        /// ArgumentException on a duplicate; on a failed send the dictionary is left untouched.
        /// </summary>
        public CmdResult GetActualDelay(Dictionary<int, int> getResult)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ParameterProtocol.CMDParameter_1_GetActualDelay);
            var result = _commandSender.SyncSendCmd(cmdWrapper, out var cmdWrapperFeedback);
            if (result.CommandState != CmdState.Success) return result;
            var feedbackCmd = cmdWrapperFeedback.GetCmd() as Parameter_1_GetActualDelay_Response;
            Debug.Assert(feedbackCmd != null);

            // Entries are appended to getResult, not replacing its existing contents.
            foreach (var item in feedbackCmd.DelayInfo)
            {
                getResult.Add(item.Key, item.Value);
            }

            return result;
        }


        // Sets pairs of sorting(waveform select) and detection(A/D) channel
        public CmdResult SetChannelMap(List<int> listChannelId, List<int> listADid, List<int> listDAid)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ParameterProtocol.CMDParameter_1_SetChannelMap);
            var setChannelMapCmd = cmdWrapper.GetCmd() as Parameter_1_SetChannelMap_Requset;
            Debug.Assert(setChannelMapCmd != null);

            // All three lists must have the same length because entry i of each forms one mapping;
            // on a mismatch the method returns CommandFormatError with InvalidParametersValueError
            // and nothing is sent, even though the wrapper was already built.
            if (listChannelId.Count != listADid.Count ||
                listChannelId.Count != listDAid.Count)
            {
                var results = new CmdResult
                {
                    CommandState = CmdState.CommandFormatError,
                };
                results.Errors.Add(CytExpertErrors.InvalidParametersValueError);
                return results;
            }

            // Example: channel ids [1,2], AD ids [10,11], DA ids [20,21] give two entries,
            // (1,10,20) and (2,11,20+1=21).
            for (var i = 0; i < listChannelId.Count; i++)
            {
                setChannelMapCmd.ChannelInfo.Add(new Channel_AD_DA
                {
                    ChannelID = listChannelId[i],
                    ADID = listADid[i],
                    DAID = listDAid[i]
                });
            }

            var setChannelMapResult = _commandSender.SyncSendCmd(cmdWrapper);

            return setChannelMapResult;
        }

        /// <summary>
        /// Sends enable unchanged in the Switch field; the meaning of each value is left to the
        /// device.
        /// </summary>
        public CmdResult SetTmpSwitch(uint enable)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ParameterProtocol.CMDParameter_1_SetTmpSwitch);
            var setTmpSwitchCmd = cmdWrapper.GetCmd() as Parameter_1_SetTmpSwitch_Requset;
            Debug.Assert(setTmpSwitchCmd != null);
            setTmpSwitchCmd.Switch = enable;

            var setTmpSwitchResult = _commandSender.SyncSendCmd(cmdWrapper);

            return setTmpSwitchResult;
        }

        public CmdResult GetTmpValue(out uint? temperature)
        {
            // Cleared first so that every early return leaves temperature null, never a stale
            // value.
            temperature = null;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ParameterProtocol.CMDParameter_1_GetTmpValue);
            var result = _commandSender.SyncSendCmd(cmdWrapper, out var cmdWrapperFeedback);
            if (result.CommandState != CmdState.Success) return result;
            var feedbackCmd = cmdWrapperFeedback.GetCmd() as Parameter_1_GetTmpValue_Response;
            Debug.Assert(feedbackCmd != null);
            temperature = feedbackCmd.Temperature;

            return result;
        }

        /// <summary>
        /// Returns the charge phase reported by the device; uChargePhase stays null unless the send
        /// succeeds.
        /// </summary>
        public CmdResult GetChargePhase(out uint? uChargePhase)
        {
            uChargePhase = null;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_GetChargePhase);
            var getCmdResult = _commandSender.SyncSendCmd(cmdWrapper, out var cmdWrapperFeedback);
            if (getCmdResult.CommandState != CmdState.Success) return getCmdResult;
            var feedbackCmd = cmdWrapperFeedback.GetCmd() as SideStream_1_GetChargePhase_Response;
            Debug.Assert(feedbackCmd != null);
            uChargePhase = feedbackCmd.ChargePhase;

            return getCmdResult;
        }

        public CmdResult SetChargePhase(uint uChargePhase)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_SetChargePhase);
            var setChargePhaseCmd = cmdWrapper.GetCmd() as SideStream_1_SetChargePhase_Request;
            Debug.Assert(setChargePhaseCmd != null);
            setChargePhaseCmd.ChargePhase = uChargePhase;

            var setCmdResult = _commandSender.SyncSendCmd(cmdWrapper);

            return setCmdResult;
        }

        /// <summary>
        /// Differs from SetChargePhase only in the command id; the same ChargePhase field carries
        /// the value.
        /// </summary>
        public CmdResult SetDefaultChargePhase(uint uChargePhase)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_SetDefaultChargePhase);
            var setCmd = cmdWrapper.GetCmd() as SideStream_1_SetDefaultChargePhase_Request;
            Debug.Assert(setCmd != null);
            setCmd.ChargePhase = uChargePhase;

            var setCmdResult = _commandSender.SyncSendCmd(cmdWrapper);

            return setCmdResult;
        }

        /// <summary>
        /// Returns the raw PhaseWidth register from the same command GetChargePhaseWidth uses, with
        /// no scaling.
        /// </summary>
        public CmdResult GetChargePhaseWidthRegValue(out uint? uChargePhaseWidthRegValue)
        {
            uChargePhaseWidthRegValue = null;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_GetChargePhaseWidth);
            var getCmdResult = _commandSender.SyncSendCmd(cmdWrapper, out var cmdWrapperFeedback);
            if (getCmdResult.CommandState != CmdState.Success) return getCmdResult;
            var feedbackCmd = cmdWrapperFeedback.GetCmd() as SideStream_1_GetChargePhaseWidth_Response;
            Debug.Assert(feedbackCmd != null);
            uChargePhaseWidthRegValue = feedbackCmd.PhaseWidth;

            return getCmdResult;
        }

        public CmdResult GetChargePhaseWidth(out uint? uChargePhaseWidth)
        {
            uChargePhaseWidth = null;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_GetChargePhaseWidth);
            var getCmdResult = _commandSender.SyncSendCmd(cmdWrapper, out var cmdWrapperFeedback);
            if (getCmdResult.CommandState != CmdState.Success) return getCmdResult;
            var feedbackCmd = cmdWrapperFeedback.GetCmd() as SideStream_1_GetChargePhaseWidth_Response;
            Debug.Assert(feedbackCmd != null);
            // Scales the register to a percentage of MAX_CHARGE_WIDTH_VALUE using integer
            // division, so the result is truncated toward zero: a register of exactly half the
            // maximum reads as 50.
            uChargePhaseWidth = feedbackCmd.PhaseWidth * 100 / MAX_CHARGE_WIDTH_VALUE;

            return getCmdResult;
        }

        /// <summary>
        /// Writes PhaseWidth as a raw register value, bypassing the percentage scaling done by
        /// SetChargePhaseWidth.
        /// </summary>
        public CmdResult SetChargePhaseWidthRegValue(uint uChargePhaseWidthRegValue)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_SetChargePhaseWidth);
            var setCmd = cmdWrapper.GetCmd() as SideStream_1_SetChargePhaseWidth_Request;
            Debug.Assert(setCmd != null);
            setCmd.PhaseWidth = uChargePhaseWidthRegValue;
            var getCmdResult = _commandSender.SyncSendCmd(cmdWrapper);

            return getCmdResult;
        }

        public CmdResult SetChargePhaseWidth(uint uChargePhaseWidth)
        {
            // Converts a percentage to a register value: p% becomes p * MAX_CHARGE_WIDTH_VALUE /
            // 100, truncated. Because this and GetChargePhaseWidth both truncate, reading back can
            // return one less than the percentage written when p * MAX_CHARGE_WIDTH_VALUE is not a
            // multiple of 100.
            var param = uChargePhaseWidth * MAX_CHARGE_WIDTH_VALUE / 100;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_SetChargePhaseWidth);
            var setCmd = cmdWrapper.GetCmd() as SideStream_1_SetChargePhaseWidth_Request;
            Debug.Assert(setCmd != null);
            setCmd.PhaseWidth = param;

            var setCmdResult = _commandSender.SyncSendCmd(cmdWrapper);

            return setCmdResult;
        }

        public CmdResult GetDefanningReduction(out float? fDefanningReduction)
        {
            fDefanningReduction = null;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_GetDefanningReduction);
            var getCmdResult = _commandSender.SyncSendCmd(cmdWrapper, out var cmdWrapperFeedback);
            if (getCmdResult.CommandState != CmdState.Success) return getCmdResult;
            var feedbackCmd = cmdWrapperFeedback.GetCmd() as SideStream_1_GetDefanningReduction_Response;
            Debug.Assert(feedbackCmd != null);
            // The reduction is passed through as reported; GetDefanning uses it as the base of the
            // exponent when it converts registers.
            fDefanningReduction = feedbackCmd.DefanningReduction;

            return getCmdResult;
        }

        public CmdResult SetDefanningReduction(float fDefanningReduction)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_SetDefanningReduction);
            var setCmd = cmdWrapper.GetCmd() as SideStream_1_SetDefanningReduction_Request;
            Debug.Assert(setCmd != null);
            // The reduction goes out in the request's Decay field.
            setCmd.Decay = fDefanningReduction;

            var setCmdResult = _commandSender.SyncSendCmd(cmdWrapper);

            return setCmdResult;
        }

        /// <summary>
        /// 根据寄存器值输出Defanning大小
        /// </summary>
        /// <param name="defanningRegList">Defanning寄存器的值序列</param>
        /// <param name="fReduction">Defanning倍数</param>
        /// <param name="fDefanning">Defanning</param>
        /// <returns></returns>
        private bool CalculateDefanning(List<int> defanningRegList, float fReduction, out float fDefanning)
        {
            if (defanningRegList == null)
            {
                fDefanning = 0.0f;
                return false;
            }

            // The list must hold exactly DEFANNING_DROP_NUMBER registers, one per index of the
            // loop below; any other count, like null, yields false and 0.
            if (defanningRegList.Count != DEFANNING_DROP_NUMBER)
            {
                fDefanning = 0.0f;
                return false;
            }

            var fSumDefanning = 0.0;
            var iCounter = 0;
            // The index runs from 1 so the first register is scaled by 1 raised to the exponent,
            // which is 1; index i uses register i - 1.
            for (var i = 1; i <= DEFANNING_DROP_NUMBER; ++i)
            {
                // The exponent does not depend on i; it is DEFANNING_RATIO_FACTOR times the
                // natural log of the reduction. With a reduction of 1 the log is 0, every power is
                // 1, and each term is simply register / DEFANNING_REG_MAX.
                var fExponent = DEFANNING_RATIO_FACTOR * Math.Log(fReduction);
                var fCalValue = (defanningRegList[i - 1] * Math.Pow(i, fExponent)) / DEFANNING_REG_MAX;
                // Only terms in [0, 1] are averaged; negative registers, terms above 1 and NaN
                // terms, which fail both comparisons, are skipped and do not count toward the
                // divisor.
                if (0 <= fCalValue && fCalValue <= 1)
                {
                    fSumDefanning += fCalValue;
                    ++iCounter;
                }
            }

            // When every term was rejected there is nothing to average, so false is returned
            // instead of dividing by zero.
            if (0 == iCounter)
            {
                fDefanning = 0.0f;
                return false;
            }
            // The result is the mean of the accepted terms: accepted terms 0.2 and 0.4 give 0.3,
            // whatever the number of rejected ones.
            fDefanning = (float)(fSumDefanning / iCounter);

            return true;
        }

        /// <summary>
        /// Reads the defanning value in two commands: the reduction first, because
        /// CalculateDefanning needs it for the exponent, then the register array. Any failed send
        /// returns that result with fDefanning null; a missing reduction or registers that cannot
        /// be converted throw ArgumentException instead.
        /// </summary>
        public CmdResult GetDefanning(out float? fDefanning)
        {
            // Read Defanning Reduction
            CmdResult getCmdResult;
            fDefanning = null;

            getCmdResult = GetDefanningReduction(out var fDefanningReduction);
            if (getCmdResult.CommandState != CmdState.Success) return getCmdResult;

            if (fDefanningReduction == null) throw new ArgumentException("GetDefanning function has no return value.");
            var fReduction = (float)fDefanningReduction;

            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_GetDefanning);
            getCmdResult = _commandSender.SyncSendCmd(cmdWrapper, out var cmdWrapperFeedback);
            if (getCmdResult.CommandState != CmdState.Success) return getCmdResult;

            var feedbackCmd = cmdWrapperFeedback.GetCmd() as SideStream_1_GetDefanning_Response;
            Debug.Assert(feedbackCmd != null);
            var defanningRegLst = new List<int>();
            // The response registers are copied into a List because CalculateDefanning takes a
            // List<int>.
            defanningRegLst.AddRange(feedbackCmd.Register);

            var bResult = CalculateDefanning(defanningRegLst, fReduction, out var resultDefanning);
            // This throws when the register count differs from DEFANNING_DROP_NUMBER or no term
            // lies in [0, 1].
            if (!bResult) throw new ArgumentException("The output parameter of the GetDefanning function is invalid.");
            fDefanning = resultDefanning;

            return getCmdResult;
        }

        /// <summary>
        /// Returns the device's cached defanning value directly as a float, with none of the
        /// register conversion GetDefanning does.
        /// </summary>
        public CmdResult GetCachedDefanning(out float? fDefanning)
        {
            fDefanning = null;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_GetCachedDefanning);
            var getCmdResult = _commandSender.SyncSendCmd(cmdWrapper, out var cmdWrapperFeedback);
            if (getCmdResult.CommandState != CmdState.Success) return getCmdResult;
            var feedbackCmd = cmdWrapperFeedback.GetCmd() as SideStream_1_GetCachedDefanning_Response;
            Debug.Assert(feedbackCmd != null);
            fDefanning = feedbackCmd.CachedDefanning;

            return getCmdResult;
        }

        /// <summary>
        /// Writes fDecay as the reduction first and sends the registers only if that succeeds; if
        /// the register command then fails, the new reduction stays written.
        /// </summary>
        public CmdResult SetDefanning(float fDefanning, float fDecay)
        {
            var getCmdResult = SetDefanningReduction(fDecay);
            if (getCmdResult.CommandState != CmdState.Success) return getCmdResult;

            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_SetDefanning);
            var setCmd = cmdWrapper.GetCmd() as SideStream_1_SetDefanning_Request;
            Debug.Assert(setCmd != null);
            // The registers are derived from both the target defanning and fDecay, the same decay
            // just sent to the device.
            var register = CalDefanningRegisterValues(fDefanning, fDecay);
            setCmd.Register = register.ToArray();
            var setResult = _commandSender.SyncSendCmd(cmdWrapper);

            return setResult;
        }

        /// <summary>
        /// Returns the raw charge-voltage register for the given direction, without the conversion
        /// done by GetChargeVoltage.
        /// </summary>
        public CmdResult GetChargeVoltageRegValue(int iDirection, out int? iChargeVoltageRegVal)
        {
            iChargeVoltageRegVal = null;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_GetChargeVoltage);
            var setChargeVoltageCmd = cmdWrapper.GetCmd() as SideStream_1_GetChargeVoltage_Request;
            Debug.Assert(setChargeVoltageCmd != null);
            setChargeVoltageCmd.Direction = iDirection;
            var getCmdResult = _commandSender.SyncSendCmd(cmdWrapper, out var cmdWrapperFeedback);
            if (getCmdResult.CommandState != CmdState.Success) return getCmdResult;
            var feedbackCmd = cmdWrapperFeedback.GetCmd() as SideStream_1_GetChargeVoltage_Response;
            Debug.Assert(feedbackCmd != null);
            iChargeVoltageRegVal = feedbackCmd.ChargeVoltage;

            return getCmdResult;
        }

        public CmdResult GetChargeVoltage(int iDirection, out int? iChargeVoltage)
        {
            iChargeVoltage = null;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_GetChargeVoltage);
            var setChargeVoltageCmd = cmdWrapper.GetCmd() as SideStream_1_GetChargeVoltage_Request;
            Debug.Assert(setChargeVoltageCmd != null);
            setChargeVoltageCmd.Direction = iDirection;
            var getCmdResult = _commandSender.SyncSendCmd(cmdWrapper, out var cmdWrapperFeedback);
            if (getCmdResult.CommandState != CmdState.Success) return getCmdResult;
            var feedbackCmd = cmdWrapperFeedback.GetCmd() as SideStream_1_GetChargeVoltage_Response;
            Debug.Assert(feedbackCmd != null);
            var iChargeVoltageReg = feedbackCmd.ChargeVoltage;
            // Converts the register to volts as reg * MAX_CHARGE_VOLT_VALUE / 8191, since (1 <<
            // 13) - 1 = 8191, so a register of 8191 maps to MAX_CHARGE_VOLT_VALUE and -8191 to its
            // negative.
            var fVoltage = iChargeVoltageReg * MAX_CHARGE_VOLT_VALUE * 1.0F / ((1 << 13) - 1);
            // Rounds half away from zero: 2.5 becomes 3, -2.5 becomes -3, and 0 goes through the
            // second branch as (int)(-0.5), which is 0.
            iChargeVoltage = fVoltage > 0 ? (int)(fVoltage + 0.5) : (int)(fVoltage - 0.5);

            return getCmdResult;
        }

        /// <summary>
        /// Same direction request and conversion as GetChargeVoltage, but sent with the
        /// cached-charge-voltage command.
        /// </summary>
        public CmdResult GetCachedChargeVoltage(int iDirection, out int? iChargeVoltage)
        {
            iChargeVoltage = null;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_GetCachedChargeVoltage);
            var setChargeVoltageCmd = cmdWrapper.GetCmd() as SideStream_1_GetCachedChargeVoltage_Request;
            Debug.Assert(setChargeVoltageCmd != null);
            setChargeVoltageCmd.Direction = iDirection;
            var getCmdResult = _commandSender.SyncSendCmd(cmdWrapper, out var cmdWrapperFeedback);
            if (getCmdResult.CommandState != CmdState.Success) return getCmdResult;
            var feedbackCmd = cmdWrapperFeedback.GetCmd() as SideStream_1_GetCachedChargeVoltage_Response;
            Debug.Assert(feedbackCmd != null);
            var iChargeVoltageReg = feedbackCmd.ChargeVoltage;
            var fVoltage = iChargeVoltageReg * MAX_CHARGE_VOLT_VALUE * 1.0F / ((1 << 13) - 1);
            iChargeVoltage = fVoltage > 0 ? (int)(fVoltage + 0.5) : (int)(fVoltage - 0.5);

            return getCmdResult;
        }

        /// <summary>
        /// Returns the cached register for the direction unconverted, paired with
        /// GetCachedChargeVoltage as raw versus volts.
        /// </summary>
        public CmdResult GetCachedRegisterChargeVoltage(int iDirection, out int? iChargeRegVoltage)
        {
            iChargeRegVoltage = null;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_GetCachedChargeVoltage);
            var setChargeVoltageCmd = cmdWrapper.GetCmd() as SideStream_1_GetCachedChargeVoltage_Request;
            Debug.Assert(setChargeVoltageCmd != null);
            setChargeVoltageCmd.Direction = iDirection;
            var getCmdResult = _commandSender.SyncSendCmd(cmdWrapper, out var cmdWrapperFeedback);
            if (getCmdResult.CommandState != CmdState.Success) return getCmdResult;
            var feedbackCmd = cmdWrapperFeedback.GetCmd() as SideStream_1_GetCachedChargeVoltage_Response;
            Debug.Assert(feedbackCmd != null);
            iChargeRegVoltage = feedbackCmd.ChargeVoltage;

            return getCmdResult;
        }

        /// <summary>
        /// Reads five charge voltages in one command and returns them in the tuple order L2, L1,
        /// waste, R1, R2, each passed through GetVoltValue.
        /// </summary>
        public CmdResult GetCalibrationingChargeVoltage(out Tuple<int?, int?, int?, int?, int?> voltages)
        {
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_GetCalibrationingChargeVoltage);
            var setChargeVoltageCmd = cmdWrapper.GetCmd() as SideStream_1_GetCalibrationingChargeVoltage_Request;
            // The request has no fields to set; it is only cast and checked before sending.
            Debug.Assert(setChargeVoltageCmd != null);
            var getCmdResult = _commandSender.SyncSendCmd(cmdWrapper, out var cmdWrapperFeedback);
            if (getCmdResult.CommandState != CmdState.Success)
            {
                // On failure the caller still gets a non-null tuple, with all five items null.
                voltages = new Tuple<int?, int?, int?, int?, int?>(null, null, null, null, null);
                return getCmdResult;
            }
            var feedbackCmd = cmdWrapperFeedback.GetCmd() as SideStream_1_GetCalibrationingChargeVoltage_Response;
            Debug.Assert(feedbackCmd != null);
            var l2 = GetVoltValue(feedbackCmd.L2ChargeVoltage);
            var l1 = GetVoltValue(feedbackCmd.L1ChargeVoltage);
            var waste = GetVoltValue(feedbackCmd.WasteChargeVoltage);
            var r1 = GetVoltValue(feedbackCmd.R1ChargeVoltage);
            var r2 = GetVoltValue(feedbackCmd.R2ChargeVoltage);
            voltages = new Tuple<int?, int?, int?, int?, int?>(l2, l1, waste, r1, r2);

            return getCmdResult;
        }

        /// <summary>
        /// Same shape as GetChargePhase, but reads the charge phase from the calibration command.
        /// </summary>
        public CmdResult GetSortCalibrationingChargePhase(out uint? uChargePhase)
        {
            uChargePhase = null;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_GetCalibrationingChargePhase);
            var getCmdResult = _commandSender.SyncSendCmd(cmdWrapper, out var cmdWrapperFeedback);
            if (getCmdResult.CommandState != CmdState.Success) return getCmdResult;
            var feedbackCmd = cmdWrapperFeedback.GetCmd() as SideStream_1_GetCalibrationingChargePhase_Response;
            Debug.Assert(feedbackCmd != null);
            uChargePhase = feedbackCmd.ChargePhase;

            return getCmdResult;
        }
    }
}
