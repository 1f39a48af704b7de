/*
 * Declares the diagnostics command set: the method numbers, the command ids derived from them, and
 * a request and response class for each command, plus record types and enums nested inside
 * responses. Every request and response puts a MsgHeader first and names it with its command id in
 * the constructor; the other fields carry ProtocolField order numbers. Two responses also encode
 * themselves by hand: the oscilloscope response as a header, a flag byte and an optional fixed
 * 131072-byte block, and the device-log response as a header, a uint count and variable-length
 * blocks. Their Deserialize methods begin reading at offset 5 and leave the header as constructed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Protocol_CSharp.ProtocolStruct.ErrorCode;
using System.Text;

namespace Protocol_CSharp.ProtocolStruct
{
    public class DiagnosticsProtocol
    {
        const Protocol_ClassID COMMANDCLASS = Protocol_ClassID.CDiagnostics;

        /// <summary>
        /// Size in bytes of one oscilloscope capture (128 KiB). SetData requires exactly this
        /// length, and Deserialize copies exactly this many bytes. GetData turns a full capture
        /// into 65536 Int16 samples.
        /// </summary>
        private const uint OSCIBUFFERSIZE = 131072;
        /// <summary>
        /// Length of every LogContent.Message array; each LogContent allocates these 512 bytes when
        /// it is created.
        /// </summary>
        private const uint MESSAGESIZE = 512;

        /// <summary>
        /// Single byte written right after the header in the oscilloscope response. Only HasData
        /// (0x01) makes the sample block follow it.
        /// </summary>
        public enum OscilloscopeHasDataFlag : byte
        {
            NoData = 0x00,
            HasData = 0x01
        }

        public enum LogCatelog : byte
        {
            Communication = 0x01,
            Log = 0x02,
        };
        /// <summary>
        /// Apart from Unknow = 0, each level is its own bit, so levels can be OR-ed, e.g. Warning |
        /// Error = 0x04 | 0x08 = 0x0C. The request's UInt16 LevelMask can hold any such
        /// combination.
        /// </summary>
        public enum LogLevel : byte
        {
            Unknow = 0x00,
            Debug = 0x01,
            Info = 0x02,
            Warning = 0x04,
            Error = 0x08,
        };
        /// <summary>
        /// Each module is a separate bit, so a set of modules fits in one UInt32 such as
        /// ModuleMask: CtrlServer | FPGA gives 0x2 | 0x8000 = 0x8002. A new module would take the
        /// next unused bit, 0x80000.
        /// </summary>
        public enum LogModule : uint
        {
            NA                  = 0x00,
            CytoExpert          = 0x01,
            CtrlServer          = 0x02,
            DebugTool           = 0x04,
            SortServer          = 0x08,
            NIOSLoader          = 0x10,
            DropsNIOS           = 0x20,
            IntellNIOS          = 0x40,
            MasterNIOS          = 0x80,
            FluOptNIOS          = 0x100,
            SortDeNIOS          = 0x200,
            FluidiCtrl          = 0x400,
            OpticsCtrl          = 0x800,
            SortContrl          = 0x1000,
            CyclonCtrl          = 0x2000,
            ServicTool          = 0x4000,
            FPGA                = 0x8000,
            CommonLib           = 0x10000,
            DMADriver           = 0x20000,
            CytSortSev          = 0x40000,
        };

        /// <summary>
        /// Method numbers run from 0x01 to 0x10 without gaps and must stay distinct, because the
        /// method value is the only argument that differs between the command ids below.
        /// </summary>
        enum Method_1_Diagnostics
        {
            SetOscilloscopeParameter = 0x01,
            GetOscilloscopeData = 0x02,
            SetOscilloscopeDataSource = 0x03,
            CalibrationTime = 0x04,
            SyncTime = 0x05,
            RequireLog = 0x06,
            RequireClientInfo = 0x07,
            QueryDeviceParameter = 0x08,
            QueryHistoricalDataSettingLog = 0x09,
            GetCommandLogInformation = 0x0a,
            GetDeviceLog = 0x0b,
            SetLastSortCalibrationTime = 0x0c,
            GetDropRecordConfig = 0x0d,
            SetDropRecordConfig = 0x0e,
            GetImageRecordConfig = 0x0f,
            SetImageRecordConfig = 0x10,
        };

        /// <summary>
        /// Every id passes the same class and the literal 1. Changing a method value changes the id
        /// that both the request and the response constructors stamp into their headers.
        /// </summary>
        public static uint CMDDiagnostics_1_SetOscilloscopeParameter = ProtocolUtility.GetCommandId(
            (byte)COMMANDCLASS, 1, (byte)Method_1_Diagnostics.SetOscilloscopeParameter);

        public static uint CMDDiagnostics_1_GetOscilloscopeData = ProtocolUtility.GetCommandId(
            (byte)COMMANDCLASS, 1, (byte)Method_1_Diagnostics.GetOscilloscopeData);

        public static uint CMDDiagnostics_1_SetOscilloscopeDataSource = ProtocolUtility.GetCommandId(
            (byte)COMMANDCLASS, 1, (byte)Method_1_Diagnostics.SetOscilloscopeDataSource);

        public static uint CMDDiagnostics_1_CalibrationTime = ProtocolUtility.GetCommandId(
            (byte)COMMANDCLASS, 1, (byte)Method_1_Diagnostics.CalibrationTime);

        public static uint CMDDiagnostics_1_SyncTime = ProtocolUtility.GetCommandId(
            (byte)COMMANDCLASS, 1, (byte)Method_1_Diagnostics.SyncTime);

        public static uint CMDDiagnostics_1_RequireLog = ProtocolUtility.GetCommandId(
            (byte)COMMANDCLASS, 1, (byte)Method_1_Diagnostics.RequireLog);

        public static uint CMDDiagnostics_1_RequireClientInfo = ProtocolUtility.GetCommandId(
            (byte)COMMANDCLASS, 1, (byte)Method_1_Diagnostics.RequireClientInfo);

        public static uint CMDDiagnostics_1_QueryDeviceParameter = ProtocolUtility.GetCommandId(
            (byte)COMMANDCLASS, 1, (byte)Method_1_Diagnostics.QueryDeviceParameter);

        public static uint CMDDiagnostics_1_QueryHistoricalDataSettingLog = ProtocolUtility.GetCommandId(
            (byte)COMMANDCLASS, 1, (byte)Method_1_Diagnostics.QueryHistoricalDataSettingLog);

        public static uint CMDDiagnostics_1_GetCommandLogInformation = ProtocolUtility.GetCommandId(
            (byte)COMMANDCLASS, 1, (byte)Method_1_Diagnostics.GetCommandLogInformation);

        public static uint CMDDiagnostics_1_GetDeviceLog = ProtocolUtility.GetCommandId(
            (byte)COMMANDCLASS, 1, (byte)Method_1_Diagnostics.GetDeviceLog);

        public static uint CMDDiagnostics_1_SetLastSortCalibrationTime = ProtocolUtility.GetCommandId(
            (byte)COMMANDCLASS, 1, (byte)Method_1_Diagnostics.SetLastSortCalibrationTime);

        public static uint CMDDiagnostics_1_GetDropRecordConfig = ProtocolUtility.GetCommandId(
            (byte)COMMANDCLASS, 1, (byte)Method_1_Diagnostics.GetDropRecordConfig);

        public static uint CMDDiagnostics_1_SetDropRecordConfig = ProtocolUtility.GetCommandId(
            (byte)COMMANDCLASS, 1, (byte)Method_1_Diagnostics.SetDropRecordConfig);

        public static uint CMDDiagnostics_1_GetImageRecordConfig = ProtocolUtility.GetCommandId(
            (byte)COMMANDCLASS, 1, (byte)Method_1_Diagnostics.GetImageRecordConfig);

        public static uint CMDDiagnostics_1_SetImageRecordConfig = ProtocolUtility.GetCommandId(
            (byte)COMMANDCLASS, 1, (byte)Method_1_Diagnostics.SetImageRecordConfig);

        /// <summary>
        /// Header-only request; the settings travel in the response.
        /// </summary>
        public class Diagnostics_1_GetDropRecordConfig_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Diagnostics_1_GetDropRecordConfig_Requset()
            {
                Header.SetName(CMDDiagnostics_1_GetDropRecordConfig);
            }
        }
        /// <summary>
        /// Carries the same four fields, in the same order and with the same widths, as the set
        /// request, so values read here can be copied into it field by field.
        /// </summary>
        public class Diagnostics_1_GetDropRecordConfig_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public byte IsCalibrationRecord;
            [ProtocolField(Order = 2)]
            public byte IsTimerRecord;
            [ProtocolField(Order = 3)]
            public uint Timer_IntervalMS;
            [ProtocolField(Order = 4)]
            public uint Timer_DurationMin;

            public Diagnostics_1_GetDropRecordConfig_Response()
            {
                Header.SetName(CMDDiagnostics_1_GetDropRecordConfig);
            }
        }
        public class Diagnostics_1_SetDropRecordConfig_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public byte IsCalibrationRecord;
            [ProtocolField(Order = 2)]
            public byte IsTimerRecord;
            [ProtocolField(Order = 3)]
            public uint Timer_IntervalMS;
            [ProtocolField(Order = 4)]
            public uint Timer_DurationMin;

            public Diagnostics_1_SetDropRecordConfig_Requset()
            {
                Header.SetName(CMDDiagnostics_1_SetDropRecordConfig);
            }
        }
        /// <summary>
        /// Header-only reply with no status field; it only confirms the command by its header.
        /// </summary>
        public class Diagnostics_1_SetDropRecordConfig_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Diagnostics_1_SetDropRecordConfig_Response()
            {
                Header.SetName(CMDDiagnostics_1_SetDropRecordConfig);
            }
        }
        public class Diagnostics_1_GetImageRecordConfig_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Diagnostics_1_GetImageRecordConfig_Requset()
            {
                Header.SetName(CMDDiagnostics_1_GetImageRecordConfig);
            }
        }
        /// <summary>
        /// Unlike the drop record config, this has no calibration switch, and its interval field is
        /// named in seconds rather than milliseconds.
        /// </summary>
        public class Diagnostics_1_GetImageRecordConfig_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public byte IsTimerRecord;
            [ProtocolField(Order = 2)]
            public uint Timer_IntervalSec;
            [ProtocolField(Order = 3)]
            public uint Timer_DurationMin;

            public Diagnostics_1_GetImageRecordConfig_Response()
            {
                Header.SetName(CMDDiagnostics_1_GetImageRecordConfig);
            }
        }
        public class Diagnostics_1_SetImageRecordConfig_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public byte IsTimerRecord;
            [ProtocolField(Order = 2)]
            public uint Timer_IntervalSec;
            [ProtocolField(Order = 3)]
            public uint Timer_DurationMin;

            public Diagnostics_1_SetImageRecordConfig_Requset()
            {
                Header.SetName(CMDDiagnostics_1_SetImageRecordConfig);
            }
        }
        public class Diagnostics_1_SetImageRecordConfig_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Diagnostics_1_SetImageRecordConfig_Response()
            {
                Header.SetName(CMDDiagnostics_1_SetImageRecordConfig);
            }
        }
        /// <summary>
        /// Threhold is a signed 16-bit value, the same type as the samples GetData produces, so it
        /// can be negative.
        /// </summary>
        public class Diagnostics_1_SetOscilloscopeParameter_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public byte ChannelNum;
            [ProtocolField(Order = 2)]
            public byte TrigMode;
            [ProtocolField(Order = 3)]
            public short Threhold;

            public Diagnostics_1_SetOscilloscopeParameter_Requset()
            {
                Header.SetName(CMDDiagnostics_1_SetOscilloscopeParameter);
                // These assignments repeat the C# defaults, so a request sent unchanged carries
                // channel 0, mode 0 and threshold 0.
                ChannelNum = 0;
                TrigMode = 0;
                Threhold = 0;
            }
        }

        public class Diagnostics_1_SetOscilloscopeParameter_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Diagnostics_1_SetOscilloscopeParameter_Response()
            {
                Header.SetName(CMDDiagnostics_1_SetOscilloscopeParameter);
            }
        }

        /// <summary>
        /// Header-only request; the capture comes back in the response.
        /// </summary>
        public class Diagnostics_1_GetOscilloscopeData_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Diagnostics_1_GetOscilloscopeData_Requset()
            {
                Header.SetName(CMDDiagnostics_1_GetOscilloscopeData);
            }

        }

        /// <summary>
        /// Osci_Data has no length attribute, and whether it is present depends on HasData. For
        /// this reason the class has its own SetData and GetData for the payload and its own
        /// Serialize and Deserialize for the whole message.
        /// </summary>
        public class Diagnostics_1_GetOscilloscopeData_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public OscilloscopeHasDataFlag HasData;

            [ProtocolField(Order = 2)]
            public byte[] Osci_Data;

            public Diagnostics_1_GetOscilloscopeData_Response()
            {
                Header.SetName(CMDDiagnostics_1_GetOscilloscopeData);
                // Starts empty: HasData stays NoData until SetData or Deserialize fills Osci_Data,
                // which keeps GetData and Serialize from touching a null array.
                HasData = OscilloscopeHasDataFlag.NoData;
                Osci_Data = null;
            }

            /// <summary>
            /// Accepts only a full capture. If length is not exactly 131072, nothing changes and
            /// false is returned. Otherwise the bytes are copied into a new array, so the caller
            /// may reuse buffer. buffer must hold at least 131072 bytes, or Array.Copy throws.
            /// </summary>
            public bool SetData(byte[] buffer, uint length)
            {
                if (OSCIBUFFERSIZE != length)
                {
                    return false;
                }
                Osci_Data = new byte[OSCIBUFFERSIZE];
                Array.Copy(buffer, Osci_Data, OSCIBUFFERSIZE);
                // Set only after the copy succeeds, so the flag never claims data that has not
                // arrived.
                HasData = OscilloscopeHasDataFlag.HasData;
                return true;
            }

            /// <summary>
            /// Decodes the block into Int16 values read by BinaryReader, which is always
            /// little-endian, until the stream ends. A full 131072-byte capture yields 65536
            /// samples; with NoData the result is an empty array, never null.
            /// </summary>
            public short[] GetData()
            {
                List<Int16> outdata = new List<short>();
                if (HasData == OscilloscopeHasDataFlag.HasData)
                {
                    MemoryStream ms = new MemoryStream(Osci_Data);
                    BinaryReader br = new BinaryReader(ms);
                    while (true)
                    {
                        try
                        {
                            Int16 data = br.ReadInt16();
                            outdata.Add(data);
                        }
                        catch (EndOfStreamException)
                        {
                            // Running out of bytes is the only way out of the loop. A lone
                            // trailing byte would also raise the exception and be dropped.
                            break;
                        }
                    }

                    // Closing the reader also closes the MemoryStream, so the second Close has no
                    // further effect.
                    br.Close();
                    ms.Close();
                }

                return outdata.ToArray();
            }

            /// <summary>
            /// Reads only the flag at offset 5 and, when it is HasData, the 131072 bytes that start
            /// at offset 6; bytes 0 to 4 are not parsed. Example: a 6-byte input with byte 5 = 0x00
            /// returns true with no data. With byte 5 = 0x01, it needs at least 131078 bytes, or it
            /// returns false.
            /// </summary>
            public bool Deserialize(List<byte> input)
            {
                if (input.Count < 6)
                {
                    return false;
                }
                // The byte is cast without checking it against the enum. Any value other than 0x01
                // is treated as no data by the check below and by GetData.
                HasData = (OscilloscopeHasDataFlag)input[5];

                if (HasData == OscilloscopeHasDataFlag.HasData)
                {
                    if (input.Count < 6 + OSCIBUFFERSIZE)
                    {
                        return false;
                    }

                    int startIdx = 6;
                    Osci_Data = new byte[OSCIBUFFERSIZE];
                    // input.ToArray() copies the whole list first; bytes from index 131078 onward
                    // are ignored.
                    Array.Copy(input.ToArray(), startIdx, Osci_Data, 0, OSCIBUFFERSIZE);
                }

                return true;
            }

            /// <summary>
            /// Appends instead of replacing, so anything already in output stays ahead of this
            /// message. The layout is the class, instance and method bytes, then MessageID in the
            /// machine's byte order from BitConverter, then the flag byte. The 131072 data bytes
            /// follow only when HasData is set.
            /// </summary>
            public bool Serialize(ref List<byte> output)
            {
                if (output == null)
                {
                    output = new List<byte>();
                }
                output.Add(Header.Name.Class);
                output.Add(Header.Name.Instance);
                output.Add(Header.Name.Method);
                output.AddRange(BitConverter.GetBytes(Header.MessageID));
                output.Add((byte)HasData);
                if (HasData == OscilloscopeHasDataFlag.HasData)
                {
                    // Osci_Data must be filled whenever HasData is set, since AddRange on a null
                    // array throws.
                    output.AddRange(Osci_Data);
                }

                return true;
            }
        }

        public class Diagnostics_1_SetOscilloscopeDataSource_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public byte isSideStreamDataSource;

            public Diagnostics_1_SetOscilloscopeDataSource_Requset()
            {
                Header.SetName(CMDDiagnostics_1_SetOscilloscopeDataSource);
            }
        }

        public class Diagnostics_1_SetOscilloscopeDataSource_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Diagnostics_1_SetOscilloscopeDataSource_Response()
            {
                Header.SetName(CMDDiagnostics_1_SetOscilloscopeDataSource);
            }
        }

        public class Diagnostics_1_CalibrationTime_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public uint TimeStampTicks;

            public Diagnostics_1_CalibrationTime_Request()
            {
                Header.SetName(CMDDiagnostics_1_CalibrationTime);
            }
        }

        /// <summary>
        /// Adds a uint Status ahead of its own TimeStampTicks, so its fields differ in order and
        /// count from the request.
        /// </summary>
        public class Diagnostics_1_CalibrationTime_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public uint Status;
            [ProtocolField(Order = 2)]
            public uint TimeStampTicks;

            public Diagnostics_1_CalibrationTime_Response()
            {
                Header.SetName(CMDDiagnostics_1_CalibrationTime);
            }
        }

        public class Diagnostics_1_SyncTime_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public uint TimeStampTicks;
            [ProtocolField(Order = 2)]
            public uint TimeOffsetTicks;
            [ProtocolField(Order = 3)]
            public uint TimeStampSec;

            public Diagnostics_1_SyncTime_Request()
            {
                Header.SetName(CMDDiagnostics_1_SyncTime);
            }
        }

        /// <summary>
        /// Returns only a uint Status after the header.
        /// </summary>
        public class Diagnostics_1_SyncTime_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public uint Status;

            public Diagnostics_1_SyncTime_Response()
            {
                Header.SetName(CMDDiagnostics_1_SyncTime);
            }
        }

        /// <summary>
        /// Header-only request; the entries come back in RequireLog_Response.
        /// </summary>
        public class Diagnostics_1_RequireLog_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Diagnostics_1_RequireLog_Request()
            {
                Header.SetName(CMDDiagnostics_1_RequireLog);
            }
        }

        /// <summary>
        /// One log entry with no header of its own; it appears inside RequireLog_Response.Logs.
        /// Message has no length attribute and is preallocated at MESSAGESIZE bytes, unlike the
        /// string fields elsewhere in this class, which declare an EnumeratorLengthType.
        /// </summary>
        public class LogContent
        {
            [ProtocolField(Order = 0)]
            public uint TimeStampTicks;
            [ProtocolField(Order = 1)]
            public ProtocolErrorCode ErrorCode = new ProtocolErrorCode();
            [ProtocolField(Order = 2)]
            public byte[] Message = new byte[MESSAGESIZE];

            public LogContent()
            {

            }
        }

        public class Diagnostics_1_RequireLog_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public uint Status;
            [ProtocolField(Order = 2)]
            public UInt16 MissCount_L1;
            [ProtocolField(Order = 3)]
            public UInt16 MissCount_L2;
            /// <summary>
            /// Logs is not created by the constructor and stays null until assigned, unlike the
            /// lists in most other responses here.
            /// </summary>
            [ProtocolField(Order = 4, EnumeratorLengthType = typeof(byte))]
            public List<LogContent> Logs;

            public Diagnostics_1_RequireLog_Response()
            {
                Header.SetName(CMDDiagnostics_1_RequireLog);
            }
        }

        public class Diagnostics_1_RequireClientInfo_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Diagnostics_1_RequireClientInfo_Request()
            {
                Header.SetName(CMDDiagnostics_1_RequireClientInfo);
            }
        }

        /// <summary>
        /// GuidBytes starts as 16 zero bytes (Marshal.SizeOf of Guid). Name starts as an empty
        /// string rather than null.
        /// </summary>
        public class ClientInfo
        {
            [ProtocolField(Order = 0)] // Its type a raw byte array
            public byte[] GuidBytes;
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public string Name = String.Empty;
            public ClientInfo()
            {
                GuidBytes = new byte[Marshal.SizeOf(Guid.Empty)];
            }
        }

        /// <summary>
        /// Clients starts as an empty list; each ClientInfo entry has no header.
        /// </summary>
        public class Diagnostics_1_RequireClientInfo_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public List<ClientInfo> Clients = new List<ClientInfo>();
            public Diagnostics_1_RequireClientInfo_Response()
            {
                Header.SetName(CMDDiagnostics_1_RequireClientInfo);
            }
        }

        /// <summary>
        /// Values run from 0 to 45 without gaps; a new kind added at 46 keeps the existing numbers
        /// unchanged. DataItem.FieldId and the request's ParameterIds are UInt16, wider than this
        /// byte enum.
        /// </summary>
        public enum DeviceParameterType : byte
        {
            SheathTemperature = 0,
            SheathPressure = 1,
            SamplePressure = 2,
            SheathOnlinePressure = 3,
            PressureSensor = 4,
            VacuumSensor = 5,
            SamplePressureSensor = 6,
            SheathVolume = 7,
            BubbleDetector = 8,
            LaserlD405Power = 9,
            LaserlD488Power = 10,
            LaserlD561CohPower = 11,
            LaserlD561QDPower = 12,
            LaserlD638T1Power = 13,
            LaserlD638T2Power = 14,
            LaserlD405Status = 15,
            LaserlD488Status = 16,
            LaserlD561CohStatus = 17,
            LaserlD561QDStatus = 18,
            LaserlD638T1Status = 19,
            LaserlD638T2Status = 20,
            LaserlD405Temp = 21,
            LaserlD488Temp = 22,
            LaserlD561CohTemp = 23,
            LaserlD561QDTemp = 24,
            LaserlD638T1Temp = 25,
            LaserlD638T2Temp = 26,
            LaserlD405Current = 27,
            LaserlD488Current = 28,
            LaserlD561CohCurrent = 29,
            LaserlD561QDCurrent = 30,
            LaserlD561QDCurrentDFB = 31,
            LaserlD638T1Current = 32,
            LaserlD638T2Current = 33,
            NeckArea = 34,
            TopDrop = 35,
            BottomOfStream = 36,

            MaintainAmplitude = 37,
            BreakOff = 38,
            CalibrationAmplitude = 39,
            Frequency = 40,
            T1 = 41,
            T1SD = 42,
            AvgStreamVelocity = 43,
            DropDelayEstimated = 44,
            DropDelay = 45
        }

        /// <summary>
        /// Times and Value are separate lists with their own uint-typed counts. Neither is created
        /// here, so both stay null until assigned.
        /// </summary>
        public class DataItem
        {
            [ProtocolField(Order = 0)]
            public UInt16 FieldId;
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(uint))]
            public List<DateTime> Times;
            [ProtocolField(Order = 2, EnumeratorLengthType = typeof(uint))]
            public List<float> Value;
        }

        public class Diagnostics_1_QueryDeviceParameter_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public DateTime BeginDateTime;

            [ProtocolField(Order = 2)]
            public DateTime EndDateTime;
            /// <summary>
            /// ParameterIds has no initializer and stays null until assigned.
            /// </summary>
            [ProtocolField(Order = 3, EnumeratorLengthType = typeof(byte))]
            public List<UInt16> ParameterIds;

            public Diagnostics_1_QueryDeviceParameter_Request()
            {
                Header.SetName(CMDDiagnostics_1_QueryDeviceParameter);
            }
        }

        /// <summary>
        /// HistoricalData starts as an empty list, so an unfilled response holds zero items instead
        /// of null.
        /// </summary>
        public class Diagnostics_1_QueryDeviceParameter_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public List<DataItem> HistoricalData = new List<DataItem>();

            public Diagnostics_1_QueryDeviceParameter_Response()
            {
                Header.SetName(CMDDiagnostics_1_QueryDeviceParameter);
            }
        }

        public class Diagnostics_1_QueryHistoricalDataSettingLog_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public DateTime BeginDateTime;

            [ProtocolField(Order = 2)]
            public DateTime EndDateTime;

            public Diagnostics_1_QueryHistoricalDataSettingLog_Request()
            {
                Header.SetName(CMDDiagnostics_1_QueryHistoricalDataSettingLog);
            }
        }

        /// <summary>
        /// All four strings use a UInt32 length type and start as empty strings rather than null.
        /// </summary>
        public class HistoricalDataSettingLog
        {
            [ProtocolField(Order = 0)]
            public DateTime Time;
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(UInt32))]
            public string Operation = string.Empty;
            [ProtocolField(Order = 2, EnumeratorLengthType = typeof(UInt32))]
            public string NewValue = string.Empty;
            [ProtocolField(Order = 3, EnumeratorLengthType = typeof(UInt32))]
            public string OldValue = string.Empty;
            [ProtocolField(Order = 4, EnumeratorLengthType = typeof(UInt32))]
            public string CommonData = string.Empty;
        }

        /// <summary>
        /// SettingLogs uses a uint count, unlike HistoricalData in the parameter query, which uses
        /// a byte count.
        /// </summary>
        public class Diagnostics_1_QueryHistoricalDataSettingLog_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(uint))]
            public List<HistoricalDataSettingLog> SettingLogs = new List<HistoricalDataSettingLog>();

            public Diagnostics_1_QueryHistoricalDataSettingLog_Response()
            {
                Header.SetName(CMDDiagnostics_1_QueryHistoricalDataSettingLog);
            }
        }

        public class Diagnostics_1_GetCommandLogInformation_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Diagnostics_1_GetCommandLogInformation_Request()
            {
                Header.SetName(CMDDiagnostics_1_GetCommandLogInformation);
            }
        }
        /// <summary>
        /// All three fields are strings, including the time, and none has an initializer, so they
        /// start null.
        /// </summary>
        public class RealTimeCommandInformation
        {
            [ProtocolField(Order = 0, EnumeratorLengthType = typeof(uint))]
            public string LogDataTime;
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(uint))]
            public string LogDirection;
            [ProtocolField(Order = 2, EnumeratorLengthType = typeof(uint))]
            public string LogCommand;
        }
        public class Diagnostics_1_GetCommandLogInformation_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(uint))]
            public List<RealTimeCommandInformation> RealTimeCommands = new List<RealTimeCommandInformation>();
            public Diagnostics_1_GetCommandLogInformation_Response()
            {
                Header.SetName(CMDDiagnostics_1_GetCommandLogInformation);
            }
        }

        public class Diagnostics_1_GetDeviceLog_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public DateTime BeginDateTime;
            [ProtocolField(Order = 2)]
            public DateTime EndDateTime;
            /// <summary>
            /// The mask widths match or exceed the enums above: a byte for LogCatelog, a UInt32 for
            /// LogModule and a UInt16 for the byte-sized LogLevel.
            /// </summary>
            [ProtocolField(Order = 3)]
            public byte CatelogMask;
            [ProtocolField(Order = 4)]
            public UInt32 ModuleMask;
            [ProtocolField(Order = 5)]
            public UInt16 LevelMask;

            public Diagnostics_1_GetDeviceLog_Request()
            {
                Header.SetName(CMDDiagnostics_1_GetDeviceLog);
            }
        }
        /// <summary>
        /// On the wire, the fixed part is 18 bytes: 8 for Time, 1 for Catelog, 4 for Module, 1 for
        /// Level and 4 for the message length. That many ASCII bytes follow.
        /// </summary>
        public class DeviceLogBlock
        {
            [ProtocolField(Order = 0)]
            public DateTime Time;
            [ProtocolField(Order = 1)]
            public LogCatelog Catelog;
            [ProtocolField(Order = 2)]
            public LogModule Module;
            [ProtocolField(Order = 3)]
            public LogLevel Level;
            [ProtocolField(Order = 4, EnumeratorLengthType = typeof(uint))]
            public string LogMessage;
        }
        /// <summary>
        /// DeviceLogs starts empty. The hand-written Serialize writes a UInt32 count and UInt32
        /// message lengths, the same type that EnumeratorLengthType declares for DeviceLogs and
        /// LogMessage.
        /// </summary>
        public class Diagnostics_1_GetDeviceLog_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(uint))]
            public List<DeviceLogBlock> DeviceLogs = new List<DeviceLogBlock>();

            public Diagnostics_1_GetDeviceLog_Response()
            {
                Header.SetName(CMDDiagnostics_1_GetDeviceLog);
            }

            /// <summary>
            /// Appends to output without clearing it. Example: one block whose message is "ab" adds
            /// the 3 name bytes and the MessageID bytes, then 4 count bytes, then 18 + 2 block
            /// bytes.
            /// </summary>
            public bool Serialize(ref List<byte> output)
            {
                if (output == null)
                {
                    output = new List<byte>();
                }
                output.Add(Header.Name.Class);
                output.Add(Header.Name.Instance);
                output.Add(Header.Name.Method);
                output.AddRange(BitConverter.GetBytes(Header.MessageID));
                output.AddRange(BitConverter.GetBytes((UInt32)DeviceLogs.Count));
                foreach (DeviceLogBlock block in DeviceLogs)
                {
                    // ToBinary keeps the DateTime Kind alongside the ticks, and FromBinary in
                    // ReadFromBytes restores it.
                    output.AddRange(BitConverter.GetBytes(block.Time.ToBinary()));
                    output.Add((byte)block.Catelog);
                    output.AddRange(BitConverter.GetBytes((UInt32)block.Module));
                    output.Add((byte)block.Level);
                    // Length counts chars, which equals the byte count because ASCII encoding
                    // emits one byte per char; characters outside ASCII are written as '?'.
                    // LogMessage must not be null, because its Length is read here.
                    output.AddRange(BitConverter.GetBytes((UInt32)block.LogMessage.Length));
                    output.AddRange(Encoding.ASCII.GetBytes(block.LogMessage));
                }

                return true;
            }

            /// <summary>
            /// Needs at least 9 bytes: five header bytes that are skipped, then the UInt32 block
            /// count at offset 5. Blocks are appended to DeviceLogs, so earlier entries stay. If
            /// one block fails, the method returns false, but the blocks read before it remain in
            /// the list. Example: a count of 1 with message "ab" needs 9 + 18 + 2 = 29 bytes.
            /// </summary>
            public bool Deserialize(List<byte> input)
            {
                if (input.Count < 9)
                {
                    return false;
                }

                int idx = 5;
                var bytes = input.ToArray();
                var length = BitConverter.ToUInt32(bytes, idx);
                idx += 4;
                // A count larger than the number of blocks actually present makes ReadFromBytes
                // return null. Truncated input therefore gives false rather than an exception.
                for (int i = 0; i < length; i++)
                {
                    var block = ReadFromBytes(bytes, ref idx);
                    if (block == null)
                    {
                        return false;
                    }
                    DeviceLogs.Add(block);
                }
                return true;
            }

            /// <summary>
            /// Reads one block starting at index and moves index past it, ready for the next block.
            /// Returns null when fewer than the 18 fixed bytes remain, or when the stated message
            /// length exceeds what is left; in that second case index has already moved.
            /// </summary>
            private DeviceLogBlock ReadFromBytes(Byte[] bytes, ref int index)
            {
                if (index < 0 || bytes.Length - index < 18)
                {
                    return null;
                }
                DeviceLogBlock block = new DeviceLogBlock();
                block.Time = DateTime.FromBinary(BitConverter.ToInt64(bytes, index));
                index += 8;
                block.Catelog = (LogCatelog)bytes[index++];
                block.Module = (LogModule)BitConverter.ToUInt32(bytes, index);
                index += 4;
                block.Level = (LogLevel)bytes[index++];
                var messageLenRaw = BitConverter.ToUInt32(bytes, index);
                index += 4;
                // The length is compared as a uint before the cast to int, so a value such as
                // 0xFFFFFFFF is rejected instead of turning negative. Example: with 30 bytes and
                // index 9, the fixed part leaves index at 27 with 3 bytes left, so only a length
                // of 3 or less passes.
                if (messageLenRaw > (uint)(bytes.Length - index))
                {
                    return null;
                }
                var messageLen = (int)messageLenRaw;
                block.LogMessage = Encoding.ASCII.GetString(bytes, index, messageLen);
                index += messageLen;
                return block;
            }
        }
        /// <summary>
        /// Carries the calibration time and a single Success byte after the header; the response is
        /// header-only.
        /// </summary>
        public class Diagnostics_1_SetLastSortCalibrationTime_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public DateTime LastSortCalibrationTime;
            [ProtocolField(Order = 2)]
            public byte Success;
            public Diagnostics_1_SetLastSortCalibrationTime_Request()
            {
                Header.SetName(CMDDiagnostics_1_SetLastSortCalibrationTime);
            }
        }
        public class Diagnostics_1_SetLastSortCalibrationTime_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Diagnostics_1_SetLastSortCalibrationTime_Response()
            {
                Header.SetName(CMDDiagnostics_1_SetLastSortCalibrationTime);
            }
        }
    }
}
