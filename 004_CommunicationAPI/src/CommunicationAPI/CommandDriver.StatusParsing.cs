/*
 * Turns status responses from the instrument into the API's own status types, and defines a
 * handler that captures command responses. The parse methods take the command object out of a
 * wrapper and cast numeric codes straight into enums. They rebuild the error lists with
 * descriptions in the culture held by CommandDriverFactory, so that culture must be set first.
 * CameraDeviceHandler reports every command name as registered and keeps only the latest wrapper
 * it is given, for the owner to read afterwards.
 */
using System.Collections.Generic;
using System.Diagnostics;
using CommunicationAPI.Errors;
using CommunicationAPI.Log;
using CommunicationAPI.Properties;
using Kernel.Device;
using Kernel.Interface.Driver;
using Kernel.Interface.Protocol;
using Protocol_CSharp;
using Protocol_CSharp.ProtocolStruct;
using static Protocol_CSharp.ProtocolStruct.InstrumentProtocol;
using static Protocol_CSharp.ProtocolStruct.StatusProtocol;
using Status_1_ReportMaintainStatusBlock_Response = Protocol_CSharp.ProtocolStruct.StatusProtocol.Status_1_ReportMaintainStatusBlock_Response;
using Status_1_ReportSideStreamMonitor_Response = Protocol_CSharp.ProtocolStruct.StatusProtocol.Status_1_ReportSideStreamMonitor_Response;

namespace CommunicationAPI
{
    internal partial class CommandDriver : ICommandDriver
    {
        #region Parse implement
        private void ParseMaintainStatusReport(ICmdWrapper statusWrapper, ref InstrumentStatus.MaintainStateEnum retMaintainStatus, ref List<InstrumentError> retMaintainErrors, ref InstrumentStatus.DropsNIOSStates retDropsStatus, ref List<InstrumentError> retDropsErrors)
        {
            Debug.Assert(statusWrapper != null);
            // The as-cast gives null for any other response type. The asserts check this only in
            // debug builds, so in release the first field read below throws
            // NullReferenceException.
            var reportResult = statusWrapper.GetCmd() as Status_1_ReportMaintainStatusBlock_Response;
            Debug.Assert(reportResult != null);

            // The cast does no range check: a code with no matching member becomes an unnamed enum
            // value, not an error.
            retMaintainStatus = (InstrumentStatus.MaintainStateEnum)reportResult.MaintainCode;

            // Each ref list is replaced by a new list rather than appended to. A report with no
            // errors therefore yields an empty list, never null.
            retMaintainErrors = new List<InstrumentError>();
            foreach (var error in reportResult.MaintainErrors)
            {
                // The third argument is false here, while CommandPollingCenter passes the code's
                // IsStateTransferErrorCode, so maintain and drops errors are never flagged as
                // state-transfer errors.
                retMaintainErrors.Add(new InstrumentError(error.FullCode, error.GetDescription(CommandDriverFactory.Culture), false));
            }

            retDropsStatus = (InstrumentStatus.DropsNIOSStates)(reportResult.DropsCode);

            retDropsErrors = new List<InstrumentError>();
            foreach (var error in reportResult.DropsErrors)
            {
                retDropsErrors.Add(new InstrumentError(error.FullCode, error.GetDescription(CommandDriverFactory.Culture), false));
            }
        }

        private void ParseSideStreamMonitorReport(ICmdWrapper statusWrapper, ref CommunicationAPI.InstrumentStatus.SideStreamMonitorEventArgs args)
        {
            Debug.Assert(statusWrapper != null);
            var reportResult = statusWrapper.GetCmd() as Status_1_ReportSideStreamMonitor_Response;
            Debug.Assert(reportResult != null);

            // Fields are copied into a fresh object and args is assigned only at the end, so if a
            // read throws partway through, the caller's args is left unchanged.
            var cargs = new CommunicationAPI.InstrumentStatus.SideStreamMonitorEventArgs();

            cargs.WasteStreamStatus = reportResult.WasteStreamStatus;
            cargs.Id = reportResult.Id;
            cargs.DropsClock = reportResult.DropsClock;
            cargs.L2ChargedDrops = reportResult.L2ChargedDrops;
            cargs.L2DetectedDrops = reportResult.L2DetectedDrops;
            cargs.L1ChargedDrops = reportResult.L1ChargedDrops;
            cargs.L1DetectedDrops = reportResult.L1DetectedDrops;
            cargs.WasteChargedDrops = reportResult.WasteChargedDrops;
            cargs.WasteDetectedDrops = reportResult.WasteDetectedDrops;
            cargs.R1ChargedDrops = reportResult.R1ChargedDrops;
            cargs.R1DetectedDrops = reportResult.R1DetectedDrops;
            cargs.R2ChargedDrops = reportResult.R2ChargedDrops;
            cargs.R2DetectedDrops = reportResult.R2DetectedDrops;
            
            args = cargs;
        }
        #endregion Parse implement

        #region other

        private class CameraDeviceHandler : InstrumentHandler
        {
            /// <summary>
            /// Only ExecuteHandler sets this, and it stays null until the first call.
            /// </summary>
            public ICmdWrapper ResponseCmdWrapper { private set; get; }

            public CameraDeviceHandler(IDriver ownerDriver, byte classID)
                : base(ownerDriver, classID)
            {
            }

            public override void CmdForwardHandler(List<byte> buffer, uint pkgcontext)
            {

            }

            public override bool IsCmdRegist(uint cmdName)
            {
                return true;
            }

            public override void ExecuteHandler(uint cmdName, ICmdWrapper cmd, List<byte> buffer, uint pkgcontext)
            {
                // Each call overwrites the previous wrapper, so only the last response is kept.
                // The buffer and package context are not stored.
                ResponseCmdWrapper = cmd;
            }

        }
        #endregion

    }
}
