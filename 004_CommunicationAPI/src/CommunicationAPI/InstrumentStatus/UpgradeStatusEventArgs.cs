/*
 * Event data holding a single firmware upgrade status, with no logic.
 */
using CommunicationAPI.Errors;
using System;

namespace CommunicationAPI.InstrumentStatus
{
    public class UpgradeStatusEventArgs : EventArgs
    {
        public FirmwareUpgradeStatus Status { get; set; }
    }
}
