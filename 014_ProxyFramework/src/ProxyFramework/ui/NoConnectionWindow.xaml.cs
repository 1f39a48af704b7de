using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Navigation;
using ProxyFramework.Helpers;
using ProxyFramework.Models;

namespace ProxyFramework.UI
{
    /// <summary>
    /// Modal dialog shown when network connection is not available
    /// Offers options to configure network settings, retry connection, or cancel
    /// </summary>
    public partial class NoConnectionWindow : Window
    {
        /// <summary>
        /// Gets the result selected by the user
        /// </summary>
        public NoConnectionDialogResult UserChoice { get; private set; }

        /// <summary>
        /// Gets or sets the path to the log file to display
        /// </summary>
        public string LogFilePath { get; set; }

        /// <summary>
        /// Gets or sets the path to the zip file to reference
        /// </summary>
        public string ZipFilePath { get; set; }

        /// <summary>
        /// Callback to invoke when user selects "Configure Network Settings"
        /// </summary>
        private Action OnNetworkSettingsCallback { get; set; }

        /// <summary>
        /// Initializes a new instance of NoConnectionWindow
        /// </summary>
        /// <param name="onNetworkSettingsCallback">Optional callback to invoke when user selects network settings option</param>
        public NoConnectionWindow(Action onNetworkSettingsCallback = null)
        {
            // Store callback before InitializeComponent to ensure it's available during XAML initialization
            OnNetworkSettingsCallback = onNetworkSettingsCallback;

            // The localized dictionary is merged only after InitializeComponent, so XAML elements
            // pick these strings up only through dynamic resource references.
            InitializeComponent();

            var dynamicResources = new ResourceDictionary();

            // Build culture candidates with fallback chain (e.g., "de-DE" -> "en-US")
            var cultureCandidates = ProxyHelper.GetCultureCandidates(System.Globalization.CultureInfo.CurrentUICulture);

            // Get assembly name for pack:// URI
            var assemblyName = typeof(NoConnectionWindow).Assembly.GetName().Name;

            // Try loading dynamic resources following the culture fallback chain
            bool loadedLocalization = false;
            foreach (var candidate in cultureCandidates)
            {
                // Blank entries in the culture chain are skipped rather than turned into a
                // malformed pack URI.
                if (string.IsNullOrWhiteSpace(candidate)) continue;

                // Use pack:// URI that works from any assembly - extracts candidate to lowercase
                string candidateLower = candidate.ToLowerInvariant();
                string packUri = $"pack://application:,,,/{assemblyName};component/i18n/{candidateLower}/noconnectionwindow.{candidateLower}.xaml";
                try
                {
                    // Setting Source throws when no dictionary exists for this culture. Because
                    // the throw happens before the assignment, dynamicResources keeps its earlier
                    // value and the catch moves on to the next candidate.
                    dynamicResources = new ResourceDictionary { Source = new Uri(packUri, UriKind.Absolute) };
                    // Clearing first keeps exactly one localization dictionary merged, so keys
                    // from an earlier attempt cannot linger.
                    Resources.MergedDictionaries.Clear();
                    Resources.MergedDictionaries.Add(dynamicResources);
                    loadedLocalization = true;
                    ProxyHelper.Logger?.Information($"NoConnectionWindow: Successfully loaded localization for '{candidate}'");
                    break;
                }
                catch (Exception ex)
                {
                    // Try next candidate in the fallback chain
                    ProxyHelper.Logger?.Verbose($"NoConnectionWindow: Failed to load '{candidate}': {ex.Message}");
                    continue;
                }
            }

            // If no localization was loaded, fall back to en-US
            if (!loadedLocalization)
            {
                try
                {
                    // This reuses the dictionary created before the loop, since a failed candidate
                    // never replaces it. The relative URI is resolved against this window's XAML
                    // location.
                    dynamicResources.Source = new Uri("../i18N/en-US/NoConnectionWindow.en-US.xaml", UriKind.Relative);
                    Resources.MergedDictionaries.Clear();
                    Resources.MergedDictionaries.Add(dynamicResources);
                }
                catch
                {
                    // If even that fails, continue with embedded resources
                }
            }

            // Apply localized title from resources if available
            if (Resources.Contains("NoConnectionWindow.Title"))
            {
                // The cast throws if the resource under this key is not a string.
                this.Title = (string)Resources["NoConnectionWindow.Title"];
            }

            // Subscribe to load event to process file links after window is initialized
            this.Loaded += NoConnectionWindow_Loaded;
        }

        /// <summary>
        /// Handles the Loaded event to customize UI elements
        /// </summary>
        private void NoConnectionWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Diagnostic logging of the window position at runtime
            var logger = ProxyHelper.Logger;
            logger?.Information($"NoConnectionWindow_Loaded: WindowStartupLocation={this.WindowStartupLocation}, Left={this.Left}, Top={this.Top}, Owner={this.Owner?.GetType().Name ?? "null"}");

            // Set link to log file if available (link is already in XAML)
            if (!string.IsNullOrEmpty(LogFilePath) && LogFilePathText != null)
            {
                var logFileName = Path.GetFileName(LogFilePath);
                LogFilePathText.Text = logFileName;

                if (LogFileLink != null)
                {
                    // LogFilePath must be an absolute path here. new Uri throws on a relative one,
                    // and this Loaded handler does not catch it.
                    LogFileLink.NavigateUri = new Uri(LogFilePath);
                }
            }

            // Set link to zip file if available, otherwise remove last line with ZipFilePath
            if (!string.IsNullOrEmpty(ZipFilePath) && ZipFilePathText != null)
            {
                var zipFileName = Path.GetFileName(ZipFilePath);
                ZipFilePathText.Text = zipFileName;

                if (ZipFileLink != null)
                {
                    ZipFileLink.NavigateUri = new Uri(ZipFilePath);
                }
            }
            else
            {
                // Remove the last line containing ZipFilePath Hyperlink and its preceding line break
                if (MessageTextBlock != null)
                {
                    if (Line4Text != null)
                    {
                        MessageTextBlock.Inlines.Remove(Line4Text);
                    }
                    // This looks for the " " run placed directly before ZipFileLink. It has to run
                    // while ZipFileLink is still in the collection; once the link is removed,
                    // IndexOf returns -1 and nothing matches.
                    var lineBreakBeforeZip = MessageTextBlock.Inlines.FirstOrDefault(i => i is Run run && run.Text == " " && MessageTextBlock.Inlines.ToList().IndexOf(i) == MessageTextBlock.Inlines.ToList().IndexOf(ZipFileLink) - 1);
                    if (lineBreakBeforeZip != null)
                    {
                        MessageTextBlock.Inlines.Remove(lineBreakBeforeZip);
                    }
                    if (ZipFileLink != null)
                    {
                        MessageTextBlock.Inlines.Remove(ZipFileLink);
                    }
                    // With the link gone, the run that followed it now sits directly before
                    // Line4EndText. That is why this lookup must happen before Line4EndText is
                    // removed.
                    var lineBreakAfterZip = MessageTextBlock.Inlines.FirstOrDefault(i => i is Run run && run.Text == " " && MessageTextBlock.Inlines.ToList().IndexOf(i) == MessageTextBlock.Inlines.ToList().IndexOf(Line4EndText) - 1);
                    if (lineBreakAfterZip != null)
                    {
                        MessageTextBlock.Inlines.Remove(lineBreakAfterZip);
                    }
                    if (Line4EndText != null)
                    {
                        MessageTextBlock.Inlines.Remove(Line4EndText);
                    }
                }
            }
        }

        /// <summary>
        /// Handles hyperlink navigation for log file
        /// </summary>
        private void LogFileLink_Click(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // With UseShellExecute, the shell opens the local path in whatever application is
                // associated with the file type.
                Process.Start(new ProcessStartInfo(e.Uri.LocalPath) { UseShellExecute = true });
                e.Handled = true;
            }
            catch
            {
                // Silently fail if unable to open file
            }
        }

        /// <summary>
        /// Handles hyperlink navigation for zip file (opens folder containing the file)
        /// </summary>
        private void ZipFileLink_Click(object sender, RequestNavigateEventArgs e)
        {
            // The /select switch opens Explorer on the containing folder with the file
            // highlighted. The path is quoted so spaces inside it do not split the argument.
            try
            {
                // Open the folder containing the zip file
                Process.Start(new ProcessStartInfo("explorer.exe", $"/select,\"{e.Uri.LocalPath}\"") { UseShellExecute = true });
                e.Handled = true;
            }
            catch
            {
                // Silently fail if unable to open folder
            }
        }

        #region Win32 API for X button removal

        /// <summary>
        /// SetLastError lets callers read the Win32 error code after these calls.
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
        /// GWL_STYLE is the GetWindowLong index for the window style bits. The WS_ values are the
        /// style flags being cleared.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_MINIMIZEBOX = 0x00020000;
        private const int WS_MAXIMIZEBOX = 0x00010000;
        private const uint SC_CLOSE = 0xF060;
        private const uint MF_BYCOMMAND = 0x00000000;

        #endregion

        /// <summary>
        /// Removes minimize and maximize buttons and removes the close command from the system menu
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // The base call runs first, and OnSourceInitialized is the earliest point at which the
            // window has an HWND for WindowInteropHelper to return.
            base.OnSourceInitialized(e);

            try
            {
                var hwnd = new WindowInteropHelper(this).Handle;

                // Get current window style
                int style = GetWindowLong(hwnd, GWL_STYLE);

                // Remove minimize and maximize buttons
                style = style & ~WS_MINIMIZEBOX & ~WS_MAXIMIZEBOX;

                // The 32-bit SetWindowLong is enough here because the window style fits in an int.
                SetWindowLong(hwnd, GWL_STYLE, style);

                // Remove the close button from system menu
                var systemMenu = GetSystemMenu(hwnd, false);
                if (systemMenu != IntPtr.Zero)
                {
                    // Removing SC_CLOSE from the system menu also greys out the title-bar close
                    // button. This leaves the dialog's own buttons as the way to dismiss it.
                    RemoveMenu(systemMenu, SC_CLOSE, MF_BYCOMMAND);
                    // The frame is redrawn so the change to the system menu shows at once.
                    DrawMenuBar(hwnd);
                }
            }
            catch
            {
                // If we can't disable buttons, continue normally
            }
        }

        /// <summary>
        /// Handle Configure Network Settings button click
        /// </summary>
        private void ProxySettingsButton_Click(object sender, RoutedEventArgs e)
        {
            UserChoice = NoConnectionDialogResult.ConfigureProxy;
            
            // If callback provided, invoke it instead of closing with DialogResult
            if (OnNetworkSettingsCallback is not null)
            {
                ProxyHelper.Logger?.Information("NoConnectionWindow: Invoking network settings callback");
                // The dialog closes with DialogResult false before the callback runs, so the
                // callback never runs while this modal window is still open. Callers have to check
                // UserChoice to tell this case apart from Cancel.
                DialogResult = false;
                Close();
                OnNetworkSettingsCallback();
            }
            else
            {
                // Without a callback, the caller receives true and acts on UserChoice itself.
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// Handle Retry button click
        /// </summary>
        private void RetryButton_Click(object sender, RoutedEventArgs e)
        {
            UserChoice = NoConnectionDialogResult.Retry;
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Handle Cancel button click
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            UserChoice = NoConnectionDialogResult.Cancel;
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Gets whether the user wants to suppress this dialog
        /// </summary>
        public bool DontShowAgain
        {
            // An unchecked or indeterminate box, or a missing control, all count as false.
            get => DontShowAgainCheckBox?.IsChecked ?? false;
        }

        /// <summary>
        /// Handles hyperlink navigation for remote support
        /// </summary>
        private void RemoteSupportLink_Click(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // AbsoluteUri is handed to the shell, which opens the link in the default browser.
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
                e.Handled = true;
            }
            catch
            {
                // Silently fail if unable to open link
            }
        }

        /// <summary>
        /// Handles hyperlink navigation for diagnostic support
        /// </summary>
        private void DiagnosticSupportLink_Click(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
                e.Handled = true;
            }
            catch
            {
                // Silently fail if unable to open link
            }
        }
    }
}
