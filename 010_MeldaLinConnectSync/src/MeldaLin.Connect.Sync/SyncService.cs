/*
 * Runs the background file-sync host: on start it logs the proxy setup, subscribes to IoT hub
 * events, starts two timers, watches the proxy file and the configuration for changes, starts the
 * collectors on Windows, and then loads the instrument configuration. A valid configuration
 * connects the IoT hub using the primary connection string as device id and builds the uploader,
 * the executive and one folder watcher per configured folder. The executive, the watchers and the
 * upload task are shared state, and _exclusive serialises every start and stop of them.
 * Configuration reloads, proxy file changes and force-restart requests end the process outright by
 * default instead of rebuilding in place.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using MeldaLin.Connect.Common;
using MeldaLin.Connect.Common.Monitoring;
using MeldaLin.Connect.Common.StatusFile;
using Microsoft.Extensions.Primitives;
using System.Threading;
using System.Threading.Tasks;
using MeldaLin.Connect.Collectors.Common;
using ProxyFramework.Helpers;
using System.Runtime.InteropServices;
using Nito.AsyncEx;

namespace MeldaLin.Connect.Sync
{
    public class SyncService : IHostedService, IDisposable
    {
        public const bool ForceRestartWatchersAndExecutive = true;
        readonly IHostApplicationLifetime _appLifetime;
        readonly Microsoft.Extensions.Logging.ILogger<SyncService> _logger;
        readonly IHostEnvironment _environment;
        readonly IConfiguration _configuration;
        /// <summary>
        /// Filled by StartUploadingAsync, opened by OpenAsync, and closed and cleared by
        /// StopWatchersAndExecutiveAsync, each while _exclusive is held.
        /// </summary>
        readonly List<ISyncFolderWatcher> _folderWatchers;
        /// <summary>
        /// Drives ConfigChangeCallback, which only refreshes the last-activity time in the status
        /// file.
        /// </summary>
        readonly Timer _timer;
        /// <summary>
        /// Drives TimerStatusCallback, which reapplies the saved proxy settings on Windows.
        /// </summary>
        readonly Timer _timerStatus;
        private FileSystemWatcher? _proxyConfigWatcher;
        /// <summary>
        /// One-shot debounce timer for proxy file events; replaced on every event.
        /// </summary>
        private Timer? _proxyRefreshTimer;
        readonly ISystemStatusCollector _systemStatusCollector;
        readonly IMonitoringStatusReporterProvider _monitoringStatusReporterProvider;
        readonly IInfoReporterProvider _infoReporterProvider;
        readonly IIoTHubService _iotHubService;
        readonly ICollectorService _collectorService;
        IInstrumentConfigStore _instrumentConfigStore;
        ISyncUploader _syncUploader;
        ISyncExecutive _syncExecutive;
        /// <summary>
        /// Task returned by UploadFilesAsync; it is not awaited when started, only later in
        /// StopWatchersAndExecutiveAsync.
        /// </summary>
        Task _uploadingWork;
        /// <summary>
        /// Last id handed to Connect, so a reload with the same id does not reconnect.
        /// </summary>
        string _deviceId;
        /// <summary>
        /// Token from StartAsync, reused for every later UploadFilesAsync call.
        /// </summary>
        CancellationToken _cancellationToken;
        /// <summary>
        /// Registration on the current reload token; it is disposed before each new registration.
        /// </summary>
        private IDisposable? _changeCallback;
        /// <summary>
        /// Set after the first StartUploadingAsync; it switches later loads onto the
        /// stop-then-restart path.
        /// </summary>
        private bool _uploadingWorkStarted;
        /// <summary>
        /// Serialises StartUploadingAsync, StopWatchersAndExecutiveAsync and the enable handler, so
        /// watchers and the executive are never built and torn down at once.
        /// </summary>
        private readonly AsyncLock _exclusive;

        public SyncService(IConfiguration configuration, IHostEnvironment environment, ILogger<SyncService> logger, ISystemStatusCollector systemStatusCollector, IMonitoringStatusReporterProvider monitoringStatusReporterProvider, IInfoReporterProvider infoReporterProvider,
            IHostApplicationLifetime appLifetime, ICollectorService collectorService, IIoTHubService ioTHubService)
        {
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _systemStatusCollector = systemStatusCollector ?? throw new ArgumentNullException(nameof(systemStatusCollector));
            _monitoringStatusReporterProvider = monitoringStatusReporterProvider ?? throw new ArgumentNullException(nameof(monitoringStatusReporterProvider));
            _appLifetime = appLifetime ?? throw new ArgumentNullException(nameof(appLifetime));
            _environment = environment ?? throw new ArgumentNullException(nameof(environment));
            _folderWatchers = new List<ISyncFolderWatcher>();
            // Timers are created without a due time, so neither fires until StartAsync calls
            // Change.
            _timer = new Timer(ConfigChangeCallback);
            _timerStatus = new Timer(TimerStatusCallback);
            _infoReporterProvider = infoReporterProvider;
            _collectorService = collectorService;
            _iotHubService = ioTHubService;
            _exclusive = new AsyncLock();
        }

        ~SyncService()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public async Task StartAsync(CancellationToken cancellationToken)
        {
            try
            {
                _logger.LogInformation("SyncService StartAsync method called.");
                CommonUtils.LogApplicationEnvironment(_logger, _environment, _configuration);
                StatusFileUtils.InitializeAsync(_logger);

                // When Service start up <-----------------
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    // The Windows summary is encoded so that proxy text cannot inject markup or
                    // new lines into the log.
                    var proxyConfigSummary = HtmlEncodeForLog(ProxyFramework.Helpers.ProxyHelper.GetProxyConfigurationSummary());
                    _logger.LogWarning("[Proxy Configuration] {ProxySummary}", proxyConfigSummary);
                }
                else
                {
                    // Linux: HTTPS_PROXY env var
                    var envProxy = HtmlEncodeForLog(ProxyHelpers.RedactPasswordFromUrl(Environment.GetEnvironmentVariable("HTTPS_PROXY") ?? Environment.GetEnvironmentVariable("HTTPS_PROXY".ToLower())));
                    var proxyStatus = string.IsNullOrEmpty(envProxy) ? "No proxy (HTTPS_PROXY environment variable not set; direct connection will be used)" : $"Using HTTPS_PROXY: {envProxy}";
                    _logger.LogWarning("[Proxy Configuration] {ProxyStatus}", proxyStatus);
                }

                // Only a WebProxy exposes an address here; any other proxy type logs a null
                // address.
                var browserProxy = HttpClient.DefaultProxy;
                if (browserProxy != null)
                {
                    var proxyAddr = (browserProxy as WebProxy)?.Address?.ToString();
                    _logger.LogInformation("HTTPS_PROXY={proxyAddr}", ProxyHelpers.RedactPasswordFromUrl(proxyAddr));
                }

                _appLifetime.ApplicationStarted.Register(OnStarted);
                _appLifetime.ApplicationStopping.Register(OnStopping);
                _appLifetime.ApplicationStopped.Register(OnStopped);

                _cancellationToken = cancellationToken;
                // The five handlers subscribed below are the same ones StopAsync removes.
                _monitoringStatusReporterProvider.SetMonitoringStatusReporter(_iotHubService);
                _iotHubService.OnAppLogsPulled += IotHubService_OnAppLogsPulled;
                _iotHubService.OnForceRestart += IotHubService_OnForceRestart;
                _iotHubService.OnSyncQueueTimeoutChanged += IotHubService_OnSyncQueueTimeoutChanged;
                _iotHubService.OnMaximumExecutionTimeChanged += IotHubService_OnMaximumExecutionTimeChanged;
                _iotHubService.OnEnableSyncClientUpdated += IotHubService_OnEnableSyncClientUpdatedChanged;
                // The activity timer fires at once and then every 600 000 ms (10 minutes); the
                // proxy refresh first fires after 900 000 ms (15 minutes) and then every 15
                // minutes.
                _timer.Change(0, 600 * 1000);
                _timerStatus.Change(900 * 1000, 900 * 1000);
                SetupProxyConfigWatcher();
                // Reload tokens fire only once, so ConfigChangeCallbackAsync must register again
                // on a fresh token.
                var reloadToken = _configuration.GetReloadToken();
                _changeCallback = reloadToken.RegisterChangeCallback(ConfigChangeCallbackAsync, reloadToken);
                _infoReporterProvider.SetInfoReporter(_iotHubService);
                // The collectors start before the IoT Hub connects (LoadConfigAsync): keep this order.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                    await _collectorService.StartAsync(cancellationToken).ConfigureAwait(false);
                // If the configuration file is missing, this returns early and start still
                // succeeds; nothing uploads until a later reload.
                await LoadConfigAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to start sync service.");
                // Rethrown after logging so that the host sees the failed start.
                throw;
            }
        }

        /// <summary>
        /// Null or empty input is returned unchanged; otherwise the text is HTML-encoded and CR/LF
        /// are dropped, e.g. "a\r\nb&lt;c" becomes "ab&amp;lt;c".
        /// </summary>
        static string? HtmlEncodeForLog(string? value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            return System.Net.WebUtility.HtmlEncode(value).Replace("\r", string.Empty).Replace("\n", string.Empty);
        }

        /// <summary>
        /// A value of zero or more is applied directly (30 sets 30); null or a negative value such
        /// as -1 falls back to the value in the configuration section.
        /// </summary>
        private void IotHubService_OnSyncQueueTimeoutChanged(object? sender, int? e)
        {
            try
            {
                if (e.HasValue && e.Value >= 0)
                {
                    _syncExecutive.SyncQueueTimeout = e.Value;
                    return;
                }
                var section = _configuration.GetSection("OblerelConnect");
                _syncExecutive.ReloadSyncQueueTimeout(section);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed in IotHubService_OnSyncQueueTimeoutChanged.");
            }
        }
        /// <summary>
        /// Same rule as the queue timeout: a non-negative twin value wins, otherwise the configured
        /// maximum execution time is reloaded.
        /// </summary>
        private void IotHubService_OnMaximumExecutionTimeChanged(object? sender, int? e)
        {
            try
            {
                if (e.HasValue && e.Value >= 0)
                {
                    _syncExecutive.MaximumExecutionTime = e.Value;
                    return;
                }
                var section = _configuration.GetSection("OblerelConnect");
                _syncExecutive.ReloadMaximumExecutionTime(section);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed in IotHubService_OnSyncQueueTimeoutChanged.");
            }
        }

        private void IotHubService_OnForceRestart(object? sender, EventArgs e)
        {
            try
            {
                _logger.LogInformation("IotHubService_OnForceRestart - Process Kill");
                // Kill ends the process at once, so neither StopAsync nor Dispose runs.
                Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to restart.");
            }
        }

        /// <summary>
        /// Only the disposing path releases anything; the finalizer path does nothing. Watchers and
        /// the executive are not released here; StopWatchersAndExecutiveAsync closes them.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _changeCallback?.Dispose();
                _iotHubService?.Dispose();
                _timer?.Dispose();
                _timerStatus?.Dispose();
                _collectorService?.Dispose();
                _proxyConfigWatcher?.Dispose();
                _proxyRefreshTimer?.Dispose();
            }
        }

        bool LoadConfiguration(IConfiguration configuration)
        {
            // Each call replaces the store, so later uploaders see only the newest configuration.
            _instrumentConfigStore = new InstrumentConfigStore().Configure(configuration);
            return _instrumentConfigStore.IsValid;
        }

        /// <summary>
        /// First valid load: skip the restart block, connect, start uploading, set the flag. Later
        /// valid load: stop, restart, then connect, which is a no-op for the same id. Later invalid
        /// load: stop with no restart, record the corrupted error and return; the flag stays set,
        /// so the next valid load restarts.
        /// </summary>
        async Task LoadConfigAsync()
        {
            if (!File.Exists(StatusFileUtils.GetConfigFilePath()))
            {
                StatusFileUtils.AddInstrumentConfigNotExistErrorAsync();
                _logger.LogInformation("The configuration file is not prepared.");
                return;
            }

            var section = _configuration.GetSection("OblerelConnect");
            var result = LoadConfiguration(section);
            // The twin sync runs before the validity check, so it also runs with an invalid store.
            await _iotHubService.SyncWithTwinAsync(_instrumentConfigStore.PrimaryConnString).ConfigureAwait(false);

            if (_uploadingWorkStarted)
            {
                _logger.LogInformation("LoadConfigAsync - uploadingWorkStarted: {0}", _uploadingWorkStarted);
                await StopWatchersAndExecutiveAsync().ConfigureAwait(false);
                if (result)
                    await StartUploadingAsync(section).ConfigureAwait(false);
            }

            if (!result)
            {
                StatusFileUtils.AddInstrumentConfigCorruptedErrorAsync();
                _logger.LogError("The configuration file is prepared, but some field(s) is empty.");
                return;
            }

            // The primary connection string serves as the device id for the IoT hub connection.
            await LoadConfigAsync(_instrumentConfigStore.PrimaryConnString).ConfigureAwait(false);
            if (!_uploadingWorkStarted)
            {
                _logger.LogInformation("LoadConfigAsync - StartUploadingAsync");
                await StartUploadingAsync(section).ConfigureAwait(false);
                _uploadingWorkStarted = true;
            }
        }

        /// <summary>
        /// A fresh cloud client, zipper, uploader and executive are built on each call from the
        /// current store and the given section.
        /// </summary>
        async Task StartUploadingAsync(IConfigurationSection configurationSection)
        {
            using (await _exclusive.LockAsync().ConfigureAwait(false))
            {
                _logger.LogInformation("StartUploadingAsync...");

                var syncStorageClient = new SyncCloud(_logger);
                var syncZipper = new SyncZipper();
                _syncUploader = new SyncUploader(_logger, _instrumentConfigStore, syncStorageClient, syncZipper, _systemStatusCollector, _monitoringStatusReporterProvider);
                _syncExecutive = new SyncExecutive(_logger, _syncUploader, _systemStatusCollector, _monitoringStatusReporterProvider).Configure(configurationSection);
                // Only an explicit false stops the executive, while null counts as enabled.
                // Watchers and the upload task are still set up, so a later enable event can
                // resume them.
                if (_iotHubService.EnableSyncClient != null && _iotHubService.EnableSyncClient == false)
                {
                    await _syncExecutive.StopAsync().ConfigureAwait(false);
                }
                // One watcher per child of Folders; with no children, no watchers are created and
                // only the upload task runs.
                var folders = configurationSection.GetSection("Folders").GetChildren();
                foreach (var folder in folders)
                {
                    _folderWatchers.Add(new SyncFolderWatcher(_logger, _syncExecutive).Configure(folder));
                }

                _logger.LogInformation("StartUploadingAsync - UploadFilesAsync");
                _uploadingWork = _syncExecutive.UploadFilesAsync(_cancellationToken);
                // Watchers are opened while the lock is still held, so a concurrent stop waits
                // until they are all open.
                await OpenAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// A watcher that fails to open is logged and skipped so that the rest still open; the
        /// caller holds _exclusive.
        /// </summary>
        async Task OpenAsync()
        {
            foreach (var folderWatcher in _folderWatchers)
            {
                try
                {
                    await folderWatcher.OpenAsync().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Failed to open folder watcher : {0}", folderWatcher.Path);
                }
            }
        }

        void OnStarted()
        {
            _logger.LogInformation("SyncService OnStarted method called.");
        }

        void OnStopping()
        {
            _logger.LogInformation("SyncService OnStopping method called.");
            // -1 is Timeout.Infinite, which disables both timers without disposing them.
            _timer.Change(-1, -1);
            _timerStatus.Change(-1, -1);
        }

        void OnStopped()
        {
            _logger.LogInformation("SyncService OnStopped method called.");
        }

        private void TimerStatusCallback(object? state)
        {
            try
            {
                // On other platforms this callback does nothing.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    ProxyFramework.Helpers.ProxyHelper.ApplySavedProxySettings();
                    _logger.LogInformation("[ProxyRefresh] Proxy settings refreshed: {Summary}",
                        ProxyFramework.Helpers.ProxyHelper.GetProxyConfigurationSummary());
                }
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "[ProxyRefresh] Failed to refresh proxy settings.");
            }
        }

        private void SetupProxyConfigWatcher()
        {
            try
            {
                var proxyConfigDir = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "Oblerel Dorvinia", "Connect", "config");

                // The directory is created first because a FileSystemWatcher on a missing
                // directory throws.
                if (!Directory.Exists(proxyConfigDir))
                    Directory.CreateDirectory(proxyConfigDir);

                _proxyConfigWatcher = new FileSystemWatcher(proxyConfigDir, "proxy_config.json")
                {
                    NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.Size,
                    EnableRaisingEvents = true
                };

                // Only Changed and Created events are handled; both lead to the debounced restart.
                _proxyConfigWatcher.Changed += OnProxyConfigChanged;
                _proxyConfigWatcher.Created += OnProxyConfigChanged;

                _logger.LogInformation("[ProxySync] Watching proxy_config.json for proxy changes.");
            }
            catch (Exception ex)
            {
                // On failure the service keeps running, but proxy file changes are no longer
                // noticed.
                _logger.LogWarning(ex, "[ProxySync] Failed to set up proxy_config.json watcher.");
            }
        }

        private void OnProxyConfigChanged(object? sender, FileSystemEventArgs e)
        {
            // Debounce: wait 5 seconds for the writer to finish writing the file
            _proxyRefreshTimer?.Dispose();
            // Each event disposes the previous timer and starts a new 5000 ms one-shot, so three
            // writes one second apart give a single kill about 5 s after the last write.
            _proxyRefreshTimer = new Timer(_ =>
            {
                _logger.LogWarning("[ProxySync] proxy_config.json changed — restarting SyncClient to apply updated proxy settings.");
                Process.GetCurrentProcess().Kill();
            }, null, 5000, Timeout.Infinite);
        }

        /// <summary>
        /// Despite its name, this only updates the last-activity time and never reloads
        /// configuration.
        /// </summary>
        void ConfigChangeCallback(object? state)
        {
            _logger.LogDebug("Trigger UpdateApplicationStatus.");
            StatusFileUtils.UpdateLastActivityTimeAsync();
        }

        async Task LoadConfigAsync(string deviceId)
        {
            try
            {
                // A blank id or the same id skips Connect; the id is stored before Connect, so a
                // failed connect is not retried for the same id by later loads.
                if (!string.IsNullOrWhiteSpace(deviceId) && _deviceId != deviceId)
                {
                    _deviceId = deviceId;
                    await _iotHubService.Connect(deviceId).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // Connection errors are logged and not rethrown, so LoadConfigAsync still goes on
                // to start uploading.
                _logger.LogError(ex, "Failed to communicate with IoTHub service.");
            }
        }

        private async void IotHubService_OnAppLogsPulled(object? sender, EventArgs e)
        {
            // Before the first StartUploadingAsync the uploader is null, and log pulls are
            // ignored.
            if (_syncUploader != null)
                await _syncUploader.UploadAppLogsAsync().ConfigureAwait(false);
        }

        private async void IotHubService_OnEnableSyncClientUpdatedChanged(object? sender, bool? e)
        {
            if (_syncExecutive != null)
            {
                // Null or true enables sync and false disables it, matching how
                // StartUploadingAsync treats EnableSyncClient.
                if (e == null || e == true)
                {
                    using (await _exclusive.LockAsync().ConfigureAwait(false))
                    {
                        // Checked again inside the lock because StopWatchersAndExecutiveAsync may
                        // have set the executive to null while this handler waited.
                        if (_syncExecutive != null)
                        {
                            await _syncExecutive.StartAsync().ConfigureAwait(false);
                            // A new upload loop starts only if none exists or the last one has
                            // completed, so two loops never run at once.
                            if (_uploadingWork == null || _uploadingWork.IsCompleted)
                                _uploadingWork = _syncExecutive.UploadFilesAsync(_cancellationToken);
                            await OpenAsync().ConfigureAwait(false);
                        }
                    }
                }
                else
                {
                    await _syncExecutive.StopAsync().ConfigureAwait(false);
                }
            }
        }

        async void ConfigChangeCallbackAsync(object? state)
        {
            _logger.LogInformation("Detected the changes for configuration files.");
            // To stop calling of next change event
            _changeCallback?.Dispose();
            // The setting defaults to true when missing, so any configuration change normally ends
            // the process.
            if (_configuration.GetValue<bool>("OblerelConnect:KillProcessWhenConfigChange", true) == true)
            {
                _logger.LogInformation("ConfigChangeCallbackAsync - Process Kill");
                Process.GetCurrentProcess().Kill();
                return;
            }
            else
            {
                _logger.LogInformation("killProcessWhenConfigChange false, try to reload config.");
            }

            try
            {
                await LoadConfigAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to load configuration.");
            }
            // With next handles though changed event, it won't be invoked.
            var reloadToken = _configuration.GetReloadToken();
            _changeCallback = reloadToken.RegisterChangeCallback(ConfigChangeCallbackAsync, reloadToken);
        }

        /// <summary>
        /// Watchers are closed and the list is cleared first so that no new work reaches the
        /// executive. The executive is stopped and dropped, and only then is the upload task
        /// awaited, so the method returns once that task has finished.
        /// </summary>
        public async Task StopWatchersAndExecutiveAsync()
        {
            using (await _exclusive.LockAsync().ConfigureAwait(false))
            {
                try
                {
                    _logger.LogInformation("SyncService StopWatchersAndExecutive.");

                    foreach (var folderWatcher in _folderWatchers)
                    {
                        folderWatcher.Close();
                    }
                    _folderWatchers.Clear();

                    if (_syncExecutive != null)
                    {
                        await _syncExecutive.StopAsync().ConfigureAwait(false);
                        _syncExecutive = null;
                    }

                    if (_uploadingWork != null)
                    {
                        await _uploadingWork.ConfigureAwait(false);
                        _uploadingWork = null;
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Failed to stop sync service.");
                    // Rethrown so that StopAsync and LoadConfigAsync see the failure.
                    throw;
                }
            }
        }

        public async Task StopAsync(CancellationToken cancellationToken)
        {
            try
            {
                _logger.LogInformation("SyncService StopAsync method called.");
                // Handlers are removed before stopping, so an event cannot restart the executive
                // during shutdown.
                _iotHubService.OnAppLogsPulled -= IotHubService_OnAppLogsPulled;
                _iotHubService.OnForceRestart -= IotHubService_OnForceRestart;
                _iotHubService.OnSyncQueueTimeoutChanged -= IotHubService_OnSyncQueueTimeoutChanged;
                _iotHubService.OnMaximumExecutionTimeChanged -= IotHubService_OnMaximumExecutionTimeChanged;
                _iotHubService.OnEnableSyncClientUpdated -= IotHubService_OnEnableSyncClientUpdatedChanged;
                await StopWatchersAndExecutiveAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to stop sync service.");
                throw;
            }
        }
    }
}
