/*
 * Runs a modal WPF dialog where the user picks no proxy, the auto-detected system proxy, or a
 * manual host and port, with optional credentials. On construction it loads localized XAML
 * resources and then the saved settings, which fire the radio-button handlers that enable groups
 * and refresh the detected-proxy label. Detection reads the current user's registry first and then
 * falls back to the system web proxy; the result is cached in two fields that GetProxySettings
 * reads in auto-detect mode. OK validates manual input, saves through ProxyHelper and closes with
 * DialogResult true, while Cancel closes with false.
 */
using System;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using ProxyFramework.Helpers;
using ProxyFramework.Models;

namespace ProxyFramework.UI
{
    public partial class ProxySettingsWindow : Window
    {
        /// <summary>
        /// GWL_STYLE is the GetWindowLong index for the window style, the two WS_ values are the
        /// minimize and maximize box style bits, and SC_CLOSE with MF_BYCOMMAND picks the
        /// system-menu Close item by its command id; all are used only in OnSourceInitialized.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_MINIMIZEBOX = 0x00020000;
        private const int WS_MAXIMIZEBOX = 0x00010000;
        private const uint SC_CLOSE = 0xF060;
        private const uint MF_BYCOMMAND = 0x00000000;

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report failures, though the caller never
        /// checks it.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool RemoveMenu(IntPtr hMenu, uint uPosition, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DrawMenuBar(IntPtr hWnd);

        /// <summary>
        /// Last proxy host and port found by detection or passed to LoadProxyForCredentialEntry;
        /// GetProxySettings copies them when auto-detect is chosen, so they stay empty and 8080 if
        /// neither has run.
        /// </summary>
        private string _detectedProxyHost = string.Empty;
        private int _detectedProxyPort = 8080;

        public ProxySettingsWindow()
        {
            // Localization must load before LoadSavedSettings, because checking a radio button
            // there runs ProxyOption_Changed, which can read localized label strings from
            // Resources.
            InitializeComponent();
            LoadLocalizationResources();
            // Manual placement lets the caller set Left and Top before showing the window instead
            // of having it centered.
            WindowStartupLocation = WindowStartupLocation.Manual;
            LoadSavedSettings();
        }

        /// <summary>
        /// Loads the XAML localization resources matching the current UI culture,
        /// falling back to en-US through a relative path.
        /// </summary>
        private void LoadLocalizationResources()
        {
            var uiCulture = CultureInfo.CurrentUICulture;
            var currentCulture = CultureInfo.CurrentCulture;
            
            // Log assembly resource info for debugging
            var assembly = typeof(ProxySettingsWindow).Assembly;
            // Only the assembly name feeds the pack URI; the location and resource count are used
            // only for logging.
            var assemblyName = assembly.GetName().Name;
            var assemblyLocation = assembly.Location;
            var resourceNames = assembly.GetManifestResourceNames();
            
            ProxyHelper.Logger?.Information($"ProxySettingsWindow: CurrentUICulture={uiCulture.Name} ({uiCulture.DisplayName}), CurrentCulture={currentCulture.Name}, Thread={System.Threading.Thread.CurrentThread.ManagedThreadId}");
            ProxyHelper.Logger?.Information($"ProxySettingsWindow: DLL={assemblyLocation}, Resources={resourceNames.Length}");

            var candidates = ProxyHelper.GetCultureCandidates(uiCulture);
            ProxyHelper.Logger?.Information("ProxySettingsWindow: Will try candidates: " + string.Join(", ", candidates));

            var dictionary = new ResourceDictionary();
            bool resourceLoaded = false;

            // Candidates are tried in order, and the first one whose dictionary loads wins; blank
            // entries are skipped.
            foreach (var candidate in candidates)
            {
                if (string.IsNullOrWhiteSpace(candidate))
                    continue;

                var cultureCode = candidate.ToLowerInvariant();
                var packUri = $"pack://application:,,,/{assemblyName};component/i18n/{cultureCode}/proxysettingswindow.{cultureCode}.xaml";
                ProxyHelper.Logger?.Verbose($"ProxySettingsWindow: Trying to load resource: {packUri}");

                try
                {
                    // Setting Source loads the XAML at once, so a missing resource throws here,
                    // and the catch moves on to the next candidate before any dictionaries are
                    // touched.
                    dictionary = new ResourceDictionary { Source = new Uri(packUri, UriKind.Absolute) };
                    // Clearing first leaves exactly one localization dictionary merged, so lookups
                    // cannot hit keys from an earlier culture.
                    this.Resources.MergedDictionaries.Clear();
                    this.Resources.MergedDictionaries.Add(dictionary);
                    resourceLoaded = true;
                    ProxyHelper.Logger?.Information($"ProxySettingsWindow: Successfully loaded localization for '{candidate}'");
                    break;
                }
                catch (Exception ex)
                {
                    ProxyHelper.Logger?.Verbose($"ProxySettingsWindow: Failed to load '{candidate}': {ex.Message}");
                }
            }

            if (!resourceLoaded)
            {
                ProxyHelper.Logger?.Warning("ProxySettingsWindow: All pack URIs failed, trying relative path fallback");
                // Fallback: try loading via relative path (might work in some scenarios)
                try
                {
                    // The fallback reuses the last dictionary object and only changes its Source;
                    // if this also throws, the window keeps no localized strings and later
                    // Resources lookups will fail.
                    dictionary.Source = new Uri("../i18N/en-US/ProxySettingsWindow.en-US.xaml", UriKind.Relative);
                    this.Resources.MergedDictionaries.Clear();
                    this.Resources.MergedDictionaries.Add(dictionary);
                    ProxyHelper.Logger?.Information("ProxySettingsWindow: Loaded en-US via relative path");
                }
                catch (Exception ex)
                {
                    ProxyHelper.Logger?.Error(ex, "ProxySettingsWindow: Failed to load any localization resources");
                }
            }

            // Refresh Title after loading resources
            if (this.Resources.Contains("ProxySettingsWindow.Title"))
            {
                // The Title is set in code after the dictionary is merged, so it reflects the
                // chosen culture; without the key the XAML title stays.
                this.Title = (string)this.Resources["ProxySettingsWindow.Title"];
            }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // The native handle exists only once the source is initialized, which is why the style
            // changes happen here and not in the constructor.
            base.OnSourceInitialized(e);

            try
            {
                IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                // Clearing the two style bits removes the minimize and maximize buttons while
                // keeping the other style bits as they are.
                int style = GetWindowLong(hwnd, GWL_STYLE);
                style = style & ~WS_MINIMIZEBOX;
                style = style & ~WS_MAXIMIZEBOX;
                SetWindowLong(hwnd, GWL_STYLE, style);

                IntPtr hMenu = GetSystemMenu(hwnd, false);
                if (hMenu != IntPtr.Zero)
                {
                    // Removing SC_CLOSE from the system menu also disables the title-bar close
                    // button and Alt+F4, so the dialog is left only through OK or Cancel;
                    // DrawMenuBar repaints the frame to show the change.
                    RemoveMenu(hMenu, SC_CLOSE, MF_BYCOMMAND);
                    DrawMenuBar(hwnd);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shared handler for the three proxy radio buttons; it enables the manual group only for
        /// Manual and shows the auth section unless No Proxy is chosen.
        /// </summary>
        private void ProxyOption_Changed(object sender, RoutedEventArgs e)
        {
            // The handler can run before the named controls are assigned, so a null group means
            // there is nothing to update yet.
            if (ManualProxyGroup == null)
                return;

            var isManual = ManualProxyRadio.IsChecked == true;
            ManualProxyGroup.IsEnabled = isManual;

            // Hide authentication section when 'No Proxy' is selected
            if (AuthGroupBox != null)
            {
                var isNone = NoProxyRadio.IsChecked == true;
                AuthGroupBox.Visibility = isNone ? Visibility.Collapsed : Visibility.Visible;
                
                if (isNone)
                {
                    // Clear any existing proxy settings
                    ProxyIpTextBox.Text = string.Empty;
                    // Choosing No Proxy resets the host and port, which is why LoadSavedSettings
                    // writes the saved address and port only after checking the radio button.
                    PortTextBox.Text = "8080";
                }
            }

            // Update the auto-detected proxy label
            if (AutoDetectRadio != null && AutoDetectRadio.IsChecked == true)
            {
                // Detection runs each time auto-detect is selected, so the cached host and port
                // always match the label the user last saw.
                UpdateAutoDetectedProxyLabel();
            }
            else if (AutoDetectedProxyLabel != null)
            {
                AutoDetectedProxyLabel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Sets the label text and the two detection fields together, so whatever the label shows
        /// is what GetProxySettings will save in auto-detect mode.
        /// </summary>
        private void UpdateAutoDetectedProxyLabel()
        {
            if (AutoDetectedProxyLabel == null)
                return;

            try
            {
                // Read the current user's proxy settings from the registry first.
                var detectedProxy = TryDetectModernWindowsProxy();

                // The registry result takes priority, and the system web proxy is consulted only
                // when it returns null.
                if (detectedProxy != null)
                {
                    _detectedProxyHost = detectedProxy.Item1;
                    _detectedProxyPort = detectedProxy.Item2;
                    AutoDetectedProxyLabel.Text = string.Format(
                        null,
                        (string)Resources["ProxySettingsWindow.AutoDetect.CurrentlyUsing"],
                        detectedProxy.Item1, 
                        detectedProxy.Item2);
                    AutoDetectedProxyLabel.Visibility = Visibility.Visible;
                }
                else
                {
                    // Fallback to WebRequest.GetSystemWebProxy which might still work
                    var systemProxy = WebRequest.GetSystemWebProxy();
                    // The update server URI serves only as a probe destination for asking the
                    // system proxy which route it would use.
                    var testUri = new Uri(Helpers.ApiUris.GetUpdateServerUri());
                    
                    if (!systemProxy.IsBypassed(testUri))
                    {
                        var proxyUri = systemProxy.GetProxy(testUri);
                        // GetProxy returns the destination itself when no proxy applies, so a
                        // matching host is treated as a direct connection and falls through to no
                        // proxy detected.
                        if (proxyUri != null && proxyUri.Host != testUri.Host)
                        {
                            _detectedProxyHost = proxyUri.Host;
                            _detectedProxyPort = proxyUri.Port;
                            AutoDetectedProxyLabel.Text = string.Format(
                                null,
                                (string)Resources["ProxySettingsWindow.AutoDetect.CurrentlyUsing"],
                                proxyUri.Host, 
                                proxyUri.Port);
                            AutoDetectedProxyLabel.Visibility = Visibility.Visible;
                            return;
                        }
                    }
                    
                    // No proxy found: the label still shows, with a localized message, and the
                    // fields return to their defaults.
                    _detectedProxyHost = string.Empty;
                    _detectedProxyPort = 8080; // Default port
                    AutoDetectedProxyLabel.Text = (string)Resources["ProxySettingsWindow.AutoDetect.NoProxyDetected"];
                    AutoDetectedProxyLabel.Visibility = Visibility.Visible;
                }
            }
            catch
            {
                // Any failure, including a missing resource key, hides the label and resets the
                // fields instead of showing a stale value.
                _detectedProxyHost = string.Empty;
                _detectedProxyPort = 8080;
                AutoDetectedProxyLabel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Tries to detect the proxy configured in the current user's registry settings.
        /// </summary>
        private Tuple<string, int> TryDetectModernWindowsProxy()
        {
            // Returns a host and port tuple or null; exceptions are logged and also produce null,
            // so the caller can move on to its fallback.
            try
            {
                // 1. Check modern HKCU ProxyServer (Manual Proxy)
                if (Helpers.ProxyHelper.GetWindowsSystemProxy(out var proxyHost, out var proxyPort))
                {
                    Helpers.ProxyHelper.Logger?.Verbose($"Detected manual proxy from ProxyServer registry: {proxyHost}:{proxyPort}");
                    return Tuple.Create(proxyHost, proxyPort);
                }

                // 2. Check WinHttpSettings (Auto-detect PAC or Manual)
                using (var key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Connections"))
                {
                    // A missing Connections key or value means the registry holds no proxy here,
                    // so the caller falls back to the system web proxy.
                    if (key == null) return null;
                    
                    var value = key.GetValue("WinHttpSettings") as byte[];
                    // At least 16 bytes are needed to read the DWORDs at offsets 8 and 12 that the
                    // code inspects.
                    if (value == null || value.Length < 16) return null;

                    // DWORD at offset 8 contains flags
                    int flags = BitConverter.ToInt32(value, 8);
                    // Only when bit value 2 of the flags is set does the code go on to read a
                    // server string.
                    bool manuallyConfigured = (flags & 2) == 2;

                    if (manuallyConfigured)
                    {
                        // Offset 12 contains length of the ProxyServer string
                        int offset = 12;
                        int serverLength = BitConverter.ToInt32(value, offset);
                        
                        // The length is checked against the buffer so GetString cannot read past
                        // the end; a zero or negative length yields null.
                        if (serverLength > 0 && value.Length >= 16 + serverLength)
                        {
                            // ProxyServer string starts at offset 16
                            string server = System.Text.Encoding.ASCII.GetString(value, 16, serverLength);
                            // Remove null terminators if any
                            server = server.TrimEnd('\0');

                            if (!string.IsNullOrEmpty(server))
                            {
                                // A server string of proxy.local:3128 gives host proxy.local and
                                // port 3128, while proxy.local alone, or a port that is not a
                                // number, gives port 8080.
                                var parts = server.Split(':');
                                if (parts.Length >= 1)
                                {
                                    var host = parts[0];
                                    int port = (parts.Length > 1 && int.TryParse(parts[1], out var p)) ? p : 8080;
                                    Helpers.ProxyHelper.Logger?.Verbose($"Detected modern proxy from WinHttpSettings: {host}:{port}");
                                    return Tuple.Create(host, port);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helpers.ProxyHelper.Logger?.Verbose($"TryDetectModernWindowsProxy exception: {ex.Message}");
            }
            
            return null;
        }

        private void AuthCheckBox_Changed(object sender, RoutedEventArgs e)
        {
            if (AuthGroup == null)
                return;

            // Unchecking authentication erases the typed username and password, so
            // GetProxySettings cannot save stale credentials.
            var requiresAuth = RequiresAuthCheckBox.IsChecked == true;
            AuthGroup.IsEnabled = requiresAuth;
            
            if (!requiresAuth)
            {
                UsernameTextBox.Text = string.Empty;
                PasswordBox.Password = string.Empty;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Validate input for Manual mode
            if (ManualProxyRadio.IsChecked == true)
            {
                // Validation applies only to Manual mode; the other modes take their values from
                // detection or need none.
                if (string.IsNullOrWhiteSpace(ProxyIpTextBox.Text))
                {
                    MessageBox.Show((string)Resources["ProxySettingsWindow.Validation.ProxyIp"], (string)Resources["ProxySettingsWindow.Validation.Title"], 
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    ProxyIpTextBox.Focus();
                    return;
                }

                // The port must parse as an integer from 1 to 65535, so 0 and 70000 are rejected
                // and 65535 is accepted; on failure the dialog stays open with focus on the field.
                if (string.IsNullOrWhiteSpace(PortTextBox.Text) || 
                    !int.TryParse(PortTextBox.Text, out int port) || 
                    port <= 0 || port > 65535)
                {
                    MessageBox.Show((string)Resources["ProxySettingsWindow.Validation.Port"], (string)Resources["ProxySettingsWindow.Validation.Title"],
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    PortTextBox.Focus();
                    return;
                }
            }

            try
            {
                // A failed save shows the error and returns without setting DialogResult, so the
                // dialog stays open and the user can retry or cancel.
                SaveProxySettings();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format((string)Resources["ProxySettingsWindow.SaveError"], ex.Message),
                    (string)Resources["ProxySettingsWindow.SaveErrorTitle"], MessageBoxButton.OK, MessageBoxImage.Error);
                Helpers.ProxyHelper.Logger.Error(ex, "Failed to save proxy settings from dialog.");
                return;
            }

            // DialogResult is set only after a save succeeds, so true always means the settings
            // were stored.
            DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancel discards edits without saving; nothing written to the controls is persisted.
            DialogResult = false;
            Close();
        }

        private void LoadSavedSettings()
        {
            try
            {
                // Any failure here, from reading the settings to filling the controls, is logged
                // as a warning and leaves the controls at their XAML defaults.
                var settings = Helpers.ProxyHelper.GetSavedProxySettings();
                
                // Checking a radio runs ProxyOption_Changed, so an AutoDetect setting triggers a
                // fresh detection while the window is being built.
                switch (settings.ProxyType)
                {
                    case ProxyType.None:
                        NoProxyRadio.IsChecked = true;
                        break;
                    case ProxyType.AutoDetect:
                        AutoDetectRadio.IsChecked = true;
                        break;
                    case ProxyType.Manual:
                        ManualProxyRadio.IsChecked = true;
                        break;
                }

                // These writes come after the radio selection so they override the reset that the
                // No Proxy handler performs.
                ProxyIpTextBox.Text = settings.ProxyAddress;
                PortTextBox.Text = settings.Port.ToString();
                
                // Consider authentication enabled if username or password is set
                var requiresAuth = !string.IsNullOrWhiteSpace(settings.Username) || 
                                   !string.IsNullOrWhiteSpace(settings.Password);
                // Username and password are assigned after the checkbox, because unchecking it
                // clears both text fields.
                RequiresAuthCheckBox.IsChecked = requiresAuth;
                UsernameTextBox.Text = settings.Username;
                PasswordBox.Password = settings.Password;
            }
            catch (Exception ex)
            {
                Helpers.ProxyHelper.Logger.Warning(ex, "Could not load saved proxy settings.");
            }
        }

        /// <summary>
        /// Gets the proxy settings from the dialog.
        /// </summary>
        public ProxySettings GetProxySettings()
        {
            // Builds a fresh object from the controls alone; fields not set below, such as Port on
            // an unparsable entry or credentials when auth is off, keep the values of a new
            // ProxySettings.
            var settings = new ProxySettings();

            if (NoProxyRadio.IsChecked == true)
            {
                settings.ProxyType = ProxyType.None;
                settings.DetectionMethod = ProxyDetectionMethod.UserConfigured;
            }
            else if (AutoDetectRadio.IsChecked == true)
            {
                settings.ProxyType = ProxyType.AutoDetect;
                settings.DetectionMethod = ProxyDetectionMethod.UserConfigured;
                // Auto-detect mode saves the cached detection result, not the text boxes, which
                // may hold stale manual values.
                settings.ProxyAddress = _detectedProxyHost;
                settings.Port = _detectedProxyPort;
            }
            else if (ManualProxyRadio.IsChecked == true)
            {
                settings.ProxyType = ProxyType.Manual;
                settings.DetectionMethod = ProxyDetectionMethod.UserConfigured;
                settings.ProxyAddress = ProxyIpTextBox.Text?.Trim() ?? string.Empty;
                
                // The port was already range-checked by OkButton_Click for Manual mode, but a
                // direct caller can reach this unchecked, in which case Port stays at its default.
                if (int.TryParse(PortTextBox.Text, out int port))
                {
                    settings.Port = port;
                }
            }

            // Get authentication if authentication is required
            if (RequiresAuthCheckBox.IsChecked == true)
            {
                // The username is trimmed but the password is not, so leading or trailing spaces
                // in a password are kept.
                settings.Username = UsernameTextBox.Text?.Trim() ?? string.Empty;
                settings.Password = PasswordBox.Password ?? string.Empty; // PasswordBox returns plain text
            }

            return settings;
        }

        /// <summary>
        /// Saves the proxy settings using ProxyHelper.
        /// </summary>
        private void SaveProxySettings()
        {
            // Persisting is left to ProxyHelper; any exception propagates to OkButton_Click, which
            // reports it.
            var settings = GetProxySettings();
            Helpers.ProxyHelper.SaveProxySettings(settings);
        }

        /// <summary>
        /// Clears all proxy settings.
        /// </summary>
        private void ClearProxySettings()
        {
            // Clears the stored settings first, then resets the controls to the same state that
            // selecting No Proxy produces.
            Helpers.ProxyHelper.ClearProxySettings();
            
            // Reset UI
            NoProxyRadio.IsChecked = true;
            ProxyIpTextBox.Text = string.Empty;
            PortTextBox.Text = "8080";
            RequiresAuthCheckBox.IsChecked = false;
            UsernameTextBox.Text = string.Empty;
            PasswordBox.Password = string.Empty;
        }

        /// <summary>
        /// Pre-fills the dialog with proxy settings for credential entry.
        /// </summary>
        /// <param name="proxyAddress">The proxy address.</param>
        /// <param name="port">The proxy port.</param>
        /// <param name="username">Optional username.</param>
        /// <param name="password">Optional password.</param>
        public void LoadProxyForCredentialEntry(string proxyAddress, int port, string username = null, string password = null)
        {
            // Select auto-detect mode since we got this proxy from system
            AutoDetectRadio.IsChecked = true;
            
            // Update the detected proxy label
            if (AutoDetectedProxyLabel != null && !string.IsNullOrEmpty(proxyAddress))
            {
                // The radio change above has already run detection; when an address is given, this
                // overwrites the label and fields with the supplied proxy, and an empty address
                // leaves detection's result in place.
                AutoDetectedProxyLabel.Text = string.Format(null, (string)Resources["ProxySettingsWindow.AutoDetect.CurrentlyUsing"], proxyAddress, port);
                AutoDetectedProxyLabel.Visibility = Visibility.Visible;
            }
            
            // The manual text boxes are filled too, so switching to Manual shows the same proxy.
            ProxyIpTextBox.Text = proxyAddress ?? string.Empty;
            PortTextBox.Text = port.ToString();
            if (!string.IsNullOrEmpty(proxyAddress))
            {
                _detectedProxyHost = proxyAddress;
                _detectedProxyPort = port;
            }
            
            // Enable authentication
            RequiresAuthCheckBox.IsChecked = true;
            // Credentials are written after the checkbox is checked, so the auth handler cannot
            // clear them; null arguments become empty strings.
            UsernameTextBox.Text = username ?? string.Empty;
            PasswordBox.Password = password ?? string.Empty;
            
            // Focus on username as that's what the user needs to fill
            UsernameTextBox.Focus();
        }
    }
}
