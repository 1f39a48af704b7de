/*
 * Builds instrument request commands for motors, well-plate layout, the oscilloscope, client and
 * history queries, logs, camera and drop recording, and fluidics, then sends them. Each method
 * asks _sortCmdFactory for a wrapper keyed by a protocol command id with Direct.REQUEST and casts
 * GetCmd() to the matching request type to fill its fields. It then hands the wrapper to
 * _commandSender, either synchronously for a CmdResult or asynchronously with a callback. Query
 * methods reset their out values first and return early on any non-Success state. Only after that
 * check do they cast the response wrapper and copy its fields out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kernel;
using Kernel.Interface.Protocol;
using Protocol_CSharp.ProtocolStruct;
using static Protocol_CSharp.ProtocolStruct.DiagnosticsProtocol;
using static Protocol_CSharp.ProtocolStruct.FluidicProtocol;
using static Protocol_CSharp.ProtocolStruct.SortProtocol;
using Debug = System.Diagnostics.Debug;

namespace CommunicationAPI
{
	/// <summary>
	/// 内部命令发送器。
	/// </summary>
	partial class CommandDriver : ICommandDriver
	{
		/// <summary>
		/// Synchronously reads one motor's step count from origin. iPos stays null on any
		/// non-Success result, so callers can tell a failed query apart from a real position of 0.
		/// </summary>
		public CmdResult QueryMotorPosition(byte iMotorId, out int? iPos)
		{
			iPos = null;

			// The command id given to the factory decides which request type GetCmd returns. If id
			// and type ever disagree, the `as` cast yields null. Debug.Assert only reports that in
			// debug builds, so in release the next field assignment throws NullReferenceException.
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_QueryMotorPosition, Direct.REQUEST);
			var requestCmd = cmdWrapper.GetCmd() as SortProtocol.Sort_1_QueryMotorPosition_Requset;
			Debug.Assert(requestCmd != null);
			requestCmd.MotorID = iMotorId;

			ICmdWrapper responseCmdWrapper;
			// This overload also hands back the response wrapper. It is read only after the
			// Success check below.
			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper, out responseCmdWrapper);
			if (cmdResult.CommandState != CmdState.Success)
				return cmdResult;
			var responseCmd = responseCmdWrapper.GetCmd() as Sort_1_QueryMotorPosition_Response;
			Debug.Assert(responseCmd != null);
			iPos = responseCmd.StepsToOrigin;

			return cmdResult;
		}

		/// <summary>
		/// Does not wait for the move. The outcome reaches the caller only through callback, which
		/// AsyncSendCmd receives. Steps is a short, so one request spans at most 32767 steps.
		/// </summary>
		public void SetMotorMoveTo(byte iMotorId, byte iDirection, short iSteps, Action<CmdResult> callback)
		{
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_SetMotorMoveTo, Direct.REQUEST);
			var requestCmd = cmdWrapper.GetCmd() as SortProtocol.Sort_1_SetMotorMoveTo_Requset;
			Debug.Assert(requestCmd != null);
			requestCmd.MotorID = iMotorId;
			requestCmd.Direction = iDirection;
			requestCmd.Steps = iSteps;
			_commandSender.AsyncSendCmd(cmdWrapper, callback);
		}

		/// <summary>
		/// Describes the plate by its row and column counts plus four corner points, each an X/Y
		/// pair of 16-bit values. Only the sender's result is returned; no response fields are
		/// read.
		/// </summary>
		public CmdResult CycloneSetWellPlateConfiguration(byte row, byte column, short p0_X, short p0_Y, short p1_X, short p1_Y, short p2_X,
			short p2_Y, short p3_X, short p3_Y)
		{
			CmdResult cmdResult = new CmdResult();

			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_SetWellPlateConfiguration, Direct.REQUEST);
			var requestCmd = cmdWrapper.GetCmd() as SortProtocol.Sort_1_SetWellPlateConfiguration_Requset;
			Debug.Assert(requestCmd != null);
			requestCmd.RowNum = row;
			requestCmd.ColumnNum = column;

			// Point order matters: p0 goes to corner (0,0), p1 to (0,Row), p2 to (0,Column) and p3
			// to (Row,Column). Swapping arguments silently moves a corner.
			requestCmd.X_0_0 = p0_X;
			requestCmd.Y_0_0 = p0_Y;
			requestCmd.X_0_Row = p1_X;
			requestCmd.Y_0_Row = p1_Y;
			requestCmd.X_0_Column = p2_X;
			requestCmd.Y_0_Column = p2_Y;
			requestCmd.X_Row_Column = p3_X;
			requestCmd.Y_Row_Column = p3_Y;

			cmdResult = _commandSender.SyncSendCmd(cmdWrapper);

			return cmdResult;
		}

		/// <summary>
		/// Synchronous reset that always targets motor id 2. Unlike QueryMotorPosition, no motor id
		/// is taken from the caller.
		/// </summary>
		public CmdResult ResetCycloneToOriginPos()
		{
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_ResetMotorPosition, Direct.REQUEST);
			var requestCmd = cmdWrapper.GetCmd() as SortProtocol.Sort_1_ResetMotorPosition_Requset;
			Debug.Assert(requestCmd != null);
			requestCmd.MotorID = 2;
			var responseCmd = _commandSender.SyncSendCmd(cmdWrapper);

			return responseCmd;
		}

		/// <summary>
		/// Builds the same request as the synchronous overload, with the result delivered through
		/// callback. The two overloads must keep the same motor id to reset the same motor.
		/// </summary>
		public void ResetCycloneToOriginPos(Action<CmdResult> callback)
		{
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_ResetMotorPosition, Direct.REQUEST);
			var requestCmd = cmdWrapper.GetCmd() as SortProtocol.Sort_1_ResetMotorPosition_Requset;
			Debug.Assert(requestCmd != null);
			requestCmd.MotorID = 2;
			_commandSender.AsyncSendCmd(cmdWrapper, callback);
		}

		public CmdResult SetCycloneToOperatorPos()
		{
			CmdResult cmdResult = new CmdResult() { CommandState = CmdState.Failed };

			return cmdResult;
		}

		/// <summary>
		/// Moves two axes with one request. Each axis has its own direction byte and signed 16-bit
		/// step count, so both moves are described together rather than as two SetMotorMoveTo
		/// calls.
		/// </summary>
		public void SetMotorsMoveTo(byte xDirection, byte YDirection, short xSteps, short ySteps, Action<CmdResult> callback)
		{
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(SortProtocol.CMDSort_1_SetMotorsMoveTo, Direct.REQUEST);
			var requestCmd = cmdWrapper.GetCmd() as SortProtocol.Sort_1_SetMotorsMoveTo_Requset;
			Debug.Assert(requestCmd != null);
			requestCmd.XDirection = xDirection;
			requestCmd.YDirection = YDirection;
			requestCmd.XSteps = xSteps;
			requestCmd.YSteps = ySteps;
			_commandSender.AsyncSendCmd(cmdWrapper, callback);
		}

		/// <summary>
		/// Copies the channel, trigger mode and trigger level from parameter into the request. A
		/// null parameter throws NullReferenceException before anything is sent.
		/// </summary>
		public CmdResult SetOscilloscopeParameter(OscilloscopeParameters parameter)
		{

			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(DiagnosticsProtocol.CMDDiagnostics_1_SetOscilloscopeParameter, Direct.REQUEST);
			var requestCmd = cmdWrapper.GetCmd() as DiagnosticsProtocol.Diagnostics_1_SetOscilloscopeParameter_Requset;
			Debug.Assert(requestCmd != null);
			requestCmd.ChannelNum = parameter.Trig_Ch;
			requestCmd.TrigMode = parameter.Trig_Mode;
			requestCmd.Threhold = parameter.Trig_Level;
			var responseCmd = _commandSender.SyncSendCmd(cmdWrapper);

			return responseCmd;
		}

		/// <summary>
		/// Sends a request with no payload and copies the returned samples into the caller's
		/// buffer. On a non-Success result the buffer is left untouched and haveData stays false.
		/// </summary>
		public CmdResult GetOscilloscopeData(short[] data, out bool haveData)
		{
			haveData = false;
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(DiagnosticsProtocol.CMDDiagnostics_1_GetOscilloscopeData, Direct.REQUEST);

			ICmdWrapper responseWrapper;
			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper, out responseWrapper);
			if (cmdResult.CommandState != CmdState.Success)
				return cmdResult;

			var responseCmd = responseWrapper.GetCmd() as Diagnostics_1_GetOscilloscopeData_Response;
			Debug.Assert(responseCmd != null);
			// Only the exact HasData flag value counts as data present. The copy below runs
			// whatever this flag says.
			haveData = responseCmd.HasData == OscilloscopeHasDataFlag.HasData;
			var dataArray = responseCmd.GetData();
			// data must be non-null and at least as long as the returned sample set. A shorter
			// buffer makes CopyTo throw after the exchange has already succeeded.
			dataArray.CopyTo(data, 0);

			return cmdResult;
		}

		/// <summary>
		/// 设置示波器数据类型
		/// </summary>
		/// <param name="type">1：测量SideStream,转成实际压力值；0:测量sheath</param>
		/// <returns></returns>
		public CmdResult SetOscilloscopeDataSource(byte type)
		{

			// type is written as given. The 0 and 1 meanings in the doc comment are not checked
			// here, so any other byte reaches the device unchanged.
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(DiagnosticsProtocol.CMDDiagnostics_1_SetOscilloscopeDataSource, Direct.REQUEST);
			var requestCmd = cmdWrapper.GetCmd() as Diagnostics_1_SetOscilloscopeDataSource_Requset;
			Debug.Assert(requestCmd != null);
			requestCmd.isSideStreamDataSource = type;
			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper);

			return cmdResult;
		}

		/// <summary>
		/// 获取客户端信息
		/// </summary>
		/// <param name="clients"></param>
		/// <returns></returns>
		public CmdResult GetClientInfo(out List<ClientInfo> clients)
		{
			// The list is created before sending. On failure the caller gets an empty list, not
			// the null the other query methods leave behind.
			clients = new List<ClientInfo>();

			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(DiagnosticsProtocol.CMDDiagnostics_1_RequireClientInfo, Direct.REQUEST);
			ICmdWrapper responseWrapper;
			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper, out responseWrapper);
			if (cmdResult.CommandState != CmdState.Success)
				return cmdResult;

			var responseCmd = responseWrapper.GetCmd() as Diagnostics_1_RequireClientInfo_Response;
			Debug.Assert(responseCmd != null);
			foreach (var ci in responseCmd.Clients)
			{
				// new Guid(byte[]) needs exactly 16 bytes and throws ArgumentException otherwise.
				// One malformed entry aborts the method after a successful exchange, with clients
				// only partly filled.
				clients.Add(new ClientInfo { GUID = new Guid(ci.GuidBytes), Name = ci.Name });
			}

			return cmdResult;
		}

		/// <summary>
		/// 查询设备参数历史数据
		/// </summary>
		/// <param name="beginDateTime"></param>
		/// <param name="endDateTime"></param>
		/// <param name="parameterIds"></param>
		/// <param name="historyData">历史数据</param>
		/// <param name="timeOutMS"></param>
		/// <returns></returns>
		public CmdResult QueryDeviceParameterHistoryData(DateTime beginDateTime, DateTime endDateTime, List<int> parameterIds,
			out HistoryData historyData, uint timeOutMS)
		{
			historyData = null;
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(DiagnosticsProtocol.CMDDiagnostics_1_QueryDeviceParameter, Direct.REQUEST);
			var requestCmd = cmdWrapper.GetCmd() as DiagnosticsProtocol.Diagnostics_1_QueryDeviceParameter_Request;
			Debug.Assert(requestCmd != null);
			// ToUniversalTime converts Local and Unspecified values as local time and leaves Utc
			// values unchanged. Both bounds therefore go out in UTC whatever kind the caller
			// passed.
			requestCmd.BeginDateTime = beginDateTime.ToUniversalTime();
			requestCmd.EndDateTime = endDateTime.ToUniversalTime();
			// Each id is narrowed with checked Convert.ToUInt16. An id of 70000 or -1 throws
			// OverflowException before anything is sent, and a null list throws on Select.
			requestCmd.ParameterIds = parameterIds.Select(Convert.ToUInt16).ToList();

			ICmdWrapper responseWrapper;
			// The caller's timeout replaces the default, since history queries may need longer
			// than a plain command.
			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper, out responseWrapper, timeOutMS);
			if (cmdResult.CommandState != CmdState.Success)
				return cmdResult;

			var responseCmd = responseWrapper.GetCmd() as DiagnosticsProtocol.Diagnostics_1_QueryDeviceParameter_Response;
			Debug.Assert(responseCmd != null);
			// The raw HistoricalData from the response is wrapped in HistoryData only after
			// success. On failure historyData stays null.
			historyData = new HistoryData(responseCmd.HistoricalData);

			return cmdResult;
		}

		/// <summary>
		/// 查询历史数据修改日志
		/// </summary>
		/// <param name="beginDateTime"></param>
		/// <param name="endDateTime"></param>
		/// <param name="settingLogs"></param>
		/// <param name="timeoutMs"></param>
		/// <returns></returns>
		public CmdResult QueryHistoryDataSettingLog(DateTime beginDateTime, DateTime endDateTime,
			out List<HistoricalDataSettingLog> settingLogs, uint timeoutMs)
		{
			settingLogs = null;
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(DiagnosticsProtocol.CMDDiagnostics_1_QueryHistoricalDataSettingLog,
				Direct.REQUEST);
			var requestCmd =
				cmdWrapper.GetCmd() as DiagnosticsProtocol.Diagnostics_1_QueryHistoricalDataSettingLog_Request;
			Debug.Assert(requestCmd != null);
			// The range bounds are converted to UTC the same way as in the parameter history
			// query.
			requestCmd.BeginDateTime = beginDateTime.ToUniversalTime();
			requestCmd.EndDateTime = endDateTime.ToUniversalTime();

			ICmdWrapper responseWrapper;
			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper, out responseWrapper, timeoutMs);
			if (cmdResult.CommandState != CmdState.Success)
				return cmdResult;

			var responseCmd =
				responseWrapper.GetCmd() as DiagnosticsProtocol.Diagnostics_1_QueryHistoricalDataSettingLog_Response;
			Debug.Assert(responseCmd != null);
			// The response's list is handed to the caller without conversion. settingLogs stays
			// null on any non-Success result.
			settingLogs = responseCmd.SettingLogs;

			return cmdResult;
		}

		/// <summary>
		/// 获取命令日志信息
		/// </summary>
		/// <param name="realTimeCommands"></param>
		/// <returns></returns>
		public CmdResult GetCommandLogInformation(out List<RealTimeCommandInformation> realTimeCommands)
		{
			realTimeCommands = null;
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(
				DiagnosticsProtocol.CMDDiagnostics_1_GetCommandLogInformation, Direct.REQUEST);

			ICmdWrapper responseWrapper;
			// No request fields are set and no explicit timeout is passed; the bare wrapper is
			// sent.
			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper, out responseWrapper);
			if (cmdResult.CommandState != CmdState.Success)
				return cmdResult;

			var responseCmd =
				responseWrapper.GetCmd() as DiagnosticsProtocol.Diagnostics_1_GetCommandLogInformation_Response;
			Debug.Assert(responseCmd != null);
			realTimeCommands = responseCmd.RealTimeCommands;

			return cmdResult;
		}

		/// <summary>
		/// 获取设备错误日志信息
		/// </summary>
		/// <param name="beginDateTime"></param>
		/// <param name="endDateTime"></param>
		/// <param name="moduleMask"></param>
		/// <param name="levelMask"></param>
		/// <param name="catelogMask"></param>
		/// <param name="deviceLogs"></param>
		/// <param name="timeOutMS"></param>
		/// <returns></returns>
		public CmdResult GetDeviceLogInformation(DateTime beginDateTime, DateTime endDateTime, uint moduleMask, ushort levelMask,
			byte catelogMask, out List<DeviceLogBlock> deviceLogs, uint timeOutMS)
		{
			deviceLogs = null;
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(DiagnosticsProtocol.CMDDiagnostics_1_GetDeviceLog,
				Direct.REQUEST);
			var requestCmd = cmdWrapper.GetCmd() as DiagnosticsProtocol.Diagnostics_1_GetDeviceLog_Request;
			Debug.Assert(requestCmd != null);
			// The dates are converted to UTC. The module, level and catalog masks are passed
			// through as bit masks without checks, so combining bits selects several groups at
			// once.
			requestCmd.BeginDateTime = beginDateTime.ToUniversalTime();
			requestCmd.EndDateTime = endDateTime.ToUniversalTime();
			requestCmd.CatelogMask = catelogMask;
			requestCmd.LevelMask = levelMask;
			requestCmd.ModuleMask = moduleMask;

			ICmdWrapper responseWrapper;
			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper, out responseWrapper, timeOutMS);
			if (cmdResult.CommandState != CmdState.Success)
				return cmdResult;

			var responseCmd = responseWrapper.GetCmd() as DiagnosticsProtocol.Diagnostics_1_GetDeviceLog_Response;
			Debug.Assert(responseCmd != null);
			// deviceLogs stays null unless the exchange succeeds, so null rather than an empty
			// list marks failure.
			deviceLogs = responseCmd.DeviceLogs;

			return cmdResult;
		}

		/// <summary>
		/// Sets the last sort calibration time.
		/// </summary>
		/// <param name="dateTime">The date time.</param>
		/// <returns></returns>
		public CmdResult SetLastSortCalibrationTime(DateTime dateTime, byte success)
		{
			var cmdWrapper =
				_sortCmdFactory.BuildCmdWrapper(DiagnosticsProtocol.CMDDiagnostics_1_SetLastSortCalibrationTime,
					Direct.REQUEST);
			var requestCmd =
				cmdWrapper.GetCmd() as DiagnosticsProtocol.Diagnostics_1_SetLastSortCalibrationTime_Request;
			Debug.Assert(requestCmd != null);
			// The time is sent as given, without the ToUniversalTime conversion the query methods
			// apply, so its kind is up to the caller.
			requestCmd.LastSortCalibrationTime = dateTime;
			requestCmd.Success = success;

			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper);
			return cmdResult;
		}

		/// <summary>
		/// 获取相机定时拍照设置信息
		/// </summary>
		/// <param name="isEnable">是否开启定时拍照</param>
		/// <param name="intervalSec">定时拍照间隔时间（单位秒）</param>
		/// <param name="durationMin">拍照时长（单位分钟）</param>
		/// <returns></returns>
		public CmdResult GetImageRecordConfig(out bool isEnable, out uint intervalSec, out uint durationMin)
		{
			// These defaults are what the caller sees whenever the exchange fails.
			isEnable = false;
			intervalSec = 0;
			durationMin = 0;

			var cmdWrapper =
				_sortCmdFactory.BuildCmdWrapper(DiagnosticsProtocol.CMDDiagnostics_1_GetImageRecordConfig,
					Direct.REQUEST);
			ICmdWrapper responseWrapper;
			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper, out responseWrapper);
			if (cmdResult.CommandState != CmdState.Success)
				return cmdResult;

			var responseCmd =
				responseWrapper.GetCmd() as DiagnosticsProtocol.Diagnostics_1_GetImageRecordConfig_Response;
			Debug.Assert(responseCmd != null);
			// Only the value 1 reads as enabled; any other byte, such as 2, yields false.
			// SetImageRecordConfig writes 1 or 0 to match.
			isEnable = responseCmd.IsTimerRecord == 1;
			intervalSec = responseCmd.Timer_IntervalSec;
			durationMin = responseCmd.Timer_DurationMin;

			return cmdResult;
		}

		/// <summary>
		/// 设置相机拍照信息
		/// </summary>
		/// <param name="isEnable">是否开启定时拍照</param>
		/// <param name="intervalSec">定时拍照间隔时间（单位秒）</param>
		/// <param name="durationMin">拍照时长（单位分钟）</param>
		/// <returns></returns>
		public CmdResult SetImageRecordConfig(bool isEnable, uint intervalSec, uint durationMin)
		{
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(DiagnosticsProtocol.CMDDiagnostics_1_SetImageRecordConfig,
				Direct.REQUEST);
			var requestCmd =
				cmdWrapper.GetCmd() as DiagnosticsProtocol.Diagnostics_1_SetImageRecordConfig_Requset;
			Debug.Assert(requestCmd != null);
			// The bool is encoded as 1 or 0 so that GetImageRecordConfig's == 1 test reads it back
			// the same way.
			requestCmd.IsTimerRecord = isEnable ? (byte)1 : (byte)0;
			requestCmd.Timer_IntervalSec = intervalSec;
			requestCmd.Timer_DurationMin = durationMin;

			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper);
			return cmdResult;
		}

		/// <summary>
		/// 获取液阀门视频拍照设置信息
		/// </summary>
		/// <param name="isTimerEnable">是否开启定时拍照</param>
		/// <param name="isCalibrationEnable">是否开启引流拍照</param>
		/// <param name="intervalMS">定时拍照间隔时间（单位毫秒）</param>
		/// <param name="durationMin">拍照时长（单位分钟）</param>
		/// <returns></returns>
		public CmdResult GetDropRecordConfig(out bool isTimerEnable, out bool isCalibrationEnable, out uint intervalMS,
			out uint durationMin)
		{
			isTimerEnable = false;
			isCalibrationEnable = false;
			intervalMS = 0;
			durationMin = 0;

			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(DiagnosticsProtocol.CMDDiagnostics_1_GetDropRecordConfig,
				Direct.REQUEST);
			ICmdWrapper responseWrapper;
			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper, out responseWrapper);
			if (cmdResult.CommandState != CmdState.Success)
				return cmdResult;

			var responseCmd = responseWrapper.GetCmd() as DiagnosticsProtocol.Diagnostics_1_GetDropRecordConfig_Response;
			Debug.Assert(responseCmd != null);
			// Both flags use the same rule as the image config: exactly 1 means on. Note that the
			// interval here is in milliseconds, not seconds.
			isTimerEnable = responseCmd.IsTimerRecord == 1;
			isCalibrationEnable = responseCmd.IsCalibrationRecord == 1;
			intervalMS = responseCmd.Timer_IntervalMS;
			durationMin = responseCmd.Timer_DurationMin;

			return cmdResult;
		}

		/// <summary>
		/// 设置液阀门视频拍照设置信息
		/// </summary>
		/// <param name="isTimerEnable">是否开启定时拍照</param>
		/// <param name="isCalibrationEnable">是否开启引流拍照</param>
		/// <param name="intervalMS">定时拍照间隔时间（单位毫秒）</param>
		/// <param name="durationMin">拍照时长（单位分钟）</param>
		/// <returns></returns>
		public CmdResult SetDropRecordConfig(bool isTimerEnable, bool isCalibrationEnable, uint intervalMS, uint durationMin)
		{
			var cmdWrapper =
				_sortCmdFactory.BuildCmdWrapper(DiagnosticsProtocol.CMDDiagnostics_1_SetDropRecordConfig, Direct.REQUEST);
			var requestCmd = cmdWrapper.GetCmd() as DiagnosticsProtocol.Diagnostics_1_SetDropRecordConfig_Requset;
			Debug.Assert(requestCmd != null);
			// Both flags are encoded as 1 or 0 to round-trip with GetDropRecordConfig.
			requestCmd.IsTimerRecord = isTimerEnable ? (byte)1 : (byte)0;
			requestCmd.IsCalibrationRecord = isCalibrationEnable ? (byte)1 : (byte)0;
			requestCmd.Timer_IntervalMS = intervalMS;
			requestCmd.Timer_DurationMin = durationMin;

			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper);
			return cmdResult;
		}

		/// <summary>
		/// 打开鞘液泵
		/// </summary>
		public CmdResult TurnOnSheath()
		{
			// This command has no request fields, so the wrapper is sent exactly as built.
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_TurnOnSheath, Direct.REQUEST);
			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper);

			return cmdResult;
		}

		/// <summary>
		/// 关闭鞘液泵
		/// </summary>
		public CmdResult TurnOffSheath()
		{
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_TurnOffSheath, Direct.REQUEST);
			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper);

			return cmdResult;
		}

		/// <summary>
		/// 发送液路模块热机状态查询,返回事件 LiquidWarmUp_Event_StatusQuery
		/// </summary>
		/// <returns></returns>
		public CmdResult StartFluidicsWarmUp()
		{
			// Sends the warm-up command with no payload. The returned result covers only the
			// command exchange; no response fields are read here.
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_FluidicModuleWarmUp,
				Direct.REQUEST);
			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper);
			return cmdResult;
		}

		public CmdResult FluidicSelfDiagnose()
		{
			// This command likewise carries no payload, and its result covers only the exchange.
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_FluidicSystemSelfDiagnose,
				Direct.REQUEST);
			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper);
			return cmdResult;
		}

		/// <summary>
		/// opto
		/// </summary>
		/// <param name="samplePressure"></param>
		public void SetSamplePressure(float samplePressure, Action<CmdResult> callback)
		{
			// Same request as the synchronous overload below, but it returns at once and reports
			// through callback.
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetSamplePressure,
				Direct.REQUEST);
			var requestCmd = cmdWrapper.GetCmd() as FluidicProtocol.Fluid_0_SetSamplePressure_Requset;
			Debug.Assert(requestCmd != null);
			requestCmd.Pressure = samplePressure;
			_commandSender.AsyncSendCmd(cmdWrapper, callback);
		}

		public CmdResult SetSamplePressure(float samplePressure)
		{
			// Blocking form of the overload above, returning the sender's result directly.
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetSamplePressure,
				Direct.REQUEST);
			var requestCmd = cmdWrapper.GetCmd() as FluidicProtocol.Fluid_0_SetSamplePressure_Requset;
			Debug.Assert(requestCmd != null);
			requestCmd.Pressure = samplePressure;
			return _commandSender.SyncSendCmd(cmdWrapper);
		}

		/// <summary>
		/// neptune
		/// </summary>
		/// <param name="isOnOff"></param>
		/// <param name="samplePressure"></param>
		/// <returns></returns>
		public CmdResult SetSampleRegulator(byte isOnOff, float samplePressure)
		{
			// Uses the Fluid_1 command set, unlike the Fluid_0 SetSamplePressure. It carries an
			// on/off byte together with the pressure in one request.
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_1_SetSampleRegulator,
				Direct.REQUEST);
			var requestCmd = cmdWrapper.GetCmd() as FluidicProtocol.Fluid_1_SetSampleRegulator_Requset;
			Debug.Assert(requestCmd != null);
			requestCmd.IsOnOff = isOnOff;
			requestCmd.Pressure = samplePressure;
			return _commandSender.SyncSendCmd(cmdWrapper);
		}

		/// <summary>
		/// 启动或停止鞘液自动压力补偿
		/// </summary>
		/// <param name="btEnable">等于0用于关闭，等于1用于打开</param>
		/// <returns></returns>
		public CmdResult SetSheathAutoCompensation(byte btEnable)
		{
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetSheathAutoCompensation,
				Direct.REQUEST);
			var requestCmd = cmdWrapper.GetCmd() as FluidicProtocol.Fluid_0_SetSheathAutoCompensation_Request;
			Debug.Assert(requestCmd != null);
			// btEnable is written as given; only the 0 and 1 values from the doc comment carry a
			// stated meaning.
			requestCmd.EnableAutoCompensition = btEnable;
			return _commandSender.SyncSendCmd(cmdWrapper);
		}


		/// <summary>
		/// 开启，关闭快速诊断液阀
		/// </summary>
		/// <param name="btOnOff">1开启 0关闭</param>
		/// <returns></returns>
		public CmdResult TurnFluidicErrorSimulatorOnOff(byte btOnOff)
		{
			// The command id and request class have different names, yet the factory must build
			// this exact request type for the cast to succeed.
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetErrorSimulatingState,
				Direct.REQUEST);
			var requestCmd =
				cmdWrapper.GetCmd() as FluidicProtocol.Fluid_0_TurnFluidicErrorSimulatorOnOff_Request;
			Debug.Assert(requestCmd != null);
			requestCmd.EnableErrorSimulator = btOnOff;
			return _commandSender.SyncSendCmd(cmdWrapper);
		}

		/// <summary>
		/// Sends one error code with its detected flag; both are written unchecked.
		/// </summary>
		public CmdResult SetFluidicErrSimulatorError(ushort uErrCode, byte btDetected)
		{
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetFluidicErrSimulatorError,
				Direct.REQUEST);
			var requestCmd =
				cmdWrapper.GetCmd() as FluidicProtocol.Fluid_0_SetFluidicErrSimulatorError_Request;
			Debug.Assert(requestCmd != null);
			requestCmd.ErrorCode = uErrCode;
			requestCmd.Detected = btDetected;
			return _commandSender.SyncSendCmd(cmdWrapper);
		}

		/// <summary>
		/// 设置液路压差
		/// </summary>
		/// <param name="pressureDifferenceLevel"></param>
		public CmdResult SetPressureDifference(byte pressureDifferenceLevel)
		{
			// The pressure difference level byte is passed through unchecked.
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetDifferentialPressure,
				Direct.REQUEST);
			var requestCmd = cmdWrapper.GetCmd() as FluidicProtocol.Fluid_0_SetDifferentialpressure_Requset;
			Debug.Assert(requestCmd != null);
			requestCmd.PressureDiff = pressureDifferenceLevel;
			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper);
			return cmdResult;
		}

		/// <summary>
		/// 设置上样加压Load参数
		/// </summary>
		/// <param name="pressureDifferenceLevel">压差等级</param>
		/// <param name="boostTime_ms">加压时间 低16位在用，其他在PC转向光学时转为1000整整倍数</param>
		/// <param name="boostPressure_psi">加压幅度</param>
		/// <returns></returns>
		public CmdResult SetLoadParameter(byte pressureDifferenceLevel, uint boostTime_ms, float boostPressure_psi)
		{
			var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(FluidicProtocol.CMDFluid_0_SetLoadParameter,
				Direct.REQUEST);
			var requestCmd = cmdWrapper.GetCmd() as FluidicProtocol.Fluid_0_SetLoadParameter_Requset;
			Debug.Assert(requestCmd != null);
			requestCmd.PressureDiff = pressureDifferenceLevel;
			// The full 32-bit boost time is written unchanged. No masking to the low 16 bits and
			// no rounding to whole seconds happens here.
			requestCmd.BoostTime_ms = boostTime_ms;
			requestCmd.BoostPressure_psi = boostPressure_psi;
			var cmdResult = _commandSender.SyncSendCmd(cmdWrapper);
			return cmdResult;
		}

	}
}
