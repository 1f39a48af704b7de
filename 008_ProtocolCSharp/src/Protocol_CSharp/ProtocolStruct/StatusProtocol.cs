/*
 * Message classes for the CCytometerStatus command class: device info, maintain states,
 * side-stream monitor, status sync and keep-alive. Each request and response carries a MsgHeader
 * at Order 0. Its constructor names that header with one of the static command ids, so a request
 * and its response share an id. The device-info response has the widest payload. It also exposes
 * its BypassValue0 word as 28 boolean properties, one per bit from 0 to 27. Error lists in the
 * responses reuse ProtocolErrorCode from the ErrorCode namespace.
 */
using Protocol_CSharp.ProtocolStruct.ErrorCode;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Protocol_CSharp.ProtocolStruct
{
    public class StatusProtocol
    {
        /// <summary>
        /// This const class id is combined into every command id below, so all messages here belong
        /// to one command class.
        /// </summary>
        private const Protocol_ClassID COMMANDCLASS = Protocol_ClassID.CCytometerStatus;

        /// <summary>
        /// Each id is computed once when the type initialises, from the class id, the fixed value
        /// 0x01 and a Method_1_Status number. These fields are public static and not readonly.
        /// Assigning one changes the id that every message constructed afterwards puts in its
        /// header.
        /// </summary>
        public static uint CMDStatus_1_ReportDeviceInfo = (uint) ProtocolUtility.GetCommandId((uint) COMMANDCLASS, 0x01, (uint) Method_1_Status.ReportDeviceInfo);
        /// <summary>
        /// Uses method 4. Its request and response classes are named MaintainStatusBlock, not
        /// MaintainStates.
        /// </summary>
        public static uint CMDStatus_1_ReportMaintainStates = (uint) ProtocolUtility.GetCommandId((uint) COMMANDCLASS, 0x01, (uint) Method_1_Status.ReportMaintianStates);
        public static uint CMDStatus_1_ReportSideStreamMonitor = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0x01, (uint)Method_1_Status.ReportSideStreamMonitor);
        public static uint CMDStatus_1_SyncStatusData = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0x01, (uint)Method_1_Status.SyncStatusData);
        public static uint CMDStatus_1_KeepAlive = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0x01, (uint)Method_1_Status.KeepAlive);

        /// <summary>
        /// Sends the header only; the instrument's reply is read into
        /// Status_1_ReportDeviceInfo_Response.
        /// </summary>
        public class Status_1_ReportDeviceInfo_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Status_1_ReportDeviceInfo_Requset()
            {
                Header.SetName(CMDStatus_1_ReportDeviceInfo);
            }
        }
        /// <summary>
        /// Order numbers run from 0 to 57 without gaps. Errors at Order 57 is the only
        /// variable-length part, and every field before it has a fixed type.
        /// </summary>
        public class Status_1_ReportDeviceInfo_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public float SheathTemperature;
            [ProtocolField(Order = 2)]
            public float SheathPressure;
            [ProtocolField(Order = 3)]
            public float SamplePressue;
            [ProtocolField(Order = 4)]
            public byte SheathState;
            [ProtocolField(Order = 5)]
            public short SheathLeastRemainTime;
            [ProtocolField(Order = 6)]
            public short SheathMostRemainTime;
            [ProtocolField(Order = 7)]
            public byte WasteState;
            [ProtocolField(Order = 8)]
            public short WasteLeastRemainTime;
            [ProtocolField(Order = 9)]
            public short WasteMostRemainTime;
            [ProtocolField(Order = 10)]
            public byte VacuumChamberState;
            [ProtocolField(Order = 11)]
            public byte PressureChamberState;
            [ProtocolField(Order = 12)]
            public byte CleanReservoirState;
            [ProtocolField(Order = 13)]
            public byte InterlockState;
            [ProtocolField(Order = 14)]
            public short LEDState;
            [ProtocolField(Order = 15)]
            public byte WasterCatcherState;
            [ProtocolField(Order = 16)]
            public byte OutputHolderState;
            [ProtocolField(Order = 17)]
            public byte SampleLoaderState;
            [ProtocolField(Order = 18)]
            public float OnlineSheathPressure;
            [ProtocolField(Order = 19)]
            public byte LaserState;
            [ProtocolField(Order = 20)]
            public float Laser405Power;
            [ProtocolField(Order = 21)]
            public float Laser405Temperature;
            [ProtocolField(Order = 22)]
            public float Laser488Power;
            [ProtocolField(Order = 23)]
            public float Laser488Temperature;
            [ProtocolField(Order = 24)]
            public float Laser561Power;
            [ProtocolField(Order = 25)]
            public float Laser561Temperature;
            [ProtocolField(Order = 26)]
            public float Laser561QDPower;
            [ProtocolField(Order = 27)]
            public float Laser561QDTemperature;
            [ProtocolField(Order = 28)]
            public float Laser638T1Power;
            [ProtocolField(Order = 29)]
            public float Laser638T1Temperature;
            [ProtocolField(Order = 30)]
            public float Laser638T2Power;
            [ProtocolField(Order = 31)]
            public float Laser638T2Temperature;
            [ProtocolField(Order = 32)]
            public byte MiscStates;
            [ProtocolField(Order = 33)]
            public float VacuumChamberPressure;
            [ProtocolField(Order = 34)]
            public float SampleSenserPressure;
            [ProtocolField(Order = 35)]
            public float PressureChamberPressure;
            [ProtocolField(Order = 36)]
            public float DropDelay;
            [ProtocolField(Order = 37)]
            public float SheathWeight;
            [ProtocolField(Order = 38)]
            public byte StreamState;
            [ProtocolField(Order = 39)]
            public byte SortModuleArcState;
            [ProtocolField(Order = 40)]
            public float Amplitude;
            [ProtocolField(Order = 41)]
            public UInt32 Frequency;
            [ProtocolField(Order = 42)]
            public byte CycloneStates;
            [ProtocolField(Order = 43)]
            public float SOLBase;
            [ProtocolField(Order = 44)]
            public float TemperatureBase;
            [ProtocolField(Order = 45)]
            public float BreakoffPos;
            [ProtocolField(Order = 46)]
            public DateTime LastSortCalibration;
            [ProtocolField(Order = 47)]
            public byte LastSortCalibrationResult;
            [ProtocolField(Order = 48)]
            public byte InterLockOpenedFlag;

            /// <summary>
            /// Only BypassValue0 has bit accessors below, covering bits 0 to 27. BypassValue1 and
            /// bits 28–31 of BypassValue0 are handled only as raw numbers.
            /// </summary>
            [ProtocolField(Order = 49)]
            public UInt32 BypassValue0;
            [ProtocolField(Order = 50)]
            public UInt32 BypassValue1;

            [ProtocolField(Order = 51)]
            public Byte Pattern;

            [ProtocolField(Order = 52)]
            public float CalibrationTopDrop;

            [ProtocolField(Order = 53)]
            public PowerState PowerStatus;

            [ProtocolField(Order = 54)]
            public CameraState CameraStatus;

            [ProtocolField(Order = 55)]
            public TopDropChangeStatEnum TopDropChangeStat;

            [ProtocolField(Order = 56)]
            public Byte Status;

            /// <summary>
            /// The list starts empty rather than null, so a response built locally exposes zero
            /// errors instead of null.
            /// </summary>
            [ProtocolField(Order = 57, EnumeratorLengthType = typeof(byte))]
            public List<ProtocolErrorCode> Errors = new List<ProtocolErrorCode>(); 

            /// <summary>
            /// Names the header with the same id as the request, so both carry method 129.
            /// </summary>
            public Status_1_ReportDeviceInfo_Response()
            {
                Header.SetName(CMDStatus_1_ReportDeviceInfo);
            }

            /// <summary>
            /// bypass air sensor err flag
            /// </summary>
            public bool BypassFlag1
            {
                // Bit 0. Every flag below follows this pattern: the getter tests one mask, and the
                // setter ORs it in or ANDs with its complement.
                get { return (BypassValue0 & 0x01) == 0x01; }
                // Clearing uses the complement mask 0xFFFFFFFE. Example: 0x05 becomes 0x04, and
                // the other 31 bits are unchanged.
                set
                {
                    if (value == true) BypassValue0 |= 0x01;
                    else BypassValue0 &= 0xFFFFFFFE;
                }
            }

            /// <summary>
            /// bypass unknow
            /// </summary>
            public bool BypassFlag2
            {
                // Bit 1.
                get { return (BypassValue0 & 0x02) == 0x02; }
                set
                {
                    if (value == true) BypassValue0 |= 0x02;
                    else BypassValue0 &= 0xFFFFFFFD;
                }
            }

            /// <summary>
            /// bypass SideStream LED
            /// </summary>
            public bool SideStreamLED
            {
                // Bit 2.
                get { return (BypassValue0 & 0x04) == 0x04; }
                set
                {
                    if (value == true) BypassValue0 |= 0x04;
                    else BypassValue0 &= 0xFFFFFFFB;
                }
            }


            public bool WastePumpErr
            {
                // Bit 3.
                get { return (BypassValue0 & 0x08) == 0x08; }
                set
                {
                    if (value == true) BypassValue0 |= 0x08;
                    else BypassValue0 &= 0xFFFFFFF7;
                }
            }


            public bool PumpFanErr
            {
                // Bit 4. Mask 0x10, cleared with its complement 0xFFFFFFEF.
                get { return (BypassValue0 & 0x10) == 0x10; }
                set
                {
                    if (value == true) BypassValue0 |= 0x10;
                    else BypassValue0 &= 0xFFFFFFef;
                }
            }

            public bool RegulatorFanErr
            {
                get { return (BypassValue0 & 0x20) == 0x20; }
                set
                {
                    if (value == true) BypassValue0 |= 0x20;
                    else BypassValue0 &= 0xFFFFFFdf;
                }
            }

            public bool FluidicFanErr
            {
                get { return (BypassValue0 & 0x40) == 0x40; }
                set
                {
                    if (value == true) BypassValue0 |= 0x40;
                    else BypassValue0 &= 0xFFFFFFbf;
                }
            }

            public bool MixerMotorAlarm
            {
                get { return (BypassValue0 & 0x80) == 0x80; }
                set
                {
                    if (value == true) BypassValue0 |= 0x80;
                    else BypassValue0 &= 0xFFFFFF7f;
                }
            }

            public bool Laser405CurrentErr
            {
                // Bit 8. Bits 8–12 are the laser current flags, one per laser field group.
                get { return (BypassValue0 & 0x100) == 0x100; }
                set
                {
                    if (value == true) BypassValue0 |= 0x100;
                    else BypassValue0 &= 0xFFFFFEff;
                }
            }

            public bool Laser488CurrentErr
            {
                get { return (BypassValue0 & 0x200) == 0x200; }
                set
                {
                    if (value == true) BypassValue0 |= 0x200;
                    else BypassValue0 &= 0xFFFFFDff;
                }
            }

            public bool Laser561QDCurrentErr
            {
                get { return (BypassValue0 & 0x400) == 0x400; }
                set
                {
                    if (value == true) BypassValue0 |= 0x400;
                    else BypassValue0 &= 0xFFFFFBff;
                }
            }

            public bool Laser638T1CurrentErr
            {
                get { return (BypassValue0 & 0x800) == 0x800; }
                set
                {
                    if (value == true) BypassValue0 |= 0x800;
                    else BypassValue0 &= 0xFFFFF7ff;
                }
            }


            public bool Laser638T2CurrentErr
            {
                get { return (BypassValue0 & 0x1000) == 0x1000; }
                set
                {
                    if (value == true) BypassValue0 |= 0x1000;
                    else BypassValue0 &= 0xFFFFEfff;
                }
            }

            /// <summary>
            /// Bits 13–17 hold the laser temperature flags, in the same laser order as the current
            /// flags in bits 8–12.
            /// </summary>
            public bool Laser405TempErr
            {
                get { return (BypassValue0 & 0x2000) == 0x2000; }
                set
                {
                    if (value == true) BypassValue0 |= 0x2000;
                    else BypassValue0 &= 0xFFFFDfff;
                }
            }

            public bool Laser488TempErr
            {
                get { return (BypassValue0 & 0x4000) == 0x4000; }
                set
                {
                    if (value == true) BypassValue0 |= 0x4000;
                    else BypassValue0 &= 0xFFFFBfff;
                }
            }
            public bool Laser561QDTempErr
            {
                get { return (BypassValue0 & 0x8000) == 0x8000; }
                set
                {
                    if (value == true) BypassValue0 |= 0x8000;
                    else BypassValue0 &= 0xFFFF7fff;
                }
            }

            public bool Laser638T1TempErr
            {
                get { return (BypassValue0 & 0x10000) == 0x10000; }
                set
                {
                    if (value == true) BypassValue0 |= 0x10000;
                    else BypassValue0 &= 0xFFFeffff;
                }
            }

            public bool Laser638T2TempErr
            {
                get { return (BypassValue0 & 0x20000) == 0x20000; }
                set
                {
                    if (value == true) BypassValue0 |= 0x20000;
                    else BypassValue0 &= 0xFFFdffff;
                }
            }


            public bool VChamberFloater
            {
                // Bit 18.
                get { return (BypassValue0 & 0x40000) == 0x40000; }
                set
                {
                    if (value == true) BypassValue0 |= 0x40000;
                    else BypassValue0 &= 0xFFFBffff;
                }
            }


            public bool StrobeLED
            {
                get { return (BypassValue0 & 0x80000) == 0x80000; }
                set
                {
                    if (value == true) BypassValue0 |= 0x80000;
                    else BypassValue0 &= 0xFFF7ffff;
                }
            }

            public bool FluidicCtrlBoardErr
            {
                // Bit 20.
                get { return (BypassValue0 & 0x100000) == 0x100000; }
                set
                {
                    if (value == true) BypassValue0 |= 0x100000;
                    else BypassValue0 &= 0xFFEfffff;
                }
            }


            public bool BypassSortControlSelfTestErr
            {
                get { return (BypassValue0 & 0x200000) == 0x200000; }
                set
                {
                    if (value == true) BypassValue0 |= 0x200000;
                    else BypassValue0 &= 0xFFdfffff;
                }
            }


            public bool BypassHighVoltageArc
            {
                get { return (BypassValue0 & 0x400000) == 0x400000; }
                set
                {
                    if (value == true) BypassValue0 |= 0x400000;
                    else BypassValue0 &= 0xFFbfffff;
                }
            }


            public bool BypassHeartBeatLost
            {
                get { return (BypassValue0 & 0x800000) == 0x800000; }
                set
                {
                    if (value == true) BypassValue0 |= 0x800000;
                    else BypassValue0 &= 0xFF7fffff;
                }
            }


            public bool BypassCycloneErr
            {
                // Bit 24. Bits 24 and 25 are the two cyclone flags.
                get { return (BypassValue0 & 0x1000000) == 0x1000000; }
                set
                {
                    if (value == true) BypassValue0 |= 0x1000000;
                    else BypassValue0 &= 0xfeffffff;
                }
            }


            public bool BypassCycloneMoveRange
            {
                get { return (BypassValue0 & 0x2000000) == 0x2000000; }
                set
                {
                    if (value == true) BypassValue0 |= 0x2000000;
                    else BypassValue0 &= 0xfdffffff;
                }
            }


            public bool CheckOrificeErr
            {
                get { return (BypassValue0 & 0x4000000) == 0x4000000; }
                set
                {
                    if (value == true) BypassValue0 |= 0x4000000;
                    else BypassValue0 &= 0xfbffffff;
                }
            }



            public bool OpticalCtrlBoardErr
            {
                // Bit 27 is the highest bit with an accessor; its clear mask 0xF7FFFFFF leaves
                // bits 28–31 untouched.
                get { return (BypassValue0 & 0x8000000) == 0x8000000; }
                set
                {
                    if (value == true) BypassValue0 |= 0x8000000;
                    else BypassValue0 &= 0xf7ffffff;
                }
            }
        }


        /// <summary>
        /// Header-only request; the reply is read into Status_1_ReportMaintainStatusBlock_Response.
        /// </summary>
        public class Status_1_ReportMaintainStatusBlock_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Status_1_ReportMaintainStatusBlock_Requset()
            {
                Header.SetName(CMDStatus_1_ReportMaintainStates);
            }
        }
        /// <summary>
        /// The payload is two parts, each a code byte followed by its own error list: maintain
        /// first, then drops.
        /// </summary>
        public class Status_1_ReportMaintainStatusBlock_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public byte MaintainCode;

            [ProtocolField(Order = 2, EnumeratorLengthType = typeof(byte))]
            public List<ProtocolErrorCode> MaintainErrors = new List<ProtocolErrorCode>();

            [ProtocolField(Order = 3)]
            public byte DropsCode;

            [ProtocolField(Order = 4, EnumeratorLengthType = typeof(byte))]
            public List<ProtocolErrorCode> DropsErrors = new List<ProtocolErrorCode>();
            

            public Status_1_ReportMaintainStatusBlock_Response()
            {
                Header.SetName(CMDStatus_1_ReportMaintainStates);
                // MaintainCode starts at 0xFF rather than 0, while DropsCode keeps the default 0.
                // A response read back with 0xFF therefore cannot be told apart from one whose
                // code was never set.
                MaintainCode = 0xFF;
            }
        }

        public class Status_1_ReportSideStreamMonitor_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Status_1_ReportSideStreamMonitor_Requset()
            {
                Header.SetName(CMDStatus_1_ReportSideStreamMonitor);
            }
        }

        /// <summary>
        /// After the status word and Id, the counters come in charged/detected pairs for L2, L1,
        /// Waste, R1 and R2.
        /// </summary>
        public class Status_1_ReportSideStreamMonitor_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public UInt16 WasteStreamStatus;
            [ProtocolField(Order = 2)]
            public UInt32 Id;
            [ProtocolField(Order = 3)]
            public UInt32 DropsClock;
            [ProtocolField(Order = 4)]
            public UInt32 L2ChargedDrops;
            [ProtocolField(Order = 5)]
            public UInt32 L2DetectedDrops;
            [ProtocolField(Order = 6)]
            public UInt32 L1ChargedDrops;
            [ProtocolField(Order = 7)]
            public UInt32 L1DetectedDrops;
            [ProtocolField(Order = 8)]
            public UInt32 WasteChargedDrops;
            [ProtocolField(Order = 9)]
            public UInt32 WasteDetectedDrops;
            [ProtocolField(Order = 10)]
            public UInt32 R1ChargedDrops;
            [ProtocolField(Order = 11)]
            public UInt32 R1DetectedDrops;
            [ProtocolField(Order = 12)]
            public UInt32 R2ChargedDrops;
            [ProtocolField(Order = 13)]
            public UInt32 R2DetectedDrops;

            public Status_1_ReportSideStreamMonitor_Response()
            {
                Header.SetName(CMDStatus_1_ReportSideStreamMonitor);
            }
        }

        /// <summary>
        /// SyncObject defaults to 1. Callers that want another value must set it after
        /// construction.
        /// </summary>
        public class Status_1_SyncStatusData_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public byte SyncObject;

            public Status_1_SyncStatusData_Requset()
            {
                SyncObject = 1;
                Header.SetName(CMDStatus_1_SyncStatusData);
            }
        }

        /// <summary>
        /// Header-only acknowledgement sharing the sync command id.
        /// </summary>
        public class Status_1_SyncStatusData_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Status_1_SyncStatusData_Response()
            {
                Header.SetName(CMDStatus_1_SyncStatusData);
            }
        }

        /// <summary>
        /// GuidBytes is allocated but left all zero. Callers must copy in the identifying Guid's
        /// bytes before sending.
        /// </summary>
        public class Status_1_KeepAlive_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public byte[] GuidBytes;

            public Status_1_KeepAlive_Requset()
            {
                Header.SetName(CMDStatus_1_KeepAlive);
                // Marshal.SizeOf of Guid is 16, the same length that Guid.ToByteArray returns.
                GuidBytes = new byte[Marshal.SizeOf<Guid>(Guid.Empty)];
            }
        }

        public class Status_1_KeepAlive_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Status_1_KeepAlive_Response()
            {
                Header.SetName(CMDStatus_1_KeepAlive);
            }
        }

        /// <summary>
        /// Private, so outside code sees only the finished command ids. ReportDeviceInfo uses 129,
        /// while the others run from 4 to 7.
        /// </summary>
        private enum Method_1_Status
        {
            ReportDeviceInfo = 129,
            ReportMaintianStates = 4,
            ReportSideStreamMonitor = 5,
            SyncStatusData = 6,
            KeepAlive = 7,
        }

        /// <summary>
        /// Byte-backed like the other payload enums. Disconnected is a third state beside on and
        /// off.
        /// </summary>
        public enum PowerState : byte
        {
            PowerOff = 0,
            PowerOn = 1,
            Disconnected = 2,
        }

        public enum CameraState : byte
        {
            PowerOff = 0,
            PowerOn = 1,
        }

        /// <summary>
        /// Undefine is 0, so a response whose field is never filled reads as Undefine.
        /// </summary>
        public enum TopDropChangeStatEnum : byte
        {
            Undefine = 0,
            Normal = 1,
            Abnormal = 2
        }
    }
}
