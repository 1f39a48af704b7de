namespace CommunicationAPI.InstrumentStatus
{
    #region Notifier-Instrument state definations

    /// <summary>
    /// 1.9.1.52: 0 - Not connected. 1 - connected. 2 - connected and working
    /// </summary>
    public enum CameraConnectState
    {
        Disconnnect = 0,

        /// <summary>
        /// Implicitly 1, with Working 2; inserting members above shifts them off the documented
        /// codes.
        /// </summary>
        Connect,

        Working
    }

    #endregion Notifier-Instrument state definations
    /// <summary>
    /// 1.9.1.62: 0. LED OFF 1. LED On
    /// </summary>
    public enum CharmberLEDState
    {
        OFF = 0,
        ON = 1
    }


}
