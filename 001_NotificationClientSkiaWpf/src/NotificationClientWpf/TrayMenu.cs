using System;
using System.Globalization;
using System.Windows.Forms;
using CalveLio.Extensions;
using NotificationClient.Shared.Services;
using NotificationClient.Skia.Wpf;
using NotificationClient.Skia.Wpf.NetworkChecker.Service;
using ProxyFramework.Helpers;
using AppResources = NotificationClient.Skia.Wpf.Properties.Resources;

namespace NotificationClient.WPF
{
    /// <summary>
    /// The tray icon's context menu: network diagnostics, proxy settings, about and exit.
    /// </summary>
    public class TrayMenu
    {
        private ContextMenuStrip? _menu;
        private ToolStripMenuItem? _diagnosticsItem;
        private bool _diagnosticsRunning;

        public ContextMenuStrip Create()
        {
            _menu = new ContextMenuStrip();

            _diagnosticsItem = new ToolStripMenuItem { Text = AppResources.IDS_NETWORK_DIAGNOSTICS, Image = AppResources.NetworkDiagnostics };
            _diagnosticsItem.Click += OnNetworkDiagnostics;
            _menu.Items.Add(_diagnosticsItem);

            var menuItem = new ToolStripMenuItem { Text = AppResources.IDS_NETWORK_SETTINGS, Image = AppResources.ProxySettings };
            menuItem.Click += OnProxySettings;
            _menu.Items.Add(menuItem);

            _menu.Items.Add(new ToolStripSeparator());

            menuItem = new ToolStripMenuItem { Text = AppResources.IDS_ABOUT, Image = AppResources.About };
            menuItem.Click += OnAbout;
            _menu.Items.Add(menuItem);

            _menu.Items.Add(new ToolStripSeparator());

            menuItem = new ToolStripMenuItem { Text = AppResources.IDS_EXIT };
            menuItem.Click += OnExit;
            _menu.Items.Add(menuItem);

            return _menu;
        }

        public void Update()
        {
            _diagnosticsItem!.Enabled = !_diagnosticsRunning;
        }

        public void Dispose()
        {
            _menu?.Dispose();
            _menu = null;
        }

        private static void Log(string message) => Startup.Logger?.Information(message);

        private static void ShowError(string message) =>
            System.Windows.MessageBox.Show(message, AppResources.IDS_ERROR_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

        private async void OnNetworkDiagnostics(object? sender, EventArgs e)
        {
            if (_diagnosticsRunning)
                return;

            _diagnosticsRunning = true;
            Update();
            try
            {
                var report = await NetworkDiagnostics.RunAsync(new NetworkMapperService(Startup.Logger!), Log);
                new NetworkCheckResultWindow(report.Summary.OverallPassed, report.Text, report.LogFilePath) { Title = AppResources.IDS_NETWORK_DIAGNOSTICS_TITLE }.Show();
            }
            catch (Exception ex)
            {
                Log(string.Format(CultureInfo.InvariantCulture, "Network diagnostics error: {0}", ex.Message));
                ShowError(AppResources.IDS_NETWORK_DIAGNOSTICS_UNABLE);
            }
            finally
            {
                _diagnosticsRunning = false;
                Update();
            }
        }

        private static void OnProxySettings(object? sender, EventArgs e)
        {
            try
            {
                if (ProxyWindows.ShowProxySettingsWindow())
                {
                    RuntimeProxySettingsSynchronizer.ForgetSettingsFile();
                    Startup.ApplySavedProxySettings();
                    Startup.SyncProxyConfigJson();
                }
            }
            catch (Exception ex)
            {
                ShowError(string.Format(CultureInfo.CurrentCulture, AppResources.IDS_NETWORK_SETTINGS_ERROR, ex.Message));
            }
        }

        private static void OnAbout(object? sender, EventArgs e)
        {
            System.Windows.MessageBox.Show(
                string.Format(CultureInfo.CurrentCulture, "{0} {1}{2}{2}{3}{2}{4}", NotificationIcon.IconTitle, Startup.BundleVersion, Environment.NewLine, AppResources.IDS_ICON_TEXT, AppResources.IDS_COPYRIGHT),
                AppResources.IDS_ABOUT);
        }

        private static void OnExit(object? sender, EventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }
    }
}
