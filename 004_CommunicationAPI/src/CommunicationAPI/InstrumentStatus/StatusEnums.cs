namespace CommunicationAPI.InstrumentStatus
{
    // The status enums the driver's callers use. The members are those the code names; where a value comes from the
    // instrument as a byte, the enum is a byte and only the values the code itself needs are named.

    /// <summary>
    /// State of the instrument's master board (ReportDeviceInfo.Status); checked with Enum.IsDefined on the byte.
    /// Standby and Ready are the states that the instrument commands StandbyToReady / ReadyToStandby name.
    /// </summary>
    public enum MasterNIOSStates : byte
    {
        PowerOff = 0,
        CytometerDown = 1,
        Standby = 2,
        Ready = 3,
        Unknown = 0xFF
    }

    /// <summary>
    /// Power state; the same values as the wire enum StatusProtocol.PowerState.
    /// </summary>
    public enum PowerStates
    {
        PowerOff = 0,
        PowerOn = 1,
        Disconnected = 2
    }

    /// <summary>
    /// Sample loader state, as the instrument sends it.
    /// </summary>
    public enum LoaderStates : byte
    {
    }

    /// <summary>
    /// Maintain state (ReportMaintainStates.MaintainCode).
    /// </summary>
    public enum MaintainStateEnum : byte
    {
        Ready_State = 0,
        Maintain_State = 1,
        AutoRecovery_State = 2,
        Error_State = 3,
        Monitor_State = 4,
        Pause_State = 5,
        SetupMaintain_State = 6,
        Unknow = 0xFF
    }

    /// <summary>
    /// Drops board state (ReportMaintainStates.DropsCode).
    /// </summary>
    public enum DropsNIOSStates : byte
    {
        Unknow = 0xFF
    }

    /// <summary>
    /// Waste state, from the waste level in percent (ParseDeviceInfoReport).
    /// </summary>
    public enum WasteStatusEnum
    {
        Normal = 0,
        Warning = 1,
        Error = 2,
        Empty = 3,
        Unknown = 0xFF
    }

    /// <summary>
    /// Sheath state codes of ReportDeviceInfo.SheathState.
    /// </summary>
    public enum SheathStatusEnum : byte
    {
        Normal = 0,
        Warning = 1,
        EmptyError = 2,
        FullError = 3
    }

    public enum StateChangeType
    {
        StateMustChanged,
        OnlyErrorChanged
    }

    public enum MaintianStateChangeType
    {
        StateMustChanged,
        OnlyErrorChanged
    }

    public enum SubNIOSType
    {
        MasterNIOS,
        Power,
        Sampleloader
    }

    /// <summary>
    /// IntelliSort state (QueryIntellisortStatus.Status).
    /// </summary>
    public enum IntellisortStates : byte
    {
        Unknow = 0xFF
    }

    public enum LaserStatusEnum
    {
        Normal,
        Warning,
        Error
    }

    /// <summary>
    /// Waste stream pattern (ReportDeviceInfo.Pattern), as the instrument sends it.
    /// </summary>
    public enum WasteStreamPatterns : byte
    {
    }

    /// <summary>
    /// Sample chamber position, bits 3-4 of ReportDeviceInfo.MiscStates.
    /// </summary>
    public enum SampleChamberPosition : byte
    {
    }

    /// <summary>
    /// FirmwareUpgradeStatus.Status: whether the instrument is upgrading its firmware; checked with Enum.IsDefined on an int.
    /// </summary>
    public enum FirmwareUpgradeStatus
    {
        NotUpgrading = 0,
        Upgrading = 1
    }
}
