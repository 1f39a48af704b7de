/*
 * Defines the message layouts for the CSort command class and the command IDs that tag them. The
 * static fields of SortProtocol build each ID once by passing CSort, a second argument of 0 or 1,
 * and a value from the private Method_0_Sort or Method_1_Sort enum to
 * ProtocolUtility.GetCommandId. Each message class puts a MsgHeader at ProtocolField Order 0, with
 * any payload fields at Order 1 upward, and its constructor stamps that header with one of those
 * IDs through SetName. A request and its response always carry the same ID. StreamSetting, its
 * nested Stream_STAT counters and the SortMode and EnvelopeMode enums are header-less data types
 * for sort configuration. Request class names end in either _Requset or _Request, so both
 * spellings need searching.
 */
namespace Protocol_CSharp
{
    using System;
    using System.Collections.Generic;

    
    namespace ProtocolStruct
    {
        /// <summary>
        /// Acts as the container for the command-ID fields and all nested message classes. A nested
        /// constructor that reads a CMDSort_ field triggers SortProtocol's static field
        /// initializers no later than that first read, so every ID is already computed before any
        /// header is named.
        /// </summary>
        public class SortProtocol
        {
            /// <summary>
            /// Every command ID here is built from this single class value, so changing it moves
            /// all sort messages together. It is cast to int at each GetCommandId call.
            /// </summary>
            private const Protocol_ClassID COMMANDCLASS = Protocol_ClassID.CSort;
            /// <summary>
            /// Private and read only by the StreamSetting constructor, so its one effect is the
            /// default StreamID of 5 on a new StreamSetting.
            /// </summary>
            private const int STREAM_ID_COUNT = 5;

            /// <summary>
            /// Method numbers used with second argument 0. Only SetSortingDefinition (1) and
            /// RequestRescueIsEnabled (25) have explicit values; every other member is the previous
            /// value plus one. Inserting, removing or reordering a member therefore shifts every
            /// later value and every CMDSort_0_ ID derived from it. The enum is private, so outside
            /// code reaches these commands only through the public CMDSort_0_ fields.
            /// </summary>
            enum Method_0_Sort
            {
                SetSortingDefinition = 1,
                /// <summary>
                /// Implicit numbering from SetSortingDefinition = 1 gives StartSortRun 2,
                /// StopSortRun 3, PauseSortRun 4, ResumeSortRun 5, ChangeGateRegion 6 and
                /// ChangeCompensation 7.
                /// </summary>
                StartSortRun,
                StopSortRun,
                PauseSortRun,
                ResumeSortRun,
                ChangeGateRegion,
                ChangeCompensation,
                /// <summary>
                /// The explicit 25 restarts the count, so the members below run 26 to 43:
                /// BeginCalibration 28, EndCalibration 29, AbortCalibration 30, SetSortTestMode 31,
                /// GetSortDecisionNiosVersion 32, DeflectDrop 33, SetSortingDefinition2HPS 41,
                /// SetDropEdgeRatio 42 and SetSortLogLevel 43.
                /// </summary>
                RequestRescueIsEnabled = 25,
                SetRescueEnabled,
                CancelAutoRecovery,
                BeginCalibration,
                EndCalibration,
                AbortCalibration,
                SetSortTestMode,
                GetSortDecisionNiosVersion,
                DeflectDrop,
                GetCapabilityNewSorting,
                SetWellIdList,
                SetDropDelayList,
                StoppingWell,
                FinishWellSort,
                AbortWellSort,
                StopSample,
                SetSortingDefinition2HPS,
                SetDropEdgeRatio,
                SetSortLogLevel
            }

            /// <summary>
            /// These are static fields rather than const because GetCommandId is a method call, so
            /// each value is computed when SortProtocol's static fields are initialized. Every
            /// CMDSort_1_ field passes 1 together with a Method_1_Sort value, and every CMDSort_0_
            /// field passes 0 with a Method_0_Sort value. A new field needs the same pairing.
            /// Method_1_Sort can be referenced here before its declaration below because enum
            /// members are compile-time constants.
            /// </summary>
            public static uint CMDSort_1_ResetMotorPosition = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.ResetMotorPosition);
            public static uint CMDSort_1_QueryMotorPosition = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.QueryMotorPosition);
            public static uint CMDSort_1_QueryMotorWorkState = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.QueryMotorWorkState);
            public static uint CMDSort_1_SetMotorMoveTo = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.SetMotorMoveTo);
            public static uint CMDSort_1_MoveToWell = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.MoveToWell);
            public static uint CMDSort_1_SetWellPlateConfiguration = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.SetWellPlateConfiguration);
            public static uint CMDSort_1_GetWellPlateConfiguration = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.GetWellPlateConfiguration);
            public static uint CMDSort_1_ShutDownPeripheral = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.ShutDownPeripheral);
            public static uint CMDSort_1_SetSystemSoftReset = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.SetSystemSoftReset);
            public static uint CMDSort_1_StartSystemSelfTest = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.StartSystemSelfTest);
            public static uint CMDSort_1_GetSelfTestResult = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.GetSelfTestResult);
            
            /// <summary>
            /// The three calibration IDs use consecutive group-0 method numbers 28, 29 and 30, all
            /// derived from the implicit numbering after RequestRescueIsEnabled.
            /// </summary>
            public static uint CMDSort_0_BeginCalibration = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 0, (int)Method_0_Sort.BeginCalibration);
            public static uint CMDSort_0_EndCalibration = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 0, (int)Method_0_Sort.EndCalibration);
            public static uint CMDSort_0_AbortCalibration = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 0, (int)Method_0_Sort.AbortCalibration);

            /// <summary>
            /// Run-control IDs: StartSortRun uses method 2, ChangeGateRegion 6, ChangeCompensation
            /// 7, StopSortRun 3, PauseSortRun 4 and ResumeSortRun 5. All of these come from
            /// implicit enum positions, so they move if members are inserted earlier in
            /// Method_0_Sort.
            /// </summary>
            public static uint CMDSort_0_StartSortRun = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 0, (int)Method_0_Sort.StartSortRun);
            public static uint CMDSort_0_ChangeGateRegion = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 0, (int)Method_0_Sort.ChangeGateRegion);
            public static uint CMDSort_0_ChangeCompensation = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 0, (int)Method_0_Sort.ChangeCompensation);
            public static uint CMDSort_0_StopSortRun = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 0, (int)Method_0_Sort.StopSortRun);
            public static uint CMDSort_0_PauseSortRun = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 0, (int)Method_0_Sort.PauseSortRun);
            public static uint CMDSort_0_ResumeSortRun = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 0, (int)Method_0_Sort.ResumeSortRun);
            /// <summary>
            /// SetSortTestMode (31), SetSortingDefinition2HPS (41), GetSortDecisionNiosVersion
            /// (32), DeflectDrop (33) and SetDropEdgeRatio (42) also depend on the count that
            /// restarts at 25.
            /// </summary>
            public static uint CMDSort_0_SetSortTestMode = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 0, (int)Method_0_Sort.SetSortTestMode);
            public static uint CMDSort_0_SetSortingDefinition2HPS = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 0, (int)Method_0_Sort.SetSortingDefinition2HPS);
            public static uint CMDSort_0_GetSortDecisionNiosVersion = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 0, (int)Method_0_Sort.GetSortDecisionNiosVersion);
            public static uint CMDSort_0_DeflectDrop = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 0, (int)Method_0_Sort.DeflectDrop);
            public static uint CMDSort_0_SetDropEdgeRatio = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 0, (int)Method_0_Sort.SetDropEdgeRatio);

            /// <summary>
            /// Unlike the group-0 IDs, these rest on explicit Method_1_Sort values. This one uses 0
            /// and GetHardwareList below uses 199, so reordering the enum leaves them unchanged.
            /// </summary>
            public static uint CMDSort_1_GetSortFirmwareVersion = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.GetSortFirmwareVersion);
            public static uint CMDSort_1_PowerPiezoelectricDrive = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.PowerPiezoelectricDrive);
            public static uint CMDSort_1_PowerChargingDrive = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.PowerChargingDrive);
            public static uint CMDSort_1_PowerHighVoltageDrive = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.PowerHighVoltageDrive);
            public static uint CMDSort_1_GetSortControllerSystemState = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.GetSortControllerSystemState);
            public static uint CMDSort_1_GetSortBoardInfo = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.GetSortBoardInfo);
            public static uint CMDSort_1_PowerHighVoltageOutputDrive = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.PowerHighVoltageOutputDrive);
            public static uint CMDSort_1_GetHighVoltageInterlockState = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.GetHighVoltageInterlockState);
            public static uint CMDSort_1_GetHighVoltPlateVolt = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.GetHighVoltPlateVolt);
            public static uint CMDSort_1_QueryHighVoltStatus = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.QueryHighVoltStatus);
            public static uint CMDSort_1_QueryChargingDriveStatus = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.QueryChargingDriveStatus);
            public static uint CMDSort_1_GetPiezoeState = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.GetPiezoeState);
            public static uint CMDSort_1_GetPiezoelectricVoltage = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.GetPiezoelectricVoltage);
            public static uint CMDSort_1_GetChargingDriverInfo = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.GetChargingDriverInfo);
            public static uint CMDSort_1_MoveMotorToMax = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.MoveMotorToMax);
            public static uint CMDSort_1_SetMaxXYPostion = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.SetMaxXYPostion);
            public static uint CMDSort_1_GetMaxXYPostion = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.GetMaxXYPostion);
            public static uint CMDSort_1_QueryCycloneState = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.QueryCycloneState);
            public static uint CMDSort_1_SetMotorsMoveTo = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.SetMotorsMoveTo);
            public static uint CMDSort_1_GetHighVoltageConfig = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.GetHighVoltageConfig);
            public static uint CMDSort_1_SetHighVoltageConfig = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.SetHighVoltageConfig);
            public static uint CMDSort_1_GetHardwareList = ProtocolUtility.GetCommandId((int)COMMANDCLASS, 1, (int)Method_1_Sort.GetHardwareList);

            /// <summary>
            /// Method numbers used with second argument 1. Each member has an explicit value, so a
            /// new member must be given an unused number by hand. C# accepts duplicate enum values,
            /// and two members sharing a number would make two CMDSort_1_ fields equal. The numbers
            /// 37 to 39 are not assigned, and the next value is GetHighVoltageConfig at 40.
            /// </summary>
            enum Method_1_Sort
            {
                GetSortFirmwareVersion = 0,
                GetBoardId = 1,
                GetBoardVersion = 2,
                GetSortControllerSystemState = 3,
                PowerPiezoelectricDrive = 4,
                GetPiezoelectricVoltage = 5,
                PowerChargingDrive = 6,
                GetChargingDriverInfo = 7,
                PowerHighVoltageDrive = 8,
                PowerHighVoltageOutputDrive = 9,
                GetHighVoltPlateVolt = 10,
                GetHighVoltageInterlockState = 11,
                ResetMotorPosition = 12,
                QueryMotorPosition = 13,
                QueryMotorWorkState = 14,
                SetMotorMoveTo = 15,
                MoveToWell = 16,
                SetWellPlateConfiguration = 17,
                GetWellPlateConfiguration = 18,

                SetFirmwareUpgradeMode = 19,
                GetFirmwareUpgradeMode = 20,

                ShutDownPeripheral = 21,
                SetSystemSoftReset = 22,
                StartSystemSelfTest = 23,
                GetSelfTestResult = 24,

                SetBoardDiagnosticMode = 25,
                UrgentStop = 26,
                GetSortBoardInfo = 27,
                SetMotorsMoveTo = 28,
                GetMotorXYPosition = 29,
                QueryChargingDriveStatus = 30,
                QueryHighVoltStatus = 31,
                MoveMotorToMax = 32,
                SetMaxXYPostion = 33,
                GetMaxXYPostion = 34,
                QueryCycloneState = 35,
                GetPiezoeState = 36,
                GetHighVoltageConfig = 40,
                SetHighVoltageConfig = 41,

                /// <summary>
                /// Set well apart from the 0–41 block, just below the 200–205 range that follows.
                /// </summary>
                GetHardwareList = 199,

                #region MCU STM32 Firmware Upgrade
                /// <summary>
                /// The six entries in this region take the consecutive values 200 to 205.
                /// </summary>
                SetSTM32FirmwareUpgradeMode = 200,
                GetSTM32FirmwareUpgradeMode = 201,
                TransferSTM32FirmwareData = 202,
                TransferSTM32FirmwareDataEnd = 203,
                ExitSTM32FirmwareUpgradeMode = 204,
                GetSTM32BootloaderVersion = 205
                #endregion
            };

            /// <summary>
            /// Backed by uint, so when used as a StreamSetting field it is a 32-bit value. With no
            /// explicit values, Unknown is 0, Enrich 1, Purify 2 and Single 3. A new StreamSetting
            /// starts at Unknown.
            /// </summary>
            public enum SortMode : uint
            {
                Unknown,
                Enrich,
                Purify,
                Single,
            }

            /// <summary>
            /// Also uint-backed and implicitly numbered: Unknown 0, Envelope_0_5 1, Envelope_1 2,
            /// Envelope_1_2 3, Envelope_2 4 and Envelope_3 5. Adding a member anywhere but the end
            /// renumbers every member after it.
            /// </summary>
            public enum EnvelopeMode : uint
            {
                Unknown,
                Envelope_0_5,
                Envelope_1,
                Envelope_1_2,
                Envelope_2, 
                Envelope_3,
            }

            /// <summary>
            /// A pair of unsigned 32-bit counters with no MsgHeader. It appears as the Order 7
            /// field of StreamSetting. Its own Order numbers start again at 0 because they rank
            /// fields within Stream_STAT only.
            /// </summary>
            public class Stream_STAT
            {
                [ProtocolField(Order = 0)]
                public UInt32 SortedEventCount;

                [ProtocolField(Order = 1)]
                public UInt32 AbortedEventCount;

            }

            /// <summary>
            /// Per-stream sort configuration with no MsgHeader, so it carries no command ID of its
            /// own. By type, the fields are a bool, a 16-bit WellID, two single bytes, a 32-bit
            /// CountSortLimit, two uint-backed enums and the nested counter object, ordered 0 to 7.
            /// </summary>
            public class StreamSetting
            {
                [ProtocolField(Order = 0)]
                public Boolean IsActiveStream;

                /// <summary>
                /// UInt16, the same type as the WellID in the MoveToWell request, so a well number
                /// fits either field unchanged.
                /// </summary>
                [ProtocolField(Order = 1)]
                public UInt16 WellID;

                [ProtocolField(Order = 2)]
                public byte StreamID;

                [ProtocolField(Order = 3)]
                public byte AbortStreamID;

                /// <summary>
                /// Unsigned 32-bit, range 0 to 4294967295. The constructor leaves it at 0.
                /// </summary>
                [ProtocolField(Order = 4)]
                public UInt32 CountSortLimit;

                [ProtocolField(Order = 5)]
                public SortMode SortMode;

                [ProtocolField(Order = 6)]
                public EnvelopeMode EnvelopeMode;

                [ProtocolField(Order = 7)]
                public Stream_STAT SortStat;

                /// <summary>
                /// Assigns every field explicitly, including the values that already match C#
                /// defaults. A fresh instance therefore has IsActiveStream true, StreamID 5, zero
                /// WellID, AbortStreamID and CountSortLimit, both modes Unknown, and a non-null
                /// SortStat with both counts at zero.
                /// </summary>
                public StreamSetting()
                {
                    WellID          = 0;
                    AbortStreamID   = 0;
                    CountSortLimit  = 0;
                    SortMode        = SortMode.Unknown;
                    EnvelopeMode    = EnvelopeMode.Unknown;
                    // Together with StreamID, this is one of the two defaults that differ from the
                    // type's zero value: a new stream is active unless the caller clears it.
                    IsActiveStream = true;
                    // STREAM_ID_COUNT is 5, so a caller that wants stream 0 must assign it.
                    // Leaving the field untouched keeps 5.
                    StreamID = STREAM_ID_COUNT;

                    // Allocated here so SortStat is never null on a newly built setting. Code
                    // reading SortStat.SortedEventCount right after construction gets 0 rather
                    // than a null reference.
                    SortStat = new Stream_STAT();
                    SortStat.AbortedEventCount = 0;
                    SortStat.SortedEventCount = 0;
                }
            }

            /// <summary>
            /// A header-only request: its single field is the MsgHeader, named with
            /// QueryCycloneState (method 35), so there is nothing to fill in before it is used.
            /// </summary>
            public class Sort_1_QueryCycloneState_Request
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_QueryCycloneState_Request()
                {
                    Header.SetName(CMDSort_1_QueryCycloneState);
                }
            }

            public class Sort_1_QueryCycloneState_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                /// <summary>
                /// One unsigned byte, 0 to 255, with no enum behind it, so callers work with the
                /// raw number.
                /// </summary>
                [ProtocolField(Order = 1)]
                public byte CycloneState;

                public Sort_1_QueryCycloneState_Response()
                {
                    Header.SetName(CMDSort_1_QueryCycloneState);
                }
            }

            public class Sort_1_GetMaxXYPostion_Request
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_GetMaxXYPostion_Request()
                {
                    Header.SetName(CMDSort_1_GetMaxXYPostion);
                }
            }

            /// <summary>
            /// XMax and YMax are unsigned 16-bit (0 to 65535), while the step fields of the motor
            /// messages are signed Int16 (−32768 to 32767). For example, an XMax of 40000 fits here
            /// but could not be sent as an XSteps value.
            /// </summary>
            public class Sort_1_GetMaxXYPostion_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public UInt16 XMax;
                [ProtocolField(Order = 2)]
                public UInt16 YMax;

                public Sort_1_GetMaxXYPostion_Response()
                {
                    Header.SetName(CMDSort_1_GetMaxXYPostion);
                }
            }

            /// <summary>
            /// Uses the same two fields, types and Order numbers as the GetMaxXYPostion response.
            /// Values read with method 34 can be copied field for field into this method-33
            /// request.
            /// </summary>
            public class Sort_1_SetMaxXYPostion_Request
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public UInt16 XMax;
                [ProtocolField(Order = 2)]
                public UInt16 YMax;

                public Sort_1_SetMaxXYPostion_Request()
                {
                    Header.SetName(CMDSort_1_SetMaxXYPostion);
                }
            }

            /// <summary>
            /// An acknowledgement holding only the header, stamped with the same ID as its request.
            /// </summary>
            public class Sort_1_SetMaxXYPostion_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_SetMaxXYPostion_Response()
                {
                    Header.SetName(CMDSort_1_SetMaxXYPostion);
                }
            }

            /// <summary>
            /// Header only: unlike SetMotorMoveTo it names no motor and gives no step count.
            /// </summary>
            public class Sort_1_MoveMotorToMax_Request
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_MoveMotorToMax_Request()
                {
                    Header.SetName(CMDSort_1_MoveMotorToMax);
                }
            }

            public class Sort_1_MoveMotorToMax_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_MoveMotorToMax_Response()
                {
                    Header.SetName(CMDSort_1_MoveMotorToMax);
                }
            }

            public class Sort_1_GetChargingDriverInfo_Request
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_GetChargingDriverInfo_Request()
                {
                    Header.SetName(CMDSort_1_GetChargingDriverInfo);
                }
            }

            /// <summary>
            /// The payload after the header is a float Voltage at Order 1 followed by a byte
            /// WorkState at Order 2.
            /// </summary>
            public class Sort_1_GetChargingDriverInfo_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public float Voltage;

                [ProtocolField(Order = 2)]
                public byte WorkState;

                public Sort_1_GetChargingDriverInfo_Response()
                {
                    Header.SetName(CMDSort_1_GetChargingDriverInfo);
                }
            }

            public class Sort_1_GetPiezoelectricVoltage_Request
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_GetPiezoelectricVoltage_Request()
                {
                    Header.SetName(CMDSort_1_GetPiezoelectricVoltage);
                }
            }

            /// <summary>
            /// Returns only a float Voltage. The piezo drive's state arrives through the separate
            /// GetPiezoeState exchange (method 36) as a single byte.
            /// </summary>
            public class Sort_1_GetPiezoelectricVoltage_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public float Voltage;

                public Sort_1_GetPiezoelectricVoltage_Response()
                {
                    Header.SetName(CMDSort_1_GetPiezoelectricVoltage);
                }
            }

            public class Sort_1_GetPiezoeState_Request
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_GetPiezoeState_Request()
                {
                    Header.SetName(CMDSort_1_GetPiezoeState);
                }
            }

            /// <summary>
            /// State is a raw byte with no enum mapping, unlike SortMode and EnvelopeMode.
            /// </summary>
            public class Sort_1_GetPiezoeState_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte State;

                public Sort_1_GetPiezoeState_Response()
                {
                    Header.SetName(CMDSort_1_GetPiezoeState);
                }
            }

            /// <summary>
            /// Selects one motor with a byte MotorID, so the IDs range from 0 to 255. The paired
            /// response is header only.
            /// </summary>
            public class Sort_1_ResetMotorPosition_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte MotorID;

                public Sort_1_ResetMotorPosition_Requset()
                {
                    Header.SetName(CMDSort_1_ResetMotorPosition);
                }
            }

            public class Sort_1_ResetMotorPosition_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_ResetMotorPosition_Response()
                {
                    Header.SetName(CMDSort_1_ResetMotorPosition);
                }
            }

            public class Sort_1_QueryMotorPosition_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte MotorID;

                public Sort_1_QueryMotorPosition_Requset()
                {
                    Header.SetName(CMDSort_1_QueryMotorPosition);
                }
            }

            /// <summary>
            /// StepsToOrigin is signed 16-bit, so the reply can hold a negative value, within
            /// −32768 to 32767.
            /// </summary>
            public class Sort_1_QueryMotorPosition_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public Int16 StepsToOrigin;

                public Sort_1_QueryMotorPosition_Response()
                {
                    Header.SetName(CMDSort_1_QueryMotorPosition);
                }
            }

            public class Sort_1_QueryMotorWorkState_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte MotorID;

                public Sort_1_QueryMotorWorkState_Requset()
                {
                    Header.SetName(CMDSort_1_QueryMotorWorkState);
                }
            }

            /// <summary>
            /// Two separate bytes after the header, RunningState at Order 1 and ErrorState at Order
            /// 2, so the two states are read independently.
            /// </summary>
            public class Sort_1_QueryMotorWorkState_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte RunningState;

                [ProtocolField(Order = 2)]
                public byte ErrorState;

                public Sort_1_QueryMotorWorkState_Response()
                {
                    Header.SetName(CMDSort_1_QueryMotorWorkState);
                }
            }

            /// <summary>
            /// After the header the layout is MotorID, Direction, Steps, which by type is 1, 1 and
            /// 2 bytes. A direction byte and a signed step count are both sent, and nothing here
            /// ties one to the other, so the caller sets each.
            /// </summary>
            public class Sort_1_SetMotorMoveTo_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte MotorID;

                [ProtocolField(Order = 2)]
                public byte Direction;

                [ProtocolField(Order = 3)]
                public Int16 Steps;

                public Sort_1_SetMotorMoveTo_Requset()
                {
                    Header.SetName(CMDSort_1_SetMotorMoveTo);
                }
            }

            public class Sort_1_SetMotorMoveTo_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_SetMotorMoveTo_Response()
                {
                    Header.SetName(CMDSort_1_SetMotorMoveTo);
                }
            }

            /// <summary>
            /// Addresses a well by a UInt16 WellID (0 to 65535) rather than by coordinates. The
            /// plate geometry itself travels in the well-plate configuration messages.
            /// </summary>
            public class Sort_1_MoveToWell_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public UInt16 WellID;

                public Sort_1_MoveToWell_Requset()
                {
                    Header.SetName(CMDSort_1_MoveToWell);
                }
            }

            public class Sort_1_MoveToWell_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_MoveToWell_Response()
                {
                    Header.SetName(CMDSort_1_MoveToWell);
                }
            }

            /// <summary>
            /// RowNum and ColumnNum are bytes, up to 255 each. They are followed by four X/Y pairs
            /// of Int16 in the order _0_0, _0_Row, _0_Column, _Row_Column, each X directly before
            /// its Y, at Orders 3 to 10.
            /// </summary>
            public class Sort_1_SetWellPlateConfiguration_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte RowNum;

                [ProtocolField(Order = 2)]
                public byte ColumnNum;

                [ProtocolField(Order = 3)]
                public Int16 X_0_0;

                [ProtocolField(Order = 4)]
                public Int16 Y_0_0;

                [ProtocolField(Order = 5)]
                public Int16 X_0_Row;

                [ProtocolField(Order = 6)]
                public Int16 Y_0_Row;

                [ProtocolField(Order = 7)]
                public Int16 X_0_Column;

                [ProtocolField(Order = 8)]
                public Int16 Y_0_Column;

                [ProtocolField(Order = 9)]
                public Int16 X_Row_Column;

                [ProtocolField(Order = 10)]
                public Int16 Y_Row_Column;

                public Sort_1_SetWellPlateConfiguration_Requset()
                {
                    Header.SetName(CMDSort_1_SetWellPlateConfiguration);
                }
            }

            public class Sort_1_SetWellPlateConfiguration_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_SetWellPlateConfiguration_Response()
                {
                    Header.SetName(CMDSort_1_SetWellPlateConfiguration);
                }
            }

            public class Sort_1_GetWellPlateConfiguration_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_GetWellPlateConfiguration_Requset()
                {
                    Header.SetName(CMDSort_1_GetWellPlateConfiguration);
                }
            }

            /// <summary>
            /// Mirrors the SetWellPlateConfiguration request exactly, with Orders 1 to 10 of the
            /// same types. A configuration read with method 18 can be written back with method 17
            /// without converting any field.
            /// </summary>
            public class Sort_1_GetWellPlateConfiguration_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte RowNum;

                [ProtocolField(Order = 2)]
                public byte ColumnNum;

                [ProtocolField(Order = 3)]
                public Int16 X_0_0;

                [ProtocolField(Order = 4)]
                public Int16 Y_0_0;

                [ProtocolField(Order = 5)]
                public Int16 X_0_Row;

                [ProtocolField(Order = 6)]
                public Int16 Y_0_Row;

                [ProtocolField(Order = 7)]
                public Int16 X_0_Column;

                [ProtocolField(Order = 8)]
                public Int16 Y_0_Column;

                [ProtocolField(Order = 9)]
                public Int16 X_Row_Column;

                [ProtocolField(Order = 10)]
                public Int16 Y_Row_Column;

                public Sort_1_GetWellPlateConfiguration_Response()
                {
                    Header.SetName(CMDSort_1_GetWellPlateConfiguration);
                }

            }

            /// <summary>
            /// Header-only query, method 24. The single UInt32 Result comes back in the paired
            /// response.
            /// </summary>
            public class Sort_1_GetSelfTestResult_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_GetSelfTestResult_Requset()
                {
                    Header.SetName(CMDSort_1_GetSelfTestResult);
                }
            }

            public class Sort_1_GetSelfTestResult_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                /// <summary>
                /// Unsigned 32-bit, with no named constants attached here, so callers interpret the
                /// raw value.
                /// </summary>
                [ProtocolField(Order = 1)]
                public UInt32 Result;

                public Sort_1_GetSelfTestResult_Response()
                {
                    Header.SetName(CMDSort_1_GetSelfTestResult);
                }

            }

            /// <summary>
            /// Header only, method 23. Its response carries no payload either, so any outcome has
            /// to be read through the GetSelfTestResult messages.
            /// </summary>
            public class Sort_1_StartSystemSelfTest_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();
                public Sort_1_StartSystemSelfTest_Requset()
                {
                    Header.SetName(CMDSort_1_StartSystemSelfTest);
                }
            }

            public class Sort_1_StartSystemSelfTest_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();
                public Sort_1_StartSystemSelfTest_Response()
                {
                    Header.SetName(CMDSort_1_StartSystemSelfTest);
                }
            }

            /// <summary>
            /// Header-only request for method 22. Both it and its response carry nothing beyond the
            /// header.
            /// </summary>
            public class Sort_1_SetSystemSoftReset_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();
                public Sort_1_SetSystemSoftReset_Requset()
                {
                    Header.SetName(CMDSort_1_SetSystemSoftReset);
                }
            }

            public class Sort_1_SetSystemSoftReset_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();
                public Sort_1_SetSystemSoftReset_Response()
                {
                    Header.SetName(CMDSort_1_SetSystemSoftReset);
                }
            }
            /// <summary>
            /// Header-only request for method 21. The paired response is likewise only a header.
            /// </summary>
            public class Sort_1_ShutDownPeripheral_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();
                public Sort_1_ShutDownPeripheral_Requset()
                {
                    Header.SetName(CMDSort_1_ShutDownPeripheral);
                }
            }
            public class Sort_1_ShutDownPeripheral_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_ShutDownPeripheral_Response()
                {
                    Header.SetName(CMDSort_1_ShutDownPeripheral);
                }
            }

            /// <summary>
            /// Header-only request for method 0 of group 1, the lowest Method_1_Sort value.
            /// </summary>
            public class Sort_1_GetSortFirmwareVersion_Request
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();
                public Sort_1_GetSortFirmwareVersion_Request()
                {
                    Header.SetName(CMDSort_1_GetSortFirmwareVersion);
                }

            }

            /// <summary>
            /// The version arrives as a string whose ProtocolField names byte as its length type.
            /// The gate, compensation and sorting-definition strings below use UInt32 instead.
            /// </summary>
            public class Sort_1_GetSortFirmwareVersion_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
                public String SortFirmwareVersion = "";

                public Sort_1_GetSortFirmwareVersion_Response()
                {
                    Header.SetName(CMDSort_1_GetSortFirmwareVersion);
                }
            }
            /// <summary>
            /// The four Power...Drive requests share this exact layout: the header plus one byte,
            /// TrunOn, at Order 1. Only the command ID in the header tells them apart, here method
            /// 4. Each of their responses is header only.
            /// </summary>
            public class Sort_1_PowerPiezoelectricDrive_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte TrunOn;

                public Sort_1_PowerPiezoelectricDrive_Requset()
                {
                    Header.SetName(CMDSort_1_PowerPiezoelectricDrive);
                }
            }

            public class Sort_1_PowerPiezoelectricDrive_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_PowerPiezoelectricDrive_Response()
                {
                    Header.SetName(CMDSort_1_PowerPiezoelectricDrive);
                }
            }
            /// <summary>
            /// Same layout as the piezoelectric request, but stamped with PowerChargingDrive,
            /// method 6.
            /// </summary>
            public class Sort_1_PowerChargingDrive_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte TrunOn;

                public Sort_1_PowerChargingDrive_Requset()
                {
                    Header.SetName(CMDSort_1_PowerChargingDrive);
                }
            }

            public class Sort_1_PowerChargingDrive_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_PowerChargingDrive_Response()
                {
                    Header.SetName(CMDSort_1_PowerChargingDrive);
                }
            }
            /// <summary>
            /// Same layout again, stamped with PowerHighVoltageDrive, method 8.
            /// </summary>
            public class Sort_1_PowerHighVoltageDrive_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte TrunOn;

                public Sort_1_PowerHighVoltageDrive_Requset()
                {
                    Header.SetName(CMDSort_1_PowerHighVoltageDrive);
                }
            }

            public class Sort_1_PowerHighVoltageDrive_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_PowerHighVoltageDrive_Response()
                {
                    Header.SetName(CMDSort_1_PowerHighVoltageDrive);
                }
            }

            /// <summary>
            /// Header-only request for method 3 of group 1.
            /// </summary>
            public class Sort_1_GetSortControllerSystemState_Request
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_GetSortControllerSystemState_Request()
                {
                    Header.SetName(CMDSort_1_GetSortControllerSystemState);
                }
            }

            public class Sort_1_GetSortControllerSystemState_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public UInt32 P0;

                public Sort_1_GetSortControllerSystemState_Response()
                {
                    Header.SetName(CMDSort_1_GetSortControllerSystemState);
                }
            }
            /// <summary>
            /// Header-only request for method 27. A single reply returns both board values.
            /// </summary>
            public class Sort_1_GetSortBoardInfo_Request
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_GetSortBoardInfo_Request()
                {
                    Header.SetName(CMDSort_1_GetSortBoardInfo);
                }
            }

            /// <summary>
            /// BoardID and BoardVersion come back together as two bytes in one response, at Orders
            /// 1 and 2.
            /// </summary>
            public class Sort_1_GetSortBoardInfo_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte BoardID;

                [ProtocolField(Order = 2)]
                public byte BoardVersion;

                public Sort_1_GetSortBoardInfo_Response()
                {
                    Header.SetName(CMDSort_1_GetSortBoardInfo);
                }
            }
            /// <summary>
            /// Fourth request of the TrunOn layout, stamped with PowerHighVoltageOutputDrive,
            /// method 9.
            /// </summary>
            public class Sort_1_PowerHighVoltageOutputDrive_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte TrunOn;

                public Sort_1_PowerHighVoltageOutputDrive_Requset()
                {
                    Header.SetName(CMDSort_1_PowerHighVoltageOutputDrive);
                }
            }

            public class Sort_1_PowerHighVoltageOutputDrive_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_PowerHighVoltageOutputDrive_Response()
                {
                    Header.SetName(CMDSort_1_PowerHighVoltageOutputDrive);
                }
            }
            /// <summary>
            /// The class name leaves out "HighVoltage", but both this request and its response use
            /// CMDSort_1_GetHighVoltageInterlockState (method 11). Searching by the command name
            /// will not find these classes.
            /// </summary>
            public class Sort_1_GetInterlockState_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_GetInterlockState_Requset()
                {
                    Header.SetName(CMDSort_1_GetHighVoltageInterlockState);
                }
            }

            public class Sort_1_GetInterlockState_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                /// <summary>
                /// A single byte with a lower-case name, placed at Order 1 after the header.
                /// </summary>
                [ProtocolField(Order = 1)]
                public byte lockState;

                public Sort_1_GetInterlockState_Response()
                {
                    Header.SetName(CMDSort_1_GetHighVoltageInterlockState);
                }
            }
            public class Sort_1_GetHighVoltPlateVolt_Request
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_GetHighVoltPlateVolt_Request()
                {
                    Header.SetName(CMDSort_1_GetHighVoltPlateVolt);
                }
            }

            /// <summary>
            /// Two floats in a fixed order: LeftVolt at Order 1, then RightVolt at Order 2.
            /// </summary>
            public class Sort_1_GetHighVoltPlateVolt_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public float LeftVolt;
                [ProtocolField(Order = 2)]
                public float RightVolt;

                public Sort_1_GetHighVoltPlateVolt_Response()
                {
                    Header.SetName(CMDSort_1_GetHighVoltPlateVolt);
                }
            }
            /// <summary>
            /// Header-only query for method 31. The reply is one Status byte.
            /// </summary>
            public class Sort_1_QueryHighVoltStatus_Request
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_QueryHighVoltStatus_Request()
                {
                    Header.SetName(CMDSort_1_QueryHighVoltStatus);
                }
            }

            public class Sort_1_QueryHighVoltStatus_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte Status;
                public Sort_1_QueryHighVoltStatus_Response()
                {
                    Header.SetName(CMDSort_1_QueryHighVoltStatus);
                }
            }
            /// <summary>
            /// Header-only query for method 30. Its response has the same single Status byte layout
            /// as QueryHighVoltStatus, so only the header ID tells them apart.
            /// </summary>
            public class Sort_1_QueryChargingDriveStatus_Request
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_QueryChargingDriveStatus_Request()
                {
                    Header.SetName(CMDSort_1_QueryChargingDriveStatus);
                }
            }

            public class Sort_1_QueryChargingDriveStatus_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte Status;
                public Sort_1_QueryChargingDriveStatus_Response()
                {
                    Header.SetName(CMDSort_1_QueryChargingDriveStatus);
                }
            }

            /// <summary>
            /// Uses group 0 (method 32), while GetSortFirmwareVersion uses group 1. The two version
            /// queries therefore differ in both the second argument and the method number.
            /// </summary>
            public class Sort_0_GetSortDecisionNiosVersion_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_GetSortDecisionNiosVersion_Requset()
                {
                    Header.SetName(CMDSort_0_GetSortDecisionNiosVersion);
                }
            }

            public class Sort_0_GetSortDecisionNiosVersion_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                /// <summary>
                /// A byte length type, like the firmware version string, and it starts empty rather
                /// than null.
                /// </summary>
                [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
                public String SortDecisionNiosVersion = "";

                public Sort_0_GetSortDecisionNiosVersion_Response()
                {
                    Header.SetName(CMDSort_0_GetSortDecisionNiosVersion);
                }
            }

            /// <summary>
            /// All six payload fields are single bytes, so each drop count here tops out at 255.
            /// SetSortTestMode, by contrast, sends SkipDrops and TotalDeflectDrops as UInt16.
            /// </summary>
            public class Sort_0_DeflectDrop_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte TestMode;   //start 00/stop 01

                [ProtocolField(Order = 2)]
                public byte TestPattern;        //(01放选定well//other放非选定wall)

                /// <summary>
                /// A raw byte with no enum behind it, sent at Order 3 between TestPattern and the
                /// three counts.
                /// </summary>
                [ProtocolField(Order = 3)]
                public byte DeflectMode;

                [ProtocolField(Order = 4)]
                public byte StartingDropCount;

                /// <summary>
                /// The two counts at Orders 5 and 6 are independent bytes, each 0 to 255.
                /// </summary>
                [ProtocolField(Order = 5)]
                public byte ContinuousSortingDropsCount;

                [ProtocolField(Order = 6)]
                public byte ContinuousSkipDropsCount;

                public Sort_0_DeflectDrop_Requset()
                {
                    Header.SetName(CMDSort_0_DeflectDrop);
                }
            }

            public class Sort_0_DeflectDrop_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_DeflectDrop_Response()
                {
                    Header.SetName(CMDSort_0_DeflectDrop);
                }
            }

            /// <summary>
            /// The only request here with an explicit Len byte ahead of its payload. That byte is
            /// set by the constructor, not by the caller.
            /// </summary>
            public class Sort_0_SetSortTestMode_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte Len;

                [ProtocolField(Order = 2)]
                public byte TestMode;

                [ProtocolField(Order = 3)]
                public byte TestPattern;

                /// <summary>
                /// UInt16, so up to 65535 drops, well above the 255 limit of the byte counts in
                /// DeflectDrop.
                /// </summary>
                [ProtocolField(Order = 4)]
                public UInt16 SkipDrops;

                [ProtocolField(Order = 5)]
                public UInt16 TotalDeflectDrops;

                [ProtocolField(Order = 6)]
                public byte Manually;

                public Sort_0_SetSortTestMode_Requset()
                {
                    Header.SetName(CMDSort_0_SetSortTestMode);
                    // 8 equals the combined size of Len and the five fields after it: 1 + 1 + 1 +
                    // 2 + 2 + 1 bytes. Adding, removing or resizing any of those fields changes
                    // that sum.
                    Len = 8;
                }
            }

            public class Sort_0_SetSortTestMode_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_SetSortTestMode_Response()
                {
                    Header.SetName(CMDSort_0_SetSortTestMode);
                }
            }

            /// <summary>
            /// Header-only request for method 5. Its response is header only too.
            /// </summary>
            public class Sort_0_ResumeSortRun_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_ResumeSortRun_Requset()
                {
                    Header.SetName(CMDSort_0_ResumeSortRun);
                }
            }

            public class Sort_0_ResumeSortRun_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_ResumeSortRun_Response()
                {
                    Header.SetName(CMDSort_0_ResumeSortRun);
                }
            }

            /// <summary>
            /// Header-only request for method 4, the group-0 number just before ResumeSortRun.
            /// </summary>
            public class Sort_0_PauseSortRun_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_PauseSortRun_Requset()
                {
                    Header.SetName(CMDSort_0_PauseSortRun);
                }
            }

            public class Sort_0_PauseSortRun_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_PauseSortRun_Response()
                {
                    Header.SetName(CMDSort_0_PauseSortRun);
                }
            }

            /// <summary>
            /// Besides the header it sends one byte, UnloadeSample, at Order 1.
            /// </summary>
            public class Sort_0_StopSortRun_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                /// <summary>
                /// The initializer sets 0, so a request built without touching this field sends 0.
                /// </summary>
                [ProtocolField(Order = 1)]
                public byte UnloadeSample = 0;

                public Sort_0_StopSortRun_Requset()
                {
                    Header.SetName(CMDSort_0_StopSortRun);
                }
            }

            public class Sort_0_StopSortRun_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_StopSortRun_Response()
                {
                    Header.SetName(CMDSort_0_StopSortRun);
                }
            }

            /// <summary>
            /// Header only, method 2. Nothing about the run travels with it.
            /// </summary>
            public class Sort_0_StartSortRun_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_StartSortRun_Requset()
                {
                    Header.SetName(CMDSort_0_StartSortRun);
                }
            }

            public class Sort_0_StartSortRun_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_StartSortRun_Response()
                {
                    Header.SetName(CMDSort_0_StartSortRun);
                }
            }

            /// <summary>
            /// GateInfo is a string with a UInt32 length type and no initializer. It is null until
            /// the caller assigns it, unlike the version strings and SortingDefinition, which start
            /// empty.
            /// </summary>
            public class Sort_0_ChangeGateRegion_Request
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1, EnumeratorLengthType = typeof(UInt32))]
                public String GateInfo;

                public Sort_0_ChangeGateRegion_Request()
                {
                    Header.SetName(CMDSort_0_ChangeGateRegion);
                }
            }

            public class Sort_0_ChangeGateRegion_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_ChangeGateRegion_Response()
                {
                    Header.SetName(CMDSort_0_ChangeGateRegion);
                }
            }

            /// <summary>
            /// Same shape as ChangeGateRegion: one UInt32-length string, CompensationInfo, left
            /// null by the constructor, sent under method 7.
            /// </summary>
            public class Sort_0_ChangeCompensation_Request
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1, EnumeratorLengthType = typeof(UInt32))]
                public String CompensationInfo;

                public Sort_0_ChangeCompensation_Request()
                {
                    Header.SetName(CMDSort_0_ChangeCompensation);
                }
            }

            public class Sort_0_ChangeCompensation_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_ChangeCompensation_Response()
                {
                    Header.SetName(CMDSort_0_ChangeCompensation);
                }
            }
            /// <summary>
            /// Header-only request for method 30. Begin, End and Abort calibration each have an
            /// empty payload.
            /// </summary>
            public class Sort_0_AbortCalibration_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_AbortCalibration_Requset()
                {
                    Header.SetName(CMDSort_0_AbortCalibration);
                }
            }

            public class Sort_0_AbortCalibration_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_AbortCalibration_Response()
                {
                    Header.SetName(CMDSort_0_AbortCalibration);
                }
            }

            /// <summary>
            /// Header-only request for method 29.
            /// </summary>
            public class Sort_0_EndCalibration_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_EndCalibration_Requset()
                {
                    Header.SetName(CMDSort_0_EndCalibration);
                }
            }

            public class Sort_0_EndCalibration_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_EndCalibration_Response()
                {
                    Header.SetName(CMDSort_0_EndCalibration);
                }
            }
            /// <summary>
            /// Header-only request for method 28, the first of the three consecutive calibration
            /// numbers.
            /// </summary>
            public class Sort_0_BeginCalibration_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_BeginCalibration_Requset()
                {
                    Header.SetName(CMDSort_0_BeginCalibration);
                }
            }

            public class Sort_0_BeginCalibration_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_BeginCalibration_Response()
                {
                    Header.SetName(CMDSort_0_BeginCalibration);
                }
            }
            /// <summary>
            /// Carries the whole sorting definition as a single string with a UInt32 length type,
            /// under method 41.
            /// </summary>
            public class Sort_0_SetSortingDefinition2HPS_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1, EnumeratorLengthType = typeof(UInt32))]
                public String SortingDefinition;

                public Sort_0_SetSortingDefinition2HPS_Requset()
                {
                    Header.SetName(CMDSort_0_SetSortingDefinition2HPS);
                    // Set to empty here so the field is never null on a new request, unlike
                    // GateInfo and CompensationInfo.
                    SortingDefinition = "";
                }
            }

            public class Sort_0_SetSortingDefinition2HPS_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_SetSortingDefinition2HPS_Response()
                {
                    Header.SetName(CMDSort_0_SetSortingDefinition2HPS);
                }
            }
            /// <summary>
            /// Two bytes after the header, RatioValuePos then RatioValueNeg, each 0 to 255. The
            /// paired response is header only.
            /// </summary>
            public class Sort_0_SetDropEdgeRatio_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte RatioValuePos;
                [ProtocolField(Order = 2)]
                public byte RatioValueNeg;

                public Sort_0_SetDropEdgeRatio_Requset()
                {
                    Header.SetName(CMDSort_0_SetDropEdgeRatio);
                }
            }

            public class Sort_0_SetDropEdgeRatio_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_0_SetDropEdgeRatio_Response()
                {
                    Header.SetName(CMDSort_0_SetDropEdgeRatio);
                }
            }

            /// <summary>
            /// Moves X and Y in one request with no MotorID. The fields interleave as XDirection,
            /// XSteps, YDirection, YSteps (1, 2, 1, 2 bytes by type), a different order from the
            /// MotorID, Direction, Steps layout of SetMotorMoveTo.
            /// </summary>
            public class Sort_1_SetMotorsMoveTo_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                [ProtocolField(Order = 1)]
                public byte XDirection;

                /// <summary>
                /// Signed Int16, so it cannot hold values above 32767 even though XMax in the
                /// max-position messages can reach 65535.
                /// </summary>
                [ProtocolField(Order = 2)]
                public Int16 XSteps;

                [ProtocolField(Order = 3)]
                public byte YDirection;

                [ProtocolField(Order = 4)]
                public Int16 YSteps;

                public Sort_1_SetMotorsMoveTo_Requset()
                {
                    Header.SetName(CMDSort_1_SetMotorsMoveTo);
                }
            }

            public class Sort_1_SetMotorsMoveTo_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_SetMotorsMoveTo_Response()
                {
                    Header.SetName(CMDSort_1_SetMotorsMoveTo);
                }
            }

            /////////////////////////////////////////////////HardwareListQuery

            public class Sort_1_GetHardwareList_Request
            {
                /// <summary>
                /// Header-only request stamped with GetHardwareList, method 199.
                /// </summary>
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();
                public Sort_1_GetHardwareList_Request()
                {
                    Header.SetName(CMDSort_1_GetHardwareList);
                }
            }

            public class Sort_1_GetHardwareList_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                /// <summary>
                /// A list of bytes whose ProtocolField names byte as its length type, a type that
                /// can count only 0 to 255 entries. It starts as an empty list, so it is never null
                /// before a reply fills it.
                /// </summary>
                [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
                public List<byte> HardwareList = new List<byte>();

                public Sort_1_GetHardwareList_Response()
                {
                    Header.SetName(CMDSort_1_GetHardwareList);
                }
            }        

            public class Sort_1_GetHighVoltageConfig_Requset
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_GetHighVoltageConfig_Requset()
                {
                    Header.SetName(CMDSort_1_GetHighVoltageConfig);
                }
            }

            /// <summary>
            /// Six Int32 values in fixed order: left value, max and min, then right value, max and
            /// min, at Orders 1 to 6.
            /// </summary>
            public class Sort_1_GetHighVoltageConfig_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();


                [ProtocolField(Order = 1)]
                public int LeftVoltage;
                [ProtocolField(Order = 2)]
                public int LeftVoltageMax;
                [ProtocolField(Order = 3)]
                public int LeftVoltageMin;
                [ProtocolField(Order = 4)]
                public int RightVoltage;
                [ProtocolField(Order = 5)]
                public int RightVoltageMax;
                [ProtocolField(Order = 6)]
                public int RightVoltageMin;

                public Sort_1_GetHighVoltageConfig_Response()
                {
                    Header.SetName(CMDSort_1_GetHighVoltageConfig);
                }
            }

            /// <summary>
            /// Matches the GetHighVoltageConfig response field for field, in the same types and
            /// Orders 1 to 6. A configuration read with method 40 can be sent back with method 41
            /// unchanged.
            /// </summary>
            public class Sort_1_SetHighVoltageConfig_Request
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();


                [ProtocolField(Order = 1)]
                public int LeftVoltage;
                [ProtocolField(Order = 2)]
                public int LeftVoltageMax;
                [ProtocolField(Order = 3)]
                public int LeftVoltageMin;
                [ProtocolField(Order = 4)]
                public int RightVoltage;
                [ProtocolField(Order = 5)]
                public int RightVoltageMax;
                [ProtocolField(Order = 6)]
                public int RightVoltageMin;

                public Sort_1_SetHighVoltageConfig_Request()
                {
                    Header.SetName(CMDSort_1_SetHighVoltageConfig);
                }
            }

            /// <summary>
            /// An acknowledgement for method 41 with no payload beyond the header.
            /// </summary>
            public class Sort_1_SetHighVoltageConfig_Response
            {
                [ProtocolField(Order = 0)]
                public MsgHeader Header = new MsgHeader();

                public Sort_1_SetHighVoltageConfig_Response()
                {
                    Header.SetName(CMDSort_1_SetHighVoltageConfig);
                }
            }

        }
    }
}
