using MeldaLin.Connect.Collectors.Common;
using MeldaLin.Connect.Collectors.Registries;
using MeldaLin.Connect.Common;
using MeldaLin.Connect.Common.Monitoring;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MeldaLin.Connect.Sync
{
    /// <summary>
    /// Combines reporting, desired-property observation and connection handling; being IDisposable,
    /// the owner must dispose it.
    /// </summary>
    public interface IIoTHubService : IMonitoringStatusReporter, IRegistryReporter, IInfoReporter, IDisposable, IDesiredPropertyChangedObservable
    {
        /// <summary>
        /// Nullable, so null is a third state alongside enabled and disabled, matching the bool?
        /// carried by OnEnableSyncClientUpdated.
        /// </summary>
        bool? EnableSyncClient { get; }

        Task Connect(string connectionString);

        event EventHandler OnAppLogsPulled;    // Application Logs pulled from an instance
        event EventHandler<int?> OnSyncQueueTimeoutChanged;        // Sync queue timeout overriden by value in twin
        event EventHandler<int?> OnMaximumExecutionTimeChanged;        // maximum upload time overriden by value in twin
        event EventHandler OnForceRestart;
        event EventHandler<bool?> OnEnableSyncClientUpdated;	// Sync client can be enabled or disabled by value in twin

        Task SyncWithTwinAsync(string devicePrimaryConnString);
    }
}
