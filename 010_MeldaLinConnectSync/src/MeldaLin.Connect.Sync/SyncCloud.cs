/*
 * Uploads a local file or a stream to a blob addressed by a full URI, then sets the blob's access
 * tier. Both overloads share PrepareForBlobUpload, which builds the block blob with its content
 * type and metadata, the request options with an optional time limit, and the resolved tier. The
 * tier is set in a second call after the upload finishes. If that second call fails, the content
 * is already stored.
 */
using Microsoft.Azure.Storage.Blob;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Azure.Storage;

namespace MeldaLin.Connect.Sync
{
    public class SyncCloud : ISyncCloud
    {
        private readonly ILogger _logger;

        public SyncCloud(ILogger logger)
        {
            // A logger is required because tier parsing reports bad configuration values through
            // it.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public async Task UploadFileAsync(string storageAccessTier, string source, string mimeType, IDictionary<string, string> metadata, Uri uri, int maximumExecutionTime, CancellationToken cancellationToken)
        {
            _logger.LogInformation("UploadFileAsync -  PrepareForBlobUpload.");
            PrepareForBlobUpload(storageAccessTier, mimeType, metadata, uri, maximumExecutionTime, out var blob, out var accessCondition, out var requestOptions, out var operationContext, out var accessTier);

            _logger.LogInformation("UploadFileAsync -  UploadFromFileAsync.");
            // Here the source is a path to a local file.
            await blob.UploadFromFileAsync(source, accessCondition, requestOptions, operationContext, cancellationToken).ConfigureAwait(false);

            _logger.LogInformation("UploadFileAsync -  SetStandardBlobTierAsync.");
            // The tier can only be set once the upload has created the blob, so this call must
            // stay after the upload.
            await blob.SetStandardBlobTierAsync(accessTier, cancellationToken).ConfigureAwait(false);

            _logger.LogInformation("UploadFileAsync -  [DONE].");
        }

        public async Task UploadFileAsync(string storageAccessTier, Stream source, string mimeType, IDictionary<string, string> metadata, Uri uri, int maximumExecutionTime, CancellationToken cancellationToken)
        {
            _logger.LogInformation("UploadFileAsync -  PrepareForBlobUpload.");
            PrepareForBlobUpload(storageAccessTier, mimeType, metadata, uri, maximumExecutionTime, out var blob, out var accessCondition, out var requestOptions, out var operationContext, out var accessTier);

            _logger.LogInformation("UploadFileAsync -  UploadFromFileAsync.");
            // Same steps as the file overload, but the content is read from a stream supplied by
            // the caller.
            await blob.UploadFromStreamAsync(source, accessCondition, requestOptions, operationContext, cancellationToken).ConfigureAwait(false);

            _logger.LogInformation("UploadFileAsync -  SetStandardBlobTierAsync.");
            await blob.SetStandardBlobTierAsync(accessTier, cancellationToken).ConfigureAwait(false);

            _logger.LogInformation("UploadFileAsync -  [DONE].");
        }

        private void PrepareForBlobUpload(string storageAccessTier, string mimeType, IDictionary<string, string> metadata, Uri uri, int maximumExecutionTime, out CloudBlockBlob blob, out AccessCondition accessCondition, out BlobRequestOptions requestOptions, out OperationContext operationContext, out StandardBlobTier accessTier)
        {
            // The blob is built from the URI alone, so any credential it needs, such as a SAS
            // token, must be in the URI's query.
            blob = new CloudBlockBlob(uri);
            blob.Properties.ContentType = mimeType;

            if (metadata != null)
            {
                foreach (var (key, value) in metadata)
                {
                    // Entries with a blank key or value are dropped; for example {"a":"", " ":"x",
                    // "b":"1"} stores only b=1.
                    if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(value))
                    {
                        blob.Metadata[key] = value;
                    }
                }
            }

            // An empty condition means no ETag or lease check is made, so an existing blob at the
            // URI is overwritten.
            accessCondition = AccessCondition.GenerateEmptyCondition();
            requestOptions = new BlobRequestOptions();
            // Zero or a negative value leaves the client's default time limit in place; 120 gives
            // a limit of two minutes.
            if (maximumExecutionTime > 0)
            {
                requestOptions.MaximumExecutionTime = TimeSpan.FromSeconds(maximumExecutionTime);
            }
            operationContext = new OperationContext();
            accessTier = GetAccessTier(storageAccessTier);
        }

        /// <summary>
        /// Maps a tier name to a blob tier without regard to case, so "HOT" becomes Hot; a null or
        /// blank name yields Cool, and an unknown name such as "premium" is logged as an error and
        /// also yields Cool.
        /// </summary>
        private StandardBlobTier GetAccessTier(string storageAccessTier)
        {
            StandardBlobTier result = StandardBlobTier.Cool;
            if (string.IsNullOrWhiteSpace(storageAccessTier))
            {
                return result;
            }

            switch (storageAccessTier.ToLowerInvariant())
            {
                case "cool":
                    return StandardBlobTier.Cool;

                case "hot":
                    return StandardBlobTier.Hot;

                case "archive":
                    return StandardBlobTier.Archive;

                default:
                    _logger.LogError($"Unexpected access tier '{storageAccessTier}' is set in user's configure file.");
                    return result;
            }
        }
    }
}
