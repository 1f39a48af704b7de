/*
 * Event data for two kinds of notification. StatusChangedEventArgs carries a sub-NIOS status, its
 * workflow errors and the change type. DeviceInfoEventArgs carries a refreshed InstrumentStates
 * table.
 */
using System;
using System.Collections.Generic;
using CommunicationAPI.Errors;

namespace CommunicationAPI.InstrumentStatus
{
    /// <summary>
    /// 状态改变的事件参数
    /// </summary>
    public class StatusChangedEventArgs : EventArgs
    {
        public NIOSStatus CurrentNIOSStatus;
        public List<InstrumentError> WorkflowErrorCodes { get; set; }
        public StateChangeType ChangeType { get; set; }
        public StatusChangedEventArgs(NIOSStatus niosStatus,List<InstrumentError> workflowErrorCodes,StateChangeType changeType)
        {
            this.CurrentNIOSStatus = niosStatus;
            // The list is stored as given, with no copy and no null check, so handlers may receive
            // null or a list the sender still holds.
            this.WorkflowErrorCodes = workflowErrorCodes;
            this.ChangeType = changeType;
        }
    }
    /// <summary>
    /// DeviceInfo状态信息更新事件参数;
    /// </summary>
    public class DeviceInfoEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor sets only CurrentStatusTable. OldStatusTable stays null unless a caller
        /// assigns it afterwards.
        /// </summary>
        public InstrumentStates OldStatusTable;
        public InstrumentStates CurrentStatusTable;
        public DeviceInfoEventArgs(InstrumentStates newStatus)
        {
            this.CurrentStatusTable = newStatus;
        }
    }
}
