using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Net;
using ProxyFramework.Helpers;
using ProxyFramework.Models;


namespace NotificationClient.Skia.Wpf.NetworkChecker.Service
{
    /// <summary>
    /// Probes whether a TCP path to a host exists, either directly or through an HTTP proxy tunnel.
    /// Every failure is reported as false rather than thrown.
    /// </summary>
    public static class TcpPortTester
    {
        /// <summary>
        /// Tests TCP port connectivity using smart proxy detection.
        /// Automatically detects and uses proxy if needed, otherwise falls back to direct connection.
        /// </summary>
        /// <param name="targetHost">Target hostname for TCP connection (may be overridden by proxy scenario)</param>
        /// <param name="port">Destination port for TCP connection (may be overridden by proxy scenario)</param>
        /// <param name="timeoutSeconds">Connection timeout in seconds</param>
        /// <param name="proxyCredential">Network credentials for proxy authentication (if needed)</param>
        /// <param name="originalHost">Original hostname used for proxy bypass checking and the CONNECT request (if different from targetHost)</param>
        /// <param name="logger">Optional logging function</param>
        /// <returns>True if port is successfully connected, false otherwise</returns>
        public static bool TestPortWithSmartProxy(string targetHost, int port = 443, int timeoutSeconds = 10, NetworkCredential proxyCredential = null, string originalHost = null, Action<string> logger = null)
        {
            // effectiveHost and effectivePort keep these defaults unless a proxy is found, and
            // they are only read when proxyDetected is true.
            bool success = false;
            bool proxyDetected = false;
            string effectiveHost = "";
            int effectivePort = 0;
            
            // Use originalHost for the CONNECT request and bypass checking if provided, otherwise use targetHost
            string hostForSni = string.IsNullOrWhiteSpace(originalHost) ? targetHost : originalHost;
            
            // 1. Check for manual proxy configuration
            try
            {
                ProxySettings savedSettings = ProxyHelper.GetSavedProxySettings();
                // Missing saved settings count as ProxyType.None, which skips detection entirely
                // and connects directly.
                ProxyType proxyType = savedSettings?.ProxyType ?? ProxyType.None;
                
                if (proxyType == ProxyType.Manual)
                {
                    if (!string.IsNullOrWhiteSpace(savedSettings?.ProxyAddress))
                    {
                        proxyDetected = true;
                        effectiveHost = savedSettings.ProxyAddress;
                        effectivePort = savedSettings.Port > 0 ? savedSettings.Port : 8080; // Default HTTP proxy port for CONNECT
                    }
                }
                else if (proxyType == ProxyType.AutoDetect)
                {

                    // For AutoDetect, use .NET's WebRequest system proxy detection
                    Uri testUri = new Uri($"https://{hostForSni}:{port}");
                    
                    // First check if host is bypassed via registry
                    bool isBypassed = false;
                    // If this key is missing, no proxy is taken from the registry and the system
                    // proxy lookup below still runs.
                    using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings"))
                    {
                        if (key != null)
                        {
                            var enableValue = key.GetValue("ProxyEnable");
                             var proxyServerValue = key.GetValue("ProxyServer") as string;
                             
                             if (enableValue is int enableInt && enableInt == 1 && !string.IsNullOrWhiteSpace(proxyServerValue))
                             {
                                 // From here on the system proxy lookup below is skipped, whether
                                 // or not the host matches ProxyOverride.
                                 isBypassed = true;
                                 var proxyOverride = key.GetValue("ProxyOverride") as string;
                                 
                                 // Check if this host is bypassed
                                  if (!IsHostBypassed(hostForSni, proxyOverride))
                                  {
                                      // Host not bypassed, extract proxy details
                                      proxyDetected = true;
                                      string rawProxyServer = proxyServerValue;
                                      
                                      // Handle protocol-specific proxy entries (e.g., "http=proxy.com:8080;https=proxy.com:8080")
                                      var match = System.Text.RegularExpressions.Regex.Match(rawProxyServer, @"(?:https)=([^;]+)");
                                      // Only the https= entry is used. A list such as
                                      // "http=p:80;ftp=p:21" with no https entry turns detection
                                      // back off, so the probe goes direct. A plain "p:8080" has
                                      // no '=' and is used as it is.
                                      if (match.Success)
                                      {
                                          rawProxyServer = match.Groups[1].Value;
                                      }
                                      else if (rawProxyServer.Contains('='))
                                      {
                                          proxyDetected = false;
                                      }
                                      
                                      if (proxyDetected)
                                      {
                                          string[] proxyParts = rawProxyServer.Split(':');
                                          effectiveHost = proxyParts[0];
                                          // With no port after the colon the port is 8080:
                                          // "p:3128" gives 3128, and "p" gives 8080.
                                          effectivePort = proxyParts.Length > 1 ? int.Parse(proxyParts[1]) : 8080;
                                      }
                                  }
                             }
                        }
                    }
                    
                    if (!isBypassed)
                    {
                        // Fall back to WebRequest system proxy detection for more complex scenarios
                        IWebProxy systemProxy = WebRequest.GetSystemWebProxy();
                        // GetProxy returns the target URI itself when no proxy applies, so a host
                        // equal to hostForSni means a direct connection.
                        Uri proxyUri = systemProxy.GetProxy(testUri);
                         // Check if proxy is actually different from target (indicating proxy usage)
                         if (proxyUri != null && !string.IsNullOrWhiteSpace(proxyUri.Host) && 
                             !proxyUri.Host.Equals(hostForSni, StringComparison.OrdinalIgnoreCase) && 
                             proxyUri.Port > 0)
                         {
                             proxyDetected = true;
                             effectiveHost = proxyUri.Host;
                             effectivePort = proxyUri.Port;
                         }
                    }
                }
            }
            catch
            {
                // If proxy detection fails, continue with direct connection
            }
            
            // 3. Establish connection
            TcpClient client = null;
            
            try
            {
                client = new TcpClient();
                // With a proxy, the TCP connect goes to the proxy, and the real host and port are
                // only sent in the CONNECT line.
                string connectHost = proxyDetected ? effectiveHost : targetHost;
                int connectPort = proxyDetected ? effectivePort : port;
                
                // Log connection attempt for debugging
                if (logger != null)
                {
                    logger($"Attempting TCP connection to '{hostForSni}' ({connectHost}:{connectPort}) (proxy: {proxyDetected}, timeout: {timeoutSeconds}s)");
                }
                
                // Connect has no timeout of its own, so it runs on the thread pool and is bounded
                // by Wait below. A connect still pending at the timeout is cut off by Close in the
                // finally block.
                Task connectTask = Task.Run(() => client.Connect(connectHost, connectPort));
                
                // Add exception handling to connection task
                connectTask.ContinueWith(t => _ = t.Exception, TaskContinuationOptions.OnlyOnFaulted);
                
                // If the connect faults before the timeout, Wait throws an AggregateException and
                // the catch below logs its base exception. A timeoutSeconds of 0 only succeeds if
                // the connect has already finished.
                if (connectTask.Wait(timeoutSeconds * 1000) && client.Connected)
                {
                    if (proxyDetected)
                    {
                        // Send CONNECT request to proxy
                        client.ReceiveTimeout = timeoutSeconds * 1000;
                        // ReceiveTimeout bounds the wait for the proxy's status line. The tunnel
                        // targets hostForSni with the caller's port, not the proxy port.
                        success = SendProxyConnect(client, hostForSni, port, proxyCredential);
                        if (logger != null)
                        {
                            logger($"Manual proxy CONNECT method result: {(success ? "SUCCESS" : "FAILED")}");
                        }
                    }
                    else
                    {
                        // Direct connection
                        success = true;
                        if (logger != null)
                        {
                            logger($"Successfully connected to {connectHost}:{connectPort} directly");
                        }
                    }
                }
                else
                {
                    if (logger != null)
                    {
                        logger($"TCP connection to {connectHost}:{connectPort} failed or timed out after {timeoutSeconds}s");
                    }
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger($"TCP connection to {(proxyDetected ? effectiveHost : targetHost)}:{(proxyDetected ? effectivePort : port)} failed with exception: {ex.GetBaseException().Message}");
                }
                success = false;
            }
            finally
            {
                try { client?.Close(); } catch { }
            }
            
            return success;
        }
        
        /// <summary>
        /// Checks if a host is bypassed by proxy settings using proper Windows proxy bypass syntax
        /// </summary>
        public static bool IsHostBypassed(string hostName)
        {
            if (string.IsNullOrWhiteSpace(hostName))
                return false;
                
            try
            {
                // Check current proxy bypass settings from Windows registry
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings"))
                {
                    if (key == null) return false;
                    
                    // Only ProxyOverride is read, not ProxyEnable, so the answer reflects the
                    // bypass list even when no proxy is switched on.
                    var proxyOverride = key.GetValue("ProxyOverride") as string;
                    return IsHostBypassed(hostName, proxyOverride);
                }
            }
            catch
            {
                // If we can't determine bypass settings, assume not bypassed
                return false;
            }
        }
        
        /// <summary>
        /// Checks if a host is bypassed with specific ProxyOverride value
        /// </summary>
        private static bool IsHostBypassed(string hostName, string proxyOverride)
        {
            // An empty or missing override list bypasses nothing, not even localhost.
            if (string.IsNullOrWhiteSpace(proxyOverride))
                return false;
                
            var bypassRules = System.Text.RegularExpressions.Regex.Split(proxyOverride, @";");
            
            // Check for explicit <local> bypass first
            bool hasLocalBypass = false;
            // <local> is only recorded here and bypasses no host by itself. When it is present,
            // the loopback shortcut below is turned off, so "localhost" then needs its own rule.
            foreach (var rule in bypassRules)
            {
                if (rule.Trim().Equals("<local>", StringComparison.OrdinalIgnoreCase))
                {
                    hasLocalBypass = true;
                    break;
                }
            }
            
            // Only check for implicit local bypass if <local> is NOT explicitly bypassed
            if (!hasLocalBypass)
            {
                // Always bypass localhost/127.0.0.1 regardless of explicit rules
                if (hostName.Equals("localhost", StringComparison.OrdinalIgnoreCase) ||
                    hostName == "127.0.0.1" ||
                    hostName == "::1")
                {
                    return true;
                }
            }
            
            foreach (var rule in bypassRules)
            {
                var trimmedRule = rule.Trim();
                // Blank entries from ";;" or a trailing ";" are ignored.
                if (string.IsNullOrWhiteSpace(trimmedRule) || trimmedRule.Equals("<local>", StringComparison.OrdinalIgnoreCase))
                    continue;
                    
                // Handle different bypass rule types
                if (trimmedRule.Equals("*.local", StringComparison.OrdinalIgnoreCase))
                {
                    // *.local should only bypass single-label hostnames (no dots)
                    if (!hostName.Contains('.'))
                    {
                        // "*.local" is treated as a single-label test, not a suffix: "printer" is
                        // bypassed, but "printer.local" is not.
                        return true;
                    }
                }
                else if (trimmedRule.Contains('*'))
                {
                    // Wildcard pattern
                    if (MatchesWildcardPattern(hostName, trimmedRule))
                    {
                        return true;
                    }
                }
                else
                {
                    // Exact match
                    if (hostName.Equals(trimmedRule, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }
        
        /// <summary>
        /// Checks if hostname matches a wildcard pattern using proper regex conversion
        /// </summary>
        private static bool MatchesWildcardPattern(string hostName, string pattern)
        {
            if (string.IsNullOrWhiteSpace(hostName) || string.IsNullOrWhiteSpace(pattern))
                return false;
            
            // Convert wildcard pattern to regex pattern
            var regexPattern = "^" + System.Text.RegularExpressions.Regex.Escape(pattern)
                .Replace(@"\*", ".*") + "$";
            
            return System.Text.RegularExpressions.Regex.IsMatch(hostName, regexPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
        
        /// <summary>
        /// Sends CONNECT request to proxy server for HTTPS tunneling
        /// </summary>
        private static bool SendProxyConnect(TcpClient client, string hostName, int port, NetworkCredential credentials)
        {
            try
            {
                var stream = client.GetStream();
                // The writer and reader are not disposed here. The stream belongs to the client,
                // which the caller closes.
                var writer = new System.IO.StreamWriter(stream);
                var reader = new System.IO.StreamReader(stream);
                
                string authHeader = "";
                if (credentials != null)
                {
                    // Basic auth sends only the user name and password. The credential's domain is
                    // not sent, and non-ASCII characters are encoded as '?'.
                    string userPass = credentials.UserName + ":" + credentials.Password;
                    string encodedAuth = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(userPass));
                    authHeader = $"Proxy-Authorization: Basic {encodedAuth}\r\n";
                }
                
                // Send CONNECT request
                string connectRequest = $"CONNECT {hostName}:{port} HTTP/1.1\r\n" +
                                       $"Host: {hostName}:{port}\r\n" +
                                       authHeader + "\r\n";
                
                writer.Write(connectRequest);
                writer.Flush();
                
                // Only the status line is read, within the caller's ReceiveTimeout. A timeout or a
                // closed stream ends up as false.
                string response = reader.ReadLine();
                
                // Check for successful tunnel establishment
                if (response != null && System.Text.RegularExpressions.Regex.IsMatch(response, @"^\S+\s+200(\s|$)", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                {
                    // "HTTP/1.1 200 Connection established" passes. "HTTP/1.1 407 Proxy
                    // Authentication Required", or any other status code, fails.
                    return true;
                }
            }
            catch
            {
                // Proxy tunnel establishment failed
            }
            
            return false;
        }
    }
}
