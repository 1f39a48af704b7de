/*
 * Maps instrument and host error codes to localized text and packs and unpacks the 32-bit protocol
 * error code. A ProtocolErrorCode holds three parts: a first byte split by ErrorFirstField into
 * type, level and base, an application byte, and a 16-bit component code. GetDescription passes
 * the decoded base and the component code to GetErrorDescription. That method builds a key of the
 * form "Error_<base>_0x<four hex digits>" and reads the matching static property of the generated
 * Resources class by reflection. GetAllErrorDescription walks every such property in reverse,
 * parsing base and code back out of each property name. The resource culture is static state, set
 * by GetErrorDescription and reused by the other lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Protocol_CSharp.Properties;

namespace Protocol_CSharp.ProtocolStruct.ErrorCode
{
    /// <summary>
    /// Helpers are static and keep no state of their own; the only shared state they touch is the
    /// static Resources.Culture.
    /// </summary>
    public static class ErrorDefine
    {
        // ***** 常用错误，在此定义 *****
        #region Error_Public_0x0029

        /// <summary>
        /// CytCtrl 服务返回的错误码。
        /// </summary>
        public enum CytCtrlServiceError : ushort
        {
            /// <summary>
            /// Codes are ushort so they fit the 16-bit component code of a ProtocolErrorCode.
            /// </summary>
            Ok = 0x0000,
            PowerOnFailed = 0x0001,
            PowerOffFailed = 0x0002,
            DeviceInnerErr = 0x0003
        }

        /// <summary>
        /// Cytexprt相关错误
        /// </summary>
        public enum CytExpertError : ushort
        {
            /// <summary>
            /// Values run without gaps from 0x0000 to 0x0027. CreateExpertError casts one of them
            /// to ushort and uses it as the component code.
            /// </summary>
            Ok = 0x0000,
            Disconnect = 0x0001,

            /// <summary>
            /// 仪器返回了该错误码。
            /// </summary>
            CommandTimeout = 0x0002,

            /// <summary>
            /// 发送命令到仪器上，返回错误。
            /// </summary>
            ConnectCtrlServiceFailed = 0x0003,

            /// <summary>
            /// 获取CytCtrl的Guid失败。
            /// </summary>
            RegisterCtrlServiceClientFailed = 0x0004,

            /// <summary>
            /// 发送命令格式
            /// </summary>
            SendCommandFormatError = 0x0005,

            /// <summary>
            /// 发送命令通讯失败
            /// </summary>
            SendCommandSocketError = 0x0006,

            AcquisitionBadCRC = 0x0007,
            AcquisitionBadHeader = 0x0008,

            /// <summary>
            /// 没有开始符
            /// </summary>
            AcquisitionNoStartOfData = 0x0009,

            /// <summary>
            /// 没有终止符
            /// </summary>
            AcquisitionNoEndOfStream = 0x000A,

            /// <summary>
            /// 不够长度
            /// </summary>
            MessageFormatNotEnoughBytes = 0x000B,

            /// <summary>
            /// 报文过长
            /// </summary>
            MessageFormatTooManyBytes = 0x000C,

            /// <summary>
            /// 非预期的类型
            /// </summary>
            MessageFormatUnexpectedClass = 0x000D,

            /// <summary>
            /// 非预期的实例
            /// </summary>
            MessageFormatUnexpectedInstance = 0x000E,

            /// <summary>
            /// 错误的方法名
            /// </summary>
            MessageFormatUnexpectedMethod = 0x000F,

            /// <summary>
            /// 错误的字符串长度
            /// </summary>
            MessageFormatStringTooLong = 0x0010,

            /// <summary>
            /// 错误的CRC
            /// </summary>
            MessageFormatBadCRC = 0x0011,

            /// <summary>
            /// 无效的数据
            /// </summary>
            InvalidValue = 0x0012,

            /// <summary>
            /// 无效的长度信息
            /// </summary>
            InvalidHeaderLength = 0x0013,

            /// <summary>
            /// 无效的字符串
            /// </summary>
            InvalidStringValue = 0x0014,

            /// <summary>
            /// 检测鞘液识别模块压差
            /// </summary>
            PressureDifferenceOutofRange = 0x0015,

            /// <summary>
            /// 鞘液瓶余液不足，请更换鞘液
            /// </summary>
            SheathWarning = 0x0016,

            /// <summary>
            /// 检查鞘液瓶Sheath bottle full
            /// </summary>
            SheathFullError = 0x0017,

            /// <summary>
            /// 检查鞘液瓶Sheath bottle empty
            /// </summary>
            SheathEmptyError = 0x0018,

            /// <summary>
            /// 废液瓶已有预警液位，请及时排废
            /// </summary>
            WasteWarning = 0x0019,

            /// <summary>
            /// 废液瓶已满，请排废（已自动约束压力调节通路进入Standby）
            /// </summary>
            WasteFullError = 0x001A,

            /// <summary>
            /// 探测到了液体，检查进样针
            /// </summary>
            VacummChamberFullError = 0x001B,

            /// <summary>
            /// 压力舱压力偏低（由抽真空模式切下的条件）
            /// </summary>
            PressureChamberFullError = 0x001C,

            /// <summary>
            /// 摄像头没有连接
            /// </summary>
            CameraDisConnect = 0x001D,

            /// <summary>
            /// 检查进样上盖是否锁闭，必要时重新闭合。
            /// </summary>
            InterlockOpenInSort = 0x001E,

            /// <summary>
            /// 清洗液瓶已空
            /// </summary>
            CleanReservoirEmpty = 0x001F,

            /// <summary>
            /// 设备配置对话框中无法设定上述配置/如果SN-AC组合错误，也不能设定
            /// </summary>
            SetHardwareConfigurationError = 0x0020,

            /// <summary>
            /// 仪器Maintain状态，不允许设置Acquition的和时间
            /// </summary>
            MaintainStateIsOff = 0x0021,

            /// <summary>
            /// 进样针复位，健康状态恢复
            /// </summary>
            SystemRestore = 0x0022,

            /// <summary>
            /// 混匀电机异常，请联系工程技术人员。
            /// </summary>
            MixingMotorError = 0x0023,

            /// <summary>
            /// “鞘液A温度过低，无法加热
            /// </summary>
            SheathTemperatureError = 0x0024,

            /// <summary>
            /// Bubble Detector 标定后，电位值超出上下阈值。请重新校准。
            /// </summary>
            BubbleDetectorCalibrationThresholdOutofRang = 0x0025,

            /// <summary>
            /// Plate 配置超出范围
            /// </summary>
            SetPlateConfigurationOutOfRange = 0x0026,

            /// <summary>
            /// 未知错误
            /// </summary>
            UnknownError = 0x0027
        }

        #endregion

        /// <summary>
        /// Returns "" if any step throws, because the catch is empty. Otherwise it tries three
        /// sources in turn: the exact key, then the per-base key "Error_&lt;base&gt;", then
        /// Resources.Error_Unknown. A null resource value makes ToString throw, and the method then
        /// returns "".
        /// </summary>
        public static string GetErrorDescription(ErrorBases errorBaseType,
            ushort componentCode,
            System.Globalization.CultureInfo cultureInfo)
        {
            string result = String.Empty;
            Type type = typeof(Properties.Resources);
            // An instance is passed as the GetValue target; static properties do not use it.
            Properties.Resources resourceManager = new Properties.Resources();
            // Culture is a static setting and stays in force after this call.
            // GetErrorDetailDescription and GetAllErrorDescription do not set it, so they read in
            // whichever culture was set last.
            Properties.Resources.Culture = cultureInfo;

            try
            {
                const string hex = "0x";
                // "X4" pads to four uppercase hex digits, so 26 gives "001A" and then "0x001A".
                // The base name comes from the enum's ToString, e.g. "Error_Expertise_0x001A".
                string displayCode = String.Format("{0}{1}", hex, componentCode.ToString("X4"));
                string resourceKeyName = "Error_" + errorBaseType.ToString() + "_" + displayCode;
                // The search is limited to static non-public members, which matches the internal
                // properties of a designer-generated Resources class.
                PropertyInfo propertyInfo = type.GetProperty(resourceKeyName, BindingFlags.Static | BindingFlags.NonPublic);
                if (propertyInfo != null)
                {
                    result = propertyInfo.GetValue(resourceManager).ToString();
                }
                else
                {
                    // This per-base fallback lets a base carry one generic message when a
                    // component code has no entry of its own.
                    string propertyNameUnknown = "Error_" + errorBaseType.ToString();
                    PropertyInfo propertyInfoUnknown = type.GetProperty(propertyNameUnknown, BindingFlags.Static | BindingFlags.NonPublic);
                    if (propertyInfoUnknown != null)
                    {
                        result = propertyInfoUnknown.GetValue(resourceManager).ToString();
                    }
                    else
                    {
                        // Last resort, reached only when neither key exists.
                        result = Resources.Error_Unknown;
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// 根据枚举Code，得到Code的详细信息。
        /// </summary>
        /// <param name="errorBaseType"></param>
        /// <param name="componentCode"></param>
        /// <returns></returns>
        public static string GetErrorDetailDescription(ErrorBases errorBaseType,
            ushort componentCode)
        {
            string result = string.Empty;
            Type type = typeof(Properties.Resources);
            Properties.Resources resourceManager = new Properties.Resources();

            try
            {
                const string hex = "0x";
                string displayCode = string.Format("{0}{1}", hex, componentCode.ToString("X4"));
                string resourceKeyName = "Error_" + errorBaseType.ToString() + "_" + displayCode;
                PropertyInfo propertyInfo = type.GetProperty(resourceKeyName, BindingFlags.Static | BindingFlags.NonPublic);
                if (propertyInfo != null)
                {
                    result = propertyInfo.GetValue(resourceManager).ToString();
                }
                else
                {
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// 获取所有的错误
        /// </summary>
        /// <returns></returns>
        public static ErrorItem[] GetAllErrorDescription()
        {
            List<ErrorItem> list = new List<ErrorItem>();
            Type type = typeof(Properties.Resources);
            Properties.Resources resourceManager = new Properties.Resources();
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Static | BindingFlags.NonPublic);
            foreach (var p in properties)
            {
                // Per-base keys such as "Error_<base>" and Error_Unknown lack the "_0x" part, so
                // they are skipped.
                if (Regex.IsMatch(p.Name, "^Error_.*_0x.*$") == false)
                    continue;

                // "Error_Expertise_0x001A" splits into ["Error", "Expertise", "0x001A"]. Base
                // names must not contain '_', or temp[1] and temp[2] would shift.
                string[] temp = p.Name.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                ErrorBases baseCode = (ErrorBases)Enum.Parse(typeof(ErrorBases), temp[1]);
                int baseI = (byte)baseCode;
                // Convert.ToInt32 with base 16 accepts the "0x" prefix, so "0x001A" gives 26.
                int errorCode = Convert.ToInt32(temp[2], 16);

                // DisplayCode is printed in decimal, not hex. A base value of 5 with code 26 gives
                // "050026". Solution and Fault are left null.
                list.Add(new ErrorItem{
                    BaseCode = baseI,
                    ErrorCode = errorCode,
                    DisplayCode = $"{baseI:00}{errorCode:0000}",
                    Description = p.GetValue(resourceManager).ToString(),
                    Solution = null,
                    Fault = null
                });
            }


            return list.OrderBy(item => item.BaseCode).ThenBy(item => item.ErrorCode).ToArray();
        }

        /// <summary>
        /// 创建自定义的错误
        /// </summary>
        /// <returns></returns>
        public static ProtocolErrorCode CreateExpertError(ErrorFirstField baseTypeCode,
            byte applicationCode,
            ErrorDefine.CytExpertError error)
        {
            ProtocolErrorCode code = new ProtocolErrorCode(
                baseTypeCode ?? new ErrorFirstField(ErrorTypes.Instant, ErrorLevels.Error, ErrorBases.Expertise),
                applicationCode,
                (ushort)error);

            return code;
        }
    }

    /// <summary>
    /// One row of GetAllErrorDescription. BaseCode is the byte value of the ErrorBases member, and
    /// ErrorCode is the component code parsed from hex.
    /// </summary>
    public class ErrorItem
    {
        public int BaseCode { get; set; }
        public int ErrorCode { get; set; }
        public string DisplayCode { get; set; }
        public string Description { get; set; }
        public string Solution { get; set; }
        public string Fault { get; set; }
    }

    /// <summary>
    /// 协议错误码第一个字节的定义。
    ///      7       ||               6,5           ||              4,3,2,1,0
    /// 仪器是否运行  ||    错误、警告、信息、未知    ||               错误位置（最高位31）
    /// </summary>
    public class ErrorFirstField
    {
        /// <summary>
        /// 错误的类型，
        /// 1 表示错误对当前正在运行的过程产生了影响。
        /// 0 表示错误没有对当前运行的过程产生影响，而仅仅是对当前运行的过程产生了通知。
        /// </summary>
        public ErrorTypes ErrorType { get; private set; }

        /// <summary>
        /// 错误的级别
        /// Error 错误，表示该错误可能会引起一些后果。
        /// Warning 警告，一般不会引起仪器运行灾难性曲线。
        /// Info 信息，一般是一些状态报告。
        /// </summary>
        public ErrorLevels Level { get; private set; }

        /// <summary>
        /// 错误的基类别
        /// None 没有，
        /// FanErr 风扇错误，错误码就是IMU组件的还回码。
        /// PowerSupplyErr 电源板错误
        /// StateMachineErr 状态机的错误
        /// HeatCtrlErr 控温错误，错误码是控温系统的错误
        /// TempSensorErr 温度传感器错误
        /// OpticalErr 光学板错误
        /// LaserErr 激光错误
        /// SideStreamPosErr 鞘侧流管子位置错误
        /// FluidicCtrlErr 压力控制板错误
        /// SorterCtrlErr Sorter板错误
        /// CycloneErr 回旋装置错误
        /// ExpertError 上位机程序错误
        /// UnknowError 可能是一个固件升级不完全造成的错误。                        
        /// </summary>
        public ErrorBases BaseType { get; private set; }

        /// <summary>
        /// 代表当前错误码的第一个byte。
        /// </summary>
        public byte Code { get; private set; }

        /// <summary>
        /// Decodes one byte as bit 7 for type, bits 6–5 for level and bits 4–0 for base. Example:
        /// 0xA5 (1010 0101) gives type 1, level 1 and base 5. Code keeps the original byte.
        /// </summary>
        public ErrorFirstField(byte firstByte)
        {
            Code = firstByte;
            ErrorType = (ErrorTypes)((firstByte & 0x80) >> 7);
            Level = (ErrorLevels)((firstByte & 0x60) >> 5);
            BaseType = (ErrorBases)(firstByte & 0x1F);
        }

        /// <summary>
        /// Code is packed from Instant, Info and None in the same bit layout as the byte
        /// constructor.
        /// </summary>
        public ErrorFirstField()
        {
            ErrorType = ErrorTypes.Instant;
            Level = ErrorLevels.Info;
            BaseType = ErrorBases.None;
            Code = (byte)(((byte)ErrorType << 7) | ((byte)Level << 5) | (byte)BaseType);
        }

        /// <summary>
        /// Packing assumes each value fits its field: type in 1 bit, level in 2 bits and base in 5
        /// bits. A larger value would spill into the neighbouring field's bits.
        /// </summary>
        public ErrorFirstField(ErrorTypes errorTypes, ErrorLevels level, ErrorBases baseType)
        {
            ErrorType = errorTypes;
            Level = level;
            BaseType = baseType;
            Code = (byte)(((byte)ErrorType << 7) | ((byte)Level << 5) | (byte)BaseType);
        }

    }



    /// <summary>
    /// FirstByte, ApplicationCode and ComponentCode carry Order 0 to 2. This matches their
    /// positions in FullCode from the high byte down.
    /// </summary>
    public class ProtocolErrorCode
    {
        [ProtocolField(Order = 0)]
        public byte FirstByte;

        [ProtocolField(Order = 1)]
        public byte ApplicationCode;

        [ProtocolField(Order = 2)]
        public UInt16 ComponentCode;

        /// <summary>
        /// 得到第一个error Base字段
        /// </summary>
        public ErrorFirstField ErrorTypeAndBase
        {
            // A new ErrorFirstField is decoded from FirstByte on every read, so it always reflects
            // the current FirstByte.
            get { return new ErrorFirstField(FirstByte); }
        }

        public ProtocolErrorCode()
        {
            FirstByte = 0;
            ApplicationCode = 0;
            ComponentCode = 0;
        }

        /// <summary>
        /// Chains to the ErrorFirstField constructor. Note the different parameter order: the
        /// component code comes before the optional application code.
        /// </summary>
        public ProtocolErrorCode(ErrorTypes type, ErrorLevels level, ErrorBases baseCode, UInt16 componentCode, byte applicationCode = 0)
            : this(new ErrorFirstField(type, level, baseCode), applicationCode, componentCode)
        {
        }

        /// <summary>
        /// Callers must pass a non-null baseTypeCode; CreateExpertError substitutes a default
        /// before calling here.
        /// </summary>
        public ProtocolErrorCode(ErrorFirstField baseTypeCode, byte applicationCode, ushort componentCode)
        {
            this.FirstByte = baseTypeCode.Code;
            this.ApplicationCode = applicationCode;
            this.ComponentCode = componentCode;

            System.Diagnostics.Debug.Assert(baseTypeCode != null, "baseCode != null");
        }

        /// <summary>
        /// Inverse of FullCode. 0xA501001A gives FirstByte 0xA5, ApplicationCode 0x01 and
        /// ComponentCode 0x001A.
        /// </summary>
        public ProtocolErrorCode(uint fullCode)
        {
            FirstByte = (byte)((fullCode & 0xFF000000) >> 24);
            ApplicationCode = (byte)((fullCode & 0x00FF0000) >> 16);
            ComponentCode = (ushort)((fullCode & 0x0000FFFF));
        }

        /// <summary>
        /// Bits 31–24 hold FirstByte, bits 23–16 hold ApplicationCode and bits 15–0 hold
        /// ComponentCode.
        /// </summary>
        public uint FullCode => (uint)FirstByte << 24 | (uint)ApplicationCode << 16 | (uint)ComponentCode;

        /// <summary>
        /// Only the base and the component code affect the text. Type, level and application code
        /// are ignored, and the passed culture stays set afterwards.
        /// </summary>
        public string GetDescription(System.Globalization.CultureInfo culture)
        {
            return ErrorDefine.GetErrorDescription(this.ErrorTypeAndBase.BaseType, this.ComponentCode, culture);
        }

        /// <summary>
        /// 状态转移相关错误码。
        /// 一般情况下，仪器错误码都为 00 00 0000 这种状态。
        /// 但如果上位机在过程中下达的设置仪器的命令报错了，则错误码一般为 01 XX 0000 这样的状态。 XX是具体的编号。
        /// </summary>
        public bool IsStateTransferErrorCode => this.ApplicationCode != 0;
    }
}
