using System;
using System.Net;

namespace ProxyFramework.Models
{
    /// <summary>
    /// Represents proxy configuration settings
    /// </summary>
    public class ProxySettings
    {
        /// <summary>
        /// Type of proxy configuration
        /// </summary>
        public ProxyType ProxyType { get; set; }
        
        /// <summary>
        /// The proxy server address
        /// </summary>
        public string ProxyAddress { get; set; }
        
        /// <summary>
        /// The proxy server port
        /// </summary>
        public int Port { get; set; }
        
        /// <summary>
        /// Username for proxy authentication (if required)
        /// </summary>
        public string Username { get; set; }
        
        /// <summary>
        /// Password for proxy authentication (if required)
        /// </summary>
        public string Password { get; set; }
        
        /// <summary>
        /// Method used to detect this proxy configuration
        /// </summary>
        public ProxyDetectionMethod DetectionMethod { get; set; }
        
        /// <summary>
        /// Default constructor
        /// </summary>
        public ProxySettings()
        {
            ProxyType = ProxyType.None;
            ProxyAddress = string.Empty;
            Port = 8080; // Common proxy port
            Username = string.Empty;
            Password = string.Empty;
            DetectionMethod = ProxyDetectionMethod.None;
        }
        
        /// <summary>
        /// Creates a WebProxy object from these settings
        /// </summary>
        /// <returns>WebProxy object configured with these settings, or null if no proxy</returns>
        public IWebProxy? CreateWebProxy()
        {
            try
            {
                // Only Manual and AutoDetect yield a proxy, and only with a non-blank address.
                // Every other case returns null, meaning a direct connection.
                if ((ProxyType != ProxyType.Manual && ProxyType != ProxyType.AutoDetect) || string.IsNullOrWhiteSpace(ProxyAddress))
                    return null;
                    
                var uri = new UriBuilder("http", ProxyAddress, Port).Uri;
                // Local addresses skip the proxy, and the process's Windows login is never sent.
                // Only the stored credentials can be.
                var proxy = new WebProxy(uri)
                {
                    BypassProxyOnLocal = true,
                    UseDefaultCredentials = false
                };
                
                // Add credentials if provided
                if (!string.IsNullOrEmpty(Username))
                {
                    // Credentials are attached only when Username is non-empty; a password without
                    // a username is not sent.
                    proxy.Credentials = new NetworkCredential(Username, Password);
                }
                
                return proxy;
            }
            catch
            {
                return null;
            }
        }
        
        /// <summary>
        /// Gets a detailed display string for this proxy configuration
        /// </summary>
        /// <returns>Human-readable string of proxy settings with detection method details</returns>
        public string GetDisplaySummary()
        {
            if (ProxyType == ProxyType.None)
                return "No proxy";
                
            if (ProxyType == ProxyType.AutoDetect)
            {
                var methodDisplay = GetDetectionMethodDisplay();
                var hasCredentials = !string.IsNullOrEmpty(Username);
                
                // AutoDetect can carry no address when detection found none, and that case still
                // names the detection method.
                if (!string.IsNullOrEmpty(ProxyAddress))
                {
                    return $"Auto-detect via {methodDisplay} ({ProxyAddress}:{Port}, Credentials: {(hasCredentials ? "Yes" : "No")})";
                }
                else
                {
                    return $"Auto-detect via {methodDisplay} (No proxy detected, Credentials: {(hasCredentials ? "Yes" : "No")})";
                }
            }
            
            if (ProxyType == ProxyType.Manual)
            {
                var hasCredentials = !string.IsNullOrEmpty(Username);
                // A manual entry shows its origin only when it came from detection rather than
                // from the user.
                var methodInfo = DetectionMethod != ProxyDetectionMethod.UserConfigured 
                    ? $" [Detected: {GetDetectionMethodDisplay()}]"
                    : "";
                return $"{ProxyAddress}:{Port} (Credentials: {(hasCredentials ? "Yes" : "No")}){methodInfo}";
            }
            
            return "Unknown";
        }
        
        /// <summary>
        /// Gets a user-friendly display name for the detection method
        /// </summary>
        /// <returns>Display name for the detection method</returns>
        private string GetDetectionMethodDisplay()
        {
            // Enum members without a case here display as "Unknown Method".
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
