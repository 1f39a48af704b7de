/*
 * Plain data with no logic: a 16-bit waste stream status, an Id, a drops clock, and a charged and
 * a detected drop count for each of L2, L1, Waste, R1 and R2.
 */
using System;

namespace CommunicationAPI.InstrumentStatus
{

    public class SideStreamMonitorEventArgs : EventArgs
    {
        public UInt16 WasteStreamStatus { get; set; }
        public UInt32 Id { get; set; }
        public UInt32 DropsClock { get; set; }
        public UInt32 L2ChargedDrops { get; set; }
        public UInt32 L2DetectedDrops { get; set; }
        public UInt32 L1ChargedDrops { get; set; }
        public UInt32 L1DetectedDrops { get; set; }
        public UInt32 WasteChargedDrops { get; set; }
        public UInt32 WasteDetectedDrops { get; set; }
        public UInt32 R1ChargedDrops { get; set; }
        public UInt32 R1DetectedDrops { get; set; }
        public UInt32 R2ChargedDrops { get; set; }
        public UInt32 R2DetectedDrops { get; set; }
    }
}
