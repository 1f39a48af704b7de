/*
 * Wraps the sorter's side-stream, charge-board and sort-run protocol commands behind simple
 * methods. Each method asks _sortCmdFactory for a command wrapper keyed by a protocol constant.
 * Where there are parameters, it casts the wrapper's payload to the matching request type and
 * fills it in. It then hands the wrapper to _commandSender, either synchronously, returning the
 * CmdResult, or asynchronously, passing the result to a callback. Synchronous reads copy response
 * fields into out parameters only when CommandState is Success; otherwise the out values keep
 * their initial null or zero. Charge-voltage helpers convert between volts and register counts
 * with the MAX_CHARGE_VOLT_* constants.
 */
using CommunicationAPI.Log;
using Kernel.Interface.Protocol;
using Protocol_CSharp.ProtocolStruct;
using static Protocol_CSharp.ProtocolStruct.SideStreamProtocol;
using static Protocol_CSharp.ProtocolStruct.SortProtocol;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;

namespace CommunicationAPI
{
    internal partial class CommandDriver : ICommandDriver
    {

        /// <summary>分选器校准，反调值</summary>
        public CmdResult GetSortCalibrationingDefanning(out float? uDefanning)
        {
            // Set before sending so the caller gets null, not a stale value, when the early return
            // on a failed send is taken.
            uDefanning = null;
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_GetCalibrationingDefanning);
            var result = _commandSender.SyncSendCmd(cmd, out var res);
            if (result.CommandState != CmdState.Success) return result;
            // The response is cast with "as" and checked only by Debug.Assert, which is active in
            // debug builds alone; in a release build a mismatched response reaches the next field
            // access as null.
            var t = res.GetCmd() as SideStream_1_GetCalibrationingDefanning_Response;
            Debug.Assert(t != null);
            uDefanning = t.Defanning;
            return result;
        }

        #region 驱动板 charge

        /// <summary>
        /// Converts a charge register count back to volts, rounding to the nearest whole volt. With
        /// the 0-8191 to 0-200 V scale the comment states, 4096 gives 4096*200/8191 ≈ 100.01, which
        /// becomes 100.
        /// </summary>
        private static int GetVoltValue(int regVal)
        {

            /*寄存器范围是0-8191，对应0-200V的范围
            寄存器对于的电压= 寄存器的值/8191*200*/
            float v = (regVal * MAX_CHARGE_VOLT_VALUE * 1.0f) / MAX_CHARGE_VOLT_REG_VALUE;
            // A cast to int truncates toward zero, so adding or subtracting 0.5 by sign rounds
            // halves away from zero: 2.5 becomes 3 and -2.5 becomes -3.
            int iV = v > 0 ? (int)(v + 0.5) : (int)(v - 0.5);//四舍五入
            return iV;
        }

        /// <summary>搜寻充电电压结果</summary>
        public CmdResult ReadSeekChargeVoltsResults(out List<int> lstRes)
        {
            // Stays null when the send fails, so callers must check the returned CmdResult before
            // using the list.
            lstRes = null;
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_ReadSeekChargeVoltsResults);
            var result = _commandSender.SyncSendCmd(cmd, out var res);
            if (result.CommandState != CmdState.Success) return result;
            var t = res.GetCmd() as SideStream_1_ReadSeekChargeVoltsResults_Response;
            Debug.Assert(t != null);

            // Flattens the response into 17 positional entries. Indices 0-4 are the charge volts
            // L2, L1, Waste, R1, R2. Indices 5-10 are the detector delays Gap, L2, L1, Waste, R1,
            // R2. Indices 11-16 are the max PD values in that same Gap-to-R2 order. Callers read
            // by index, so the order must not change.
            var list = new List<int>();
            list.Add(t.ChargeVolt_L2); list.Add(t.ChargeVolt_L1); list.Add(t.ChargeVolt_Waste); list.Add(t.ChargeVolt_R1); list.Add(t.ChargeVolt_R2);
            list.Add(t.DetectorDelay_Gap); list.Add(t.DetectorDelay_L2); list.Add(t.DetectorDelay_L1); list.Add(t.DetectorDelay_Waste); list.Add(t.DetectorDelay_R1); list.Add(t.DetectorDelay_R2);
            list.Add(t.MaxPDVal_Gap); list.Add(t.MaxPDVal_L2); list.Add(t.MaxPDVal_L1); list.Add(t.MaxPDVal_Waste); list.Add(t.MaxPDVal_R1); list.Add(t.MaxPDVal_R2);
            lstRes = list;
            return result;

        }

        /// <summary>设置板卡对应的充电电压的寄存器(寄存器的取值范围是是0-8191,对应的电压是0~200V)</summary>
        /// <param name="iChargeVoltageReg">寄存器的取值范围是是0-8191,对应的电压是0~200V</param>
        public CmdResult SetChargeVoltageRegValue(int iDirection, int iChargeVoltageReg)
        {
            // Sends the same command as SetChargeVoltage, but the caller's value goes out as a raw
            // register count with no conversion or range check here.
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_SetChargeVoltage);
            var cmdReq = cmd.GetCmd() as SideStream_1_SetChargeVoltage_Request;
            Debug.Assert(cmdReq != null);
            {
                cmdReq.Direction = iDirection;//充电板的板卡号
                cmdReq.ChargeVoltage = iChargeVoltageReg;//寄存器的值
            }
            // This overload of SyncSendCmd returns no response payload; success or failure is
            // carried only in the CmdResult.
            var result = _commandSender.SyncSendCmd(cmd);
            //指令执行结果
            return result;
        }

        /// <summary>通知下位机，仿真器收到的配置文件是哪一个(下位机内部展示结果也不一样)</summary>
        /// <param name="btCaseIndex">仿真器测试用例号(1-2)</param>
        public CmdResult SetSimulatorTestCase(byte btCaseIndex)
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_SetSimulatorTestCase);
            var cmdReq = cmd.GetCmd() as SideStream_1_SetSimulatorTestCase_Request;
            Debug.Assert(cmdReq != null);
            {
                // The byte is copied unchanged; the 1-2 range in the doc comment is not enforced
                // by this method.
                cmdReq.TestCaseIndex = btCaseIndex;
            }
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        /// <summary>设置板卡对应的充电电压的寄存器(寄存器的取值范围是是0-8191,对应的电压是0~200V)</summary>
        /// <param name="iChargeVoltage">0-200</param>
        public CmdResult SetChargeVoltage(int iDirection, int iChargeVoltage)
        {
            // Converts volts to a register count with integer arithmetic, multiplying before
            // dividing so precision is not lost early. With 200 V and 8191 counts, 100 V gives
            // 819100/200 = 4095, truncated from 4095.5. Dividing first would yield 100*40 = 4000.
            // The result is truncated, unlike the rounding in GetVoltValue.
            int iChargeVoltageReg = iChargeVoltage * MAX_CHARGE_VOLT_REG_VALUE / MAX_CHARGE_VOLT_VALUE;

            // Uses the same protocol command and request fields as SetChargeVoltageRegValue; only
            // the unit of the input differs.
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_SetChargeVoltage);
            var cmdReq = cmd.GetCmd() as SideStream_1_SetChargeVoltage_Request;
            Debug.Assert(cmdReq != null);
            {
                cmdReq.Direction = iDirection;//充电板的板卡号
                cmdReq.ChargeVoltage = iChargeVoltageReg;//寄存器的值
            }
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        #endregion

        #region 侧流命令


        /// <summary>开始侧流校准</summary>
        public void StartSideStreamCalibration(Action<CmdResult> callback)
        {
            // Returns immediately; the outcome arrives later through the callback supplied to
            // AsyncSendCmd.
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_StartSideStreamCalibration);
            _commandSender.AsyncSendCmd(cmd, callback);
        }

        /// <summary>停止侧流校准</summary>
        public void StopSideStreamCalibration(Action<CmdResult> callback)
        {
            // Asynchronous counterpart of the calibration start; it carries no payload.
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_StopSideStreamCalibration);
            _commandSender.AsyncSendCmd(cmd, callback);
        }


        /// <summary>开始侧流监控</summary>
        public void StartSideStreamMonitor(bool maintainOn, Action<CmdResult> callback)
        {
            // Asynchronous twin of the synchronous StartSideStreamMonitor overload below; both
            // send the StartSortMonitor command with the same payload.
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_StartSortMonitor);
            var cmdReq = cmd.GetCmd() as SideStream_1_StartSortMonitor_Request;
            Debug.Assert(cmdReq != null);
            {
                // The protocol field is a byte, so the flag is encoded as 1 for true and 0 for
                // false.
                cmdReq.MaintainOn = (byte)(maintainOn ? 1 : 0);
            }
            _commandSender.AsyncSendCmd(cmd, callback);
        }



        /// <summary>计数探测器延时(delay)</summary>
        public void StartCountDetectorDelay(byte btStreamIndex, ushort uDropsCount, Action<CmdResult> callback)
        {
            // The stream index and drop count are passed straight into the request, and the result
            // comes back through the callback.
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_StartCountDetectorDelay);
            var cmdReq = cmd.GetCmd() as SideStream_1_StartCountDetectorDelay_Request;
            Debug.Assert(cmdReq != null);
            {
                cmdReq.StreamIndex = btStreamIndex;//侧流号
                cmdReq.DropsCount = uDropsCount;//液滴数量
            }
            _commandSender.AsyncSendCmd(cmd, callback);
        }


        /// <summary>开始侧流调参</summary>
        public CmdResult StartSideStreamMonitor(bool maintainOn)
        {
            // Synchronous overload: it blocks until SyncSendCmd returns and hands the CmdResult to
            // the caller instead of a callback.
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_StartSortMonitor);
            var cmdReq = cmd.GetCmd() as SideStream_1_StartSortMonitor_Request;
            Debug.Assert(cmdReq != null);
            {
                cmdReq.MaintainOn = (byte)(maintainOn ? 1 : 0);
            }
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        /// <summary>停止侧流调参</summary>
        public void StopSideStreamMonitor(Action<CmdResult> callback)
        {
            // Asynchronous form of StopSortMonitor; the synchronous overload below sends the
            // identical command.
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_StopSortMonitor);
            _commandSender.AsyncSendCmd(cmd, callback);
        }

        /// <summary>停止侧流调参</summary>
        public CmdResult StopSideStreamMonitor()
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_StopSortMonitor);
            // Synchronous stop; the returned CmdResult is the only signal of success.
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        /// <summary>读侧流点的PD值</summary>
        public CmdResult GetPDValue(byte uPDNum, out int iPDVal)
        {
            // Zero on failure looks the same as a genuine zero reading, so the CmdResult must be
            // checked before trusting this value.
            iPDVal = 0;
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_GetPDValue);
            var cmdReq = cmd.GetCmd() as SideStream_1_GetPDValue_Request;
            Debug.Assert(cmdReq != null);
            {
                cmdReq.PDNumber = uPDNum;//PD号
            }
            var result = _commandSender.SyncSendCmd(cmd, out var res);
            if (result.CommandState != CmdState.Success) return result;
            var t = res.GetCmd() as SideStream_1_GetPDValue_Response;
            Debug.Assert(t != null);
            // The value returned is the response's DirectCurrent field, read for the PD number
            // sent in the request.
            iPDVal = t.DirectCurrent;
            return result;
        }

        /// <summary>读侧流点的PD值</summary>
        public CmdResult GetPDHeight(byte uPDNum, out uint uiPDVal)
        {
            // Same pattern as GetPDValue but with its own command; the value is the unsigned
            // PDHeight field of the response.
            uiPDVal = 0;
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_GetPDHeight);
            var cmdReq = cmd.GetCmd() as SideStream_1_GetPDHeight_Request;
            Debug.Assert(cmdReq != null);
            {
                cmdReq.PDNumber = uPDNum;//PD号
            }
            var result = _commandSender.SyncSendCmd(cmd, out var res);
            if (result.CommandState != CmdState.Success) return result;
            var t = res.GetCmd() as SideStream_1_GetPDHeight_Response;
            Debug.Assert(t != null);
            uiPDVal = t.PDHeight;
            return result;
        }

        /// <summary>设置各个通道的PD阈值</summary>
        public CmdResult SetPDThreshold(byte uPDNum, int iThreshold)
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_SetPDThreshold);
            var cmdReq = cmd.GetCmd() as SideStream_1_SetPDThreshold_Request;
            Debug.Assert(cmdReq != null);
            {
                cmdReq.PDNumber = uPDNum;//PD号
                // The threshold applies only to the PD number set above; each channel needs its
                // own call.
                cmdReq.PDThreshold = iThreshold;
            }
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        /// <summary>下传侧流调参参数(需要根据具体的仪器，enum进行填充)</summary>
        public CmdResult DownloadParameters(List<float> listParas)
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_DownloadParameters);
            var cmdReq = cmd.GetCmd() as SideStream_1_DownloadParameters_Request;
            Debug.Assert(cmdReq != null);
            {
                // Values are appended in list order to the freshly built request, so their
                // positions define their meaning to the receiver. The count is not checked here.
                cmdReq.ConfigurationValues.AddRange(listParas);
            }
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        /// <summary>下传侧流初始参数(需要根据具体的仪器，enum进行填充)</summary>
        /// <param name="fDefanning">消滤波</param>
        /// <param name="fDecay">指数因子</param>
        public CmdResult DownloadInitSideStreamParameters(uint uChargePhase, List<int> listChargeVolts, float fDefanning, float fDecay)
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_DownloadInitParameters);
            var cmdReq = cmd.GetCmd() as SideStream_1_DownloadInitParameters_Request;
            Debug.Assert(cmdReq != null);
            {
                cmdReq.ChargePhase = uChargePhase;
                // listChargeVolts must hold at least five entries in the order L2, L1, Waste, R1,
                // R2. That is the same order as the first five entries from
                // ReadSeekChargeVoltsResults. With fewer entries, the List indexer throws
                // ArgumentOutOfRangeException; extra entries are ignored.
                cmdReq.ChargeVolt_L2 = listChargeVolts[0];
                cmdReq.ChargeVolt_L1 = listChargeVolts[1];
                cmdReq.ChargeVolt_Waste = listChargeVolts[2];
                cmdReq.ChargeVolt_R1 = listChargeVolts[3];
                cmdReq.ChargeVolt_R2 = listChargeVolts[4];
                cmdReq.Defanning = fDefanning;
                cmdReq.Decay = fDecay;

            }
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        /// <summary>
        /// Builds DEFANNING_DROP_NUMBER register values, one per drop i from 1 upward. Each value
        /// is round(fDefanning / i^(DEFANNING_RATIO_FACTOR*ln fDecay) * DEFANNING_REG_MAX), clamped
        /// to 0..DEFANNING_REG_MAX. For i = 1 the power is 1, so the first entry is fDefanning
        /// scaled to the register range; fDefanning 0.5 gives about half of DEFANNING_REG_MAX.
        /// </summary>
        private List<int> CalDefanningRegisterValues(float fDefanning, float fDecay)
        {
            List<int> listRegVals = new List<int>();

            for (int i = 1; i <= DEFANNING_DROP_NUMBER; i++)
            {
                // The exponent does not depend on i. When fDecay is 1, ln is 0 and every drop gets
                // the same value as drop 1.
                double fTemp = DEFANNING_RATIO_FACTOR * Math.Log(fDecay);
                var dValue = fDefanning / Math.Pow(i, fTemp);
                // Adding 0.5 before truncating rounds non-negative values half up; any negative
                // result is removed by the clamp on the next line.
                var v = (int)(dValue * DEFANNING_REG_MAX + 0.5);
                v = Math.Max(0, Math.Min(DEFANNING_REG_MAX, v));
                listRegVals.Add(v);
            }

            return listRegVals;
        }




        /// <summary>读取所有充电电压</summary>
        public CmdResult GetAllChargeVoltage(out int L2, out int L1, out int central, out int R1, out int R2)
        {
            // All five outputs are zeroed first so a failed send leaves them defined for the
            // caller.
            L2 = 0;
            L1 = 0;
            central = 0;
            R1 = 0;
            R2 = 0;
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_GetAllChargeVoltage);
            var result = _commandSender.SyncSendCmd(cmd, out var res);
            if (result.CommandState != CmdState.Success) return result;
            var t = res.GetCmd() as SideStream_1_GetAllChargeVoltage_Response;
            Debug.Assert(t != null);
            // The response field Central is exposed to callers as the out parameter named central.
            L2 = t.L2;
            L1 = t.L1;
            central = t.Central;
            R1 = t.R1;
            R2 = t.R2;
            return result;
        }



        /// <summary>设置充电电压(2模式)</summary>
        public CmdResult SetChargeVoltage2Mode(byte direction, int voltage)
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SideStreamProtocol.CMDSideStream_1_SetChargeVoltage2Mode);
            var cmdReq = cmd.GetCmd() as SideStream_1_SetChargeVoltage2Mode_Request;
            Debug.Assert(cmdReq != null);
            {
                // Unlike SetChargeVoltage, direction is a byte and voltage is sent as given, with
                // no register conversion.
                cmdReq.Direction = direction;
                cmdReq.voltage = voltage;

            }
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }




        #endregion

        #region 分选命令

        public CmdResult StartSortRun()
        {
            // Start and stop of a sort run are plain synchronous commands with no payload.
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_0_StartSortRun);
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        public CmdResult StopSortRun()
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_0_StopSortRun);
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        public CmdResult SetSortingDefinition(string sortInfo)
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_0_SetSortingDefinition2HPS);
            var cmdReq = cmd.GetCmd() as Sort_0_SetSortingDefinition2HPS_Requset;
            Debug.Assert(cmdReq != null);
            // The string is copied into the request unchanged; no parsing or validation happens
            // here.
            cmdReq.SortingDefinition = sortInfo;
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        /// <summary>改变实时分选阀值(分选时下发)</summary>
        public CmdResult ChangeGateRegion(string gateInfo)
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_0_ChangeGateRegion);
            var cmdReq = cmd.GetCmd() as Sort_0_ChangeGateRegion_Request;
            Debug.Assert(cmdReq != null);
            // The gate text is passed through unchanged, like the sorting definition above.
            cmdReq.GateInfo = gateInfo;
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        public CmdResult ChangeCompensation(string compensationInfo)
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_0_ChangeCompensation);
            var cmdReq = cmd.GetCmd() as Sort_0_ChangeCompensation_Request;
            Debug.Assert(cmdReq != null);
            // The compensation text is forwarded as is; the result is only the CmdResult from the
            // synchronous send.
            cmdReq.CompensationInfo = compensationInfo;
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        /// <summary>设置分选模式</summary>
        public CmdResult SetSortTestMode(byte testMode, byte testPattern, ushort skipDrops, ushort totalDeflectDrops, byte manually)
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_0_SetSortTestMode);
            var cmdReq = cmd.GetCmd() as Sort_0_SetSortTestMode_Requset;
            Debug.Assert(cmdReq != null);

            // Len is set to a fixed value on every call, independent of the arguments.
            cmdReq.Len = 8;
            cmdReq.TestMode = testMode;
            cmdReq.TestPattern = testPattern;
            cmdReq.SkipDrops = skipDrops;
            cmdReq.TotalDeflectDrops = totalDeflectDrops;
            cmdReq.Manually = manually;
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }


        public CmdResult PauseSortRun()
        {
            // Pause and resume are payload-free synchronous commands, mirroring start and stop.
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_0_PauseSortRun);
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        public CmdResult ResumeSortRun()
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_0_ResumeSortRun);
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }



        public CmdResult BeginSortCalibration()
        {
            // Begin, abort and end calibration each send one payload-free command and return the
            // CmdResult.
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_0_BeginCalibration);
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        public CmdResult AbortSortCalibration()
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_0_AbortCalibration);
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        public CmdResult EndSortCalibration()
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_0_EndCalibration);
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        public CmdResult DeflectDrop(byte testPattern, byte count)
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_0_DeflectDrop);
            var cmdReq = cmd.GetCmd() as Sort_0_DeflectDrop_Requset;
            Debug.Assert(cmdReq != null);

            // Only the pattern and count come from the caller; TestMode, DeflectMode,
            // StartingDropCount and ContinuousSkipDropsCount are fixed here. Because count is a
            // byte, at most 255 continuous drops can be requested through this method.
            cmdReq.TestMode = 1;
            cmdReq.TestPattern = testPattern;
            cmdReq.DeflectMode = 0;
            cmdReq.StartingDropCount = 10;
            cmdReq.ContinuousSortingDropsCount = count;
            cmdReq.ContinuousSkipDropsCount = 0;

            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }



        public CmdResult SetDropEdgeRatio(byte btValuePos, byte btValueNeg)
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_0_SetDropEdgeRatio);
            var cmdReq = cmd.GetCmd() as Sort_0_SetDropEdgeRatio_Requset;
            Debug.Assert(cmdReq != null);
            // The positive and negative ratios are separate byte fields sent together in one
            // request.
            cmdReq.RatioValuePos = btValuePos;
            cmdReq.RatioValueNeg = btValueNeg;
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        /// <summary>开关压电控制处理器的压电驱动</summary>
        public CmdResult PowerPiezoelectricDrive(byte uiOnOff)
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_PowerPiezoelectricDrive);
            var cmdReq = cmd.GetCmd() as Sort_1_PowerPiezoelectricDrive_Requset;
            Debug.Assert(cmdReq != null);
            // The byte is forwarded directly into TrunOn, with no bool-to-byte mapping as in
            // StartSideStreamMonitor.
            cmdReq.TrunOn = uiOnOff;
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }


        /// <summary>开关压电控制处理器的充电驱动</summary>
        public CmdResult PowerChargingDrive(byte uiOnOff)
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_PowerChargingDrive);
            var cmdReq = cmd.GetCmd() as Sort_1_PowerChargingDrive_Requset;
            Debug.Assert(cmdReq != null);
            // Same on/off pattern as PowerPiezoelectricDrive, sent with the charging-drive
            // command.
            cmdReq.TrunOn = uiOnOff;
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        /// <summary>开关压电控制处理器的高压驱动</summary>
        public CmdResult PowerHighVoltageDrive(byte uiOnOff)
        {
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_PowerHighVoltageDrive);
            var cmdReq = cmd.GetCmd() as Sort_1_PowerHighVoltageDrive_Requset;
            Debug.Assert(cmdReq != null);
            // Same on/off pattern again, sent with the high-voltage-drive command.
            cmdReq.TrunOn = uiOnOff;
            var result = _commandSender.SyncSendCmd(cmd);
            return result;
        }

        #endregion

        #region 分选获取/测试

        public CmdResult GetSortControllerSystemState(out uint? uP0)
        {
            // The nullable output stays null unless the synchronous send succeeds, which
            // distinguishes "no answer" from a real state of 0.
            uP0 = null;
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_GetSortControllerSystemState);
            var result = _commandSender.SyncSendCmd(cmd, out var res);
            if (result.CommandState != CmdState.Success) return result;
            var t = res.GetCmd() as Sort_1_GetSortControllerSystemState_Response;
            Debug.Assert(t != null);
            uP0 = t.P0;
            return result;
        }

        public CmdResult GetSortBoardInfo(out byte? btBoardID, out byte? btBoardVersion)
        {
            // Both outputs remain null on failure and are only filled together from one successful
            // response.
            btBoardID = null;
            btBoardVersion = null;
            var cmd = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_GetSortBoardInfo);
            CmdResult result = _commandSender.SyncSendCmd(cmd, out var res);
            if (result.CommandState != CmdState.Success) return result;
            var t = res.GetCmd() as Sort_1_GetSortBoardInfo_Response;
            Debug.Assert(t != null);
            btBoardID = t.BoardID;
            btBoardVersion = t.BoardVersion;
            return result;
        }

        #endregion
    }

}
