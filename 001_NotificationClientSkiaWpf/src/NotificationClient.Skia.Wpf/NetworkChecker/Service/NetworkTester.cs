using NotificationClient.Skia.Wpf.NetworkChecker.Models;
using ProxyFramework.Models;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;

namespace NotificationClient.Skia.Wpf.NetworkChecker.Service
{
    /// <summary>
    /// Static probes meant to run in order: DNS plus TCP reachability, then TLS validation, then an
    /// HTTPS HEAD request. Each step copies the previous TestResult and fills in only its own
    /// field.
    /// </summary>
    public class NetworkTester
    {
        /// <summary>
        /// Returns true only when a 407 response comes back. Success, timeouts and every other
        /// failure return false, so false does not prove the proxy works. When proxyAddress is
        /// empty the system proxy is used and the credential arguments are ignored.
        /// </summary>
        public static bool TestProxyNeedsAuthentication(string? testUrl = null, Action<string>? logger = null,
                                                       string? proxyAddress = null, int proxyPort = 8080,
                                                       string? proxyUsername = null, string? proxyPassword = null)
        {
            // Default to the update server endpoint; for others use the provided URL
            if (string.IsNullOrEmpty(testUrl))
            {
                // A null or empty testUrl falls back to the update server URI.
                testUrl = MeldaLin.Connect.Common.ApiUris.GetUpdateServerUri();
            }
            // If a URL is provided without protocol, add https://
            else if (!testUrl.StartsWith("https://") && !testUrl.StartsWith("http://"))
            {
                testUrl = "https://" + testUrl;
            }

            logger?.Invoke("Testing proxy authentication requirement");

            // Store original security protocol to restore after test
            var originalProtocol = ServicePointManager.SecurityProtocol;

            // SecurityProtocol is process-wide, so other requests made during the probe also see
            // TLS 1.2 only. The finally block restores the saved value on every exit path.
            try
            {
                // Set TLS 1.2 for modern HTTPS endpoint
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                var request = (HttpWebRequest)WebRequest.Create(testUrl);
                request.Method = "HEAD";  // Use HEAD instead of GET to minimize data transfer
                // The timeout is in milliseconds.
                request.Timeout = 5000;  // 5 second timeout (increased for HTTPS)
                request.KeepAlive = false;  // Don't keep connection alive

                // The proxy URI always uses the http scheme. That scheme describes the hop to the
                // proxy, not to the target.
                if (!string.IsNullOrEmpty(proxyAddress))
                {
                    // Manual proxy configuration
                    var proxy = new WebProxy(new UriBuilder("http", proxyAddress, proxyPort).Uri)
                    {
                        BypassProxyOnLocal = true,
                        UseDefaultCredentials = false
                    };

                    // Add authentication credentials if provided
                    if (!string.IsNullOrEmpty(proxyUsername))
                    {
                        // Credentials are attached only when a user name is given. A password
                        // without a user name is dropped.
                        proxy.Credentials = new NetworkCredential(proxyUsername, proxyPassword);
                    }

                    request.Proxy = proxy;
                }
                else
                {
                    // Use system proxy for automatic detection
                    request.Proxy = WebRequest.GetSystemWebProxy();
                }

                // GetResponse throws WebException for error status codes, so reaching this block
                // means no 407 was returned.
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    // If we get here, the connection succeeded without 407 error
                    logger?.Invoke("Proxy test succeeded");
                    return false;  // No authentication needed
                }
            }
            catch (WebException ex)
            {
                // ex.Response is null for connection-level failures such as DNS errors or
                // timeouts. Only a protocol error that carries a response can yield 407.
                if (ex.Response != null &&
                    ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                {
                    logger?.Invoke("Proxy test detected authentication requirement (407)");
                    return true;  // Authentication needed
                }
                logger?.Invoke("Proxy test error");
                return false;
            }
            catch
            {
                logger?.Invoke("Proxy test error");
                return false;
            }
            finally
            {
                // Restore original security protocol
                ServicePointManager.SecurityProtocol = originalProtocol;
            }
        }

        /// <summary>
        /// Flushes cached DNS/connection state used by .NET HttpClient/HttpWebRequest.
        /// This does NOT require admin privileges and does NOT touch registry or system proxy config.
        /// </summary>
        private static void FlushConnectionCacheAndForceGC(string? hostName = null)
        {
            // 1) Flush .NET DNS cache (if supported)
            try
            {
                // ClearCache is looked up as a non-public static method. Where the runtime lacks
                // it, GetMethod returns null and the ?. call does nothing.
                var clearMethod = typeof(System.Net.Dns).GetMethod("ClearCache",
                    System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
                clearMethod?.Invoke(null, null);
            }
            catch
            {
                // Ignore – if this fails, we still rely on connection-level flushing + GC
            }

            // 2) Close ServicePoint connections for this host
            try
            {
                if (!string.IsNullOrEmpty(hostName))
                {
                    // FindServicePoint keys on scheme, host and port, so only the https/443
                    // service point of this host is touched.
                    var sp = ServicePointManager.FindServicePoint(new Uri("https://" + hostName));
                    // A null group name closes the default connection group.
                    sp.CloseConnectionGroup(null);
                    // Also force minimal reuse via connection leases
                    sp.ConnectionLeaseTimeout = 0;
                    // Zero lease and idle times close connections after use instead of pooling
                    // them. The settings stay on this service point after the method returns.
                    sp.MaxIdleTime = 0;
                }
            }
            catch
            {
                // Ignore – this is best-effort
            }

            // 3) Force full GC to free HttpClient/HttpClientHandler objects and release sockets
            try
            {
                // The second collection reclaims objects whose finalizers ran during
                // WaitForPendingFinalizers.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            catch
            {
                // Ignore
            }
        }

        /// <summary>
        /// Fills only IP and Network; SSL and Connection are NA. Network stays Fail unless some
        /// resolved address accepts a connection on port 443.
        /// </summary>
        public static TestResult TestNetwork(string hostName, NetworkCredential? proxyCredential = null, Action<string>? logger = null)
        {
            // Kept as the IP text when DNS returns nothing.
            string result = TestResult.CanNotConnectNetworkOrFirewall;
            string network = TestResult.Fail;

            // First resolve DNS using smart resolver
            var dnsResult = DnsResolver.ResolveWithFallback(hostName, proxyCredential);
            var ips = dnsResult.IPs;
            var dnsMethod = dnsResult.Method; // Store the DNS resolution method
            
            if (ips == null || ips.Length == 0)
            {
                logger?.Invoke($"DNS resolution failed for {hostName} using {dnsMethod}");
                return new TestResult(result, network, TestResult.NA, TestResult.NA, null, dnsMethod);
            }

            // With the TCP method the addresses are replaced by a fixed label in the IP field.
            if (dnsMethod == "TCP")
            {
                result = "Resolved via TCP helper";
            }
            else
            {
                result = string.Join(", ", ips);
            }
            logger?.Invoke($"DNS resolution for {hostName}: {result} via {dnsMethod}");

            // Try to connect to each resolved IP
            foreach (var ip in ips)
            {
                // Addresses are tried in the order returned. The first success ends the loop, and
                // an exception from one address counts as a failure for that address.
                try
                {
                    // Use proxy-aware TCP connection on port 443
                    // Pass hostName for SOCKS5 support (browser connects to actual hostname, not IP)
                    if (TcpPortTester.TestPortWithSmartProxy(ip, 443, 10, proxyCredential, hostName, logger))
                    {
                        network = TestResult.Pass;
                        break;
                    }
                }
                catch
                {
                    // Continue to next IP if this one fails
                    continue;
                }
            }

            logger?.Invoke($"Network test result for {hostName}: {network}");
            return new TestResult(result, network, TestResult.NA, TestResult.NA, null, dnsMethod);
        }

        /// <summary>
        /// Changes only the SSL field. Pass means some HTTP response arrived, whatever its status
        /// code. Certificate policy errors give NeedToVerifySlFile; any other failure leaves
        /// CanNotConnectNetworkOrFirewall.
        /// </summary>
        public static TestResult TestSSL(string hostName, TestResult current, NetworkCredential? proxyCredential = null, Action<string>? logger = null)
        {
            /* ------------------------------------------------------------------
             * The certificate chain is validated by the default rules. The
             * validation callback records any policy error and rejects the
             * certificate; a request that fails because of such an error is
             * reported as needing certificate verification.
             * ------------------------------------------------------------------ */

            string ssl = TestResult.CanNotConnectNetworkOrFirewall;

            /* Bypass SSL test for certificate check domains */
            if (hostName.StartsWith("crl.") &&
                hostName.EndsWith(".digicert.com"))
            {
                // No request is sent for these hosts; the other fields are carried over unchanged.
                ssl = TestResult.Pass;
                return new TestResult(current.IP, current.Network, ssl, current.Connection, current.ExpectedFailCode, current.DnsResolutionMethod);
            }

            // Set inside the validation callback. The exception filter below reads it to tell
            // certificate failures apart from other errors.
            bool sslCipherOrVersionMismatch = false;

            try
            {
                var uri       = new Uri("https://" + hostName);
                
                // Get proxy configuration to check if bypass is needed
                var profile = ProxyFramework.Helpers.ProxyHelper.GetSavedProxySettings();
                // When no settings are saved, the profile counts as None, which means a direct
                // connection.
                var proxyType = profile?.ProxyType ?? ProxyType.None;
                var systemProxy = WebRequest.GetSystemWebProxy();
                Uri? resolved = null;
                string? forced = null;

                bool bypass;
                
                // Explicit profile = use proxy
                if (proxyType == ProxyType.Manual)
                {
                    bypass = false;
                }
                // Browser profile = bypass proxy ONLY if host is in browser's bypass list
                // Don't use IsBypassed() as that checks .NET ProxyBypassList which SOCKS5/PAC may differ from
                else if (proxyType == ProxyType.AutoDetect)
                {
                    // Browser profile: check if this host uses DIRECT in browser PAC/bypass
                    bool useBrowserPac = false;
                    
                    using (var internetSettings = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
                        @"Software\Microsoft\Windows\CurrentVersion\Internet Settings"))
                    {
                        var autoDetectValue = internetSettings?.GetValue("AutoDetect");
                        if (autoDetectValue is int autoDetect && autoDetect == 1)
                        {
                            // forced holds the PAC URL only for the log line; it plays no part in
                            // choosing the proxy.
                            forced = internetSettings?.GetValue("AutoConfigURL") as string;
                            useBrowserPac = true;
                        }
                    }
                    
                    if (useBrowserPac)
                    {
                        // Browser is using PAC/bypass - check if host should be DIRECT
                        bypass = TcpPortTester.IsHostBypassed(hostName);
                    }
                    else
                    {
                        // Browser not using PAC - bypass if the system proxy resolves to the host itself
                        resolved = systemProxy.GetProxy(uri);
                        // GetProxy returns the destination itself when no proxy applies, so a
                        // matching host means a direct connection.
                        bypass = resolved == null || resolved.Host.Equals(uri.Host, StringComparison.OrdinalIgnoreCase);
                    }
                }
                // All other profiles (including NONE) = direct connection
                else
                {
                    bypass = true;
                }

                IWebProxy? proxyForTest;
                if (bypass)
                {
                    proxyForTest = null; // no proxy
                    logger?.Invoke("SSL test " + hostName + ": bypassing proxy");
                }
                else
                {
                    proxyForTest = WebRequest.DefaultWebProxy ?? systemProxy;
                    
                    // Add credentials if provided
                    if (proxyCredential != null)
                    {
                        proxyForTest.Credentials = proxyCredential;
                    }
                    
                    logger?.Invoke("SSL test " + hostName + ": using proxy " + (resolved?.ToString() ?? forced ?? "<unknown>"));
                }

                // With no proxy, UseProxy must be false to force a direct connection. With
                // UseProxy true and a null Proxy, the handler would fall back to the default
                // proxy.
                using var handler = new HttpClientHandler
                {
                    Proxy = proxyForTest,
                    UseProxy = proxyForTest != null,
                    AllowAutoRedirect = !ShouldDisableRedirectForHost(hostName),
                    ServerCertificateCustomValidationCallback = (msg, cert, chain, errors) =>
                    {
                        // Returning false for any policy error makes Send throw. The flag is set
                        // before that so the catch filter can see it.
                        if (errors != SslPolicyErrors.None)
                        {
                            sslCipherOrVersionMismatch = true;
                        }
                        return errors == SslPolicyErrors.None;
                    }
                };

                // The 8-second limit covers the whole request. On expiry Send throws
                // TaskCanceledException, which lands in the general catch.
                using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(8) };

                // Send a HEAD request
                using var _ = client.Send(
                    new HttpRequestMessage(HttpMethod.Head, "https://" + hostName));

                // Send does not throw on 4xx/5xx, so any status reaching this line counts as Pass.
                logger?.Invoke($"SSL test {hostName}: {(int)_.StatusCode}");
                ssl = TestResult.Pass;
            }
            catch when (sslCipherOrVersionMismatch)
            {
                // Certificate validation failed during the handshake
                if (logger != null)
                    logger.Invoke($"SSL test {hostName} : Legacy SSL - Certificate verification failed");
                // This filtered catch is tried before the general one, so a certificate error wins
                // even when it is wrapped in another exception.
                ssl = TestResult.NeedToVerifySlFile;
            }
            catch (Exception ex)
            {
                if (logger != null)
                    logger.Invoke($"SSL test {hostName} : {ex.GetType().Name}: {ex.Message}");
            }

            /* Return result --------------------------------------------- */
            return new TestResult(current.IP,
                                  current.Network,
                                  ssl,
                                  current.Connection,
                       current.ExpectedFailCode,
                       current.DnsResolutionMethod);
        }


        /// <summary>
        /// Changes only the Connection field. Pass for codes below 400; TimeoutOrFirewall for 403,
        /// 407, handshake failures, timeouts and request errors; "HTTP_&lt;code&gt;" for other
        /// 4xx/5xx; Err for anything else.
        /// </summary>
        public static TestResult TestConnection(string hostName, TestResult current, NetworkCredential? proxyCredential = null, Action<string>? logger = null)
        {
            /* ------------------------------------------------------------------
            *  Early short-circuit for any digicert CRL test host
            * ------------------------------------------------------------------ */
            string connLocal = TestResult.CanNotConnectNetworkOrFirewall;
            if (hostName.StartsWith("crl.") &&
                hostName.EndsWith(".digicert.com"))
            {
                // No request is sent for these hosts; the other fields are carried over unchanged.
                connLocal = TestResult.Pass;
                return new TestResult(
                    current.IP,
                    current.Network,
                    current.SSL,
                    connLocal,
                    current.ExpectedFailCode,
                    current.DnsResolutionMethod
                );
            }

            string conn = TestResult.CanNotConnectNetworkOrFirewall;

            try
            {
                // Proxy selection repeats TestSSL's. Keep the two identical so both probes take
                // the same route.
                var uri       = new Uri("https://" + hostName);
                
                // Get proxy configuration to check if bypass is needed
                var profile = ProxyFramework.Helpers.ProxyHelper.GetSavedProxySettings();
                var proxyType = profile?.ProxyType ?? ProxyType.None;
                var systemProxy = WebRequest.GetSystemWebProxy();
                Uri? resolved = null;
                string? forced = null;

                bool bypass;
                
                // Explicit profile = use proxy
                if (proxyType == ProxyType.Manual)
                {
                    bypass = false;
                }
                // Browser profile = bypass proxy ONLY if host is in browser's bypass list
                // Don't use IsBypassed() as that checks .NET ProxyBypassList which SOCKS5/PAC may differ from
                else if (proxyType == ProxyType.AutoDetect)
                {
                    // Browser profile: check if this host uses DIRECT in browser PAC/bypass
                    bool useBrowserPac = false;
                    
                    using (var internetSettings = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
                        @"Software\Microsoft\Windows\CurrentVersion\Internet Settings"))
                    {
                        var autoDetectValue = internetSettings?.GetValue("AutoDetect");
                        if (autoDetectValue is int autoDetect && autoDetect == 1)
                        {
                            forced = internetSettings?.GetValue("AutoConfigURL") as string;
                            useBrowserPac = true;
                        }
                    }
                    
                    if (useBrowserPac)
                    {
                        // Browser is using PAC/bypass - check if host should be DIRECT
                        bypass = TcpPortTester.IsHostBypassed(hostName);
                    }
                    else
                    {
                        // Browser not using PAC - bypass if the system proxy resolves to the host itself
                        resolved = systemProxy.GetProxy(uri);
                        bypass = resolved == null || resolved.Host.Equals(uri.Host, StringComparison.OrdinalIgnoreCase);
                    }
                }
                // All other profiles (including NONE) = direct connection
                else
                {
                    bypass = true;
                }

                IWebProxy? proxyForTest;
                if (bypass)
                {
                    proxyForTest = null; // no proxy
                    logger?.Invoke("HTTP " + hostName + ": bypassing proxy");
                }
                else
                {
                    proxyForTest = WebRequest.DefaultWebProxy ?? systemProxy;
                    
                    // Add credentials if provided
                    if (proxyCredential != null)
                    {
                        proxyForTest.Credentials = proxyCredential;
                    }
                    
                    logger?.Invoke("HTTP " + hostName + ": using proxy " + (resolved?.ToString() ?? forced ?? "<unknown>"));
                }

                // Default certificate validation applies here, so a certificate problem surfaces
                // as the AuthenticationException caught below.
                using var handler = new HttpClientHandler
                {
                    Proxy = proxyForTest,
                    UseProxy = proxyForTest != null,
                    AllowAutoRedirect = !ShouldDisableRedirectForHost(hostName)
                };

                using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(8) };

                using var resp = client.Send(
                          new HttpRequestMessage(HttpMethod.Head, "https://" + hostName));

                int code = (int)resp.StatusCode;
                
                logger?.Invoke($"HTTP {hostName}: {code}");
                
                conn = TestResult.Pass;
                // 403 and 407 are reported as blocked rather than recorded as HTTP codes.
                if (code == 403 || code == 407)
                {
                    // 407 (Proxy auth required) is often treated as a setup issue rather than a hard firewall,
                    // but if it persists TC cannot connect. We keep TimeoutOrFirewall so UI shows red X.
                    // Users with proxy auth issues should check proxy credentials.
                    conn = TestResult.TimeoutOrFirewall;
                }
                else if (code >= 400)
                {
                    // For example, 503 gives "HTTP_503". 403 and 407 never reach this branch.
                    conn = $"HTTP_{code}";          // 4xx/5xx recorded
                }
            }
            catch (HttpRequestException ex) when (ex.InnerException is System.Security.Authentication.AuthenticationException)
            {
                if (logger != null)
                    logger.Invoke("HTTP " + hostName + ": SSL client handshake failed – likely firewalled");
                // This filtered catch must stay ahead of the plain HttpRequestException catch, or
                // handshake failures would be handled there instead.
                conn = TestResult.TimeoutOrFirewall;
            }
            catch (System.Threading.Tasks.TaskCanceledException)
            {
                // Specifically handle timeouts which indicate network blocking
                if (logger != null)
                    logger.Invoke($"HTTP {hostName}: Timeout - likely firewalled or blocked");
                // HttpClient reports its own timeout as TaskCanceledException.
                conn = TestResult.TimeoutOrFirewall;
            }
            catch (HttpRequestException ex)
            {
                // Check for proxy authentication required (407) and other HTTP errors
                string msg = ex.Message;
                if (logger != null)
                    logger.Invoke($"HTTP {hostName}: {msg}");

                if (msg.Contains("Forbidden"))
                    conn = TestResult.TimeoutOrFirewall;
                else if (msg.Contains("Proxy Authentication"))
                    // 407 often indicates misconfigured/expired proxy auth – keep as hard timeout to trigger EasyConnect fix
                    conn = TestResult.TimeoutOrFirewall;
                else
                    conn = TestResult.TimeoutOrFirewall;
            }
            catch (Exception ex)
            {
                if (logger != null)
                    logger.Invoke($"HTTP {hostName}: {ex.GetType().Name}: {ex.Message}");
                // Err separates unexpected exceptions from network blocks.
                conn = TestResult.Err;
            }

            return new TestResult(current.IP,
                                  current.Network,
                                  current.SSL,
                                  conn,
                                  current.ExpectedFailCode,
                                  current.DnsResolutionMethod);
        }

        /// <summary>
        /// Runs network, SSL, then connection. Returns right after a failed network step, leaving
        /// SSL and Connection as NA. Cancellation is checked only between steps; a step in progress
        /// is not interrupted, and a cancel skips the final flush.
        /// </summary>
        public static TestResult GetHostTestResult(string hostName, NetworkCredential? proxyCredential = null, System.Threading.CancellationToken cancellationToken = default, Action<string>? logger = null)
        {
            // flush cache and reset objects
            FlushConnectionCacheAndForceGC(hostName);

            // 1. First test network connectivity
            TestResult result = TestNetwork(hostName, proxyCredential, logger);

            // If network test fails, return early with the failed network result
            if (result.Network != TestResult.Pass)
                return result;

            // Check for cancellation before each sequential step
            cancellationToken.ThrowIfCancellationRequested();

            // 2. Test SSL certificate validation
            // Pass proxy credentials to SSL test for proper proxy authentication
            result = TestSSL(hostName, result, proxyCredential, logger);

            // The connection test runs even when the SSL step failed.
            cancellationToken.ThrowIfCancellationRequested();
            result = TestConnection(hostName, result, proxyCredential, logger);

            // flush cache and reset objects
            FlushConnectionCacheAndForceGC(hostName);

            return result;
        }

        /// <summary>
        /// Hosts for which automatic redirect-following is disabled, so only connectivity/TLS
        /// to the configured endpoint is checked.
        /// </summary>
        private static bool ShouldDisableRedirectForHost(string? hostName)
        {
            // Null or empty host names keep redirects enabled.
            if (string.IsNullOrEmpty(hostName))
                return false;

            // Case-insensitive prefix match is enough for our fixed sets.
            return hostName.StartsWith("prd-connect-wildcard.edge.example", StringComparison.OrdinalIgnoreCase);
        }
    }
}
