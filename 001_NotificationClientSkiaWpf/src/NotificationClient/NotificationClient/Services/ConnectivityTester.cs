using System;
using System.Net.Http;
using System.Threading.Tasks;
#if HAS_UNO
using Uno.UI.Dispatching;
using Microsoft.UI.Xaml;
using NotificationClient.UI;
#endif
using MeldaLin.Connect.Common;
using ProxyFramework.Helpers;

namespace NotificationClient.Services
{
    /// <summary>
    /// Service for testing network connectivity to external hosts
    /// </summary>
    public class ConnectivityTester : IConnectivityTester
    {
        private readonly Action<string, LogEventLevel> _logger;

        /// <summary>
        /// Initializes a new instance of the ConnectivityTester class
        /// </summary>
        /// <param name="logger">Optional logger delegate for logging events</param>
        public ConnectivityTester(Action<string, LogEventLevel> logger = null)
        {
            _logger = logger ?? ((msg, level) => { }); // Use no-op if no logger provided
        }

        /// <summary>
        /// Tests basic internet connectivity by attempting connection to specified URI
        /// </summary>
        /// <param name="testUrl">URL to test connectivity against</param>
        /// <param name="timeoutSeconds">Connection timeout in seconds</param>
        /// <returns>True if connection successful, false otherwise</returns>
        public async Task<bool> TestConnectivityAsync(string testUrl, int timeoutSeconds = 30)
        {
            try
            {
                // Use saved proxy configuration for connectivity testing
                using var httpClient = ProxyHelper.CreateHttpClientWithSavedProxy();
                httpClient.Timeout = TimeSpan.FromSeconds(timeoutSeconds);

                var response = await httpClient.GetAsync(testUrl);

                if (response.IsSuccessStatusCode)
                {
                    _logger($"Connectivity test successful for: {testUrl}", LogEventLevel.Information);

#if HAS_UNO
                    // Update last sync text when connectivity is restored
                    // Must use dispatcher to update UI on UI thread
                    try
                    {
                        var app = Application.Current as App;
                        var mainPage = app?.MainPage;

                        if (mainPage != null)
                        {
                            // Dispatch the update to the UI thread
                            mainPage.DispatcherQueue.TryEnqueue(() =>
                            {
                                try
                                {
                                    // Get the ViewModel from DataContext
                                    var viewModel = mainPage.DataContext as MainViewModel;
                                    viewModel?.UpdateLastSyncText();

                                    // Also refresh grid data when connectivity is restored
                                    try
                                    {
                                        mainPage.LoadData();
                                    }
                                    catch (Exception ex)
                                    {
                                        _logger($"Error reloading grid data after connectivity restore: {ex.Message}", LogEventLevel.Warning);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    _logger($"Error refreshing UI after connectivity restore: {ex.Message}", LogEventLevel.Warning);
                                }
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger($"Error accessing MainPage for refresh: {ex.Message}", LogEventLevel.Warning);
                    }
#endif

                    return true;
                }
                else
                {
                    _logger($"Connectivity test failed for {testUrl}. Status: {response.StatusCode}", LogEventLevel.Warning);
                    return false;
                }
            }
            catch (Exception ex)
            {
                _logger($"Connectivity test failed for {testUrl}: {ex.Message}", LogEventLevel.Error);
                return false;
            }
        }
    }
}
