using System;

namespace ProxyFramework.Models
{
    /// <summary>
    /// Proxy detection method
    /// </summary>
    public enum ProxyDetectionMethod
    {
        /// <summary>
        /// No detection method used
        /// </summary>
        None,

        /// <summary>
        /// Windows manual proxy settings (legacy registry)
        /// </summary>
        WindowsManualProxy,

        /// <summary>
        /// Windows modern proxy settings (WinHTTP)
        /// </summary>
        WindowsModernProxy,

        /// <summary>
        /// Environment variables (HTTP_PROXY, HTTPS_PROXY)
        /// </summary>
        EnvironmentVariable,

        /// <summary>
        /// Proxy Auto-Config (PAC) file
        /// </summary>
        PACFile,

        /// <summary>
        /// System default proxy configuration
        /// </summary>
        SystemDefault,

        /// <summary>
        /// Web Proxy Auto-Discovery (WPAD)
        /// </summary>
        WPADWithPAC,

        /// <summary>
        /// WPAD discovery only (no PAC file)
        /// </summary>
        WPADDiscovery,

        /// <summary>
        /// User manually configured proxy settings
        /// </summary>
        UserConfigured
    }
}
