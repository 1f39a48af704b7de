using System;
using System.IO;
using System.Net;
using System.Security.Authentication;
using System.Threading.Tasks;
using MeldaLin.Connect.Common;
using MeldaLin.Connect.Common.Utils;
using Newtonsoft.Json;
using Serilog;

namespace NotificationClient.Shared.Services
{
    /// <summary>
    /// Network Mapper API response format based on actual server response
    /// </summary>
    public class NetworkMapperApiResponse
    {
        /// <summary>
        /// Only this property survives the fetch: the response is deserialized into this type and
        /// serialized again, so any other fields in the server reply are dropped from the returned
        /// and cached JSON.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> hosts { get; set; }
    }

    /// <summary>
    /// Service for retrieving network mapper JSON data from the API
    /// </summary>
    public class NetworkMapperService : INetworkMapperService
    {
        private readonly ILogger _logger;
        private const string CacheFileName = "networkmapper_cache.json";
        /// <summary>
        /// The path begins with '/' and is joined to the base URI by plain string concatenation.
        /// </summary>
        private const string NetworkMapperEndpoint = "/enrollments/iothubUrl";

        /// <summary>
        /// Initializes a new instance of the NetworkMapperService class
        /// </summary>
        /// <param name="logger">Logger instance for logging operations</param>
        public NetworkMapperService(ILogger logger)
        {
            // A logger is required because every path, including the cache fallbacks, logs through
            // it.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Retrieves network mapper JSON data from the API endpoint
        /// </summary>
        /// <returns>Async task containing JSON string of network mapper data</returns>
        public async Task<string> GetNetworkMapperJsonAsync()
        {
            try
            {
                _logger.Information("Starting async API call for network mapper data - REFACTORED for truly async operation");

                // Build API URL (synchronous, no network I/O)
                var baseUrl = ApiUris.GetNotificationServerUri();
                var apiUrl = baseUrl + NetworkMapperEndpoint;

                _logger.Information($"Making API call to: {apiUrl}");

                var mapperObject = await RestfulApiHelper.GetAsync<NetworkMapperApiResponse>(apiUrl);
                // The string returned and cached is Newtonsoft's re-serialization of the typed
                // object, not the raw response body.
                var jsonData = JsonConvert.SerializeObject(mapperObject);

                if (!string.IsNullOrEmpty(jsonData))
                {
                    _logger.Information($"API call successful. Retrieved JSON data length: {jsonData.Length}");

                    // Use async file save operation
                    await SaveToCacheAsync(jsonData);

                    return jsonData;
                }
                else
                {
                    _logger.Warning("API call returned empty or null data");
                    // Falls back to the last cached copy. If no usable cache exists, this throws
                    // FileNotFoundException, so callers get an exception rather than null.
                    return await LoadFromCacheAsync();
                }
            }
            catch (WebException ex)
            {
                _logger.Warning($"Network error occurred: {ex.Message}");
                // Network failures are served from the cache. This throws if the cache is missing
                // or empty.
                return await LoadFromCacheAsync();
            }
            catch (Exception ex)
            {
                _logger.Error($"Unexpected error occurred: {ex.Message}");
                // Any other failure, including a failed deserialize, also falls back to the cache.
                // That fallback throws when the cache is unusable.
                return await LoadFromCacheAsync();
            }
        }

        /// <summary>
        /// Synchronous wrapper for backward compatibility
        /// </summary>
        /// <returns>JSON string of network mapper data</returns>
        public string GetNetworkMapperJson()
        {
            // This blocks the calling thread until the request completes. Its fallback and cache
            // rules match the async version, so change both together.
            try
            {
                // Synchronous wrapper - should not be called from UI thread
                _logger.Information("Synchronous API call started - WARNING: This should be refactored to async");

                // Build API URL
                var baseUrl = ApiUris.GetNotificationServerUri();
                var apiUrl = baseUrl + NetworkMapperEndpoint;

                _logger.Information($"Making API call to: {apiUrl}");

                // Direct API call using RestfulApiHelper - synchronous version
                var jsonData = JsonConvert.SerializeObject(
                    RestfulApiHelper.Get<NetworkMapperApiResponse>(apiUrl));
                if (!string.IsNullOrEmpty(jsonData))
                {
                    _logger.Information($"API call successful. Retrieved JSON data length: {jsonData.Length}");

                    // Save successful response to cache for fallback
                    SaveToCache(jsonData);

                    return jsonData;
                }
                else
                {
                    _logger.Warning("API call returned empty or null data");
                    // Same fallback as the async path. This throws FileNotFoundException when
                    // there is no usable cache.
                    return LoadFromCache();
                }
            }
            catch (WebException ex)
            {
                _logger.Warning($"Network error occurred: {ex.Message}");
                return LoadFromCache();
            }
            catch (Exception ex)
            {
                _logger.Error($"Unexpected error occurred: {ex.Message}");
                return LoadFromCache();
            }
        }

        /// <summary>
        /// Loads cached network mapper data from file (async version)
        /// </summary>
        /// <returns>Async task containing cached JSON string</returns>
        /// <exception cref="FileNotFoundException">Thrown when no cached data is available</exception>
        private async Task<string> LoadFromCacheAsync()
        {
            try
            {
                var cachePath = GetCacheFilePath();
                if (File.Exists(cachePath))
                {
                    var cachedData = await File.ReadAllTextAsync(cachePath);
                    if (!string.IsNullOrEmpty(cachedData))
                    {
                        _logger.Information($"Loaded network mapper data from cache. Length: {cachedData.Length}");
                        return cachedData;
                    }
                }

                // An empty cache file is treated the same as a missing one.
                throw new FileNotFoundException("No cached data available");
            }
            catch (Exception ex)
            {
                _logger.Error($"Error loading cache: {ex.Message}");
                // The error is logged and then rethrown with its original stack. Both the
                // missing-cache case and read errors such as access denied reach the caller.
                throw;
            }
        }

        /// <summary>
        /// Loads cached network mapper data from file (sync version for backward compatibility)
        /// </summary>
        /// <returns>Cached JSON string</returns>
        /// <exception cref="FileNotFoundException">Thrown when no cached data is available</exception>
        private string LoadFromCache()
        {
            try
            {
                var cachePath = GetCacheFilePath();
                if (File.Exists(cachePath))
                {
                    var cachedData = File.ReadAllText(cachePath);
                    if (!string.IsNullOrEmpty(cachedData))
                    {
                        _logger.Information($"Loaded network mapper data from cache. Length: {cachedData.Length}");
                        return cachedData;
                    }
                }

                throw new FileNotFoundException("No cached data available");
            }
            catch (Exception ex)
            {
                _logger.Error($"Error loading cache: {ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// Saves JSON data to cache file (async version)
        /// </summary>
        /// <param name="jsonData">JSON data to cache</param>
        private async Task SaveToCacheAsync(string jsonData)
        {
            try
            {
                var cachePath = GetCacheFilePath();
                var directory = Path.GetDirectoryName(cachePath);

                // Ensure directory exists
                if (!Directory.Exists(directory))
                {
                    // CreateDirectory also creates missing parent folders. WriteAllTextAsync would
                    // fail if the folder did not exist.
                    Directory.CreateDirectory(directory);
                }

                // Overwrites the previous cache on every successful fetch, so the cache always
                // holds the latest response.
                await File.WriteAllTextAsync(cachePath, jsonData);
                _logger.Information("Network mapper data saved to cache");
            }
            catch (Exception ex)
            {
                // Save failures are swallowed, so a fetched result is still returned even when the
                // cache cannot be written.
                _logger.Warning($"Error saving to cache: {ex.Message}");
                // Don't throw exception - caching failure shouldn't break the main functionality
            }
        }

        /// <summary>
        /// Saves JSON data to cache file (sync version for backward compatibility)
        /// </summary>
        /// <param name="jsonData">JSON data to cache</param>
        private void SaveToCache(string jsonData)
        {
            try
            {
                var cachePath = GetCacheFilePath();
                var directory = Path.GetDirectoryName(cachePath);

                // Ensure directory exists
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                File.WriteAllText(cachePath, jsonData);
                _logger.Information("Network mapper data saved to cache");
            }
            catch (Exception ex)
            {
                // As in the async version, a cache write failure does not hide a successful fetch.
                _logger.Warning($"Error saving to cache: {ex.Message}");
                // Don't throw exception - caching failure shouldn't break the main functionality
            }
        }

        /// <summary>
        /// Gets the full path to the cache file
        /// </summary>
        /// <returns>Full path to cache file</returns>
        private string GetCacheFilePath()
        {
            // Cache folder lives under the common application data directory
            var connectRootDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // A non-empty MELDALIN_CONNECT_CONFIG value is used as the cache folder itself. When
            // it is unset or empty, the folder is built under CommonApplicationData.
            var meldaLinDir = Environment.GetEnvironmentVariable("MELDALIN_CONNECT_CONFIG") is { Length: > 0 } configFolder ? configFolder : Path.Combine(connectRootDir, MeldaLin.Constants.MELDALIN, MeldaLin.Constants.ConnectAgent, MeldaLin.Constants.CacheFolder);
            return Path.Combine(meldaLinDir, CacheFileName);
        }
    }
}
