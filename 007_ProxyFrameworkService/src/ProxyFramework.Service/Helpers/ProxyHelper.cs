using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Win32;
using Serilog;
using ProxyFramework.Detection;
using ProxyFramework.Models;
using ProxyFramework.Storage;

namespace ProxyFramework.Helpers
{
    /// <summary>
    /// Helper for creating HttpClient instances with proper proxy configuration
    /// and testing internet connectivity with fallback workflow.
    /// </summary>
    public static class ProxyHelper
    {
        /// <summary>
        /// Reads the azure host from the networkmapper_cache.json file.
        /// Returns the host name associated with the 'azure' category, or null if not found.
        /// </summary>
        private static string GetAzureHostFromNetworkMapperCache()
        {
            // A missing file, unreadable file, bad JSON or missing "hosts" all give null. Callers
            // cannot tell "no cache" from "bad cache".
            try
            {
                string cachePath = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "Oblerel Dorvinia", "Connect", "config", "networkmapper_cache.json");

                if (!File.Exists(cachePath))
                {
                    return null;
                }

                string jsonContent = File.ReadAllText(cachePath);

                using (JsonDocument doc = JsonDocument.Parse(jsonContent))
                {
                    if (doc.RootElement.TryGetProperty("hosts", out JsonElement hosts))
                    {
                        // The first host in file order whose category is "azure" (any case) wins;
                        // the property name is the host. A non-string category makes GetString
                        // throw, which ends in the catch.
                        foreach (var host in hosts.EnumerateObject())
                        {
                            if (host.Value.TryGetProperty("category", out JsonElement category) && string.Equals(category.GetString(), "azure", StringComparison.OrdinalIgnoreCase))
                            {
                                return host.Name;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger?.Warning("Failed to read azure host from networkmapper cache: {Message}", ex.Message);
            }

            return null;
        }
        /// <summary>
        /// Optional Serilog logger for diagnostic output. Set this before calling any methods.
        /// </summary>
        public static ILogger Logger { get; set; } = Serilog.Core.Logger.None;

        /// <summary>
        /// Returns best-fit culture candidates for showing proxy credential dialogs.
        /// </summary>
        public static List<string> GetCultureCandidates(CultureInfo uiCulture)
        {
            // Candidates run from most to least specific and always end with "en-US". Examples:
            // "fr-CA" gives ["fr-CA","fr","en-US"], neutral "de" gives ["de-DE","de","en-US"],
            // "nl" gives ["nl","en-US"]. Duplicates are kept, e.g. "en-US" gives
            // ["en-US","en","en-US"]. A null uiCulture throws.
            List<string> candidates = new List<string>();

            // A name with a region part is used unchanged. Only neutral cultures go through the
            // fixed language-to-region map below.
            if (!string.IsNullOrWhiteSpace(uiCulture.Name) && uiCulture.Name.Contains("-"))
            {
                candidates.Add(uiCulture.Name);
            }
            else if (!string.IsNullOrWhiteSpace(uiCulture.TwoLetterISOLanguageName))
            {
                string lang = uiCulture.TwoLetterISOLanguageName;

                if (lang == "fr")
                {
                    candidates.Add("fr-FR");
                }
                else if (lang == "de")
                {
                    candidates.Add("de-DE");
                }
                else if (lang == "es")
                {
                    candidates.Add("es-ES");
                }
                else if (lang == "it")
                {
                    candidates.Add("it-IT");
                }
                else if (lang == "pt")
                {
                    candidates.Add("pt-PT");
                }
                else if (lang == "ja")
                {
                    candidates.Add("ja-JP");
                }
                else if (lang == "ko")
                {
                    candidates.Add("ko-KR");
                }
                else if (lang == "zh")
                {
                    candidates.Add("zh-CN");
                }
            }

            // The bare language code always follows the regional candidate.
            if (!string.IsNullOrWhiteSpace(uiCulture.TwoLetterISOLanguageName))
            {
                candidates.Add(uiCulture.TwoLetterISOLanguageName);
            }

            candidates.Add("en-US");

            return candidates;
        }

        /// <summary>
        /// Gets Windows proxy settings from the registry.
        /// Returns true if system proxy is enabled and configured; otherwise false.
        /// </summary>
        public static bool GetWindowsSystemProxy(out string proxyAddress, out int port)
        {
            // The out values are reset first, so every false return leaves null and 0.
            proxyAddress = null;
            port = 0;

            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(
                    @"Software\Microsoft\Windows\CurrentVersion\Internet Settings"))
                {
                    if (key != null)
                    {
                        object proxyEnableObj = key.GetValue("ProxyEnable");
                        // The cast throws if ProxyEnable is stored as a non-int type, and the
                        // catch turns that into false. Any value other than 1 means disabled.
                        if (proxyEnableObj != null && (int)proxyEnableObj == 1)
                        {
                            object proxyServerObj = key.GetValue("ProxyServer");
                            if (proxyServerObj != null && !string.IsNullOrEmpty(proxyServerObj.ToString()))
                            {
                                string proxyServerValue = proxyServerObj.ToString();
                                // Per-protocol form: the https entry wins, else the first http
                                // entry. Example: "http=a:80;https=b:443" selects "b:443", and
                                // "http=a:80;ftp=c:21" selects "a:80".
                                if (proxyServerValue.Contains("="))
                                {
                                    // Per-protocol list, e.g. "http=host:port;https=host:port"
                                    string selected = null;
                                    foreach (string entry in proxyServerValue.Split(';'))
                                    {
                                        int eq = entry.IndexOf('=');
                                        if (eq < 0)
                                            continue;
                                        string scheme = entry.Substring(0, eq).Trim();
                                        string value = entry.Substring(eq + 1).Trim();
                                        if (scheme.Equals("https", StringComparison.OrdinalIgnoreCase))
                                        {
                                            selected = value;
                                            break;
                                        }
                                        if (selected == null && scheme.Equals("http", StringComparison.OrdinalIgnoreCase))
                                            selected = value;
                                    }
                                    // A list with neither an https nor an http entry (e.g. only
                                    // "ftp=c:21") returns false even though ProxyEnable is 1.
                                    if (string.IsNullOrEmpty(selected))
                                        return false;
                                    proxyServerValue = selected;
                                }
                                // Example: "proxy:3128" gives ("proxy", 3128). "proxy" or
                                // "proxy:abc" gives ("proxy", 8080); TryParse writes 0 to port on
                                // failure, but the else branch overwrites it.
                                string[] parts = proxyServerValue.Split(':');
                                if (parts.Length >= 2 && int.TryParse(parts[1], out port))
                                {
                                    proxyAddress = parts[0];
                                    return true;
                                }
                                else
                                {
                                    proxyAddress = parts[0];
                                    port = 8080;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger?.Warning(ex, "Failed to read Windows system proxy settings from registry");
            }

            return false;
        }

        /// <summary>
        /// Creates an HttpClient configured with stored proxy settings.
        /// </summary>
        /// <returns>Configured HttpClient</returns>
        public static HttpClient CreateHttpClientWithProxy()
        {
            // Stored settings as is, without the supplemental detection that GetSavedProxySettings
            // applies. A null from LoadProxySettings ends in the handler's catch and a direct
            // connection.
            return CreateHttpClientWithProxy(ProxyCredentialManager.LoadProxySettings());
        }

        /// <summary>
        /// Creates an HttpClient configured with specified proxy settings.
        /// For AutoDetect mode, uses WebRequest.GetSystemWebProxy() which handles
        /// PAC scripts, WPAD discovery, and bypass lists correctly.
        /// For manual proxy mode, constructs a WebProxy from the stored settings.
        /// </summary>
        /// <param name="proxySettings">Proxy settings to use</param>
        /// <returns>Configured HttpClient</returns>
        public static HttpClient CreateHttpClientWithProxy(ProxySettings proxySettings)
        {
            return new HttpClient(CreateHttpClientHandlerWithProxy(proxySettings));
        }

        /// <summary>
        /// Creates an HttpClientHandler configured with specified proxy settings.
        /// </summary>
        /// <param name="proxySettings">Proxy settings to use</param>
        /// <returns>Configured HttpClientHandler</returns>
        public static HttpClientHandler CreateHttpClientHandlerWithProxy(ProxySettings proxySettings)
        {
            // The handler is returned even when setup fails, then with UseProxy false, i.e. a
            // direct connection. A null proxySettings also lands in the catch.
            HttpClientHandler handler = new HttpClientHandler();
            
            try
            {
                IWebProxy proxy;

                if (proxySettings.ProxyType == ProxyType.AutoDetect)
                {
                    // AutoDetect: use WebRequest.GetSystemWebProxy() — it correctly handles
                    // PAC scripts, WPAD discovery, and the proxy override bypass list.
                    IWebProxy autoProxy = WebRequest.GetSystemWebProxy();
                    // When the system proxy is itself a WebProxy it is kept as is, with local
                    // addresses bypassed. The network mapper cache and the saved address are then
                    // never consulted.
                    if (autoProxy is WebProxy dp)
                    {
                        dp.BypassProxyOnLocal = true;
                        proxy = dp;
                    }
                    else
                    {
                        Uri proxyUri = null;

                        // Resolve the proxy for the azure host from the network mapper cache
                        string azureHost = GetAzureHostFromNetworkMapperCache();

                        if (azureHost != null)
                        {
                            Uri httpsAzureTarget = new Uri("https://" + azureHost + "/");
                            Uri resolvedUri = autoProxy.GetProxy(httpsAzureTarget);
                            // GetProxy hands back the destination itself when the system resolves
                            // that host as direct or bypassed. So only a different URI counts as a
                            // real proxy, and an unchanged or null result leaves proxyUri null for
                            // the saved-address fallback below.
                            if (resolvedUri != null && resolvedUri != httpsAzureTarget)
                            {
                                proxyUri = resolvedUri;
                            }
                        }

                        if (proxyUri == null && !string.IsNullOrEmpty(proxySettings.ProxyAddress))
                        {
                            proxyUri = new Uri($"http://{proxySettings.ProxyAddress}:{proxySettings.Port}/");
                        }

                        // A fixed WebProxy replaces the system proxy, so PAC and bypass-list rules
                        // no longer apply per destination. Every non-local request goes to this
                        // one address.
                        if (proxyUri != null)
                        {
                            proxy = new WebProxy(proxyUri) { BypassProxyOnLocal = true };
                        }
                        else
                        {
                            // No resolved or saved proxy, so the system proxy is kept and
                            // PAC/bypass rules are still evaluated per request.
                            proxy = autoProxy;
                        }
                    }

                    // Apply manual credentials from settings if present
                    if (!string.IsNullOrEmpty(proxySettings.Username) && proxy != null)
                    {
                        // Every branch above leaves proxy non-null here. Credentials are set only
                        // when Username is non-empty; Password may be null.
                        proxy.Credentials = new NetworkCredential(proxySettings.Username, proxySettings.Password);
                    }

                    Logger?.Information("AutoDetect mode: HttpClientHandler using system proxy (bypass-list enabled)");
                }
                else
                {
                    proxy = proxySettings.CreateWebProxy();
                }

                // A null proxy disables proxying altogether, so the request ignores any system or
                // default proxy.
                if (proxy != null)
                {
                    handler.Proxy = proxy;
                    handler.UseProxy = true;
                }
                else
                {
                    handler.UseProxy = false;
                }

                // Log server certificate validation failures; only valid certificates are accepted
                ServicePointManager.ServerCertificateValidationCallback -= ValidateServerCertificate;
                // Removing before adding keeps exactly one registration of this process-wide
                // static callback, however many handlers are created.
                ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
            }
            catch (Exception ex)
            {
                Logger.Warning(ex, "Failed to apply proxy settings to HttpClientHandler.");
                // Fall back to default proxy settings
                handler.UseProxy = false;
            }
            
            return handler;
        }

        private static bool ValidateServerCertificate(object sender, X509Certificate cert, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Accepts only certificates with no policy errors. Any error is logged and the
            // certificate rejected.
            if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
            {
                return true;
            }
            Logger.Warning("SSL Certificate validation warning: {SslPolicyErrors}", sslPolicyErrors);
            return false;
        }

        /// <summary>
        /// Checks if proxy settings have been previously saved.
        /// </summary>
        /// <returns>True if proxy settings file exists</returns>
        public static bool HasSavedProxySettings()
        {
            return ProxyCredentialManager.HasSavedProxySettings();
        }

        /// <summary>
        /// Saves proxy settings to secure storage.
        /// Typically called after user configures proxy through the settings dialog.
        /// </summary>
        /// <param name="settings">ProxySettings to save</param>
        public static void SaveProxySettings(ProxySettings settings)
        {
            ProxyCredentialManager.SaveProxySettings(settings, true);
        }

        /// <summary>
        /// Gets the currently saved proxy settings.
        /// For AutoDetect mode, returns the supplementally detected proxy settings if detection
        /// finds a proxy — preserving the AutoDetect type and the saved credentials.
        /// </summary>
        /// <returns>Saved ProxySettings or new instance if none exist</returns>
        public static ProxySettings GetSavedProxySettings()
        {
            try
            {
                Logger?.Debug("GetSavedProxySettings: Loading proxy settings from ProxyCredentialManager");
                ProxySettings settings = ProxyCredentialManager.LoadProxySettings();

                if (settings == null)
                {
                    Logger?.Warning("GetSavedProxySettings: ProxyCredentialManager.LoadProxySettings returned null, creating default settings");
                    settings = new ProxySettings();
                }
                
                Logger?.Debug($"GetSavedProxySettings: Initial settings loaded - Type={settings.ProxyType}, Address={settings.ProxyAddress}, Port={settings.Port}");

                // For AutoDetect mode: try supplemental detection (env/system/WPAD).
                // If nothing is detected, the saved settings from proxy_config.json are kept intact.
                if (settings.ProxyType == ProxyType.AutoDetect)
                {
                    Logger?.Information("ProxyType is AutoDetect, attempting supplemental detection (env/system/WPAD)...");
                    var detected = AutoProxyDetector.DetectProxySettings();
                    Logger?.Information($"AutoProxyDetector result: Type={detected.ProxyType}, Address={detected.ProxyAddress}, Port={detected.Port}");

                    // A detected proxy replaces the stored address and port entirely; only the
                    // credentials come from storage. The type is forced back to AutoDetect so
                    // callers keep taking their AutoDetect branches.
                    if (detected.ProxyType != ProxyType.None)
                    {
                        // Env / system proxy detected — supplement with it,
                        // but preserve the AutoDetect type so the UI keeps showing "Auto Detect"
                        detected.ProxyType = ProxyType.AutoDetect;
                        // Always use credentials from proxy_config.json; never override with environment-detected credentials.
                        detected.Username = settings.Username;
                        detected.Password = settings.Password;
                        Logger?.Information("Supplemental detection found proxy: " + detected.GetDisplaySummary());
                        return detected;
                    }

                    Logger?.Debug($"AutoProxyDetector returned None — retaining saved address from proxy_config.json: {settings.ProxyAddress}:{settings.Port}");
                }
                
                Logger?.Debug("GetSavedProxySettings: Returning settings - " + settings.GetDisplaySummary());
                return settings;
            }
            catch (Exception ex)
            {
                Logger.Warning(ex, "Failed to load saved proxy settings.");
                // Never returns null: any failure, including a null detection result, yields a
                // default ProxySettings.
                return new ProxySettings();
            }
        }

        /// <summary>
        /// Creates an IWebProxy from saved proxy settings suitable for use with
        /// HttpClient.DefaultProxy, HttpClientHandler.Proxy and WebRequest.Proxy.
        ///
        /// For AutoDetect mode: returns WebRequest.GetSystemWebProxy(), unless the system proxy
        /// is a no-op for the azure host (or the network mapper cache is unavailable) and a saved
        /// proxy address exists, in which case the saved proxy is used.
        /// </summary>
        /// <returns>IWebProxy instance or null if proxy is disabled/none</returns>
        public static IWebProxy GetSavedWebProxy()
        {
            try
            {
                // In AutoDetect mode these settings may carry an address and port found by
                // AutoProxyDetector instead of the stored ones. "Saved proxy" below means whatever
                // this call returned.
                ProxySettings settings = GetSavedProxySettings();

                if (settings.ProxyType == ProxyType.AutoDetect)
                {
                    IWebProxy systemProxy = WebRequest.GetSystemWebProxy();

                    // If the system proxy is a no-op (identity proxy) for the azure host, fall back to the saved proxy
                    string azureHost = GetAzureHostFromNetworkMapperCache();
                    if (azureHost != null)
                    {
                        Uri httpsTestTarget = new Uri("https://" + azureHost + "/");
                        Uri proxyUri = systemProxy?.GetProxy(httpsTestTarget);
                        
                        // Only the host is compared, so a result that keeps the azure host counts
                        // as direct even if scheme or port differ. A null result, including one
                        // from a null systemProxy, is treated the same way.
                        if (proxyUri == null || string.Equals(proxyUri.Host, httpsTestTarget.Host, StringComparison.OrdinalIgnoreCase))
                        {
                            // System proxy is identity/no-op. Check if saved proxy exists.
                            if (!string.IsNullOrEmpty(settings.ProxyAddress))
                            {
                                Logger?.Information("AutoDetect mode: system proxy is no-op (likely SYSTEM/service account), falling back to saved proxy {Address}:{Port}", settings.ProxyAddress, settings.Port);
                                return settings.CreateWebProxy();
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(settings.ProxyAddress))
                    {
                        // Cache unavailable - fallback to saved proxy
                        Logger?.Information("AutoDetect mode: networkmapper cache not available, falling back to saved proxy {Address}:{Port}", settings.ProxyAddress, settings.Port);
                        return settings.CreateWebProxy();
                    }

                    // Return the system proxy, with saved credentials if present
                    if (!string.IsNullOrEmpty(settings.Username))
                    {
                        // Credentials go onto the system proxy object itself, only when a username
                        // is stored.
                        systemProxy.Credentials = new NetworkCredential(settings.Username, settings.Password);
                    }

                    Logger?.Information("AutoDetect mode: returning system proxy (PAC+bypass-list support enabled)");
                    return systemProxy;
                }

                return settings.CreateWebProxy();
            }
            catch (Exception ex)
            {
                Logger.Warning(ex, "Failed to create IWebProxy from saved settings.");
                return null;
            }
        }

        /// <summary>
        /// Configures a WebRequest with saved proxy settings.
        ///
        /// HttpClient.DefaultProxy (set by ApplySavedProxySettings) does NOT affect WebRequest.Proxy,
        /// so code using WebRequest / HttpWebRequest must use this method to route
        /// traffic through the configured proxy.
        ///
        /// If the user saved the "no proxy" mode, sets request.Proxy = null
        /// (direct connection, no proxy).
        /// </summary>
        /// <param name="request">The WebRequest to configure (ignored if null)</param>
        public static void ApplySavedProxyToWebRequest(WebRequest request)
        {
            if (request == null)
                return;

            try
            {
                ProxySettings settings = GetSavedProxySettings();

                // User explicitly chose a direct connection without proxy.
                if (settings.ProxyType == ProxyFramework.Models.ProxyType.None)
                {
                    // A null from GetSavedWebProxy leaves request.Proxy untouched, so direct mode
                    // has to be set here explicitly.
                    request.Proxy = null;
                    return;
                }

                // GetSavedWebProxy loads the settings and runs detection again; its result is not
                // derived from the settings read above.
                IWebProxy proxy = GetSavedWebProxy();
                if (proxy != null)
                {
                    // When GetSavedWebProxy fails or yields null, the request keeps whatever proxy
                    // it already had.
                    request.Proxy = proxy;
                }
                // Otherwise leave request.Proxy at its existing value.
            }
            catch (Exception ex)
            {
                Logger.Warning(ex, "Failed to apply saved proxy to WebRequest.");
            }
        }

        /// <summary>
        /// Overload for HttpWebRequest that delegates to
        /// ApplySavedProxyToWebRequest(WebRequest).
        ///
        /// HttpClient.DefaultProxy (set by ApplySavedProxySettings) and HttpWebRequest.Proxy
        /// are SEPARATE proxy pipelines. Setting one does NOT affect the other.
        /// </summary>
        /// <param name="request">The HttpWebRequest to configure (ignored if null)</param>
        public static void ApplySavedProxyToHttpWebRequest(HttpWebRequest request)
        {
            ApplySavedProxyToWebRequest(request);
        }

        /// <summary>
        /// Creates an HttpClient configured with saved proxy settings.
        /// </summary>
        /// <returns>Configured HttpClient</returns>
        public static HttpClient CreateHttpClientWithSavedProxy()
        {
            // Goes through GetSavedProxySettings, so in AutoDetect mode a detected proxy is used
            // instead of the stored address.
            return CreateHttpClientWithProxy(GetSavedProxySettings());
        }

        /// <summary>
        /// Tests internet connectivity using the stored proxy settings and test URL.
        /// </summary>
        /// <param name="testUrl">URL to test connectivity against (default: Google)</param>
        /// <param name="timeoutSeconds">Timeout in seconds (default: 30)</param>
        /// <returns>True if connectivity test successful</returns>
        public static Task<bool> TestConnectivityAsync(string testUrl = "https://www.google.com", int timeoutSeconds = 30)
        {
            // The request runs synchronously on a pool thread, and the returned task completes
            // with the result.
            return Task.Run(() =>
            {
                try
                {
                    using (HttpClient client = CreateHttpClientWithProxy())
                    {
                        // Must be set before the first request; HttpClient throws if Timeout
                        // changes afterwards. Zero or negative seconds make the setter throw,
                        // which yields false.
                        client.Timeout = TimeSpan.FromSeconds(timeoutSeconds);
                        
                        var response = client.GetAsync(testUrl);
                        response.Wait();
                        
                        // Only 2xx counts as connected. Timeouts, DNS, TLS and proxy failures all
                        // reach the catch and give false.
                        return response.Result.IsSuccessStatusCode;
                    }
                }
                catch
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Shows the proxy settings dialog for configuring proxy manually.
        /// </summary>
        /// <returns>True if settings were configured, false if cancelled</returns>
        public static bool ShowProxySettingsDialog()
        {
            // Cross-platform service build: WPF dialogs are not available in this assembly.
            Logger?.Warning("ShowProxySettingsDialog not supported in cross-platform build");
            return false;
        }

        /// <summary>
        /// Shows the proxy settings dialog with a parent window for proper ownership.
        /// </summary>
        /// <param name="parentWindow">Parent window for dialog ownership</param>
        /// <returns>True if settings were configured, false if cancelled</returns>
        public static bool ShowProxySettingsDialog(object parentWindow)
        {
            // Cross-platform service build: WPF dialogs are not available in this assembly.
            Logger?.Warning("ShowProxySettingsDialog not supported in cross-platform build");
            return false;
        }

        /// <summary>
        /// Safely shows the proxy settings dialog.
        /// </summary>
        /// <param name="parentWindow">Parent window for proper ownership</param>
        /// <returns>True if settings were configured, false if cancelled</returns>
        public static bool ShowProxySettingsDialogSafely(object parentWindow)
        {
            // Cross-platform service build: WPF dialogs are not available in this assembly.
            Logger?.Warning("ShowProxySettingsDialogSafely not supported in cross-platform build");
            return false;
        }

        /// <summary>
        /// Shows the proxy settings dialog pre-filled with system proxy settings.
        /// </summary>
        /// <param name="parentWindow">Parent window for proper ownership</param>
        /// <returns>True if settings were configured, false if cancelled</returns>
        public static bool ShowProxySettingsDialogWithSystemProxy(object parentWindow)
        {
            // Cross-platform service build: WPF dialogs are not available in this assembly.
            Logger?.Warning("ShowProxySettingsDialogWithSystemProxy not supported in cross-platform build");
            return false;
        }

        /// <summary>
        /// Shows the proxy settings dialog pre-filled with specific system settings.
        /// </summary>
        /// <param name="parentWindow">Parent window for proper ownership</param>
        /// <param name="proxyAddress">Detected proxy address</param>
        /// <param name="port">Detected proxy port</param>
        /// <param name="username">Detected username (if any)</param>
        /// <param name="password">Detected password (if any)</param>
        /// <returns>True if settings were configured, false if cancelled</returns>
        private static bool ShowProxyDialogWithPrefilledProxy(object parentWindow, string proxyAddress, int port, string username = null, string password = null)
        {
            // Cross-platform service build: WPF dialogs are not available in this assembly.
            Logger?.Warning("ShowProxyDialogWithPrefilledProxy not supported in cross-platform build");
            return false;
        }

        /// <summary>
        /// Shows the no connection dialog with options to retry or configure proxy.
        /// </summary>
        /// <returns>Tuple containing (userChoice, dontShowAgain)</returns>
        public static Tuple<NoConnectionDialogResult, bool> ShowNoConnectionWindow()
        {
            // Cross-platform service build: WPF dialogs are not available in this assembly.
            Logger?.Warning("ShowNoConnectionWindow not supported in cross-platform build");
            // Cancel tells callers to stop rather than retry.
            return new Tuple<NoConnectionDialogResult, bool>(NoConnectionDialogResult.Cancel, false);
        }

        /// <summary>
        /// Shows the no connection dialog with parent window for proper dialog ownership.
        /// </summary>
        /// <param name="parentWindow">Parent window for dialog ownership</param>
        /// <returns>Tuple containing (userChoice, dontShowAgain)</returns>
        public static Tuple<NoConnectionDialogResult, bool> ShowNoConnectionWindow(object parentWindow)
        {
            Logger?.Warning("ShowNoConnectionWindow not supported in cross-platform build");
            return new Tuple<NoConnectionDialogResult, bool>(NoConnectionDialogResult.Cancel, false);
        }

        /// <summary>
        /// Shows the no connection dialog and returns detailed result with proxy configuration status.
        /// This is the enhanced version that provides information about proxy dialog interaction.
        /// </summary>
        /// <returns>NoConnectionWindowResult with detailed information</returns>
        public static NoConnectionWindowResult ShowNoConnectionWindowDetailed()
        {
            return ShowNoConnectionWindowDetailed(null);
        }

        /// <summary>
        /// Shows the no connection dialog with parent window and returns detailed result.
        /// This is the enhanced version that provides information about proxy dialog interaction.
        /// </summary>
        /// <param name="parentWindow">Parent window for dialog ownership</param>
        /// <returns>NoConnectionWindowResult with detailed information</returns>
        public static NoConnectionWindowResult ShowNoConnectionWindowDetailed(object parentWindow)
        {
            return ShowNoConnectionWindowDetailed(parentWindow, null, null);
        }

        // Overload with log/zip file paths that can be set by the caller
        public static NoConnectionWindowResult ShowNoConnectionWindowDetailed(object parentWindow, string logFilePath, string zipFilePath)
        {
            // With the shown ShowNoConnectionDialog the choice is always Cancel, so the result
            // keeps its defaults.
            var dialogResult = ShowNoConnectionDialog(parentWindow, logFilePath, zipFilePath);
            var result = new NoConnectionWindowResult
            {
                UserChoice = dialogResult.Item1,
                DontShowAgain = dialogResult.Item2,
                ProxyDialogShown = false,
                ProxyConfigurationChanged = false,
                NewProxySettings = null
            };

            try
            {
                if (result.UserChoice == NoConnectionDialogResult.ConfigureProxy)
                {
                    result.ProxyDialogShown = true;
                    Logger?.Information("NoConnectionWindowDetailed (.NET 8): user chose ConfigureProxy - opening proxy settings dialog");

                    // The shown ShowProxySettingsDialogSafely returns false, so NewProxySettings
                    // stays null.
                    bool changed = ShowProxySettingsDialogSafely(parentWindow);
                    result.ProxyConfigurationChanged = changed;

                    if (changed)
                    {
                        try
                        {
                            var newSettings = ProxyCredentialManager.LoadProxySettings();
                            result.NewProxySettings = newSettings;
                            Logger?.Information("Proxy settings updated via NoConnectionWindow (.NET8): {Summary}", newSettings?.GetDisplaySummary());
                        }
                        catch (Exception ex)
                        {
                            Logger?.Warning(ex, "Failed to reload proxy settings after configuring proxy via NoConnectionWindow (.NET8)");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger?.Warning(ex, "Error handling ConfigureProxy flow in ShowNoConnectionWindowDetailed (.NET8)");
            }

            return result;
        }

        /// <summary>
        /// Clears stored proxy settings so subsequent service sessions evaluate auto-detect.
        /// </summary>
        public static void ClearProxySettings()
        {
            try
            {
                ProxyCredentialManager.ClearProxySettings();
                Logger?.Information("Stored proxy settings cleared via ProxyHelper.");
            }
            catch (Exception ex)
            {
                Logger?.Error(ex, "Failed to clear stored proxy settings via ProxyHelper.");
                // Rethrown after logging, so callers must handle a failed clear.
                throw;
            }
        }

        /// <summary>
        /// Tests internet connection and provides fallback workflow to configure proxy if needed.
        /// This is the enhanced version that returns proper failure notifications.
        /// </summary>
        /// <param name="testUrl">URL to test connectivity against</param>
        /// <param name="useHttpClient">Whether to use HttpClient (true) or HttpWebRequest (false) for testing</param>
        /// <returns>TestResult indicating success or failure with proper messaging</returns>
        public static Task<ProxyConfigurationResult> TestUrlAndConfigureProxyEnhancedAsync(string testUrl, bool useHttpClient = true)
        {
            return TestUrlAndConfigureProxyEnhancedAsync(testUrl, useHttpClient, null);
        }

        /// <summary>
        /// Tests internet connection with enhanced result provided with proper dialog ownership.
        /// </summary>
        /// <param name="testUrl">URL to test connectivity against</param>
        /// <param name="useHttpClient">Whether to use HttpClient (true) or HttpWebRequest (false) for testing</param>
        /// <param name="parentWindow">Parent window for dialog ownership</param>
        /// <returns>TestResult indicating success or failure with proper messaging</returns>
        public static Task<ProxyConfigurationResult> TestUrlAndConfigureProxyEnhancedAsync(string testUrl, bool useHttpClient = true, object parentWindow = null)
        {
            return Task.Run(() =>
            {
                var returnResult = new ProxyConfigurationResult
                {
                    TestUrl = testUrl,
                    NoConnectionDialogShown = false,
                    ProxyDialogShown = false,
                    ProxyConfigurationChanged = false,
                    UserCancelledProcess = false
                };

                Logger.Information("Starting enhanced proxy configuration for URL: {TestUrl} using {Method}", 
                    testUrl, useHttpClient ? "HttpClient" : "HttpWebRequest");
                
                // Step 1: Try without proxy
                returnResult.InitialConnectionSuccess = TestConnectionAsync(testUrl, false, null, useHttpClient).Result;
                if (returnResult.InitialConnectionSuccess)
                {
                    returnResult.FinalConnectionSuccess = true;
                    return returnResult;
                }

                ProxySettings savedSettings = ProxyCredentialManager.LoadProxySettings();
                
                // Check if existing proxy is configured and working
                bool hasExistingProxy = savedSettings != null && savedSettings.ProxyType != ProxyType.None && !string.IsNullOrEmpty(savedSettings.ProxyAddress);
                
                if (hasExistingProxy)
                {
                    returnResult.ExistingProxyConnectionSuccess = TestConnectionAsync(testUrl, true, savedSettings, useHttpClient).Result;
                    if (returnResult.ExistingProxyConnectionSuccess)
                    {
                        returnResult.FinalConnectionSuccess = true;
                        returnResult.ProxyRequired = true;
                        returnResult.ProxySettings = savedSettings;
                        return returnResult;
                    }
                }

                // Step 2: No connection - show dialog (up to 3 retries)
                int maxRetries = 3;
                int retryCount = 0;
                bool proxyConfigurationSuccessful = false;

                // The shown ShowNoConnectionDialog always returns Cancel, so the first pass ends
                // with UserCancelledProcess true. Only a failed Retry increments retryCount; a
                // cancelled proxy dialog does not, so the loop runs until Cancel, success or three
                // failed retries.
                while (retryCount < maxRetries)
                {
                    returnResult.NoConnectionDialogShown = true;
                    var dialogResult = ShowNoConnectionDialog(parentWindow);
                    
                    returnResult.NoConnectionResult = dialogResult.Item1;
                    returnResult.DontShowAgainSelected = dialogResult.Item2;

                    switch (dialogResult.Item1)
                    {
                        case NoConnectionDialogResult.Cancel:
                            returnResult.UserCancelledProcess = true;
                            return returnResult;

                        case NoConnectionDialogResult.Retry:
                            // Retry connection without proxy
                            returnResult.FinalConnectionSuccess = TestConnectionAsync(testUrl, false, null, useHttpClient).Result;
                            
                            // If still no connection, also try existing proxy if available
                            if (!returnResult.FinalConnectionSuccess && hasExistingProxy)
                            {
                                returnResult.FinalConnectionSuccess = TestConnectionAsync(testUrl, true, savedSettings, useHttpClient).Result;
                                if (returnResult.FinalConnectionSuccess)
                                {
                                    returnResult.ProxyRequired = true;
                                    returnResult.ProxySettings = savedSettings;
                                }
                            }

                            if (returnResult.FinalConnectionSuccess)
                            {
                                return returnResult; // Success!
                            }
                            else
                            {
                                retryCount++;
                                if (retryCount >= maxRetries)
                                {
                                    // Max retries reached, show no internet message
                                    ShowNoInternetMessage(parentWindow);
                                    returnResult.FinalConnectionSuccess = false;
                                    return returnResult;
                                }
                                // Continue loop for next retry
                            }
                            break;

                        case NoConnectionDialogResult.ConfigureProxy:
                            // Show proxy settings dialog
                            returnResult.ProxyDialogShown = true;
                            bool proxyConfigured = ShowProxySettingsDialogSafely(parentWindow);
                            returnResult.ProxyConfigurationChanged = proxyConfigured;
                            
                            if (proxyConfigured)
                            {
                                proxyConfigurationSuccessful = true;
                                // Test connection with new proxy settings
                                ProxySettings newSettings = ProxyCredentialManager.LoadProxySettings();
                                // Settings are reloaded from storage, where the dialog saves them.
                                // A failed test here ends the whole flow with no further retries.
                                returnResult.FinalConnectionSuccess = TestConnectionAsync(testUrl, true, newSettings, useHttpClient).Result;
                                
                                if (returnResult.FinalConnectionSuccess)
                                {
                                    returnResult.ProxyRequired = true;
                                    returnResult.ProxySettings = newSettings;
                                    return returnResult; // Success with new proxy!
                                }
                                else
                                {
                                    // New proxy settings don't work either
                                    ShowNoInternetMessage(parentWindow);
                                    returnResult.FinalConnectionSuccess = false;
                                    return returnResult;
                                }
                            }
                            else
                            {
                                // User cancelled proxy configuration
                                if (proxyConfigurationSuccessful)
                                {
                                    ShowNoInternetMessage(parentWindow);
                                    returnResult.FinalConnectionSuccess = false;
                                    return returnResult;
                                }
                                // Continue loop - user might want to try again
                            }
                            break;
                    }
                }

                // If we get here, all retries failed
                returnResult.FinalConnectionSuccess = false;
                return returnResult;
            });
        }

        /// <summary>
        /// Tests internet connection with optional proxy configuration.
        /// </summary>
        /// <param name="testUrl">URL to test</param>
        /// <param name="useProxy">Whether to use proxy settings</param>
        /// <param name="proxySettings">Proxy settings to use (if useProxy is true)</param>
        /// <param name="useHttpClient">Whether to use HttpClient (true) or HttpWebRequest (false) for testing</param>
        /// <returns>True if connection successful</returns>
        private static Task<bool> TestConnectionAsync(string testUrl, bool useProxy, ProxySettings proxySettings, bool useHttpClient)
        {
            return Task.Run(() =>
            {
                try
                {
                    if (useHttpClient)
                    {
                        using (var handler = new HttpClientHandler())
                        {
                            // Without useProxy or settings, proxying is disabled entirely, so the
                            // test bypasses DefaultProxy and the system proxy.
                            if (useProxy && proxySettings != null)
                            {
                                IWebProxy proxy = proxySettings.CreateWebProxy();
                                if (proxy != null)
                                {
                                    handler.Proxy = proxy;
                                    handler.UseProxy = true;
                                }
                                else
                                {
                                    handler.UseProxy = false;
                                }
                            }
                            else
                            {
                                handler.UseProxy = false;
                            }

                            using (var client = new HttpClient(handler))
                            {
                                // Fixed 30 s per attempt, independent of any caller timeout.
                                client.Timeout = TimeSpan.FromSeconds(30);
                                var response = client.GetAsync(testUrl);
                                response.Wait();
                                return response.Result.IsSuccessStatusCode;
                            }
                        }
                    }
                    else
                    {
                        var request = WebRequest.CreateHttp(testUrl);
                        request.Timeout = 30000; // 30 seconds

                        if (useProxy && proxySettings != null)
                        {
                            IWebProxy proxy = proxySettings.CreateWebProxy();
                            if (proxy != null)
                            {
                                request.Proxy = proxy;
                            }
                        }

                        var response = request.GetResponseAsync();
                        response.Wait();
                        // HttpWebRequest throws WebException for error status codes, so reaching
                        // here means a success status. The response is disposed at once to release
                        // the connection.
                        using (response.Result)
                        {
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged at Debug level only and reported as false.
                    Logger.Debug("Connection test failed: {Error}", ex.Message);
                    return false;
                }
            });
        }

        /// <summary>
        /// Shows the no connection dialog with retry and cancel options.
        /// </summary>
        /// <returns>Tuple containing user's choice and don't show again preference</returns>
        private static Tuple<NoConnectionDialogResult, bool> ShowNoConnectionDialog()
        {
            return ShowNoConnectionDialog(null);
        }

        /// <summary>
        /// Shows the no connection dialog with parent window for proper ownership.
        /// </summary>
        /// <param name="parentWindow">Parent window for dialog ownership</param>
        /// <returns>Tuple containing user's choice and don't show again preference</returns>
        private static Tuple<NoConnectionDialogResult, bool> ShowNoConnectionDialog(object parentWindow, string logFilePath = null, string zipFilePath = null)
        {
            Logger?.Information("ShowNoConnectionDialog called but UI not available (cross-platform build)");
            return Tuple.Create(NoConnectionDialogResult.Cancel, false);
        }

        /// <summary>
        /// Shows a message that no internet connection is available with proxy settings.
        /// </summary>
        private static void ShowNoInternetMessage()
        {
            // Cross-platform service build: WPF dialogs are not available in this assembly.
            Logger?.Warning("ShowNoInternetMessage not supported in cross-platform build");
        }

        /// <summary>
        /// Shows a message that no internet connection is available with proxy settings.
        /// </summary>
        /// <param name="parentWindow">Parent window for proper ownership</param>
        private static void ShowNoInternetMessage(object parentWindow)
        {
            // Cross-platform service build: WPF dialogs are not available in this assembly.
            Logger?.Warning("ShowNoInternetMessage not supported in cross-platform build");
        }

        /// <summary>
        /// Gets the current proxy configuration summary for display.
        /// </summary>
        /// <returns>String description of proxy configuration</returns>
        public static string GetProxyConfigurationSummary()
        {
            try
            {
                Logger?.Debug("GetProxyConfigurationSummary: Loading settings");
                // Raw stored settings without detection, so in AutoDetect mode the summary can
                // differ from what GetSavedProxySettings returns.
                ProxySettings settings = ProxyCredentialManager.LoadProxySettings();
                var summary = settings.GetDisplaySummary();
                Logger?.Debug($"GetProxyConfigurationSummary: Returning summary '{summary}'");
                return summary;
            }
            catch (Exception ex)
            {
                Logger?.Error(ex, "GetProxyConfigurationSummary: Error reading proxy settings");
                // Errors come back as text rather than an exception; a null from LoadProxySettings
                // also ends here.
                return "Error reading proxy settings: " + ex.Message;
            }
        }

        /// <summary>
        /// Applies saved proxy settings to HttpClient.DefaultProxy so that HttpClient
        /// instances use the configured proxy by default.
        /// Call this at service startup before creating HttpClient instances.
        /// </summary>
        public static void ApplySavedProxySettings()
        {
            // On other platforms DefaultProxy is left as the runtime set it.
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                Logger?.Information("ApplySavedProxySettings: Not on Windows, skipping.");
                return;
            }

            try
            {
                Logger?.Information("ApplySavedProxySettings: Starting to apply saved proxy settings");
                ProxySettings settings = GetSavedProxySettings();
                
                if (settings == null)
                {
                    Logger?.Warning("ApplySavedProxySettings: GetSavedProxySettings returned null");
                    return;
                }
                
                Logger?.Information($"ApplySavedProxySettings: Got settings - Type={settings.ProxyType}, Address={settings.ProxyAddress}, Port={settings.Port}, HasUsername={!string.IsNullOrEmpty(settings.Username)}");
                
                // CreateWebProxy is used even in AutoDetect mode, so DefaultProxy gets the
                // settings' address, not the system/PAC proxy that GetSavedWebProxy would pick.
                IWebProxy proxy = settings.CreateWebProxy();
                
                // An empty WebProxy (no Address) sends every request direct, which is how
                // ProxyType.None is enforced. Any other type yielding a null proxy leaves
                // DefaultProxy as it was.
                if (proxy != null)
                {
                    // HttpClient.DefaultProxy is the process-wide proxy for the default HttpClient pipeline.
                    HttpClient.DefaultProxy = proxy;
                    Logger?.Information("Applied proxy settings to HttpClient.DefaultProxy: " + settings.GetDisplaySummary());
                    Logger?.Debug("Applied proxy - WebProxy Address: " + ((proxy as WebProxy)?.Address?.ToString() ?? "null"));
                }
                else if (settings.ProxyType == ProxyType.None)
                {
                    // Explicitly bypass all proxies: user chose "Direct connection, no proxy".
                    HttpClient.DefaultProxy = new WebProxy();
                    Logger?.Information("Proxy bypassed (ProxyType.None): direct connection, no proxy");
                }
                else
                {
                    Logger?.Warning($"No proxy configuration to apply - ProxyType={settings.ProxyType}, ProxyAddress={settings.ProxyAddress}");
                }
            }
            catch (Exception ex)
            {
                Logger?.Warning(ex, "Failed to apply saved proxy settings");
            }
        }
    }
}
