/*
 * Works out which proxy, if any, the current Windows user's traffic goes through. It tries a fixed
 * series of sources in order and returns the first one that yields a ProxyType other than None.
 * DetectProxySettings runs the full chain: the ProxyEnable/ProxyServer values under the user's
 * Internet Settings key, the WinHttpSettings byte blob under Connections, the HTTP(S)_PROXY
 * environment variables, a registered AutoConfigURL, the default web proxy, and finally DNS
 * lookups of a wpad host in the machine's domain. Each detector catches its own exceptions and
 * returns a new, empty ProxySettings on failure, so one broken source just moves the chain on.
 * DetectAndTestProxy adds an HTTP check of the winner, and DetectProxyFromAllMethods runs a
 * shorter chain.
 */
using Microsoft.Win32;
using ProxyFramework.Helpers;
using ProxyFramework.Models;
using Serilog;
using System;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ProxyFramework.Detection
{
    /// <summary>
    /// Automatic proxy detection following Windows cascade order
    /// </summary>
    public static class AutoProxyDetector
    {
        /// <summary>
        /// Forwards to ProxyHelper.Logger instead of holding its own field, so assigning a logger
        /// here also changes the one ProxyHelper uses, and the reverse.
        /// </summary>
        public static Serilog.ILogger Logger
        {
            get { return ProxyHelper.Logger; }
            set { ProxyHelper.Logger = value; }
        }

        /// <summary>
        /// Detect proxy settings automatically following Windows cascade order
        /// </summary>
        public static ProxySettings DetectProxySettings()
        {
            // The first detector returning anything but ProxyType.None wins and the later ones
            // never run. An enabled ProxyServer value therefore hides environment variables, PAC
            // and WPAD, and reordering these blocks changes which source wins for a user with
            // several configured.
            Logger.Debug("=== Starting Automatic Proxy Detection ===");

            Logger.Debug("Method 1a: Checking traditional proxy settings (ProxyServer registry - Priority #1)...");
            var ieSettings = DetectInternetExplorerProxySettings();
            if (ieSettings.ProxyType != ProxyType.None)
            {
                Logger.Information("Found traditional proxy settings (matches UI): {Summary}", ieSettings.GetDisplaySummary());
                return ieSettings;
            }
            Logger.Debug("No traditional proxy settings found");

            Logger.Debug("Method 1b: Checking modern Windows proxy settings (Settings app - fallback)...");
            var modernWindowsSettings = DetectModernWindowsProxySettings();
            if (modernWindowsSettings.ProxyType != ProxyType.None)
            {
                Logger.Information("Found modern Windows proxy: {Summary}", modernWindowsSettings.GetDisplaySummary());
                return modernWindowsSettings;
            }
            Logger.Debug("No modern Windows proxy settings found");

            Logger.Debug("Method 2: Checking environment variables for proxy...");
            var envProxy = DetectEnvironmentProxy();
            if (envProxy.ProxyType != ProxyType.None)
            {
                Logger.Information("Found environment proxy: {Summary}", envProxy.GetDisplaySummary());
                return envProxy;
            }
            Logger.Debug("No environment proxy found");

            Logger.Debug("Method 3: Checking PAC file configuration (AutoConfigURL)...");
            var pacProxy = DetectPACFileProxy();
            if (pacProxy.ProxyType != ProxyType.None)
            {
                Logger.Information("Found PAC file proxy: {Summary}", pacProxy.GetDisplaySummary());
                return pacProxy;
            }
            Logger.Debug("No PAC file configuration found");

            Logger.Debug("Method 4: Checking system default proxy configuration...");
            var systemProxy = DetectSystemDefaultProxy();
            if (systemProxy.ProxyType != ProxyType.None)
            {
                Logger.Information("Found system proxy: {Summary}", systemProxy.GetDisplaySummary());
                return systemProxy;
            }
            Logger.Debug("No system proxy found");

            Logger.Debug("Method 5: Checking WPAD with PAC file download...");
            var wpadWithPACProxy = DetectWPADWithPACProxy();
            if (wpadWithPACProxy.ProxyType != ProxyType.None)
            {
                Logger.Information("Found WPAD PAC proxy: {Summary}", wpadWithPACProxy.GetDisplaySummary());
                return wpadWithPACProxy;
            }
            Logger.Debug("No WPAD PAC proxy found");

            Logger.Debug("Method 6: Checking WPAD host via DNS...");
            var wpadProxy = DetectWPADProxy();
            if (wpadProxy.ProxyType != ProxyType.None)
            {
                Logger.Information("Found WPAD proxy suggestion: {Summary}", wpadProxy.GetDisplaySummary());
                return wpadProxy;
            }
            Logger.Debug("No WPAD proxy discovered");

            Logger.Debug("=== Automatic Detection Complete: No proxy detected ===");
            return new ProxySettings { ProxyType = ProxyType.None };
        }

        /// <summary>
        /// Reads the DefaultConnectionSettings binary value and tests one bit of its ninth byte
        /// (index 8). A missing key, a missing or non-binary value, a blob shorter than 9 bytes, or
        /// any exception all count as the script being off.
        /// </summary>
        private static bool IsPACScriptEnabled()
        {
            try
            {
                using (var connKey = Registry.CurrentUser.OpenSubKey(
                    @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Connections"))
                {
                    if (connKey == null) return false;
                    var blob = connKey.GetValue("DefaultConnectionSettings") as byte[];
                    if (blob == null || blob.Length < 9) return false;
                    const byte FLAG_USE_PAC_SCRIPT = 0x04;
                    // Example: a ninth byte of 0x05 has the 0x04 bit set and reads as enabled,
                    // while 0x01 reads as disabled.
                    return (blob[8] & FLAG_USE_PAC_SCRIPT) != 0;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Detect PAC file from registry (works for both classic and Chrome)
        /// </summary>
        private static ProxySettings DetectPACFileProxy()
        {
            try
            {
                using (var subKey = Registry.CurrentUser.OpenSubKey(
                    @"Software\Microsoft\Windows\CurrentVersion\Internet Settings"))
                {
                    if (subKey == null)
                        return new ProxySettings();

                    string pacFileUrl = subKey.GetValue("AutoConfigURL") as string;

                    if (!string.IsNullOrEmpty(pacFileUrl))
                    {
                        // An AutoConfigURL left in the registry while the script toggle is off is
                        // ignored, so the chain moves on to the system default and WPAD steps.
                        if (!IsPACScriptEnabled())
                        {
                            Logger.Debug("PAC URL present ({AutoConfigUrl}) but \"Use setup script\" toggle is Off — ignoring.",
                                pacFileUrl);
                            return new ProxySettings();
                        }

                        Logger.Debug("Found PAC file URL: {AutoConfigUrl}", pacFileUrl);

                        try
                        {
                            // The PAC script is not parsed here. The system web proxy is asked
                            // which proxy it would use for the URI from
                            // ApiUris.GetUpdateServerUri, and that answer is taken as what the
                            // script resolves to.
                            IWebProxy systemProxy = WebRequest.GetSystemWebProxy();
                            if (systemProxy != null)
                            {
                                var testUrl = new Uri(Helpers.ApiUris.GetUpdateServerUri());
                                var pacProxy = systemProxy.GetProxy(testUrl);
                                
                                if (pacProxy != testUrl && !string.Equals(pacProxy.Host, testUrl.Host, StringComparison.OrdinalIgnoreCase))
                                {
                                    Logger.Debug("PAC script resolved proxy: {ProxyUri}", pacProxy);
                                    return new ProxySettings
                                    {
                                        ProxyType = ProxyType.AutoDetect,
                                        ProxyAddress = pacProxy.Host,
                                        Port = pacProxy.Port > 0 ? pacProxy.Port : 8080,
                                        DetectionMethod = ProxyDetectionMethod.PACFile
                                    };
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Warning(ex, "Failed to evaluate PAC file, returning AutoDetect mode");
                        }

                        // Reached when the system proxy is null, resolves to a direct route, or
                        // throws. The result still reports AutoDetect through the PAC file, but it
                        // carries no address or port.
                        return new ProxySettings
                        {
                            ProxyType = ProxyType.AutoDetect,
                            DetectionMethod = ProxyDetectionMethod.PACFile
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error detecting PAC file from registry");
            }

            return new ProxySettings();
        }

        /// <summary>
        /// Reads the manual proxy from the Internet Settings key. Only a ProxyEnable of exactly 1
        /// together with a non-empty ProxyServer string yields a result.
        /// </summary>
        private static ProxySettings DetectInternetExplorerProxySettings()
        {
            try
            {
                using (var subKey = Registry.CurrentUser.OpenSubKey(
                    @"Software\Microsoft\Windows\CurrentVersion\Internet Settings"))
                {
                    if (subKey == null)
                    {
                        Logger.Debug("IE Settings registry key not found");
                        return new ProxySettings();
                    }

                    // GetValue returns an object, and only a value stored as a DWORD boxes to int.
                    // A string value or a missing value leaves enabled at 0 and ends detection
                    // here.
                    var proxyEnable = subKey.GetValue("ProxyEnable");
                    int enabled = 0;
                    if (proxyEnable is int)
                        enabled = (int)proxyEnable;
                    Logger.Debug("IE Settings ProxyEnable={ProxyEnable}", enabled);

                    if (enabled != 1)
                    {
                        Logger.Debug("IE proxy not enabled (ProxyEnable != 1)");
                        return new ProxySettings();
                    }

                    string proxyServer = subKey.GetValue("ProxyServer") as string;
                    Logger.Debug("IE Settings ProxyServer registry value: '{ProxyServer}'", proxyServer ?? "(null)");

                    if (string.IsNullOrEmpty(proxyServer))
                    {
                        Logger.Debug("IE ProxyServer value is empty");
                        return new ProxySettings();
                    }

                    Logger.Debug("✓ Found Windows manual proxy from ProxyServer registry (Priority #1 - matches UI): {ProxyServer}", proxyServer);
                    // Accepts only a single host with an optional port. Examples:
                    // "proxy.local:3128" gives proxy.local and 3128, and "proxy.local" gives port
                    // 8080. A per-scheme list such as "http=a:1;https=b:2" cannot match past the
                    // semicolon, so it returns an empty result rather than any of its entries.
                    var match = Regex.Match(proxyServer, @"^([^:;]+):?(\d+)?$");
                    if (!match.Success)
                    {
                        Logger.Warning("Failed to parse IE proxy server string (complex format): {ProxyServer}", proxyServer);
                        return new ProxySettings();
                    }

                    string address = match.Groups[1].Value;
                    string portStr = match.Groups[2].Value;
                    // A port with more digits than an int can hold, such as "host:99999999999",
                    // passes the regex but makes int.Parse throw. The outer catch then logs an
                    // error and returns an empty result.
                    int port = string.IsNullOrEmpty(portStr) ? 8080 : int.Parse(portStr);
                    
                    Logger.Debug("✓ Returning Windows manual proxy from ProxyServer registry: {Address}:{Port} (Priority #1 - matches UI)", address, port);

                    // Even a manually configured proxy is tagged ProxyType.AutoDetect; only
                    // DetectionMethod tells the sources apart.
                    return new ProxySettings
                    {
                         ProxyType = ProxyType.AutoDetect,
                         ProxyAddress = address,
                         Port = port,
                         DetectionMethod = ProxyDetectionMethod.WindowsManualProxy
                    };
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error detecting IE proxy from registry");
                return new ProxySettings();
            }
        }

        /// <summary>
        /// Detect modern Windows proxy settings from registry (WinHttpSettings)
        /// </summary>
        private static ProxySettings DetectModernWindowsProxySettings()
        {
            try
            {
                using (var connKey = Registry.CurrentUser.OpenSubKey(
                    @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Connections"))
                {
                    if (connKey == null)
                    {
                        Logger.Debug("Modern Windows Connections registry key not found");
                        return new ProxySettings();
                    }

                    // Reads the blob by fixed offsets: a 32-bit flags value at byte 8, a 32-bit
                    // string length at byte 12, and the proxy string starting at byte 16. Each
                    // integer is read with BitConverter in the machine's byte order.
                    var winhttpSettings = connKey.GetValue("WinHttpSettings") as byte[];
                    // Fewer than 12 bytes cannot hold the flags field, so the method stops before
                    // reading it.
                    if (winhttpSettings == null || winhttpSettings.Length < 12)
                    {
                        Logger.Debug("WinHttpSettings is null or too small (length={Length})", 
                            winhttpSettings != null ? winhttpSettings.Length : 0);
                        return new ProxySettings();
                    }

                    int flags = BitConverter.ToInt32(winhttpSettings, 8);
                    Logger.Debug("WinHttpSettings flags=0x{Flags:X} (Manual=0x02, AutoDetect=0x04, PAC=0x08)", flags);
                    // Only the 0x02 bit leads to a result; the other bits named in the log line
                    // are reported but not acted on here.
                    bool isManualProxy = (flags & 0x02) == 0x02;

                    if (isManualProxy)
                    {
                        try
                        {
                            if (winhttpSettings.Length < 16)
                                return new ProxySettings();

                            int proxyServerLength = BitConverter.ToInt32(winhttpSettings, 12);
                            // The declared length must be positive and fit inside the blob, so a
                            // zero, negative or oversized length skips parsing instead of reading
                            // past the end. Example: a 30-byte blob allows lengths 1 through 14.
                            if (proxyServerLength > 0 && winhttpSettings.Length >= 16 + proxyServerLength)
                            {
                                // Decoded as ASCII, so each byte becomes one character and any
                                // byte above 127 becomes '?'.
                                string proxyServer = System.Text.Encoding.ASCII.GetString(winhttpSettings, 16, proxyServerLength);
                                // Trailing NUL bytes are cut so a padded string can still match
                                // the same host[:port] pattern and 8080 default the ProxyServer
                                // path uses. A string that fails the pattern ends in an empty
                                // result with no warning.
                                proxyServer = proxyServer.TrimEnd('\0');
                                
                                if (!string.IsNullOrEmpty(proxyServer))
                                {
                                    Logger.Debug("✓ Found Windows manual proxy from WinHttpSettings (fallback): {ProxyServer}", proxyServer);
                                    var match = Regex.Match(proxyServer, @"^([^:;]+):?(\d+)?$");
                                    if (match.Success)
                                    {
                                        string address = match.Groups[1].Value;
                                        string portStr = match.Groups[2].Value;
                                        int port = string.IsNullOrEmpty(portStr) ? 8080 : int.Parse(portStr);
                                        
                                        Logger.Debug("✓ Returning Windows manual proxy from WinHttpSettings: {Address}:{Port} (Priority #2 - fallback)", address, port);
                                        
                                        return new ProxySettings
                                        {
                                            ProxyType = ProxyType.AutoDetect,
                                            ProxyAddress = address,
                                            Port = port,
                                            DetectionMethod = ProxyDetectionMethod.WindowsModernProxy
                                        };
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Warning(ex, "Failed to parse modern Windows proxy settings");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error detecting modern Windows proxy from registry");
            }

            return new ProxySettings();
        }

        private static ProxySettings DetectSystemDefaultProxy()
        {
            try
            {
                // Uses WebRequest.DefaultWebProxy, not GetSystemWebProxy, and asks it how it would
                // route a URL naming this machine's own host.
                IWebProxy systemProxy = WebRequest.DefaultWebProxy;
                if (systemProxy == null)
                    return new ProxySettings();

                string machineName = Dns.GetHostName();
                var testUrl = new Uri("http://" + machineName + "/");
                
                Uri proxyUri = systemProxy.GetProxy(testUrl);
                if (proxyUri == null)
                    return new ProxySettings();

                // Same direct-route test as the PAC step: an identical URI or the same host means
                // no proxy is reported.
                if (proxyUri != testUrl && !string.Equals(proxyUri.Host, testUrl.Host, StringComparison.OrdinalIgnoreCase))
                {
                    Logger.Debug("System proxy reported: {ProxyUri}", proxyUri);
                    return new ProxySettings
                    {
                        ProxyType = ProxyType.AutoDetect,
                        ProxyAddress = proxyUri.Host,
                        Port = proxyUri.Port,
                        DetectionMethod = ProxyDetectionMethod.SystemDefault
                    };
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error detecting system default proxy");
            }

            return new ProxySettings();
        }

        /// <summary>
        /// Detect WPAD PAC file and extract proxy configuration (WinHTTP-style behavior)
        /// </summary>
        private static ProxySettings DetectWPADWithPACProxy()
        {
            // Looks up wpad.<domain> in DNS and, if the name resolves to at least one address,
            // asks the system web proxy how it would route the update server URI. The wpad.dat
            // file is not fetched by this method itself.
            try
            {
                // A null or empty DomainName skips the whole check and returns an empty result.
                string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;

                if (!string.IsNullOrEmpty(domainName))
                {
                    string wpadHost = "wpad." + domainName;
                    string pacUrl = "http://" + wpadHost + "/wpad.dat";
                    
                    Logger.Debug("Attempting to download WPAD PAC file: {WpadUrl}", pacUrl);

                    try
                    {
                        // Dns.GetHostEntry throws when the name does not resolve; the inner catch
                        // logs a warning and the method returns an empty result. A host entry with
                        // zero addresses also ends in an empty result.
                        var hostEntry = Dns.GetHostEntry(wpadHost);
                        if (hostEntry.AddressList.Length > 0)
                        {
                            Logger.Debug("WPAD host resolved, attempting to use system proxy with WPAD");
                            
                            // Same approach as the PAC step: a different host in GetProxy's answer
                            // is taken as the proxy, and a non-positive port becomes 8080.
                            IWebProxy wpadProxy = WebRequest.GetSystemWebProxy();
                            if (wpadProxy != null)
                            {
                                var testUrl = new Uri(Helpers.ApiUris.GetUpdateServerUri());
                                var resolvedProxy = wpadProxy.GetProxy(testUrl);
                                
                                if (resolvedProxy != testUrl && !string.Equals(resolvedProxy.Host, testUrl.Host, StringComparison.OrdinalIgnoreCase))
                                {
                                    Logger.Debug("WPAD PAC resolved proxy: {ProxyUri}", resolvedProxy);
                                    return new ProxySettings
                                    {
                                        ProxyType = ProxyType.AutoDetect,
                                        ProxyAddress = resolvedProxy.Host,
                                        Port = resolvedProxy.Port > 0 ? resolvedProxy.Port : 8080,
                                        DetectionMethod = ProxyDetectionMethod.WPADWithPAC
                                    };
                                }
                            }
                            
                            // A resolving WPAD host is enough to report AutoDetect even when
                            // GetProxy gives a direct route. Whenever wpad.<domain> resolves
                            // without an exception, this step returns a non-None result and the
                            // DNS-only step after it is not reached.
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
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error during WPAD PAC detection");
            }

            return new ProxySettings();
        }

        /// <summary>
        /// Detect WPAD host via DNS query
        /// </summary>
        private static ProxySettings DetectWPADProxy()
        {
            // Performs only the DNS check: a resolving wpad.<domain> returns AutoDetect with no
            // address or port.
            try
            {
                string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;

                if (!string.IsNullOrEmpty(domainName))
                {
                    string wpadHost = "wpad." + domainName;
                    Logger.Debug("Attempting to resolve WPAD host: {WpadHost}", wpadHost);

                    try
                    {
                        // Lookup failures of any kind land in the empty catch, so an unresolvable
                        // name returns an empty result without a log entry.
                        var hostEntry = Dns.GetHostEntry(wpadHost);
                        if (hostEntry.AddressList.Length > 0)
                        {
                            Logger.Debug("WPAD host resolved: {WpadHost}", wpadHost);
                            return new ProxySettings
                            {
                                ProxyType = ProxyType.AutoDetect,
                                DetectionMethod = ProxyDetectionMethod.WPADDiscovery
                            };
                        }
                    }
                    catch
                    {
                        // WPAD host not found - this is expected
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error during WPAD detection");
            }

            return new ProxySettings();
        }

        private static ProxySettings DetectEnvironmentProxy()
        {
            try
            {
                // Lookup order is HTTPS_PROXY, https_proxy, HTTP_PROXY, then http_proxy, and the
                // first non-null value wins. An HTTPS value therefore overrides an HTTP one even
                // for plain-HTTP traffic.
                string httpProxy = Environment.GetEnvironmentVariable("HTTP_PROXY")
                    ?? Environment.GetEnvironmentVariable("http_proxy");
                string proxyUrl = Environment.GetEnvironmentVariable("HTTPS_PROXY")
                    ?? Environment.GetEnvironmentVariable("https_proxy")
                    ?? httpProxy;

                if (string.IsNullOrEmpty(proxyUrl))
                    return new ProxySettings();

                Logger.Debug("Found environment proxy value: {ProxyUrl}", proxyUrl);

                if (!proxyUrl.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && 
                    !proxyUrl.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    proxyUrl = "http://" + proxyUrl;
                }

                // A value that still fails to parse falls through to an empty result without a log
                // entry.
                if (Uri.TryCreate(proxyUrl, UriKind.Absolute, out Uri proxyUri))
                {
                    return new ProxySettings
                    {
                        ProxyType = ProxyType.AutoDetect,
                        ProxyAddress = proxyUri.Host,
                        Port = proxyUri.Port != -1 ? proxyUri.Port : 8080,
                        DetectionMethod = ProxyDetectionMethod.EnvironmentVariable
                    };
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error detecting environment proxy");
            }

            return new ProxySettings();
        }

        /// <summary>
        /// Builds a one-off HttpClient, sends a GET to testUrl with a 10-second timeout, and
        /// returns true only for a 2xx status. Timeouts, connection or proxy failures and any other
        /// exception are logged and yield false.
        /// </summary>
        public static async Task<bool> TestProxyConnection(ProxySettings settings, string testUrl = "https://httpbin.org/get")
        {
            try
            {
                Logger.Debug("Testing proxy connection: {Summary}", settings.GetDisplaySummary());

                using (var handler = new HttpClientHandler())
                {
                    // Manual settings get an explicit proxy from CreateWebProxy; if that returns
                    // null, the handler keeps its default proxy behaviour.
                    if (settings.ProxyType == ProxyType.Manual)
                    {
                        var webProxy = settings.CreateWebProxy();
                        if (webProxy != null)
                        {
                            handler.Proxy = webProxy;
                            handler.UseProxy = true;
                        }
                    }
                    else if (settings.ProxyType == ProxyType.AutoDetect)
                    {
                        // For AutoDetect the handler uses the system proxy, not the detected
                        // ProxyAddress and Port, with UseDefaultCredentials on. Every non-None
                        // result built by the detectors here is AutoDetect, so that is how
                        // detected settings are tested.
                        handler.UseDefaultCredentials = true;
                        handler.UseProxy = true;
                    }

                    // The timeout covers the whole GET; when it expires the call throws, and the
                    // catch turns that into false.
                    using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
                    {
                        var response = await client.GetAsync(testUrl);
                        bool success = response.IsSuccessStatusCode;

                        Logger.Debug("Proxy test result: {Result} - Status: {Status}",
                            success ? "Success" : "Failed", response.StatusCode);

                        return success;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Proxy test failed");
                return false;
            }
        }

        /// <summary>
        /// Runs detection and the test on a thread-pool thread via Task.Run, so the blocking
        /// registry, DNS and GetProxy calls stay off the caller's thread. A proxy that is found but
        /// fails the test is dropped and None is returned, so only the log tells "nothing found"
        /// apart from "found but unreachable".
        /// </summary>
        public static Task<ProxySettings> DetectAndTestProxy(string testUrl = "https://httpbin.org/get")
        {
            return Task.Run(async () =>
            {
                var detectedSettings = DetectProxySettings();

                if (detectedSettings.ProxyType != ProxyType.None)
                {
                    Logger.Debug("Testing detected proxy settings...");

                    if (await TestProxyConnection(detectedSettings, testUrl))
                    {
                        Logger.Debug("Detected proxy settings work!");
                        return detectedSettings;
                    }
                    else
                    {
                        Logger.Debug("Detected proxy settings don't work");
                    }
                }

                return new ProxySettings { ProxyType = ProxyType.None };
            });
        }

        /// <summary>
        /// Shorter chain with the same first-hit rule: ProxyServer registry, environment variables,
        /// default web proxy, then DNS-only WPAD. The WinHttpSettings blob, AutoConfigURL and
        /// system-proxy WPAD steps are skipped, so it can return None where DetectProxySettings
        /// finds a proxy.
        /// </summary>
        public static ProxySettings DetectProxyFromAllMethods()
        {
            Logger.Debug("=== Starting automatic proxy detection ===");
            
            var ieSettings = DetectInternetExplorerProxySettings();
            if (ieSettings.ProxyType != ProxyType.None)
            {
                Logger.Information("Found proxy via IE settings: {Summary}", ieSettings.GetDisplaySummary());
                return ieSettings;
            }
            Logger.Debug("No IE proxy settings found");

            var envProxy = DetectEnvironmentProxy();
            if (envProxy.ProxyType != ProxyType.None)
            {
                Logger.Information("Found proxy via environment variables: {Summary}", envProxy.GetDisplaySummary());
                return envProxy;
            }
            Logger.Debug("No environment proxy found");

            var systemProxy = DetectSystemDefaultProxy();
            if (systemProxy.ProxyType != ProxyType.None)
            {
                Logger.Information("Found proxy via system default: {Summary}", systemProxy.GetDisplaySummary());
                return systemProxy;
            }
            Logger.Debug("No system default proxy found");

            var wpadProxy = DetectWPADProxy();
            if (wpadProxy.ProxyType != ProxyType.None)
            {
                Logger.Information("Found proxy via WPAD: {Summary}", wpadProxy.GetDisplaySummary());
                return wpadProxy;
            }
            Logger.Debug("No WPAD proxy detected");

            Logger.Debug("=== Proxy detection completed: no proxy found ===");
            return new ProxySettings { ProxyType = ProxyType.None };
        }
    }
}
