using Microsoft.Win32;
using ProxyFramework.Models;
using NotificationClient.Skia.Wpf.NetworkChecker.Models;
using System;
using System.Net;

namespace NotificationClient.Skia.Wpf.NetworkChecker.Service
{
    public class ProxyDetector
    {
        /// <summary>
        /// Reports a proxy only when the registry has auto-detect on with a PAC URL, or the system
        /// proxy routes the update server elsewhere. Any exception is logged, and whatever was
        /// found so far is returned.
        /// </summary>
        public static ProxyInfo DetectProxy(Logger logger, NetworkCredential? credentials = null)
        {
            bool proxyDetected = false;
            string? proxyAddress = null;

            try
            {
                // Method 1: Registry-based detection

                using (var key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings"))
                {
                    if (key != null)
                    {
                        // 1) Check WPAD / Auto-detect
                        object? autoDetectValue = key.GetValue("AutoDetect");
                        string? autoConfigUrl = key.GetValue("AutoConfigURL") as string;
                        string? autoProxyUrl = key.GetValue("AutoProxyUrl") as string;

                        // AutoDetect without an AutoConfigURL does not count here; detection falls
                        // through to method 2.
                        if (autoDetectValue is int val && val == 1 && !string.IsNullOrWhiteSpace(autoConfigUrl))
                        {
                            // Including IE PAC files and WPAD ("Automatically detect settings")
                            proxyDetected = true;
                            // In this path proxyAddress is the PAC URL. Method 2 stores host:port
                            // instead.
                            proxyAddress = autoConfigUrl; // the PAC file URL
                            logger("[TC] Detected proxy = " + autoConfigUrl);

                            if (!string.IsNullOrWhiteSpace(autoProxyUrl))
                            {
                                // AutoProxyUrl is only logged; it never sets proxyAddress.
                                logger("[TC] Auto proxy (non-AutoConfig): " + autoProxyUrl);
                            }
                        }
                    }

                }

                // Method 2: Use .NET's proxy discovery (catches PAC or other)
                if (!proxyDetected)
                {
                    var systemProxy = WebRequest.GetSystemWebProxy();
                    // A proxy that bypasses the update server is reported as no proxy.
                    var testUri = new Uri(MeldaLin.Connect.Common.ApiUris.GetUpdateServerUri());

                    // If system proxy is enabled for that URI, we might be behind a proxy
                    if (!systemProxy.IsBypassed(testUri))
                    {
                        // Attempt to get the actual proxy
                        var proxyUri = systemProxy.GetProxy(testUri);
                        // If proxyUri != the testUri host, we’re going through a proxy
                        if (proxyUri != null && proxyUri.Host != testUri.Host)
                        {
                            proxyDetected = true;
                            // Authority gives host and port, e.g. "proxy.local:8080".
                            proxyAddress = proxyUri.Authority;
                            logger("[TC] Detected proxy = " + proxyAddress);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger($"[TC] Error detecting proxy: {ex.Message}");
            }

            return new ProxyInfo(proxyDetected, credentials, proxyAddress);
        }

        public delegate void Logger(string message);
    }
}
