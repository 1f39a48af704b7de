namespace ProxyFramework.Models
{
    /// <summary>
    /// Proxy configuration type
    /// </summary>
    public enum ProxyType
    {
        /// <summary>
        /// None is 0, the enum default, and every detector returns it for nothing found.
        /// </summary>
        None,
        AutoDetect,
        /// <summary>
        /// Only Manual makes TestProxyConnection apply CreateWebProxy; the detectors never produce
        /// it.
        /// </summary>
        Manual
    }

    /// <summary>
    /// Details about how proxy was detected
    /// </summary>
    public enum ProxyDetectionMethod
    {
        None,
        WindowsManualProxy,
        WindowsModernProxy,
        EnvironmentVariable,
        PACFile,
        SystemDefault,
        WPADWithPAC,
        WPADDiscovery,
        UserConfigured
    }

    /// <summary>
    /// Result of the "No Connection" dialog interaction
    /// </summary>
    public enum NoConnectionDialogResult
    {
        /// <summary>
        /// Also returned by ShowNoConnectionWindow when showing the dialog fails.
        /// </summary>
        Cancel,
        Retry,
        ConfigureProxy
    }
}
