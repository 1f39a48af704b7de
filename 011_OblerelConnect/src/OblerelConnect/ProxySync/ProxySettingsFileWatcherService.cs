/*
 * Watches one JSON proxy file and, once writes pause, copies three of its fields into a registry
 * value and then ends the current process. Start creates the folder and a FileSystemWatcher. Each
 * Changed or Created event replaces a one-shot timer, so only the last event in a burst leads to a
 * sync. The timer callback runs SyncRegistryFromProxyConfigJson and then kills the process.
 * Dispose stops the watcher and any pending timer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Versioning;
using System.Text.Json;
using System.Threading;
using MeldaLin.Connect.Common;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace CyvaLia;

/// <summary>
/// Watches proxy_config.json for changes. When the file is saved, it waits for edits to stop (debounce), then:
///   1. Syncs proxy_config.json -> HKLM registry (SOFTWARE\OblerelConnect\ProxySettings)
///   2. Calls Process.Kill() so the process is relaunched with the fresh proxy settings.
/// </summary>
[SupportedOSPlatform("windows")]
internal sealed class ProxySettingsFileWatcherService : IDisposable
{
    private static readonly string ProxyConfigFilePath =
        Path.Combine(CommonUtils.ApplicationData, "config", "proxy_config.json");

    private readonly ILogger _logger;
    private readonly int _debounceMs;
    private FileSystemWatcher _watcher;
    private Timer _debounceTimer;

    public ProxySettingsFileWatcherService(ILogger logger, int debounceSeconds = 5)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        // Seconds become the timer's due time in milliseconds; the default 5 gives 5000 ms, and 0
        // makes the timer fire at once.
        _debounceMs = debounceSeconds * 1000;
    }

    public void Start()
    {
        var dir = Path.GetDirectoryName(ProxyConfigFilePath);
        var fileName = Path.GetFileName(ProxyConfigFilePath);

        // The folder is created first because the FileSystemWatcher constructor throws when its
        // directory does not exist.
        if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

        _watcher = new FileSystemWatcher(dir, fileName)
        {
            NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.Size,
            EnableRaisingEvents = true
        };

        _watcher.Changed += OnFileChanged;
        _watcher.Created += OnFileChanged;

        _logger.LogInformation("[ProxySync] Watching proxy_config.json for live proxy updates.");
    }

    /// <summary>
    /// Disposing and replacing the timer restarts the wait: with a 5 s delay, saves at 0 s and 3 s
    /// lead to a single sync at about 8 s.
    /// </summary>
    private void OnFileChanged(object o, FileSystemEventArgs __)
    {
        // Reset debounce — wait until file stops changing before acting
        _debounceTimer?.Dispose();
        // Timeout.Infinite as the period makes the timer fire once. The kill follows the sync even
        // when the sync only logged an error, because that method catches every exception.
        _debounceTimer = new Timer(_ =>
        {
            SyncRegistryFromProxyConfigJson();

            _logger.LogWarning(
                "[ProxySync] proxy_config.json changed — restarting CyvaLia to apply updated proxy settings.");

            // Kill this process so that it is restarted with the updated proxy settings.
            Process.GetCurrentProcess().Kill();
        }, null, _debounceMs, Timeout.Infinite);
    }

    /// <summary>
    /// Reads proxy settings from proxy_config.json and writes them to HKLM registry
    /// (SOFTWARE\OblerelConnect\ProxySettings).
    /// </summary>
    private void SyncRegistryFromProxyConfigJson()
    {
        try
        {
            if (!File.Exists(ProxyConfigFilePath))
            {
                _logger.LogWarning("[ProxySync] proxy_config.json not found — skipping HKLM registry sync.");
                return;
            }

            // GetProperty throws when a field is missing, and GetInt32 throws on a non-integer
            // value; both land in the catch below and leave the registry unchanged.
            var root = JsonDocument.Parse(File.ReadAllText(ProxyConfigFilePath)).RootElement;
            int proxyType = root.GetProperty("ProxyType").GetInt32();
            string proxyAddress = root.GetProperty("ProxyAddress").GetString() ?? string.Empty;
            int port = root.GetProperty("Port").GetInt32();

            // Only these three fields are re-serialized, so any other properties in the file are
            // not copied into the registry value.
            var json = JsonSerializer.Serialize(new { ProxyType = proxyType, ProxyAddress = proxyAddress, Port = port });

            // CreateSubKey opens the key when it already exists. Writing under LocalMachine can
            // throw without administrative rights, and that failure is logged below.
            using var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\OblerelConnect\ProxySettings");
            if (key == null)
                throw new InvalidOperationException(@"Could not open HKLM\SOFTWARE\OblerelConnect\ProxySettings for writing.");

            key.SetValue("ProxyConfig", json);

            _logger.LogWarning(
                "[ProxySync] HKLM registry updated from proxy_config.json: Type={ProxyType}, Address={Address}:{Port}",
                proxyType, proxyAddress, port);
        }
        catch (Exception ex)
        {
            // Only the exception message is logged, not the stack trace.
            _logger.LogError("[ProxySync] Failed to sync HKLM registry from proxy_config.json: {Error}", ex.Message);
        }
    }

    public void Dispose()
    {
        _watcher?.Dispose();
        _debounceTimer?.Dispose();
    }
}
