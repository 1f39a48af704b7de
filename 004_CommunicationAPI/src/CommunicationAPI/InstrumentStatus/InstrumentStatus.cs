/*
 * Holds one snapshot of instrument readings: pressures, fluid levels, chamber and door states,
 * lasers, stream and sort settings. It also defines two small state holders. An InstrumentStates
 * instance is filled either through its public setters or, in one step, by SetStatus, which copies
 * every field from another snapshot while holding a writer lock. SetStatus copies array fields
 * element by element into this instance's own fixed six-slot arrays, so the two objects never
 * share those arrays. InterlockState starts at 0xFF and SetStatus forces it back to 0xFF whenever
 * the copied status is CytometerDown or PowerOff.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using CommunicationAPI.Errors;
using static Protocol_CSharp.ProtocolStruct.StatusProtocol;
using System.Threading;

namespace CommunicationAPI.InstrumentStatus
{
    public class InstrumentStates
    {
        /// <summary>
        /// A new snapshot reports the interlock as 0xFF until a real value is copied in. This is
        /// the same marker SetStatus uses for a down or powered-off instrument.
        /// </summary>
        public InstrumentStates()
        {
            this.InterlockState = 0xFF;
        }
        public MasterNIOSStates Status { get; set; }
        public float? SamplePressure { get; set; }

        public float? SheathTemperature { get; set; }

        public float? SheathPressure { get; set; }

        public byte SheathState { get; set; }

        public short? SheathLeastRemainTime { get; set; }
        public short? SheathMostRemainTime { get; set; }

        public byte WastePercent { get; set; }

        public WasteStatusEnum WasteState { get; set; }

        public short? WasteLeastRemainTime { get; set; }

        public short? WasteMostRemainTime { get; set; }

        public byte VacummChamberState { get; set; }
        public byte PressureChamberState { get; set; }
        public byte CleanReservoirState { get; set; }

        public byte InterlockState { get; set; }

        public short LEDState { get; set; }

        public byte WasterCatcherState { get; set; }

        public byte OutputHolderState { get; set; }

        public float OnlineSheathPressure { get; set; }

        public PowerStates LastPowerState { get; set; }
        public CameraConnectState LastCameraConnectState { get; set; }

        /// <summary>
        /// Only the shown code declares this queue; nothing here reads or writes it.
        /// </summary>
        private readonly ConcurrentQueue<PowerStates> _powerStates = new ConcurrentQueue<PowerStates>();
        public LoaderStates LoaderState { get; set; }

        private readonly ConcurrentQueue<LoaderStates> _loaderStates =
            new ConcurrentQueue<LoaderStates>();

        /// <summary>
        /// Only SetStatus takes this lock, and it takes it as a writer. The property getters and
        /// setters do not take it.
        /// </summary>
        private readonly ReaderWriterLock _rwLocker = new ReaderWriterLock();
        public float? BreakoffPos { get; set; }
        public float? DropDelay { get; set; }
        public DateTime? LastSortCalibration { get; set; }
        public byte LastSortCalibrationResult { get; set; }
        public byte SampleChamberDoorState { get; set; }

        public float PressureChamberPressure { get; set; }
        public float VacuumChamberPressure { get; set; }
        public float SampleSensorPressure { get; set; }
        public byte InterLockOpenedFlag { get; set; }
        /// <summary>
        /// The laser arrays are allocated once with six slots and are never replaced. SetStatus
        /// copies into them with CopyTo at index 0, so a source array with more than six elements
        /// throws ArgumentException in the middle of a copy.
        /// </summary>
        public float[] LaserPower = new float[6];
        public float[] LaserTemperature = new float[6];
        /// <summary>
        /// The named per-laser properties and the six-slot arrays are separate storage. SetStatus
        /// copies both sets independently, and this class does not keep them in sync.
        /// </summary>
        public float Laser405Power { get; set; }
        public float Laser405Temperature { get; set; }
        public int Laser405OnOff { get; set; }
        public float Laser488Power { get; set; }
        public float Laser488Temperature { get; set; }
        public int Laser488OnOff { get; set; }
        public float Laser561Power { get; set; }
        public float Laser561Temperature { get; set; }
        public int Laser561OnOff { get; set; }
        public float Laser561QDPower { get; set; }
        public float Laser561QDTemperature { get; set; }
        public int Laser561QDOnOff { get; set; }
        public float Laser638T1Power { get; set; }
        public float Laser638T1Temperature { get; set; }
        public int Laser638T1OnOff { get; set; }
        public float Laser638T2Power { get; set; }
        public float Laser638T2Temperature { get; set; }
        public int Laser638T2OnOff { get; set; }

        public float SheathWeight { get; set; }

        public byte CycloneState { get; set; }

        public WasteStreamPatterns Pattern { get; set; }

        public byte StreamState { get; set; }

        public byte SortModuleArcState { get; set; }

        public byte MixingMotorState { get; set; }

        public LaserStatusEnum[] LaserStates = new LaserStatusEnum[6];

        public float Amplitude { get; set; }

        public uint Frequency { get; set; }

        public uint BypassValue0 { get; set; }
        public uint BypassValue1 { get; set; }

        public bool[] LaserBypass = new bool[6];

        public bool CycloneStateByPass { get; set; }

        public bool SideStreamLedByPass { get; set; }

        public TopDropChangeStatEnum TopDropState { get; set; }

        /// <summary>
        /// Overwrites this snapshot with every value from stat, except that the interlock is masked
        /// for down or powered-off states. The writer lock is requested with a 100 ms timeout. If
        /// it cannot be taken in time, the lock API throws before the try block runs, so the
        /// finally never releases a lock that was not acquired. A null stat throws
        /// NullReferenceException at the first field read, inside the try, and the finally then
        /// releases the lock.
        /// </summary>
        public void SetStatus(InstrumentStates stat)
        {
            _rwLocker.AcquireWriterLock(100);
            try
            {
                Status = stat.Status;
                LastPowerState = stat.LastPowerState;
                LastCameraConnectState = stat.LastCameraConnectState;
                SamplePressure = stat.SamplePressure;
                SampleSensorPressure = stat.SampleSensorPressure;
                SheathTemperature = stat.SheathTemperature;
                SheathPressure = stat.SheathPressure;
                SheathState = stat.SheathState;
                SheathLeastRemainTime = stat.SheathLeastRemainTime;
                SheathMostRemainTime = stat.SheathMostRemainTime;
                WastePercent = stat.WastePercent;
                WasteState = (WasteStatusEnum)stat.WasteState;
                WasteLeastRemainTime = stat.WasteLeastRemainTime;
                WasteMostRemainTime = stat.WasteMostRemainTime;
                VacummChamberState = stat.VacummChamberState;
                PressureChamberState = stat.PressureChamberState;
                CleanReservoirState = stat.CleanReservoirState;
                //当前状态是关机或者开机，光路恒流源还没开，此时获取的光路恒流源的值可能全为0xFF.此时状态显示为FF
                if (stat.Status == MasterNIOSStates.CytometerDown || stat.Status == MasterNIOSStates.PowerOff)
                {
                    // When stat.Status is CytometerDown or PowerOff, the interlock reads as 0xFF
                    // whatever stat.InterlockState holds. For example, a PowerOff snapshot
                    // carrying 0x00 still ends up stored as 0xFF.
                    this.InterlockState = 0xFF;
                }
                else
                {
                    this.InterlockState = stat.InterlockState;
                }

                LEDState = stat.LEDState;
                this.WasterCatcherState = stat.WasterCatcherState;
                this.OutputHolderState = stat.OutputHolderState;
                LoaderState = stat.LoaderState;
                OnlineSheathPressure = stat.OnlineSheathPressure;
                BreakoffPos = stat.BreakoffPos;
                DropDelay = stat.DropDelay;
                LastSortCalibration = stat.LastSortCalibration;
                LastSortCalibrationResult = stat.LastSortCalibrationResult;
                InterLockOpenedFlag = stat.InterLockOpenedFlag;
                this.SampleChamberDoorState = stat.SampleChamberDoorState;
                // SampleChamberPosition, SOLBase and TemperatureBase are declared below SetStatus,
                // but SetStatus copies them like the other fields.
                this.SampleChamberPosition = stat.SampleChamberPosition;
                MixingMotorState = stat.MixingMotorState;
                SheathWeight = stat.SheathWeight;
                StreamState = stat.StreamState;
                SortModuleArcState = stat.SortModuleArcState;

                PressureChamberPressure = stat.PressureChamberPressure;
                VacuumChamberPressure = stat.VacuumChamberPressure;
                Laser405Power = stat.Laser405Power;
                Laser405Temperature = stat.Laser405Temperature;
                Laser405OnOff = stat.Laser405OnOff;
                Laser488Power = stat.Laser488Power;
                Laser488Temperature = stat.Laser488Temperature;
                Laser488OnOff = stat.Laser488OnOff;
                Laser561Power = stat.Laser561Power;
                Laser561Temperature = stat.Laser561Temperature;
                Laser561OnOff = stat.Laser561OnOff;
                Laser561QDPower = stat.Laser561QDPower;
                Laser561QDTemperature = stat.Laser561QDTemperature;
                Laser561QDOnOff = stat.Laser561QDOnOff;
                Laser638T1Power = stat.Laser638T1Power;
                Laser638T1Temperature = stat.Laser638T1Temperature;
                Laser638T1OnOff = stat.Laser638T1OnOff;
                Laser638T2Power = stat.Laser638T2Power;
                Laser638T2Temperature = stat.Laser638T2Temperature;
                Laser638T2OnOff = stat.Laser638T2OnOff;
                // These are element copies, not reference assignments. Later changes to stat's
                // arrays do not show up here.
                stat.LaserPower.CopyTo(LaserPower, 0);
                stat.LaserTemperature.CopyTo(LaserTemperature, 0);
                stat.LaserStates.CopyTo(LaserStates, 0);
                CycloneState = stat.CycloneState;
                Pattern = stat.Pattern;
                stat.LaserBypass.CopyTo(LaserBypass, 0);
                SideStreamLedByPass = stat.SideStreamLedByPass;
                CycloneStateByPass = stat.CycloneStateByPass;
                BypassValue0 = stat.BypassValue0;
                BypassValue1 = stat.BypassValue1;
                Amplitude = stat.Amplitude;
                Frequency = stat.Frequency;
                TopDropState = stat.TopDropState;
                SOLBase = stat.SOLBase;
                TemperatureBase = stat.TemperatureBase;

            }
            finally
            {
                _rwLocker.ReleaseWriterLock();
            }
        }

        public float SOLBase { get; set; }

        public float TemperatureBase { get; set; }

        public SampleChamberPosition SampleChamberPosition { get; set; }
    }

    public class IntellisortStateAndErrors
    {
        /// <summary>
        /// The state starts as Unknow and the error list starts empty, so a fresh instance never
        /// hands out a null list. A caller can still assign null through the public setter.
        /// </summary>
        public IntellisortStateAndErrors()
        {
            this.State = IntellisortStates.Unknow;
            this.ErrorCodeList = new List<int>();
        }
        public IntellisortStates State { get; set; }
        public List<int> ErrorCodeList { get; set; }
    }
    public class MaintainStates
    {
        /// <summary>
        /// This is a fixed sequence of six maintain states. It is a static array, so all code
        /// shares one instance.
        /// </summary>
        public static MaintainStateEnum[] MaintainStateList = new MaintainStateEnum[]
        {
            MaintainStateEnum.Maintain_State, MaintainStateEnum.AutoRecovery_State, MaintainStateEnum.Error_State,
            MaintainStateEnum.Monitor_State, MaintainStateEnum.Pause_State, MaintainStateEnum.SetupMaintain_State,
        };
    }
}
