/*
 * Defines the laser board's command table and the request and response messages that carry those
 * commands. Two private enums give method numbers for command group 0 and group 1. The static CMD
 * fields turn each class, group and method triple into one UInt32 through
 * ProtocolUtility.GetCommandId. Each nested message class tags its public fields with
 * ProtocolField Order values to fix their sequence, and its constructor stamps the matching CMD
 * value into its MsgHeader. The static CMD fields are the only state shared between the table and
 * the messages.
 */
using System;
using System.Collections.Generic;

namespace Protocol_CSharp.ProtocolStruct
{
    /// <summary>
    /// Messages are nested here so callers reach them as LaserProtocol.X. Each message constructor
    /// reads a static CMD field of this class, and the runtime initializes those fields before
    /// their first read, so a header is never named from an uninitialized ID.
    /// </summary>
    public class LaserProtocol
    {
        /// <summary>
        /// Byte-backed LED selector for the LEDID byte of Laser_1_SetLEDState_Request. Callers cast
        /// it, so (byte)LEDID.LEDChamber puts 2 on that field.
        /// </summary>
        public enum LEDID : byte
        {
            LEDStrobe = (0),
            LEDSideStream = (1),
            LEDChamber = (2),
          }

        /// <summary>
        /// Byte-backed value for the State byte of Laser_1_SetLEDState_Request; for example
        /// (byte)LEDState.On gives 1 and Off gives 0.
        /// </summary>
        public enum LEDState : byte
        {
            Off = (0),
            On = (1),
          }

          #region protocol ID
        /// <summary>
        /// Method numbers for group 0. Each value is passed with group 0 as the last argument of
        /// GetCommandId, so editing a number changes the ID that every message using it puts in its
        /// header.
        /// </summary>
        private enum Method_0_Laser : Int32
        {
            SetLaserSwitch = 0 ,
            GetState = 1 ,

            SetLaserCurrent = 2 ,
            GetLaserCurrent = 3 ,

            GetLaserTemperature = 4 ,
            GetSystemState = 5 ,
            GetLaserLifeTime = 6 ,
            ReportLaserSwitchResult=7,
            NoneOp = 8 ,
            GetLaserPower = 9 ,
            SetLaserEnable = 10 ,
            /// <summary>
            /// This number stands apart from the contiguous 0 to 10 run above it. It is used
            /// exactly as written to build CMDLaser_0_GetRealLaserPower.
            /// </summary>
            GetRealLaserPower = 129 ,
        }
        /// <summary>
        /// Method numbers for group 1. Several names repeat from group 0 with different numbers:
        /// GetLaserLifeTime is 6 there and 2 here. The two CMD fields built from them differ in
        /// both the group and the method argument.
        /// </summary>
        private enum Method_1_Laser : Int32
        {
            GetLaserFirmwareVersion = 0 ,
            GetLaserSystemState = 1 ,
            GetLaserLifeTime = 2 ,
            SetLaserLifeTime=3,
            GetLaserState = 4 ,
            TurnOnOffLaser = 5 ,
            SetLaserCurrent = 6 ,
            GetLaserCurrent = 7 ,
            GetLaserPower = 8 ,
            GetLaserTemperature = 9 ,
            SaveConfiguration = 10 ,
            InternalShutdown = 11 ,
            SetSystemSoftReset = 12 ,
            StartSystemSelfTestManually = 13 ,
            GetSelfTestResult = 14 ,
            GetLaserInfo = 15 ,
            SetLEDState=16,
            MoveSortRescueMotor=17,
            GetWasteCatcherState= 18,
            ClearResetFlag = 19,
            Calibrate561QDPower = 20 ,
            GetLaserBoardInfo = 21,
            UrgentStop = 22,
            SetLowerLimitationCurrent = 23,
            SetUpperLimitationCurrent =24,
            GetLowerLimitationCurrent = 25,
            GetUpperLimitationCurrent = 26,
            Set561QDCalibrationParameters = 27,
            Get561QDCalibrationParameters=28,
            Get561QDCalibrationState=29,
        }


        #endregion

        /// <summary>
        /// Class identifier passed as the first GetCommandId argument for every ID below. It is a
        /// const, so its value is fixed into each initializer.
        /// </summary>
        const Protocol_ClassID COMMANDCLASS = Protocol_ClassID.CLaser;
        /// <summary>
        /// Each ID is computed once, when the type is initialized, from class, group and method
        /// number. Message constructors copy it with Header.SetName, so renaming or regrouping a
        /// field must be mirrored in the matching request and response classes.
        /// </summary>
        public static UInt32 CMDLaser_0_SetLaserSwitch = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Laser.SetLaserSwitch);
        public static UInt32 CMDLaser_0_GetState = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Laser.GetState);
        /// <summary>
        /// Setting current goes through group 0 (method 2), while the next field reads current
        /// through group 1 (method 7). Laser_0_SetLaserCurrent_Requset and
        /// Laser_1_GetLaserCurrent_Requset follow that split.
        /// </summary>
        public static UInt32 CMDLaser_0_SetLaserCurrent = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Laser.SetLaserCurrent);
        public static UInt32 CMDLaser_1_GetLaserCurrent = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Laser.GetLaserCurrent);
        public static UInt32 CMDLaser_0_GetLaserTemperature = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Laser.GetLaserTemperature);
        public static UInt32 CMDLaser_0_GetSystemState = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Laser.GetSystemState);
        public static UInt32 CMDLaser_0_GetLaserPower = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Laser.GetLaserPower);
        /// <summary>
        /// Built from the same group as CMDLaser_0_GetLaserPower but with method 129 instead of 9,
        /// so the two power requests differ only in the ID they carry.
        /// </summary>
        public static UInt32 CMDLaser_0_GetRealLaserPower = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Laser.GetRealLaserPower);
        public static UInt32 CMDLaser_0_ReportLaserSwitchResult = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Laser.ReportLaserSwitchResult);
        /// <summary>
        /// Group 0 life-time read (method 6). CMDLaser_1_GetLaserLifeTime further down is a
        /// separate group 1 ID (method 2) with identically shaped messages.
        /// </summary>
        public static UInt32 CMDLaser_0_GetLaserLifeTime = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Laser.GetLaserLifeTime);
        public static UInt32 CMDLaser_1_GetLaserFirmwareVersion = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Laser.GetLaserFirmwareVersion);
        public static UInt32 CMDLaser_1_GetLaserSystemState = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Laser.GetLaserSystemState);
        public static UInt32 CMDLaser_1_GetWasteCatcherState = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Laser.GetWasteCatcherState);
        public static UInt32 CMDLaser_1_Calibrate561QDPower = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Laser.Calibrate561QDPower);
        public static UInt32 CMDLaser_1_Set561QDCalibrationParameters = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Laser.Set561QDCalibrationParameters);
        public static UInt32 CMDLaser_1_Get561QDCalibrationParameters = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Laser.Get561QDCalibrationParameters);
        public static UInt32 CMDLaser_1_Get561QDCalibrationState = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Laser.Get561QDCalibrationState);
        public static UInt32 CMDLaser_1_GetLaserBoardInfo = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Laser.GetLaserBoardInfo);
        public static UInt32 CMDLaser_1_SetLaserLifeTime = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (int)Method_1_Laser.SetLaserLifeTime);
        /// <summary>
        /// Group 1 life-time read. It pairs with CMDLaser_1_SetLaserLifeTime above it, whose
        /// request carries the same two counters.
        /// </summary>
        public static UInt32 CMDLaser_1_GetLaserLifeTime = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (int)Method_1_Laser.GetLaserLifeTime);
        public static UInt32 CMDLaser_1_MoveSortRescueMotor = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Laser.MoveSortRescueMotor);

        /// <summary>
        /// Group 1, method 16. Its request takes the byte values of the LEDID and LEDState enums
        /// declared at the top of this class.
        /// </summary>
        public static UInt32 CMDLaser_1_SetLEDState = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Laser.SetLEDState);
        /// <summary>
        /// Group 0, method 10. Its request is the only message here that carries a dictionary.
        /// </summary>
        public static UInt32 CMDLaser_0_SetLaserEnable = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Laser.SetLaserEnable);
        public static UInt32 CMDLaser_1_SetUpperLimitationCurrent = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Laser.SetUpperLimitationCurrent);
        public static UInt32 CMDLaser_1_GetUpperLimitationCurrent = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Laser.GetUpperLimitationCurrent);

        #region protocol field

        /// <summary>
        /// Every message class below follows one pattern: Header at Order 0, payload fields from
        /// Order 1 upward, and a constructor that names the header with the CMD field for the same
        /// command. The request type uses the _Request or _Requset suffix, and the reply type uses
        /// _Response.
        /// </summary>
        public class Laser_0_ReportLaserSwitchResult_Request
        {
            /// <summary>
            /// The header is the first field in every message, so each class's payload numbering
            /// starts at 1. Inserting a field means renumbering the Orders after it.
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public byte LaserID;
            /// <summary>
            /// Result follows LaserID as a single byte, giving a two-byte payload after the header.
            /// </summary>
            [ProtocolField(Order = 2)]
            public byte Result;
            /// <summary>
            /// Naming the header here means a freshly constructed message already carries its
            /// command ID, and callers only fill the payload fields.
            /// </summary>
            public Laser_0_ReportLaserSwitchResult_Request()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_ReportLaserSwitchResult);
              }
        }
        /// <summary>
        /// Reply to the switch-result report; it carries nothing beyond the header.
        /// </summary>
        public class Laser_0_ReportLaserSwitchResult_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Laser_0_ReportLaserSwitchResult_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_ReportLaserSwitchResult);
              }
        }
        public class Laser_1_GetLaserFirmwareVersion_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Laser_1_GetLaserFirmwareVersion_Requset()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_GetLaserFirmwareVersion);
              }
        }
        public class Laser_1_GetLaserFirmwareVersion_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// The only string in this file. Its length setting is the same one used on the
            /// dictionary in Laser_0_SetLaserEnable_Requset. The "" initializer keeps a new
            /// response's Version non-null until it is filled or reassigned.
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public string Version = "";
            public Laser_1_GetLaserFirmwareVersion_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_GetLaserFirmwareVersion);
              }
        }
        public class Laser_1_GetLaserSystemState_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Laser_1_GetLaserSystemState_Request()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_GetLaserSystemState);
              }
        }
        public class Laser_1_GetLaserSystemState_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// A single 32-bit value returned as is; this code does not split it into parts.
            /// </summary>
            [ProtocolField(Order = 1)]
            public uint P0;
            public Laser_1_GetLaserSystemState_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_GetLaserSystemState);
              }
        }
        public class Laser_1_GetWasteCatcherState_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Laser_1_GetWasteCatcherState_Request()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_GetWasteCatcherState);
              }
        }
        public class Laser_1_GetWasteCatcherState_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// One byte of state follows the header.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte State;
            public Laser_1_GetWasteCatcherState_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_GetWasteCatcherState);
              }
        }
        public class Laser_1_Calibrate561QDPower_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// The only argument of the calibration command, one byte.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte Start;
            public Laser_1_Calibrate561QDPower_Request()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_Calibrate561QDPower);
              }
        }
        public class Laser_1_Calibrate561QDPower_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Laser_1_Calibrate561QDPower_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_Calibrate561QDPower);
              }
        }
        public class Laser_1_Set561QDCalibrationParameters_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Four ushort values in Orders 1 to 4. Laser_1_Get561QDCalibrationParameters_Response
            /// uses the same names and order, so values read back can be copied field by field into
            /// this request.
            /// </summary>
            [ProtocolField(Order = 1)]
            public ushort CalibrationPower;
            [ProtocolField(Order = 2)]
            public ushort UpperlimitofCalibrationPower;
            [ProtocolField(Order = 3)]
            public ushort LowerlimitofCalibrationPower;
            [ProtocolField(Order = 4)]
            public ushort ErrorlimitofCalibrationPower;
            public Laser_1_Set561QDCalibrationParameters_Request()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_Set561QDCalibrationParameters);
              }
        }
        /// <summary>
        /// Acknowledgement type for the parameter write; only the header is laid out.
        /// </summary>
        public class Laser_1_Set561QDCalibrationParameters_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Laser_1_Set561QDCalibrationParameters_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_Set561QDCalibrationParameters);
              }
        }
        public class Laser_1_Get561QDCalibrationParameters_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Laser_1_Get561QDCalibrationParameters_Request()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_Get561QDCalibrationParameters);
              }
        }
        public class Laser_1_Get561QDCalibrationParameters_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Same four fields in the same order as the Set request, so both directions use one
            /// layout.
            /// </summary>
            [ProtocolField(Order = 1)]
            public ushort CalibrationPower;
            [ProtocolField(Order = 2)]
            public ushort UpperlimitofCalibrationPower;
            [ProtocolField(Order = 3)]
            public ushort LowerlimitofCalibrationPower;
            [ProtocolField(Order = 4)]
            public ushort ErrorlimitofCalibrationPower;
            public Laser_1_Get561QDCalibrationParameters_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_Get561QDCalibrationParameters);
              }
        }
        public class Laser_1_SetUpperLimitationCurrent_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// LaserID comes first, then two floats. This layout is repeated by
            /// Laser_0_SetLaserCurrent_Requset, but the two go out under different command IDs.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte LaserID;
            [ProtocolField(Order = 2)]
            public float SOA;
            [ProtocolField(Order = 3)]
            public float DFB;
            public Laser_1_SetUpperLimitationCurrent_Request()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_SetUpperLimitationCurrent);
              }
        }
        public class Laser_1_SetUpperLimitationCurrent_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Laser_1_SetUpperLimitationCurrent_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_SetUpperLimitationCurrent);
              }
        }
        public class Laser_1_GetUpperLimitationCurrent_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// The read request selects the laser by LaserID. Its response below echoes only the
            /// two floats, with no LaserID.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte LaserID;
            public Laser_1_GetUpperLimitationCurrent_Request()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_GetUpperLimitationCurrent);
              }
        }
        public class Laser_1_GetUpperLimitationCurrent_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// SOA then DFB, the same layout as Laser_1_GetLaserCurrent_Response.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float SOA;
            [ProtocolField(Order = 2)]
            public float DFB;
            public Laser_1_GetUpperLimitationCurrent_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_GetUpperLimitationCurrent);
              }
        }
        public class Laser_1_Get561QDCalibrationState_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Laser_1_Get561QDCalibrationState_Request()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_Get561QDCalibrationState);
              }
        }
        public class Laser_1_Get561QDCalibrationState_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// One state byte follows the header.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte State;
            public Laser_1_Get561QDCalibrationState_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_Get561QDCalibrationState);
              }
        }
        public class Laser_1_GetLaserBoardInfo_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Laser_1_GetLaserBoardInfo_Request()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_GetLaserBoardInfo);
              }
        }
        public class Laser_1_GetLaserBoardInfo_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Two bytes after the header, BoardID then BoardVersion.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte BoardID;
            [ProtocolField(Order = 2)]
            public byte BoardVersion;
            public Laser_1_GetLaserBoardInfo_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_GetLaserBoardInfo);
              }
        }
        /// <summary>
        /// Power read for a single laser chosen by LaserID, under group 0, method 9.
        /// </summary>
        public class Laser_0_GetLaserPower_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public byte LaserID;
            public Laser_0_GetLaserPower_Requset()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_GetLaserPower);
              }
        }
        public class Laser_0_GetLaserPower_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// One float follows the header.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float PowerValue;
            public Laser_0_GetLaserPower_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_GetLaserPower);
              }
        }
        /// <summary>
        /// Same shape as Laser_0_GetLaserPower_Requset. Only the ID set by the constructor, built
        /// from method 129, tells the two apart.
        /// </summary>
        public class Laser_0_GetRealLaserPower_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public byte LaserID;
            public Laser_0_GetRealLaserPower_Requset()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_GetRealLaserPower);
              }
        }
        public class Laser_0_GetRealLaserPower_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public float PowerValue;
            public Laser_0_GetRealLaserPower_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_GetRealLaserPower);
              }
        }
        /// <summary>
        /// Group 0 life-time read. Laser_1_GetLaserLifeTime_Requset further down has the same
        /// fields under the group 1 ID.
        /// </summary>
        public class Laser_0_GetLaserLifeTime_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public byte LaserID;
            public Laser_0_GetLaserLifeTime_Requset()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_GetLaserLifeTime);
              }
        }
        public class Laser_0_GetLaserLifeTime_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Two uints, OnOffTimes then WorkTime. They match the fields that follow LaserID in
            /// Laser_1_SetLaserLifeTime_Requset, so a reading can be written back unchanged.
            /// </summary>
            [ProtocolField(Order = 1)]
            public uint OnOffTimes;
            [ProtocolField(Order = 2)]
            public uint WorkTime;
            public Laser_0_GetLaserLifeTime_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_GetLaserLifeTime);
              }
        }
        /// <summary>
        /// No LaserID field, unlike most group 0 requests, so only the header is sent.
        /// </summary>
        public class Laser_0_GetSystemState_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Laser_0_GetSystemState_Requset()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_GetSystemState);
              }
        }
        public class Laser_0_GetSystemState_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Two floats followed by three single-byte states, serialized in the Order given here.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float WorkVoltage;
            [ProtocolField(Order = 2)]
            public float WorkCurrent;
            [ProtocolField(Order = 3)]
            public byte OverVoltageState;
            [ProtocolField(Order = 4)]
            public byte OverCurrentState;
            [ProtocolField(Order = 5)]
            public byte InterlockState;
            public Laser_0_GetSystemState_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_GetSystemState);
              }
        }
        public class Laser_0_GetLaserTemperature_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// LaserID selects which laser's temperature is asked for.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte LaserID;
            public Laser_0_GetLaserTemperature_Requset()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_GetLaserTemperature);
              }
        }
        public class Laser_0_GetLaserTemperature_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// One float follows the header.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Temperature;
            public Laser_0_GetLaserTemperature_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_GetLaserTemperature);
              }
        }
        /// <summary>
        /// The request carries a Laser_1 prefix and the group 1 ID, although the current-setting
        /// request below uses group 0.
        /// </summary>
        public class Laser_1_GetLaserCurrent_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public byte LaserID;
            public Laser_1_GetLaserCurrent_Requset()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_GetLaserCurrent);
              }
        }
        public class Laser_1_GetLaserCurrent_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// SOA then DFB, mirroring the two floats of Laser_0_SetLaserCurrent_Requset.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float SOA;
            [ProtocolField(Order = 2)]
            public float DFB;
            public Laser_1_GetLaserCurrent_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_GetLaserCurrent);
              }
        }
        public class Laser_0_SetLaserCurrent_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// LaserID, SOA and DFB in the same order as Laser_1_SetUpperLimitationCurrent_Request.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte LaserID;
            [ProtocolField(Order = 2)]
            public float SOA;
            [ProtocolField(Order = 3)]
            public float DFB;
            public Laser_0_SetLaserCurrent_Requset()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_SetLaserCurrent);
              }
        }
        /// <summary>
        /// Only the header comes back for a current write.
        /// </summary>
        public class Laser_0_SetLaserCurrent_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Laser_0_SetLaserCurrent_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_SetLaserCurrent);
              }
        }
        public class Laser_0_SetLaserSwitch_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public byte LaserID;
            /// <summary>
            /// OnOff is a single byte sent after LaserID.
            /// </summary>
            [ProtocolField(Order = 2)]
            public byte OnOff;
            public Laser_0_SetLaserSwitch_Requset()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_SetLaserSwitch);
              }
        }
        public class Laser_0_SetLaserSwitch_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Laser_0_SetLaserSwitch_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_SetLaserSwitch);
              }
        }
        public class Laser_0_GetState_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// LaserID selects the laser whose one-byte State comes back in the response.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte LaserID;
            public Laser_0_GetState_Requset()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_GetState);
              }
        }
        public class Laser_0_GetState_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public byte State;
            public Laser_0_GetState_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_GetState);
              }
        }
        /// <summary>
        /// Group 1 write of both life-time counters for the laser named by LaserID.
        /// </summary>
        public class Laser_1_SetLaserLifeTime_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public byte LaserID;
            [ProtocolField(Order = 2)]
            public uint OnOffTimes;
            [ProtocolField(Order = 3)]
            public uint WorkTime;
            public Laser_1_SetLaserLifeTime_Requset()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_SetLaserLifeTime);
              }
        }
        public class Laser_1_SetLaserLifeTime_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Laser_1_SetLaserLifeTime_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_SetLaserLifeTime);
              }
        }
        /// <summary>
        /// Group 1 counterpart of Laser_0_GetLaserLifeTime_Requset, with the same LaserID payload.
        /// </summary>
        public class Laser_1_GetLaserLifeTime_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public byte LaserID;
            public Laser_1_GetLaserLifeTime_Requset()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_GetLaserLifeTime);
              }
        }
        public class Laser_1_GetLaserLifeTime_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Same two uint counters as the group 0 response.
            /// </summary>
            [ProtocolField(Order = 1)]
            public uint OnOffTimes;
            [ProtocolField(Order = 2)]
            public uint WorkTime;
            public Laser_1_GetLaserLifeTime_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_GetLaserLifeTime);
              }
        }
        public class Laser_1_SetLEDState_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// LEDID and State are plain bytes. The LEDID and LEDState enums above supply named
            /// values through a cast.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte LEDID;
            [ProtocolField(Order = 2)]
            public byte State;
            public Laser_1_SetLEDState_Request()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_SetLEDState);
              }
        }
        public class Laser_1_SetLEDState_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Laser_1_SetLEDState_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_SetLEDState);
              }
        }
        public class Laser_1_MoveSortRescueMotor_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Direction is one byte; this code gives its values no meaning.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte Direction;
            public Laser_1_MoveSortRescueMotor_Request()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_MoveSortRescueMotor);
              }
        }
        /// <summary>
        /// The motor move is answered with a header-only reply.
        /// </summary>
        public class Laser_1_MoveSortRescueMotor_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Laser_1_MoveSortRescueMotor_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_1_MoveSortRescueMotor);
              }
        }
        public class Laser_0_SetLaserEnable_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Byte keys map to byte values. Its length setting is the same one used on Version in
            /// the firmware response.
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public Dictionary<byte, byte> LaserEnable;
            public Laser_0_SetLaserEnable_Requset()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_SetLaserEnable);
                // Created in the constructor, so a new request starts with an empty, non-null map.
                // Callers fill it with Add, which throws on a duplicate key, or with the indexer,
                // which overwrites.
                this.LaserEnable = new Dictionary<byte, byte>();
              }
        }
        /// <summary>
        /// Reply to the enable request, with the header only.
        /// </summary>
        public class Laser_0_SetLaserEnable_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Laser_0_SetLaserEnable_Response()
            {
                Header.SetName(LaserProtocol.CMDLaser_0_SetLaserEnable);
              }
        }
        #endregion
    }
}
