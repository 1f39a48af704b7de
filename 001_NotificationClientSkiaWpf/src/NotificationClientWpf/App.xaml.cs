using System;
using System.Windows;
using MeldaLin.Connect.Common;
using NotificationClient.Services;
using ProxyFramework.Helpers;

namespace NotificationClient.WPF
{
    /// <summary>
    /// The tray client's WPF application (Startup.Main runs it). Its main window would host the Uno page, which is not built.
    /// It starts the periodic proxy check, whose failure shows ProxyFramework's no-connection window.
    /// </summary>
    public partial class App : Application
    {
        private IProxyCheckerService? _proxyChecker;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            ProxyCheckerService.ShowNoConnectionWindow = () => Dispatcher.Invoke(ProxyWindows.ShowNoConnectionWindowDetailed);
            _proxyChecker = ProxyCheckerServiceFactory.CreateProxyCheckerService(WriteLog, MeldaLin.Connect.Common.ApiUris.GetUpdateServerUri());
            _proxyChecker.NotificationRequested += (sender, message) => Dispatcher.Invoke(() => Skia.Wpf.Startup.Icon?.ShowBalloonTip(message));
            _proxyChecker.StartPeriodicChecking();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            (_proxyChecker as IDisposable)?.Dispose();
            base.OnExit(e);
        }

        public void ShowMainWindow()
        {
            if (MainWindow is { IsLoaded: true })
            {
                MainWindow.Show();
                MainWindow.Activate();
            }
        }

        private static void WriteLog(string message, LogEventLevel level)
        {
            var logger = Skia.Wpf.Startup.Logger;
            switch (level)
            {
                case LogEventLevel.Error: logger?.Error(message); break;
                case LogEventLevel.Warning: logger?.Warning(message); break;
                case LogEventLevel.Information: logger?.Information(message); break;
                default: logger?.Debug(message); break;
            }
        }
    }
}
