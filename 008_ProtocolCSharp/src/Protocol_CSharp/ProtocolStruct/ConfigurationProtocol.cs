/*
 * Defines the message layouts and command ids for the configuration command class. Each method
 * number in Method_0_Configuration is turned once, in a static field initializer, into a UInt32 id
 * via ProtocolUtility.GetCommandId, using the class byte from COMMANDCLASS and 0 as the middle
 * argument. Every request and response class holds a MsgHeader at ProtocolField Order 0 and names
 * it in its constructor with its command id, so a request and its reply carry the same id. Payload
 * fields follow from Order 1 up. Shared payload types (IntelliSortSetting, SorterField,
 * SorterUIField, HardwareItem) nest inside the messages, and public enums give codes for hardware
 * kinds and models, operation-log entries and bypass bits.
 */
using System;
using System.Collections.Generic;

namespace Protocol_CSharp. ProtocolStruct
{
    /// <summary>
    /// Holds no per-instance state: every member is a nested type, a constant or a static field, so
    /// the class is only ever used through its type name.
    /// </summary>
    public class ConfigurationProtocol
    {
        #region Const Definition

        /// <summary>
        /// A const, so every command id below is built from the same class value; the (byte) casts
        /// in the initializers keep only its low eight bits.
        /// </summary>
        private const Protocol_ClassID COMMANDCLASS = Protocol_ClassID.CConfiguration;

        #endregion

        /// <summary>
        /// These numbers are cast to int and passed as the last argument of GetCommandId, so
        /// renumbering a member changes the id its CMDConfiguration field holds and every header
        /// named with it. The values run from 0 to 33 with no member for 2.
        /// </summary>
        private enum Method_0_Configuration
        {
            SetHardwareConfiguration = 0,
            GetHardwareConfiguration = 1,
            SetFluidicWorkflowConfiguration = 3,
            GetCommunicationInfoConfiguration = 4,
            SetCommunicationInfoConfiguration = 5,
            ResetCommunicationInfoConfiguration = 6,
            GetHistoricalDataConfiguration = 7,
            SetHistoricalDataConfiguration = 8,
            ResetHistoricalDataConfiguration = 9,
            GetLoggingLevelConfiguration = 10,
            SetLoggingLevelConfiguration = 11,
            ResetLoggingLevelConfiguration = 12,
            GetIntelliSortSetting = 13,
            SetIntelliSortSetting = 14,
            ResetIntelliSortSetting = 15,
            GetDeviceSetting = 16,
            SetDeviceSetting = 17,
            SetCommunicationLogSwitch = 18,
            GetCommunicationLogSwitch = 19,
            SetVersionCheckSwitch = 20,
            GetVersionCheckSwitch = 21,
            GetCameraExposure = 22,
            GetFieldConfig = 23,
            GetFieldDisplayInUI = 24,
            UpdateFieldStoreTime = 25,
            SetErrorBypassSetting = 26,
            GetErrorBypassSetting = 27,
            SetCommunicationLogSettings = 28,
            SaveOperateLog = 29,
            SetUserBypassSettings = 30,
            GetUserBypassSettings = 31,
            SetHardwareList = 32,
            GetHardwareList = 33
        }

        #region Map Chinese Name

        /// <summary>
        /// Identifiers for operation-log entries, numbered 0 to 11. As an int-based enum, its
        /// values fit the Int32 OperateID field of the SaveOperateLog request after an (int) cast.
        /// </summary>
        public enum EnumOperateID
        {
            //操作日志
            DatabaseCleanup = 0, //清除数据库：无
            SetInstrumentModel = 1, //修改仪器型号：[RROperateLogForInt]
            SetSerialNumber = 2, //修改序列号：[RROperateLogForString]
            SetDongleId = 3, //修改DongleID：[RROperateLogForString]
            FirmwareUpgrade = 4, //Cocoon升级：[RROperateLogForString]
            SetSampleFlowRateOffset = 5, //修改上样压力分析物流速偏差：[RROperateLogForFloat]
            SetSOLGain = 6, //修改外鞘增益：[RROperateLogForFloat]
            SetSOLOffset = 7, //修改外鞘偏差：[RROperateLogForFloat]
            SetPSOffset = 8, //修改上样压力偏差：[RROperateLogForFloat]
            SetSPSOffset = 9, //修改样本外鞘压力偏差：[RROperateLogForFloat]
            SetVSOffset = 10, //修改真空偏差：[RROperateLogForFloat]
            SetWeightGain = 11, //修改称重系统增益值：[RROperateLogForFloat]
        }

        /// <summary>
        /// Byte-backed, so a value fits HardwareItem.HardwareTypeID in one byte. The three model
        /// enums below are byte-backed too and give the codes that go in ModuleID, one enum per
        /// hardware kind.
        /// </summary>
        public enum HardwareType : byte
        {
            Camera = 1,
            SheathTank = 2,
            WastePump = 3
        }

        /// <summary>
        /// Camera model codes start at 1, as do the pump and tank codes below, so a ModuleID of 0
        /// matches no member of any model enum.
        /// </summary>
        public enum CameraModel : byte
        {
            MVS = 1,
            Basler = 2
        }

        /// <summary>
        /// Pump model codes use the same numbers, 1 and 2, as the camera and tank codes, so
        /// HardwareTypeID is needed to tell them apart.
        /// </summary>
        public enum WastePumpModel : byte
        {
            Nidec = 1,
            Thomas = 2
        }

        public enum SheathTankModel : byte
        {
            Normal = 1,
            Large2Gallons = 2
        }

        /// <summary>
        /// 屏蔽项定义
        /// [bit0]流控仪漏失专用选项A，具体请参考流控仪漏检测相关功能文档
        /// [bit1]流控仪漏失专用选项B，具体请参考流控仪漏检测相关功能文档
        /// [bit2]侧向光LED
        /// [bit3]废液泵错误
        /// [bit4]泵风扇错误
        /// [bit5]稳压器风扇错误
        /// [bit6]流路风扇错误
        /// [bit7]搅拌电机报警
        /// [bit8]LaserT1(405nm)电流错误
        /// [bit9]LaserT2(488nm)电流错误
        /// [bit10]LaserS1(561nmQD)电流错误
        /// [bit11]LaserP(638nmT1)电流错误
        /// [bit12]LaserP(638nmT2)电流错误
        /// [bit13]LaserT1(405nm)温度错误
        /// [bit14]LaserT2(488nm)温度错误
        /// [bit15]LaserS1(561nmQD)温度错误
        /// [bit16]LaserP(638nmT1)温度错误
        /// [bit17]LaserP(638nmT2)温度错误
        /// [bit18]记忆板储液罐浮子状态
        /// [bit19]监测LED状态
        /// [bit20]流路异常
        /// [bit21]下位机自检波形
        /// [bit22]高压电离
        /// [bit23]心跳板掉线
        /// [bit24]旋流器
        /// [bit25]旋流器行程错误
        /// [bit26]芯片孔径状态
        /// [bit27]取样单体板故障
        /// </summary>
        public enum ByPassItem: uint
        {
            /// <summary>
            /// Each member is one bit, 1 &lt;&lt; n for bit n, so members combine with bitwise OR
            /// into a single uint mask. For example SideStreamLed | WastePumpError is 0x4 | 0x8 =
            /// 0x0C. The enum has no Flags attribute, so ToString on a combined value such as 0x0C
            /// prints the number rather than member names.
            /// </summary>
            BypassFlag1 = 0x00000001,
            BypassFlag2 = 0x00000002,
            SideStreamLed = 0x00000004,
            WastePumpError = 0x00000008,
            PumpFanError = 0x00000010,
            RegulatorFan = 0x00000020,
            FluidicFanError = 0x00000040,
            MixerMotorAlarm = 0x00000080,
            /// <summary>
            /// Current-error bits 8 to 12 and temperature-error bits 13 to 17 list the same five
            /// lasers in the same order. A laser's temperature bit is therefore its current bit
            /// shifted left by five: 0x00000100 &lt;&lt; 5 = 0x00002000.
            /// </summary>
            Laser405CurrentError = 0x00000100,
            Laser488CurrentError = 0x00000200,
            Laser561QdCurrentError = 0x00000400,
            Laser638T1CurrentError = 0x00000800,
            Laser638T2CurrentError = 0x00001000,
            Laser405TemperatureError = 0x00002000,
            Laser488TemperatureError = 0x00004000,
            Laser561QdTemperatureError = 0x00008000,
            Laser638T1TemperatureError = 0x00010000,
            Laser638T2TemperatureError = 0x00020000,
            VChamberFloaterState = 0x00040000,
            StrobeLed  = 0x00080000,
            FluidicAbnormal = 0x00100000,
            SortControllerSelttest = 0x00200000,
            HighVoltageArc = 0x00400000,
            HeartBeatLost = 0x00800000,
            Cyclone = 0x01000000,
            CycloneMoveRange = 0x02000000,
            CheckOrifice = 0x04000000,
            /// <summary>
            /// OpticalCTLBoardHardware is bit 27, the highest member, so bits 28 to 31 of a mask
            /// match no member.
            /// </summary>
            OpticalCTLBoardHardware = 0x08000000,
        }


        #endregion

        /// <summary>
        /// Each id is computed once, during static initialization of ConfigurationProtocol, from
        /// the class byte, 0 and the method number. C# runs these initializers before the first
        /// read of any of these fields, so message constructors always see computed ids. This field
        /// passes method number 0 and the next passes 1.
        /// </summary>
        public static UInt32 CMDConfiguration_0_SetHardwareConfiguration = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.SetHardwareConfiguration);
        public static UInt32 CMDConfiguration_0_GetHardwareConfiguration = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.GetHardwareConfiguration);
        /// <summary>
        /// Declaration order does not follow the method numbers (16 and 17 come before 3); only the
        /// enum member named in each call decides the id.
        /// </summary>
        public static UInt32 CMDConfiguration_0_GetDeviceSetting = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.GetDeviceSetting);
        public static UInt32 CMDConfiguration_0_SetDeviceSetting = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.SetDeviceSetting);
        public static UInt32 CMDConfiguration_0_SetFluidicWorkflowConfiguration = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.SetFluidicWorkflowConfiguration);
        /// <summary>
        /// The three communication-info ids use method numbers 4, 5 and 6, which the Get, Set and
        /// ReSet message classes below pass to their headers.
        /// </summary>
        public static UInt32 CMDConfiguration_0_GetCommunicationInfoConfiguration = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.GetCommunicationInfoConfiguration);
        public static UInt32 CMDConfiguration_0_SetCommunicationInfoConfiguration = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.SetCommunicationInfoConfiguration);
        public static UInt32 CMDConfiguration_0_ResetCommunicationInfoConfiguration = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.ResetCommunicationInfoConfiguration);

        /// <summary>
        /// Historical-data ids use method numbers 7, 8 and 9 and logging-level ids use 10, 11 and
        /// 12; each trio is Get, Set, Reset.
        /// </summary>
        public static UInt32 CMDConfiguration_0_GetHistoricalDataConfiguration = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.GetHistoricalDataConfiguration);
        public static UInt32 CMDConfiguration_0_SetHistoricalDataConfiguration = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.SetHistoricalDataConfiguration);
        public static UInt32 CMDConfiguration_0_ResetHistoricalDataConfiguration = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.ResetHistoricalDataConfiguration);

        public static UInt32 CMDConfiguration_0_GetLoggingLevelConfiguration = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.GetLoggingLevelConfiguration);
        public static UInt32 CMDConfiguration_0_SetLoggingLevelConfiguration = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.SetLoggingLevelConfiguration);
        public static UInt32 CMDConfiguration_0_ResetLoggingLevelConfiguration = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.ResetLoggingLevelConfiguration);

        /// <summary>
        /// IntelliSort ids use method numbers 13, 14 and 15, and the three exchanges they name
        /// share the IntelliSortSetting payload.
        /// </summary>
        public static UInt32 CMDConfiguration_0_GetIntelliSortSetting = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.GetIntelliSortSetting);
        public static UInt32 CMDConfiguration_0_SetIntelliSortSetting = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.SetIntelliSortSetting);
        public static UInt32 CMDConfiguration_0_ResetIntelliSortSetting = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.ResetIntelliSortSetting);

        public static UInt32 CMDConfiguration_0_SetCommunicationLogSwitch = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.SetCommunicationLogSwitch);
        public static UInt32 CMDConfiguration_0_GetCommunicationLogSwitch = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.GetCommunicationLogSwitch);
        public static UInt32 CMDConfiguration_0_SetVersionCheckSwitch = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.SetVersionCheckSwitch);
        public static UInt32 CMDConfiguration_0_GetVersionCheckSwitch = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.GetVersionCheckSwitch);
        public static UInt32 CMDConfiguration_0_GetCameraExposure = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.GetCameraExposure);

        /// <summary>
        /// Method numbers 23 to 25 serve the SorterField and SorterUIField exchanges and the field
        /// store-time update further down.
        /// </summary>
        public static UInt32 CMDConfiguration_0_GetFieldConfig = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.GetFieldConfig);
        public static UInt32 CMDConfiguration_0_GetFieldDisplayInUI = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.GetFieldDisplayInUI);
        public static UInt32 CMDConfiguration_0_UpdateFieldStoreTime = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.UpdateFieldStoreTime);

        public static UInt32 CMDConfiguration_0_SetErrorBypassSetting = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.SetErrorBypassSetting);
        public static UInt32 CMDConfiguration_0_GetErrorBypassSetting = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.GetErrorBypassSetting);
        public static UInt32 CMDConfiguration_0_SetCommunicationLogSettings = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.SetCommunicationLogSettings);
        public static UInt32 CMDConfiguration_0_SaveOperateLog = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.SaveOperateLog);
        /// <summary>
        /// These field names drop the trailing s of the enum members SetUserBypassSettings and
        /// GetUserBypassSettings, whose numbers are 30 and 31.
        /// </summary>
        public static UInt32 CMDConfiguration_0_SetUserBypassSetting = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.SetUserBypassSettings);
        public static UInt32 CMDConfiguration_0_GetUserBypassSetting = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 0, (int)Method_0_Configuration.GetUserBypassSettings);

        #region Version Check Switch

        // VersionCheckSwitch
        public class Configuration_0_GetVersionCheckSwitch_Request
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// The request carries nothing beyond the header; the switch value comes back in the
            /// reply's VersionCheck byte.
            /// </summary>
            public Configuration_0_GetVersionCheckSwitch_Request()
            {
                Header.SetName(CMDConfiguration_0_GetVersionCheckSwitch);
            }
        }

        public class Configuration_0_GetVersionCheckSwitch_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// The switch state travels as one byte here and in the Set request, while the
            /// communication-log switch messages further down use Boolean.
            /// </summary>
            [ProtocolField(Order = 1)] public byte VersionCheck;

            public Configuration_0_GetVersionCheckSwitch_Response()
            {
                Header.SetName(CMDConfiguration_0_GetVersionCheckSwitch);
            }
        }

        // SetVersionCheckSwitch
        public class Configuration_0_SetVersionCheckSwitch_Request
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)] public byte VersionCheck;

            public Configuration_0_SetVersionCheckSwitch_Request()
            {
                Header.SetName(CMDConfiguration_0_SetVersionCheckSwitch);
            }
        }

        public class Configuration_0_SetVersionCheckSwitch_Response
        {
            /// <summary>
            /// The reply holds only the header, so nothing in it reports whether the new switch
            /// value was applied.
            /// </summary>
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_SetVersionCheckSwitch_Response()
            {
                Header.SetName(CMDConfiguration_0_SetVersionCheckSwitch);
            }
        }

        #endregion

        #region Configuration_0_SetHardwareConfiguration

        public class Configuration_0_SetHardwareConfiguration_Requset
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Hardware configuration is sent as a raw byte list with UInt32 as its
            /// EnumeratorLengthType, not as HardwareItem entries. The field has no initializer, so
            /// it is null until the caller assigns a list.
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(UInt32))]
            public List<Byte> HardwareConfiguration;
            public Configuration_0_SetHardwareConfiguration_Requset()
            {
                Header.SetName(CMDConfiguration_0_SetHardwareConfiguration);
            }
        }

        public class Configuration_0_SetHardwareConfiguration_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// One status byte from the reply; this class defines no codes for it.
            /// </summary>
            [ProtocolField(Order = 1)] public Byte ResCode;

        public Configuration_0_SetHardwareConfiguration_Response()
            {
                Header.SetName(CMDConfiguration_0_SetHardwareConfiguration);
            }
        }

        #endregion

        #region Configuration_0_HardwareConfigurationData 因为像之前的装置类型，状态的类型等都是写死的，所以客户端可以将之前的枚举信息更变为HardwareItem进行处理就行

        /// <summary>
        /// A two-byte pair: HardwareTypeID picks the hardware kind and ModuleID holds the code from
        /// the matching model enum. For a Basler camera the pair is HardwareType.Camera (1) and
        /// (byte)CameraModel.Basler (2).
        /// </summary>
        public class HardwareItem
        {
            [ProtocolField(Order = 0)]
            public HardwareType HardwareTypeID;

            /// <summary>
            /// A plain Byte rather than an enum because its meaning depends on HardwareTypeID.
            /// Storing a model enum needs a cast, and the value 1 can stand for MVS, Nidec or
            /// Normal depending on the kind.
            /// </summary>
            [ProtocolField(Order = 1)]
            public Byte ModuleID; // 具体类型对应的枚举
        }

        #endregion

        #region Configuration_0_SetDeviceSetting

        /// <summary>
        /// Same shape as the SetHardwareConfiguration request, a raw byte list with UInt32 as
        /// EnumeratorLengthType, but named with the SetDeviceSetting id (method 17) instead of
        /// method 0.
        /// </summary>
        public class Configuration_0_SetDeviceSetting_Requset
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// No initializer, so this list is null until the caller assigns one.
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(UInt32))]
            public List<Byte> HardwareConfiguration;

            public Configuration_0_SetDeviceSetting_Requset()
            {
                Header.SetName(CMDConfiguration_0_SetDeviceSetting);
            }
        }

        public class Configuration_0_SetDeviceSetting_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)] public Byte ResCode;

            public Configuration_0_SetDeviceSetting_Response()
            {
                Header.SetName(CMDConfiguration_0_SetDeviceSetting);
            }
        }

        #endregion

        #region Configuration_0_GetDeviceSetting

        public class Configuration_0_GetDeviceSetting_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Configuration_0_GetDeviceSetting_Requset()
            {
                Header.SetName(CMDConfiguration_0_GetDeviceSetting);
            }
        }

        /// <summary>
        /// ResCode comes before the data. StringValue is a List&lt;byte&gt;, not a String, so
        /// turning it into text is left to the caller, and no encoding is fixed in this class.
        /// </summary>
        public class Configuration_0_GetDeviceSetting_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public Byte ResCode;
            [ProtocolField(Order = 2, EnumeratorLengthType = typeof(uint))]
            public List<byte> StringValue;

            public Configuration_0_GetDeviceSetting_Response()
            {
                Header.SetName(CMDConfiguration_0_GetDeviceSetting);
            }
        }

        #endregion

        #region Configuration_0_GetHardwareConfiguration

        /// <summary>
        /// The request is header-only; the configuration comes back in the reply below.
        /// </summary>
        public class Configuration_0_GetHardwareConfiguration_Requset
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_GetHardwareConfiguration_Requset()
            {
                Header.SetName(CMDConfiguration_0_GetHardwareConfiguration);
            }
        }

        /// <summary>
        /// Same layout as the GetDeviceSetting reply, ResCode then a byte list with uint as
        /// EnumeratorLengthType, but headed with method 1 instead of 16.
        /// </summary>
        public class Configuration_0_GetHardwareConfiguration_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)] public Byte ResCode;
            [ProtocolField(Order = 2, EnumeratorLengthType = typeof(uint))]
            public List<byte> StringValue;

            public Configuration_0_GetHardwareConfiguration_Response()
            {
                Header.SetName(CMDConfiguration_0_GetHardwareConfiguration);
            }
        }

        #endregion

        #region Configuration_0_SetFluidicWorkflowConfiguration

        /// <summary>
        /// MethodID is one byte whose values are not enumerated in this class; the command uses
        /// method number 3.
        /// </summary>
        public class Configuration_0_SetFluidicWorkflowConfiguration_Requset
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)] public Byte MethodID;

            public Configuration_0_SetFluidicWorkflowConfiguration_Requset()
            {
                Header.SetName(CMDConfiguration_0_SetFluidicWorkflowConfiguration);
            }
        }

        public class Configuration_0_SetFluidicWorkflowConfiguration_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// The status here is the lowercase field result rather than ResCode, so callers must
            /// read it by this exact name.
            /// </summary>
            [ProtocolField(Order = 1)] public Byte result;

            public Configuration_0_SetFluidicWorkflowConfiguration_Response()
            {
                Header.SetName(CMDConfiguration_0_SetFluidicWorkflowConfiguration);
            }
        }

        #endregion

        #region Configuration_0_GetCommunicationInfoConfiguration

        /// <summary>
        /// A header-only request; the address and port come back in the reply.
        /// </summary>
        public class Configuration_0_GetCommunicationInfoConfiguration_Request
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_GetCommunicationInfoConfiguration_Request()
            {
                Header.SetName(CMDConfiguration_0_GetCommunicationInfoConfiguration);
            }
        }

        public class Configuration_0_GetCommunicationInfoConfiguration_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// The String.Empty initializer gives an unread reply an empty address instead of null.
            /// The string is paired with Byte as its EnumeratorLengthType, unlike the uint used on
            /// the SorterField strings.
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(Byte))] public String CytometryIp = String.Empty;
            /// <summary>
            /// UInt16, so the port covers 0 to 65535 and starts at 0.
            /// </summary>
            [ProtocolField(Order = 2)] public UInt16 CytometryPort = 0;

            public Configuration_0_GetCommunicationInfoConfiguration_Response()
            {
                Header.SetName(CMDConfiguration_0_GetCommunicationInfoConfiguration);
            }
        }

        #endregion

        #region Configuration_0_SetCommunicationInfoConfiguration

        public class Configuration_0_SetCommunicationInfoConfiguration_Request
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Unlike the reply, CytometryIp has no initializer here and stays null until the
            /// caller sets it.
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(Byte))] public String CytometryIp;
            [ProtocolField(Order = 2)] public UInt16 CytometryPort = 0;

            public Configuration_0_SetCommunicationInfoConfiguration_Request()
            {
                Header.SetName(CMDConfiguration_0_SetCommunicationInfoConfiguration);
            }
        }

        public class Configuration_0_SetCommunicationInfoConfiguration_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_SetCommunicationInfoConfiguration_Response()
            {
                Header.SetName(CMDConfiguration_0_SetCommunicationInfoConfiguration);
            }
        }

        #endregion

        #region Configuration_0_ReSetCommunicationInfoConfiguration

        /// <summary>
        /// The reset request and reply carry only headers. Unlike the historical-data and logging
        /// resets, this reply returns no address or port, so reading them back takes a
        /// GetCommunicationInfoConfiguration exchange.
        /// </summary>
        public class Configuration_0_ReSetCommunicationInfoConfiguration_Request
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_ReSetCommunicationInfoConfiguration_Request()
            {
                Header.SetName(CMDConfiguration_0_ResetCommunicationInfoConfiguration);
            }
        }

        public class Configuration_0_ReSetCommunicationInfoConfiguration_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_ReSetCommunicationInfoConfiguration_Response()
            {
                Header.SetName(CMDConfiguration_0_ResetCommunicationInfoConfiguration);
            }
        }

        #endregion

        #region Configuration_0_GetHistoricalDataConfiguration

        /// <summary>
        /// Header-only request; all settings come back in the reply.
        /// </summary>
        public class Configuration_0_GetHistoricalDataConfiguration_Request
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_GetHistoricalDataConfiguration_Request()
            {
                Header.SetName(CMDConfiguration_0_GetHistoricalDataConfiguration);
            }
        }

        /// <summary>
        /// The reply mirrors the Set request except at Order 3, where it carries a DateTime and the
        /// request sends the Byte IsOndemandMode. The two classes are therefore not
        /// interchangeable.
        /// </summary>
        public class Configuration_0_GetHistoricalDataConfiguration_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// IsRequire is a Byte flag that starts at 0, and RequireInterval is its companion
            /// value.
            /// </summary>
            [ProtocolField(Order = 1)] public Byte IsRequire = 0;
            [ProtocolField(Order = 2)] public UInt32 RequireInterval = 0;
            /// <summary>
            /// No initializer, so this stays default(DateTime) until filled.
            /// </summary>
            [ProtocolField(Order = 3)] public DateTime OndemandDateTime;
            [ProtocolField(Order = 4)] public UInt32 OndemandInterval = 0;
            [ProtocolField(Order = 5)] public UInt32 OndemandDuration = 0;

            public Configuration_0_GetHistoricalDataConfiguration_Response()
            {
                Header.SetName(CMDConfiguration_0_GetHistoricalDataConfiguration);
            }
        }

        #endregion

        #region Configuration_0_SetHistoricalDataConfiguration

        public class Configuration_0_SetHistoricalDataConfiguration_Request
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)] public Byte IsRequire = 0;
            [ProtocolField(Order = 2)] public UInt32 RequireInterval = 0;
            /// <summary>
            /// A Byte mode flag sits at the Order where the Get and Reset replies carry
            /// OndemandDateTime.
            /// </summary>
            [ProtocolField(Order = 3)] public Byte IsOndemandMode = 0;
            [ProtocolField(Order = 4)] public UInt32 OndemandInterval = 0;
            [ProtocolField(Order = 5)] public UInt32 OndemandDuration = 0;

            public Configuration_0_SetHistoricalDataConfiguration_Request()
            {
                Header.SetName(CMDConfiguration_0_SetHistoricalDataConfiguration);
            }
        }

        public class Configuration_0_SetHistoricalDataConfiguration_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_SetHistoricalDataConfiguration_Response()
            {
                Header.SetName(CMDConfiguration_0_SetHistoricalDataConfiguration);
            }
        }

        #endregion

        #region Configuration_0_ResetHistoricalDataConfiguration

        public class Configuration_0_ResetHistoricalDataConfiguration_Request
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_ResetHistoricalDataConfiguration_Request()
            {
                Header.SetName(CMDConfiguration_0_ResetHistoricalDataConfiguration);
            }
        }

        /// <summary>
        /// The reset reply returns the same five payload fields, in the same order and types, as
        /// the Get reply, so the caller's copy can be refreshed from it without another Get.
        /// </summary>
        public class Configuration_0_ResetHistoricalDataConfiguration_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)] public Byte IsRequire = 0;
            [ProtocolField(Order = 2)] public UInt32 RequireInterval = 0;
            [ProtocolField(Order = 3)] public DateTime OndemandDateTime;
            [ProtocolField(Order = 4)] public UInt32 OndemandInterval = 0;
            [ProtocolField(Order = 5)] public UInt32 OndemandDuration = 0;

            public Configuration_0_ResetHistoricalDataConfiguration_Response()
            {
                Header.SetName(CMDConfiguration_0_ResetHistoricalDataConfiguration);
            }
        }

        #endregion

        #region Configuration_0_GetLoggingLevelConfiguration

        /// <summary>
        /// A header-only request; the level arrives as one byte in the reply.
        /// </summary>
        public class Configuration_0_GetLoggingLevelConfiguration_Request
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_GetLoggingLevelConfiguration_Request()
            {
                Header.SetName(CMDConfiguration_0_GetLoggingLevelConfiguration);
            }
        }

        public class Configuration_0_GetLoggingLevelConfiguration_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// The logging level is a single byte starting at 0; this class does not list the level
            /// values.
            /// </summary>
            [ProtocolField(Order = 1)] public Byte LoggingLevel = 0;

            public Configuration_0_GetLoggingLevelConfiguration_Response()
            {
                Header.SetName(CMDConfiguration_0_GetLoggingLevelConfiguration);
            }
        }

        #endregion

        #region Configuration_0_SetLoggingLevelConfiguration

        public class Configuration_0_SetLoggingLevelConfiguration_Request
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)] public Byte LoggingLevel = 0;

            public Configuration_0_SetLoggingLevelConfiguration_Request()
            {
                Header.SetName(CMDConfiguration_0_SetLoggingLevelConfiguration);
            }
        }

        /// <summary>
        /// Only the header comes back, so the Set reply carries no echo of the level.
        /// </summary>
        public class Configuration_0_SetLoggingLevelConfiguration_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_SetLoggingLevelConfiguration_Response()
            {
                Header.SetName(CMDConfiguration_0_SetLoggingLevelConfiguration);
            }
        }

        #endregion

        #region Configuration_0_ResetLoggingLevelConfiguration

        public class Configuration_0_ResetLoggingLevelConfiguration_Request
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_ResetLoggingLevelConfiguration_Request()
            {
                Header.SetName(CMDConfiguration_0_ResetLoggingLevelConfiguration);
            }
        }

        public class Configuration_0_ResetLoggingLevelConfiguration_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Like the historical-data reset, this reset reply carries a payload, here the same
            /// LoggingLevel byte as the Get reply.
            /// </summary>
            [ProtocolField(Order = 1)] public Byte LoggingLevel = 0;

            public Configuration_0_ResetLoggingLevelConfiguration_Response()
            {
                Header.SetName(CMDConfiguration_0_ResetLoggingLevelConfiguration);
            }
        }

        #endregion

        #region Configuration_0_GetIntelliSortSetting

        /// <summary>
        /// [Serializable] lets .NET serializers that honour the attribute handle this class. Every
        /// field is a primitive value type, so an instance holds no references to other objects.
        /// </summary>
        [Serializable]
        public class IntelliSortSetting
        {
            [ProtocolField(Order = 0)]
            public float ImagePara; //极端事件分选参数σXY（Image）參數: Float (0.5f ~ 2.0f)	設置默認值 1.2f

            [ProtocolField(Order = 1)]
            public float ThresholdPara; //极端事件分选参数T阈值（Threshold）參數: Float (1.0f ~ 10.0f)	設置默認值 4.0f

            [ProtocolField(Order = 2)]
            public int SymmetryDrops; //双侧檢連續液滴數量（相識液滴數量）（PAService）參數: Int (1 ~ 10)	設置默認值 2

            [ProtocolField(Order = 3)]
            public float SymmetryThreshold; //双侧檢對稱性超參數（相似液滴超參數）（PAService）參數: Float (0.1f ~ 1.0f)	設置默認值 0.5f

            [ProtocolField(Order = 4)]
            public byte LedWidth; //	侧向光LED像素寬度	參數: Uchar (10 ~ 80)	設置默認值 50

            /// <summary>
            /// The fields from here on have no stated range. DropCenterCol is a signed int, while
            /// ImageHeight and ImageWidth are uint.
            /// </summary>
            [ProtocolField(Order = 5)]
            public int DropCenterCol;

            [ProtocolField(Order = 6)]
            public float T2Parameter;

            [ProtocolField(Order = 7)]
            public uint ImageHeight;

            [ProtocolField(Order = 8)]
            public uint ImageWidth;

            /// <summary>
            /// Leaves every field at zero. That is below the stated minimum for ImagePara,
            /// ThresholdPara, SymmetryDrops, SymmetryThreshold and LedWidth, so a fresh instance
            /// holds out-of-range values until filled.
            /// </summary>
            public IntelliSortSetting()
            {
            }

            /// <summary>
            /// Copies all nine fields one by one, in a different order from their Order numbers.
            /// All fields are value types, so the copy shares nothing with the source. A field
            /// added to the class must be added here too, or copies leave it at zero. A null
            /// setting throws NullReferenceException at the first read.
            /// </summary>
            public IntelliSortSetting(IntelliSortSetting setting)
            {
                DropCenterCol = setting.DropCenterCol;
                ImagePara = setting.ImagePara;
                ThresholdPara = setting.ThresholdPara;
                SymmetryDrops = setting.SymmetryDrops;
                SymmetryThreshold = setting.SymmetryThreshold;
                LedWidth = setting.LedWidth;
                T2Parameter = setting.T2Parameter;
                ImageHeight = setting.ImageHeight;
                ImageWidth = setting.ImageWidth;
            }
        }

        #region Configuration_0_GetIntelliSortSetting

        // GetIntelliSortSetting
        public class Configuration_0_GetIntelliSortSetting_Requset
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_GetIntelliSortSetting_Requset()
            {
                Header.SetName(CMDConfiguration_0_GetIntelliSortSetting);
            }
        }

        public class Configuration_0_GetIntelliSortSetting_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Setting starts as a zeroed instance, so it is never null. IsSuccess follows at Order
            /// 2, making it the last field of the reply.
            /// </summary>
            [ProtocolField(Order = 1)] public IntelliSortSetting Setting = new IntelliSortSetting();
            [ProtocolField(Order = 2)] public Byte IsSuccess = 0;

            public Configuration_0_GetIntelliSortSetting_Response()
            {
                Header.SetName(CMDConfiguration_0_GetIntelliSortSetting);
            }
        }

        #endregion

        #region Configuration_0_SetIntelliSortSetting

        public class Configuration_0_SetIntelliSortSetting_Requset
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// The pre-created Setting can be filled in place, or replaced with new
            /// IntelliSortSetting(existing) to send a copy that later edits to existing do not
            /// touch.
            /// </summary>
            [ProtocolField(Order = 1)] public IntelliSortSetting Setting = new IntelliSortSetting();

            public Configuration_0_SetIntelliSortSetting_Requset()
            {
                Header.SetName(CMDConfiguration_0_SetIntelliSortSetting);
            }
        }

        public class Configuration_0_SetIntelliSortSetting_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_SetIntelliSortSetting_Response()
            {
                Header.SetName(CMDConfiguration_0_SetIntelliSortSetting);
            }
        }

        #endregion

        #region Configuration_0_ResetIntelliSortSetting

        // ResetIntelliSortSetting
        public class Configuration_0_ResetIntelliSortSetting_Requset
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_ResetIntelliSortSetting_Requset()
            {
                Header.SetName(CMDConfiguration_0_ResetIntelliSortSetting);
            }
        }

        public class Configuration_0_ResetIntelliSortSetting_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// The reset reply carries a full IntelliSortSetting but, unlike the Get reply, no
            /// IsSuccess byte.
            /// </summary>
            [ProtocolField(Order = 1)] public IntelliSortSetting Setting = new IntelliSortSetting();

            public Configuration_0_ResetIntelliSortSetting_Response()
            {
                Header.SetName(CMDConfiguration_0_ResetIntelliSortSetting);
            }
        }

        #endregion

        #endregion

        #region Configuration_0_GetCameraExposure

        /// <summary>
        /// A header-only request for method 22.
        /// </summary>
        public class Configuration_0_GetCameraExposure_Requset
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_GetCameraExposure_Requset()
            {
                Header.SetName(CMDConfiguration_0_GetCameraExposure);
            }
        }

        public class Configuration_0_GetCameraExposure_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Two Single exposure values come first, then an IsSuccess byte that starts at 0.
            /// </summary>
            [ProtocolField(Order = 1)] public Single Exposure_Monitor_us;
            [ProtocolField(Order = 2)] public Single Exposure_LaserPos_us;
            [ProtocolField(Order = 3)] public Byte IsSuccess = 0;

            public Configuration_0_GetCameraExposure_Response()
            {
                Header.SetName(CMDConfiguration_0_GetCameraExposure);
            }
        }

        #endregion

        #region Configuration_0_SetCommunicationLogSwitch

        public class Configuration_0_SetCommunicationLogSwitch_Requset
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// This switch is a Boolean that starts false, where the version-check switch uses a
            /// Byte.
            /// </summary>
            [ProtocolField(Order = 1)] public Boolean Enable = false;

            public Configuration_0_SetCommunicationLogSwitch_Requset()
            {
                Header.SetName(CMDConfiguration_0_SetCommunicationLogSwitch);
            }
        }

        public class Configuration_0_SetCommunicationLogSwitch_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_SetCommunicationLogSwitch_Response()
            {
                Header.SetName(CMDConfiguration_0_SetCommunicationLogSwitch);
            }
        }

        #endregion

        #region Configuration_0_GetCommunicationLogSwitch

        public class Configuration_0_GetCommunicationLogSwitch_Requset
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_GetCommunicationLogSwitch_Requset()
            {
                Header.SetName(CMDConfiguration_0_GetCommunicationLogSwitch);
            }
        }

        public class Configuration_0_GetCommunicationLogSwitch_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Returns the switch as the same Boolean the Set request sends.
            /// </summary>
            [ProtocolField(Order = 1)] public Boolean Enable = false;

            public Configuration_0_GetCommunicationLogSwitch_Response()
            {
                Header.SetName(CMDConfiguration_0_GetCommunicationLogSwitch);
            }
        }

        #endregion

        #region Configuration_0_GetFieldConfig

        /// <summary>
        /// A header-only request; the field list comes back in the reply.
        /// </summary>
        public class Configuration_0_GetFieldConfig_Request
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_GetFieldConfig_Request()
            {
                Header.SetName(CMDConfiguration_0_GetFieldConfig);
            }
        }

        /// <summary>
        /// One field definition. FieldName, EN and FieldGroupName each have uint as
        /// EnumeratorLengthType, while FieldId is UInt16 and FieldGroupId a Byte.
        /// </summary>
        public class SorterField
        {
            [ProtocolField(Order = 0)] public UInt16 FieldId;
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(uint))] public String FieldName;
            /// <summary>
            /// RestoreCycle is a signed Int32, while UpdateFieldStoreTime sends NewRestoreTime as
            /// UInt32. Values above 2147483647 fit NewRestoreTime but not this field.
            /// </summary>
            [ProtocolField(Order = 2)] public Int32 RestoreCycle;
            [ProtocolField(Order = 3)] public Byte Status;
            [ProtocolField(Order = 4, EnumeratorLengthType = typeof(uint))] public String EN;
            [ProtocolField(Order = 5)] public Byte FieldGroupId;
            [ProtocolField(Order = 6, EnumeratorLengthType = typeof(uint))] public String FieldGroupName;
        }

        public class Configuration_0_GetFieldConfig_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// The list starts empty rather than null. It is paired with byte as its
            /// EnumeratorLengthType, narrower than the uint given for the strings inside each
            /// SorterField.
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public List<SorterField> SorterFields = new List<SorterField>();

            public Configuration_0_GetFieldConfig_Response()
            {
                Header.SetName(CMDConfiguration_0_GetFieldConfig);
            }
        }

        #endregion

        #region Configuration_0_GetFieldDisplayInUI

        public class Configuration_0_GetFieldDisplayInUI_Request
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_GetFieldDisplayInUI_Request()
            {
                Header.SetName(CMDConfiguration_0_GetFieldDisplayInUI);
            }
        }

        /// <summary>
        /// A reduced field set: RestoreCycle and Status are absent, and the members come in a
        /// different order, with FieldName last and En spelled with a lowercase n. Code that
        /// handles both types cannot copy them by position.
        /// </summary>
        public class SorterUIField
        {
            [ProtocolField(Order = 0)] public UInt16 FieldId;
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(UInt32))] public String En;
            [ProtocolField(Order = 2)] public Byte FieldGroupId;
            [ProtocolField(Order = 3, EnumeratorLengthType = typeof(UInt32))] public String FieldGroupName;
            [ProtocolField(Order = 4, EnumeratorLengthType = typeof(UInt32))] public String FieldName;
        }

        public class Configuration_0_GetFieldDisplayInUI_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Starts empty, with byte as its EnumeratorLengthType, the same as the GetFieldConfig
            /// reply list.
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public List<SorterUIField> SorterFields = new List<SorterUIField>();

            public Configuration_0_GetFieldDisplayInUI_Response()
            {
                Header.SetName(CMDConfiguration_0_GetFieldDisplayInUI);
            }
        }

        #endregion

        #region Configuration_0_UpdateFieldStoreTime

        public class Configuration_0_UpdateFieldStoreTime_Request
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// FieldId is UInt16, the same type as SorterField.FieldId, so an id read from
            /// GetFieldConfig can be passed in without conversion.
            /// </summary>
            [ProtocolField(Order = 1)] public UInt16 FieldId;
            [ProtocolField(Order = 2)] public UInt32 NewRestoreTime;

            public Configuration_0_UpdateFieldStoreTime_Request()
            {
                Header.SetName(CMDConfiguration_0_UpdateFieldStoreTime);
            }
        }

        public class Configuration_0_UpdateFieldStoreTime_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// A Boolean outcome; other replies here report status through Byte fields such as
            /// IsSuccess, ResCode or result.
            /// </summary>
            [ProtocolField(Order = 1)] public Boolean IsUpdateSuccess;

            public Configuration_0_UpdateFieldStoreTime_Response()
            {
                Header.SetName(CMDConfiguration_0_UpdateFieldStoreTime);
            }
        }

        #endregion

        #region Configuration_0_SetErrorBypassSettings

        public class Configuration_0_SetErrorBypassSetting_Requset
        {
            /// <summary>
            /// The header is followed by P0 as UInt32 and P1 as UInt16; this class gives no bit
            /// layout for either.
            /// </summary>
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 特征位，保留8个字节传过来
            /// </summary>
            [ProtocolField(Order = 1)] public UInt32 P0;

            /// <summary>
            /// 特征位，保留2个字节传入
            /// </summary>
            [ProtocolField(Order = 2)] public UInt16 P1;

            public Configuration_0_SetErrorBypassSetting_Requset()
            {
                Header.SetName(CMDConfiguration_0_SetErrorBypassSetting);
            }
        }

        // Configuration_0_SetErrorBypassSetting_Response
        public class Configuration_0_SetErrorBypassSetting_Response
        {
            /// <summary>
            /// Only the header comes back, so the reply does not echo the bypass values that were
            /// set.
            /// </summary>
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_SetErrorBypassSetting_Response()
            {
                Header.SetName(CMDConfiguration_0_SetErrorBypassSetting);
            }
        }

        #endregion

        #region Configuration_0_GetErrorBypassSettings

        public class Configuration_0_GetErrorBypassSetting_Requset
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_GetErrorBypassSetting_Requset()
            {
                Header.SetName(CMDConfiguration_0_GetErrorBypassSetting);
            }
        }

        /// <summary>
        /// 特征位，保留8个字节传过来
        /// </summary>
        public class Configuration_0_GetErrorBypassSetting_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// P0 and P1 come back in the same types and order that the Set request sends, so
            /// values read here can be written back unchanged.
            /// </summary>
            [ProtocolField(Order = 1)] public UInt32 P0;
            [ProtocolField(Order = 2)] public UInt16 P1;

            public Configuration_0_GetErrorBypassSetting_Response()
            {
                Header.SetName(CMDConfiguration_0_GetErrorBypassSetting);
            }
        }

        #endregion

        #region Configuration_0_SetCommunicationLogSettings

        public class Configuration_0_SetCommunicationLogSettings_Request
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 是否显示上下位机通讯日志
            /// </summary>
            [ProtocolField(Order = 1)] public UInt32 ShowLogSettings;

            /// <summary>
            /// ShowLogSettings is a whole UInt32, unlike the Boolean Enable of
            /// SetCommunicationLogSwitch, which is a separate command (method 18 against 28).
            /// </summary>
            public Configuration_0_SetCommunicationLogSettings_Request()
            {
                Header.SetName(CMDConfiguration_0_SetCommunicationLogSettings);
            }
        }

        public class Configuration_0_SetCommunicationLogSettings_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            
            public Configuration_0_SetCommunicationLogSettings_Response()
            {
                Header.SetName(CMDConfiguration_0_SetCommunicationLogSettings);
            }
        }

        #endregion

        #region Configuration_0_SaveOperateLog

        public class Configuration_0_SaveOperateLog_Requset
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// OperateID is Int32, so the EnumOperateID values 0 to 11 fit after an (int) cast.
            /// UserID is also Int32.
            /// </summary>
            [ProtocolField(Order = 1)] public Int32 OperateID;
            [ProtocolField(Order = 2)] public Int32 UserID;
            /// <summary>
            /// Old and new values are both Strings with uint as EnumeratorLengthType, so float or
            /// int settings have to be turned into text before the request is filled.
            /// </summary>
            [ProtocolField(Order = 3, EnumeratorLengthType = typeof(uint))] public String OldValue;
            [ProtocolField(Order = 4, EnumeratorLengthType = typeof(uint))] public String NewValue;

            public Configuration_0_SaveOperateLog_Requset()
            {
                Header.SetName(CMDConfiguration_0_SaveOperateLog);
            }
        }

        public class Configuration_0_SaveOperateLog_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Only the header comes back, so the reply does not say whether the log entry was
            /// stored.
            /// </summary>
            public Configuration_0_SaveOperateLog_Response()
            {
                Header.SetName(CMDConfiguration_0_SaveOperateLog);
            }
        }

        #endregion

        #region Configuration_0_SetUserBypassSettings

        public class Configuration_0_SetUserBypassSetting_Requset
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// A 16-bit mask, so it holds flag bits 0 to 15 only.
            /// </summary>
            [ProtocolField(Order = 1)] public UInt16 BypassItems;

            public Configuration_0_SetUserBypassSetting_Requset()
            {
                Header.SetName(CMDConfiguration_0_SetUserBypassSetting);
            }
        }

        public class Configuration_0_SetUserBypassSetting_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_SetUserBypassSetting_Response()
            {
                Header.SetName(CMDConfiguration_0_SetUserBypassSetting);
            }
        }

        #endregion

        #region Configuration_0_GetUserBypassSettings

        public class Configuration_0_GetUserBypassSetting_Requset
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();

            public Configuration_0_GetUserBypassSetting_Requset()
            {
                Header.SetName(CMDConfiguration_0_GetUserBypassSetting);
            }
        }

        public class Configuration_0_GetUserBypassSetting_Response
        {
            [ProtocolField(Order = 0)] public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Returns the mask in the same UInt16 shape the Set request sends, so a read value can
            /// be written back unchanged.
            /// </summary>
            [ProtocolField(Order = 1)] public UInt16 BypassItems;

            public Configuration_0_GetUserBypassSetting_Response()
            {
                Header.SetName(CMDConfiguration_0_GetUserBypassSetting);
            }
        }

        #endregion
    }
}
