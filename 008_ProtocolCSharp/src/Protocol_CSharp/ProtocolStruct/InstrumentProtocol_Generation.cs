/*
 * Defines the instrument command set for this protocol layer. Each command gets a static 32-bit ID
 * from ProtocolUtility.GetCommandId, built from three parts: the COMMANDCLASS byte, the constant
 * 1, and a per-command byte taken from the private Method_1_Instrument enum. Each request or
 * response is a nested class whose constructor stamps that ID into its MsgHeader through SetName.
 * Fields carry ProtocolField Order values, with the header at 0 and any payload numbered from 1
 * upward. The PollingCmd response wraps the shared CmdExecuteResult and CmdExecuteState types to
 * report another command's state and error codes. A nested constructor reads the outer static IDs,
 * so the runtime initializes InstrumentProtocol's static fields before any message object gets its
 * ID.
 */
using System;
using System.Collections.Generic;


using Protocol_CSharp.ProtocolStruct.ErrorCode;

namespace Protocol_CSharp.ProtocolStruct
{
    /****  协议定义类  ****/
    public class InstrumentProtocol
    {
        /// <summary>
        /// Class identifier shared by every command ID below. It is a compile-time constant, so the
        /// static initializers that cast it to byte never depend on the order in which the fields
        /// are declared.
        /// </summary>
        private const Protocol_ClassID COMMANDCLASS = Protocol_ClassID.CInstrument;
        /// <summary>
        /// Public constructor with an empty body. Every ID here is static and every message is a
        /// nested type, so an instance of InstrumentProtocol holds no state of its own.
        /// </summary>
        public InstrumentProtocol()
        {
        }

        /// <summary>
        /// Each ID is computed once, when InstrumentProtocol's static fields are first initialized.
        /// GetCommandId gets the class byte, the constant 1 that matches the _1_ in every name, and
        /// the Method_1_Instrument value cast to byte; for StartUp that method byte is 1. The
        /// fields are public static and not readonly, so each message constructor reads whatever
        /// value the field holds at the moment it runs.
        /// </summary>
        public static uint CMDInstrument_1_StartUp = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.StartUp);
        /// <summary>
        /// Method byte 2. Its request names a second command through a 16-bit MessageID, and its
        /// response reports that command's state.
        /// </summary>
        public static uint CMDInstrument_1_PollingCmd = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.PollingCmd);
        /// <summary>
        /// Method byte 3. No enum member has the value 4, so StopStartUp below takes 5.
        /// </summary>
        public static uint CMDInstrument_1_GetMasterVersion = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.GetMasterVersion);
        public static uint CMDInstrument_1_StopStartUp = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.StopStartUp);
        /// <summary>
        /// Method byte 6. The Instrument_1_ShutDown pair uses this ID even though their class names
        /// drop the word Begin.
        /// </summary>
        public static uint CMDInstrument_1_BeginShutDown = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.BeginShutDown);
        /// <summary>
        /// Method byte 7. No enum member has the value 8, so SetFAPDTestMode takes 9.
        /// </summary>
        public static uint CMDInstrument_1_PowerOn = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.PowerOn);
        public static uint CMDInstrument_1_SetFAPDTestMode = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.SetFAPDTestMode);
        /// <summary>
        /// Method byte 53, listed here out of numeric order. Position in this list has no effect,
        /// because each initializer depends only on the constant and its own enum member.
        /// </summary>
        public static uint CMDInstrument_1_NotifyQCState = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.NotifyQCState);
        /// <summary>
        /// Method byte 52, again declared out of numeric order, like the NotifyQCState ID above it.
        /// </summary>
        public static uint CMDInstrument_1_GetRelevantInfoForTestPattern = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.GetRelevantInfoForTestPattern);
        /// <summary>
        /// Method byte 10, the read-back partner of SetFAPDTestMode's byte 9.
        /// </summary>
        public static uint CMDInstrument_1_GetFAPDTestMode = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.GetFAPDTestMode);
        /// <summary>
        /// Method byte 11. Its request class sets SortMode to 0 in its constructor.
        /// </summary>
        public static uint CMDInstrument_1_SetSortMode = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.SetSortMode);
        /// <summary>
        /// Method byte 12. The response for this ID holds fourteen version strings.
        /// </summary>
        public static uint CMDInstrument_1_GetInstrumentVersion = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.GetInstrumentVersion);
        /// <summary>
        /// Method byte 13. The matching get command below uses 14.
        /// </summary>
        public static uint CMDInstrument_1_SetDevMode = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.SetDevMode);
        public static uint CMDInstrument_1_GetDevMode = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.GetDevMode);
        /// <summary>
        /// Method byte 15. This is a separate ID from StopStartUp's byte 5.
        /// </summary>
        public static uint CMDInstrument_1_StopShutDown = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.StopShutDown);
        /// <summary>
        /// Method byte 17, declared before ReadyToStandby even though that one has the lower value
        /// 16.
        /// </summary>
        public static uint CMDInstrument_1_StandbyToReady = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.StandbyToReady);
        public static uint CMDInstrument_1_ReadyToStandby = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.ReadyToStandby);
        /// <summary>
        /// Method bytes 18 and 19 belong to this get/set model pair, and 20 and 21 to the
        /// serial-number pair that follows.
        /// </summary>
        public static uint CMDInstrument_1_GetInstrumentModel = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.GetInstrumentModel);
        public static uint CMDInstrument_1_SetInstrumentModel = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.SetInstrumentModel);
        public static uint CMDInstrument_1_GetSerialNumber = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.GetSerialNumber);
        public static uint CMDInstrument_1_SetSerialNumber = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.SetSerialNumber);
        /// <summary>
        /// Method byte 22, one below PowerOff's 23. The two IDs are independent, and neither is
        /// derived from the other.
        /// </summary>
        public static uint CMDInstrument_1_PreparePowerOff = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.PreparePowerOff);
        public static uint CMDInstrument_1_PowerOff = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.PowerOff);
        /// <summary>
        /// Method bytes 24 to 27 run consecutively through BeginPrime, BeginDebubble,
        /// BeginBackflush and BeginFlowCellClean.
        /// </summary>
        public static uint CMDInstrument_1_BeginPrime = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.BeginPrime);
        public static uint CMDInstrument_1_BeginDebubble = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.BeginDebubble);
        public static uint CMDInstrument_1_BeginBackflush = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.BeginBackflush);
        public static uint CMDInstrument_1_BeginFlowCellClean = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.BeginFlowCellClean);
        /// <summary>
        /// Method bytes 28 to 34 cover the aseptic clean series, from PrepareAsepticClean through
        /// CancelAsepticClean.
        /// </summary>
        public static uint CMDInstrument_1_PrepareAsepticClean = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.PrepareAsepticClean);
        public static uint CMDInstrument_1_StartBleachPerfusing = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.StartBleachPerfusing);
        public static uint CMDInstrument_1_StartDIWaterPerfusing = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.StartDIWaterPerfusing);
        public static uint CMDInstrument_1_StartEthanolPerfusing = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.StartEthanolPerfusing);
        public static uint CMDInstrument_1_PerfusingSheathtoTubing = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.PerfusingSheathtoTubing);
        public static uint CMDInstrument_1_StartPBSSheathPerfusing = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.StartPBSSheathPerfusing);
        public static uint CMDInstrument_1_CancelAsepticClean = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.CancelAsepticClean);
        /// <summary>
        /// Method byte 35. The classes that carry this ID are named with the same CMD prefix as the
        /// static fields.
        /// </summary>
        public static uint CMDInstrument_1_SetDeviceToRestore = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.SetDeviceToRestore);
        /// <summary>
        /// Method byte 36. No enum member has the value 37, so the next ID takes 38.
        /// </summary>
        public static uint CMDInstrument_1_SetTubeSortPosition = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.SetTubeSortPosition);
        /// <summary>
        /// Method bytes 38 and 39 tell the two FlowCellCleanPostprocess variants apart; their
        /// messages are otherwise identical header-only types.
        /// </summary>
        public static uint CMDInstrument_1_FlowCellCleanPostprocessWithShutdown = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.FlowCellCleanPostprocessWithShutdown);
        public static uint CMDInstrument_1_FlowCellCleanPostprocessWithoutShutdown = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.FlowCellCleanPostprocessWithoutShutdown);
        public static uint CMDInstrument_1_CancelFlowCellClean = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.CancelFlowCellClean);
        /// <summary>
        /// Method byte 41. The dongle get/set pair follows at 42 and 43.
        /// </summary>
        public static uint CMDInstrument_1_StartLongTermShutdown = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.StartLongTermShutdown);
        public static uint CMDInstrument_1_GetDongleID = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.GetDongleID);
        public static uint CMDInstrument_1_SetDongleID = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.SetDongleID);
        /// <summary>
        /// Method byte 44.
        /// </summary>
        public static uint CMDInstrument_1_SampleDown = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.SampleDown);
        /// <summary>
        /// Method byte 45.
        /// </summary>
        public static uint CMDInstrument_1_GetMustangVersion = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.GetMustangVersion);
        /// <summary>
        /// Method byte 47.
        /// </summary>
        public static uint CMDInstrument_1_SetInterLockOpenedFlag = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.SetInterLockOpenedFlag);
        /// <summary>
        /// Method byte 49.
        /// </summary>
        public static uint CMDInstrument_1_FirmwareUpgradeStatus = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.FirmwareUpgradeStatus);
        /// <summary>
        /// Method byte 51.
        /// </summary>
        public static uint CMDInstrument_1_CytExpertStatus = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.CytExpertStatus);
        /// <summary>
        /// Method bytes 54 to 57 run in sequence through the clean-before-empty, empty and
        /// cancel-empty commands.
        /// </summary>
        public static uint CMDInstrument_1_CleanFluidicBeforeEmpty = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.CleanFluidicBeforeEmpty);
        public static uint CMDInstrument_1_EmptySheathPath = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.EmptySheathPath);
        public static uint CMDInstrument_1_EmptyFluidicSystem = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.EmptyFluidicSystem);
        public static uint CMDInstrument_1_CancelEmptyFluidicSystem = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.CancelEmptyFluidicSystem);
        /// <summary>
        /// Method byte 59. The set ID on the next line is 58, so the get/set order here is the
        /// reverse of the numeric order.
        /// </summary>
        public static uint CMDInstrument_1_GetAllowExecuteManualDropDelayFlag = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.GetAllowExecuteManualDropDelayFlag);
        public static uint CMDInstrument_1_SetAllowExecuteManualDropDelayFlag = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.SetAllowExecuteManualDropDelayFlag);
        /// <summary>
        /// Method byte 60.
        /// </summary>
        public static uint CMDInstrument_1_StartCleaningAfterLongTermShutdown = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.StartCleaningAfterLongTermShutdown);
        /// <summary>
        /// Method byte 61.
        /// </summary>
        public static uint CMDInstrument_1_GetInstrumentMacAddress = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.GetInstrumentMacAddress);
        /// <summary>
        /// Method byte 62.
        /// </summary>
        public static uint CMDInstrument_1_GetSOMSerialNumber = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.GetSOMSerialNumber);
        /// <summary>
        /// Method byte 63.
        /// </summary>
        public static uint CMDInstrument_1_ResetCyclone = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.ResetCyclone);
        /// <summary>
        /// Method byte 64, the highest value in use. All method values fall between 1 and 64, so
        /// the byte cast never drops bits.
        /// </summary>
        public static uint CMDInstrument_1_GetPartitionCheckResult = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_Instrument.GetPartitionCheckResult);
        /// <summary>
        /// Private, so code outside InstrumentProtocol sees only the derived command IDs and never
        /// these raw numbers. Each value is the per-command byte passed to GetCommandId. Values
        /// must stay below 256 because every use casts them to byte. Changing a value changes the
        /// ID stamped into both the request and the response header for that command, since both
        /// read the same static field.
        /// </summary>
        private enum Method_1_Instrument
        {
            /// <summary>
            /// 启动Wkstation
            /// </summary>
            StartUp = 1,
            /// <summary>
            /// 轮询查询指令是否执行成功
            /// </summary>
            PollingCmd = 2,
            /// <summary>
            /// 获取master，ni执行接口
            /// </summary>
            GetMasterVersion = 3,
            /// <summary>
            /// 停止启动Wkstation
            /// </summary>
            StopStartUp = 5,
            /// <summary>
            /// 发起关机指令
            /// </summary>
            BeginShutDown = 6,
            /// <summary>
            /// 上电
            /// </summary>
            PowerOn = 7,
            /// <summary>
            /// 设置仪器测试模式
            /// </summary>
            SetFAPDTestMode = 9,
            /// <summary>
            /// 获取仪器测试模式
            /// </summary>
            GetFAPDTestMode = 10,
            /// <summary>
            /// 设置Intellisort模式
            /// </summary>
            SetSortMode = 11,
            /// <summary>
            /// 获取仪器版本号
            /// </summary>
            GetInstrumentVersion = 12,
            /// <summary>
            /// 设置仪器模式
            /// </summary>
            SetDevMode = 13,
            /// <summary>
            /// 获取仪器模式
            /// </summary>
            GetDevMode = 14,
            /// <summary>
            /// 停止关机指令
            /// </summary>
            StopShutDown = 15,
            /// <summary>
            /// 从ready转到standby
            /// </summary>
            ReadyToStandby = 16,
            /// <summary>
            /// 从standby转到ready
            /// </summary>
            StandbyToReady = 17,
            /// <summary>
            /// 获取仪器型号
            /// </summary>
            GetInstrumentModel = 18,
            /// <summary>
            /// 设置仪器型号
            /// </summary>
            SetInstrumentModel = 19,
            /// <summary>
            /// 获取仪器序列号
            /// </summary>
            GetSerialNumber = 20,
            /// <summary>
            /// 设置仪器序列号
            /// </summary>
            SetSerialNumber = 21,
            /// <summary>
            /// 准备关机
            /// </summary>
            PreparePowerOff = 22,
            /// <summary>
            /// 执行关闭仪器电源
            /// </summary>
            PowerOff = 23,
            /// <summary>
            /// Prime流路操作
            /// </summary>
            BeginPrime = 24,
            /// <summary>
            /// Debubble流路操作
            /// </summary>
            BeginDebubble = 25,
            /// <summary>
            /// BeginBackflush流路操作
            /// </summary>
            BeginBackflush = 26,
            /// <summary>
            /// 流路清洗
            /// </summary>
            BeginFlowCellClean = 27,
            /// <summary>
            /// 准备流路无菌清洗
            /// </summary>
            PrepareAsepticClean = 28,
            /// <summary>
            /// 灌注漂白液
            /// </summary>
            StartBleachPerfusing = 29,
            /// <summary>
            /// 灌注DI水
            /// </summary>
            StartDIWaterPerfusing = 30,
            /// <summary>
            /// 灌注乙醇
            /// </summary>
            StartEthanolPerfusing = 31,
            /// <summary>
            /// 清洗sheath到tubing换管区间
            /// </summary>
            PerfusingSheathtoTubing = 32,
            /// <summary>
            /// 灌注PBSSheath
            /// </summary>
            StartPBSSheathPerfusing = 33,
            /// <summary>
            /// 取消无菌清洗
            /// </summary>
            CancelAsepticClean = 34,
            /// <summary>
            /// 将仪器恢复至上一状态
            /// </summary>
            SetDeviceToRestore = 35,
            /// <summary>
            /// 设置Tube清洗位置
            /// </summary>
            SetTubeSortPosition = 36,
            /// <summary>
            /// Flowcell清洗后处理（上机端需关机）
            /// </summary>
            FlowCellCleanPostprocessWithShutdown = 38,
            /// <summary>
            /// Flowcell清洗后处理（上机端无需关机）
            /// </summary>
            FlowCellCleanPostprocessWithoutShutdown = 39,
            /// <summary>
            /// 取消流路清洗
            /// </summary>
            CancelFlowCellClean = 40,
            /// <summary>
            /// 开始长期关机指令
            /// </summary>
            StartLongTermShutdown = 41,
            /// <summary>
            /// Get Dongle ID
            /// </summary>
            GetDongleID = 42,
            /// <summary>
            /// Set Dongle ID
            /// </summary>
            SetDongleID = 43,
            /// <summary>
            /// 开始采样
            /// </summary>
            SampleDown = 44,
            /// <summary>
            /// 获取Mustang板卡软件版本
            /// </summary>
            GetMustangVersion = 45,
            /// <summary>
            /// 设置Master级别调试日志
            /// </summary>
            SetMasterLogLevel = 46,
            /// <summary>
            /// 通知Master光路箱被打开过
            /// </summary>
            SetInterLockOpenedFlag = 47,
            /// <summary>
            /// 开启诊断模式
            /// </summary>
            EnterDiagnosticMode = 48,
            /// <summary>
            /// 查询固件升级状态
            /// </summary>
            FirmwareUpgradeStatus = 49,
            /// <summary>
            /// 读取Mustang板卡CPU温度
            /// </summary>
            GetSOMBoardCPUTemperature = 50,
            /// <summary>
            /// 通知Master cytexpert准备就绪
            /// </summary>
            CytExpertStatus = 51,
            /// <summary>
            /// 获取TestPattern所需的各模块状态
            /// </summary>
            GetRelevantInfoForTestPattern = 52,
            /// <summary>
            /// 通知Master QC模式状态
            /// </summary>
            NotifyQCState = 53,
            /// <summary>
            /// 清洗SHEATH、TUBE、FLOWCELL流路，为清空（排空）做准备
            /// </summary>
            CleanFluidicBeforeEmpty = 54,
            /// <summary>
            /// 清空鞘液流路
            /// </summary>
            EmptySheathPath = 55,
            /// <summary>
            /// 清空整个流路
            /// </summary>
            EmptyFluidicSystem = 56,
            /// <summary>
            /// 取消清空流路
            /// </summary>
            CancelEmptyFluidicSystem = 57,
            /// <summary>
            /// 设置是否允许手动执行掉滴延时操作
            /// </summary>
            SetAllowExecuteManualDropDelayFlag = 58,
            /// <summary>
            /// 获取是否允许手动执行掉滴延时操作
            /// </summary>
            GetAllowExecuteManualDropDelayFlag = 59,
            /// <summary>
            /// 长时间关闭后开机进入Ready起的长按钮时间提示（启动清洗）
            /// </summary>
            StartCleaningAfterLongTermShutdown = 60,
            /// <summary>
            /// 获取仪器MAC地址
            /// </summary>
            GetInstrumentMacAddress = 61,
            /// <summary>
            /// 获取SOM板序列号
            /// </summary>
            GetSOMSerialNumber = 62,
            /// <summary>
            /// Reset Cyclone
            /// </summary>
            ResetCyclone = 63,
            /// <summary>
            /// 获取上下分区的校验结果，文件存在的话进行签名验证
            /// </summary>
            GetPartitionCheckResult = 64,
        }

        /* 执行结果状态 */
        public enum CmdExecuteState : byte
        {
            /// <summary>
            /// 执行中
            /// </summary>
            Executing = 0x01,
            /// <summary>
            /// 执行成功
            /// </summary>
            Ok = 0x02,
            /// <summary>
            /// 执行出错
            /// </summary>
            Error = 0x03,
            /// <summary>
            /// 命令被取消
            /// </summary>
            Cancel = 0x04,
        }


        /// <summary>
        /// Header plus a one-byte Status whose meanings for 0 to 2 are listed on the field. Nothing
        /// in the type restricts Status to those three values.
        /// </summary>
        public class Instrument_1_CytExpertStatus_Request
        {
            /// <summary>
            /// Instance field initializers run before the constructor body, so Header already holds
            /// a new MsgHeader when SetName is called. The same holds for every message constructor
            /// in this class.
            /// </summary>
            public Instrument_1_CytExpertStatus_Request()
            {
                // Naming the header with the CytExpertStatus ID, method byte 51, is what ties this
                // object to its command. The response below uses the same ID.
                Header.SetName(CMDInstrument_1_CytExpertStatus);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            //0:cytexpert 未安装   1:没有就绪或者计数窗口，等待计数   2:等待运行中
            [ProtocolField(Order = 1)]
            public byte Status;
        };


        /// <summary>
        /// 回应
        /// </summary>
        public class Instrument_1_CytExpertStatus_Response
        {
            /// <summary>
            /// Takes the same ID as its request and carries only the header, with no payload
            /// fields.
            /// </summary>
            public Instrument_1_CytExpertStatus_Response()
            {
                Header.SetName(CMDInstrument_1_CytExpertStatus);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }

        /// <summary>
        /// Request with no payload: only a header carrying method byte 49. The answer comes back in
        /// the response's Status byte.
        /// </summary>
        public class Instrument_1_FirmwareUpgradeStatus_Request
        {
            public Instrument_1_FirmwareUpgradeStatus_Request()
            {
                Header.SetName(CMDInstrument_1_FirmwareUpgradeStatus);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// 回应
        /// </summary>
        public class Instrument_1_FirmwareUpgradeStatus_Response
        {
            /// <summary>
            /// Pairs the header with one Status byte at Order 1. That byte starts at 0 until it is
            /// filled.
            /// </summary>
            public Instrument_1_FirmwareUpgradeStatus_Response()
            {
                Header.SetName(CMDInstrument_1_FirmwareUpgradeStatus);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            //仪器当前是否正在进行固件升级
            [ProtocolField(Order = 1)]
            public byte Status;
        }
        /// <summary>
        /// 开始采样
        /// </summary>
        public class Instrument_1_SampleDown_Request
        {
            /// <summary>
            /// Header-only request with method byte 44. Its response below is header-only too.
            /// </summary>
            public Instrument_1_SampleDown_Request()
            {
                Header.SetName(CMDInstrument_1_SampleDown);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// 回应
        /// </summary>
        public class Instrument_1_SampleDown_Response
        {
            /// <summary>
            /// Uses the same SampleDown ID as the request and has no payload fields.
            /// </summary>
            public Instrument_1_SampleDown_Response()
            {
                Header.SetName(CMDInstrument_1_SampleDown);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }

        /// <summary>
        /// Unlike most requests here, this class has no _Request suffix. It carries the StartUp ID
        /// (method byte 1) and one payload byte after the header.
        /// </summary>
        public class Instrument_1_StartUp
        {
            public Instrument_1_StartUp()
            {
                // The StartUp ID is read from the outer static field at construction time, so this
                // object picks up any later assignment to that field.
                Header.SetName(CMDInstrument_1_StartUp);
            }
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// IsSkipWorkflow sits at Order 1, right after the header. It is a raw byte, holds 0
            /// unless set, and is not range-checked here.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte IsSkipWorkflow;
        };

        /// <summary>
        /// Uses the StartUp ID with no payload after the header.
        /// </summary>
        public class Instrument_1_StartUp_Response
        {
            public Instrument_1_StartUp_Response()
            {
                Header.SetName(CMDInstrument_1_StartUp);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// 轮询查询指令是否执行成功
        /// </summary>
        public class Instrument_1_PollingCmd_Request
        {
            /// <summary>
            /// Header plus MessageID. The polled command is identified by a 16-bit value, while the
            /// static IDs in this class are declared as uint.
            /// </summary>
            public Instrument_1_PollingCmd_Request()
            {
                Header.SetName(CMDInstrument_1_PollingCmd);
            }
            /* 
             * 协议头
             */
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 需要轮询的指令ID
            /// </summary>
            [ProtocolField(Order = 1)]
            public UInt16 MessageID;
        };

        /// <summary>
        /// 回应
        /// </summary>
        public class Instrument_1_PollingCmd_Response
        {
            /// <summary>
            /// Pairs the header with a CmdExecuteResult created by the field initializer, so Result
            /// is never null on a new object. Its ExecuteState and error list describe the command
            /// that the request's MessageID named.
            /// </summary>
            public Instrument_1_PollingCmd_Response()
            {
                Header.SetName(CMDInstrument_1_PollingCmd);
            }
            /* 
             * 协议头
             */
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 执行结果
            /// </summary>
            [ProtocolField(Order = 1)]
            public CmdExecuteResult Result = new CmdExecuteResult();
        }


        /// <summary>
        /// 查询Master MCU版本
        /// </summary>
        public class Instrument_1_GetMasterVersion_Request
        {
            /// <summary>
            /// Header-only query with method byte 3. The version text comes back in the response's
            /// single string field.
            /// </summary>
            public Instrument_1_GetMasterVersion_Request()
            {
                Header.SetName(CMDInstrument_1_GetMasterVersion);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// 回应
        /// </summary>
        public class Instrument_1_GetMasterVersion_Response
        {
            /// <summary>
            /// Version starts as an empty string, so a response that has not been filled in still
            /// holds a non-null value. The string is tagged with a Byte length type.
            /// </summary>
            public Instrument_1_GetMasterVersion_Response()
            {
                Header.SetName(CMDInstrument_1_GetMasterVersion);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            //master版本号
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(Byte))]
            public string Version = "";
        }
        /// <summary>
        /// 查询Mustang MCU版本
        /// </summary>
        public class Instrument_1_GetMustangVersion_Request
        {
            /// <summary>
            /// Header-only query with method byte 45.
            /// </summary>
            public Instrument_1_GetMustangVersion_Request()
            {
                Header.SetName(CMDInstrument_1_GetMustangVersion);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// 回应
        /// </summary>
        public class Instrument_1_GetMustangVersion_Response
        {
            /// <summary>
            /// Same layout as the master version response: the header, then one string tagged with
            /// a Byte length type that starts empty.
            /// </summary>
            public Instrument_1_GetMustangVersion_Response()
            {
                Header.SetName(CMDInstrument_1_GetMustangVersion);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            //Mustang版本号
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(Byte))]
            public string Version = "";
        }


        /// <summary>
        /// 指示仪器停止启动流程
        /// </summary>
        public class Instrument_1_StopStartUp
        {
            /// <summary>
            /// Header-only request with method byte 5. Like Instrument_1_StartUp, it has no
            /// _Request suffix, while its response class does have the _Response suffix.
            /// </summary>
            public Instrument_1_StopStartUp()
            {
                Header.SetName(CMDInstrument_1_StopStartUp);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// Uses the StopStartUp ID and carries nothing after the header.
        /// </summary>
        public class Instrument_1_StopStartUp_Response
        {
            public Instrument_1_StopStartUp_Response()
            {
                Header.SetName(CMDInstrument_1_StopStartUp);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// Sends the BeginShutDown ID (method byte 6) although the class name drops Begin. A search
        /// by name for BeginShutDown will not find this pair.
        /// </summary>
        public class Instrument_1_ShutDown
        {
            public Instrument_1_ShutDown()
            {
                Header.SetName(CMDInstrument_1_BeginShutDown);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// Uses the same BeginShutDown ID as the request, with no payload.
        /// </summary>
        public class Instrument_1_ShutDown_Response
        {
            public Instrument_1_ShutDown_Response()
            {
                Header.SetName(CMDInstrument_1_BeginShutDown);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }

        /// <summary>
        /// Header-only request with method byte 7. The class has no _Request suffix, while its
        /// response does.
        /// </summary>
        public class Instrument_1_PowerOn
        {
            public Instrument_1_PowerOn()
            {
                Header.SetName(CMDInstrument_1_PowerOn);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }

        /// <summary>
        /// Uses the PowerOn ID and carries no payload after the header.
        /// </summary>
        public class Instrument_1_PowerOn_Response
        {
            public Instrument_1_PowerOn_Response()
            {
                Header.SetName(CMDInstrument_1_PowerOn);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }


        /// <summary>
        /// Header plus one Power byte at Order 1, with method byte 9.
        /// </summary>
        public class Instrument_1_SetFAPDTestMode
        {
            public Instrument_1_SetFAPDTestMode()
            {
                Header.SetName(CMDInstrument_1_SetFAPDTestMode);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Power is a plain byte and is not checked here, so any value from 0 to 255 can be
            /// placed in it.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte Power;
        }


        /// <summary>
        /// Uses the SetFAPDTestMode ID and carries no payload.
        /// </summary>
        public class Instrument_1_SetFAPDTestMode_Response
        {
            public Instrument_1_SetFAPDTestMode_Response()
            {
                Header.SetName(CMDInstrument_1_SetFAPDTestMode);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }



        /// <summary>
        /// Sets the manual drop-delay flag with method byte 58. State is the only payload byte
        /// after the header.
        /// </summary>
        public class Instrument_1_SetAllowExecuteManualDropDelayFlag_Request
        {
            public Instrument_1_SetAllowExecuteManualDropDelayFlag_Request()
            {
                Header.SetName(CMDInstrument_1_SetAllowExecuteManualDropDelayFlag);
            }

            /// <summary>
            /// 协议头
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 任务状态
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte State;
        }



        /// <summary>
        /// Uses method byte 58 and carries only the header.
        /// </summary>
        public class Instrument_1_SetAllowExecuteManualDropDelayFlag_Response
        {
            public Instrument_1_SetAllowExecuteManualDropDelayFlag_Response()
            {
                Header.SetName(CMDInstrument_1_SetAllowExecuteManualDropDelayFlag);
            }
            /// <summary>
            /// 协议头
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }

        /// <summary>
        /// Query counterpart with method byte 59. The answer comes back in the response's State
        /// byte.
        /// </summary>
        public class Instrument_1_GetAllowExecuteManualDropDelayFlag_Request
        {
            public Instrument_1_GetAllowExecuteManualDropDelayFlag_Request()
            {
                Header.SetName(CMDInstrument_1_GetAllowExecuteManualDropDelayFlag);
            }

            /// <summary>
            /// 协议头
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }



        /// <summary>
        /// Mirrors the set request's layout: header at Order 0 and the State byte at Order 1.
        /// </summary>
        public class Instrument_1_GetAllowExecuteManualDropDelayFlag_Response
        {
            public Instrument_1_GetAllowExecuteManualDropDelayFlag_Response()
            {
                Header.SetName(CMDInstrument_1_GetAllowExecuteManualDropDelayFlag);
            }

            /// <summary>
            /// 协议头
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 任务状态
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte State;
        }




        /// <summary>
        /// Header plus one State byte whose four documented values are listed on the field. The
        /// byte can also hold 0 or values above 4, which are not documented.
        /// </summary>
        public class Instrument_1_NotifyQCState_Request
        {
            public Instrument_1_NotifyQCState_Request()
            {
                Header.SetName(CMDInstrument_1_NotifyQCState);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 任务状态：1 QC仪器启动流程和关机流程 2 QC仪器QC流程准备 3 QC仪器QC流程进行中 4 QC仪器QC流程完成
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte State;
        }

        /// <summary>
        /// ResCode is a plain byte, so callers cast it to the nested ResultType to read it. For
        /// example, ResCode 3 cast to ResultType gives SetLedWidthError.
        /// </summary>
        public class Instrument_1_NotifyQCState_Response
        {
            /// <summary>
            /// Members without explicit values count up from 0: Success 0, OperT1Error 1,
            /// GetLedWidthError 2, SetLedWidthError 3 and OperPiezoelectricError 4.
            /// CommandSendError is pinned at 0xFF (255), so codes 5 to 254 have no name.
            /// </summary>
            public enum ResultType : byte
            {
                /// <summary>
                /// 成功
                /// </summary>
                Success,
                /// <summary>
                /// 操作T1阀失败
                /// </summary>
                OperT1Error,
                /// <summary>
                /// 获取LED宽度失败
                /// </summary>
                GetLedWidthError,
                /// <summary>
                /// 设置LED宽度失败
                /// </summary>
                SetLedWidthError,
                /// <summary>
                /// 压电失败
                /// </summary>
                OperPiezoelectricError,
                /// <summary>
                /// 命令发送失败
                /// </summary>
                CommandSendError = 0xFF
            }
            /// <summary>
            /// Stamps NotifyQCState (method byte 53), the same ID the request uses.
            /// </summary>
            public Instrument_1_NotifyQCState_Response()
            {
                Header.SetName(CMDInstrument_1_NotifyQCState);
            }
            /// <summary>
            /// 协议头
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// A code with no ResultType name still casts to ResultType without an exception, and
            /// its ToString then returns the number instead of a member name.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte ResCode;
        }

        /// <summary>
        /// Header-only request with method byte 52. The five status bytes come back in the
        /// response.
        /// </summary>
        public class Instrument_1_GetRelevantInfoForTestPattern_Request
        {
            public Instrument_1_GetRelevantInfoForTestPattern_Request()
            {
                Header.SetName(CMDInstrument_1_GetRelevantInfoForTestPattern);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }

        /// <summary>
        /// Five single-byte fields follow the header at Orders 1 to 5. The Order values give their
        /// position, so inserting a field means renumbering the ones after it.
        /// </summary>
        public class Instrument_1_GetRelevantInfoForTestPattern_Response
        {
            public Instrument_1_GetRelevantInfoForTestPattern_Response()
            {
                Header.SetName(CMDInstrument_1_GetRelevantInfoForTestPattern);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public byte HighVoltageInterlocked;

            [ProtocolField(Order = 2)]
            public byte HighVoltageError;

            [ProtocolField(Order = 3)]
            public byte PiezoDriverError;

            [ProtocolField(Order = 4)]
            public byte ChargeDriverError;

            /// <summary>
            /// Last field, at Order 5. A new status byte added to this response would take Order 6.
            /// </summary>
            [ProtocolField(Order = 5)]
            public byte HighVoltageArcError;
        }

        /// <summary>
        /// 查询仪器测试模式
        /// </summary>
        public class Instrument_1_GetFAPDTestMode_Request
        {
            /// <summary>
            /// Header-only query with method byte 10.
            /// </summary>
            public Instrument_1_GetFAPDTestMode_Request()
            {
                Header.SetName(CMDInstrument_1_GetFAPDTestMode);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// Header plus one FAPDMode byte at Order 1. The set request names its byte Power rather
        /// than FAPDMode.
        /// </summary>
        public class Instrument_1_GetFAPDTestMode_Response
        {
            public Instrument_1_GetFAPDTestMode_Response()
            {
                Header.SetName(CMDInstrument_1_GetFAPDTestMode);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public byte FAPDMode;
        }
        /// <summary>
        /// 设置Intellisort模式
        /// </summary>
        public class Instrument_1_SetSortMode
        {
            /// <summary>
            /// Besides naming the header with method byte 11, the constructor sets SortMode to 0,
            /// the value a new byte field already holds. A request sent without touching SortMode
            /// therefore carries 0.
            /// </summary>
            public Instrument_1_SetSortMode()
            {
                Header.SetName(CMDInstrument_1_SetSortMode);
                SortMode = 0x0;
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            //0： Default（而不是LP Sort）1：Sorting on Command   
            [ProtocolField(Order = 1)]
            public byte SortMode;
        };


        /// <summary>
        /// Uses method byte 11 and carries only the header.
        /// </summary>
        public class Instrument_1_SetSortMode_Response
        {
            public Instrument_1_SetSortMode_Response()
            {
                Header.SetName(CMDInstrument_1_SetSortMode);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };
        /// <summary>
        /// 获取仪器版本号
        /// </summary>
        public class Instrument_1_GetInstrumentVersion_Request
        {
            /// <summary>
            /// Header-only query with method byte 12.
            /// </summary>
            public Instrument_1_GetInstrumentVersion_Request()
            {
                Header.SetName(CMDInstrument_1_GetInstrumentVersion);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// Fourteen strings follow the header at Orders 1 to 14. Each starts as an empty string and
        /// each is tagged with a Byte length type. Their Order numbers, not their place in the
        /// source, fix their sequence.
        /// </summary>
        public class Instrument_1_GetInstrumentVersion_Response
        {
            public Instrument_1_GetInstrumentVersion_Response()
            {
                Header.SetName(CMDInstrument_1_GetInstrumentVersion);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            //HPS版本
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(Byte))]
            public string HPSVersion = "";
            //Master版本
            [ProtocolField(Order = 2, EnumeratorLengthType = typeof(Byte))]
            public string MasterNiosVersion = "";
            //光路流路NIOS版本
            [ProtocolField(Order = 3, EnumeratorLengthType = typeof(Byte))]
            public string OpticsFludicsNiosVersion = "";
            //分选NIOS版本
            [ProtocolField(Order = 4, EnumeratorLengthType = typeof(Byte))]
            public string IntellisortNiosVersion = "";
            //小液滴NIOS版本
            [ProtocolField(Order = 5, EnumeratorLengthType = typeof(Byte))]
            public string DropsNiosVersion = "";
            //分选策略NIOS版本
            [ProtocolField(Order = 6, EnumeratorLengthType = typeof(Byte))]
            public string SortDecisionNiosVersion = "";
            //Fludic固件版本
            [ProtocolField(Order = 7, EnumeratorLengthType = typeof(Byte))]
            public string FludicFirmwareVersion = "";
            //激光器固件版本
            [ProtocolField(Order = 8, EnumeratorLengthType = typeof(Byte))]
            public string LaserFirmwareVersion = "";
            //Cyclone固件版本
            [ProtocolField(Order = 9, EnumeratorLengthType = typeof(Byte))]
            public string CycloneFirmwareVersion = "";
            //分选固件版本
            [ProtocolField(Order = 10, EnumeratorLengthType = typeof(Byte))]
            public string SortFirmwareVersion = "";
            //FPGA版本
            [ProtocolField(Order = 11, EnumeratorLengthType = typeof(Byte))]
            public string FPGAVersion = "";
            //Linux系统版本
            [ProtocolField(Order = 12, EnumeratorLengthType = typeof(Byte))]
            public string LinuxVersion = "";
            //Labview控制程序版本
            [ProtocolField(Order = 13, EnumeratorLengthType = typeof(Byte))]
            public string CytoCtrlVersion = "";
            //CamLink固件版本
            [ProtocolField(Order = 14, EnumeratorLengthType = typeof(Byte))]
            public string CameraVersion = "";

        };
        /// <summary>
        /// 设置仪器模式
        /// </summary>
        public class Instrument_1_SetDevMode
        {
            /// <summary>
            /// Header plus the DevMode byte, whose two documented values are listed on the field.
            /// Uses method byte 13.
            /// </summary>
            public Instrument_1_SetDevMode()
            {
                Header.SetName(CMDInstrument_1_SetDevMode);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            //0：生产模式 1：开发测试模式
            [ProtocolField(Order = 1)]
            public byte DevMode;
        };


        /// <summary>
        /// Uses method byte 13 and carries only the header.
        /// </summary>
        public class Instrument_1_SetDevMode_Response
        {
            public Instrument_1_SetDevMode_Response()
            {
                Header.SetName(CMDInstrument_1_SetDevMode);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// 获取仪器模式
        /// </summary>
        public class Instrument_1_GetDevMode_Request
        {
            /// <summary>
            /// Header-only query with method byte 14.
            /// </summary>
            public Instrument_1_GetDevMode_Request()
            {
                Header.SetName(CMDInstrument_1_GetDevMode);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// Read-back of the mode, using the same DevMode field name and the same documented values
        /// as the set request.
        /// </summary>
        public class Instrument_1_GetDevMode_Response
        {
            public Instrument_1_GetDevMode_Response()
            {
                Header.SetName(CMDInstrument_1_GetDevMode);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            //0：生产模式 1：开发测试模式
            [ProtocolField(Order = 1)]
            public byte DevMode;
        };
        /// <summary>
        /// 停止关机流程
        /// </summary>
        public class Instrument_1_StopShutDown_Request
        {
            /// <summary>
            /// Header-only request that carries the StopShutDown ID, method byte 15.
            /// </summary>
            public Instrument_1_StopShutDown_Request()
            {
                Header.SetName(CMDInstrument_1_StopShutDown);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// Uses method byte 15 and carries no payload.
        /// </summary>
        public class Instrument_1_StopShutDown_Response
        {
            public Instrument_1_StopShutDown_Response()
            {
                Header.SetName(CMDInstrument_1_StopShutDown);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };
        /// <summary>
        /// 从standby转到ready
        /// </summary>
        public class Instrument_1_StandbyToReady_Request
        {
            /// <summary>
            /// Header-only request with method byte 17, one above ReadyToStandby's 16. Mixing up
            /// the two constructors' IDs would send the opposite transition.
            /// </summary>
            public Instrument_1_StandbyToReady_Request()
            {
                Header.SetName(CMDInstrument_1_StandbyToReady);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// Uses method byte 17 with no payload.
        /// </summary>
        public class Instrument_1_StandbyToReady_Response
        {
            public Instrument_1_StandbyToReady_Response()
            {
                Header.SetName(CMDInstrument_1_StandbyToReady);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };
        /// <summary>
        /// 从ready转到standby
        /// </summary>
        public class Instrument_1_ReadyToStandby_Request
        {
            /// <summary>
            /// Header-only request with method byte 16.
            /// </summary>
            public Instrument_1_ReadyToStandby_Request()
            {
                Header.SetName(CMDInstrument_1_ReadyToStandby);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// Uses method byte 16 with no payload.
        /// </summary>
        public class Instrument_1_ReadyToStandby_Response
        {
            public Instrument_1_ReadyToStandby_Response()
            {
                Header.SetName(CMDInstrument_1_ReadyToStandby);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };
        /// <summary>
        /// 获取仪器型号
        /// </summary>
        public class Instrument_1_GetInstrumentModel_Request
        {
            /// <summary>
            /// Header-only query with method byte 18.
            /// </summary>
            public Instrument_1_GetInstrumentModel_Request()
            {
                Header.SetName(CMDInstrument_1_GetInstrumentModel);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// Model starts as string.Empty, so a response that has not been filled holds an empty,
        /// non-null model.
        /// </summary>
        public class Instrument_1_GetInstrumentModel_Response
        {
            public Instrument_1_GetInstrumentModel_Response()
            {
                Header.SetName(CMDInstrument_1_GetInstrumentModel);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            //仪器型号
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(Byte))]
            public string Model = string.Empty;
        };
        /// <summary>
        /// 设置仪器型号
        /// </summary>
        public class Instrument_1_SetInstrumentModel_Request
        {
            /// <summary>
            /// InstrumentModel has no initializer, so it is null until the caller assigns it. The
            /// get response's Model, by contrast, starts empty.
            /// </summary>
            public Instrument_1_SetInstrumentModel_Request()
            {
                Header.SetName(CMDInstrument_1_SetInstrumentModel);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            //仪器型号
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(Byte))]
            public string InstrumentModel;
        };


        /// <summary>
        /// Uses method byte 19 and carries only the header.
        /// </summary>
        public class Instrument_1_SetInstrumentModel_Response
        {
            public Instrument_1_SetInstrumentModel_Response()
            {
                Header.SetName(CMDInstrument_1_SetInstrumentModel);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };
        /// <summary>
        /// 获取仪器序列号
        /// </summary>
        public class Instrument_1_GetSerialNumber_Request
        {
            /// <summary>
            /// Header-only query with method byte 20.
            /// </summary>
            public Instrument_1_GetSerialNumber_Request()
            {
                Header.SetName(CMDInstrument_1_GetSerialNumber);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// SerialNumber starts as string.Empty, like the model field in the model response.
        /// </summary>
        public class Instrument_1_GetSerialNumber_Response
        {
            public Instrument_1_GetSerialNumber_Response()
            {
                Header.SetName(CMDInstrument_1_GetSerialNumber);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            //仪器序列号
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(Byte))]
            public string SerialNumber = string.Empty;
        };
        /// <summary>
        /// 设置仪器序列号
        /// </summary>
        public class Instrument_1_SetSerialNumber_Request
        {
            /// <summary>
            /// SerialNumber has no initializer and stays null until assigned. Uses method byte 21.
            /// </summary>
            public Instrument_1_SetSerialNumber_Request()
            {
                Header.SetName(CMDInstrument_1_SetSerialNumber);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            //仪器序列号
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(Byte))]
            public string SerialNumber;
        };


        /// <summary>
        /// Uses method byte 21 with no payload.
        /// </summary>
        public class Instrument_1_SetSerialNumber_Response
        {
            public Instrument_1_SetSerialNumber_Response()
            {
                Header.SetName(CMDInstrument_1_SetSerialNumber);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };
        /// <summary>
        /// 准备关机
        /// </summary>
        public class Instrument_1_PreparePowerOff_Request
        {
            /// <summary>
            /// Header-only request with method byte 22, separate from PowerOff's byte 23.
            /// </summary>
            public Instrument_1_PreparePowerOff_Request()
            {
                Header.SetName(CMDInstrument_1_PreparePowerOff);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// Uses method byte 22 with no payload.
        /// </summary>
        public class Instrument_1_PreparePowerOff_Response
        {
            public Instrument_1_PreparePowerOff_Response()
            {
                Header.SetName(CMDInstrument_1_PreparePowerOff);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };
        /// <summary>
        /// 执行关闭仪器电源
        /// </summary>
        public class Instrument_1_PowerOff_Request
        {
            /// <summary>
            /// Header-only request with method byte 23.
            /// </summary>
            public Instrument_1_PowerOff_Request()
            {
                Header.SetName(CMDInstrument_1_PowerOff);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// Uses method byte 23 with no payload.
        /// </summary>
        public class Instrument_1_PowerOff_Response
        {
            public Instrument_1_PowerOff_Response()
            {
                Header.SetName(CMDInstrument_1_PowerOff);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// 准备流路无菌清洗
        /// </summary>
        public class Instrument_1_PrepareAsepticClean_Request
        {
            /// <summary>
            /// Header-only request with method byte 28, the first of the aseptic clean IDs, which
            /// run through 34.
            /// </summary>
            public Instrument_1_PrepareAsepticClean_Request()
            {
                Header.SetName(CMDInstrument_1_PrepareAsepticClean);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// Uses method byte 28 with no payload.
        /// </summary>
        public class Instrument_1_PrepareAsepticClean_Response
        {
            public Instrument_1_PrepareAsepticClean_Response()
            {
                Header.SetName(CMDInstrument_1_PrepareAsepticClean);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }
        /// <summary>
        /// 灌注漂白液
        /// </summary>
        public class Instrument_1_StartBleachPerfusing_Request
        {
            /// <summary>
            /// Carries a 16-bit SoakingTime after the header, with method byte 29. Among the
            /// perfusing requests in this class, it is the only one with a payload.
            /// </summary>
            public Instrument_1_StartBleachPerfusing_Request()
            {
                Header.SetName(CMDInstrument_1_StartBleachPerfusing);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// UInt16 holds values from 0 to 65535. The field carries no unit, and it is 0 unless
            /// set.
            /// </summary>
            [ProtocolField(Order = 1)]
            public UInt16 SoakingTime;

        }


        /// <summary>
        /// Uses method byte 29 with no payload.
        /// </summary>
        public class Instrument_1_StartBleachPerfusing_Response
        {
            public Instrument_1_StartBleachPerfusing_Response()
            {
                Header.SetName(CMDInstrument_1_StartBleachPerfusing);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }
        /// <summary>
        /// 灌注DI水
        /// </summary>
        public class Instrument_1_StartDIWaterPerfusing_Request
        {
            /// <summary>
            /// Header-only request with method byte 30.
            /// </summary>
            public Instrument_1_StartDIWaterPerfusing_Request()
            {
                Header.SetName(CMDInstrument_1_StartDIWaterPerfusing);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// Uses method byte 30 with no payload.
        /// </summary>
        public class Instrument_1_StartDIWaterPerfusing_Response
        {
            public Instrument_1_StartDIWaterPerfusing_Response()
            {
                Header.SetName(CMDInstrument_1_StartDIWaterPerfusing);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };
        /// <summary>
        /// 灌注乙醇
        /// </summary>
        public class Instrument_1_StartEthanolPerfusing_Request
        {
            /// <summary>
            /// Header-only request with method byte 31.
            /// </summary>
            public Instrument_1_StartEthanolPerfusing_Request()
            {
                Header.SetName(CMDInstrument_1_StartEthanolPerfusing);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// Uses method byte 31 with no payload.
        /// </summary>
        public class Instrument_1_StartEthanolPerfusing_Response
        {
            public Instrument_1_StartEthanolPerfusing_Response()
            {
                Header.SetName(CMDInstrument_1_StartEthanolPerfusing);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }
        /// <summary>
        /// 清洗sheath到tubing换管区间
        /// </summary>
        public class Instrument_1_PerfusingSheathtoTubing_Request
        {
            /// <summary>
            /// Header-only request with method byte 32.
            /// </summary>
            public Instrument_1_PerfusingSheathtoTubing_Request()
            {
                Header.SetName(CMDInstrument_1_PerfusingSheathtoTubing);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// Uses method byte 32 with no payload.
        /// </summary>
        public class Instrument_1_PerfusingSheathtoTubing_Response
        {
            public Instrument_1_PerfusingSheathtoTubing_Response()
            {
                Header.SetName(CMDInstrument_1_PerfusingSheathtoTubing);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }
        /// <summary>
        /// 灌注PBSSheath
        /// </summary>
        public class Instrument_1_StartPBSSheathPerfusing_Request
        {
            /// <summary>
            /// Header-only request with method byte 33.
            /// </summary>
            public Instrument_1_StartPBSSheathPerfusing_Request()
            {
                Header.SetName(CMDInstrument_1_StartPBSSheathPerfusing);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }

        /// <summary>
        /// Uses method byte 33 with no payload.
        /// </summary>
        public class Instrument_1_StartPBSSheathPerfusing_Response
        {
            public Instrument_1_StartPBSSheathPerfusing_Response()
            {
                Header.SetName(CMDInstrument_1_StartPBSSheathPerfusing);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };
        /// <summary>
        /// 取消无菌清洗
        /// </summary>
        public class Instrument_1_CancelAsepticClean_Request
        {
            /// <summary>
            /// Header-only request with method byte 34. No field names which aseptic step to
            /// cancel; the ID alone identifies the request.
            /// </summary>
            public Instrument_1_CancelAsepticClean_Request()
            {
                Header.SetName(CMDInstrument_1_CancelAsepticClean);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// Uses method byte 34 with no payload.
        /// </summary>
        public class Instrument_1_CancelAsepticClean_Response
        {
            public Instrument_1_CancelAsepticClean_Response()
            {
                Header.SetName(CMDInstrument_1_CancelAsepticClean);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }
        /// <summary>
        /// 将仪器恢复至上一状态
        /// </summary>
        public class CMDInstrument_1_SetDeviceToRestore_Request
        {
            /// <summary>
            /// This class carries the CMD prefix of the static fields, but its name differs from
            /// the static field CMDInstrument_1_SetDeviceToRestore by the _Request suffix, so there
            /// is no clash. The constructor reads that outer field, method byte 35.
            /// </summary>
            public CMDInstrument_1_SetDeviceToRestore_Request()
            {
                Header.SetName(CMDInstrument_1_SetDeviceToRestore);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// The attribute sits above the comment yet still applies to ErrorCode, giving it Order
            /// 1. The value is a 32-bit unsigned code.
            /// </summary>
            [ProtocolField(Order = 1)]
            //排出当前的error
            public UInt32 ErrorCode;
        };


        /// <summary>
        /// Uses method byte 35 with no payload.
        /// </summary>
        public class CMDInstrument_1_SetDeviceToRestore_Response
        {
            public CMDInstrument_1_SetDeviceToRestore_Response()
            {
                Header.SetName(CMDInstrument_1_SetDeviceToRestore);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }

        /// <summary>
        /// 设置Tube Sort Position
        /// </summary>
        public class CMDInstrument_1_SetTubeSortPosition_Request
        {
            /// <summary>
            /// Two signed 16-bit coordinates follow the header, X at Order 1 and Y at Order 2. Each
            /// ranges from -32768 to 32767 and is 0 unless set.
            /// </summary>
            public CMDInstrument_1_SetTubeSortPosition_Request()
            {
                Header.SetName(CMDInstrument_1_SetTubeSortPosition);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            //清洗位置X坐标
            [ProtocolField(Order = 1)]
            public Int16 SortX;

            //清洗位置Y坐标
            [ProtocolField(Order = 2)]
            public Int16 SortY;
        };


        /// <summary>
        /// Uses method byte 36 with no payload.
        /// </summary>
        public class CMDInstrument_1_SetTubeSortPosition_Response
        {
            public CMDInstrument_1_SetTubeSortPosition_Response()
            {
                Header.SetName(CMDInstrument_1_SetTubeSortPosition);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// Shared result body used by the PollingCmd response. It has no header, and its own Order
        /// numbering starts at 0. ExecuteState's named values are 1 to 4, so a new result holds 0,
        /// which matches no member, until it is filled. ErrorCodeList starts as an empty list and
        /// carries a Byte length type like the strings.
        /// </summary>
        public class CmdExecuteResult
        {
            /// <summary>
            /// 执行状态
            /// </summary>
            [ProtocolField(Order = 0)]
            public CmdExecuteState ExecuteState;
            /// <summary>
            /// 错误码列表
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(Byte))]
            public List<ProtocolErrorCode> ErrorCodeList = new List<ProtocolErrorCode>();
        };

        /// <summary>
        /// BeginPrime流路操作
        /// </summary>
        public class Instrument_1_BeginPrime_Request
        {
            /// <summary>
            /// Header-only request with method byte 24.
            /// </summary>
            public Instrument_1_BeginPrime_Request()
            {
                Header.SetName(CMDInstrument_1_BeginPrime);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// Uses method byte 24 with no payload.
        /// </summary>
        public class Instrument_1_BeginPrime_Response
        {
            public Instrument_1_BeginPrime_Response()
            {
                Header.SetName(CMDInstrument_1_BeginPrime);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }
        /// <summary>
        /// BeginDebubble流路操作
        /// </summary>
        public class Instrument_1_BeginDebubble_Request
        {
            /// <summary>
            /// Header-only request with method byte 25.
            /// </summary>
            public Instrument_1_BeginDebubble_Request()
            {
                Header.SetName(CMDInstrument_1_BeginDebubble);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// Uses method byte 25 with no payload.
        /// </summary>
        public class Instrument_1_BeginDebubble_Response
        {
            public Instrument_1_BeginDebubble_Response()
            {
                Header.SetName(CMDInstrument_1_BeginDebubble);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }
        /// <summary>
        /// BeginBackflush流路操作
        /// </summary>
        public class Instrument_1_BeginBackflush_Request
        {
            /// <summary>
            /// Header-only request with method byte 26.
            /// </summary>
            public Instrument_1_BeginBackflush_Request()
            {
                Header.SetName(CMDInstrument_1_BeginBackflush);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// Uses method byte 26 with no payload.
        /// </summary>
        public class Instrument_1_BeginBackflush_Response
        {
            public Instrument_1_BeginBackflush_Response()
            {
                Header.SetName(CMDInstrument_1_BeginBackflush);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }
        /// <summary>
        /// 流路清洗
        /// </summary>
        public class Instrument_1_BeginFlowCellClean_Request
        {
            /// <summary>
            /// Header-only request with method byte 27.
            /// </summary>
            public Instrument_1_BeginFlowCellClean_Request()
            {
                Header.SetName(CMDInstrument_1_BeginFlowCellClean);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// Uses method byte 27 with no payload.
        /// </summary>
        public class Instrument_1_BeginFlowCellClean_Response
        {
            public Instrument_1_BeginFlowCellClean_Response()
            {
                Header.SetName(CMDInstrument_1_BeginFlowCellClean);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }



        /// <summary>
        /// Flowcell清洗后处理（上机端需关机）
        /// </summary>
        public class Instrument_1_FlowCellCleanPostprocessWithShutdown_Request
        {
            /// <summary>
            /// Method byte 38. Its twin without shutdown uses 39, so only the ID in the header
            /// tells these two header-only requests apart.
            /// </summary>
            public Instrument_1_FlowCellCleanPostprocessWithShutdown_Request()
            {
                Header.SetName(CMDInstrument_1_FlowCellCleanPostprocessWithShutdown);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

        };

        /// <summary>
        /// The blank line between the attribute and the field changes nothing: ProtocolField still
        /// applies to Header.
        /// </summary>
        public class Instrument_1_FlowCellCleanPostprocessWithShutdown_Response
        {
            public Instrument_1_FlowCellCleanPostprocessWithShutdown_Response()
            {
                Header.SetName(CMDInstrument_1_FlowCellCleanPostprocessWithShutdown);
            }
            //协议头
            [ProtocolField(Order = 0)]

            public MsgHeader Header = new MsgHeader();

        };

        /// <summary>
        /// Flowcell清洗后处理（上机端不需要关机）
        /// </summary>
        public class Instrument_1_FlowCellCleanPostprocessWithoutShutdown_Request
        {
            /// <summary>
            /// Header-only request with method byte 39.
            /// </summary>
            public Instrument_1_FlowCellCleanPostprocessWithoutShutdown_Request()
            {
                Header.SetName(CMDInstrument_1_FlowCellCleanPostprocessWithoutShutdown);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

        };

        /// <summary>
        /// Uses method byte 39. As in the with-shutdown response, the attribute still applies
        /// across the blank line.
        /// </summary>
        public class Instrument_1_FlowCellCleanPostprocessWithoutShutdown_Response
        {
            public Instrument_1_FlowCellCleanPostprocessWithoutShutdown_Response()
            {
                Header.SetName(CMDInstrument_1_FlowCellCleanPostprocessWithoutShutdown);
            }
            //协议头
            [ProtocolField(Order = 0)]

            public MsgHeader Header = new MsgHeader();

        };

        /// <summary>
        /// 取消流路清洗
        /// </summary>
        public class Instrument_1_CancelFlowCellClean_Request
        {
            /// <summary>
            /// Header-only request with method byte 40.
            /// </summary>
            public Instrument_1_CancelFlowCellClean_Request()
            {
                Header.SetName(CMDInstrument_1_CancelFlowCellClean);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// Uses method byte 40 with no payload.
        /// </summary>
        public class Instrument_1_CancelFlowCellClean_Response
        {
            public Instrument_1_CancelFlowCellClean_Response()
            {
                Header.SetName(CMDInstrument_1_CancelFlowCellClean);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }



        /// <summary>
        /// 开始长期关机指令
        /// </summary>
        public class Instrument_1_StartLongTermShutdown_Requset
        {
            /// <summary>
            /// Spelled with _Requset, as are the dongle requests below, so code that looks up the
            /// type by name must use that spelling. Header-only, with method byte 41.
            /// </summary>
            public Instrument_1_StartLongTermShutdown_Requset()
            {
                Header.SetName(CMDInstrument_1_StartLongTermShutdown);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

        };


        /// <summary>
        /// Uses method byte 41 with no payload.
        /// </summary>
        public class Instrument_1_StartLongTermShutdown_Response
        {
            public Instrument_1_StartLongTermShutdown_Response()
            {
                Header.SetName(CMDInstrument_1_StartLongTermShutdown);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// Get Dongle ID
        /// </summary>
        public class Instrument_1_GetDongleID_Requset
        {
            /// <summary>
            /// Header-only query with method byte 42, also spelled with _Requset.
            /// </summary>
            public Instrument_1_GetDongleID_Requset()
            {
                Header.SetName(CMDInstrument_1_GetDongleID);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

        };

        /// <summary>
        /// Get Dongle ID
        /// </summary>
        public class Instrument_1_GetDongleID_Response
        {
            /// <summary>
            /// DongleID has no initializer, so it is null until filled. Its attribute uses
            /// lowercase byte, the same type as the Byte used elsewhere.
            /// </summary>
            public Instrument_1_GetDongleID_Response()
            {
                Header.SetName(CMDInstrument_1_GetDongleID);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public string DongleID;
        }

        /// <summary>
        /// Set Dongle ID
        /// </summary>
        public class Instrument_1_SetDongleID_Requset
        {
            /// <summary>
            /// Method byte 43. The caller must assign DongleID, which otherwise stays null.
            /// </summary>
            public Instrument_1_SetDongleID_Requset()
            {
                Header.SetName(CMDInstrument_1_SetDongleID);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public string DongleID;
        };


        /// <summary>
        /// Uses method byte 43 with no payload.
        /// </summary>
        public class Instrument_1_SetDongleID_Response
        {
            public Instrument_1_SetDongleID_Response()
            {
                Header.SetName(CMDInstrument_1_SetDongleID);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }
        /// <summary>
        /// 通知Master光路箱被打开过
        /// </summary>
        public class Instrument_1_SetInterLockOpenedFlag_Request
        {
            /// <summary>
            /// Header plus one InterLockOpenedFlag byte at Order 1, with method byte 47.
            /// </summary>
            public Instrument_1_SetInterLockOpenedFlag_Request()
            {
                Header.SetName(CMDInstrument_1_SetInterLockOpenedFlag);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public byte InterLockOpenedFlag;
        };
        /// <summary>
        /// 通知Master光路箱被打开过
        /// </summary>
        public class Instrument_1_SetInterLockOpenedFlag_Response
        {
            /// <summary>
            /// Uses method byte 47 with no payload.
            /// </summary>
            public Instrument_1_SetInterLockOpenedFlag_Response()
            {
                Header.SetName(CMDInstrument_1_SetInterLockOpenedFlag);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }


        /// <summary>
        /// 清洗SHEATH、TUBE、FLOWCELL流路，为清空（排空）做准备
        /// </summary>
        public class Instrument_1_CleanFluidicBeforeEmpty_Request
        {
            /// <summary>
            /// Header-only request with method byte 54, the first of the emptying IDs, which run
            /// through 57.
            /// </summary>
            public Instrument_1_CleanFluidicBeforeEmpty_Request()
            {
                Header.SetName(CMDInstrument_1_CleanFluidicBeforeEmpty);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// Uses method byte 54 with no payload.
        /// </summary>
        public class Instrument_1_CleanFluidicBeforeEmpty_Response
        {
            public Instrument_1_CleanFluidicBeforeEmpty_Response()
            {
                Header.SetName(CMDInstrument_1_CleanFluidicBeforeEmpty);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }
        /// <summary>
        /// 清空鞘液流路
        /// </summary>
        public class Instrument_1_EmptySheathPath_Request
        {
            /// <summary>
            /// Header-only request with method byte 55.
            /// </summary>
            public Instrument_1_EmptySheathPath_Request()
            {
                Header.SetName(CMDInstrument_1_EmptySheathPath);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// Uses method byte 55 with no payload.
        /// </summary>
        public class Instrument_1_EmptySheathPath_Response
        {
            public Instrument_1_EmptySheathPath_Response()
            {
                Header.SetName(CMDInstrument_1_EmptySheathPath);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }
        /// <summary>
        /// 清空整个流路
        /// </summary>
        public class Instrument_1_EmptyFluidicSystem_Request
        {
            /// <summary>
            /// Header-only request with method byte 56.
            /// </summary>
            public Instrument_1_EmptyFluidicSystem_Request()
            {
                Header.SetName(CMDInstrument_1_EmptyFluidicSystem);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// Uses method byte 56 with no payload.
        /// </summary>
        public class Instrument_1_EmptyFluidicSystem_Response
        {
            public Instrument_1_EmptyFluidicSystem_Response()
            {
                Header.SetName(CMDInstrument_1_EmptyFluidicSystem);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }

        /// <summary>
        /// 取消清空流路
        /// </summary>
        public class Instrument_1_CancelEmptyFluidicSystem_Request
        {
            /// <summary>
            /// Header-only request with method byte 57.
            /// </summary>
            public Instrument_1_CancelEmptyFluidicSystem_Request()
            {
                Header.SetName(CMDInstrument_1_CancelEmptyFluidicSystem);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// Uses method byte 57 with no payload.
        /// </summary>
        public class Instrument_1_CancelEmptyFluidicSystem_Response
        {
            public Instrument_1_CancelEmptyFluidicSystem_Response()
            {
                Header.SetName(CMDInstrument_1_CancelEmptyFluidicSystem);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }





        /// <summary>
        /// 长时间关闭后开机进入Ready起的长按钮时间提示（启动清洗）
        /// </summary>
        public class Instrument_1_StartCleaningAfterLongTermShutdown_Request
        {
            /// <summary>
            /// Header-only request with method byte 60.
            /// </summary>
            public Instrument_1_StartCleaningAfterLongTermShutdown_Request()
            {
                Header.SetName(CMDInstrument_1_StartCleaningAfterLongTermShutdown);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// Uses method byte 60 with no payload.
        /// </summary>
        public class Instrument_1_StartCleaningAfterLongTermShutdown_Response
        {
            public Instrument_1_StartCleaningAfterLongTermShutdown_Response()
            {
                Header.SetName(CMDInstrument_1_StartCleaningAfterLongTermShutdown);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        }

        /// <summary>
        /// 获取仪器MAC地址
        /// </summary>
        public class Instrument_1_GetInstrumentMacAddress_Request
        {
            /// <summary>
            /// Header-only query with method byte 61.
            /// </summary>
            public Instrument_1_GetInstrumentMacAddress_Request()
            {
                Header.SetName(CMDInstrument_1_GetInstrumentMacAddress);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// The address arrives as six separate bytes, MAC0 at Order 1 through MAC5 at Order 6, not
        /// as a string or array. To form the six-byte address, join the bytes in Order sequence,
        /// starting with MAC0.
        /// </summary>
        public class Instrument_1_GetInstrumentMacAddress_Response
        {
            public Instrument_1_GetInstrumentMacAddress_Response()
            {
                Header.SetName(CMDInstrument_1_GetInstrumentMacAddress);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public byte MAC0;

            [ProtocolField(Order = 2)]
            public byte MAC1;

            [ProtocolField(Order = 3)]
            public byte MAC2;

            [ProtocolField(Order = 4)]
            public byte MAC3;

            [ProtocolField(Order = 5)]
            public byte MAC4;

            [ProtocolField(Order = 6)]
            public byte MAC5;
        };

        /// <summary>
        /// Header-only query with method byte 62.
        /// </summary>
        public class Instrument_1_GetSOMSerialNumber_Request
        {
            public Instrument_1_GetSOMSerialNumber_Request()
            {
                Header.SetName(CMDInstrument_1_GetSOMSerialNumber);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };
        /// <summary>
        /// SerialNumber starts as string.Empty and is tagged with a Byte length type, the same
        /// layout as the instrument serial number response.
        /// </summary>
        public class Instrument_1_GetSOMSerialNumber_Response
        {
            public Instrument_1_GetSOMSerialNumber_Response()
            {
                Header.SetName(CMDInstrument_1_GetSOMSerialNumber);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            //SOM板序列号
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(Byte))]
            public string SerialNumber = string.Empty;
        };
        /// <summary>
        /// Header-only request with method byte 63.
        /// </summary>
        public class Instrument_1_ResetCyclone_Request
        {
            public Instrument_1_ResetCyclone_Request()
            {
                Header.SetName(CMDInstrument_1_ResetCyclone);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// Uses method byte 63 with no payload.
        /// </summary>
        public class Instrument_1_ResetCyclone_Response
        {
            public Instrument_1_ResetCyclone_Response()
            {
                Header.SetName(CMDInstrument_1_ResetCyclone);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };

        /// <summary>
        /// 查询双启动分区校验结果
        /// </summary>
        public class Instrument_1_GetPartitionCheckResult_Request
        {
            /// <summary>
            /// Header-only query with method byte 64, the highest method value in this class.
            /// </summary>
            public Instrument_1_GetPartitionCheckResult_Request()
            {
                Header.SetName(CMDInstrument_1_GetPartitionCheckResult);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
        };


        /// <summary>
        /// CheckResult is one byte with the two documented values. No other byte value is named in
        /// this class.
        /// </summary>
        public class Instrument_1_GetPartitionCheckResult_Response
        {
            public Instrument_1_GetPartitionCheckResult_Response()
            {
                Header.SetName(CMDInstrument_1_GetPartitionCheckResult);
            }
            //协议头
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            //0：校验成功  1：校验失败
            [ProtocolField(Order = 1)]
            public byte CheckResult;
        };
    }
}
