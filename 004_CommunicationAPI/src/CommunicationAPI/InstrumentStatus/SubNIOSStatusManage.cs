/*
 * Tracks the latest master, power and sample loader statuses and reports changes to the
 * CommandDriver. Each setter compares the new State value with the stored one and calls
 * DoCytometerStatusChanged only when the state differs. The one exception is the master status,
 * which also reports errors that arrive without a state change. NIOSStatus and its three
 * subclasses carry an integer state tagged with the sub-NIOS type it came from.
 */
using CommunicationAPI.Errors;
using System.Collections.Generic;

namespace CommunicationAPI.InstrumentStatus
{
    public class NIOSStatus
    {
        public SubNIOSType NIOSType { get; set; }
        public int State { get; set; }
        /// <summary>
        /// Subclasses pass their enum value as an int and then set NIOSType themselves. The base
        /// constructor leaves NIOSType at its default.
        /// </summary>
        protected NIOSStatus(int state)
        {
            this.State = state;
        }
    }

    /// <summary>
    /// 简化处理FCS子NIOS状态是由Driver驱动，对状态错误没有详细记录，只有对外体现最后实际状态的时候才做具体判断(例如Intellisort状态正常，但Errors告知有误，则DE状态为误).
    /// 使改变的同时引发回调
    /// </summary>
    internal class SubNIOSStatusManage
    {
        private MasterNIOSStatus _lastMasterStatus;
        private PowerStatus _lastPowerStatus;
        private SampleloaderStatus _lastSampleloaderStatus;

        public SubNIOSStatusManage(CommandDriver driver)
        {
            this._Driver = driver;
        }

        private CommandDriver _Driver { get; set; }

        /// <summary>
        /// Reads and writes lock on this instance, so concurrent master updates are compared and
        /// reported one at a time. The power and sample loader properties below take no lock.
        /// </summary>
        public MasterNIOSStatus LastMasterNiosStatus
        {
            get
            {
                lock (this)
                {
                    return _lastMasterStatus;
                }
            }
            set
            {
                lock (this)
                {
                    // If the state is unchanged, the stored object is kept. Non-empty errors are
                    // then reported as OnlyErrorChanged, paired with the old status object. For
                    // example, if Running is stored and a new Running arrives with two errors, one
                    // callback fires with the old object and those two errors. A Running with no
                    // errors fires nothing. The value must not be null, because State and
                    // WorkflowErrors are read from it.
                    if (_lastMasterStatus != null && _lastMasterStatus.State == value.State)
                    {
                        if (value.WorkflowErrors.Count > 0)
                        {
                            _Driver.DoCytometerStatusChanged(_lastMasterStatus, value.WorkflowErrors,
                                StateChangeType.OnlyErrorChanged);
                        }
                        return;
                    }
                    // The first status (when nothing is stored) or a new state replaces the stored
                    // object. It is always reported as StateMustChanged, even when its error list
                    // is empty.
                    _lastMasterStatus = value;
                    _Driver.DoCytometerStatusChanged(_lastMasterStatus, _lastMasterStatus.WorkflowErrors,
                        StateChangeType.StateMustChanged);
                }
            }
        }

        public PowerStatus LastPowerStatus
        {
            get
            {
                return _lastPowerStatus;
            }
            // Same state, so no callback. Otherwise the new status is stored and reported with a
            // null error list, because power status carries no errors.
            set
            {
                if (_lastPowerStatus != null && _lastPowerStatus.State == value.State)
                {
                    return;
                }
                _lastPowerStatus = value;
                _Driver.DoCytometerStatusChanged(_lastPowerStatus, null,
                    StateChangeType.StateMustChanged);
            }
        }

        public SampleloaderStatus LastsampleloaderStatus
        {
            get
            {
                return _lastSampleloaderStatus;
            }
            set
            {
                // This follows the same rule as power: an equal State is ignored, and a new one is
                // stored and reported with null errors.
                if (_lastSampleloaderStatus != null && _lastSampleloaderStatus.State == value.State)
                {
                    return;
                }
                _lastSampleloaderStatus = value;
                _Driver.DoCytometerStatusChanged(_lastSampleloaderStatus, null,
                    StateChangeType.StateMustChanged);
            }
        }
    }

    public class MasterNIOSStatus : NIOSStatus
    {
        public StateChangeType ChangeType;
        /// <summary>
        /// The state passes through byte before being stored as an int. Only the low eight bits of
        /// the enum value are kept.
        /// </summary>
        public MasterNIOSStatus(MasterNIOSStates state)
            : base((byte)state)
        {
            this.NIOSType = SubNIOSType.MasterNIOS;
        }
        public List<InstrumentError> WorkflowErrors = new List<InstrumentError>();
    }

    public class PowerStatus : NIOSStatus
    {
        public PowerStatus(PowerStates state)
            : base((int)state)
        {
            this.NIOSType = SubNIOSType.Power;
        }
    }

    public class SampleloaderStatus : NIOSStatus
    {
        public SampleloaderStatus(LoaderStates state)
            : base((int)state)
        {
            this.NIOSType = SubNIOSType.Sampleloader;
        }
    }
}
