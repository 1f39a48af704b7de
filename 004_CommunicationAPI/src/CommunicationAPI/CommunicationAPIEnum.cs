using System;

namespace CommunicationAPI
{
    /// <summary>
    /// Indicates the communication status of the command.
    /// </summary>
    public enum CmdState
    {
        /// <summary>
        /// Command execution succeeded
        /// </summary>
        Success = 0,
        /// <summary>
        /// Command execution failed
        /// </summary>
        Failed = 1,
        /// <summary>
        ///  The command failed to execute due to communication disconnection during command execution
        /// </summary>
        Disconnect = 2,
        /// <summary>
        ///  The instruction did not respond because the communication timed out and the execution failed
        /// </summary>
        Timeout = 3,
        /// <summary>
        /// Command transfer does not comply with protocol rules
        /// </summary>
        CommandFormatError=4,
        /// <summary>
        /// Communication error
        /// </summary>
        SocketError = 5,
    }


    /// <summary>
    /// 向外部提供检测的模块类型
    /// </summary>
    [Flags]
    public enum CytoInstrumentType : int
    {
        /// <summary>
        /// 表示HPS模块
        /// </summary>
        HPS = 1,

        /// <summary>
        /// 主控软件在lnaraMasterControl中，主服务是INARAMasterService
        /// </summary>
        MasterNios = 2,

        /// <summary>
        /// 表示流路单板
        /// </summary>
        OpticsFludicsNios = 4,

        /// <summary>
        /// 智能分选的单板
        /// </summary>
        IntellisortNios = 8,

        /// <summary>
        /// 流容单板
        /// </summary>
        DropsNios = 16,

        /// <summary>
        /// 分选单板
        /// </summary>
        SortDecisionNios = 32,

        /// <summary>
        /// 流路FPGA固件
        /// </summary>
        FludicFirmware = 64,

        /// <summary>
        /// 激光FPGA固件
        /// </summary>
        LaserFirmware = 128,

        /// <summary>
        /// cyclone-IV固件
        /// </summary>
        CycloneFirmware = 256,

        /// <summary>
        /// arria-V固件
        /// </summary>
        SortFirmware = 512,

        /// <summary>
        /// master的FPGA固件
        /// </summary>
        FPGA = 1024,

        /// <summary>
        /// Linux
        /// </summary>
        Linux = 2048,

        /// <summary>
        /// 操控服务
        /// </summary>
        CtrlService = 4096,

        /// <summary>
        /// 相机
        /// </summary>
        Camera = 8192
    }
}
