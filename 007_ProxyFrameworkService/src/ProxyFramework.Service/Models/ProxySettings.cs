using System;
using System.Net;

namespace ProxyFramework.Models
{
    /// <summary>
    /// Proxy configuration settings for the Oblerel Connect application
    /// </summary>
    public class ProxySettings
    {
        /// <summary>
        /// Type of proxy configuration
        /// </summary>
        public ProxyType ProxyType { get; set; }

        /// <summary>
        /// Proxy server address (hostname or IP)
        /// </summary>
        public string ProxyAddress { get; set; }

        /// <summary>
        /// Proxy server port
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Username for proxy authentication (optional)
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Password for proxy authentication (optional)
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Tracks how the proxy settings were detected (for internal use)
        /// </summary>
        public ProxyDetectionMethod DetectionMethod { get; set; }

        public ProxySettings()
        {
            ProxyType = ProxyType.None;
            ProxyAddress = string.Empty;
            // Port defaults to 8080 even when ProxyType is None; it matters only once an address
            // is set.
            Port = 8080;
            Username = string.Empty;
            Password = string.Empty;
            DetectionMethod = ProxyDetectionMethod.None;
        }

        /// <summary>
        /// Creates a WebProxy object from these settings
        /// </summary>
        public IWebProxy? CreateWebProxy()
        {
            try
            {
                // Only Manual and AutoDetect with a non-blank address produce a proxy; every other
                // case returns null.
                if ((ProxyType != ProxyType.Manual && ProxyType != ProxyType.AutoDetect) ||
                    string.IsNullOrWhiteSpace(ProxyAddress))
                {
                    return null;
                }

                var uriBuilder = new UriBuilder("http", ProxyAddress, Port);
                WebProxy proxy = new(uriBuilder.Uri)
                {
                    BypassProxyOnLocal = true,
                    UseDefaultCredentials = false
                };

                // Add credentials ONLY if username is present
                if (!string.IsNullOrEmpty(Username))
                {
                    // A password without a username is ignored, and with default credentials off
                    // the proxy then gets no credentials at all.
                    proxy.Credentials = new NetworkCredential(Username, Password);
                }

                return proxy;
            }
            catch
            {
                // Any failure building the URI, such as an out-of-range port or an invalid host,
                // yields null instead of throwing.
                return null;
            }
        }

        /// <summary>
        /// Gets a user-friendly display string
        /// </summary>
        public string GetDisplaySummary()
        {
            if (ProxyType == ProxyType.None)
            {
                return "No proxy";
            }
            else if (ProxyType == ProxyType.AutoDetect)
            {
                // Show what was actually detected with credential status
                string detectedMethod = GetDetectionMethodDisplay();
                bool hasCredentials = !string.IsNullOrEmpty(Username);

                // If we detected a working proxy, show it; otherwise just show the detection method
                if (!string.IsNullOrEmpty(ProxyAddress))
                {
                    return $"Auto-detect via {detectedMethod} ({ProxyAddress}:{Port}, Credentials: {(hasCredentials ? "Yes" : "No")})";
                }
                else
                {
                    return $"Auto-detect via {detectedMethod} (No proxy detected, Credentials: {(hasCredentials ? "Yes" : "No")})";
                }
            }
            else if (ProxyType == ProxyType.Manual)
            {
                bool hasCredentials = !string.IsNullOrEmpty(Username);
                // User-configured manual proxies get no suffix; any other detection method appends
                // one, e.g. " [Detected: Environment Variable]".
                string methodInfo = DetectionMethod == ProxyDetectionMethod.UserConfigured ?
                    "" : $" [Detected: {GetDetectionMethodDisplay()}]";
                return $"{ProxyAddress}:{Port} (Credentials: {(hasCredentials ? "Yes" : "No")}){methodInfo}";
            }

            // Reached for any ProxyType value outside None, AutoDetect and Manual.
            return "Unknown";
        }

        /// <summary>
        /// Gets a user-friendly display string for how proxy was detected
        /// </summary>
        private string GetDetectionMethodDisplay()
        {
            // A ProxyDetectionMethod member without a case here shows as "Unknown Method".
            return DetectionMethod switch
            {
                ProxyDetectionMethod.None => "No Detection",
                ProxyDetectionMethod.WindowsManualProxy => "Windows Manual Proxy",
                ProxyDetectionMethod.WindowsModernProxy => "Windows Settings App",
                ProxyDetectionMethod.EnvironmentVariable => "Environment Variable",
                ProxyDetectionMethod.PACFile => "PAC File",
                ProxyDetectionMethod.SystemDefault => "System Default",
                ProxyDetectionMethod.WPADWithPAC => "WPAD with PAC",
                ProxyDetectionMethod.WPADDiscovery => "WPAD Discovery",
                ProxyDetectionMethod.UserConfigured => "User Configured",
                _ => "Unknown Method"
            };
        }
    }
}
