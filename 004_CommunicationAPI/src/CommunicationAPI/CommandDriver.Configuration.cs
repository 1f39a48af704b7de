/*
 * Sends configuration and registration commands to the instrument and turns the replies into out
 * parameters. Every method follows one pattern: it asks _sortCmdFactory for a command wrapper
 * keyed by a protocol constant, fills the request from GetCmd when the command carries data, and
 * sends it with _commandSender.SyncSendCmd. On success it casts the received wrapper's command to
 * the matching response type and reads the outputs from it. Outputs get default values first, so
 * they are assigned even when the send fails, and callers should check CommandState before using
 * them. RegisterClient alone uses the connection supervisor protocol, builds its own CmdResult for
 * a malformed request, and decodes ASCII text from the reply.
 */
using CommunicationAPI.Errors;
using System;
using Kernel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Kernel.Interface.Protocol;
using Protocol_CSharp.ProtocolStruct;
using static Protocol_CSharp.ProtocolStruct.ConfigurationProtocol;
using System.Runtime.InteropServices;
using static Protocol_CSharp.ProtocolStruct.ConnectionSupervisorProtocol;
namespace CommunicationAPI
{
    internal partial class CommandDriver : ICommandDriver
    {
        /// <summary>
        /// The port arrives as text and is converted before anything is sent. A non-numeric string
        /// throws FormatException and a value above 65535 throws OverflowException, so the device
        /// is never contacted in those cases. The reply wrapper is not read; only the sender's
        /// result is returned.
        /// </summary>
        public CmdResult SetCommunicationInfoConfiguration(string cytoMeterIp, string cytoMeterPort)
        {
            ICmdWrapper recv;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_SetCommunicationInfoConfiguration);
            Configuration_0_SetCommunicationInfoConfiguration_Request request = cmdWrapper.GetCmd() as Configuration_0_SetCommunicationInfoConfiguration_Request;
            // Debug.Assert checks only in debug builds. In other builds a wrong request type shows
            // up on the next line as a NullReferenceException.
            Debug.Assert(request != null);
            request.CytometryIp = cytoMeterIp;
            // Example: "8080" becomes 8080, while "70000" throws OverflowException because it does
            // not fit in a UInt16.
            request.CytometryPort = Convert.ToUInt16(cytoMeterPort);
            var result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            return result;
        }

        /// <summary>
        /// The reset command carries no payload, and nothing is read back from the reply.
        /// </summary>
        public CmdResult ResetCommunicationInfoConfiguration()
        {
            ICmdWrapper recv;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_ResetCommunicationInfoConfiguration);
            var result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            return result;
        }

        /// <summary>
        /// The defaults set below are what the caller sees when the send fails. isRequire stays
        /// null, isOndemandMode stays false and the three numbers stay 0. The reply carries no
        /// on-demand flag; the flag is worked out from the reply's start time and duration.
        /// </summary>
        public CmdResult GetHistoricalDataConfiguration(out byte? isRequire, out uint? requireInterval, out bool? isOndemandMode, out uint? ondemandInterval, out uint? ondemandDuration)
        {
            ICmdWrapper recv;
            requireInterval = 0;
            isRequire = null;
            isOndemandMode = false;
            ondemandInterval = 0;
            ondemandDuration = 0;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_GetHistoricalDataConfiguration);
            var result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            // On failure the reply is not read, so the defaults above remain in the out
            // parameters.
            if (result.CommandState != CmdState.Success)
                return result;
            Configuration_0_GetHistoricalDataConfiguration_Response response =
                recv.GetCmd() as Configuration_0_GetHistoricalDataConfiguration_Response;
            Debug.Assert(response != null);
            isRequire = response.IsRequire;
            requireInterval = response.RequireInterval;
            ondemandInterval = response.OndemandInterval;
            ondemandDuration = response.OndemandDuration;
            // On-demand mode counts as active while the start time plus the duration in minutes
            // has not passed the local clock. Example: start 10:00 and duration 30 give true until
            // 10:30 and false at 10:31. A duration of 0 gives true only if the start time is now
            // or in the future.
            isOndemandMode = response.OndemandDateTime.AddMinutes(ondemandDuration.Value)>=DateTime.Now;
            return result;
        }

        /// <summary>
        /// Each argument is copied into the request unchanged, including isOndemandMode as a raw
        /// byte. GetHistoricalDataConfiguration does not read this flag back; it works out the mode
        /// from the time window instead.
        /// </summary>
        public CmdResult SetHistoricalDataConfiguration(byte isRequire, uint requireInterval, byte isOndemandMode, uint ondemandInterval, uint ondemandDuration)
        {
            ICmdWrapper recv;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_SetHistoricalDataConfiguration);
            Configuration_0_SetHistoricalDataConfiguration_Request request = cmdWrapper.GetCmd() as Configuration_0_SetHistoricalDataConfiguration_Request;
            Debug.Assert(request != null);
            request.RequireInterval = requireInterval;
            request.IsRequire = isRequire;
            request.IsOndemandMode = isOndemandMode;
            request.OndemandInterval = ondemandInterval;
            request.OndemandDuration = ondemandDuration;
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            return result;
        }

        /// <summary>
        /// Works the same way as GetHistoricalDataConfiguration but sends the reset command. The
        /// values after the reset come back through the same out parameters, with the same defaults
        /// on failure and the same time-window rule for isOndemandMode.
        /// </summary>
        public CmdResult ResetHistoricalDataConfiguration(out byte? isRequire, out uint? requireInterval, out bool? isOndemandMode, out uint? ondemandInterval, out uint? ondemandDuration)
        {
            ICmdWrapper recv;
            requireInterval = 0;
            isRequire = null;
            isOndemandMode = false;
            ondemandInterval = 0;
            ondemandDuration = 0;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_ResetHistoricalDataConfiguration);
            var result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            if (result.CommandState != CmdState.Success)
                return result;
            Configuration_0_ResetHistoricalDataConfiguration_Response response =
                recv.GetCmd() as Configuration_0_ResetHistoricalDataConfiguration_Response;
            Debug.Assert(response != null);
            isRequire = response.IsRequire;
            requireInterval = response.RequireInterval;
            ondemandInterval = response.OndemandInterval;
            ondemandDuration = response.OndemandDuration;
            // The same rule as the getter applies: active only if OndemandDateTime plus
            // OndemandDuration minutes is at or after DateTime.Now.
            isOndemandMode = response.OndemandDateTime.AddMinutes(ondemandDuration.Value) >= DateTime.Now;
            return result;
        }

        /// <summary>
        /// loggingLevel is nullable but defaults to 0, not null. On a failed send the caller cannot
        /// tell level 0 from no answer without checking CommandState.
        /// </summary>
        public CmdResult GetLoggingLevelConfiguration(out byte? loggingLevel)
        {
            ICmdWrapper recv;
            loggingLevel = 0;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_GetLoggingLevelConfiguration);
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            if (result.CommandState != CmdState.Success)
                return result;
            Configuration_0_GetLoggingLevelConfiguration_Response response =
                recv.GetCmd() as Configuration_0_GetLoggingLevelConfiguration_Response;
            Debug.Assert(response != null);
            loggingLevel = response.LoggingLevel;
            return result;
        }

        /// <summary>
        /// The level byte goes to the device as is; no range check is made here.
        /// </summary>
        public CmdResult SetLoggingLevelConfiguration(byte loggingLevel)
        {
            ICmdWrapper recv;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_SetLoggingLevelConfiguration);
            Configuration_0_SetLoggingLevelConfiguration_Request request = cmdWrapper.GetCmd() as Configuration_0_SetLoggingLevelConfiguration_Request;
            Debug.Assert(request != null);
            request.LoggingLevel = loggingLevel;
            var result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            return result;
        }

        /// <summary>
        /// After the reset the device reports the level it now uses. On failure loggingLevel stays
        /// 0, as in the getter.
        /// </summary>
        public CmdResult ResetLoggingLevelConfiguration(out byte? loggingLevel)
        {
            ICmdWrapper recv;
            loggingLevel = 0;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_ResetLoggingLevelConfiguration);
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            if (result.CommandState != CmdState.Success)
                return result;
            Configuration_0_ResetLoggingLevelConfiguration_Response response =
                recv.GetCmd() as Configuration_0_ResetLoggingLevelConfiguration_Response;
            Debug.Assert(response != null);
            loggingLevel = response.LoggingLevel;
            return result;
        }

        /// <summary>
        /// setting is null when the send fails. On success the caller gets a new IntelliSortSetting
        /// built from response.Setting, not the response's own instance.
        /// </summary>
        public CmdResult GetIntelliSortSetting(out IntelliSortSetting setting)
        {
            ICmdWrapper recv;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_GetIntelliSortSetting);
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            if (result.CommandState != CmdState.Success)
            {
                setting = null;
                return result;
            }

            Configuration_0_GetIntelliSortSetting_Response response =
                recv.GetCmd() as Configuration_0_GetIntelliSortSetting_Response;
            setting = new IntelliSortSetting(response.Setting);
            return result;
        }
        /// <summary>
        /// Both exposure outputs default to 0. Unlike most getters here, it checks the response
        /// cast. If the reply has the wrong type, it sets the returned result's CommandState to
        /// Failed, so a Success state always comes with values read from a real response.
        /// </summary>
        public CmdResult GetCameraExposureFromHPSConfiguration(out float exposureTime_us, out float exposureTime_LaserPos_us)
        {

            exposureTime_us = 0;
            exposureTime_LaserPos_us = 0;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_GetCameraExposure);

            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out var recv);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }
            var response = recv.GetCmd() as Configuration_0_GetCameraExposure_Response;
            if (response == null)
            {
                result.CommandState = CmdState.Failed;
                return result;
            }

            // exposureTime_us is taken from the response's Exposure_Monitor_us field, and
            // exposureTime_LaserPos_us from Exposure_LaserPos_us.
            exposureTime_us = response.Exposure_Monitor_us;
            exposureTime_LaserPos_us = response.Exposure_LaserPos_us;
            return result;
        }

        /// <summary>
        /// The request holds a new IntelliSortSetting constructed from the caller's object, not the
        /// caller's object itself.
        /// </summary>
        public CmdResult SetIntelliSortSetting(IntelliSortSetting setting)
        {
            ICmdWrapper recv;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_SetIntelliSortSetting);
            Configuration_0_SetIntelliSortSetting_Requset request = cmdWrapper.GetCmd() as Configuration_0_SetIntelliSortSetting_Requset;
            request.Setting = new IntelliSortSetting(setting);
            var result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            return result;
        }

        /// <summary>
        /// setting is null on failure. On success it is a new object built from the settings the
        /// device reports after the reset.
        /// </summary>
        public CmdResult ResetIntelliSortSetting(out IntelliSortSetting setting)
        {
            ICmdWrapper recv;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_ResetIntelliSortSetting);
            var result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            if (result.CommandState != CmdState.Success)
            {
                setting = null;
                return result;
            }
            Configuration_0_ResetIntelliSortSetting_Response response =
                recv.GetCmd() as Configuration_0_ResetIntelliSortSetting_Response;
            setting = new IntelliSortSetting(response.Setting);
            return result;
        }

        /// <summary>
        /// Only the flag is sent, and the reply is not examined.
        /// </summary>
        public CmdResult SetCommunicationLogSwitch(bool enable)
        {
            ICmdWrapper recv;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_SetCommunicationLogSwitch);
            Configuration_0_SetCommunicationLogSwitch_Requset request = cmdWrapper.GetCmd() as Configuration_0_SetCommunicationLogSwitch_Requset;
            request.Enable = enable;
            var result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            return result;
        }

        /// <summary>
        /// enable is false when the send fails. On failure the caller cannot tell "off" from no
        /// answer except through CommandState.
        /// </summary>
        public CmdResult GetCommunicationLogSwitch(out bool enable)
        {
            ICmdWrapper recv;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_GetCommunicationLogSwitch);
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            if (result.CommandState != CmdState.Success)
            {
                enable = false;
                return result;
            }

            Configuration_0_GetCommunicationLogSwitch_Response response =
                recv.GetCmd() as Configuration_0_GetCommunicationLogSwitch_Response;
            enable = response.Enable;
            return result;
        }

        /// <summary>
        /// The public name says VersionIntegrity, but the command sent is the VersionCheck protocol
        /// command, and isCheck is written to VersionCheck as a raw byte.
        /// </summary>
        public CmdResult SetVersionIntegritySwitch(byte isCheck)
        {
            ICmdWrapper recv;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_SetVersionCheckSwitch);
            Configuration_0_SetVersionCheckSwitch_Request request = cmdWrapper.GetCmd() as Configuration_0_SetVersionCheckSwitch_Request;
            request.VersionCheck = isCheck;
            var result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            return result;
        }

        /// <summary>
        /// isCheck is null when the send fails, so a missing answer differs from any byte the
        /// device returns.
        /// </summary>
        public CmdResult GetVersionIntegritySwitch(out byte? isCheck)
        {
            ICmdWrapper recv;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_GetVersionCheckSwitch);
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            if (result.CommandState != CmdState.Success)
            {
                isCheck = null;
                return result;
            }

            Configuration_0_GetVersionCheckSwitch_Response response =
                recv.GetCmd() as Configuration_0_GetVersionCheckSwitch_Response;
            isCheck = response.VersionCheck;
            return result;
        }

        /// <summary>
        /// The request is fetched only to assert its type; no fields are set on it. On success
        /// sorterFields refers to the response's own list object. It stays null when the send
        /// fails.
        /// </summary>
        public CmdResult GetFieldConfiguration(out List<SorterField> sorterFields)
        {
            sorterFields = null;
            var cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_GetFieldConfig);
            Configuration_0_GetFieldConfig_Request sorterSyncRequest =
                cmdWrapper.GetCmd() as Configuration_0_GetFieldConfig_Request;
            Debug.Assert(sorterSyncRequest != null);

            ICmdWrapper receivedCmd;
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out receivedCmd);
            if (result.CommandState != CmdState.Success)
                return result;
            Configuration_0_GetFieldConfig_Response response = receivedCmd.GetCmd() as
                Configuration_0_GetFieldConfig_Response;
            Debug.Assert(response != null);
            // The list is handed over by reference, with no new list created here.
            sorterFields = response.SorterFields;
            return result;
        }

        /// <summary>
        /// Follows the same pattern as GetFieldConfiguration but uses the UI display command and
        /// SorterUIField items. sorterFields is null on failure.
        /// </summary>
        public CmdResult GetFieldDisplayInUI(out List<SorterUIField> sorterFields)
        {
            sorterFields = null;
            var cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_GetFieldDisplayInUI);
            Configuration_0_GetFieldDisplayInUI_Request getFieldDisplayInUIRequest =
                cmdWrapper.GetCmd() as Configuration_0_GetFieldDisplayInUI_Request;
            Debug.Assert(getFieldDisplayInUIRequest != null);
            ICmdWrapper receivedCmd;
            CmdResult result = _commandSender.SyncSendCmd(cmdWrapper, out receivedCmd);
            if (result.CommandState != CmdState.Success)
                return result;
            Configuration_0_GetFieldDisplayInUI_Response response =
                receivedCmd.GetCmd() as Configuration_0_GetFieldDisplayInUI_Response;
            Debug.Assert(response != null);
            sorterFields = response.SorterFields;
            return result;
        }

        /// <summary>
        /// Two results come back: the CmdResult reports whether the exchange worked, and isSuccess
        /// reports whether the device accepted the update. A Success state can therefore come with
        /// isSuccess false.
        /// </summary>
        public CmdResult UpdateFieldStoreTime(int fieldId, int newStoreTime, out bool isSuccess)
        {
            ICmdWrapper recv;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_UpdateFieldStoreTime);
            Configuration_0_UpdateFieldStoreTime_Request request =
                cmdWrapper.GetCmd() as Configuration_0_UpdateFieldStoreTime_Request;
            // fieldId must fit in 0..65535 and newStoreTime must be 0 or more. For example, -1 or
            // 70000 for fieldId throws OverflowException before anything is sent.
            request.FieldId = System.Convert.ToUInt16(fieldId);
            // The store time is written to the request field named NewRestoreTime.
            request.NewRestoreTime = System.Convert.ToUInt32(newStoreTime);
            var result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            if (result.CommandState != CmdState.Success)
            {
                isSuccess = false;
                return result;
            }
            Configuration_0_UpdateFieldStoreTime_Response response =
                recv.GetCmd() as Configuration_0_UpdateFieldStoreTime_Response;
            isSuccess = response.IsUpdateSuccess;
            return result;
        }

        /// <summary>
        /// Both values are copied unchanged into the request's P0 and P1, and only the send result
        /// is returned.
        /// </summary>
        public CmdResult SetErrorBypassSetting(uint uP0, ushort uP1)
        {
            ICmdWrapper recv;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_SetErrorBypassSetting);
            Configuration_0_SetErrorBypassSetting_Requset request =
                cmdWrapper.GetCmd() as Configuration_0_SetErrorBypassSetting_Requset;
            Debug.Assert(request != null);
            request.P0 = uP0;
            request.P1 = uP1;

            var result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            return result;
        }

        /// <summary>
        /// Both outputs are null when the send fails. On success they hold P0 and P1 exactly as the
        /// device reported them.
        /// </summary>
        public CmdResult GetErrorBypassSetting(out uint? uP0, out ushort? uP1)
        {
            ICmdWrapper recv;
            uP0 = null;
            uP1 = null;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_GetErrorBypassSetting);
            var result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            if (result.CommandState != CmdState.Success)
                return result;
            Configuration_0_GetErrorBypassSetting_Response response =
                recv.GetCmd() as Configuration_0_GetErrorBypassSetting_Response;
            Debug.Assert(response != null);
            uP0 = response.P0;
            uP1 = response.P1;
            return result;
        }

        /// <summary>
        /// The uint is written unchanged to ShowLogSettings; it is not split into separate settings
        /// here.
        /// </summary>
        public CmdResult SetCommunicationLogSettings(uint showSettings)
        {
            ICmdWrapper recv;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_SetCommunicationLogSettings);
            Configuration_0_SetCommunicationLogSettings_Request request =
                cmdWrapper.GetCmd() as Configuration_0_SetCommunicationLogSettings_Request;
            Debug.Assert(request != null);
            request.ShowLogSettings = showSettings;
            var result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            return result;
        }

        /// <summary>
        /// Both values are sent as text from ToString, so callers must pass non-null objects. A
        /// null value throws NullReferenceException before the send.
        /// </summary>
        public CmdResult SaveOperateLog(int operateID, int userID, object newValue, object oldValue)
        {
            ICmdWrapper recv;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_SaveOperateLog);
            Configuration_0_SaveOperateLog_Requset request =
                cmdWrapper.GetCmd() as Configuration_0_SaveOperateLog_Requset;
            request.OperateID = operateID;
            request.UserID = userID;
            request.NewValue = newValue.ToString();
            request.OldValue = oldValue.ToString();
            var result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            return result;
        }

        /// <summary>
        /// The ushort is sent unchanged as BypassItems.
        /// </summary>
        public CmdResult SetUserBypassSetting(ushort bypassItems)
        {
            ICmdWrapper recv;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_SetUserBypassSetting);
            Configuration_0_SetUserBypassSetting_Requset request =
                cmdWrapper.GetCmd() as Configuration_0_SetUserBypassSetting_Requset;
            Debug.Assert(request != null);
            request.BypassItems = bypassItems;
            var result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            return result;
        }

        /// <summary>
        /// bypassItems is null when the send fails. Otherwise it holds the device's BypassItems
        /// value.
        /// </summary>
        public CmdResult GetUserBypassSetting(out ushort? bypassItems)
        {
            ICmdWrapper recv;
            bypassItems = null;
            var cmdWrapper =
                _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_GetUserBypassSetting);
            var result = _commandSender.SyncSendCmd(cmdWrapper, out recv);
            if (result.CommandState != CmdState.Success)
                return result;
            Configuration_0_GetUserBypassSetting_Response response =
                recv.GetCmd() as Configuration_0_GetUserBypassSetting_Response;
            Debug.Assert(response != null);
            bypassItems = response.BypassItems;
            return result;
        }

        /// <summary>
        /// The outputs start as an empty address, port 0 and int.MinValue timeouts. These values
        /// remain if the request is malformed or the send fails. The local CmdResult exists only
        /// for the malformed-request case; it is replaced by the sender's result once the command
        /// is sent.
        /// </summary>
        public CmdResult RegisterClient(Guid clientGuid, string clientName, out string serviceIPAddress,
            out int servicePort,
            out int syncTimeout, out int asyncTimeout)
        {
            var result = new CmdResult();
            serviceIPAddress = string.Empty;
            servicePort = 0;
            syncTimeout = int.MinValue;
            asyncTimeout = int.MinValue;
            var cmdWrapper = _sortCmdFactory.BuildCmdWrapper(ConnectionSupervisorProtocol.CMDConnectionSupervisor_1_RegisterClient);
            ConnectionSupervisor_1_RegisterClient_Request request =
                cmdWrapper.GetCmd() as ConnectionSupervisor_1_RegisterClient_Request;
            // If the factory returns a request of another type, the method returns
            // CommandFormatError with MessageFormatError recorded, and nothing is sent.
            if (request == null)
            {
                result.CommandState = CmdState.CommandFormatError;
                result.Errors.Add(CytExpertErrors.MessageFormatError);
                return result;
            }
            // Guid.ToByteArray yields 16 bytes, with the first three groups in little-endian
            // order.
            var guidBytes = clientGuid.ToByteArray();
            request.GuidBytes = guidBytes;
            // The name is appended as ASCII bytes, so any non-ASCII character becomes '?'.
            // AddRange adds to whatever StringValue already holds.
            request.StringValue.AddRange(Encoding.ASCII.GetBytes(clientName));
            ICmdWrapper receivedCmd;
            result = _commandSender.SyncSendCmd(cmdWrapper, out receivedCmd);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            Debug.Assert(receivedCmd != null);
            ConnectionSupervisor_1_RegisterClient_Response response =
                receivedCmd.GetCmd() as ConnectionSupervisor_1_RegisterClient_Response;
            Debug.Assert(response != null);
            // The address comes back as ASCII bytes and is decoded as text without validation.
            serviceIPAddress = Encoding.ASCII.GetString(response.IPString.ToArray());
            // The port also arrives as ASCII digits and is parsed here. For example, the bytes of
            // "5000" give 5000, and non-numeric text throws FormatException.
            servicePort = Convert.ToInt32(Encoding.ASCII.GetString(response.PortString.ToArray()));
            // Both timeouts are multiplied by 1000. For example, a reported 30 gives 30000.
            syncTimeout = Convert.ToInt32(response.ExpertSyncTimeout) * 1000;
            asyncTimeout = Convert.ToInt32(response.ExpertAsyncTimeout) * 1000;
            return result;
        }
    }
}
