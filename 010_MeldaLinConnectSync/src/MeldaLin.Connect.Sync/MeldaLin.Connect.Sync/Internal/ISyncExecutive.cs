/*
 * Contract for queueing and uploading files. It exposes exclusions, metadata and retry settings,
 * plus two timeouts that can be set directly or reloaded from IConfiguration. It also covers
 * reloading metadata, adding files to the queue by filename with a folder policy and a reason,
 * removing them by filename, a cancellable upload pass, and starting and stopping.
 */
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MeldaLin.Connect.Sync
{
   public interface ISyncExecutive
    {
        ISyncExclusionList Exclude { get; }
        IDictionary<string, string> Metadata { get; }
        int RetryLimit { get; }
        int RetryDelay { get; }

        int MaximumExecutionTime { get; set; }
        void ReloadMaximumExecutionTime(IConfiguration configuration);

        int SyncQueueTimeout { get; set; }
        void ReloadSyncQueueTimeout(IConfiguration configuration);

        void ReloadMetadataFromInstrumentConfig(IConfiguration configuration);
        Task AddToSyncQueueAsync(string filename, string folder, ISyncFolderPolicy policy , AddToQueueReason addingReason);
        Task RemoveAsync(string filename);
        Task UploadFilesAsync(System.Threading.CancellationToken cancellationToken);
        Task StopAsync();
        Task StartAsync();
    }
}
