/*
 * Proxy checker that runs checks on a timer or once on demand, handles a failed check, raises a
 * string event when a notification should be shown, and exposes target URL, timeout and running
 * state.
 */
using NotificationClient.ApiModels;
using System;
using System.Threading.Tasks;

namespace NotificationClient.Services
{
    public interface IProxyCheckerService
    {
        event EventHandler<string> NotificationRequested;

        /// <summary>
        /// By default the first check waits one minute and later checks repeat every thirty
        /// minutes.
        /// </summary>
        void StartPeriodicChecking(int initialDelayMinutes = 1, int intervalMinutes = 30);
        void StopPeriodicChecking();
        Task<bool> PerformSingleCheckAsync();
        Task<ProxyCheckResult> HandleProxyFailureAsync();

        string TargetUrl { get; set; }
        public int TimeoutSeconds { get; set; }
        bool IsRunning { get; }
        bool IsCheckInProgress { get; }
    }
}
