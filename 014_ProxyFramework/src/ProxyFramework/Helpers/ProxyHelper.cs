using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using ProxyFramework.Detection;
using ProxyFramework.Models;
using ProxyFramework.Storage;
using ProxyFramework.UI;
using System.Globalization;
using System.Windows;
using Serilog;

namespace ProxyFramework.Helpers
{
    /// <summary>
    /// Helper class for proxy-related operations
    /// </summary>
    public static class ProxyHelper
    {
        /// <summary>
        /// The Serilog logger instance used by ProxyFramework.NET.
        /// </summary>
        public static Serilog.ILogger Logger { get; set; } = Serilog.Core.Logger.None;

        /// <summary>
        /// Returns best-fit culture candidates for showing proxy credential dialogs.
        /// </summary>
        public static List<string> GetCultureCandidates(CultureInfo uiCulture)
        {
            List<string> candidates = new List<string>();

            // Candidates run from most to least specific, and en-US is always last as the final
            // fallback. Examples: "fr-CA" gives fr-CA, fr, en-US. A neutral "fr" gives fr-FR, fr,
            // en-US. "nl" gives nl, en-US. A null culture throws.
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

            if (!string.IsNullOrWhiteSpace(uiCulture.TwoLetterISOLanguageName))
            {
                candidates.Add(uiCulture.TwoLetterISOLanguageName);
            }

            candidates.Add("en-US");

            return candidates;
        }

        private static ResourceDictionary _resources;

        /// <summary>
        /// Gets a localized resource string for ProxyHelper messages.
        /// </summary>
        private static string GetResource(string key)
        {
            // The dictionary is built once and cached for the process, so a UI culture change
            // after the first call is not picked up. Cultures are tried as full name, then
            // two-letter name, then en-US, and the first file that loads wins.
            if (_resources == null)
            {
                _resources = new ResourceDictionary();
                var currentCulture = CultureInfo.CurrentUICulture;

                string[] cultures = new[]
                {
                    currentCulture.Name,
                    currentCulture.TwoLetterISOLanguageName,
                    "en-US"
                };

                string assemblyName = typeof(ProxyHelper).Assembly.GetName().Name;

                foreach (var culture in cultures)
                {
                    if (!string.IsNullOrWhiteSpace(culture))
                    {
                        // Folder and file names are lower case. For example, de-DE resolves to
                        // i18n/de-de/proxysettingswindow.de-de.xaml.
                        string cultureLower = culture.ToLowerInvariant();
                        string uriString = $"pack://application:,,,/{assemblyName};component/i18n/{cultureLower}/proxysettingswindow.{cultureLower}.xaml";

                        try
                        {
                            // Setting Source loads the file at once and throws if it cannot be
                            // loaded. That exception is what moves the loop on to the next
                            // culture.
                            _resources.Source = new Uri(uriString, UriKind.Absolute);
                            break;
                        }
                        catch
                        {
                            // Try next culture
                        }
                    }
                }
            }

            // A lookup that throws, for example because the value is not a string, returns the key
            // itself.
            try
            {
                return (string)_resources[key];
            }
            catch
            {
                return key; // Return key as fallback
            }
        }

        /// <summary>
        /// Gets the current Windows system proxy settings (non-admin friendly)
        /// </summary>
        /// <param name="proxyAddress">Output: Proxy address if configured, null otherwise</param>
        /// <param name="port">Output: Proxy port if configured, 0 otherwise</param>
        /// <returns>True if a proxy is configured, false if no proxy or proxy disabled</returns>
        public static bool GetWindowsSystemProxy(out string proxyAddress, out int port)
        {
            // Outputs are reset first, so every false return reports null and 0.
            proxyAddress = null;
            port = 0;

            try
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
                    @"Software\Microsoft\Windows\CurrentVersion\Internet Settings"))
                {
                    // No exception throwing in common case to avoid breaking debuggers
                    if (key != null)
                    {
                        object proxyEnable = key.GetValue("ProxyEnable");
                        // A ProxyEnable value that is not a DWORD makes this cast throw. The catch
                        // below logs it and the method returns false.
                        if (proxyEnable != null && (int)proxyEnable == 1)
                        {
                            object proxyServer = key.GetValue("ProxyServer");
                            if (proxyServer != null && !string.IsNullOrEmpty(proxyServer.ToString()))
                            {
                                // Expects "host:port". Example: "host:3128" gives address "host"
                                // and port 3128. "host" or "host:abc" gives port 8080, because a
                                // failed TryParse leaves 0 in port and it is then overwritten.
                                string[] parts = proxyServer.ToString().Split(':');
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
        /// Creates an HttpClient with the proxy settings configured
        /// </summary>
        /// <returns>HttpClient configured with proxy, or HttpClient without proxy if no proxy is configured</returns>
        public static HttpClient CreateHttpClientWithProxy()
        {
            // If storage returns null, the overload below throws inside its try and the client is
            // created with proxying off. Stored AutoDetect settings are not re-detected on this
            // path.
            var proxySettings = ProxyCredentialManager.LoadProxySettings();
            return CreateHttpClientWithProxy(proxySettings);
        }

        /// <summary>
        /// Creates an HttpClient with the specified proxy settings
        /// </summary>
        /// <param name="proxySettings">The proxy settings to apply</param>
        /// <returns>HttpClient configured with the specified proxy, or HttpClient without proxy if none configured</returns>
        public static HttpClient CreateHttpClientWithProxy(ProxySettings proxySettings)
        {
            var httpClientHandler = CreateHttpClientHandlerWithProxy(proxySettings);
            var httpClient = new HttpClient(httpClientHandler);
            return httpClient;
        }

        /// <summary>
        /// Creates an HttpClientHandler with the specified proxy settings
        /// </summary>
        /// <param name="proxySettings">The proxy settings to apply</param>
        /// <returns>HttpClientHandler configured with the specified proxy, or handler without proxy if none configured</returns>
        public static HttpClientHandler CreateHttpClientHandlerWithProxy(ProxySettings proxySettings)
        {
            var httpClientHandler = new HttpClientHandler();

            try
            {
                IWebProxy webProxy;

                // In AutoDetect mode the stored address is ignored and the live system proxy is
                // used, so PAC scripts and the Windows bypass list still apply. Only the stored
                // credentials are carried over, and only when a username is set.
                if (proxySettings.ProxyType == ProxyType.AutoDetect)
                {
                    // AutoDetect: use the system proxy with its bypass list preserved,
                    // wrapped so that loopback destinations stay bypassed.
                    webProxy = new LocalBypassSystemProxy(WebRequest.GetSystemWebProxy());

                    if (!string.IsNullOrEmpty(proxySettings.Username))
                    {
                        webProxy.Credentials = new NetworkCredential(proxySettings.Username, proxySettings.Password);
                    }

                    Logger?.Debug("AutoDetect mode: HttpClientHandler using system proxy with PAC bypass-list preserved (LocalBypassSystemProxy)");
                }
                else
                {
                    webProxy = proxySettings.CreateWebProxy();
                }

                if (webProxy != null)
                {
                    httpClientHandler.Proxy = webProxy;
                    httpClientHandler.UseProxy = true;
                }
                else
                {
                    // UseProxy set to false means a direct connection; the handler does not fall
                    // back to the system proxy.
                    httpClientHandler.UseProxy = false;
                }
                ServicePointManager.ServerCertificateValidationCallback +=
                    (sender2, cert2, chain2, sslPolicyErrors2) =>
                    {
                        if (sslPolicyErrors2 == System.Net.Security.SslPolicyErrors.None)
                            return true;

                        // Some corporate proxies re-sign certificates, but don't blindly accept them
                        Logger.Warning("SSL Certificate validation warning: {SslPolicyErrors}", sslPolicyErrors2);

                        return false;
                    };
              }
            catch (Exception ex)
            {
                Logger.Warning(ex, "Failed to apply proxy settings to HttpClientHandler.");
                // Any failure, including a null proxySettings, yields a handler with proxying off
                // instead of an exception.
                httpClientHandler.UseProxy = false;
            }

            return httpClientHandler;
        }

        /// <summary>
        /// Checks if the project has saved proxy settings (credentials are stored in Windows Credential Manager)
        /// </summary>
        /// <returns>True if any proxy settings are saved, false otherwise</returns>
        public static bool HasSavedProxySettings()
        {
            return ProxyCredentialManager.HasSavedProxySettings();
        }

        /// <summary>
        /// Saves proxy settings securely with integrity protection
        /// </summary>
        public static void SaveProxySettings(ProxySettings settings)
        {
            ProxyCredentialManager.SaveProxySettings(settings);
        }

        /// <summary>
        /// Retrieves the saved proxy settings and auto-detects if in AutoDetect mode
        /// </summary>
        /// <returns>ProxySettings object containing the proxy configuration (auto-detected if in AutoDetect mode)</returns>
        public static ProxySettings GetSavedProxySettings()
        {
            // This read has side effects in AutoDetect mode. Each call runs detection and may
            // write the result back to storage, so callers that read repeatedly repeat both. Any
            // failure returns default settings instead of throwing.
            try
            {
                ProxySettings settings = ProxyCredentialManager.LoadProxySettings();

                // Handle null settings (file not found)
                if (settings == null)
                {
                    // Null means nothing is stored. The default settings then go through the same
                    // AutoDetect check as saved ones.
                    settings = new ProxySettings();
                }

                // Auto-detect proxy if type is AutoDetect
                if (settings.ProxyType == ProxyType.AutoDetect)
                {
                    Logger?.Debug("ProxyType is AutoDetect, re-running detection...");
                    var detectedSettings = AutoProxyDetector.DetectProxySettings();

                    // On a hit, the detected address and port are saved, but the type stays
                    // AutoDetect. The user's stored username and password replace whatever
                    // detection returned, so credentials survive re-detection.
                    if (detectedSettings.ProxyType != ProxyType.None)
                    {
                        // Keep AutoDetect type so the UI stays on AutoDetect
                        detectedSettings.ProxyType = ProxyType.AutoDetect;
                        // Preserve credentials from settings
                        detectedSettings.Username = settings.Username;
                        detectedSettings.Password = settings.Password;
                        ProxyCredentialManager.SaveProxySettings(detectedSettings);
                        Logger?.Debug($"Auto-detected proxy updated: {detectedSettings.GetDisplaySummary()}");

                        return detectedSettings;
                    }
                    else
                    {
                        // No proxy detected: clear a stale stored address so a direct connection is used
                        if (!string.IsNullOrEmpty(settings.ProxyAddress))
                        {
                            // The stale address is cleared and saved so later reads and the
                            // prefilled dialog do not offer a proxy that detection no longer
                            // finds. When no address was stored, nothing is written.
                            Logger?.Warning($"AutoDetect: no proxy detected — clearing stale address {settings.ProxyAddress}:{settings.Port}. Direct connection will be used.");
                            settings.ProxyAddress = string.Empty;
                            settings.Port = 0;

                            ProxyCredentialManager.SaveProxySettings(settings);
                        }
                        else
                        {
                            Logger?.Debug("AutoDetect: no proxy detected. Direct connection will be used.");
                        }
                    }
                }

                return settings;
            }
            catch (Exception ex)
            {
                Logger.Warning(ex, "Failed to load saved proxy settings.");
                return new ProxySettings();
            }
        }

        /// <summary>
        /// Gets the saved proxy settings as IWebProxy for application use
        /// </summary>
        /// <returns>IWebProxy configured from saved settings, or null if no proxy is configured</returns>
        public static IWebProxy GetSavedWebProxy()
        {
            try
            {
                var settings = GetSavedProxySettings();

                // Same AutoDetect rule as the handler path: the system proxy with loopback bypass,
                // plus stored credentials only when a username is set. Any failure returns null.
                if (settings.ProxyType == ProxyType.AutoDetect)
                {
                    // AutoDetect mode: use the system proxy, wrapped so that loopback
                    // destinations stay bypassed.
                    var proxy = new LocalBypassSystemProxy(WebRequest.GetSystemWebProxy());
                    if (!string.IsNullOrEmpty(settings.Username))
                    {
                        proxy.Credentials = new NetworkCredential(settings.Username, settings.Password);
                    }
                    Logger?.Debug("AutoDetect mode: returning system proxy (PAC+bypass-list support enabled)");
                    return proxy;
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
        /// Applies the saved proxy settings to a WebRequest (supports IWebProxy). If no proxy is saved, the proxy is set to null.
        /// </summary>
        /// <param name="request">The WebRequest to apply saved proxy settings to</param>
        public static void ApplySavedProxyToWebRequest(WebRequest request)
        {
            if (request == null) return;

            try
            {
                var saved = GetSavedProxySettings();
                // None sets Proxy to null, which forces a direct connection rather than the
                // default WebRequest proxy.
                if (saved.ProxyType == ProxyType.None)
                {
                    request.Proxy = null;
                    return;
                }

                // GetSavedWebProxy reads the saved settings again, so detection and any save run a
                // second time. A null proxy leaves the request's existing proxy in place, and an
                // exception leaves the request unchanged.
                var proxy = GetSavedWebProxy();
                if (proxy != null)
                {
                    request.Proxy = proxy;
                }

            }
            catch (Exception ex)
            {
                Logger.Warning(ex, "Failed to apply saved proxy to WebRequest.");
            }
        }

        /// <summary>
        /// Legacy wrapper.
        /// Redirects to the WebRequest-capable version (which also supports IWebProxy forward compatibility).
        /// </summary>
        public static void ApplySavedProxyToHttpWebRequest(HttpWebRequest request)
        {
            ApplySavedProxyToWebRequest(request);
        }

        /// <summary>
        /// Creates an HttpClient with proxy settings from saved configuration (supports proxies with authentication)
        /// </summary>
        /// <returns>HttpClient configured with saved proxy settings</returns>
        public static HttpClient CreateHttpClientWithSavedProxy()
        {
            // Use saved proxy settings
            var savedSettings = GetSavedProxySettings();
            return CreateHttpClientWithProxy(savedSettings);
        }

        /// <summary>
        /// Tests connectivity through the configured proxy
        /// </summary>
        /// <param name="testUrl">URL to test connectivity against (default: Google)</param>
        /// <param name="timeoutSeconds">Timeout in seconds for the test (default: 30)</param>
        /// <returns>True if connection successful, false otherwise</returns>
        public static Task<bool> TestConnectivityAsync(string testUrl = "https://www.google.com", int timeoutSeconds = 30)
        {
            // The request blocks inside Task.Run. Any exception, including a timeout, returns
            // false, and so does a non-success status. Stored settings are used as read, without
            // AutoDetect re-detection.
            return Task.Run(() =>
            {
                try
                {
                    using (HttpClient httpClient = CreateHttpClientWithProxy())
                    {
                        httpClient.Timeout = TimeSpan.FromSeconds(timeoutSeconds);
                        var response = httpClient.GetAsync(testUrl).Result;
                        return response.IsSuccessStatusCode;
                    }
                }
                catch
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Shows a proxy settings dialog window
        /// </summary>
        /// <returns>True if user saved settings, false otherwise</returns>
        public static bool ShowProxySettingsDialog()
        {
            return ShowProxySettingsDialog(null);
        }

        /// <summary>
        /// Shows a proxy settings dialog window with optional parent window
        /// </summary>
        /// <param name="parentWindow">The parent window for the dialog (optional)</param>
        /// <returns>True if user saved settings, false otherwise</returns>
        public static bool ShowProxySettingsDialog(Window parentWindow)
        {
            try
            {
                // Track active window if no parent is provided
                if (parentWindow == null)
                {
                    parentWindow = WindowTracker.GetActiveWindow();
                }

                return WindowTracker.ShowProxySettingsWindow(parentWindow);
            }
            catch (Exception ex)
            {
                Logger?.Error(ex, "Error showing proxy settings dialog");
                return false;
            }
        }

        /// <summary>
        /// Shows a proxy settings dialog window with proper threading support to prevent cross-thread access exceptions
        /// </summary>
        /// <param name="parentWindow">The parent window for the dialog (optional)</param>
        /// <returns>True if user saved settings, false otherwise</returns>
        public static bool ShowProxySettingsDialogSafely(Window parentWindow)
        {
            // If we're already on an STA thread, just call the direct method
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                return ShowProxySettingsDialog(parentWindow);
            }

            // Otherwise, create an STA thread to show the dialog
            bool result = false;
            // This is the path for non-STA callers. WPF windows need an STA thread, so the dialog
            // runs on a new one and the caller blocks in Join until it closes. result is written
            // by that thread and read only after Join.
            var thread = new Thread(() =>
            {
                try
                {
                    result = ShowProxySettingsDialog(parentWindow);
                }
                catch (Exception ex)
                {
                    Logger?.Error(ex, "Error showing proxy settings dialog on STA thread");
                    result = false;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            return result;
        }

        /// <summary>
        /// Shows a proxy settings dialog window prefilled with Windows system proxy settings
        /// </summary>
        /// <param name="parentWindow">The parent window for the dialog (optional)</param>
        /// <returns>True if user saved settings, false otherwise</returns>
        public static bool ShowProxySettingsDialogWithSystemProxy(Window parentWindow)
        {
            try
            {
                string proxyAddress = null;
                int port = 8080; // Default port
                string savedUsername = null;
                string savedPassword = null;

                // First, try to load previously saved settings
                var savedSettings = GetSavedProxySettings();
                // Saved Manual or AutoDetect settings that have an address take precedence over
                // the registry, and their credentials are prefilled; registry values never carry
                // credentials. For AutoDetect, the address is the one detection last saved. A
                // saved port is used as stored, even 0.
                if (savedSettings != null &&
                    (savedSettings.ProxyType == ProxyType.Manual || savedSettings.ProxyType == ProxyType.AutoDetect) &&
                    !string.IsNullOrEmpty(savedSettings.ProxyAddress))
                {
                    proxyAddress = savedSettings.ProxyAddress;
                    port = savedSettings.Port;
                    savedUsername = savedSettings.Username;
                    savedPassword = savedSettings.Password;

                    Logger?.Information($"Using saved proxy settings: {proxyAddress}:{port}");
                }
                else
                {
                    // Get current Windows system proxy settings
                    string systemProxyAddress;
                    int systemPort;
                    bool hasSystemProxy = GetWindowsSystemProxy(out systemProxyAddress, out systemPort);

                    if (hasSystemProxy && !string.IsNullOrEmpty(systemProxyAddress))
                    {
                        proxyAddress = systemProxyAddress;
                        port = systemPort;
                        Logger?.Information($"Windows system proxy detected: {proxyAddress}:{port}");
                    }
                }

                // With neither source available, the plain dialog is shown without prefill.
                if (string.IsNullOrEmpty(proxyAddress))
                {
                    Logger?.Information("No saved or Windows system proxy found. Showing regular proxy settings dialog.");
                    return ShowProxySettingsDialog(parentWindow);
                }

                // Create dialog and prefill with proxy settings for credential entry
                return ShowProxyDialogWithPrefilledProxy(parentWindow, proxyAddress, port, savedUsername, savedPassword);
            }
            catch (Exception ex)
            {
                Logger?.Error(ex, "Error showing proxy settings dialog with system proxy");
                return false;
            }
        }

        /// <summary>
        /// Shows proxy settings dialog with prefilled proxy address, port, and optional credentials for editing/entry
        /// </summary>
        /// <param name="parentWindow">The parent window for the dialog (optional)</param>
        /// <param name="proxyAddress">The proxy address to prefill</param>
        /// <param name="port">The proxy port to prefill</param>
        /// <param name="username">Optional username to prefill</param>
        /// <param name="password">Optional password to prefill</param>
        /// <returns>True if user saved settings, false otherwise</returns>
        private static bool ShowProxyDialogWithPrefilledProxy(Window parentWindow, string proxyAddress, int port, string username = null, string password = null)
        {
            var settingsWindow = new ProxySettingsWindow();

            if (parentWindow != null)
            {
                settingsWindow.Owner = parentWindow;
                settingsWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                settingsWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            // Prefill the dialog with proxy address, port, and optional credentials
            settingsWindow.LoadProxyForCredentialEntry(proxyAddress, port, username, password);

            return settingsWindow.ShowDialog() == true;
        }

        /// <summary>
        /// Shows the No Connection Window to handle connectivity issues
        /// This method provides a unified interface for handling no-connection scenarios
        /// </summary>
        /// <returns>Tuple containing the user's choice and whether "Don't show again" was selected</returns>
        public static Tuple<NoConnectionDialogResult, bool> ShowNoConnectionWindow()
        {
            // The built-in proxy dialog may run before this returns. Only the choice and the
            // don't-show-again flag reach the caller.
            var detailedResult = ShowNoConnectionWindowDetailed();
            return Tuple.Create(detailedResult.UserChoice, detailedResult.DontShowAgain);
        }

        /// <summary>
        /// Shows the No Connection Window to handle connectivity issues with a specific parent window
        /// Uses the currently active window if none is specified
        /// </summary>
        /// <param name="parentWindow">The parent window for the dialog (optional)</param>
        /// <returns>Tuple containing the user's choice and whether "Don't show again" was selected</returns>
        public static Tuple<NoConnectionDialogResult, bool> ShowNoConnectionWindow(Window parentWindow)
        {
            var detailedResult = ShowNoConnectionWindowDetailed(parentWindow);
            return Tuple.Create(detailedResult.UserChoice, detailedResult.DontShowAgain);
        }

        /// <summary>
        /// Shows the No Connection Window and returns detailed result information for enhanced UI consistency.
        /// </summary>
        /// <returns>NoConnectionWindowResult with complete information about the user's choice and actions taken</returns>
        public static NoConnectionWindowResult ShowNoConnectionWindowDetailed()
        {
            return ShowNoConnectionWindowDetailed(null, null, null, null);
        }

        /// <summary>
        /// Shows the No Connection Window and returns detailed result information (with specific parent window).
        /// </summary>
        /// <param name="parentWindow">The parent window for the dialog (optional)</param>
        /// <returns>NoConnectionWindowResult with complete information about the user's choice and actions taken</returns>
        public static NoConnectionWindowResult ShowNoConnectionWindowDetailed(Window parentWindow)
        {
            return ShowNoConnectionWindowDetailed(parentWindow, null, null, null);
        }

        /// <summary>
        /// Shows the No Connection Window with support-flow parameters.
        /// </summary>
        /// <param name="parentWindow">Parent window used by the dialog (optional).</param>
        /// <param name="logFilePath">Log file passed to the dialog. Null is acceptable.</param>
        /// <param name="zipFilePath">Output location for the troubleshooting zip file.</param>
        /// <param name="onNetworkSettingsCallback">Callback that replaces the built-in proxy settings dialog
        /// when the user chooses to configure the proxy.</param>
        /// <returns>NoConnectionWindowResult with complete information about the user's choice and actions taken</returns>
        public static NoConnectionWindowResult ShowNoConnectionWindowDetailed(
            Window parentWindow,
            string logFilePath,
            string zipFilePath,
            Action onNetworkSettingsCallback = null)
        {
            var result = ShowNoConnectionDialog(parentWindow, logFilePath, zipFilePath, onNetworkSettingsCallback);

            // Create detailed result
            var detailedResult = new NoConnectionWindowResult
            {
                UserChoice = result.Item1,
                DontShowAgain = result.Item2,
                ProxyDialogShown = false,
                ProxyConfigurationChanged = false,
                NewProxySettings = null
            };

            // Failures in this flow are logged, and the partly filled result is still returned.
            try
            {
                // When the user chooses ConfigureProxy, open the ProxySettingsWindow.
                // onNetworkSettingsCallback, when present, suppresses this built-in proxy dialog.
                if (result.Item1 == NoConnectionDialogResult.ConfigureProxy && onNetworkSettingsCallback == null)
                {
                    detailedResult.ProxyDialogShown = true;
                    Logger?.Information("NoConnectionWindowDetailed (.NET 8): user chose ConfigureProxy - opening proxy settings dialog");
                    var proxyChanged = ShowProxySettingsDialogSafely(parentWindow);
                    detailedResult.ProxyConfigurationChanged = proxyChanged;
                    if (proxyChanged)
                    {
                        try
                        {
                            // The new settings are read straight from storage, without AutoDetect
                            // re-detection. A read failure is logged and leaves NewProxySettings
                            // null while ProxyConfigurationChanged stays true.
                            var newSettings = ProxyCredentialManager.LoadProxySettings();
                            detailedResult.NewProxySettings = newSettings;
                            Logger?.Information("Proxy settings updated via NoConnectionWindow (.NET8): {Summary}", newSettings?.GetDisplaySummary());
                        }
                        catch (Exception ex)
                        {
                            Logger?.Warning(ex, "Failed to reload proxy settings after configuring proxy via NoConnectionWindow (.NET8)");
                        }
                    }
                }
                else if (result.Item1 == NoConnectionDialogResult.ConfigureProxy && onNetworkSettingsCallback != null)
                {
                    Logger?.Information("NoConnectionWindowDetailed (.NET 8): user chose ConfigureProxy - callback was invoked, skipping default proxy dialog");
                }
            }
            catch (Exception ex)
            {
                Logger?.Warning(ex, "Error handling ConfigureProxy flow in ShowNoConnectionWindowDetailed (.NET8)");
            }

            return detailedResult;
        }

        /// <summary>
        /// Clears stored proxy settings, allowing the application to fall back to the
        /// Windows system proxy (or no proxy if none configured).
        /// </summary>
        public static void ClearProxySettings()
        {
            try
            {
                // Unlike the other methods here, a failure is logged and then rethrown.
                ProxyCredentialManager.ClearProxySettings();
                Logger?.Information("Stored proxy settings cleared via ProxyHelper.");
            }
            catch (Exception ex)
            {
                Logger?.Error(ex, "Failed to clear stored proxy settings via ProxyHelper.");
                throw;
            }
        }

        /// <summary>
        /// Tests a URL and handles the complete proxy configuration flow with UI interactions
        /// </summary>
        /// <param name="testUrl">The URL to test (e.g., "http://localhost:5211/mcp")</param>
        /// <param name="useHttpClient">Whether to use HttpClient for testing (default: true) or WebRequest</param>
        /// <returns>ProxyConfigurationResult containing the test results and any configuration changes made</returns>
        public static Task<ProxyConfigurationResult> TestUrlAndConfigureProxyEnhancedAsync(string testUrl, bool useHttpClient = true)
        {
            return TestUrlAndConfigureProxyEnhancedAsync(testUrl, useHttpClient, null);
        }

        /// <summary>
        /// Tests a URL and handles complete proxy configuration flow with specific parent window
        /// </summary>
        /// <param name="testUrl">The URL to test</param>
        /// <param name="useHttpClient">Whether to use HttpClient for testing (default: true) or WebRequest</param>
        /// <param name="parentWindow">The parent window for any dialogs (optional)</param>
        /// <returns>ProxyConfigurationResult containing the test results and any configuration changes made</returns>
        public static Task<ProxyConfigurationResult> TestUrlAndConfigureProxyEnhancedAsync(string testUrl, bool useHttpClient = true, Window parentWindow = null)
        {
            return Task.Run(() =>
            {
                var result = new ProxyConfigurationResult
                {
                    TestUrl = testUrl,
                    NoConnectionDialogShown = false,
                    ProxyDialogShown = false,
                    ProxyConfigurationChanged = false,
                    UserCancelledProcess = false
                };

                Logger.Debug("Starting enhanced proxy configuration for URL: {TestUrl} using {Method}", testUrl, useHttpClient ? "HttpClient" : "HttpWebRequest");

                // Step 1: Test with previous proxy system configurations
                // First test without any proxy settings (default system behavior)
                result.InitialConnectionSuccess = TestConnectionAsync(testUrl, false, null, useHttpClient).Result;

                if (result.InitialConnectionSuccess)
                {
                    result.FinalConnectionSuccess = true;
                    return result;
                }

                // Step 2: Test with existing stored proxy settings
                var existingSettings = ProxyCredentialManager.LoadProxySettings();

                // Don't throw exception when no proxy settings exist
                bool hasExistingProxySettings = existingSettings != null &&
                                               existingSettings.ProxyType != ProxyType.None &&
                                               !string.IsNullOrEmpty(existingSettings.ProxyAddress);

                if (hasExistingProxySettings)
                {
                    result.ExistingProxyConnectionSuccess = TestConnectionAsync(testUrl, true, existingSettings, useHttpClient).Result;

                    if (result.ExistingProxyConnectionSuccess)
                    {
                        result.FinalConnectionSuccess = true;
                        result.ProxyRequired = true;
                        result.ProxySettings = existingSettings;
                        return result;
                    }
                }

                // Step 3: No connection possible - show No Connection Window
                int maxRetryCount = 3;
                int currentRetryCount = 0;
                bool proxyDialogCompleted = false;

                // Only failed Retry choices count toward the limit of three. A ConfigureProxy
                // choice whose dialog is cancelled leaves the counter unchanged, and so does any
                // choice the switch does not handle. The No Connection Window keeps coming back
                // until the user cancels, a test connects, or three retries fail.
                while (currentRetryCount < maxRetryCount)
                {
                    result.NoConnectionDialogShown = true;

                    // Each pass shows a fresh window, and the result keeps only the latest choice
                    // and don't-show-again flag.
                    var noConnectionResult = ShowNoConnectionDialog(parentWindow); // null = uses active window
                    result.NoConnectionResult = noConnectionResult.Item1;
                    result.DontShowAgainSelected = noConnectionResult.Item2;

                    switch (noConnectionResult.Item1)
                    {
                        case NoConnectionDialogResult.Cancel:
                            result.UserCancelledProcess = true;
                            return result;

                        case NoConnectionDialogResult.Retry:
                            // A retry repeats both earlier steps in the same order: direct first,
                            // then the stored proxy if one exists.
                            result.FinalConnectionSuccess = TestConnectionAsync(testUrl, false, null, useHttpClient).Result;
                            if (!result.FinalConnectionSuccess && hasExistingProxySettings)
                            {
                                // Try with existing proxy settings
                                result.FinalConnectionSuccess = TestConnectionAsync(testUrl, true, existingSettings, useHttpClient).Result;
                                if (result.FinalConnectionSuccess)
                                {
                                    result.ProxyRequired = true;
                                    result.ProxySettings = existingSettings;
                                }
                            }

                            if (result.FinalConnectionSuccess)
                            {
                                return result;
                            }

                            currentRetryCount++;
                            if (currentRetryCount >= maxRetryCount)
                            {
                                ShowNoInternetMessage(parentWindow);
                                result.FinalConnectionSuccess = false;
                                return result;
                            }
                            break;

                        case NoConnectionDialogResult.ConfigureProxy:
                            result.ProxyDialogShown = true;
                            var proxyChanged = ShowProxySettingsDialogSafely(parentWindow);
                            result.ProxyConfigurationChanged = proxyChanged;

                            if (proxyChanged)
                            {
                                proxyDialogCompleted = true;
                                // Test connection with newly configured proxy
                                var newProxySettings = ProxyCredentialManager.LoadProxySettings();
                                // The new settings are tested once. A failure ends the whole flow
                                // with the no-internet message instead of returning to the No
                                // Connection Window.
                                result.FinalConnectionSuccess = TestConnectionAsync(testUrl, true, newProxySettings, useHttpClient).Result;

                                if (result.FinalConnectionSuccess)
                                {
                                    result.ProxyRequired = true;
                                    result.ProxySettings = newProxySettings;
                                    return result;
                                }
                                else
                                {
                                    // Connection still failed with new proxy settings
                                    ShowNoInternetMessage(parentWindow);
                                    result.FinalConnectionSuccess = false;
                                    return result;
                                }
                            }
                            else
                            {
                                // User cancelled proxy dialog
                                if (proxyDialogCompleted)
                                {
                                    ShowNoInternetMessage(parentWindow);
                                    result.FinalConnectionSuccess = false;
                                    return result;
                                }
                                // If proxy dialog was cancelled on first attempt, loop back to show No Connection Window again
                            }
                            break;
                    }
                }

                result.FinalConnectionSuccess = false;
                return result;
            });
        }

        /// <summary>
        /// Tests connection with or without proxy settings
        /// </summary>
        private static Task<bool> TestConnectionAsync(string testUrl, bool useProxy, ProxySettings proxySettings, bool useHttpClient)
        {
            return Task.Run(() =>
            {
                try
                {
                    if (useHttpClient)
                    {
                        // Proxying is turned off unless a proxy is requested and CreateWebProxy
                        // returns one, so a fallback here is a direct connection.
                        using (var httpClientHandler = new HttpClientHandler())
                        {
                            if (useProxy && proxySettings != null)
                            {
                                var webProxy = proxySettings.CreateWebProxy();
                                if (webProxy != null)
                                {
                                    httpClientHandler.Proxy = webProxy;
                                    httpClientHandler.UseProxy = true;
                                }
                                else
                                {
                                    httpClientHandler.UseProxy = false;
                                }
                            }
                            else
                            {
                                // Test without proxy (default system behavior)
                                httpClientHandler.UseProxy = false;
                            }

                            using (var httpClient = new HttpClient(httpClientHandler)
                            {
                                Timeout = TimeSpan.FromSeconds(30),
                            })
                            {
                                var response = httpClient.GetAsync(testUrl).Result;
                                return response.IsSuccessStatusCode;
                            }
                        }
                    }
                    else
                    {
                        // Use WebRequest for more compatibility with older systems
                        var request = (HttpWebRequest)WebRequest.CreateHttp(testUrl);
                        // 30000 ms matches the 30-second HttpClient timeout. Unlike the HttpClient
                        // path, nothing is set when useProxy is false, so the request keeps the
                        // default WebRequest proxy.
                        request.Timeout = 30000; // 30 seconds

                        if (useProxy && proxySettings != null)
                        {
                            var webProxy = proxySettings.CreateWebProxy();
                            if (webProxy != null)
                            {
                                request.Proxy = webProxy;
                            }
                        }

                        // HttpWebRequest throws WebException for error status codes, so any
                        // response that reaches this block counts as success.
                        using (var response = request.GetResponseAsync().Result)
                        {
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Debug("Connection test failed: {Error}", ex.Message);
                    return false;
                }
            });
        }

        /// <summary>
        /// Shows the No Connection Window to handle connectivity issues
        /// </summary>
        private static Tuple<NoConnectionDialogResult, bool> ShowNoConnectionDialog()
        {
            return ShowNoConnectionDialog(null);
        }

        /// <summary>
        /// Shows the No Connection Window with proper threading support and specific parent window
        /// </summary>
        private static Tuple<NoConnectionDialogResult, bool> ShowNoConnectionDialog(Window parentWindow, string logFilePath = null, string zipFilePath = null, Action onNetworkSettingsCallback = null)
        {
            // If no parent window provided, use the active window
            if (parentWindow == null)
            {
                // The active window is looked up on the calling thread, before any switch to a new
                // STA thread.
                parentWindow = WindowTracker.GetActiveWindow();
            }

            // Starts as Cancel, so an exception while showing the window reads to every caller as
            // the user cancelling.
            NoConnectionDialogResult userChoice = NoConnectionDialogResult.Cancel;
            bool dontShowAgain = false;

            // Check if we're already on an STA thread
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                // We're already on an STA thread, call directly
                try
                {
                    var result = WindowTracker.ShowNoConnectionWindow(parentWindow, logFilePath, zipFilePath, onNetworkSettingsCallback);
                    userChoice = result.Item1;
                    dontShowAgain = result.Item2;
                }
                catch (Exception ex)
                {
                    Logger.Error("Error showing NoConnectionWindow on main thread: {Error}", ex.Message);
                    userChoice = NoConnectionDialogResult.Cancel;
                }
            }
            else
            {
                // For .NET 8, we can also create an STA thread if needed
                var thread = new Thread(() =>
                {
                    try
                    {
                        var result = WindowTracker.ShowNoConnectionWindow(parentWindow, logFilePath, zipFilePath, onNetworkSettingsCallback);
                        userChoice = result.Item1;
                        dontShowAgain = result.Item2;
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Error showing NoConnectionWindow: {Error}", ex.Message);
                        userChoice = NoConnectionDialogResult.Cancel;
                    }
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                thread.Join();
            }

            return Tuple.Create(userChoice, dontShowAgain);
        }

        /// <summary>
        /// Shows a message indicating that no internet connection is available
        /// </summary>
        private static void ShowNoInternetMessage()
        {
            ShowNoInternetMessage(null);
        }

        /// <summary>
        /// Shows a message indicating that no internet connection is available with specific parent window
        /// </summary>
        private static void ShowNoInternetMessage(Window parentWindow)
        {
            // If no parent window provided, use the active window
            if (parentWindow == null)
            {
                parentWindow = WindowTracker.GetActiveWindow();
            }

            // Check if we're already on an STA thread
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                // We're already on an STA thread, call directly
                try
                {
                    MessageBox.Show(
                        GetResource("ProxyHelper.NoInternet.Message"),
                        GetResource("ProxyHelper.NoInternet.Title"),
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                }
                catch (Exception ex)
                {
                    Logger?.Error("Error showing no internet message on main thread: {Error}", ex.Message);
                }
            }
            else
            {
                // Create an STA thread
                var thread = new Thread(() =>
                {
                    try
                    {
                        MessageBox.Show(
                            GetResource("ProxyHelper.NoInternet.Message"),
                            GetResource("ProxyHelper.NoInternet.Title"),
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                    }
                    catch (Exception ex)
                    {
                        Logger?.Error("Error showing no internet message: {Error}", ex.Message);
                    }
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                thread.Join();
            }
        }

        /// <summary>
        /// Gets proxy configuration summary for debugging purposes
        /// </summary>
        /// <returns>String containing current proxy configuration details</returns>
        public static string GetProxyConfigurationSummary()
        {
            try
            {
                // Reads storage directly, so AutoDetect settings are shown as last saved. A null
                // result or any error becomes an error string instead of an exception.
                var settings = ProxyCredentialManager.LoadProxySettings();
                return settings.GetDisplaySummary();
            }
            catch (Exception ex)
            {
                return $"Error reading proxy settings: {ex.Message}";
            }
        }

		/// <summary>
		/// Wraps a system proxy so loopback traffic never goes through it. Every other destination
		/// keeps the inner proxy's routing and bypass rules. The inner proxy must not be null; the
		/// constructor throws ArgumentNullException for it.
		/// </summary>
		private sealed class LocalBypassSystemProxy : IWebProxy
		{
			private readonly IWebProxy _inner;
			public LocalBypassSystemProxy(IWebProxy inner) { _inner = inner ?? throw new ArgumentNullException(nameof(inner)); }
			public System.Net.ICredentials Credentials
			{
				// Credentials are stored on the wrapped proxy, so assigning them through the
				// wrapper changes that inner instance.
				get => _inner.Credentials;
				set => _inner.Credentials = value;
			}
			public Uri GetProxy(Uri destination) => IsLocal(destination) ? destination : _inner.GetProxy(destination);
			/// <summary>
			/// Local hosts are reported as bypassed before the wrapped proxy is asked, so the inner
			/// bypass list only decides for non-local hosts.
			/// </summary>
			public bool IsBypassed(Uri host) => IsLocal(host) || _inner.IsBypassed(host);
			/// <summary>
			/// Covers loopback addresses and the host name localhost in any letter case.
			/// </summary>
			private static bool IsLocal(Uri uri) =>
				uri.IsLoopback || string.Equals(uri.Host, "localhost", StringComparison.OrdinalIgnoreCase);
		}
    }
}
