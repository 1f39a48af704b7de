/*
 * Wraps the instrument's sort-module and status protocol commands as typed methods. Each method
 * builds a command wrapper from _sortCmdFactory, fills the request fields, and sends it through
 * _commandSender. Getters use the send overload that returns a response wrapper; they read its
 * fields into out parameters only when CommandState is Success, and otherwise return early with
 * the outputs at their defaults. MoveToWell is the only asynchronous call; it hands its callback
 * to the sender and returns at once. GetStatusReport fetches the device-info report and passes the
 * response to ParseDeviceInfoReport, which decodes it into a new InstrumentStates and an error
 * list.
 */
using CommunicationAPI.Errors;
using CommunicationAPI.InstrumentStatus;
using Kernel;
using Kernel.Interface.Protocol;
using Protocol_CSharp.ProtocolStruct;
using Protocol_CSharp.ProtocolStruct.ErrorCode;
using static Protocol_CSharp.ProtocolStruct.StatusProtocol;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace CommunicationAPI
{
    internal partial class CommandDriver : ICommandDriver
    {
        #region ICommandDriver Members

        #region POWER CTR

        /// <summary>
        /// Sends the high-voltage output drive command and returns the sender's result; no response
        /// payload is read.
        /// </summary>
        public CmdResult PowerHighVoltageOutputDrive(byte uiOnOff)
        {

            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_PowerHighVoltageOutputDrive);
            SortProtocol.Sort_1_PowerHighVoltageOutputDrive_Requset reqCmd = cmdWrapper.GetCmd() as SortProtocol.Sort_1_PowerHighVoltageOutputDrive_Requset;
            Debug.Assert(reqCmd != null);
            // The byte goes into TrunOn unchanged; no range check is made here, so the device
            // decides what values other than on and off mean.
            reqCmd.TrunOn = uiOnOff;

            CmdResult retResult;

            // This overload yields only the CmdResult, so callers learn whether the command
            // succeeded but get no data back.
            retResult = _commandSender.SyncSendCmd(cmdWrapper);
            return retResult;
        }

        /// <summary>
        /// Reads the high-voltage interlock state as a tri-state: true, false, or null when the
        /// send fails or the device reports an unexpected code.
        /// </summary>
        public CmdResult GetInterlockStatus(out bool? lockState)
        {
            lockState = null;

            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_GetHighVoltageInterlockState);
            SortProtocol.Sort_1_GetInterlockState_Requset reqCmd = cmdWrapper.GetCmd() as SortProtocol.Sort_1_GetInterlockState_Requset;
            Debug.Assert(reqCmd != null);
            // Declaring a local named _ makes the out _ below bind to this variable rather than
            // discard the value, so _.GetCmd() can read the response; removing the declaration
            // would turn it into a discard and the later read would not compile.
            ICmdWrapper _;

            CmdResult retResult = _commandSender.SyncSendCmd(cmdWrapper, out _);
            // On failure the out value stays null as set above, so callers can check either the
            // result or the nullable.
            if (retResult.CommandState != CmdState.Success)
            {
                return retResult;
            }

            SortProtocol.Sort_1_GetInterlockState_Response response = _.GetCmd() as SortProtocol.Sort_1_GetInterlockState_Response;
            Debug.Assert(response != null);
            // Only 1 and 0 map to a boolean; for example a reported 2 yields null while the result
            // still says Success.
            if (response.lockState == 1)
            {
                lockState = true;
            }
            else if (response.lockState == 0)
            {
                lockState = false;
            }
            else
            {
                lockState = null;
            }

            return retResult;
        }

        /// <summary>
        /// Reads the left and right plate voltages; both stay null unless the exchange succeeds, so
        /// a null pair marks a failed read.
        /// </summary>
        public CmdResult GetHighVoltPlateVolt(out float? fLeftVolt, out float? fRightVolt)
        {
            fLeftVolt = null;
            fRightVolt = null;

            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_GetHighVoltPlateVolt);
            SortProtocol.Sort_1_GetHighVoltPlateVolt_Request reqCmd = cmdWrapper.GetCmd() as SortProtocol.Sort_1_GetHighVoltPlateVolt_Request;
            Debug.Assert(reqCmd != null);
            ICmdWrapper _;

            CmdResult retResult = _commandSender.SyncSendCmd(cmdWrapper, out _);
            if (retResult.CommandState != CmdState.Success)
            {
                return retResult;
            }

            SortProtocol.Sort_1_GetHighVoltPlateVolt_Response response = _.GetCmd() as SortProtocol.Sort_1_GetHighVoltPlateVolt_Response;
            Debug.Assert(response != null);

            fLeftVolt = response.LeftVolt;
            fRightVolt = response.RightVolt;

            return retResult;
        }

        /// <summary>
        /// Returns the raw high-voltage status byte with no decoding; null signals that the command
        /// did not succeed.
        /// </summary>
        public CmdResult QueryHighVoltStatus(out byte? btStatus)
        {
            btStatus = null;

            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_QueryHighVoltStatus);
            SortProtocol.Sort_1_QueryHighVoltStatus_Request reqCmd = cmdWrapper.GetCmd() as SortProtocol.Sort_1_QueryHighVoltStatus_Request;
            Debug.Assert(reqCmd != null);
            ICmdWrapper _;

            CmdResult retResult = _commandSender.SyncSendCmd(cmdWrapper, out _);
            if (retResult.CommandState != CmdState.Success)
            {
                return retResult;
            }

            SortProtocol.Sort_1_QueryHighVoltStatus_Response response = _.GetCmd() as SortProtocol.Sort_1_QueryHighVoltStatus_Response;
            Debug.Assert(response != null);

            btStatus = response.Status;

            return retResult;
        }

        /// <summary>
        /// Same pattern as QueryHighVoltStatus: the raw status byte on success, null otherwise.
        /// </summary>
        public CmdResult QueryChargingDriveStatus(out byte? btStatus)
        {
            btStatus = null;

            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_QueryChargingDriveStatus);
            SortProtocol.Sort_1_QueryChargingDriveStatus_Request reqCmd = cmdWrapper.GetCmd() as SortProtocol.Sort_1_QueryChargingDriveStatus_Request;
            Debug.Assert(reqCmd != null);
            ICmdWrapper _;

            CmdResult retResult = _commandSender.SyncSendCmd(cmdWrapper, out _);
            if (retResult.CommandState != CmdState.Success)
            {
                return retResult;
            }

            SortProtocol.Sort_1_QueryChargingDriveStatus_Response response = _.GetCmd() as SortProtocol.Sort_1_QueryChargingDriveStatus_Response;
            Debug.Assert(response != null);

            btStatus = response.Status;

            return retResult;
        }

        /// <summary>
        /// Takes no request fields, so the request object is never fetched; the wrapper is sent as
        /// built. The output is a plain byte, so a failed send leaves 0, which cannot be told apart
        /// from a real 0 without checking CommandState.
        /// </summary>
        public CmdResult GetPiezoeState(out byte state)
        {
            state = 0;
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_GetPiezoeState);

            CmdResult retResult = _commandSender.SyncSendCmd(cmdWrapper, out ICmdWrapper respWrapper);
            if (retResult.CommandState != CmdState.Success)
            {
                return retResult;
            }

            // reqCmd holds the decoded response here; the cast relies on the sender returning the
            // matching response type for this command.
            SortProtocol.Sort_1_GetPiezoeState_Response reqCmd = respWrapper.GetCmd() as SortProtocol.Sort_1_GetPiezoeState_Response;
            Debug.Assert(reqCmd != null);

            state = reqCmd.State;
            return retResult;
        }

        /// <summary>
        /// On failure the voltage stays 0, so callers must check CommandState before trusting it.
        /// </summary>
        public CmdResult GetPiezoelectricVoltage(out float voltage)
        {
            voltage = 0;
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_GetPiezoelectricVoltage);

            CmdResult retResult = _commandSender.SyncSendCmd(cmdWrapper, out ICmdWrapper respWrapper);
            if (retResult.CommandState != CmdState.Success)
            {
                return retResult;
            }

            SortProtocol.Sort_1_GetPiezoelectricVoltage_Response reqCmd = respWrapper.GetCmd() as SortProtocol.Sort_1_GetPiezoelectricVoltage_Response;
            Debug.Assert(reqCmd != null);

            voltage = reqCmd.Voltage;
            return retResult;
        }

        /// <summary>
        /// Returns the charging driver voltage and its work state from one response; both stay 0
        /// when the send fails.
        /// </summary>
        public CmdResult GetChargingDriverInfo(out float voltage, out byte state)
        {
            voltage = 0;
            state = 0;
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_GetChargingDriverInfo);

            CmdResult retResult = _commandSender.SyncSendCmd(cmdWrapper, out ICmdWrapper respWrapper);
            if (retResult.CommandState != CmdState.Success)
            {
                return retResult;
            }

            SortProtocol.Sort_1_GetChargingDriverInfo_Response reqCmd = respWrapper.GetCmd() as SortProtocol.Sort_1_GetChargingDriverInfo_Response;
            Debug.Assert(reqCmd != null);

            voltage = reqCmd.Voltage;
            state = reqCmd.WorkState;

            return retResult;
        }

        #endregion POWER CTR

        #region CTR

        // 设置试管架参数
        public CmdResult SetWellPlateConfiguration(byte col, byte row, short x_0_0, short x_0_Row, short x_0_Column, short x_Row_Column, short y_0_0, short y_0_Row, short y_0_Column, short y_Row_Column)
        {

            // The ten values are copied into the request as given, with no checking of grid size
            // or coordinate consistency.
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_SetWellPlateConfiguration);
            SortProtocol.Sort_1_SetWellPlateConfiguration_Requset reqCmd = cmdWrapper.GetCmd() as SortProtocol.Sort_1_SetWellPlateConfiguration_Requset;
            Debug.Assert(reqCmd != null);
            // col fills ColumnNum and row fills RowNum; swapping the argument order at a call site
            // would swap the grid dimensions.
            reqCmd.ColumnNum = col;
            reqCmd.RowNum = row;
            reqCmd.X_0_0 = x_0_0;
            reqCmd.X_0_Row = x_0_Row;
            reqCmd.X_0_Column = x_0_Column;
            reqCmd.X_Row_Column = x_Row_Column;
            reqCmd.Y_0_0 = y_0_0;
            reqCmd.Y_0_Row = y_0_Row;
            reqCmd.Y_0_Column = y_0_Column;
            reqCmd.Y_Row_Column = y_Row_Column;
            CmdResult retResult;

            retResult = _commandSender.SyncSendCmd(cmdWrapper);

            return retResult;
        }

        // 获取试管架参数
        public CmdResult GetWellPlateConfiguration(out byte col, out byte row, out short x_0_0, out short x_0_Row, out short x_0_Column, out short x_Row_Column, out short y_0_0, out short y_0_Row, out short y_0_Column, out short y_Row_Column)
        {
            // Every output is zeroed first because C# requires out parameters to be assigned on
            // the early-return path too.
            col = row = 0;
            x_0_0 = x_0_Row = x_0_Column = x_Row_Column = y_0_0 = y_0_Row = y_0_Column = y_Row_Column = 0;

            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_GetWellPlateConfiguration);

            CmdResult retResult = _commandSender.SyncSendCmd(cmdWrapper, out ICmdWrapper respWrapper);
            if (retResult.CommandState != CmdState.Success)
            {
                return retResult;
            }

            SortProtocol.Sort_1_GetWellPlateConfiguration_Response reqCmd = respWrapper.GetCmd() as SortProtocol.Sort_1_GetWellPlateConfiguration_Response;
            Debug.Assert(reqCmd != null);

            col = reqCmd.ColumnNum;
            row = reqCmd.RowNum;
            x_0_0 = reqCmd.X_0_0;
            x_0_Row = reqCmd.X_0_Row;
            x_0_Column = reqCmd.X_0_Column;
            x_Row_Column = reqCmd.X_Row_Column;
            y_0_0 = reqCmd.Y_0_0;
            y_0_Row = reqCmd.Y_0_Row;
            y_0_Column = reqCmd.Y_0_Column;
            y_Row_Column = reqCmd.Y_Row_Column;

            return retResult;
        }

        // 移动到指定试管
        public void MoveToWell(ushort wellID, Action<CmdResult> completedAction)
        {

            // Starts a move to the given well without blocking.
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_MoveToWell);
            SortProtocol.Sort_1_MoveToWell_Requset reqCmd = cmdWrapper.GetCmd() as SortProtocol.Sort_1_MoveToWell_Requset;
            Debug.Assert(reqCmd != null);
            reqCmd.WellID = wellID;

            // The result reaches completedAction when the sender finishes; this method returns
            // before that, so callers must not assume the move is done.
            _commandSender.AsyncSendCmd(cmdWrapper, completedAction);
        }

        // 将电机移动到X,Y的正最大值的位置
        public CmdResult MoveMotorToMax()
        {

            // Sends a bare command with no parameters and waits for its result.
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_MoveMotorToMax);

            CmdResult retResult;

            retResult = _commandSender.SyncSendCmd(cmdWrapper);

            return retResult;
        }

        // 设置X,Y电机的最大值
        public CmdResult SetMaxXYPostion(ushort xMax, ushort yMax)
        {

            // Writes the X and Y limits; GetMaxXYPostion reads the same pair back.
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_SetMaxXYPostion);
            SortProtocol.Sort_1_SetMaxXYPostion_Request reqCmd = cmdWrapper.GetCmd() as SortProtocol.Sort_1_SetMaxXYPostion_Request;
            Debug.Assert(reqCmd != null);
            reqCmd.XMax = xMax;
            reqCmd.YMax = yMax;

            CmdResult retResult;

            retResult = _commandSender.SyncSendCmd(cmdWrapper);

            return retResult;
        }

        // 获取X, Y电机的最大值
        public CmdResult GetMaxXYPostion(out ushort xMax, out ushort yMax)
        {
            // Both limits stay 0 if the exchange fails.
            xMax = yMax = 0;
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_GetMaxXYPostion);

            CmdResult retResult = _commandSender.SyncSendCmd(cmdWrapper, out ICmdWrapper respWrapper);
            if (retResult.CommandState != CmdState.Success)
            {
                return retResult;
            }

            SortProtocol.Sort_1_GetMaxXYPostion_Response reqCmd = respWrapper.GetCmd() as SortProtocol.Sort_1_GetMaxXYPostion_Response;
            Debug.Assert(reqCmd != null);

            xMax = reqCmd.XMax;
            yMax = reqCmd.YMax;

            return retResult;
        }


        /// <summary>
        /// Uses the named-local _ pattern to read the cyclone state byte; it is 0 on failure.
        /// </summary>
        public CmdResult QueryCycloneState(out byte cycloneState)
        {
            cycloneState = 0;

            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_QueryCycloneState);
            ICmdWrapper _;

            CmdResult retResult = _commandSender.SyncSendCmd(cmdWrapper, out _);
            if (retResult.CommandState != CmdState.Success)
            {
                return retResult;
            }

            SortProtocol.Sort_1_QueryCycloneState_Response response = _.GetCmd() as SortProtocol.Sort_1_QueryCycloneState_Response;
            Debug.Assert(response != null);

            cycloneState = response.CycloneState;

            return retResult;
        }

        /// <summary>
        /// The self-test result arrives as a raw uint and is returned undecoded; 0 on failure.
        /// </summary>
        public CmdResult GetSelfTestResult(out uint state)
        {
            state = 0;
            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_GetSelfTestResult);

            CmdResult retResult = _commandSender.SyncSendCmd(cmdWrapper, out ICmdWrapper respWrapper);
            if (retResult.CommandState != CmdState.Success)
            {
                return retResult;
            }

            SortProtocol.Sort_1_GetSelfTestResult_Response reqCmd = respWrapper.GetCmd() as SortProtocol.Sort_1_GetSelfTestResult_Response;
            Debug.Assert(reqCmd != null);

            state = reqCmd.Result;
            return retResult;
        }

        /// <summary>
        /// Queries one motor's running and error state bytes; both are 0 if the send fails.
        /// </summary>
        public CmdResult QueryMotorWorkState(byte motorID, out byte runningState, out byte errorState)
        {
            runningState = 0;
            errorState = 0;

            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_QueryMotorWorkState);
            SortProtocol.Sort_1_QueryMotorWorkState_Requset reqCmd = cmdWrapper.GetCmd() as SortProtocol.Sort_1_QueryMotorWorkState_Requset;
            Debug.Assert(reqCmd != null);
            // The motor ID is the only request field and selects which motor the device reports
            // on.
            reqCmd.MotorID = motorID;
            ICmdWrapper _;

            CmdResult retResult = _commandSender.SyncSendCmd(cmdWrapper, out _);
            if (retResult.CommandState != CmdState.Success)
            {
                return retResult;
            }

            SortProtocol.Sort_1_QueryMotorWorkState_Response response = _.GetCmd() as SortProtocol.Sort_1_QueryMotorWorkState_Response;
            Debug.Assert(response != null);

            runningState = response.RunningState;
            errorState = response.ErrorState;

            return retResult;
        }

        #endregion CTR

        #region Status
        /// <summary>
        /// Reads six integer voltage settings, a current value and its max and min for each side;
        /// all stay 0 on failure.
        /// </summary>
        public CmdResult GetHighVoltageConfig(out int leftVoltage, out int leftVoltageMax, out int leftVoltageMin, out int rightVoltage, out int rightVoltageMax, out int rightVoltageMin)
        {
            leftVoltage = 0;
            leftVoltageMax = 0;
            leftVoltageMin = 0;
            rightVoltage = 0;
            rightVoltageMax = 0;
            rightVoltageMin = 0;

            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_GetHighVoltageConfig);

            CmdResult retResult = _commandSender.SyncSendCmd(cmdWrapper, out ICmdWrapper respWrapper);
            if (retResult.CommandState != CmdState.Success)
            {
                return retResult;
            }

            SortProtocol.Sort_1_GetHighVoltageConfig_Response reqCmd = respWrapper.GetCmd() as SortProtocol.Sort_1_GetHighVoltageConfig_Response;
            Debug.Assert(reqCmd != null);
            leftVoltage = reqCmd.LeftVoltage;
            leftVoltageMax = reqCmd.LeftVoltageMax;
            leftVoltageMin = reqCmd.LeftVoltageMin;
            rightVoltage = reqCmd.RightVoltage;
            rightVoltageMax = reqCmd.RightVoltageMax;
            rightVoltageMin = reqCmd.RightVoltageMin;

            return retResult;
        }

        /// <summary>
        /// Writes the same six values that GetHighVoltageConfig reads, passed through with no check
        /// that min does not exceed max.
        /// </summary>
        public CmdResult SetHighVoltageConfig(int leftVoltage, int leftVoltageMax, int leftVoltageMin, int rightVoltage, int rightVoltageMax, int rightVoltageMin)
        {

            ICmdWrapper cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_SetHighVoltageConfig);
            SortProtocol.Sort_1_SetHighVoltageConfig_Request reqCmd = cmdWrapper.GetCmd() as SortProtocol.Sort_1_SetHighVoltageConfig_Request;
            Debug.Assert(reqCmd != null);
            reqCmd.LeftVoltage = leftVoltage;
            reqCmd.LeftVoltageMax = leftVoltageMax;
            reqCmd.LeftVoltageMin = leftVoltageMin;
            reqCmd.RightVoltage = rightVoltage;
            reqCmd.RightVoltageMax = rightVoltageMax;
            reqCmd.RightVoltageMin = rightVoltageMin;

            CmdResult retResult;

            retResult = _commandSender.SyncSendCmd(cmdWrapper);
            return retResult;
        }

        #endregion Status

        #endregion ICommandDriver Members

        #region Private Methods

        /// <summary>
        /// Decodes a device-info report into a fresh InstrumentStates and InstrumentError list and
        /// replaces both ref arguments. Most fields are copied directly; a few are unpacked from
        /// bit fields, mapped from percentages, or guarded against sentinel and undefined values.
        /// </summary>
        private void ParseDeviceInfoReport(ICmdWrapper statusWrapper, ref InstrumentStates retStatus, ref List<InstrumentError> retErrors)
        {
            Debug.Assert(statusWrapper != null);

            Status_1_ReportDeviceInfo_Response
                report = statusWrapper.GetCmd() as Status_1_ReportDeviceInfo_Response;

            Debug.Assert(report != null);

            // A new object is always created, so any instance the caller passed in is dropped
            // rather than updated.
            retStatus = new InstrumentStates();

            retStatus.SheathTemperature = report.SheathTemperature;
            retStatus.SheathPressure = report.SheathPressure;
            retStatus.SamplePressure = report.SamplePressue;

            retStatus.SheathState = report.SheathState;
            // -1 is treated as "no estimate": the remaining-time field is then not assigned and
            // keeps the InstrumentStates default. The same check guards the other three
            // remaining-time fields.
            if (report.SheathLeastRemainTime != unchecked((short)-1))
            {
                retStatus.SheathLeastRemainTime = report.SheathLeastRemainTime;
            }

            if (report.SheathMostRemainTime != unchecked((short)-1))
            {
                retStatus.SheathMostRemainTime = report.SheathMostRemainTime;
            }

            // The raw waste value is kept as a percentage, and a coarse state is derived from it
            // below.
            retStatus.WastePercent = report.WasteState;
            // Only exact steps match: 0 gives Empty, 25 or 50 give Normal, 75 gives Warning; any
            // other value, such as 100 or 30, falls to Error.
            switch (retStatus.WastePercent)
            {
                case 0:
                    retStatus.WasteState = WasteStatusEnum.Empty;
                    break;

                case 25:
                case 50:
                    retStatus.WasteState = WasteStatusEnum.Normal;
                    break;

                case 75:
                    retStatus.WasteState = WasteStatusEnum.Warning;
                    break;

                default:
                    retStatus.WasteState = WasteStatusEnum.Error;
                    break;
            }

            if (report.WasteLeastRemainTime != unchecked((short)-1))
            {
                retStatus.WasteLeastRemainTime = report.WasteLeastRemainTime;
            }

            if (report.WasteMostRemainTime != unchecked((short)-1))
            {
                retStatus.WasteMostRemainTime = report.WasteMostRemainTime;
            }

            retStatus.PressureChamberPressure = report.PressureChamberPressure;
            retStatus.VacuumChamberPressure = report.VacuumChamberPressure;
            retStatus.SampleSensorPressure = report.SampleSenserPressure;
            retStatus.VacummChamberState = report.VacuumChamberState;

            retStatus.PressureChamberState = report.PressureChamberState;
            retStatus.CleanReservoirState = report.CleanReservoirState;
            retStatus.InterlockState = report.InterlockState;
            retStatus.LEDState = report.LEDState;
            retStatus.WasterCatcherState = report.WasterCatcherState;
            retStatus.OutputHolderState = report.OutputHolderState;
            retStatus.LoaderState = (LoaderStates)report.SampleLoaderState;
            retStatus.OnlineSheathPressure = report.OnlineSheathPressure;
            retStatus.BreakoffPos = report.BreakoffPos;
            retStatus.DropDelay = report.DropDelay;
            retStatus.LastSortCalibration = report.LastSortCalibration;
            retStatus.LastSortCalibrationResult = report.LastSortCalibrationResult;
            retStatus.InterLockOpenedFlag = report.InterLockOpenedFlag;
            // MiscStates packs flags: bit 0 is the door, bit 1 is the mixing motor, and bits 3 and
            // 4 are the chamber position; bit 2 is not read.
            retStatus.SampleChamberDoorState = (byte)(report.MiscStates & 0x01);
            retStatus.MixingMotorState = (byte)((report.MiscStates >> 1) & 0x01);
            // Example: MiscStates 0x1B (binary 11011) gives door 1, motor 1, and (27 >> 3) & 3 = 3
            // as the position value.
            retStatus.SampleChamberPosition = (SampleChamberPosition)((report.MiscStates >> 3) & 0x03);

            retStatus.LastPowerState = (PowerStates)report.PowerStatus;
            retStatus.LastCameraConnectState = (CameraConnectState)report.CameraStatus;
            retStatus.SheathWeight = report.SheathWeight;
            retStatus.StreamState = report.StreamState;
            retStatus.SortModuleArcState = report.SortModuleArcState;

            retStatus.Laser405Power = report.Laser405Power;
            retStatus.Laser405Temperature = report.Laser405Temperature;
            // LaserState holds one on/off bit per laser, bits 0 to 5 in the order shown; for
            // example 0x05 marks 405 and 561 on and the others off.
            retStatus.Laser405OnOff = report.LaserState & 0x01;

            retStatus.Laser488Power = report.Laser488Power;
            retStatus.Laser488Temperature = report.Laser488Temperature;
            retStatus.Laser488OnOff = (report.LaserState >> 1) & 0x01;

            retStatus.Laser561Power = report.Laser561Power;
            retStatus.Laser561Temperature = report.Laser561Temperature;
            retStatus.Laser561OnOff = (report.LaserState >> 2) & 0x01;

            retStatus.Laser561QDPower = report.Laser561QDPower;
            retStatus.Laser561QDTemperature = report.Laser561QDTemperature;
            retStatus.Laser561QDOnOff = (report.LaserState >> 3) & 0x01;

            retStatus.Laser638T1Power = report.Laser638T1Power;
            retStatus.Laser638T1Temperature = report.Laser638T1Temperature;
            retStatus.Laser638T1OnOff = (report.LaserState >> 4) & 0x01;

            retStatus.Laser638T2Power = report.Laser638T2Power;
            retStatus.Laser638T2Temperature = report.Laser638T2Temperature;
            retStatus.Laser638T2OnOff = (report.LaserState >> 5) & 0x01;

            // Indices 0 to 5 of the arrays hold the same lasers in the same order as the named
            // fields above, so both views must be kept in step when a channel changes.
            retStatus.LaserPower[0] = report.Laser405Power;
            retStatus.LaserTemperature[0] = report.Laser405Temperature;
            // The per-laser state is derived from temperature alone through GetLaserState, not
            // from the on/off bits.
            retStatus.LaserStates[0] = GetLaserState(report.Laser405Temperature);
            retStatus.LaserBypass[0] = report.Laser405TempErr;

            retStatus.LaserPower[1] = report.Laser488Power;
            retStatus.LaserTemperature[1] = report.Laser488Temperature;
            retStatus.LaserStates[1] = GetLaserState(report.Laser488Temperature);
            retStatus.LaserBypass[1] = report.Laser488TempErr;

            retStatus.LaserPower[2] = report.Laser561Power;
            retStatus.LaserTemperature[2] = report.Laser561Temperature;
            retStatus.LaserStates[2] = GetLaserState(report.Laser561Temperature);
            retStatus.LaserBypass[2] = false; // No Err for this channel

            retStatus.LaserPower[3] = report.Laser561QDPower;
            retStatus.LaserTemperature[3] = report.Laser561QDTemperature;
            retStatus.LaserStates[3] = GetLaserState(report.Laser561QDTemperature);
            retStatus.LaserBypass[3] = report.Laser561QDTempErr;

            retStatus.LaserPower[4] = report.Laser638T1Power;
            retStatus.LaserTemperature[4] = report.Laser638T1Temperature;
            retStatus.LaserStates[4] = GetLaserState(report.Laser638T1Temperature);
            retStatus.LaserBypass[4] = report.Laser638T1TempErr;

            retStatus.LaserPower[5] = report.Laser638T2Power;
            retStatus.LaserTemperature[5] = report.Laser638T2Temperature;
            retStatus.LaserStates[5] = GetLaserState(report.Laser638T2Temperature);
            retStatus.LaserBypass[5] = report.Laser638T2TempErr;

            retStatus.CycloneState = report.CycloneStates;
            retStatus.Pattern = (WasteStreamPatterns)report.Pattern;
            retStatus.CycloneStateByPass = report.BypassCycloneErr;
            retStatus.SideStreamLedByPass = report.SideStreamLED;
            retStatus.Amplitude = report.Amplitude;
            retStatus.Frequency = report.Frequency;
            retStatus.TopDropState = report.TopDropChangeStat;
            // Values with no name in MasterNIOSStates become Unknown rather than being cast to an
            // unnamed enum value.
            if (Enum.IsDefined(typeof(MasterNIOSStates), report.Status))
            {
                retStatus.Status = (MasterNIOSStates)report.Status;
            }
            else
            {
                retStatus.Status = MasterNIOSStates.Unknown;
            }
            retStatus.BypassValue0 = report.BypassValue0;
            retStatus.BypassValue1 = report.BypassValue1;
            retStatus.SOLBase = report.SOLBase;
            retStatus.TemperatureBase = report.TemperatureBase;

            // Each protocol error code becomes an InstrumentError carrying its full code, a
            // description localized with _culture, and whether it is a state-transfer error.
            retErrors = new List<InstrumentError>();
            foreach (ProtocolErrorCode error in report.Errors)
            {
                retErrors.Add(new InstrumentError(error.FullCode, error.GetDescription(_culture), error.IsStateTransferErrorCode));
            }
        }

        /// <summary>
        /// Classifies a temperature against two bands. The error band is tested first, so a reading
        /// outside MinError..MaxError is Error even though it is also outside the warning band;
        /// inside that band but outside MinWarning..MaxWarning gives Warning, and anything else is
        /// Normal.
        /// </summary>
        private LaserStatusEnum GetLaserState(float temperature)
        {
            if ((temperature < MinError) || (temperature > MaxError))
            {
                return LaserStatusEnum.Error;
            }

            // This order only makes sense when the warning band lies within the error band;
            // otherwise some readings could never be classed Warning.
            if ((temperature < MinWarning) || (temperature > MaxWarning))
            {
                return LaserStatusEnum.Warning;
            }

            return LaserStatusEnum.Normal;
        }

        /// <summary>
        /// Requests a device-info report and decodes it. Both ref outputs are cleared first, so on
        /// a failed send the caller gets nulls, not stale data.
        /// </summary>
        public CmdResult GetStatusReport(ref InstrumentStates retStatus, ref List<InstrumentError> retErrors)
        {
            retStatus = null;
            retErrors = null;

            // The status command is built through the same _sortCmdFactory as the sort commands.
            ICmdWrapper reqWrapper = _sortCmdFactory.BuildCmdWrapper(StatusProtocol.CMDStatus_1_ReportDeviceInfo);

            CmdResult retResult = _commandSender.SyncSendCmd(reqWrapper, out ICmdWrapper respWrapper);
            if (retResult.CommandState != CmdState.Success)
            {
                return retResult;
            }

            // Runs only after a successful exchange, so the response wrapper passed to the parser
            // is present.
            ParseDeviceInfoReport(respWrapper, ref retStatus, ref retErrors);

            return retResult;
        }
        #endregion Private Methods

    }



}
