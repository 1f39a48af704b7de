/*
 * Uploads to a target Uri by one of two overloads, one taking a path string and one a Stream. Both
 * also take an access tier, MIME type, metadata, maximum execution time and cancellation token.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace MeldaLin.Connect.Sync
{
    public interface ISyncCloud
    {
        Task UploadFileAsync(string storageAccessTier, string source, string mimeType, IDictionary<string, string> metadata, Uri uri, int maximumExecutionTime, CancellationToken cancellationToken);
        Task UploadFileAsync(string storageAccessTier, Stream source, string mimeType, IDictionary<string, string> metadata, Uri uri, int maximumExecutionTime, CancellationToken cancellationToken);
    }
}
