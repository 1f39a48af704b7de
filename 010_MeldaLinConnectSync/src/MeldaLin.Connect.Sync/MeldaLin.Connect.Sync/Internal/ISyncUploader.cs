/*
 * Uploads from a path, a content string or a stream to a destination. Zipping is off by default,
 * maximum time defaults to 0, and ReloadConfiguration takes new settings from an
 * IInstrumentConfigStore.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace MeldaLin.Connect.Sync
{
    public interface ISyncUploader
    {
        void ReloadConfiguration(IInstrumentConfigStore configStore);

        Task UploadAsync(string storageAccessTier, string prefixInPolicy, string source, string content, Stream sourceStream, string destination, long size, IDictionary<string, string> metadata, bool zip = false, int maximumExecutionTime = 0, CancellationToken cancellationToken = default);
        Task UploadAppLogsAsync();
    }
}
