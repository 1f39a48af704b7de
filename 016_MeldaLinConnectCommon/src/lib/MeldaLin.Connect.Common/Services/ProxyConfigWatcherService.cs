using MeldaLin.Connect.Common.Models;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Serilog;

namespace MeldaLin.Connect.Common.Services
{
    /// <summary>
    /// Monitors changes to the proxy check configuration file and handles periodic checks.
    /// </summary>
    public class ProxyConfigWatcherService : IDisposable
    {
        private readonly Microsoft.Extensions.Logging.ILogger? _logger_ext;
        private readonly Action<string>? _logger;
        private FileSystemWatcher? _proxyConfigWatcher;
        private Timer? _debounceTimer;
        private readonly int debounceMilliseconds;
        private readonly string proxyConfigPath;
        private readonly Action onClientFlagTrue;
        private readonly string clientKey;

        /// <summary>
        /// Initializes a new instance of the ProxyConfigWatcherService class.
        /// </summary>
        /// <param name="proxyConfigPath">The path to the proxy configuration file.</param>
        /// <param name="logger">The logger to use for logging messages.</param>
        /// <param name="onClientFlagTrue">The action to invoke when the client flag in the proxy configuration file is true.</param>
        /// <param name="clientKey">The key of the client in the proxy config file's InformedClients dictionary.</param>
        /// <param name="debounceMinutes">The amount of time in minutes to wait before handling a detected change in the proxy configuration file.</param>
        public ProxyConfigWatcherService(
            string proxyConfigPath,
            object logger,
            Action onClientFlagTrue,
            string clientKey,
            double debounceMinutes = 1d)
        {
            this.proxyConfigPath = proxyConfigPath;
            this.onClientFlagTrue = onClientFlagTrue;
            this.clientKey = clientKey;
            // Minutes to milliseconds, with the fraction truncated: 1 gives 60000, and 0.5 gives
            // 30000.
            this.debounceMilliseconds = (int)(debounceMinutes * 60 * 1000);

            // A logger of any other type leaves both fields null, and every Log call then does
            // nothing.
            if (logger is Microsoft.Extensions.Logging.ILogger extLogger)
            {
                _logger_ext = extLogger;
            }
            else if (logger is Serilog.ILogger serilogLogger)
            {
                _logger = (string message) => { serilogLogger.Information(message); };
            }

            SetupProxyConfigWatcher();
        }

        /// <summary>
        /// Logs a message using the provided logger.
        /// </summary>
        /// <param name="message">The message to log.</param>
        private void Log(string message)
        {
            _logger_ext?.LogInformation(message);
            _logger?.Invoke(message);
        }

        private void Log(Exception exception, string message)
        {
            _logger_ext?.LogError(exception, message);
            _logger?.Invoke(message + ": " + exception.Message);
        }

        /// <summary>
        /// Sets up a file system watcher to monitor changes to the proxy configuration file.
        /// </summary>
        private void SetupProxyConfigWatcher()
        {
            try
            {
                var directoryPath = Path.GetDirectoryName(proxyConfigPath)!;
                var fileName = Path.GetFileName(proxyConfigPath);

                if (!Directory.Exists(directoryPath))
                {
                    // FileSystemWatcher's constructor rejects a directory that does not exist, so
                    // it is created first.
                    Directory.CreateDirectory(directoryPath);
                }

                // One debounce timer: a change event (several may come at once for one write) only restarts it.
                _debounceTimer = new Timer(HandleProxyConfigTimerCallback, null, Timeout.Infinite, Timeout.Infinite);

                // Filtering on the file name keeps other files in the directory from re-arming the
                // timer.
                _proxyConfigWatcher = new FileSystemWatcher(directoryPath, fileName)
                {
                    NotifyFilter = NotifyFilters.FileName | NotifyFilters.Size | NotifyFilters.LastWrite
                };

                _proxyConfigWatcher.Changed += HandleProxyConfigChanged;
                // Created is handled too, so a config file that first appears after startup is
                // still processed.
                _proxyConfigWatcher.Created += HandleProxyConfigChanged;
                _proxyConfigWatcher.EnableRaisingEvents = true;

                Log($"Proxy config watcher setup complete for clientKey '{clientKey}' with debounce {debounceMilliseconds}ms.");
            }
            catch (Exception ex)
            {
                Log(ex, "Error setting up proxy config watcher");
            }
        }

        /// <summary>
        /// Handles a change detected in the proxy configuration file.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void HandleProxyConfigChanged(object sender, FileSystemEventArgs e)
        {
            try
            {
                // Each event pushes the single due time out by the full period. The check runs
                // once, after debounceMilliseconds with no further events.
                _debounceTimer!.Change(debounceMilliseconds, Timeout.Infinite);

                Log("Proxy config file change detected, debounce timer set.");
            }
            catch (Exception ex)
            {
                Log(ex, "Error handling proxy config file change");
            }
        }

        /// <summary>
        /// Handles the debounce timer's callback event.
        /// </summary>
        /// <param name="state">The state object passed to the callback.</param>
        private async void HandleProxyConfigTimerCallback(object? state)
        {
            // In an async void method, an escaping exception would be rethrown on the thread pool.
            // HandleProxyConfigChangeAsync must keep its catch-all.
            await HandleProxyConfigChangeAsync();
        }

        /// <summary>
        /// Asynchronously handles changes to the proxy configuration file.
        /// </summary>
        private async Task HandleProxyConfigChangeAsync()
        {
            try
            {
                if (File.Exists(proxyConfigPath))
                {
                    var json = await File.ReadAllTextAsync(proxyConfigPath);
                    var config = JsonConvert.DeserializeObject<ProxyCheckConfigLocal>(json);

                    // Acts only when the key exists and is true. A missing key, false, or JSON
                    // that deserializes to null does nothing.
                    if (config?.InformedClients != null && config.InformedClients.TryGetValue(clientKey, out bool clientFlag) && clientFlag)
                    {
                        Log($"{clientKey} is true in proxy config, applying client callback...");
                        // The flag is cleared only after the callback returns. If the callback
                        // throws, nothing is written and the flag stays true for the next change.
                        onClientFlagTrue?.Invoke();

                        config.InformedClients[clientKey] = false;
                        var updatedJson = JsonConvert.SerializeObject(config, Formatting.Indented);
                        // This write raises a change event itself, which re-arms the timer. The
                        // next pass reads false and does nothing.
                        await File.WriteAllTextAsync(proxyConfigPath, updatedJson);

                        Log($"{clientKey} set to false in proxy config.");
                    }
                }
            }
            catch (Exception ex)
            {
                Log(ex, "Error handling proxy config change");
            }
        }

        /// <summary>
        /// Disposes the resources used by the ProxyConfigWatcherService class.
        /// </summary>
        public void Dispose()
        {
            // The watcher is disposed first, so no new events try to re-arm a timer that is
            // already disposed.
            _proxyConfigWatcher?.Dispose();
            _debounceTimer?.Dispose();
        }
    }
}
