/*
 * Defines the message set for one command class: a private method enum, a table of static command
 * ids built from it, and pairs of request and response classes. Each id comes from
 * ProtocolUtility.GetCommandId with the class constant, a fixed 1 and one method value. Each
 * message class holds a MsgHeader at Order 0 and its payload fields at Order 1 and up. Its
 * constructor stamps the header with the matching id, so a request and its response carry the same
 * id. A class with no payload fields is just a header tagged with that id.
 */
using System;
using System.Collections.Generic;
using Protocol_CSharp.ProtocolStruct.ErrorCode;

namespace Protocol_CSharp.ProtocolStruct
{
/// <summary>
/// Holds no instance state. The ids are static and the messages are nested classes, so callers use
/// the type name and never need an instance.
/// </summary>
public class SideStreamProtocol
    {
        /// <summary>
        /// Every command id below is built from this one class id. Being const, it is fixed at
        /// compile time and is ready before any static field initializer reads it.
        /// </summary>
        const Protocol_ClassID COMMANDCLASS = Protocol_ClassID.CSideStream;

        /// <summary>
        /// Empty on purpose: nothing here depends on construction, and the static ids are set up
        /// when the type is first used, not here.
        /// </summary>
        public SideStreamProtocol()
        {
        }

        #region protocol methodID
        /// <summary>
        /// Values are explicit and have gaps (1, 4, 5, 6, 8, 11), so each name keeps its number
        /// even if members are reordered or added. A new member needs an unused number.
        /// </summary>
        public enum DropsDeviceState
        {
            DropsIdle = 1,
            OptimizeChargePhase = 4,
            OptimizeChargeVolts = 5,
            OptimizeDefanning = 6,
            OptimizeDone = 8,
            Monitor = 11
        }

        /// <summary>
        /// Each value is the method number passed to GetCommandId. The numbers are explicit and
        /// have gaps, for example 19 jumps to 21 and 32 to 37, so reordering members never changes
        /// an id. Renumbering a member changes the id of every message built from it.
        /// </summary>
        private enum Method_1_SideStream
        {
            GetDropsNIOSVersion = 0,
            StartSideStreamCalibration = 1,
            StopSideStreamCalibration = 2,
            GetChargePhase = 3,
            SetChargePhase = 4,
            GetChargePhaseWidth = 5,
            SetChargePhaseWidth = 6,
            GetDefanning = 7,
            SetDefanning = 8,
            GetDefanningReduction = 9,
            SetDefanningReduction = 10,
            GetChargeVoltage = 11,
            SetChargeVoltage = 12,
            ReportDropsNIOSStatus = 13,
            SetDefaultChargePhase = 14,
            GetPDValue = 15,
            StartSortMonitor = 16,
            StopSortMonitor = 17,
            GetPDHeight = 18,
            SetPDThreshold = 19,
            DownloadParameters = 21,
            SetSortMode = 22,
            GoToIdle = 24,
            ReadSelfCheckResult = 26,
            ReadSeekChargeVoltsResults = 27,
            DownloadInitParameters = 28,
            GetCachedChargeVoltage = 29,
            SetFPGADebugReg = 30,
            ReportMonitorStatus = 31,
            SetDropsLogLevel = 32,
            GetCalibrationingChargePhase = 37,
            GetCalibrationingDefanning = 38,
            GetCalibrationingChargeVoltage = 39,
            GetCachedDefanning = 40,
            SetSimulatorTestCase = 41,
            StartCountDetectorDelay = 43,
            GetAllChargeVoltage = 45,
            SetChargeVoltage2Mode = 46
        }
        #endregion

        #region protocol CommandId
        /// <summary>
        /// Every id passes 1 as its middle argument, the same 1 that appears in the enum name and
        /// in every field and class name here. Static initializers run in text order, but each
        /// reads only the const class id and an enum value, so their order among themselves does
        /// not matter.
        /// </summary>
        public static uint CMDSideStream_1_GetDropsNIOSVersion = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.GetDropsNIOSVersion);
        public static uint CMDSideStream_1_StartSideStreamCalibration = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.StartSideStreamCalibration);
        public static uint CMDSideStream_1_StopSideStreamCalibration = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.StopSideStreamCalibration);
        public static uint CMDSideStream_1_GetChargePhase = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.GetChargePhase);
        public static uint CMDSideStream_1_SetChargePhase = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.SetChargePhase);
        public static uint CMDSideStream_1_GetChargePhaseWidth = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.GetChargePhaseWidth);
        public static uint CMDSideStream_1_SetChargePhaseWidth = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.SetChargePhaseWidth);
        public static uint CMDSideStream_1_GetDefanning = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.GetDefanning);
        public static uint CMDSideStream_1_GetCachedDefanning = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.GetCachedDefanning);
        public static uint CMDSideStream_1_SetDefanning = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.SetDefanning);
        public static uint CMDSideStream_1_GetDefanningReduction = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.GetDefanningReduction);
        public static uint CMDSideStream_1_SetDefanningReduction = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.SetDefanningReduction);
        public static uint CMDSideStream_1_GetChargeVoltage = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.GetChargeVoltage);
        public static uint CMDSideStream_1_ReadSeekChargeVoltsResults = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.ReadSeekChargeVoltsResults);
        public static uint CMDSideStream_1_SetChargeVoltage = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.SetChargeVoltage);
        public static uint CMDSideStream_1_SetSimulatorTestCase = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.SetSimulatorTestCase);
        public static uint CMDSideStream_1_ReportDropsNIOSStatus = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.ReportDropsNIOSStatus);
        public static uint CMDSideStream_1_SetDefaultChargePhase = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.SetDefaultChargePhase);
        public static uint CMDSideStream_1_GetPDValue = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.GetPDValue);
        public static uint CMDSideStream_1_StartSortMonitor = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.StartSortMonitor);
        public static uint CMDSideStream_1_StartCountDetectorDelay = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.StartCountDetectorDelay);
        public static uint CMDSideStream_1_StopSortMonitor = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.StopSortMonitor);

        /// <summary>
        /// The ids continue from here with the same pattern. Each message class below reads one of
        /// these fields in its constructor, and that first use runs all of the outer type's static
        /// initializers.
        /// </summary>
        public static uint CMDSideStream_1_GetPDHeight = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.GetPDHeight);
        public static uint CMDSideStream_1_SetPDThreshold = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.SetPDThreshold);
        public static uint CMDSideStream_1_DownloadParameters = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.DownloadParameters);
        public static uint CMDSideStream_1_DownloadInitParameters = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.DownloadInitParameters);
        public static uint CMDSideStream_1_GetCachedChargeVoltage = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.GetCachedChargeVoltage);
        public static uint CMDSideStream_1_GetCalibrationingChargePhase = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.GetCalibrationingChargePhase);
        public static uint CMDSideStream_1_GetCalibrationingChargeVoltage = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.GetCalibrationingChargeVoltage);
        public static uint CMDSideStream_1_GetCalibrationingDefanning = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.GetCalibrationingDefanning);
        public static uint CMDSideStream_1_GetAllChargeVoltage = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.GetAllChargeVoltage);
        public static uint CMDSideStream_1_SetChargeVoltage2Mode = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_SideStream.SetChargeVoltage2Mode);

        /// <summary>
        /// Sends only the header. The reply comes back as the matching Response class.
        /// </summary>
        public class SideStream_1_GetAllChargeVoltage_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetAllChargeVoltage_Request()
            {
                // Field initializers run before the constructor body, so Header already exists
                // when SetName is called on it.
                Header.SetName(CMDSideStream_1_GetAllChargeVoltage);
            }
        }
        /// <summary>
        /// Returns five voltages in the order L2, L1, Central, R1, R2 (Order 1 to 5). The same
        /// left-to-right order is used by the other five-voltage messages, where the middle slot is
        /// named Waste instead of Central.
        /// </summary>
        public class SideStream_1_GetAllChargeVoltage_Response
        {
            /// <summary>
            /// Payload fields are declared before Header but numbered after it. The Order value,
            /// not the position in the source, gives each field its rank.
            /// </summary>
            [ProtocolField(Order = 1)]
            public int L2;

            [ProtocolField(Order = 2)]
            public int L1;

            [ProtocolField(Order = 3)]
            public int Central;

            [ProtocolField(Order = 4)]
            public int R1;

            [ProtocolField(Order = 5)]
            public int R2;

            /// <summary>
            /// Order 0 is the header in every class in this type. New payload fields start at 1 and
            /// go up by one, as in the existing classes.
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetAllChargeVoltage_Response()
            {
                Header.SetName(CMDSideStream_1_GetAllChargeVoltage);
            }
        }
        /// <summary>
        /// Sets a voltage for one direction. Here Direction is a byte, while in the
        /// GetChargeVoltage and SetChargeVoltage requests it is an int, so the field types cannot
        /// be swapped between these classes.
        /// </summary>
        public class SideStream_1_SetChargeVoltage2Mode_Request
        {
            /// <summary>
            /// Left at the byte default of 0 unless the caller sets it, because the constructor
            /// does not assign it.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte Direction;

            /// <summary>
            /// Signed int, so a negative voltage can be written, as in the other voltage fields of
            /// this type.
            /// </summary>
            [ProtocolField(Order = 2)]
            public int voltage;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetChargeVoltage2Mode_Request()
            {
                Header.SetName(CMDSideStream_1_SetChargeVoltage2Mode);
            }
        }
        public class SideStream_1_SetChargeVoltage2Mode_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetChargeVoltage2Mode_Response()
            {
                Header.SetName(CMDSideStream_1_SetChargeVoltage2Mode);
            }
        }

        /// <summary>
        /// Sets a threshold for one PD chosen by a byte index. The constructor resets both fields
        /// to 0, so an unfilled request asks for threshold 0 on index 0.
        /// </summary>
        public class SideStream_1_SetPDThreshold_Request
        {
            [ProtocolField(Order = 1)]
            public byte PDNumber;

            [ProtocolField(Order = 2)]
            public int PDThreshold;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetPDThreshold_Request()
            {
                Header.SetName(CMDSideStream_1_SetPDThreshold);
                // These assignments only repeat the zero defaults that the fields already have, so
                // removing them would not change a new instance.
                PDNumber = 0;
                PDThreshold = 0;
            }
        }

        public class SideStream_1_SetPDThreshold_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetPDThreshold_Response()
            {
                Header.SetName(CMDSideStream_1_SetPDThreshold);
            }
        }

        /// <summary>
        /// Carries eight payload values after the header: a uint charge phase (Order 1), five int
        /// charge voltages L2, L1, Waste, R1, R2 (Orders 2 to 6), then two floats, Defanning and
        /// Decay (Orders 7 and 8). The constructor leaves them at 0, so every value must be set
        /// before use.
        /// </summary>
        public class SideStream_1_DownloadInitParameters_Request
        {
            /// <summary>
            /// Unsigned, like ChargePhase in the Get/Set charge phase messages, so it can hold 0 to
            /// 4294967295 but no negative value.
            /// </summary>
            [ProtocolField(Order = 1)]
            public uint ChargePhase;

            [ProtocolField(Order = 2)]
            public int ChargeVolt_L2;

            [ProtocolField(Order = 3)]
            public int ChargeVolt_L1;

            [ProtocolField(Order = 4)]
            public int ChargeVolt_Waste;

            [ProtocolField(Order = 5)]
            public int ChargeVolt_R1;

            [ProtocolField(Order = 6)]
            public int ChargeVolt_R2;

            /// <summary>
            /// Defanning and Decay are single floats here. The Get/Set Defanning messages use a
            /// five-element int array instead, so these values do not map directly onto that array.
            /// </summary>
            [ProtocolField(Order = 7)]
            public float Defanning;

            [ProtocolField(Order = 8)]
            public float Decay;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_DownloadInitParameters_Request()
            {
                Header.SetName(CMDSideStream_1_DownloadInitParameters);
            }
        }

        public class SideStream_1_DownloadInitParameters_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_DownloadInitParameters_Response()
            {
                Header.SetName(CMDSideStream_1_DownloadInitParameters);
            }
        }

        /// <summary>
        /// Asks for one value by a byte PD index, which defaults to 0. The reply carries the value
        /// as an unsigned int.
        /// </summary>
        public class SideStream_1_GetPDHeight_Request
        {
            [ProtocolField(Order = 1)]
            public byte PDNumber;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetPDHeight_Request()
            {
                Header.SetName(CMDSideStream_1_GetPDHeight);
                PDNumber = 0;
            }
        }

        /// <summary>
        /// PDHeight is a uint and starts at 0, so a response that was never filled reads as height
        /// 0, not as a missing value.
        /// </summary>
        public class SideStream_1_GetPDHeight_Response
        {
            [ProtocolField(Order = 1)]
            public uint PDHeight;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetPDHeight_Response()
            {
                Header.SetName(CMDSideStream_1_GetPDHeight);
                PDHeight = 0;
            }
        }

        /// <summary>
        /// Same shape as the PDHeight request, but tied to the GetPDValue id. The reply is a signed
        /// int named DirectCurrent.
        /// </summary>
        public class SideStream_1_GetPDValue_Request
        {
            [ProtocolField(Order = 1)]
            public byte PDNumber;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetPDValue_Request()
            {
                Header.SetName(CMDSideStream_1_GetPDValue);
                PDNumber = 0;
            }
        }

        /// <summary>
        /// DirectCurrent is a signed int, unlike the unsigned PDHeight, so negative readings can be
        /// held.
        /// </summary>
        public class SideStream_1_GetPDValue_Response
        {
            [ProtocolField(Order = 1)]
            public int DirectCurrent;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetPDValue_Response()
            {
                Header.SetName(CMDSideStream_1_GetPDValue);
                DirectCurrent = 0;
            }
        }

        /// <summary>
        /// Carries one uint charge phase, set to 0 by default. It has its own id, separate from
        /// SetChargePhase, so the two requests are not interchangeable.
        /// </summary>
        public class SideStream_1_SetDefaultChargePhase_Request
        {
            [ProtocolField(Order = 1)]
            public uint ChargePhase;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetDefaultChargePhase_Request()
            {
                Header.SetName(CMDSideStream_1_SetDefaultChargePhase);
                ChargePhase = 0;
            }
        }

        public class SideStream_1_SetDefaultChargePhase_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetDefaultChargePhase_Response()
            {
                Header.SetName(CMDSideStream_1_SetDefaultChargePhase);
            }
        }

        /// <summary>
        /// Named as a request although it carries a status report: one byte Status and a list of
        /// error codes. The matching Response is a header only.
        /// </summary>
        public class SideStream_1_ReportDropsNIOSStatus_Request
        {
            [ProtocolField(Order = 1)]
            public byte Status;

            /// <summary>
            /// The attribute names byte as the list's length type, and a byte holds 0 to 255. The
            /// element type comes from the ErrorCode namespace imported above.
            /// </summary>
            [ProtocolField(Order = 2, EnumeratorLengthType = typeof(byte))]
            public List<ProtocolErrorCode> Error;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_ReportDropsNIOSStatus_Request()
            {
                Header.SetName(CMDSideStream_1_ReportDropsNIOSStatus);
                Status = 0;
                // Starts as an empty list rather than null, so callers can Add codes directly, and
                // a report with no errors holds zero entries.
                Error = new List<ProtocolErrorCode>();
            }
        }

        public class SideStream_1_ReportDropsNIOSStatus_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_ReportDropsNIOSStatus_Response()
            {
                Header.SetName(CMDSideStream_1_ReportDropsNIOSStatus);
            }
        }

        /// <summary>
        /// Header-only request and response pair. The only content sent is the StopSortMonitor id.
        /// </summary>
        public class SideStream_1_StopSortMonitor_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_StopSortMonitor_Request()
            {
                Header.SetName(CMDSideStream_1_StopSortMonitor);
            }
        }

        public class SideStream_1_StopSortMonitor_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_StopSortMonitor_Response()
            {
                Header.SetName(CMDSideStream_1_StopSortMonitor);

            }
        }

        /// <summary>
        /// Its one payload byte defaults to 1, not 0. It is the only field in this type whose
        /// constructor sets a non-zero default.
        /// </summary>
        public class SideStream_1_StartSortMonitor_Request
        {
            [ProtocolField(Order = 1)]
            public byte MaintainOn;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_StartSortMonitor_Request()
            {
                Header.SetName(CMDSideStream_1_StartSortMonitor);
                // Set to 1 here, so a request sent without changes asks for MaintainOn on. A
                // caller has to clear it to 0 to ask otherwise.
                MaintainOn = 1;
            }
        }

        public class SideStream_1_StartSortMonitor_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_StartSortMonitor_Response()
            {
                Header.SetName(CMDSideStream_1_StartSortMonitor);
            }
        }


        /// <summary>
        /// StreamIndex (byte) and DropsCount (uint) are not set in the constructor, so both start
        /// at 0 until the caller fills them.
        /// </summary>
        public class SideStream_1_StartCountDetectorDelay_Request
        {
            [ProtocolField(Order = 1)]
            public byte StreamIndex;

            [ProtocolField(Order = 2)]
            public uint DropsCount;


            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_StartCountDetectorDelay_Request()
            {
                Header.SetName(CMDSideStream_1_StartCountDetectorDelay);
            }
        }

        public class SideStream_1_StartCountDetectorDelay_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_StartCountDetectorDelay_Response()
            {
                Header.SetName(CMDSideStream_1_StartCountDetectorDelay);
            }
        }

        /// <summary>
        /// Header-only request. The version text comes back in the matching Response.
        /// </summary>
        public class SideStream_1_GetDropsNIOSVersion_Request
        {

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetDropsNIOSVersion_Request()
            {
                Header.SetName(CMDSideStream_1_GetDropsNIOSVersion);
            }
        }

        public class SideStream_1_GetDropsNIOSVersion_Response
        {
            /// <summary>
            /// A string with a byte length type, so the same 0 to 255 bound as the byte-length
            /// lists applies to how its length is written.
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public string Version;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetDropsNIOSVersion_Response()
            {
                Header.SetName(CMDSideStream_1_GetDropsNIOSVersion);
                // Starts as an empty string, so reading Version before a reply is filled gives ""
                // instead of null.
                Version = "";
            }
        }

        /// <summary>
        /// Calibration start and stop are two header-only pairs. They differ only in the id stamped
        /// on the header (method values 1 and 2).
        /// </summary>
        public class SideStream_1_StartSideStreamCalibration_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_StartSideStreamCalibration_Request()
            {
                Header.SetName(CMDSideStream_1_StartSideStreamCalibration);
            }
        }

        public class SideStream_1_StartSideStreamCalibration_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_StartSideStreamCalibration_Response()
            {
                Header.SetName(CMDSideStream_1_StartSideStreamCalibration);
            }
        }

        public class SideStream_1_StopSideStreamCalibration_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_StopSideStreamCalibration_Request()
            {
                Header.SetName(CMDSideStream_1_StopSideStreamCalibration);
            }
        }

        public class SideStream_1_StopSideStreamCalibration_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_StopSideStreamCalibration_Response()
            {
                Header.SetName(CMDSideStream_1_StopSideStreamCalibration);
            }
        }

        /// <summary>
        /// Reads the charge phase. The value comes back as a uint in the matching Response, which
        /// starts at 0.
        /// </summary>
        public class SideStream_1_GetChargePhase_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetChargePhase_Request()
            {
                Header.SetName(CMDSideStream_1_GetChargePhase);
            }
        }

        public class SideStream_1_GetChargePhase_Response
        {
            [ProtocolField(Order = 1)]
            public uint ChargePhase;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetChargePhase_Response()
            {
                Header.SetName(CMDSideStream_1_GetChargePhase);
                ChargePhase = 0;
            }
        }

        /// <summary>
        /// Header-only request for the phase value tied to method 37, which is a separate id from
        /// GetChargePhase (method 3).
        /// </summary>
        public class SideStream_1_GetCalibrationingChargePhase_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetCalibrationingChargePhase_Request()
            {
                Header.SetName(CMDSideStream_1_GetCalibrationingChargePhase);
            }
        }

        public class SideStream_1_GetCalibrationingChargePhase_Response
        {
            [ProtocolField(Order = 1)]
            public uint ChargePhase;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetCalibrationingChargePhase_Response()
            {
                Header.SetName(CMDSideStream_1_GetCalibrationingChargePhase);
                ChargePhase = 0;
            }
        }

        public class SideStream_1_GetCalibrationingChargeVoltage_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetCalibrationingChargeVoltage_Request()
            {
                Header.SetName(CMDSideStream_1_GetCalibrationingChargeVoltage);
            }
        }

        /// <summary>
        /// Five signed voltages in the order L2, L1, Waste, R1, R2 at Orders 1 to 5. That is the
        /// same slot order used by DownloadInitParameters and ReadSeekChargeVoltsResults.
        /// </summary>
        public class SideStream_1_GetCalibrationingChargeVoltage_Response
        {
            [ProtocolField(Order = 1)]
            public int L2ChargeVoltage;

            [ProtocolField(Order = 2)]
            public int L1ChargeVoltage;

            [ProtocolField(Order = 3)]
            public int WasteChargeVoltage;

            [ProtocolField(Order = 4)]
            public int R1ChargeVoltage;

            [ProtocolField(Order = 5)]
            public int R2ChargeVoltage;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetCalibrationingChargeVoltage_Response()
            {
                Header.SetName(CMDSideStream_1_GetCalibrationingChargeVoltage);
                L2ChargeVoltage = 0;
                L1ChargeVoltage = 0;
                WasteChargeVoltage = 0;
                R1ChargeVoltage = 0;
                R2ChargeVoltage = 0;
            }
        }

        public class SideStream_1_GetCalibrationingDefanning_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetCalibrationingDefanning_Request()
            {
                Header.SetName(CMDSideStream_1_GetCalibrationingDefanning);
            }
        }

        /// <summary>
        /// Returns one float Defanning, which starts at 0. The Get/Set Defanning pair uses an int
        /// array instead.
        /// </summary>
        public class SideStream_1_GetCalibrationingDefanning_Response
        {
            [ProtocolField(Order = 1)]
            public float Defanning;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetCalibrationingDefanning_Response()
            {
                Header.SetName(CMDSideStream_1_GetCalibrationingDefanning);
                Defanning = 0;
            }
        }

        /// <summary>
        /// Writes one uint charge phase, which defaults to 0. The Response carries no payload, only
        /// the same id.
        /// </summary>
        public class SideStream_1_SetChargePhase_Request
        {
            [ProtocolField(Order = 1)]
            public uint ChargePhase;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetChargePhase_Request()
            {
                Header.SetName(CMDSideStream_1_SetChargePhase);
                ChargePhase = 0;
            }
        }

        public class SideStream_1_SetChargePhase_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetChargePhase_Response()
            {
                Header.SetName(CMDSideStream_1_SetChargePhase);

            }
        }

        /// <summary>
        /// The width is read and written as a uint through this Get/Set pair. Both the request and
        /// the response default it to 0.
        /// </summary>
        public class SideStream_1_GetChargePhaseWidth_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetChargePhaseWidth_Request()
            {
                Header.SetName(CMDSideStream_1_GetChargePhaseWidth);
            }
        }

        public class SideStream_1_GetChargePhaseWidth_Response
        {
            [ProtocolField(Order = 1)]
            public uint PhaseWidth;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetChargePhaseWidth_Response()
            {
                Header.SetName(CMDSideStream_1_GetChargePhaseWidth);
                PhaseWidth = 0;
            }
        }

        /// <summary>
        /// Sends a uint PhaseWidth that defaults to 0. The Response is a header only.
        /// </summary>
        public class SideStream_1_SetChargePhaseWidth_Request
        {
            [ProtocolField(Order = 1)]
            public uint PhaseWidth;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetChargePhaseWidth_Request()
            {
                Header.SetName(CMDSideStream_1_SetChargePhaseWidth);
                PhaseWidth = 0;
            }
        }

        public class SideStream_1_SetChargePhaseWidth_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetChargePhaseWidth_Response()
            {
                Header.SetName(CMDSideStream_1_SetChargePhaseWidth);

            }
        }

        /// <summary>
        /// Header-only request. The reply returns an int array, not a single value.
        /// </summary>
        public class SideStream_1_GetDefanning_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetDefanning_Request()
            {
                Header.SetName(CMDSideStream_1_GetDefanning);
            }
        }

        public class SideStream_1_GetDefanning_Response
        {
            [ProtocolField(Order = 1)]
            public int[] Register;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetDefanning_Response()
            {
                Header.SetName(CMDSideStream_1_GetDefanning);
                // Sized to exactly five ints. The array field has no length type in its attribute,
                // unlike the lists, so its size is fixed by this constructor.
                Register = new int[5];

            }
        }

        public class SideStream_1_GetCachedDefanning_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetCachedDefanning_Request()
            {
                Header.SetName(CMDSideStream_1_GetCachedDefanning);
            }
        }

        /// <summary>
        /// Returns one float for the cached value, which starts at 0. Compare GetDefanning, which
        /// returns a five-int array.
        /// </summary>
        public class SideStream_1_GetCachedDefanning_Response
        {
            [ProtocolField(Order = 1)]
            public float CachedDefanning;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetCachedDefanning_Response()
            {
                Header.SetName(CMDSideStream_1_GetCachedDefanning);
                CachedDefanning = 0;
            }
        }

        /// <summary>
        /// Sends a five-int Register array. The size is fixed by the constructor, and each slot
        /// defaults to 0 until the caller sets it.
        /// </summary>
        public class SideStream_1_SetDefanning_Request
        {
            [ProtocolField(Order = 1)]
            public int[] Register;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetDefanning_Request()
            {
                Header.SetName(CMDSideStream_1_SetDefanning);
                // Replacing this with an array of another length changes how many ints the request
                // holds. Keep five to match the GetDefanning response.
                Register = new int[5];
            }
        }

        public class SideStream_1_SetDefanning_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetDefanning_Response()
            {
                Header.SetName(CMDSideStream_1_SetDefanning);
            }
        }

        /// <summary>
        /// Reads the reduction as one float, which starts at 0 in the Response.
        /// </summary>
        public class SideStream_1_GetDefanningReduction_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetDefanningReduction_Request()
            {
                Header.SetName(CMDSideStream_1_GetDefanningReduction);
            }
        }

        public class SideStream_1_GetDefanningReduction_Response
        {
            [ProtocolField(Order = 1)]
            public float DefanningReduction;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetDefanningReduction_Response()
            {
                Header.SetName(CMDSideStream_1_GetDefanningReduction);
                DefanningReduction = 0;
            }
        }

        /// <summary>
        /// Writes one float for the reduction, defaulting to 0. The field is named Decay here,
        /// while the matching Get response names it DefanningReduction.
        /// </summary>
        public class SideStream_1_SetDefanningReduction_Request
        {
            /// <summary>
            /// Same name and float type as the Decay field in DownloadInitParameters.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Decay;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetDefanningReduction_Request()
            {
                Header.SetName(CMDSideStream_1_SetDefanningReduction);
                Decay = 0;
            }
        }

        public class SideStream_1_SetDefanningReduction_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetDefanningReduction_Response()
            {
                Header.SetName(CMDSideStream_1_SetDefanningReduction);
            }
        }

        /// <summary>
        /// Reads one voltage for a direction given as an int, defaulting to 0. The reply holds one
        /// signed int.
        /// </summary>
        public class SideStream_1_GetChargeVoltage_Request
        {
            /// <summary>
            /// An int here but a byte in SetChargeVoltage2Mode, so the same direction number takes
            /// a different width in the two messages.
            /// </summary>
            [ProtocolField(Order = 1)]
            public int Direction;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetChargeVoltage_Request()
            {
                Header.SetName(CMDSideStream_1_GetChargeVoltage);
                Direction = 0;
            }
        }

        public class SideStream_1_GetChargeVoltage_Response
        {
            [ProtocolField(Order = 1)]
            public int ChargeVoltage;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetChargeVoltage_Response()
            {
                Header.SetName(CMDSideStream_1_GetChargeVoltage);
                ChargeVoltage = 0;
            }
        }

        /// <summary>
        /// Same shape as GetChargeVoltage, but stamped with the GetCachedChargeVoltage id (method
        /// 29 rather than 11).
        /// </summary>
        public class SideStream_1_GetCachedChargeVoltage_Request
        {
            [ProtocolField(Order = 1)]
            public int Direction;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetCachedChargeVoltage_Request()
            {
                Header.SetName(CMDSideStream_1_GetCachedChargeVoltage);
                Direction = 0;
            }
        }

        public class SideStream_1_GetCachedChargeVoltage_Response
        {
            [ProtocolField(Order = 1)]
            public int ChargeVoltage;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_GetCachedChargeVoltage_Response()
            {
                Header.SetName(CMDSideStream_1_GetCachedChargeVoltage);
                ChargeVoltage = 0;
            }
        }

        /// <summary>
        /// Header-only request. Its response is the largest message in this type.
        /// </summary>
        public class SideStream_1_ReadSeekChargeVoltsResults_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_ReadSeekChargeVoltsResults_Request()
            {
                Header.SetName(CMDSideStream_1_ReadSeekChargeVoltsResults);
            }
        }

        /// <summary>
        /// Holds 17 signed ints in three groups. Orders 1 to 5 are charge voltages L2, L1, Waste,
        /// R1, R2. Orders 6 to 11 are detector delays for Gap plus the same five. Orders 12 to 17
        /// are MaxPDVal for Gap plus the five. The constructor leaves all of them at 0.
        /// </summary>
        public class SideStream_1_ReadSeekChargeVoltsResults_Response
        {
            [ProtocolField(Order = 1)]
            public int ChargeVolt_L2;

            [ProtocolField(Order = 2)]
            public int ChargeVolt_L1;

            [ProtocolField(Order = 3)]
            public int ChargeVolt_Waste;

            [ProtocolField(Order = 4)]
            public int ChargeVolt_R1;

            [ProtocolField(Order = 5)]
            public int ChargeVolt_R2;

            /// <summary>
            /// Delay and max-PD groups add a Gap entry before L2, so each of those groups has six
            /// fields, while the voltage group has five.
            /// </summary>
            [ProtocolField(Order = 6)]
            public int DetectorDelay_Gap;

            [ProtocolField(Order = 7)]
            public int DetectorDelay_L2;

            [ProtocolField(Order = 8)]
            public int DetectorDelay_L1;

            [ProtocolField(Order = 9)]
            public int DetectorDelay_Waste;

            [ProtocolField(Order = 10)]
            public int DetectorDelay_R1;

            [ProtocolField(Order = 11)]
            public int DetectorDelay_R2;

            /// <summary>
            /// Third group starts at Order 12. Inserting a field anywhere means renumbering every
            /// later Order to keep the sequence unbroken.
            /// </summary>
            [ProtocolField(Order = 12)]
            public int MaxPDVal_Gap;

            [ProtocolField(Order = 13)]
            public int MaxPDVal_L2;

            [ProtocolField(Order = 14)]
            public int MaxPDVal_L1;

            [ProtocolField(Order = 15)]
            public int MaxPDVal_Waste;

            [ProtocolField(Order = 16)]
            public int MaxPDVal_R1;

            [ProtocolField(Order = 17)]
            public int MaxPDVal_R2;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_ReadSeekChargeVoltsResults_Response()
            {
                Header.SetName(CMDSideStream_1_ReadSeekChargeVoltsResults);
            }
        }

        /// <summary>
        /// Sends an int Direction and an int voltage, both defaulting to 0. An unfilled request
        /// therefore asks for voltage 0 on direction 0.
        /// </summary>
        public class SideStream_1_SetChargeVoltage_Request
        {
            [ProtocolField(Order = 1)]
            public int Direction;

            [ProtocolField(Order = 2)]
            public int ChargeVoltage;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetChargeVoltage_Request()
            {
                Header.SetName(CMDSideStream_1_SetChargeVoltage);
                Direction = 0;
                ChargeVoltage = 0;
            }
        }

        public class SideStream_1_SetChargeVoltage_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetChargeVoltage_Response()
            {
                Header.SetName(CMDSideStream_1_SetChargeVoltage);
            }
        }

        /// <summary>
        /// Selects a test case by byte index, 0 to 255, which defaults to 0. The Response is a
        /// header only.
        /// </summary>
        public class SideStream_1_SetSimulatorTestCase_Request
        {
            [ProtocolField(Order = 1)]
            public byte TestCaseIndex;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetSimulatorTestCase_Request()
            {
                Header.SetName(CMDSideStream_1_SetSimulatorTestCase);
                TestCaseIndex = 0;
            }
        }

        public class SideStream_1_SetSimulatorTestCase_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_SetSimulatorTestCase_Response()
            {
                Header.SetName(CMDSideStream_1_SetSimulatorTestCase);

            }
        }

        /// <summary>
        /// Sends a list of float values whose count can vary. The Response carries only the id.
        /// </summary>
        public class SideStream_1_DownloadParameters_Request
        {
            /// <summary>
            /// The length type is byte, which holds 0 to 255. An empty list has a length of 0.
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public List<float> ConfigurationValues;

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_DownloadParameters_Request()
            {
                Header.SetName(CMDSideStream_1_DownloadParameters);
                // Starts empty rather than null, so callers can Add values directly, and sending
                // it unchanged carries no values.
                ConfigurationValues = new List<float>();
            }
        }

        public class SideStream_1_DownloadParameters_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public SideStream_1_DownloadParameters_Response()
            {
                Header.SetName(CMDSideStream_1_DownloadParameters);
            }
        }
        #endregion
    }
}
