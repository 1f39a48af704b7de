/*
 * Keeps a device connected to Azure IoT Hub and mirrors settings between its device twin and the
 * local process. Connect or SyncWithTwinAsync builds the DeviceClient from a connection string.
 * Connect also sends a connection event, registers DesiredPropertyChangedHandlerAsync for later
 * desired-property patches and, on Linux, uploads the network-setting and software-version files.
 * Values read from desired.instrument go through private property setters that log a change and
 * then raise events or start reports, and the whole desired collection is afterwards handed to
 * registered observers. Monitoring status, registry values and collector values are written back
 * under reported.instrument through the same client.
 */
using MeldaLin.Connect.Collectors.Common;
using MeldaLin.Connect.Collectors.Registries;
using MeldaLin.Connect.Common;
using MeldaLin.Connect.Common.Monitoring;
using MeldaLin.Connect.Common.Utils;
using Microsoft.Azure.Devices.Client;
using Microsoft.Azure.Devices.Shared;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace MeldaLin.Connect.Sync
{
    /// <summary>
    /// IoT Hub service
    /// </summary>
    public class IoTHubService : IIoTHubService, IMonitoringStatusReporter, IRegistryReporter, IInfoReporter, IDisposable, IDesiredPropertyChangedObservable
    {
        #region Private fields

        /// <summary>
        /// The single client shared by every twin read, report and event send; Connect and
        /// SyncWithTwinAsync dispose the old one before replacing it, and it stays null until one
        /// of them runs.
        /// </summary>
        private DeviceClient? _deviceClient = null;

        private readonly ILogger _logger;

        private readonly IConfiguration _configuration;

        /// <summary>
        /// Static, so observers added through any instance are notified by every instance's
        /// desired-property handling.
        /// </summary>
        static readonly List<IDesiredPropertyChangedObserver> desiredPropertyChangedObservers = new List<IDesiredPropertyChangedObserver>();

        /// <summary>
        /// Backing value for ManualPullAppLogsFlag; only a false-to-true change raises
        /// OnAppLogsPulled, so the cloud must set the key back to false before a second pull can
        /// trigger.
        /// </summary>
        private bool _manualPullAppLogs;

        private bool _manualPullNetworkSetting;

        private bool _manualPullSoftwareVersion;

        private bool _manualForceRestart;

        #endregion
        /// <summary>
        /// Every desired and reported key this class reads or writes sits under this top-level twin
        /// section.
        /// </summary>
        const string INSTRUMENT = "instrument";
        const string NETWORK_SETTING = "networkSetting";
        const string SOFTWARE_VERSION = "softwareVersions";
        const string MANUAL_PULL_APP_LOGS = "manualPullAppLogs";
        const string MANUAL_PULL_NETWORK_SETTING = "manualPullNetworkSetting";
        const string MANUAL_PULL_SOFTWARE_VERSION = "manualPullSoftwareVersion";
        const string ENABLE_SYNC_CLIENT = "enableSyncClient";
        const string MANUAL_FORCE_RESTART = "manualForceRestart";
        const string SYNC_QUEUE_TIMEOUT = "syncQueueTimeout";
        const string MAXIMUM_EXECUTION_TIME = "maximumExecutionTime";
        const string MONITORING = "monitoring";
        const string REGISTRIES = "registries";
        const string COLLECTORS = "collectors";
        /// <summary>
        /// Appended to a registry name in ReportValues to form the key that carries that registry's
        /// path.
        /// </summary>
        const string META_DATA = "$";  // iot-hub 表示為 meta-data 時，會自動加上的屬性 (eg: "$lastUpdated","$version","$metadata".."$version")
        /// <summary>
        /// Starts as true, so the sync client counts as enabled until the twin says otherwise.
        /// </summary>
        private bool? _enableSyncClient = true;

        public bool? EnableSyncClient
        {
            get { return _enableSyncClient; }
            set
            {
                // The incoming value is compared as if null meant true: with the current value
                // true, setting null changes nothing; with the current value false, setting null
                // fires the event with null and stores null.
                if (_enableSyncClient != (value ?? true))
                {
                    _logger?.LogInformation($"enableSyncClient value is changed from {_enableSyncClient} to {value}.");
                    try
                    {
                        // The event runs before the field is stored, so a handler reading
                        // EnableSyncClient still sees the old value.
                        OnEnableSyncClientUpdated?.Invoke(this, value);
                    }
                    catch (Exception ex)
                    {
                        _logger?.LogError(ex, "Failed to trigger OnTwinDesiredUpdated");
                    }
                    // Stored even when a handler threw, because the exception is caught and only
                    // logged.
                    _enableSyncClient = value;
                }
            }
        }



        /// <summary>
        /// 當 'manualPullAppLogs' 旗標由 false 變為 true 時觸發。
        /// </summary>
        public event EventHandler? OnAppLogsPulled;

        // ── manualPullAppLogs ────────────────────────────────────────────────────────
        /// <summary>
        /// manualPullAppLogs 旗標；由 false 變為 true 時觸發 <see cref="OnAppLogsPulled"/>。
        /// </summary>
        private bool ManualPullAppLogsFlag
        {
            get { return _manualPullAppLogs; }
            set
            {
                // Setting the same value again does nothing, so a repeated desired patch with true
                // does not pull logs twice.
                if (_manualPullAppLogs != value)
                {
                    _logger?.LogInformation($"manualPullAppLogs flag is set from {_manualPullAppLogs} to {value}.");
                    // 旗標從 false 變 true 時觸發事件
                    if (value)
                    {
                        // No try around this call: an exception from a handler leaves the flag
                        // unchanged and reaches the caller, where
                        // DesiredPropertyChangedHandlerAsync logs it as a warning.
                        OnAppLogsPulled?.Invoke(this, EventArgs.Empty);
                    }
                    // Also stored on a true-to-false change, which is what rearms the next
                    // false-to-true trigger.
                    _manualPullAppLogs = value;
                }
            }
        }

        // ── manualPullNetworkSetting ─────────────────────────────────────────────────
        /// <summary>
        /// manualPullNetworkSetting 旗標；由 false 變為 true 時傳送網路設定。
        /// </summary>
        private bool ManualPullNetworkSettingFlag
        {
            get { return _manualPullNetworkSetting; }
            set
            {
                if (_manualPullNetworkSetting != value)
                {
                    _logger?.LogInformation($"manualPullNetworkSetting flag is changed from {_manualPullNetworkSetting} to {value}.");
                    // 旗標從 false 變 true 時傳送網路設定
                    if (value)
                    {
                        try
                        {
                            // Starts the upload without waiting for it, so the setter returns and
                            // the flag is stored before the twin update finishes.
                            ReportNetworkSettingAsync();
                        }
                        catch (Exception ex)
                        {
                            _logger?.LogError(ex, "Failed to report network setting");
                        }
                    }
                    _manualPullNetworkSetting = value;
                }
            }
        }

        // ── manualPullSoftwareVersion ────────────────────────────────────────────────
        /// <summary>
        /// manualPullSoftwareVersion 旗標；由 false 變為 true 時傳送軟體版本。
        /// </summary>
        private bool ManualPullSoftwareVersionFlag
        {
            get { return _manualPullSoftwareVersion; }
            set
            {
                if (_manualPullSoftwareVersion != value)
                {
                    _logger?.LogInformation($"manualPullSoftwareVersion flag is changed from {_manualPullSoftwareVersion} to {value}.");
                    // 旗標從 false 變 true 時傳送軟體版本
                    if (value)
                    {
                        try
                        {
                            // Starts the upload without waiting for it, as in
                            // ManualPullNetworkSettingFlag; the flag is stored right after.
                            ReportSoftwareVersionAsync();
                        }
                        catch (Exception ex)
                        {
                            _logger?.LogError(ex, "Failed to report software version");
                        }
                    }
                    _manualPullSoftwareVersion = value;
                }
            }
        }

        // ── manualForceRestart ────────────────────────────────────────────────────
        /// <summary>
        /// manualForceRestart 旗標；由 false 變為 true 時觸發 <see cref="OnForceRestart"/>。
        /// </summary>
        private bool ManualForceRestartFlag
        {
            get { return _manualForceRestart; }
            set
            {
                if (_manualForceRestart != value)
                {
                    _logger?.LogInformation($"manualForceRestart flag is changed from {_manualForceRestart} to {value}.");
                    try
                    {
                        // Only the rising edge raises OnForceRestart; a change to false is just
                        // logged and stored.
                        if (value)
                        {
                            OnForceRestart?.Invoke(this, EventArgs.Empty);
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger?.LogError(ex, "Failed to trigger ForceRestart");
                    }
                    // Stored after the handler has run, whether or not it threw.
                    _manualForceRestart = value;
                }
            }
        }

        /// <summary>
        /// Last syncQueueTimeout value taken from the twin; null until the first desired patch
        /// carrying it.
        /// </summary>
        private int? _syncQueueTimeout;

        private int? _maximumExecutionTime;


        /// <summary>
        /// syncQueueTimeout 的值；變更時觸發 <see cref="OnSyncQueueTimeoutChanged"/>。
        /// </summary>
        private int? SyncQueueTimeout
        {
            get { return _syncQueueTimeout; }
            set
            {
                // Any difference counts, including null versus a number; for example 30 changing
                // to 60 fires OnSyncQueueTimeoutChanged with 60, while a repeated 60 fires
                // nothing.
                if (_syncQueueTimeout != value)
                {
                    _logger?.LogInformation($"syncQueueTimeout flag is changed from {_syncQueueTimeout} to {value}.");
                    try
                    {
                        // The handler receives the new value before the field is updated.
                        OnSyncQueueTimeoutChanged?.Invoke(this, value);
                    }
                    catch (Exception ex)
                    {
                        _logger?.LogError(ex, "Failed to trigger OnSyncQueueTimeoutChanged");
                    }
                    _syncQueueTimeout = value;
                }
            }
        }

        /// <summary>
        /// maximumExecutionTime 的值；變更時觸發 <see cref="OnMaximumExecutionTimeChanged"/>。
        /// </summary>
        private int? MaximumExecutionTime
        {
            get { return _maximumExecutionTime; }
            set
            {
                // Same change rule as SyncQueueTimeout: a null-to-number or number-to-number
                // change fires the event, and an equal value is ignored.
                if (_maximumExecutionTime != value)
                {
                    _logger?.LogInformation($"maximumExecutionTime value is changed from {_maximumExecutionTime} to {value}.");
                    try
                    {
                        OnMaximumExecutionTimeChanged?.Invoke(this, value);
                    }
                    catch (Exception ex)
                    {
                        _logger?.LogError(ex, "Failed to trigger OnMaximumExecutionTimeChanged");
                    }
                    // Stored even if the handler threw, since the exception is only logged.
                    _maximumExecutionTime = value;
                }
            }
        }
        /// <summary>
        /// 在 'enableSyncClient' 的值變更時觸發。
        /// </summary>
        public event EventHandler<bool?>? OnEnableSyncClientUpdated;

        /// <summary>
        /// 在 'manualForceRestart' 旗標從 false 變為 true 時觸發。
        /// </summary>
        public event EventHandler? OnForceRestart;

        /// <summary>
        /// 在 'syncQueueTimeout' 被變更時觸發。
        /// </summary>
        public event EventHandler<int?>? OnSyncQueueTimeoutChanged;

        /// <summary>
        /// 在 'maximumExecutionTime' 被變更時觸發。
        /// </summary>
        public event EventHandler<int?>? OnMaximumExecutionTimeChanged;
        /// <summary>
        /// 初始化 <see cref="IoTHubService"/> 類別的新實例。
        /// </summary>
        /// <param name="logger">日誌記錄器。</param>
        /// <param name="configuration">應用程式設定。</param>
        public IoTHubService(ILogger<IoTHubService> logger, IConfiguration configuration)
        {
            // Both dependencies are required; a null logger or configuration fails construction at
            // once.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        /// <summary>
        /// 解構函式，用於清理資源。
        /// </summary>
        ~IoTHubService()
        {
            // 終結器呼叫 Dispose(false)
            Dispose(false);
        }

        #region Desired property changed observable implementation
        // 新增觀察者
        public void AddDesiredPropertyChangedObserver(IDesiredPropertyChangedObserver observer)
        {
            // No duplicate check: adding the same observer twice makes it run twice per
            // notification.
            desiredPropertyChangedObservers.Add(observer);
        }

        // 移除觀察者
        public void RemoveDesiredPropertyChangedObserver(IDesiredPropertyChangedObserver observer)
        {
            // Removes one occurrence from the shared static list.
            desiredPropertyChangedObservers.Remove(observer);
        }

        // 通知所有觀察者
        private static async Task NotifyDesiredPropertyChangedObserversAsync(TwinCollection desired)
        {
            // Observers run one after another in the order they were added; an exception from one
            // stops the loop and reaches the caller.
            foreach (var observer in desiredPropertyChangedObservers)
            {
                // A fresh argument object per observer, so each sees only the keys it asked for.
                DesiredPropertyChangedArgs args = new DesiredPropertyChangedArgs();

                // 複製需要監視的屬性
                foreach (var property in observer.ObservedProperties)
                {
                    // Keys are looked up at the top level of the desired collection, not under
                    // instrument; keys that are absent are left out rather than passed as null.
                    if (desired.TryGetValue(property, out var value))
                    {
                        args.Properties.Add(property, value);
                    }
                }
                // Awaited before moving to the next observer, so a slow observer delays the
                // others.
                await observer.OnPropertyChangedAsync(args).ConfigureAwait(false);
            }
        }

        #endregion


        /// <summary>
        /// 與 IoT Hub 同步設備雙生屬性。
        /// </summary>
        /// <param name="devicePrimaryConnString">設備主連接字串。</param>
        /// <returns>一個表示非同步操作的任務。</returns>
        public async Task SyncWithTwinAsync(string devicePrimaryConnString)
        {
            // Any failure in this block ends in the fallback below, so the method itself does not
            // throw for a bad connection string or a missing key.
            try
            {
                _logger.LogDebug("Before reading IoT Hub twin file.");
                // The previous client is released before the new one replaces it.
                _deviceClient?.Dispose();
                _deviceClient = null;
                // Creates the client with MQTT over WebSockets only, the same transport Connect
                // uses.
                _deviceClient = DeviceClient.CreateFromConnectionString(devicePrimaryConnString, TransportType.Mqtt_WebSocket_Only);
                // Reads the full twin once so both the enableSyncClient flag and the observers can
                // use the desired section.
                Twin twin = await _deviceClient.GetTwinAsync().ConfigureAwait(false);

                // Convert to nullable bool
                EnableSyncClient = twin.Properties.Desired[INSTRUMENT][ENABLE_SYNC_CLIENT];

                // 觸發觀察者
                await NotifyDesiredPropertyChangedObserversAsync(twin.Properties.Desired).ConfigureAwait(false);
                // Unlike Connect, this path does not record the connection string or register the
                // desired-property callback, so a later Connect with the same string still
                // rebuilds the client.
                _logger.LogDebug($"Read value from IoT Hub twin file, EnableSyncClient={EnableSyncClient}.");
            }
            catch (Exception ex)
            {
                // Covers a connection failure as well as a missing instrument or enableSyncClient
                // entry in the twin.
                _logger.LogError(ex, "Failed to sync with IoT Hub twin, please check the connection string or if there is desired property 'instrument/enableSyncClient' for the device.");
                // Falls back to enabled, which fires OnEnableSyncClientUpdated only if the current
                // value was false.
                EnableSyncClient = true;
            }
        }

        // Only set the connection string as needed
        private string? currentConnectionString = null;  // To track the current string

        /// <summary>
        /// 連線至 IoT Hub。
        /// </summary>
        /// <param name="connectionString">IoT Hub 的連接字串。</param>
        /// <returns>一個表示非同步操作的任務。</returns>
        public async Task Connect(string connectionString)
        {
            // Ordinal and case-sensitive; on the first call the stored string is null, so any
            // non-null string goes through.
            if (string.Equals(currentConnectionString, connectionString, StringComparison.Ordinal) == false)
            {
                // When the incoming connection string is different from the current connection string, re-establish the Device Client with the new connection string
                _logger.LogDebug("Device primary connection string is changed.");

                // The old client is disposed first, which also drops the desired-property callback
                // that was registered on it.
                _deviceClient?.Dispose();
                _deviceClient = null;
                _deviceClient = DeviceClient.CreateFromConnectionString(connectionString, TransportType.Mqtt_WebSocket_Only);
                _logger.LogDebug("Create device client finished.");

                // Sends the connection event and registers the desired-property callback on the
                // new client.
                await SendEventAsync().ConfigureAwait(false);

                // The network-setting and software-version uploads only happen on Linux; on other
                // systems the client is connected without them.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    // Awaited here, unlike the flag setters, so a failing upload stops Connect
                    // before the string is saved.
                    await ReportNetworkSettingAsync().ConfigureAwait(false);

                    // Runs after the network-setting upload has finished.
                    await ReportSoftwareVersionAsync().ConfigureAwait(false);
                }

                // Save current connection string
                currentConnectionString = connectionString;
            }
        }
        /// <summary>
        /// Writes the monitoring status as a reported-property patch under instrument.monitoring.
        /// </summary>
        public async Task ReportMonitoringStatusAsync(MonitoringStatus monitoringStatus)
        {
            if (monitoringStatus == null)
            {
                // A null status is rejected before anything is sent.
                throw new ArgumentNullException(nameof(monitoringStatus));
            }

            TwinCollection reported = new TwinCollection();
            TwinCollection collectors = new TwinCollection();
            // The whole status becomes one JSON string, so the twin holds a string value rather
            // than a nested object.
            string jsonStr = JsonConvert.SerializeObject(monitoringStatus);
            collectors[MONITORING] = jsonStr;
            reported[INSTRUMENT] = collectors;

            // Uses the client created by Connect or SyncWithTwinAsync; there is no null check on
            // this path.
            await _deviceClient.UpdateReportedPropertiesAsync(reported).ConfigureAwait(false);
            _logger.LogDebug("Push reported property changes up to the service finished for monitoring.");
        }

        /// <summary>
        /// Announces the connection with one telemetry message, then hooks up desired-property
        /// updates for the current client.
        /// </summary>
        private async Task SendEventAsync()
        {
            using Message message = new Message(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { Datetime = $"Connected at {DateTime.UtcNow}" })));
            // ContentEncoding and ContentType are message properties that tell IoT Hub how to read
            // the body.
            message.ContentEncoding = Encoding.UTF8.ToString();
            message.ContentType = "application/json";
            _logger.LogDebug($"Before send event to IoT Hub:{message}.");
            // The message is sent before the callback is registered, so a send failure leaves
            // desired-property updates unregistered for this client.
            await _deviceClient.SendEventAsync(message).ConfigureAwait(false);
            _logger.LogDebug($"After send event to IoT Hub:{message}.");


            // The callback belongs to this client instance, so it must be registered again each
            // time the client is recreated.
            await _deviceClient.SetDesiredPropertyUpdateCallbackAsync(DesiredPropertyChangedHandlerAsync, null).ConfigureAwait(false);
            _logger.LogDebug("Sync to IoTHub successfully.");
        }

        /// <summary>
        /// 釋放此物件使用的所有資源。
        /// </summary>
        public void Dispose()
        {
            // Releases the device client; the finalizer's Dispose(false) path does not.
            Dispose(true);
            // The finalizer is skipped once cleanup has already run.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 當 desired 屬性被雲端更新時觸發。
        /// 讀取 'instrument' 命名空間中的下列鍵值：
        ///
        ///   'manualPullAppLogs'         (bool)  由 false 變為 true 時觸發 <see cref="OnAppLogsPulled"/>。
        ///   'manualPullNetworkSetting'  (bool)  由 false 變為 true 時傳送網路設定。
        ///   'manualPullSoftwareVersion' (bool)  由 false 變為 true 時傳送軟體版本。
        ///   'manualForceRestart'        (bool)  由 false 變為 true 時觸發 <see cref="OnForceRestart"/>。
        ///   'syncQueueTimeout'          (int?)  變更時觸發 <see cref="OnSyncQueueTimeoutChanged"/>。
        ///   'maximumExecutionTime'      (int?)  變更時觸發 <see cref="OnMaximumExecutionTimeChanged"/>。
        ///   'enableSyncClient'          (bool?) 變更時觸發 <see cref="OnEnableSyncClientUpdated"/>。
        ///
        /// 之後通知觀察者，並更新最後一次收到 desired 屬性變更的時間。
        /// </summary>
        private async Task DesiredPropertyChangedHandlerAsync(TwinCollection desired, object? userContext)
        {
            // Each key is read inside its own try, so a missing or malformed key is logged and the
            // remaining keys are still handled.
            _logger.LogDebug("Desired property is changed, and before reading IoT Hub twin file.");

            // ── manualPullAppLogs ─────────────────────────────────────────── (private property/bool)
            try
            {
                // The dynamic value comes from the patch's instrument section; a missing section
                // or key throws and ends up as the warning below.
                dynamic manualPullAppLogs = desired[INSTRUMENT][MANUAL_PULL_APP_LOGS];
                // A null value leaves the flag as it is; a value that cannot be cast to bool
                // throws and is logged.
                if (manualPullAppLogs != null)
                {
                    // OnAppLogsPulled will be triggered at the manualPullAppLogs value setter
                    ManualPullAppLogsFlag = (bool)manualPullAppLogs;
                }
                else
                {
                    _logger.LogDebug("'manualPullAppLogs' is absent from desired twin properties; keeping current value.");
                }
            }
            catch (Exception ex) { _logger.LogWarning(ex, "Failed to parse 'manualPullAppLogs' from desired twin properties."); }


            // ── manualPullNetworkSetting ──────────────────────────────────── (private property/bool)
            try
            {
                // Read the same way as manualPullAppLogs; the setter starts the network-setting
                // upload on a false-to-true change.
                dynamic manualPullNetworkSetting = desired[INSTRUMENT][MANUAL_PULL_NETWORK_SETTING];
                if (manualPullNetworkSetting != null)
                {
                    // The network setting will be reported at the manualPullNetworkSetting value setter
                    ManualPullNetworkSettingFlag = (bool)manualPullNetworkSetting;
                }
                else
                {
                    _logger.LogDebug("'manualPullNetworkSetting' is absent from desired twin properties; keeping current value.");
                }
            }
            catch (Exception ex) { _logger.LogWarning(ex, "Failed to parse 'manualPullNetworkSetting' from desired twin properties."); }


            // ── manualPullSoftwareVersion ─────────────────────────────────── (private property/bool)
            try
            {
                // Read the same way as the other flags; the setter starts the software-version
                // upload on a false-to-true change.
                dynamic manualPullSoftwareVersion = desired[INSTRUMENT][MANUAL_PULL_SOFTWARE_VERSION];
                if (manualPullSoftwareVersion != null)
                {
                    // The software version will be reported at the manualPullSoftwareVersion value setter
                    ManualPullSoftwareVersionFlag = (bool)manualPullSoftwareVersion;
                }
                else
                {
                    _logger.LogDebug("'manualPullSoftwareVersion' is absent from desired twin properties; keeping current value.");
                }
            }
            catch (Exception ex) { _logger.LogWarning(ex, "Failed to parse 'manualPullSoftwareVersion' from desired twin properties."); }


            // ── manualForceRestart ────────────────────────────────────────── (private property/bool)
            try
            {
                // Read the same way as the other flags; the setter raises OnForceRestart on a
                // false-to-true change.
                dynamic manualForceRestart = desired[INSTRUMENT][MANUAL_FORCE_RESTART];
                if (manualForceRestart != null)
                {
                    // OnForceRestart will be triggered at the manualForceRestart value setter
                    ManualForceRestartFlag = (bool)manualForceRestart;
                }
                else
                {
                    _logger.LogDebug("'manualForceRestart' is absent from desired twin properties; keeping current value.");
                }
            }
            catch (Exception ex) { _logger.LogWarning(ex, "Failed to parse 'manualForceRestart' from desired twin properties."); }

            // ── syncQueueTimeout ─────────── forward events — (private property/int?) ─────
            try
            {
                // Unlike the flags there is no null guard: the value read is passed straight to
                // the int? setter, which fires only if it differs.
                dynamic syncQueueTimeout = desired[INSTRUMENT][SYNC_QUEUE_TIMEOUT];
                _logger.LogInformation($"OnDesiredPropertyChangedAsync [{SYNC_QUEUE_TIMEOUT}], value: {syncQueueTimeout}");
                SyncQueueTimeout = syncQueueTimeout;
            }
            catch (Exception ex) { _logger.LogWarning(ex, "Failed to read 'syncQueueTimeout' when desired property is changed."); }

            // ── maximumExecutionTime ──────── forward events — (private property/int?) ─────
            try
            {
                // Same handling as syncQueueTimeout; a value that cannot be converted to int?
                // throws and is logged as a warning.
                dynamic maximumExecutionTime = desired[INSTRUMENT][MAXIMUM_EXECUTION_TIME];
                _logger.LogInformation($"OnDesiredPropertyChangedAsync [{MAXIMUM_EXECUTION_TIME}], value: {maximumExecutionTime}");
                MaximumExecutionTime = maximumExecutionTime;
            }
            catch (Exception ex) { _logger.LogWarning(ex, "Failed to read 'maximumExecutionTime' when desired property is changed."); }

            // ── enableSyncClient ──────────── forward events — (public property/bool?) ─────
            try
            {
                // Passed to the public setter, where null is compared as true.
                dynamic enableSyncClient = desired[INSTRUMENT][ENABLE_SYNC_CLIENT];
                _logger.LogInformation($"OnDesiredPropertyChangedAsync [{ENABLE_SYNC_CLIENT}], value: {enableSyncClient}");
                EnableSyncClient = enableSyncClient;
            }
            catch (Exception ex) { _logger.LogWarning(ex, "Failed to read 'enableSyncClient' when desired property is changed."); }

            // 觸發觀察者
            await NotifyDesiredPropertyChangedObserversAsync(desired).ConfigureAwait(false);

            // Runs after all key handling and observer notification; the result only decides which
            // log line is written.
            bool updated = await IoTHubServiceUtils.UpdateLastDesiredPropertyChangeReceivedAsync(_deviceClient).ConfigureAwait(false);
            if (updated)
            {
                _logger.LogDebug("UpdateReportedPropertiesAsync is called successfully.");
            }
            else
            {
                _logger.LogError("Failed to call the UpdateReportedPropertiesAsync.");
            }
        }

        /// <summary>
        /// 將網路設定檔內容回報至 IoT Hub 的 reported 屬性。
        /// </summary>
        /// <returns>一個表示非同步操作的任務。</returns>
        private async Task ReportNetworkSettingAsync()
        {
            // The configuration decides whether network information is reported; when it is off,
            // nothing is sent and a warning is logged.
            if (_configuration.IsNetworkSettingRequested())
            {
                // Retrieve the original desired twin properties reported by the current device in preparation for updating the reported properties
                Twin twin = await _deviceClient.GetTwinAsync().ConfigureAwait(false);

                _logger.LogDebug("Retrieve the device twin properties for the current device finished. - network setting");

                TwinCollection reported = new TwinCollection();
                TwinCollection collectors = new TwinCollection();

                // The file's full path comes from configuration; a missing file is logged as an
                // error and nothing is sent.
                string settingFile = _configuration.GetNetworkSettingFileFullPath();
                if (System.IO.File.Exists(settingFile))
                {
                    // Take out the entire parcel into reported.instrument.networkSetting
                    string str = File.ReadAllText(settingFile);
                    // The file text is stored as one string under
                    // reported.instrument.networkSetting, without parsing.
                    collectors[NETWORK_SETTING] = str;
                    reported[INSTRUMENT] = collectors;

                    // A patch that touches only instrument.networkSetting, so other reported keys
                    // keep their values.
                    await _deviceClient.UpdateReportedPropertiesAsync(reported).ConfigureAwait(false);

                    _logger.LogDebug("Push reported property changes up to the service finished.  - network setting");
                }
                else
                {
                    _logger.LogError("File not found, file name: '" + settingFile + "'.");
                }
            }
            else
            {
                _logger.LogWarning("Network information not requested");
            }
        }

        /// <summary>
        /// 將軟體版本檔內容回報至 IoT Hub 的 reported 屬性。
        /// </summary>
        /// <returns>一個表示非同步操作的任務。</returns>
        private async Task ReportSoftwareVersionAsync()
        {
            // Configuration decides whether software versions are reported; when it is off,
            // nothing is sent and a warning is logged.
            if (_configuration.IsSoftwareVersionRequested())
            {
                // Retrieve the original desired twin properties reported by the current device in preparation for updating the reported properties
                Twin twin = await _deviceClient.GetTwinAsync().ConfigureAwait(false);

                _logger.LogDebug("Retrieve the device twin properties for the current device finished. - software version");

                TwinCollection reported = new TwinCollection();
                TwinCollection collectors = new TwinCollection();

                // Path of the software-version file, supplied by configuration.
                string settingFile = _configuration.GetSoftwareVersionFileFullPath();
                if (System.IO.File.Exists(settingFile))
                {
                    // Take out the entire parcel into reported.instrument.softwareVersions
                    string str = File.ReadAllText(settingFile);
                    // The file text is stored as one string under
                    // reported.instrument.softwareVersions.
                    collectors[SOFTWARE_VERSION] = str;
                    reported[INSTRUMENT] = collectors;

                    // Only instrument.softwareVersions changes in the reported properties.
                    await _deviceClient.UpdateReportedPropertiesAsync(reported).ConfigureAwait(false);

                    _logger.LogDebug("Push reported property changes up to the service finished. - software version");
                }
                else
                {
                    _logger.LogError("File not found, file name: '" + settingFile + "'.");
                }
            }
            else
            {
                _logger.LogWarning("Software information not requested");
            }
        }

        /// <summary>
        /// 釋放此物件使用的資源。
        /// </summary>
        /// <param name="disposing">是否釋放受控資源。</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the managed DeviceClient is released, and only on an explicit Dispose.
            if (disposing)
            {
                _deviceClient?.Dispose();
            }
        }

        /// <summary>
        /// Reports one registry entry: for name "foo" the patch sets instrument.registries.foo to
        /// the values and instrument.registries.foo$ to the path.
        /// </summary>
        public void ReportValues(string name, string path, string values)
        {
            TwinCollection reported = new TwinCollection();
            TwinCollection collectors = new TwinCollection();
            // 修改 Twin
            TwinCollection tc = new TwinCollection();
            tc[$"{name + META_DATA}"] = path;
            tc[name] = values;
            collectors[REGISTRIES] = tc;
            reported[INSTRUMENT] = collectors;

            // Blocks the calling thread until the update completes, since this method is
            // synchronous.
            PushReportedPropertiesAsync(reported).GetAwaiter().GetResult();
            // Logged even when no client exists and nothing was sent.
            _logger.LogDebug("Push reported property changes up to the service finished for registries report.");
        }

        /// <summary>
        /// Reports one collector value under instrument.collectors.{name}, blocking until the
        /// update completes.
        /// </summary>
        public void Report(string name, string value)
        {
            TwinCollection reported = new TwinCollection();
            TwinCollection collectors = new TwinCollection();
            // 修改 Twin
            TwinCollection tc = new TwinCollection();
            tc[name] = value;
            collectors[COLLECTORS] = tc;
            reported[INSTRUMENT] = collectors;

            PushReportedPropertiesAsync(reported).GetAwaiter().GetResult();
            _logger.LogDebug("Push reported property changes up to the service finished for collectors report.");
        }

        /// <summary>
        /// Sends a reported patch when a client exists; with no client yet it returns without
        /// sending and without an error.
        /// </summary>
        private async Task PushReportedPropertiesAsync(TwinCollection reported)
        {
            if (_deviceClient != null)
            {
                await _deviceClient.UpdateReportedPropertiesAsync(reported).ConfigureAwait(false);
            }
        }
    }
}
