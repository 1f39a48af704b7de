/*
 * Persists the proxy check configuration asynchronously, records when the proxy dialog was last
 * denied, and uses that time to decide whether to show the dialog again.
 */
using NotificationClient.ApiModels;
using System;
using System.Threading.Tasks;

namespace NotificationClient.Services
{
    public interface IProxyConfigurationManager
    {
        Task<ProxyCheckConfig> LoadConfigurationAsync();
        Task SaveConfigurationAsync(ProxyCheckConfig config);
        DateTime LastProxyDialogDenied { get; } 
        Task SetLastProxyDialogDeniedAsync(DateTime deniedTime);

        /// <summary>
        /// The suppression window defaults to 24 hours.
        /// </summary>
        bool ShouldShowProxyDialog(int suppressionHours = 24);
        Task EnsureConfigFileExistsAsync();
        Task SetInformedClientAsync(string clientKey);
    }
}
