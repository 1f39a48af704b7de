/*
 * Finds an outbound proxy by trying sources in a fixed order: environment variables, the process
 * default web proxy, a WPAD host under the machine's DNS domain checked against the system proxy,
 * and finally that WPAD host by DNS alone. The first result whose ProxyType isn't None wins. Each
 * detector catches its own exceptions and returns a fresh ProxySettings, so a failing source just
 * hands control to the next one. DetectAndTestProxy runs the chain off the caller's thread and
 * confirms the winner with one HTTP GET. DetectProxyFromAllMethods is the same chain without the
 * system-proxy WPAD step.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Serilog;
using Microsoft.Win32;
using ProxyFramework.Models;
using ProxyFramework.Helpers;

namespace ProxyFramework.Detection
{
    /// <summary>
    /// Automatic proxy detection utilities
    /// </summary>
    public static class AutoProxyDetector
    {
        /// <summary>
        /// Forwards to ProxyHelper.Logger, so this class keeps no logger of its own, and assigning
        /// here also changes the logger ProxyHelper uses.
        /// </summary>
        public static ILogger Logger { get => ProxyHelper.Logger; set => ProxyHelper.Logger = value; }
        /// <summary>
        /// Detects proxy settings automatically using system methods
        /// </summary>
        /// <returns>Detected proxy settings, or settings of type None if none found</returns>
        public static ProxySettings DetectProxySettings()
        {
            Logger.Information("=== Starting Automatic Proxy Detection ===");

            // Environment variables come first, so an explicit HTTP(S)_PROXY takes precedence over
            // whatever the operating system is configured with.
            Logger.Information("Method 2: Checking environment variables for proxy...");
            var envSettings = DetectEnvironmentProxy();
            if (envSettings.ProxyType != ProxyType.None)
            {
                Logger.Information("Found environment proxy: {Summary}", envSettings.GetDisplaySummary());
                return envSettings;
            }
            Logger.Information("No environment proxy found");

            Logger.Information("Method 4: Checking system default proxy configuration...");
            var defaultSettings = DetectSystemDefaultProxy();
            if (defaultSettings.ProxyType != ProxyType.None)
            {
                Logger.Information("Found system proxy: {Summary}", defaultSettings.GetDisplaySummary());
                return defaultSettings;
            }
            Logger.Information("No system proxy found");

            // This step runs before the DNS-only WPAD check because it can return a concrete host
            // and port, while the DNS-only check can only report AutoDetect with no address.
            Logger.Information("Method 5: Checking WPAD with PAC file download...");
            var wpadPacSettings = DetectWPADWithPACProxy();
            if (wpadPacSettings.ProxyType != ProxyType.None)
            {
                Logger.Information("Found WPAD PAC proxy: {Summary}", wpadPacSettings.GetDisplaySummary());
                return wpadPacSettings;
            }
            Logger.Information("No WPAD PAC proxy found");

            Logger.Information("Method 6: Checking WPAD host via DNS...");
            var wpadSettings = DetectWPADProxy();
            if (wpadSettings.ProxyType != ProxyType.None)
            {
                Logger.Information("Found WPAD proxy suggestion: {Summary}", wpadSettings.GetDisplaySummary());
                return wpadSettings;
            }
            Logger.Information("No WPAD proxy discovered");

            Logger.Information("=== Automatic Detection Complete: No proxy detected ===");
            // ProxyType is set explicitly here, unlike the detectors' plain failure returns.
            return new ProxySettings { ProxyType = ProxyType.None };
        }

        /// <summary>
        /// Detects system default proxy configuration
        /// </summary>
        private static ProxySettings DetectSystemDefaultProxy()
        {
            try
            {
                // DefaultWebProxy is process-wide and can be set to null, which counts as no
                // proxy.
                var systemProxy = System.Net.WebRequest.DefaultWebProxy;
                if (systemProxy == null)
                {
                    return new ProxySettings();
                }

                // Test with the update server URL to see if proxy is returned
                var testUri = new Uri(ApiUris.GetUpdateServerUri());
                // A bypassed or direct destination shows up as null or as the test URI itself, so
                // the check below rules out both.
                var proxyUri = systemProxy.GetProxy(testUri);
                
                // If proxy is returned and it's different from the test URI, a proxy is configured
                if (proxyUri != null && proxyUri != testUri && !string.Equals(proxyUri.Host, testUri.Host, StringComparison.OrdinalIgnoreCase))
                {
                    Logger.Information("System proxy reported: {ProxyUri}", proxyUri);
                    return new ProxySettings
                    {
                        ProxyType = ProxyType.AutoDetect,
                        ProxyAddress = proxyUri.Host,
                        Port = proxyUri.Port,
                        DetectionMethod = ProxyDetectionMethod.SystemDefault
                    };
                }
                // The default proxy sends this URI directly.
                return new ProxySettings();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error detecting system default proxy");
                return new ProxySettings();
            }
        }

        /// <summary>
        /// Detects WPAD proxy using the system web proxy's PAC resolution
        /// </summary>
        private static ProxySettings DetectWPADWithPACProxy()
        {
            try
            {
                // Get the system domain name
                var domain = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().DomainName;
                
                // DomainName is empty on machines with no DNS domain, and then WPAD isn't
                // attempted at all.
                if (!string.IsNullOrEmpty(domain))
                {
                    var wpadHost = $"wpad.{domain}";
                    var wpadUrl = $"http://{wpadHost}/wpad.dat";
                    
                    Logger.Information("Attempting to download WPAD PAC file: {WpadUrl}", wpadUrl);
                    
                    try
                    {
                        // Try to resolve and check if WPAD host exists
                        var hostEntry = Dns.GetHostEntry(wpadHost);
                        // A name that can't be resolved makes GetHostEntry throw rather than
                        // return, which lands in the warning catch below.
                        if (hostEntry.AddressList.Length > 0)
                        {
                            // From here the method always returns AutoDetect. It includes a host
                            // and port when the system proxy names one for the update URI, and
                            // otherwise carries no address, since the WPAD host exists either way.
                            Logger.Information("WPAD host resolved, attempting to use system proxy with WPAD");
                            
                            // Use .NET's built-in proxy detection which includes WPAD
                            var systemProxy = System.Net.WebRequest.GetSystemWebProxy();
                            if (systemProxy != null)
                            {
                                var updateUri = new Uri(ApiUris.GetUpdateServerUri());
                                var proxyUri = systemProxy.GetProxy(updateUri);
                                
                                if (proxyUri != null && proxyUri != updateUri && 
                                    !string.Equals(proxyUri.Host, updateUri.Host, StringComparison.OrdinalIgnoreCase))
                                {
                                    Logger.Information("WPAD PAC resolved proxy: {ProxyUri}", proxyUri);
                                    // Port falls back to 8080 only when the Uri reports no
                                    // positive port.
                                    return new ProxySettings
                                    {
                                        ProxyType = ProxyType.AutoDetect,
                                        ProxyAddress = proxyUri.Host,
                                        Port = proxyUri.Port > 0 ? proxyUri.Port : 8080,
                                        DetectionMethod = ProxyDetectionMethod.WPADWithPAC
                                    };
                                }
                            }
                            
                            // If WPAD is configured, return auto-detect
                            return new ProxySettings
                            {
                                ProxyType = ProxyType.AutoDetect,
                                DetectionMethod = ProxyDetectionMethod.WPADWithPAC
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Warning(ex, "Failed to process WPAD PAC file");
                    }
                }
                
                // Reached when there is no domain, the host has no addresses, or the lookup
                // failed.
                return new ProxySettings();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error during WPAD PAC detection");
                return new ProxySettings();
            }
        }

        /// <summary>
        /// Detects WPAD proxy configuration via DNS discovery only
        /// </summary>
        private static ProxySettings DetectWPADProxy()
        {
            try
            {
                // Get the system domain name
                var domain = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().DomainName;
                
                // Same domain-based host name as the PAC step, e.g. wpad.corp.local.
                if (!string.IsNullOrEmpty(domain))
                {
                    var wpadHost = $"wpad.{domain}";
                    Logger.Information("Attempting to resolve WPAD host: {WpadHost}", wpadHost);
                    
                    try
                    {
                        // Unresolvable names throw and are swallowed silently below, so a missing
                        // WPAD host produces no log entry.
                        var hostEntry = Dns.GetHostEntry(wpadHost);
                        // Resolution alone is the signal here: no proxy address is read, and the
                        // caller gets AutoDetect with no host or port.
                        if (hostEntry.AddressList.Length > 0)
                        {
                            Logger.Information("WPAD host resolved: {WpadHost}", wpadHost);
                            // WPAD exists but we don't download the PAC file
                            // Return as AutoDetect to indicate system detection should be used
                            return new ProxySettings
                            {
                                ProxyType = ProxyType.AutoDetect,
                                DetectionMethod = ProxyDetectionMethod.WPADDiscovery
                            };
                        }
                    }
                    catch
                    {
                        // WPAD host not resolvable, this is normal
                    }
                }
                
                // No domain, or no addresses for the WPAD host.
                return new ProxySettings();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error during WPAD detection");
                return new ProxySettings();
            }
        }


        /// <summary>
        /// Detects proxy set via environment variables
        /// </summary>
        private static ProxySettings DetectEnvironmentProxy()
        {
            try
            {
                // The uppercase name is read before the lowercase one.
                var envProxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ??
                              Environment.GetEnvironmentVariable("http_proxy");
                
                // The HTTPS value wins when both are set. With HTTP_PROXY=a:3128 and
                // HTTPS_PROXY=b:8443, the result is b:8443.
                var httpsProxy = Environment.GetEnvironmentVariable("HTTPS_PROXY") ??
                                Environment.GetEnvironmentVariable("https_proxy") ?? envProxy;

                var proxyValue = httpsProxy ?? envProxy;
                
                // An unset or empty value means no environment proxy.
                if (string.IsNullOrEmpty(proxyValue))
                {
                    return new ProxySettings();
                }

                Logger.Information("Found environment proxy value: {ProxyUrl}", proxyValue);

                // Ensure URL has protocol
                if (!proxyValue.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && 
                    !proxyValue.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    proxyValue = "http://" + proxyValue;
                }

                if (Uri.TryCreate(proxyValue, UriKind.Absolute, out var proxyUri))
                {
                    return new ProxySettings
                    {
                        ProxyType = ProxyType.AutoDetect,
                        ProxyAddress = proxyUri.Host,
                        Port = proxyUri.Port != -1 ? proxyUri.Port : 8080,
                        DetectionMethod = ProxyDetectionMethod.EnvironmentVariable
                    };
                }

                // The value couldn't be parsed as an absolute URI.
                return new ProxySettings();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error detecting environment proxy");
                return new ProxySettings();
            }
        }

        /// <summary>
        /// Tests proxy connectivity
        /// </summary>
        /// <param name="settings">Proxy settings to test</param>
        /// <param name="testUrl">URL to test against</param>
        /// <returns>True if proxy works</returns>
        public static async Task<bool> TestProxyConnection(ProxySettings settings, string testUrl = "https://httpbin.org/get")
        {
            try
            {
                Logger.Information("Testing proxy connection: {Summary}", settings.GetDisplaySummary());

                // The handler and client are disposed when the method returns, so each test starts
                // with fresh connections.
                using var handler = new HttpClientHandler();
                
                // For Manual, the handler gets the WebProxy from CreateWebProxy, and a null result
                // leaves the handler's defaults. Any other type leaves the handler's Proxy unset,
                // so the address and port in the settings aren't used and the request goes through
                // the system default proxy.
                if (settings.ProxyType == ProxyType.Manual)
                {
                    var proxyObj = settings.CreateWebProxy();
                    if (proxyObj != null)
                    {
                        handler.Proxy = proxyObj;
                        handler.UseProxy = true;
                    }
                }
                else if (settings.ProxyType == ProxyType.AutoDetect)
                {
                    // Use system credentials and proxy
                    handler.UseDefaultCredentials = true;
                    handler.UseProxy = true;
                    // For auto-detect, use the system default proxy (which may be WPAD-discovered)
                    // The handler will automatically use the system's default proxy configuration
                }

                using var client = new HttpClient(handler);
                // A request slower than 10 seconds is cancelled with an exception, which the catch
                // below turns into false.
                client.Timeout = TimeSpan.FromSeconds(10);

                var response = await client.GetAsync(testUrl);
                // A non-success status such as 407 or 502 returns false without throwing.
                var success = response.IsSuccessStatusCode;
                
                Logger.Information("Proxy test result: {Result} - Status: {Status}", 
                    success ? "Success" : "Failed", response.StatusCode);
                
                return success;
            }
            catch (Exception ex)
            {
                // Any failure, whether DNS, connection, TLS or timeout, reports the proxy as not
                // working.
                Logger.Error(ex, "Proxy test failed");
                return false;
            }
        }

        /// <summary>
        /// Comprehensive proxy detection with testing
        /// </summary>
        /// <param name="testUrl">URL to test connectivity against</param>
        /// <returns>Working proxy settings, or settings of type None if none work</returns>
        public static Task<ProxySettings> DetectAndTestProxy(string testUrl = "https://httpbin.org/get")
        {
            // Task.Run moves the blocking DNS lookups of the synchronous detection chain off the
            // caller's thread.
            return Task.Run(async () =>
            {
                var detectedSettings = DetectProxySettings();
                
                if (detectedSettings.ProxyType != ProxyType.None)
                {
                    Logger.Information("Testing detected proxy settings...");
                    
                    // Only the first detected setting is tested. If it fails, no later detection
                    // source is tried and None is returned.
                    if (await TestProxyConnection(detectedSettings, testUrl))
                    {
                        Logger.Information("Detected proxy settings work!");
                        return detectedSettings;
                    }
                    else
                    {
                        Logger.Information("Detected proxy settings don't work");
                    }
                }

                // Return no proxy settings if no working proxy found
                return new ProxySettings { ProxyType = ProxyType.None };
            });
        }

        /// <summary>
        /// Enhanced proxy detection that uses multiple methods with proper fallback chain
        /// 1. Environment variables → 2. System default → 3. WPAD
        /// </summary>
        public static ProxySettings DetectProxyFromAllMethods()
        {
            // This chain matches DetectProxySettings minus DetectWPADWithPACProxy, so WPAD here
            // can only produce an AutoDetect result with no address, marked WPADDiscovery.
            Logger.Information("=== Starting automatic proxy detection ===");

            var envSettings = DetectEnvironmentProxy();
            if (envSettings.ProxyType != ProxyType.None)
            {
                Logger.Information("Found proxy via environment variables: {Summary}", envSettings.GetDisplaySummary());
                return envSettings;
            }
            Logger.Information("No environment proxy found");

            var defaultSettings = DetectSystemDefaultProxy();
            if (defaultSettings.ProxyType != ProxyType.None)
            {
                Logger.Information("Found proxy via system default: {Summary}", defaultSettings.GetDisplaySummary());
                return defaultSettings;
            }
            Logger.Information("No system default proxy found");

            var wpadSettings = DetectWPADProxy();
            if (wpadSettings.ProxyType != ProxyType.None)
            {
                Logger.Information("Found proxy via WPAD: {Summary}", wpadSettings.GetDisplaySummary());
                return wpadSettings;
            }
            Logger.Information("No WPAD proxy detected");

            Logger.Information("=== Proxy detection completed: no proxy found ===");
            return new ProxySettings { ProxyType = ProxyType.None };
        }
    }
}
