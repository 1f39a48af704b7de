/*
 * Keeps the proxy-dialog state in a small JSON file inside an application config folder, and
 * caches the most recently loaded or saved object in _config. Reads use the cache and go to disk
 * only when nothing is cached yet. A missing, unreadable or null-deserialising file yields a new
 * default object, which is cached too. Updates change that object and then write it back whole.
 * Save errors are logged and rethrown, while load errors are only logged.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MeldaLin.Connect.Common;
using NotificationClient.ApiModels;

namespace NotificationClient.Services
{
    public class ProxyConfigurationManager : IProxyConfigurationManager
    {
        private const string CONFIG_FILENAME = "proxycheckconfig.json";
        /// <summary>
        /// Messages go to this delegate; when none is given, a do-nothing lambda keeps every call
        /// site free of null checks.
        /// </summary>
        private readonly Action<string, LogEventLevel> _logger;
        private ProxyCheckConfig? _config;

        public ProxyConfigurationManager(Action<string, LogEventLevel>? logger = null)
        {
            _logger = logger ?? ((message, level) => { });
        }

        /// <summary>
        /// When nothing is cached, this property blocks the calling thread until the asynchronous
        /// load completes.
        /// </summary>
        public DateTime LastProxyDialogDenied => (_config ?? LoadConfigurationAsync().GetAwaiter().GetResult()).LastProxyDialogDenied;

        private string GetConfigPath()
        {
            var configFolder = CommonUtils.PublishAppConfigFolder("MELDALIN_CONNECT_CONFIG");
            // Creating the folder here means both load and save can assume it exists; if it
            // already exists, the call just returns.
            Directory.CreateDirectory(configFolder);
            return Path.Combine(configFolder, CONFIG_FILENAME);
        }

        public async Task<ProxyCheckConfig> LoadConfigurationAsync()
        {
            try
            {
                var configPath = GetConfigPath();
                if (File.Exists(configPath))
                {
                    var json = await File.ReadAllTextAsync(configPath);
                    var config = JsonConvert.DeserializeObject<ProxyCheckConfig>(json);
                    if (config != null)
                    {
                        _config = config;
                        _logger($"Loaded proxy config: LastProxyDialogDenied = {config.LastProxyDialogDenied}", LogEventLevel.Debug);
                        return config;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger($"Failed to load proxy configuration: {ex.Message}", LogEventLevel.Error);
            }

            // Return default config if loading fails
            var defaultConfig = new ProxyCheckConfig();
            // Caching the default means later reads stop retrying the disk until something is
            // saved.
            _config = defaultConfig;
            return defaultConfig;
        }

        public async Task SaveConfigurationAsync(ProxyCheckConfig config)
        {
            try
            {
                var configPath = GetConfigPath();
                var json = JsonConvert.SerializeObject(config, Formatting.Indented);
                await File.WriteAllTextAsync(configPath, json);
                // The cache is only replaced after the write succeeds; on failure the exception is
                // rethrown so callers see it.
                _config = config;
                _logger($"Saved proxy config: LastProxyDialogDenied = {config.LastProxyDialogDenied}", LogEventLevel.Debug);
            }
            catch (Exception ex)
            {
                _logger($"Failed to save proxy configuration: {ex.Message}", LogEventLevel.Error);
                throw;
            }
        }

        public async Task SetLastProxyDialogDeniedAsync(DateTime deniedTime)
        {
            // When a cached object exists it is changed in place, so the new time is visible to
            // readers even before the save finishes.
            var config = _config ?? await LoadConfigurationAsync();
            config.LastProxyDialogDenied = deniedTime;
            await SaveConfigurationAsync(config);
        }

        public bool ShouldShowProxyDialog(int suppressionHours = 24)
        {
            var lastDenied = LastProxyDialogDenied;
            // MinValue is treated as never denied.
            if (lastDenied == DateTime.MinValue)
                return true; // Never denied

            var timeSinceLastDenial = DateTime.Now - lastDenied;
            var suppressionPeriod = TimeSpan.FromHours(suppressionHours);
            // Local time is compared. With the default 24 hours, a denial 30 hours ago gives 30h
            // >= 24h, so true; a denial 5 hours ago gives false.
            return timeSinceLastDenial >= suppressionPeriod;
        }

        public async Task EnsureConfigFileExistsAsync()
        {
            var configPath = GetConfigPath();
            if (!File.Exists(configPath))
            {
                // An existing cached object is written out as is, otherwise a fresh default.
                var defaultConfig = _config ?? new ProxyCheckConfig();
                await SaveConfigurationAsync(defaultConfig);
            }
        }

        public async Task SetInformedClientAsync(string clientKey)
        {
            // Ensure we have a config object loaded
            var config = _config ?? await LoadConfigurationAsync();
            
            // Initialize dictionary if null
            if (config.InformedClients == null)
                config.InformedClients = new System.Collections.Generic.Dictionary<string, bool>();
            
            // Mark all common browser/client types as informed to prevent repeated messages
            var allBrowserTypes = new[] { "Chrome", "Firefox", "Edge", "MicrosoftWedge", "InternetExplorer", "Safari" };
            
            // A fixed list of names is marked, whatever key is passed in.
            foreach (var browserType in allBrowserTypes)
            {
                // Indexer assignment overwrites existing entries, so repeated calls don't throw on
                // duplicate keys.
                config.InformedClients[browserType] = true;
            }
            
            await SaveConfigurationAsync(config);
        }
    }
}
