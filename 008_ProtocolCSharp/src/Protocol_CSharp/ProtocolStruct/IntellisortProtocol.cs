/*
 * Defines the command identifiers and message layouts for the IntelliSort command class of the
 * protocol. A private enum gives each method a number, and each public static field turns one of
 * those numbers into a command id by calling ProtocolUtility.GetCommandId with the class constant,
 * the fixed value 1 and the method number. Each nested Request or Response class holds a MsgHeader
 * tagged Order 0, and its constructor sets the header's name to that id. Payload fields follow,
 * tagged with increasing Order values. A request and its matching response use the same id, so the
 * header name alone does not tell a request from its reply.
 */
using System;
using System.Collections.Generic;
using Protocol_CSharp;
using Protocol_CSharp.ProtocolStruct.ErrorCode;
#pragma warning disable CS0169,CS0649
namespace Protocol_CSharp.ProtocolStruct
{
    /// <summary>
    /// Holds no instance state. Its members are either static command ids or nested message types,
    /// so callers reach them through the type name rather than through an instance.
    /// </summary>
    public class IntellisortProtocol
    {
        /// <summary>
        /// Class identifier passed to every GetCommandId call below. Because it is const, its value
        /// is fixed at compile time and is available before any static initializer runs, so the
        /// field initializers can use it whatever their declaration order.
        /// </summary>
        private const Protocol_ClassID COMMANDCLASS = Protocol_ClassID.CIntelliSort;
        /// <summary>
        /// Empty constructor: none of the ids or message types depend on an instance, so creating
        /// one sets nothing up.
        /// </summary>
        public IntellisortProtocol()
        {
        }
        /// <summary>
        /// Method numbers within the IntelliSort class. Each value becomes the third argument to
        /// GetCommandId, so renumbering a member changes the id used for that command. Values are
        /// explicit and skip 49, 54 and 58 to 60. C# lets two members share a value and gives an
        /// unnumbered member its predecessor's value plus one. So a member added without a value
        /// right after SetT1InfoValid would silently take 51, the same number as GetT1InfoValid.
        /// </summary>
        private enum Method_1_Intellisort
        {
            QueryDropDelay = 1,
            SetDropDelay = 2,
            QueryStrobePhase = 3,
            SetStrobePhase = 4,
            QueryChargePhase = 5,
            QueryFrequency = 6,
            SetFrequency = 7,
            QueryAmplitude = 8,
            SetAmplitude = 9,
            QueryT1 = 10,
            GetT1SD = 11,
            StartOptimizeDroplet = 12,
            StartDropDelayCalibration = 13,
            StartMaintain = 14,
            StopMaintain = 15,
            RestoreIntellisortSort = 16,
            QueryNeckArea = 17,
            QueryLaserPos = 18,
            QueryPeakNum = 19,
            QueryTopDropPos = 20,
            QueryDebugDropDelay = 21,
            StopIntellisortCalibration = 22,
            QueryIntellisortStatus = 23,     //CMDIntellisort_1_QueryIntellisortStatus
            StartDebugState = 24,
            StopDebugState = 25,
            DebugInit = 26,
            DebugOptimizeDroplet = 27,
            DebugCalibrate = 28,
            SetStrobePhaseWidth = 29,
            /// <summary>
            /// Number 30 carries a Status byte and an error list in its request and has a
            /// header-only response. This is the reverse of QueryIntellisortStatus at 23, whose
            /// response carries those two fields.
            /// </summary>
            ReportIntellisortStatus = 30,    //CMDIntellisort_1_ReportIntellisortStatus
            CheckOrifice = 31,
            IntellisortInit = 32,

            SetT1 = 33,     //CMDIntellisort_1_SetT1

            SetLedSwitch = 34,  //CMDIntellisort_1_SetLedSwitch
            SetT1Trigger = 35,  //CMDIntellisort_1_SetT1Trigger
            GetIntellisortNiosVersion = 36,
            QueryT1Info = 37,
            SetIntellisortParameter = 38,
            SetT1Limit = 39,
            QueryT1Limit = 40,
            GotoReady = 41,
            GetStrobeLEDWidth = 42,
            StartMaintainManually = 43,
            AutoRecovery = 44,
            ResetToReady = 45,
            GetBreakoffPos = 46,
            SetBreakoffPos = 47,
            SetupMaintain = 48,
            SetT1InfoValid = 50,
            GetT1InfoValid = 51,
            SetIntelliLogLevel = 52,
            SetConfiguration = 53,
            SetSkipLEDAndOrificeChecking = 55,
            GetSkipLEDAndOrificeChecking = 56,
            UpdateDropDelayState = 57,

            SetTopDrop = 61,
            SetIntelliParaByNozzle = 62,
        }
        /// <summary>
        /// Each id is computed once, during static initialization of IntellisortProtocol, from the
        /// class constant, the value 1 (matching the _1_ in every name here) and a method number;
        /// for this field the call is GetCommandId(class, 1, 1). The first read of any of these
        /// fields, including one from a nested message constructor, runs all the initializers in
        /// the order written. An exception thrown by any GetCommandId call would then surface as a
        /// TypeInitializationException at that first access.
        /// </summary>
        public static UInt32 CMDIntellisort_1_QueryDropDelay = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.QueryDropDelay);                                  
        /// <summary>
        /// Query and set commands for one quantity take adjacent method numbers: drop delay uses 1
        /// and 2, strobe phase 3 and 4, frequency 6 and 7, and amplitude 8 and 9.
        /// </summary>
        public static UInt32 CMDIntellisort_1_SetDropDelay = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.SetDropDelay);                                    
        public static UInt32 CMDIntellisort_1_QueryStrobePhase = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.QueryStrobePhase);                                  
        public static UInt32 CMDIntellisort_1_SetStrobePhase = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.SetStrobePhase);                    
        /// <summary>
        /// Method 5 has no set counterpart among these ids, so charge phase is only queried. The
        /// nearest settable value is the float ChargePhasOffset in the parameter request.
        /// </summary>
        public static UInt32 CMDIntellisort_1_QueryChargePhase = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.QueryChargePhase);                  
        public static UInt32 CMDIntellisort_1_QueryFrequency = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.QueryFrequency);
        public static UInt32 CMDIntellisort_1_SetFrequency = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.SetFrequency);
        public static UInt32 CMDIntellisort_1_QueryAmplitude = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.QueryAmplitude);
        public static UInt32 CMDIntellisort_1_SetAmplitude = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.SetAmplitude);
        /// <summary>
        /// Method 10. T1 values also travel in QueryT1Info (37), SetT1 (33) and the
        /// SetT1InfoValid/GetT1InfoValid pair (50, 51), and the messages do not all give them the
        /// same numeric type.
        /// </summary>
        public static UInt32 CMDIntellisort_1_QueryT1 = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.QueryT1);

        public static UInt32 CMDIntellisort_1_GetT1SD = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.GetT1SD);
        public static UInt32 CMDIntellisort_1_StartOptimizeDroplet = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.StartOptimizeDroplet);
        public static UInt32 CMDIntellisort_1_StartDropDelayCalibration = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.StartDropDelayCalibration);
        public static UInt32 CMDIntellisort_1_StartMaintain = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.StartMaintain);
        public static UInt32 CMDIntellisort_1_StopMaintain = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.StopMaintain);
        public static UInt32 CMDIntellisort_1_RestoreIntellisortSort = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.RestoreIntellisortSort);
        public static UInt32 CMDIntellisort_1_QueryNeckArea = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.QueryNeckArea);
        public static UInt32 CMDIntellisort_1_QueryLaserPos = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.QueryLaserPos);
        public static UInt32 CMDIntellisort_1_QueryPeakNum = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.QueryPeakNum);
        public static UInt32 CMDIntellisort_1_QueryTopDropPos = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.QueryTopDropPos);
        public static UInt32 CMDIntellisort_1_QueryDebugDropDelay = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.QueryDebugDropDelay);
        public static UInt32 CMDIntellisort_1_StopIntellisortCalibration = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.StopIntellisortCalibration);
        /// <summary>
        /// Method 23. Its response holds the same Status byte and byte-length error list that the
        /// report message at method 30 carries in its request.
        /// </summary>
        public static UInt32 CMDIntellisort_1_QueryIntellisortStatus = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.QueryIntellisortStatus);
        public static UInt32 CMDIntellisort_1_StartDebugState = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.StartDebugState);
        public static UInt32 CMDIntellisort_1_StopDebugState = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.StopDebugState);
        public static UInt32 CMDIntellisort_1_DebugInit = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.DebugInit);
        public static UInt32 CMDIntellisort_1_DebugOptimizeDroplet = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.DebugOptimizeDroplet);
        public static UInt32 CMDIntellisort_1_DebugCalibrate = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.DebugCalibrate);
        public static UInt32 CMDIntellisort_1_SetStrobePhaseWidth = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.SetStrobePhaseWidth);
        public static UInt32 CMDIntellisort_1_ReportIntellisortStatus = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.ReportIntellisortStatus);         
        public static UInt32 CMDIntellisort_1_CheckOrifice = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.CheckOrifice);
        public static UInt32 CMDIntellisort_1_IntellisortInit = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.IntellisortInit);
        /// <summary>
        /// These fields are not declared in enum order: SetT1 (33) follows IntellisortInit (32),
        /// and GotoReady (41) comes before SetLedSwitch (34). Each initializer reads only the
        /// constant class id and its own method number, so declaration order does not change any
        /// id.
        /// </summary>
        public static UInt32 CMDIntellisort_1_SetT1 = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.SetT1);          
        public static UInt32 CMDIntellisort_1_GotoReady = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.GotoReady);
        public static UInt32 CMDIntellisort_1_SetLedSwitch = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.SetLedSwitch);
        public static UInt32 CMDIntellisort_1_SetT1Trigger = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.SetT1Trigger);
        /// <summary>
        /// Method 36. Its response is the only message in this class with a string payload.
        /// </summary>
        public static UInt32 CMDIntellisort_1_GetIntellisortNiosVersion = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.GetIntellisortNiosVersion);
        public static UInt32 CMDIntellisort_1_QueryT1Info = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.QueryT1Info);
        public static UInt32 CMDIntellisort_1_SetT1Limit = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.SetT1Limit);
        public static UInt32 CMDIntellisort_1_QueryT1Limit = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.QueryT1Limit);
        /// <summary>
        /// Method 38. Its request is the largest message here, with fifteen float fields after the
        /// header.
        /// </summary>
        public static UInt32 CMDIntellisort_1_SetIntellisortParameter = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.SetIntellisortParameter);

        public static UInt32 CMDIntellisort_1_GetStrobeLEDWidth = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.GetStrobeLEDWidth);
        public static UInt32 CMDIntellisort_1_StartMaintainManually = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.StartMaintainManually);
        public static UInt32 CMDIntellisort_1_GetBreakoffPos = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.GetBreakoffPos);
        public static UInt32 CMDIntellisort_1_SetBreakoffPos = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.SetBreakoffPos);
        public static UInt32 CMDIntellisort_1_SetupMaintain = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.SetupMaintain);

        /// <summary>
        /// Methods 50 and 51 form a set/get pair whose request and response bodies declare the same
        /// five fields with the same types and Order values.
        /// </summary>
        public static UInt32 CMDIntellisort_1_SetT1InfoValid = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.SetT1InfoValid);
        public static UInt32 CMDIntellisort_1_GetT1InfoValid = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.GetT1InfoValid);
        public static UInt32 CMDIntellisort_1_SetSkipLEDAndOrificeChecking = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.SetSkipLEDAndOrificeChecking);  // set skip flag
        /// <summary>
        /// Method 57. Unlike the other ids here, both its request and its response carry a payload,
        /// a single State byte.
        /// </summary>
        public static UInt32 CMDIntellisort_1_UpdateDropDelayState = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.UpdateDropDelayState);
        public static UInt32 CMDIntellisort_1_GetSkipLEDAndOrificeChecking = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.GetSkipLEDAndOrificeChecking);//get skip flag
        /// <summary>
        /// Methods 61 and 62 are the highest numbers in the enum, and each of their requests
        /// carries a single float.
        /// </summary>
        public static UInt32 CMDIntellisort_1_SetTopDrop = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.SetTopDrop);
        public static UInt32 CMDIntellisort_1_SetIntelliParaByNozzle = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Intellisort.SetIntelliParaByNozzle);

        /// <summary>
        /// Request for method 57. The Header field initializer runs before the constructor body, so
        /// SetName always acts on a freshly built MsgHeader. The same pattern of building the
        /// header first and then naming it repeats in every message class below.
        /// </summary>
        public class IntelliSort_1_UpdateDropDelayState_Request
        {
            /// <summary>
            /// Order 0 holds the header in every message class here, and payload fields start at
            /// Order 1.
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_UpdateDropDelayState_Request()
            {
                Header.SetName(CMDIntellisort_1_UpdateDropDelayState);
            }
            /// <summary>
            /// The response for the same method declares a field with this name and type at the
            /// same Order.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte State;
        }
        /// <summary>
        /// Response to method 57. Besides UpdateDropDelayState's request, this is the only message
        /// in the file whose request and response both carry a payload.
        /// </summary>
        public class IntelliSort_1_UpdateDropDelayState_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_UpdateDropDelayState_Response()
            {
                Header.SetName(CMDIntellisort_1_UpdateDropDelayState);
            }
            [ProtocolField(Order = 1)]
            public byte State;
        }
        /// <summary>
        /// Header-only query for the skip flag that method 55 sets.
        /// </summary>
        public class IntelliSort_1_GetSkipLEDAndOrificeChecking_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_GetSkipLEDAndOrificeChecking_Request()
            {
                Header.SetName(CMDIntellisort_1_GetSkipLEDAndOrificeChecking);
            }
        }
        /// <summary>
        /// Returns the skip flag as State, one byte. The set request carries the same-size flag
        /// under a different name, IsOnOff, so code moving the flag between them must map the field
        /// names.
        /// </summary>
        public class IntelliSort_1_GetSkipLEDAndOrificeChecking_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_GetSkipLEDAndOrificeChecking_Response()
            {
                Header.SetName(CMDIntellisort_1_GetSkipLEDAndOrificeChecking);
            }
            [ProtocolField(Order = 1)]
            public byte State;
        }
        /// <summary>
        /// Request for method 55, with the flag in a single byte.
        /// </summary>
        public class IntelliSort_1_SetSkipLEDAndOrificeChecking_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetSkipLEDAndOrificeChecking_Request()
            {
                Header.SetName(CMDIntellisort_1_SetSkipLEDAndOrificeChecking);
            }
            [ProtocolField(Order = 1)]
            public byte IsOnOff;
        }
        /// <summary>
        /// Like every response whose command name starts with Set, it declares nothing after the
        /// header.
        /// </summary>
        public class IntelliSort_1_SetSkipLEDAndOrificeChecking_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetSkipLEDAndOrificeChecking_Response()
            {
                Header.SetName(CMDIntellisort_1_SetSkipLEDAndOrificeChecking);
            }
        }

        /// <summary>
        /// Request for method 39, carrying both T1 limits as unsigned 32-bit values: the low limit
        /// at Order 1 and the upper limit at Order 2.
        /// </summary>
        public class IntelliSort_1_SetT1Limit_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetT1Limit_Requset()
            {
                Header.SetName(CMDIntellisort_1_SetT1Limit);
            }
            [ProtocolField(Order = 1)]
            public UInt32 LowLimitation;
            [ProtocolField(Order = 2)]
            public UInt32 UpLimitation;
        }
        /// <summary>
        /// Header-only reply to the T1 limit set.
        /// </summary>
        public class IntelliSort_1_SetT1Limit_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetT1Limit_Response()
            {
                Header.SetName(CMDIntellisort_1_SetT1Limit);
            }
        }

        /// <summary>
        /// Header-only query for the limits set by method 39.
        /// </summary>
        public class IntelliSort_1_QueryT1Limit_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryT1Limit_Requset()
            {
                Header.SetName(CMDIntellisort_1_QueryT1Limit);
            }
        }
        /// <summary>
        /// Returns UpLimitation at Order 1 and LowLimitation at Order 2, the opposite order from
        /// the set request. Code that copies limits from this reply into a set request must match
        /// the fields by name, not by position.
        /// </summary>
        public class IntelliSort_1_QueryT1Limit_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryT1Limit_Response()
            {
                Header.SetName(CMDIntellisort_1_QueryT1Limit);
            }
            [ProtocolField(Order = 1)]
            public UInt32 UpLimitation;
            [ProtocolField(Order = 2)]
            public UInt32 LowLimitation;
        }
        /// <summary>
        /// Header-only query for method 37.
        /// </summary>
        public class IntelliSort_1_QueryT1Info_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryT1Info_Requset()
            {
                Header.SetName(CMDIntellisort_1_QueryT1Info);
            }
        }
        /// <summary>
        /// Returns an IsValid byte, then T1Average, T1SD and T1Counter, each an unsigned 32-bit
        /// value. T1Average is UInt32 here, while QueryT1's T1Avg is int and SetT1's T1Value is
        /// float, so moving a value between these messages needs an explicit conversion.
        /// </summary>
        public class IntelliSort_1_QueryT1Info_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryT1Info_Response()
            {
                Header.SetName(CMDIntellisort_1_QueryT1Info);
            }
            [ProtocolField(Order = 1)]
            public byte IsValid;
            [ProtocolField(Order = 2)]
            public UInt32 T1Average;
            [ProtocolField(Order = 3)]
            public UInt32 T1SD;
            [ProtocolField(Order = 4)]
            public UInt32 T1Counter;            
        }
        /// <summary>
        /// Request for method 38, with fifteen floats tagged Order 1 to 15. Fields whose names read
        /// like switches, such as ErrorEstimateEnable, CheckSatellites and CheckSymmetry, are also
        /// float, so they are assigned float values rather than bool.
        /// </summary>
        public class IntelliSort_1_SetIntellisortParameter_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetIntellisortParameter_Requset()
            {
                Header.SetName(CMDIntellisort_1_SetIntellisortParameter);

            }
            /// <summary>
            /// The frequency bounds and step here are float, while QueryFrequency and SetFrequency
            /// carry Frequency as UInt32. A value such as 12.5 fits this field, but an explicit
            /// cast to UInt32 for SetFrequency would drop the fraction and send 12.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float FrequencyMin;
            [ProtocolField(Order = 2)]
            public float FrequencyMax;
            [ProtocolField(Order = 3)]
            public float FrequencyStep;
            /// <summary>
            /// Amplitude bounds and step use float, the same type as the Amplitude fields of the
            /// query, set and by-nozzle messages.
            /// </summary>
            [ProtocolField(Order = 4)]
            public float AmplitudePerLow;
            [ProtocolField(Order = 5)]
            public float AmplitudePerHigh;
            [ProtocolField(Order = 6)]
            public float AmplitudePerStep;
            /// <summary>
            /// This offset is float, whereas the charge phase returned by method 5 is UInt32.
            /// </summary>
            [ProtocolField(Order = 7)]
            public float ChargePhasOffset;
            [ProtocolField(Order = 8)]
            public float ErrorEstimateEnable;
            [ProtocolField(Order = 9)]
            public float MaxVelocity;
            [ProtocolField(Order = 10)]
            public float MonitorTime;
            [ProtocolField(Order = 11)]
            public float SlopeErrorEstimateModel;
            [ProtocolField(Order = 12)]
            public float InterceptErrorEstimateModel;
            [ProtocolField(Order = 13)]
            public float CheckSatellites;
            [ProtocolField(Order = 14)]
            public float CheckSymmetry;
            [ProtocolField(Order = 15)]
            public float LEDDeathRegion;
        }
        /// <summary>
        /// Header-only reply to the parameter set.
        /// </summary>
        public class IntelliSort_1_SetIntellisortParameter_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetIntellisortParameter_Response()
            {
                Header.SetName(CMDIntellisort_1_SetIntellisortParameter);

            }
        }
        /// <summary>
        /// Header-only query for method 1.
        /// </summary>
        public class IntelliSort_1_QueryDropDelay_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryDropDelay_Requset()
            {
                Header.SetName(CMDIntellisort_1_QueryDropDelay);
            }

        }
        /// <summary>
        /// Returns IsValid, then DropDelay and RawDropDelay as floats. The debug query reply for
        /// method 21 also holds RawDropDelay, but at Order 2 instead of 3, so the two replies
        /// cannot be read with one field position.
        /// </summary>
        public class IntelliSort_1_QueryDropDelay_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryDropDelay_Response()
            {
                Header.SetName(CMDIntellisort_1_QueryDropDelay);
            }
            [ProtocolField(Order = 1)]
            public byte IsValid;
            [ProtocolField(Order = 2)]
            public float DropDelay;
            [ProtocolField(Order = 3)]
            public float RawDropDelay;
        }
        /// <summary>
        /// Request for method 2, carrying only DropDelay. Of the two floats the query reply
        /// returns, only this one has a setter here.
        /// </summary>
        public class IntelliSort_1_SetDropDelay_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetDropDelay_Requset()
            {
                Header.SetName(CMDIntellisort_1_SetDropDelay);
            }
            [ProtocolField(Order = 1)]
            public float DropDelay;

        }
        /// <summary>
        /// Header-only reply to the drop delay set.
        /// </summary>
        public class IntelliSort_1_SetDropDelay_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetDropDelay_Response()
            {
                Header.SetName(CMDIntellisort_1_SetDropDelay);
            }
        }
        /// <summary>
        /// Header-only query. The reply's StrobePhase is UInt32, the same type the set request
        /// uses, so a queried value can be written back without conversion.
        /// </summary>
        public class IntelliSort_1_QueryStrobePhase_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryStrobePhase_Requset()
            {
                Header.SetName(CMDIntellisort_1_QueryStrobePhase);
            }
        }
        public class IntelliSort_1_QueryStrobePhase_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryStrobePhase_Response()
            {
                Header.SetName(CMDIntellisort_1_QueryStrobePhase);
            }
            [ProtocolField(Order = 1)]
            public UInt32 StrobePhase;
        }
        /// <summary>
        /// Request for method 4. StrobePhase at Order 1 has the same name, type and position as in
        /// the query reply.
        /// </summary>
        public class IntelliSort_1_SetStrobePhase_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetStrobePhase_Requset()
            {
                Header.SetName(CMDIntellisort_1_SetStrobePhase);
            }
            [ProtocolField(Order = 1)]
            public UInt32 StrobePhase;
        }
        public class IntelliSort_1_SetStrobePhase_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetStrobePhase_Response()
            {
                Header.SetName(CMDIntellisort_1_SetStrobePhase);
            }
        }
        /// <summary>
        /// Header-only query for method 5.
        /// </summary>
        public class IntelliSort_1_QueryChargePhase_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryChargePhase_Requset()
            {
                Header.SetName(CMDIntellisort_1_QueryChargePhase);
            }
        }
        /// <summary>
        /// ChargePhase is UInt32, and no message in this class sets it directly.
        /// </summary>
        public class IntelliSort_1_QueryChargePhase_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryChargePhase_Response()
            {
                Header.SetName(CMDIntellisort_1_QueryChargePhase);
            }

            [ProtocolField(Order = 1)]
            public UInt32 ChargePhase;
        }
        /// <summary>
        /// Header-only query for method 6.
        /// </summary>
        public class IntelliSort_1_QueryFrequency_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryFrequency_Requset()
            {
                Header.SetName(CMDIntellisort_1_QueryFrequency);
            }
        }
        /// <summary>
        /// Frequency is UInt32 in both this reply and the set request, so a round trip needs no
        /// conversion.
        /// </summary>
        public class IntelliSort_1_QueryFrequency_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryFrequency_Response()
            {
                Header.SetName(CMDIntellisort_1_QueryFrequency);
            }
            [ProtocolField(Order = 1)]
            public UInt32 Frequency;
        }
        /// <summary>
        /// Request for method 7, with the frequency as an unsigned 32-bit value.
        /// </summary>
        public class IntelliSort_1_SetFrequency_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetFrequency_Requset()
            {
                Header.SetName(CMDIntellisort_1_SetFrequency);
            }
            [ProtocolField(Order = 1)]
            public UInt32 Frequency;
        }
        public class IntelliSort_1_SetFrequency_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetFrequency_Response()
            {
                Header.SetName(CMDIntellisort_1_SetFrequency);
            }
        }
        /// <summary>
        /// Header-only query for method 8.
        /// </summary>
        public class IntelliSort_1_QueryAmplitude_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryAmplitude_Requset()
            {
                Header.SetName(CMDIntellisort_1_QueryAmplitude);
            }
        }
        /// <summary>
        /// Amplitude is float, matching the set request and the by-nozzle request.
        /// </summary>
        public class IntelliSort_1_QueryAmplitude_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryAmplitude_Response()
            {
                Header.SetName(CMDIntellisort_1_QueryAmplitude);
            }
            [ProtocolField(Order = 1)]
            public float Amplitude;
        }
        /// <summary>
        /// SetAmplitude and SetIntelliParaByNozzle both send a single float named Amplitude at
        /// Order 1, but under different method numbers (9 and 62). Only the header name tells the
        /// two requests apart.
        /// </summary>
        public class IntelliSort_1_SetAmplitude_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetAmplitude_Requset()
            {
                Header.SetName(CMDIntellisort_1_SetAmplitude);
            }
            [ProtocolField(Order = 1)]
            public float Amplitude;
        }
        public class IntelliSort_1_SetAmplitude_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetAmplitude_Response()
            {
                Header.SetName(CMDIntellisort_1_SetAmplitude);
            }
        }
        /// <summary>
        /// Header-only query for method 10.
        /// </summary>
        public class IntelliSort_1_QueryT1_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryT1_Requset()
            {
                Header.SetName(CMDIntellisort_1_QueryT1);
            }
        }
        /// <summary>
        /// Returns IsValid, then T1Avg as a signed int. As in the other query replies that have an
        /// IsValid byte, it comes before the value it goes with.
        /// </summary>
        public class IntelliSort_1_QueryT1_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryT1_Response()
            {
                Header.SetName(CMDIntellisort_1_QueryT1);
            }
            [ProtocolField(Order = 1)]
            public byte IsValid;
            [ProtocolField(Order = 2)]
            public int T1Avg;
        }
        /// <summary>
        /// Header-only query for method 11.
        /// </summary>
        public class IntelliSort_1_GetT1SD_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_GetT1SD_Requset()
            {
                Header.SetName(CMDIntellisort_1_GetT1SD);
            }
        }
        /// <summary>
        /// T1SD is int here, while the QueryT1Info reply carries T1SD as UInt32 and SetT1 sends it
        /// as float.
        /// </summary>
        public class IntelliSort_1_GetT1SD_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_GetT1SD_Response()
            {
                Header.SetName(CMDIntellisort_1_GetT1SD);
            }
            [ProtocolField(Order = 1)]
            public byte IsValid;
            [ProtocolField(Order = 2)]
            public int T1SD;
        }
        /// <summary>
        /// Header-only request for method 12. Neither this request nor its reply carries data, so
        /// the command id is the whole message content.
        /// </summary>
        public class IntelliSort_1_StartOptimizeDroplet_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_StartOptimizeDroplet_Requset()
            {
                Header.SetName(CMDIntellisort_1_StartOptimizeDroplet);
            }
        }
        public class IntelliSort_1_StartOptimizeDroplet_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_StartOptimizeDroplet_Response()
            {
                Header.SetName(CMDIntellisort_1_StartOptimizeDroplet);
            }
        }
        /// <summary>
        /// Header-only request for method 13, paired with a header-only reply.
        /// </summary>
        public class IntelliSort_1_StartDropDelayCalibration_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_StartDropDelayCalibration_Requset()
            {
                Header.SetName(CMDIntellisort_1_StartDropDelayCalibration);
            }
        }
        public class IntelliSort_1_StartDropDelayCalibration_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_StartDropDelayCalibration_Response()
            {
                Header.SetName(CMDIntellisort_1_StartDropDelayCalibration);
            }
        }
        /// <summary>
        /// Header-only request for method 14. Method 43 (StartMaintainManually) and method 48
        /// (SetupMaintain) have separate ids and message classes.
        /// </summary>
        public class IntelliSort_1_StartMaintain_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_StartMaintain_Requset()
            {
                Header.SetName(CMDIntellisort_1_StartMaintain);
            }
        }
        public class IntelliSort_1_StartMaintain_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_StartMaintain_Response()
            {
                Header.SetName(CMDIntellisort_1_StartMaintain);
            }
        }
        /// <summary>
        /// These class names begin with Intellisort rather than IntelliSort as elsewhere, so a
        /// search by name prefix has to cover both spellings. The header uses method 43.
        /// </summary>
        public class Intellisort_1_StartMaintainManually_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Intellisort_1_StartMaintainManually_Request()
            {
                Header.SetName(CMDIntellisort_1_StartMaintainManually);
            }
        }
        public class Intellisort_1_StartMaintainManually_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Intellisort_1_StartMaintainManually_Response()
            {
                Header.SetName(CMDIntellisort_1_StartMaintainManually);
            }
        }

        /// <summary>
        /// Header-only request for method 15.
        /// </summary>
        public class IntelliSort_1_StopMaintain_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_StopMaintain_Requset()
            {
                Header.SetName(CMDIntellisort_1_StopMaintain);
            }
        }
        public class IntelliSort_1_StopMaintain_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_StopMaintain_Response()
            {
                Header.SetName(CMDIntellisort_1_StopMaintain);
            }
        }
        /// <summary>
        /// Header-only request for method 16.
        /// </summary>
        public class IntelliSort_1_RestoreIntellisortSort_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_RestoreIntellisortSort_Requset()
            {
                Header.SetName(CMDIntellisort_1_RestoreIntellisortSort);
            }
        }
        public class IntelliSort_1_RestoreIntellisortSort_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_RestoreIntellisortSort_Response()
            {
                Header.SetName(CMDIntellisort_1_RestoreIntellisortSort);
            }
        }
        /// <summary>
        /// Header-only query for method 17.
        /// </summary>
        public class IntelliSort_1_QueryNeckArea_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryNeckArea_Requset()
            {
                Header.SetName(CMDIntellisort_1_QueryNeckArea);
            }
        }
        /// <summary>
        /// Returns IsValid, then three floats, Area, Top and Bottom, at Orders 2 to 4.
        /// </summary>
        public class IntelliSort_1_QueryNeckArea_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryNeckArea_Response()
            {
                Header.SetName(CMDIntellisort_1_QueryNeckArea);
            }
            [ProtocolField(Order = 1)]
            public byte IsValid;
            [ProtocolField(Order = 2)]
            public float Area;
            [ProtocolField(Order = 3)]
            public float Top;
            [ProtocolField(Order = 4)]
            public float Bottom;
        }
        /// <summary>
        /// Header-only query for method 18.
        /// </summary>
        public class IntelliSort_1_QueryLaserPos_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryLaserPos_Requset()
            {
                Header.SetName(CMDIntellisort_1_QueryLaserPos);
            }
        }
        /// <summary>
        /// Returns IsValid, then a float Position.
        /// </summary>
        public class IntelliSort_1_QueryLaserPos_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryLaserPos_Response()
            {
                Header.SetName(CMDIntellisort_1_QueryLaserPos);
            }
            [ProtocolField(Order = 1)]
            public byte IsValid;
            [ProtocolField(Order = 2)]
            public float Position;
        }
        /// <summary>
        /// Header-only query for method 19.
        /// </summary>
        public class IntelliSort_1_QueryPeakNum_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryPeakNum_Requset()
            {
                Header.SetName(CMDIntellisort_1_QueryPeakNum);
            }
        }
        /// <summary>
        /// PeakNumber is declared float, not an integer type, so callers that need a whole number
        /// must convert it.
        /// </summary>
        public class IntelliSort_1_QueryPeakNum_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryPeakNum_Response()
            {
                Header.SetName(CMDIntellisort_1_QueryPeakNum);
            }
            [ProtocolField(Order = 1)]
            public byte IsValid;
            [ProtocolField(Order = 2)]
            public float PeakNumber;
        }
        /// <summary>
        /// Header-only query for method 20.
        /// </summary>
        public class IntelliSort_1_QueryTopDropPos_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryTopDropPos_Requset()
            {
                Header.SetName(CMDIntellisort_1_QueryTopDropPos);
            }
        }
        /// <summary>
        /// Same layout as the laser position reply (IsValid, then a float Position), so only the
        /// header name, method 20 versus 18, separates the two.
        /// </summary>
        public class IntelliSort_1_QueryTopDropPos_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryTopDropPos_Response()
            {
                Header.SetName(CMDIntellisort_1_QueryTopDropPos);
            }
            [ProtocolField(Order = 1)]
            public byte IsValid;
            [ProtocolField(Order = 2)]
            public float Position;
        }
        /// <summary>
        /// Header-only query for method 21.
        /// </summary>
        public class IntelliSort_1_QueryDebugDropDelay_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryDebugDropDelay_Requset()
            {
                Header.SetName(CMDIntellisort_1_QueryDebugDropDelay);
            }
        }
        /// <summary>
        /// Returns IsValid, RawDropDelay and EstimatedDropDelay. Note the field positions differ
        /// from the method 1 reply.
        /// </summary>
        public class IntelliSort_1_QueryDebugDropDelay_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryDebugDropDelay_Response()
            {
                Header.SetName(CMDIntellisort_1_QueryDebugDropDelay);
            }
            [ProtocolField(Order = 1)]
            public byte IsValid;
            [ProtocolField(Order = 2)]
            public float RawDropDelay;
            [ProtocolField(Order = 3)]
            public float EstimatedDropDelay;
        }
        /// <summary>
        /// Header-only request for method 22.
        /// </summary>
        public class IntelliSort_1_StopIntellisortCalibration_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_StopIntellisortCalibration_Requset()
            {
                Header.SetName(CMDIntellisort_1_StopIntellisortCalibration);
            }
        }
        public class IntelliSort_1_StopIntellisortCalibration_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_StopIntellisortCalibration_Response()
            {
                Header.SetName(CMDIntellisort_1_StopIntellisortCalibration);
            }
        }
        /// <summary>
        /// Header-only query for method 23.
        /// </summary>
        public class IntelliSort_1_QueryIntellisortStatus_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryIntellisortStatus_Requset()
            {
                Header.SetName(CMDIntellisort_1_QueryIntellisortStatus);
            }
        }
        /// <summary>
        /// Returns a Status byte followed by a list of error codes. The field initializer creates
        /// the list, so a newly constructed reply has an empty list, not null.
        /// </summary>
        public class IntelliSort_1_QueryIntellisortStatus_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_QueryIntellisortStatus_Response()
            {
                Header.SetName(CMDIntellisort_1_QueryIntellisortStatus);
            }
            [ProtocolField(Order = 1)]
            public byte Status;
            /// <summary>
            /// EnumeratorLengthType names byte for this list's length. A byte holds at most 255, so
            /// the list cannot exceed that many entries if its count is kept in that type.
            /// </summary>
            [ProtocolField(Order = 2, EnumeratorLengthType = typeof(byte))]
            public List<ProtocolErrorCode> Error = new List<ProtocolErrorCode>();
        }
        /// <summary>
        /// Header-only request for method 24. Its counterpart StopDebugState uses method 25.
        /// </summary>
        public class IntelliSort_1_StartDebugState_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_StartDebugState_Requset()
            {
                Header.SetName(CMDIntellisort_1_StartDebugState);
            }
        }
        public class IntelliSort_1_StartDebugState_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_StartDebugState_Response()
            {
                Header.SetName(CMDIntellisort_1_StartDebugState);
            }
        }
        /// <summary>
        /// Header-only request for method 25.
        /// </summary>
        public class IntelliSort_1_StopDebugState_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_StopDebugState_Requset()
            {
                Header.SetName(CMDIntellisort_1_StopDebugState);
            }
        }
        public class IntelliSort_1_StopDebugState_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_StopDebugState_Response()
            {
                Header.SetName(CMDIntellisort_1_StopDebugState);
            }
        }
        /// <summary>
        /// Header-only request for method 26. DebugInit, DebugOptimizeDroplet and DebugCalibrate
        /// (26 to 28) all have empty bodies in both directions.
        /// </summary>
        public class IntelliSort_1_DebugInit_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_DebugInit_Requset()
            {
                Header.SetName(CMDIntellisort_1_DebugInit);
            }
        }
        public class IntelliSort_1_DebugInit_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_DebugInit_Response()
            {
                Header.SetName(CMDIntellisort_1_DebugInit);
            }
        }
        /// <summary>
        /// Header-only request for method 27.
        /// </summary>
        public class IntelliSort_1_DebugOptimizeDroplet_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_DebugOptimizeDroplet_Requset()
            {
                Header.SetName(CMDIntellisort_1_DebugOptimizeDroplet);
            }
        }
        public class IntelliSort_1_DebugOptimizeDroplet_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_DebugOptimizeDroplet_Response()
            {
                Header.SetName(CMDIntellisort_1_DebugOptimizeDroplet);
            }
        }
        /// <summary>
        /// Header-only request for method 28.
        /// </summary>
        public class IntelliSort_1_DebugCalibrate_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_DebugCalibrate_Requset()
            {
                Header.SetName(CMDIntellisort_1_DebugCalibrate);
            }
        }
        public class IntelliSort_1_DebugCalibrate_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_DebugCalibrate_Response()
            {
                Header.SetName(CMDIntellisort_1_DebugCalibrate);
            }
        }
        /// <summary>
        /// Request for method 29, carrying PhaseWidth as UInt32. The GetStrobeLEDWidth reply
        /// (method 42) also carries a UInt32, under the name LEDWidth.
        /// </summary>
        public class IntelliSort_1_SetStrobePhaseWidth_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetStrobePhaseWidth_Requset()
            {
                Header.SetName(CMDIntellisort_1_SetStrobePhaseWidth);
            }
            [ProtocolField(Order = 1)]
            public UInt32 PhaseWidth;
        }
        public class IntelliSort_1_SetStrobePhaseWidth_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetStrobePhaseWidth_Response()
            {
                Header.SetName(CMDIntellisort_1_SetStrobePhaseWidth);
            }
        }
        /// <summary>
        /// Carries Status and the error list in the request, whereas the query at method 23 returns
        /// them in its reply. Here the reply is header-only.
        /// </summary>
        public class IntelliSort_1_ReportIntellisortStatus_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_ReportIntellisortStatus_Request()
            {
                Header.SetName(CMDIntellisort_1_ReportIntellisortStatus);
            }
            [ProtocolField(Order = 1)]
            public byte Status;
            /// <summary>
            /// Same byte EnumeratorLengthType as the query reply's error list, so both lists have
            /// the same 255-entry limit.
            /// </summary>
            [ProtocolField(Order = 2, EnumeratorLengthType = typeof(byte))]
            public List<ProtocolErrorCode> Error = new List<ProtocolErrorCode>();
        }
        public class IntelliSort_1_ReportIntellisortStatus_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_ReportIntellisortStatus_Response()
            {
                Header.SetName(CMDIntellisort_1_ReportIntellisortStatus);
            }
        }
        /// <summary>
        /// Header-only request for method 31.
        /// </summary>
        public class IntelliSort_1_CheckOrifice_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_CheckOrifice_Requset()
            {
                Header.SetName(CMDIntellisort_1_CheckOrifice);
            }
        }
        public class IntelliSort_1_CheckOrifice_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_CheckOrifice_Response()
            {
                Header.SetName(CMDIntellisort_1_CheckOrifice);
            }
        }
        /// <summary>
        /// The class is named Init, but its header uses the IntellisortInit id, method 32, so a
        /// search for the command name will not find this class by name.
        /// </summary>
        public class IntelliSort_1_Init_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_Init_Requset()
            {
                Header.SetName(CMDIntellisort_1_IntellisortInit);
            }
        }
        public class IntelliSort_1_Init_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_Init_Response()
            {
                Header.SetName(CMDIntellisort_1_IntellisortInit);
            }
        }
        /// <summary>
        /// Sends T1Value and T1SD as floats at Orders 1 and 2, while the query replies return T1
        /// values as int or UInt32.
        /// </summary>
        public class IntelliSort_1_SetT1_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetT1_Requset()
            {
                Header.SetName(CMDIntellisort_1_SetT1);
            }
            [ProtocolField(Order = 1)]
            public float T1Value;
            [ProtocolField(Order = 2)]
            public float T1SD;
        }
        public class IntelliSort_1_SetT1_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetT1_Response()
            {
                Header.SetName(CMDIntellisort_1_SetT1);
            }
        }
        /// <summary>
        /// Header-only request for method 41.
        /// </summary>
        public class IntelliSort_1_GotoReady_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_GotoReady_Requset()
            {
                Header.SetName(CMDIntellisort_1_GotoReady);
            }
        }
        public class IntelliSort_1_GotoReady_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_GotoReady_Response()
            {
                Header.SetName(CMDIntellisort_1_GotoReady);
            }
        }
        /// <summary>
        /// Request for method 34.
        /// </summary>
        public class IntelliSort_1_SetLedSwitch_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetLedSwitch_Requset()
            {
                Header.SetName(CMDIntellisort_1_SetLedSwitch);
            }
            /// <summary>
            /// OnOff is an int, four bytes in C#, whereas the skip-flag request carries its switch
            /// as the single byte IsOnOff. A value prepared for one needs a cast to fit the other.
            /// </summary>
            [ProtocolField(Order = 1)]
            public int OnOff;
        }
        public class IntelliSort_1_SetLedSwitch_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetLedSwitch_Response()
            {
                Header.SetName(CMDIntellisort_1_SetLedSwitch);
            }
        }
        /// <summary>
        /// Header-only request for method 35. No trigger parameter is declared.
        /// </summary>
        public class IntelliSort_1_SetT1Trigger_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetT1Trigger_Requset()
            {
                Header.SetName(CMDIntellisort_1_SetT1Trigger);
            }
        }
        public class IntelliSort_1_SetT1Trigger_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetT1Trigger_Response()
            {
                Header.SetName(CMDIntellisort_1_SetT1Trigger);
            }
        }
        /// <summary>
        /// Header-only query for method 36.
        /// </summary>
        public class IntelliSort_1_GetIntellisortNiosVersion_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_GetIntellisortNiosVersion_Requset()
            {
                Header.SetName(CMDIntellisort_1_GetIntellisortNiosVersion);
            }
        }
        public class IntelliSort_1_GetIntellisortNiosVersion_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_GetIntellisortNiosVersion_Response()
            {
                Header.SetName(CMDIntellisort_1_GetIntellisortNiosVersion);
            }
            /// <summary>
            /// Tagged with byte as its EnumeratorLengthType, the same tag the status error lists
            /// use. The initializer gives a new instance a non-null string.
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public string Version = "";
        }
        /// <summary>
        /// Header-only query for method 42.
        /// </summary>
        public class IntelliSort_1_GetStrobeLEDWidth_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_GetStrobeLEDWidth_Request()
            {
                Header.SetName(CMDIntellisort_1_GetStrobeLEDWidth);
            }
        }
        public class IntelliSort_1_GetStrobeLEDWidth_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_GetStrobeLEDWidth_Response()
            {
                Header.SetName(CMDIntellisort_1_GetStrobeLEDWidth);
            }
            /// <summary>
            /// LEDWidth is UInt32, the same type as PhaseWidth in the method 29 request.
            /// </summary>
            [ProtocolField(Order = 1)]
            public UInt32 LEDWidth;
        }
        /// <summary>
        /// Header-only query for method 46.
        /// </summary>
        public class IntelliSort_1_GetBreakoffPos_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_GetBreakoffPos_Request()
            {
                Header.SetName(CMDIntellisort_1_GetBreakoffPos);
            }
        }
        public class IntelliSort_1_GetBreakoffPos_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_GetBreakoffPos_Response()
            {
                Header.SetName(CMDIntellisort_1_GetBreakoffPos);
            }
            /// <summary>
            /// Breakoff is float, with the same name, type and Order as in the set request at
            /// method 47.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Breakoff;
        }
        /// <summary>
        /// Request for method 61, carrying TopDrop as a float. The method 20 reply reports a float
        /// Position, so the value read there needs no type conversion to be sent here.
        /// </summary>
        public class IntelliSort_1_SetTopDrop_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetTopDrop_Request()
            {
                Header.SetName(CMDIntellisort_1_SetTopDrop);
            }
            [ProtocolField(Order = 1)]
            public float TopDrop;
        }
        public class IntelliSort_1_SetTopDrop_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetTopDrop_Response()
            {
                Header.SetName(CMDIntellisort_1_SetTopDrop);
            }
        }



        /// <summary>
        /// Request for method 62, carrying only a float Amplitude. It has the same layout as the
        /// SetAmplitude request, so only the header name tells the two apart.
        /// </summary>
        public class IntelliSort_1_SetIntelliParaByNozzle_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetIntelliParaByNozzle_Request()
            {
                Header.SetName(CMDIntellisort_1_SetIntelliParaByNozzle);
            }
            [ProtocolField(Order = 1)]
            public float Amplitude;
        }
        public class IntelliSort_1_SetIntelliParaByNozzle_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetIntelliParaByNozzle_Response()
            {
                Header.SetName(CMDIntellisort_1_SetIntelliParaByNozzle);
            }
        }




        /// <summary>
        /// Request for method 47, carrying a single float Breakoff.
        /// </summary>
        public class IntelliSort_1_SetBreakoffPos_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetBreakoffPos_Request()
            {
                Header.SetName(CMDIntellisort_1_SetBreakoffPos);
            }
            [ProtocolField(Order = 1)]
            public float Breakoff;
        }
        public class IntelliSort_1_SetBreakoffPos_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetBreakoffPos_Response()
            {
                Header.SetName(CMDIntellisort_1_SetBreakoffPos);
            }
        }
        /// <summary>
        /// Header-only request for method 48, paired with a header-only reply.
        /// </summary>
        public class IntelliSort_1_SetupMaintain_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetupMaintain_Requset()
            {
                Header.SetName(CMDIntellisort_1_SetupMaintain);
            }

        }
        public class IntelliSort_1_SetupMaintain_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetupMaintain_Response()
            {
                Header.SetName(CMDIntellisort_1_SetupMaintain);
            }
        }
        /// <summary>
        /// Request for method 50. IsValid here is bool, unlike the byte IsValid in the query
        /// replies, and is followed by four floats. The get reply at method 51 declares the same
        /// five fields in the same Order, so values read there can be copied field by field into
        /// this request.
        /// </summary>
        public class IntelliSort_1_SetT1InfoValid_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetT1InfoValid_Request()
            {
                Header.SetName(CMDIntellisort_1_SetT1InfoValid);
            }
            /// <summary>
            /// bool here versus byte in the other IsValid fields, so code that handles every
            /// IsValid alike has to convert between the two types.
            /// </summary>
            [ProtocolField(Order = 1)]
            public bool IsValid;
            [ProtocolField(Order = 2)]
            public float T1;
            [ProtocolField(Order = 3)]
            public float SD;
            /// <summary>
            /// The two base values travel with T1 and SD in one message, so changing any one of
            /// them means sending all five payload fields.
            /// </summary>
            [ProtocolField(Order = 4)]
            public float SheathTemperatureBase;
            [ProtocolField(Order = 5)]
            public float SOLPressureBase;
        }
        public class IntelliSort_1_SetT1InfoValid_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_SetT1InfoValid_Response()
            {
                Header.SetName(CMDIntellisort_1_SetT1InfoValid);
            }
        }
        /// <summary>
        /// Header-only query for method 51.
        /// </summary>
        public class IntelliSort_1_GetT1InfoValid_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_GetT1InfoValid_Request()
            {
                Header.SetName(CMDIntellisort_1_GetT1InfoValid);
            }
        }

        /// <summary>
        /// Mirrors the set request at method 50 field for field, including the bool IsValid.
        /// </summary>
        public class IntelliSort_1_GetT1InfoValid_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public IntelliSort_1_GetT1InfoValid_Response()
            {
                Header.SetName(CMDIntellisort_1_GetT1InfoValid);
            }
            [ProtocolField(Order = 1)]
            public bool IsValid;
            [ProtocolField(Order = 2)]
            public float T1;
            [ProtocolField(Order = 3)]
            public float SD;
            [ProtocolField(Order = 4)]
            public float SheathTemperatureBase;
            [ProtocolField(Order = 5)]
            public float SOLPressureBase;
        }
    }

}
