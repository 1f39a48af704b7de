/*
 * Laser, gain and related instrument settings are sent as request/reply commands. Every method
 * builds a command wrapper from _sortCmdFactory by protocol command ID. It casts the wrapped
 * command to its concrete request type, copies the arguments into it, and sends it through the
 * shared _commandSender. Setters return only the CmdResult. Getters first reset their out values
 * and return early on any non-success state. Only on success do they cast the reply and copy its
 * fields out. Gain values below MIN_REASONABLE_VOLTAGE are raised to that floor before sending.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Kernel;
using Kernel.Interface;
using Kernel.Interface.Protocol;
using Protocol_CSharp.ProtocolStruct;
using static Protocol_CSharp.ProtocolStruct.IntellisortProtocol;
using static Protocol_CSharp.ProtocolStruct.LaserProtocol;
using static Protocol_CSharp.ProtocolStruct.ParameterProtocol;

namespace CommunicationAPI
{
    internal partial class CommandDriver : ICommandDriver
    {
        /// <summary>
        /// 设置色散噪声测试幅度值
        /// </summary>
        /// <param name="amplitude">
        /// 噪声幅度
        /// </param>
        /// <returns>
        /// 命令结果
        /// </returns>
        public CmdResult SetIntelliParaByNozzle(float amplitude)
        {
       
            // The factory returns a generic wrapper for the given command ID; the concrete request
            // object inside it is filled in before sending.
            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(
                IntellisortProtocol.CMDIntellisort_1_SetIntelliParaByNozzle);
            // GetCmd returns the inner command; the as-cast yields null if the factory built
            // another type. Debug.Assert only checks this in debug builds, so in release builds a
            // mismatch surfaces as a NullReferenceException on the next assignment.
            IntelliSort_1_SetIntelliParaByNozzle_Request requestActual =
                request.GetCmd() as IntelliSort_1_SetIntelliParaByNozzle_Request;
            Debug.Assert(requestActual != null);
            requestActual.Amplitude = amplitude;
            // The amplitude is sent unchanged with no range check, and no reply payload is read;
            // the caller learns the outcome only from the CmdResult's CommandState.
            var cmdBack = _commandSender.SyncSendCmd(request);
            
            return cmdBack;
        }

        public CmdResult GetLaserStateValue(byte iLaserId, out byte? state)
        {
            // The out value is cleared before anything is sent, so every early return leaves it
            // null. Callers can treat null as "no state was read", distinct from any real byte
            // value.
            state = null;

            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(
                LaserProtocol.CMDLaser_0_GetState);
            Laser_0_GetState_Requset requestActual =
                request.GetCmd() as Laser_0_GetState_Requset;
            Debug.Assert(requestActual != null);
            requestActual.LaserID = iLaserId;
            ICmdWrapper response;
            // This SyncSendCmd overload also hands back the reply wrapper, which getters need for
            // the payload; setters use the overload without it.
            var cmdBack = _commandSender.SyncSendCmd(request, out response);
            // On any state other than Success the reply is not touched, because it may not hold a
            // valid reply; the failed CmdResult, with its errors, goes back to the caller as is.
            if (cmdBack.CommandState != CmdState.Success)
            {
                return cmdBack;
            }

            // The reply is cast to the type matching CMDLaser_0_GetState; as with requests, only
            // debug builds assert that the cast worked.
            Laser_0_GetState_Response responseActual = response.GetCmd() as Laser_0_GetState_Response;
            Debug.Assert(responseActual != null);
            state = responseActual.State;

            return cmdBack;
        }

        public CmdResult SetLaserSwitch(byte iLaserId, byte iOnOff)
        {
            // LaserID and OnOff are copied through without validation, so the meaning and range of
            // iOnOff are left to the receiving side.
            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(LaserProtocol.CMDLaser_0_SetLaserSwitch);
            Laser_0_SetLaserSwitch_Requset requestActual =
                request.GetCmd() as Laser_0_SetLaserSwitch_Requset;
            Debug.Assert(requestActual != null);
            requestActual.LaserID = iLaserId;
            requestActual.OnOff = iOnOff;
            var cmdBack = _commandSender.SyncSendCmd(request);

            return cmdBack;
        }

        /// <summary>
        /// Both outputs come from the same GetLaserCurrent reply: fCurrentA receives the SOA field
        /// and fCurrentB the DFB field. Both stay null on failure.
        /// </summary>
        public CmdResult GetLaserCurrentValue(byte iLaserId, out float? fCurrentA, out float? fCurrentB)
        {
            fCurrentA = null;
            fCurrentB = null;

            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(
                LaserProtocol.CMDLaser_1_GetLaserCurrent);
            Laser_1_GetLaserCurrent_Requset requestActual = request.GetCmd() as Laser_1_GetLaserCurrent_Requset;
            Debug.Assert(requestActual != null);
            requestActual.LaserID = iLaserId;
            ICmdWrapper response;
            var cmdBack = _commandSender.SyncSendCmd(request, out response);
            if (cmdBack.CommandState != CmdState.Success)
            {
                return cmdBack;
            }

            Laser_1_GetLaserCurrent_Response responseActual =
                response.GetCmd() as Laser_1_GetLaserCurrent_Response;
            Debug.Assert(responseActual != null);
            // A and B map to SOA and DFB respectively; SetLaserCurrentValue uses the same pairing,
            // so values read here can be written back directly.
            fCurrentA = responseActual.SOA;
            fCurrentB = responseActual.DFB;

            return cmdBack;
        }

        public CmdResult SetLaserCurrentValue(byte iLaserId, float fCurrentA, float fCurrentB)
        {
            // Writes both currents in one command. SetLaserCurrent uses the same command ID but
            // fills only SOA.
            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(LaserProtocol.CMDLaser_0_SetLaserCurrent);
            Laser_0_SetLaserCurrent_Requset requestActual =
                request.GetCmd() as Laser_0_SetLaserCurrent_Requset;
            Debug.Assert(requestActual != null);
            requestActual.LaserID = iLaserId;
            requestActual.SOA = fCurrentA;
            requestActual.DFB = fCurrentB;
            var cmdBack = _commandSender.SyncSendCmd(request);

            return cmdBack;
        }

        public CmdResult SetLaserCurrent(byte iLaserId, float fCurrentA)
        {
            // Same command as SetLaserCurrentValue, but only SOA is assigned below. DFB keeps
            // whatever value the freshly built request object starts with.
            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(LaserProtocol.CMDLaser_0_SetLaserCurrent);
            Laser_0_SetLaserCurrent_Requset requestActual =
                request.GetCmd() as Laser_0_SetLaserCurrent_Requset;
            Debug.Assert(requestActual != null);
            requestActual.LaserID = iLaserId;
            requestActual.SOA = fCurrentA;
            var cmdBack = _commandSender.SyncSendCmd(request);

            return cmdBack;
        }
        /// <summary>
        /// Reads the same GetLaserCurrent reply as GetLaserCurrentValue but returns only the SOA
        /// field; DFB is read but not passed out.
        /// </summary>
        public CmdResult GetLaserCurrent(byte laserId, out float? fCurrent)
        {
            fCurrent = null;

            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(
                LaserProtocol.CMDLaser_1_GetLaserCurrent);
            Laser_1_GetLaserCurrent_Requset requestActual = request.GetCmd() as Laser_1_GetLaserCurrent_Requset;
            Debug.Assert(requestActual != null);
            requestActual.LaserID = laserId;
            ICmdWrapper response;
            var cmdBack = _commandSender.SyncSendCmd(request, out response);
            if (cmdBack.CommandState != CmdState.Success)
            {
                return cmdBack;
            }

            Laser_1_GetLaserCurrent_Response responseActual =
                response.GetCmd() as Laser_1_GetLaserCurrent_Response;
            Debug.Assert(responseActual != null);
            fCurrent = responseActual.SOA;

            return cmdBack;
        }

        /// <summary>
        /// Reads the power for one laser ID; fPower stays null unless the send reports Success.
        /// </summary>
        public CmdResult GetLaserPowerValue(byte iLaserId, out float? fPower)
        {
            fPower = null;

            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(
                LaserProtocol.CMDLaser_0_GetLaserPower);
            Laser_0_GetLaserPower_Requset requestActual =
                request.GetCmd() as Laser_0_GetLaserPower_Requset;
            Debug.Assert(requestActual != null);
            requestActual.LaserID = iLaserId;
            ICmdWrapper response;
            var cmdBack = _commandSender.SyncSendCmd(request, out response);
            if (cmdBack.CommandState != CmdState.Success)
            {
                return cmdBack;
            }

            Laser_0_GetLaserPower_Response responseActual =
                response.GetCmd() as Laser_0_GetLaserPower_Response;
            Debug.Assert(responseActual != null);
            fPower = responseActual.PowerValue;

            return cmdBack;
        }

        public CmdResult GetLaserTemperatureValue(byte iLaserId, out float? getResult)
        {
            getResult = null;

            // The request carries only the laser ID; the reply's Temperature field is copied to
            // getResult on success.
            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(LaserProtocol.CMDLaser_0_GetLaserTemperature);
            Laser_0_GetLaserTemperature_Requset requestActual =
                request.GetCmd() as Laser_0_GetLaserTemperature_Requset;
            Debug.Assert(requestActual != null);
            requestActual.LaserID = iLaserId;
            ICmdWrapper response;
            var cmdBack = _commandSender.SyncSendCmd(request, out response);
            if (cmdBack.CommandState != CmdState.Success)
            {
                return cmdBack;
            }

            Laser_0_GetLaserTemperature_Response responseActual =
                response.GetCmd() as Laser_0_GetLaserTemperature_Response;
            Debug.Assert(responseActual != null);
            getResult = responseActual.Temperature;

            return cmdBack;
        }

        public CmdResult GetLaserSystemState(out uint? uP0)
        {
            uP0 = null;

            ICmdWrapper response;
            // This command has no request fields to fill, so the wrapper is sent as built. Only
            // the P0 field of the reply is passed out.
            ICmdWrapper request
                = _sortCmdFactory.BuildCmdWrapper(
                    LaserProtocol.CMDLaser_1_GetLaserSystemState);
            var cmdBack = _commandSender.SyncSendCmd(request, out response);
            if (cmdBack.CommandState != CmdState.Success)
            {
                return cmdBack;
            }

            Laser_1_GetLaserSystemState_Response lwResp =
                response.GetCmd() as Laser_1_GetLaserSystemState_Response;
            Debug.Assert(lwResp != null);
            uP0 = lwResp.P0;

            return cmdBack;
        }

        public CmdResult GetLaserBoardInfo(out byte? btBoardID, out byte? btBoardVersion)
        {
            btBoardID = null;
            btBoardVersion = null;
            ICmdWrapper response;
            // Board information is not tied to a laser ID, so the request is sent without setting
            // any fields. Both outputs are filled together from one reply.
            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(LaserProtocol.CMDLaser_1_GetLaserBoardInfo);
            var cmdBack = _commandSender.SyncSendCmd(request, out response);
            if (cmdBack.CommandState != CmdState.Success)
            {
                return cmdBack;
            }

            Laser_1_GetLaserBoardInfo_Response lwResp = response.GetCmd() as Laser_1_GetLaserBoardInfo_Response;
            Debug.Assert(lwResp != null);
            btBoardID = lwResp.BoardID;
            btBoardVersion = lwResp.BoardVersion;

            return cmdBack;
        }

        public CmdResult GetLaserLifeTime(byte iLaserId, out uint? onOffTimes, out uint? workTime)
        {
            onOffTimes = null;
            workTime = null;

            // Both counters come from one reply for the given laser ID and are set together; on
            // failure both remain null.
            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(
                LaserProtocol.CMDLaser_1_GetLaserLifeTime);
            Laser_1_GetLaserLifeTime_Requset requestActual =
                request.GetCmd() as Laser_1_GetLaserLifeTime_Requset;
            Debug.Assert(requestActual != null);
            requestActual.LaserID = iLaserId;
            ICmdWrapper response;
            var cmdBack = _commandSender.SyncSendCmd(request, out response);
            if (cmdBack.CommandState != CmdState.Success)
            {
                return cmdBack;
            }

            Laser_1_GetLaserLifeTime_Response responseActual =
                response.GetCmd() as Laser_1_GetLaserLifeTime_Response;
            Debug.Assert(responseActual != null);
            onOffTimes = responseActual.OnOffTimes;
            workTime = responseActual.WorkTime;

            return cmdBack;
        }

        /// <summary>
        /// Both counters default to 0, so calling SetLaserLifeTime(id) alone writes zero for both
        /// on-off count and work time.
        /// </summary>
        public CmdResult SetLaserLifeTime(byte iLaserId, uint onOffTimes = 0, uint workTime = 0)
        {
            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(
                LaserProtocol.CMDLaser_1_SetLaserLifeTime);
            Laser_1_SetLaserLifeTime_Requset requestActual
                = request.GetCmd() as Laser_1_SetLaserLifeTime_Requset;
            Debug.Assert(requestActual != null);
            requestActual.LaserID = iLaserId;
            requestActual.OnOffTimes = onOffTimes;
            requestActual.WorkTime = workTime;
            var cmdBack = _commandSender.SyncSendCmd(request);

            return cmdBack;
        }

        /// <summary>
        /// All five outputs start as null and are filled from a single reply only when the command
        /// succeeds, so they are either all set or all null.
        /// </summary>
        public CmdResult GetSystemState(out float? workVoltage, out float? workCurrent, out byte? overVoltageState,
            out byte? overCurrentState, out byte? interlockState)
        {
            workVoltage = null;
            workCurrent = null;
            overVoltageState = null;
            overCurrentState = null;
            interlockState = null;

            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(LaserProtocol.CMDLaser_0_GetSystemState);
            ICmdWrapper response;
            var cmdBack = _commandSender.SyncSendCmd(request, out response);
            if (cmdBack.CommandState != CmdState.Success)
            {
                return cmdBack;
            }

            Laser_0_GetSystemState_Response responseActual =
                response.GetCmd() as Laser_0_GetSystemState_Response;
            Debug.Assert(responseActual != null);
            workVoltage = responseActual.WorkVoltage;
            workCurrent = responseActual.WorkCurrent;
            overVoltageState = responseActual.OverVoltageState;
            overCurrentState = responseActual.OverCurrentState;
            interlockState = responseActual.InterlockState;

            return cmdBack;
        }

        public CmdResult SetLEDState(byte btLEDID, byte btState)
        {
            // LED ID and state are passed through unchanged; no check is made here that either
            // value is in range.
            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(LaserProtocol.CMDLaser_1_SetLEDState);
            Laser_1_SetLEDState_Request requestActual =
                request.GetCmd() as Laser_1_SetLEDState_Request;
            Debug.Assert(requestActual != null);
            requestActual.LEDID = btLEDID;
            requestActual.State = btState;
            var cmdBack = _commandSender.SyncSendCmd(request);

            return cmdBack;
        }

        public CmdResult MoveSortRescueMotor(byte btDirection)
        {
            // The direction byte is copied into the request unchanged. SetActionOfWasterCatcher
            // sends this same command with the same field.
            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(LaserProtocol.CMDLaser_1_MoveSortRescueMotor);
            Laser_1_MoveSortRescueMotor_Request requestActual =
                request.GetCmd() as Laser_1_MoveSortRescueMotor_Request;
            Debug.Assert(requestActual != null);
            requestActual.Direction = btDirection;
            var cmdBack = _commandSender.SyncSendCmd(request);

            return cmdBack;
        }

        /// <summary>
        /// A null dictionary makes the foreach throw NullReferenceException before anything is
        /// sent. An empty one sends a request with no entries. Entries are added in the
        /// dictionary's enumeration order.
        /// </summary>
        public CmdResult SetLaserEnable(Dictionary<byte, byte> dicLaserEnable)
        {
            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(LaserProtocol.CMDLaser_0_SetLaserEnable);
            Laser_0_SetLaserEnable_Requset requestActual =
                request.GetCmd() as Laser_0_SetLaserEnable_Requset;
            Debug.Assert(requestActual != null);

            foreach (KeyValuePair<byte, byte> item in dicLaserEnable)
            {
                // Key and value go into the request's LaserEnable collection as they are; the
                // source dictionary cannot hold duplicate keys, so each laser ID appears once.
                requestActual.LaserEnable.Add(item.Key, item.Value);
            }

            var cmdBack = _commandSender.SyncSendCmd(request);

            return cmdBack;
        }

        public CmdResult SetActionOfWasterCatcher(byte uRescue)
        {
            // Builds CMDLaser_1_MoveSortRescueMotor and puts uRescue in Direction, exactly as
            // MoveSortRescueMotor does; the two calls put the same value into the same request
            // field.
            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(LaserProtocol.CMDLaser_1_MoveSortRescueMotor);
            Laser_1_MoveSortRescueMotor_Request requestActual =
                request.GetCmd() as Laser_1_MoveSortRescueMotor_Request;
            Debug.Assert(requestActual != null);
            requestActual.Direction = uRescue;
            var cmdBack = _commandSender.SyncSendCmd(request);

            return cmdBack;
        }

        public CmdResult GetWasteCatcherState(out byte? btState)
        {
            btState = null;

            ICmdWrapper response;
            // No request fields are set; the State byte of the reply is returned through btState,
            // which stays null on failure.
            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(
                LaserProtocol.CMDLaser_1_GetWasteCatcherState);
            var cmdBack = _commandSender.SyncSendCmd(request, out response);
            if (cmdBack.CommandState != CmdState.Success)
            {
                return cmdBack;
            }

            Laser_1_GetWasteCatcherState_Response lwResp =
                response.GetCmd() as Laser_1_GetWasteCatcherState_Response;
            Debug.Assert(lwResp != null);
            btState = lwResp.State;

            return cmdBack;
        }
        /// <summary>
        /// btState is written to the request's Start field, and the send result is returned
        /// directly without reading the reply payload.
        /// </summary>
        public CmdResult Calibrate561QDPower(byte btState)
        {
            ICmdWrapper response;
            ICmdWrapper request
                = _sortCmdFactory.BuildCmdWrapper(
                    LaserProtocol.CMDLaser_1_Calibrate561QDPower);
            Laser_1_Calibrate561QDPower_Request calibrateRequest =
                request.GetCmd() as Laser_1_Calibrate561QDPower_Request;
            Debug.Assert(calibrateRequest != null);
            calibrateRequest.Start = btState;
            return _commandSender.SyncSendCmd(request, out response);
        }

        /// <summary>
        /// The four ushort values are copied unchanged; nothing here checks that the lower limit is
        /// below the upper limit or that the power lies between them.
        /// </summary>
        public CmdResult Set561QDCalibrationParameters(ushort calibrationPower, ushort upperlimitofCalibrationPower, ushort lowerlimitofCalibrationPower, ushort errorlimitofCalibrationPower)
        {
            ICmdWrapper response;
            ICmdWrapper request
                = _sortCmdFactory.BuildCmdWrapper(
                    LaserProtocol.CMDLaser_1_Set561QDCalibrationParameters);
            Laser_1_Set561QDCalibrationParameters_Request parametersRequest =
                request.GetCmd() as Laser_1_Set561QDCalibrationParameters_Request;
            Debug.Assert(parametersRequest != null);
            parametersRequest.CalibrationPower = calibrationPower;
            parametersRequest.UpperlimitofCalibrationPower = upperlimitofCalibrationPower;
            parametersRequest.LowerlimitofCalibrationPower = lowerlimitofCalibrationPower;
            parametersRequest.ErrorlimitofCalibrationPower = errorlimitofCalibrationPower;
            return _commandSender.SyncSendCmd(request, out response);
        }

        /// <summary>
        /// These outputs are non-nullable and reset to 0. After a failed send they still read 0,
        /// which looks like a real zero reply, so callers must check CommandState first.
        /// </summary>
        public CmdResult Get561QDCalibrationParameters(out ushort calibrationPower, out ushort upperlimitofCalibrationPower, out ushort lowerlimitofCalibrationPower, out ushort errorlimitofCalibrationPower)
        {
            calibrationPower = 0;
            upperlimitofCalibrationPower = 0;
            lowerlimitofCalibrationPower = 0;
            errorlimitofCalibrationPower = 0;

            ICmdWrapper response;
            ICmdWrapper request
                = _sortCmdFactory.BuildCmdWrapper(
                    LaserProtocol.CMDLaser_1_Get561QDCalibrationParameters);
            var cmdBack = _commandSender.SyncSendCmd(request, out response);
            if (cmdBack.CommandState != CmdState.Success)
            {
                return cmdBack;
            }
            // On success all four values are copied from one reply, so they always come from the
            // same snapshot of the device settings.
            Laser_1_Get561QDCalibrationParameters_Response lwResp =
                response.GetCmd() as Laser_1_Get561QDCalibrationParameters_Response;
            Debug.Assert(lwResp != null);
            calibrationPower = lwResp.CalibrationPower;
            upperlimitofCalibrationPower = lwResp.UpperlimitofCalibrationPower;
            lowerlimitofCalibrationPower = lwResp.LowerlimitofCalibrationPower;
            errorlimitofCalibrationPower = lwResp.ErrorlimitofCalibrationPower; return cmdBack;
        }

        public CmdResult Get561QDCalibrationState(out byte btState)
        {
            // As with the calibration parameters, btState is 0 both on failure and when the device
            // reports 0; only CommandState tells them apart.
            btState = 0;
            ICmdWrapper response;
            ICmdWrapper request
                = _sortCmdFactory.BuildCmdWrapper(
                    LaserProtocol.CMDLaser_1_Get561QDCalibrationState);
            var cmdBack = _commandSender.SyncSendCmd(request, out response);
            if (cmdBack.CommandState != CmdState.Success)
            {
                return cmdBack;
            }
            Laser_1_Get561QDCalibrationState_Response lwResp =
                response.GetCmd() as Laser_1_Get561QDCalibrationState_Response;
            Debug.Assert(lwResp != null);
            btState = lwResp.State; return cmdBack;
        }

        /// <summary>
        /// Sends the SetUpperLimitationCurrent command, so the SOA and DFB values set the per-laser
        /// upper current limits. GetLaserCurrentLimitation reads those limits back.
        /// </summary>
        public CmdResult SetLaserCurrentLimitation(byte laserID, float soa, float dfb)
        {
            ICmdWrapper response;
            ICmdWrapper request
                = _sortCmdFactory.BuildCmdWrapper(
                    LaserProtocol.CMDLaser_1_SetUpperLimitationCurrent);
            Laser_1_SetUpperLimitationCurrent_Request requestActual =
                request.GetCmd() as Laser_1_SetUpperLimitationCurrent_Request;
            Debug.Assert(requestActual != null);
            requestActual.LaserID = laserID;
            requestActual.SOA = soa;
            requestActual.DFB = dfb;
            return _commandSender.SyncSendCmd(request, out response);
        }

        /// <summary>
        /// Outputs are plain floats reset to 0, so a failed read returns 0 for both limits; check
        /// CommandState before using them.
        /// </summary>
        public CmdResult GetLaserCurrentLimitation(byte laserID, out float soa, out float dfb)
        {
            soa = 0;
            dfb = 0;

            ICmdWrapper response;
            ICmdWrapper request
                = _sortCmdFactory.BuildCmdWrapper(
                    LaserProtocol.CMDLaser_1_GetUpperLimitationCurrent);
            Laser_1_GetUpperLimitationCurrent_Request requestActual =
                request.GetCmd() as Laser_1_GetUpperLimitationCurrent_Request;
            Debug.Assert(requestActual != null);
            requestActual.LaserID = laserID;
            var cmdBack = _commandSender.SyncSendCmd(request, out response);
            if (cmdBack.CommandState != CmdState.Success)
            {
                return cmdBack;
            }
            // On success both upper limits are copied from the GetUpperLimitationCurrent reply in
            // the same SOA/DFB order used by the setter.
            Laser_1_GetUpperLimitationCurrent_Response lwResp =
                response.GetCmd() as Laser_1_GetUpperLimitationCurrent_Response;                                                                     
            soa = lwResp.SOA;
            dfb = lwResp.DFB;
            return cmdBack;
        }

        public CmdResult SetGain(int channelId, int value)
        {
            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(
                ParameterProtocol.CMDParameter_1_SetGain);
            // channelId is sent as the DAID field; the gain is first copied as given and may be
            // replaced by the floor just below.
            Parameter_1_SetGain_Requset requestActual = request.GetCmd() as Parameter_1_SetGain_Requset;
            Debug.Assert(requestActual != null);
            requestActual.DAID = channelId;
            requestActual.Gain = value;
            //电压范围不应该小于218
            if (value < MIN_REASONABLE_VOLTAGE)
            {
                requestActual.Gain = MIN_REASONABLE_VOLTAGE;
            }
            var cmdBack = _commandSender.SyncSendCmd(request);

            return cmdBack;
        }
    
        /// <summary>
        /// GetGain returns the device's value unchanged with no floor applied. getResult stays null
        /// on failure.
        /// </summary>
        public CmdResult GetGain(int channelId, out int? getResult)
        {
            getResult = null;

            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(
                ParameterProtocol.CMDParameter_1_GetGain);
            Parameter_1_GetGain_Requset requestActual = request.GetCmd() as Parameter_1_GetGain_Requset;
            Debug.Assert(requestActual != null);
            requestActual.DAID = channelId;
            ICmdWrapper response;
            var cmdBack = _commandSender.SyncSendCmd(request, out response);
            if (cmdBack.CommandState != CmdState.Success)
            {
                return cmdBack;
            }

            Parameter_1_GetGain_Response responseActual = response.GetCmd() as Parameter_1_GetGain_Response;
            Debug.Assert(responseActual != null);
            getResult = responseActual.Gain;

            return cmdBack;
        }

        /// <summary>
        /// 设置放大倍数列表
        /// <para>
        /// key:通道号,从0开始，0：通道1放大倍数，1：通道2放大倍数，2：通道3放大倍数
        /// </para>
        /// </summary>
        public CmdResult SetGainList(Dictionary<int, int> idValuePair)
        {
            // All channels are sent in one command; each value gets the same floor as SetGain
            // before being added.
            ICmdWrapper request = _sortCmdFactory.BuildCmdWrapper(
                ParameterProtocol.CMDParameter_1_SetGainList);
            Parameter_1_SetGainList_Requset requestActual = request.GetCmd() as Parameter_1_SetGainList_Requset;
            Debug.Assert(requestActual != null);

            foreach (var item in idValuePair)
            {
                // Example: {0:100, 1:500, 2:218} becomes {0:218, 1:500, 2:218} in the request. An
                // empty dictionary sends an empty gain list.
                var gain = item.Value;
                //电压范围不应该小于218
                if (gain < MIN_REASONABLE_VOLTAGE)
                {
                    gain = MIN_REASONABLE_VOLTAGE;
                }
                requestActual.GainListInfo.Add(item.Key, gain);
            }

            var cmdBack = _commandSender.SyncSendCmd(request);
            return cmdBack;
        }
    }
}
