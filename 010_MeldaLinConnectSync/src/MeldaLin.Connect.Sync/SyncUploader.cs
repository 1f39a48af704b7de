/*
 * Uploads files and streams to cloud storage through per-file upload tokens, and can also upload
 * every file in the application log directory. UploadAsync checks its arguments and the instrument
 * configuration, then asks the broker in RequestTokenAsync for a token whose response body becomes
 * the upload URI. Next it uploads a zip, a stream or a file path through the cloud abstraction.
 * After a successful upload it clears any recorded upload-error flags in the status file.
 * UploadAppLogsAsync calls UploadAsync once per log file. On an IOException with one specific
 * HResult, RemoveAppLogHandleError retries the upload from a temporary copy.
 */
using MeldaLin.Connect.Common;
using MeldaLin.Connect.Common.Monitoring;
using MeldaLin.Connect.Common.StatusFile;
using MeldaLin.Connect.Sync.Model;
using HeyRed.Mime;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System.Configuration;
using System.Net;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;

namespace MeldaLin.Connect.Sync
{
    public class SyncUploader : ISyncUploader
    {
        /// <summary>
        /// Storage access tier passed to the cloud for application log uploads.
        /// </summary>
        private const string ImportantFileContainerName = "Cool";
        /// <summary>
        /// Policy prefix (file category) sent with the token request for application logs.
        /// </summary>
        private const string ApplicationLogsDir = @"pulledLogs";
        private readonly ILogger logger;
        private readonly ISyncCloud cloud;
        private readonly ISyncZipper zipper;
        private readonly ISystemStatusCollector? systemStatusCollector;
        private readonly IMonitoringStatusReporterProvider? monitoringStatusReporterProvider;
        /// <summary>
        /// Not readonly so ReloadConfiguration can swap it; later token requests read the new
        /// store's values.
        /// </summary>
        private IInstrumentConfigStore configStore;

        /// <summary>
        /// The logger, config store, cloud and zipper are required. The status collector and
        /// reporter provider may be null, and only the monitoring report after clearing an app-log
        /// error uses them.
        /// </summary>
        public SyncUploader(ILogger logger, IInstrumentConfigStore configStore, ISyncCloud cloud, ISyncZipper zipper, ISystemStatusCollector? systemStatusCollector = null, IMonitoringStatusReporterProvider? monitoringStatusReporterProvider = null)
        {
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.configStore = configStore ?? throw new ArgumentNullException(nameof(configStore));
            this.cloud = cloud ?? throw new ArgumentNullException(nameof(cloud));
            this.zipper = zipper ?? throw new ArgumentNullException(nameof(zipper));
            this.systemStatusCollector = systemStatusCollector;
            this.monitoringStatusReporterProvider = monitoringStatusReporterProvider;
        }

        /// <summary>
        /// Clears the files-upload error flag in the status file; the source argument is not used.
        /// </summary>
        private static async Task RemoveImportantFileUploadError(string source)
        {
            StatusFileUtils.RemoveFilesUploadErrorAsync();
        }

        /// <summary>
        /// Rejects null and leaves the current store in place.
        /// </summary>
        public void ReloadConfiguration(IInstrumentConfigStore configStore)
        {
            this.configStore = configStore ?? throw new ArgumentNullException(nameof(configStore));
        }

        /// <summary>
        /// The order matters: arguments and configuration are checked before any network call, the
        /// token is requested before uploading, and error flags are cleared only after the upload
        /// call returns. Any exception from the token request or the upload propagates and leaves
        /// the flags set.
        /// </summary>
        public async Task UploadAsync(string storageAccessTier, string prefixInPolicy, string source, string content, Stream sourceStream, string destination, long size, IDictionary<string, string>? metadata = null, bool shouldZip = false, int maximumExecutionTime = 0, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(source)) throw new ArgumentNullException(nameof(source));
            if (string.IsNullOrEmpty(destination)) throw new ArgumentNullException(nameof(destination));

            // A destination containing ".." is refused before it can reach the token request's
            // file name.
            if (destination.Contains("..", StringComparison.Ordinal)) throw new HttpRequestException(nameof(destination));

            if (!configStore.IsValid)
            {
                // Records the corrupted-configuration error in the status file before throwing, so
                // the failure is visible outside this call.
                StatusFileUtils.AddInstrumentConfigCorruptedErrorAsync();
                logger.LogDebug("The instrument configuration is invalid.");
                throw new ConfigurationErrorsException("The instrument configuration has empty field.");
            }

            // When zipping, the token is requested for the zipped name, so "report.txt" becomes
            // "report.txt.zip". The OK response body is used as-is as the upload URI, and a
            // non-URI body makes the Uri constructor throw.
            var token = (await RequestTokenAsync(prefixInPolicy, shouldZip ? $"{destination}.zip" : destination, cancellationToken).ConfigureAwait(false));
            var uploadUri = new Uri(token);
            using var timer = new Stopwatch();

            // The MIME type is looked up from the source name's extension, and that value is
            // passed on all three upload paths.
            var contentType = MimeTypesMap.GetMimeType(source);
            logger.LogDebug("Set content type : {0}", contentType);

            // Prepare metadata
            if (metadata is not null && metadata.Count > 0)
            {
                logger.LogDebug("Adding metadata...");
                // Only entries with a non-blank key and value are logged; the full dictionary goes
                // to the cloud unchanged.
                foreach (var (key, value) in metadata)
                {
                    if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(value)) logger.LogDebug("  {0} = {1}", key, value);
                }
            }

            if (shouldZip)
            {
                logger.LogInformation("UploadAsync - shouldZip");

                // The entry name inside the archive is content, or source when content is null.
                var fileNameInZip = content ?? source;

                // The archive is built in memory, so the whole zipped payload is held in memory
                // during the upload.
                using var zipStream = new MemoryStream();
                if (sourceStream is not null)
                {
                    // A supplied stream takes precedence; without one the zipper reads from a file
                    // instead.
                    zipper.CreateZipArchiveFromStream(zipStream, fileNameInZip, sourceStream);
                }
                else zipper.CreateZipArchiveFromFile(zipStream, fileNameInZip);

                logger.LogInformation("UploadAsync - cloud.UploadFileAsync");
                await cloud.UploadFileAsync(storageAccessTier, zipStream, contentType, metadata, uploadUri, maximumExecutionTime, cancellationToken).ConfigureAwait(false);
            } 
            else if (sourceStream is not null)
            {
                logger.LogInformation("UploadAsync - cloud.UploadFileAsync");
                await cloud.UploadFileAsync(storageAccessTier, sourceStream, contentType, metadata, uploadUri, maximumExecutionTime, cancellationToken).ConfigureAwait(false);
            } 
            else
            {
                logger.LogInformation("UploadAsync - cloud.UploadFileAsync");
                // Without a stream or zipping, a path is uploaded: content if not null, otherwise
                // source.
                await cloud.UploadFileAsync(storageAccessTier, content ?? source, contentType, metadata, uploadUri, maximumExecutionTime, cancellationToken).ConfigureAwait(false);
            }

            if (StatusFileUtils.HasAppLogsUploadError)
            {
                logger.LogInformation("UploadAsync - HasAppLogsUploadError");
                // Only clears the app-log error when this source is an application log, as checked
                // inside the method.
                await RemoveAppLogsUploadErrorAsync(source).ConfigureAwait(false);
                logger.LogInformation("UploadAsync - HasAppLogsUploadError： RemoveAppLogsUploadErrorAsync");
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                if (StatusFileUtils.HasFilesUploadError)
                {
                    logger.LogInformation("UploadAsync - HasFilesUploadError");
                    await RemoveImportantFileUploadError(source).ConfigureAwait(false);
                    logger.LogInformation("UploadAsync - HasFilesUploadError： RemoveFilesUploadErrorAsync");
                }
            }

            var elapsed = timer.Elapsed;
            // Sizes are reported in KiB and throughput as size*1000/ms/1024; for example 2048
            // bytes over 500 ms logs 2.0 kb and 4.0 kb/s.
            logger.LogInformation("File uploaded : {0} ({1:F1} ms, {2:F1} kb, {3:F1} kb/s).", source, elapsed.TotalMilliseconds, size / 1024d, size * 1000d / elapsed.TotalMilliseconds / 1024d);
        }

        /// <summary>
        /// Posts the JSON-serialized identity fields from the config store, plus the file name and
        /// category, to the broker URL. It returns the response body on 200 OK and throws on every
        /// other status.
        /// </summary>
        private async Task<string> RequestTokenAsync(string prefixInPolicy, string fileName, CancellationToken cancellationToken)
        {
            logger.LogDebug("Request upload token : {0}", fileName);

            using var timer = new Stopwatch();

            var tokenRequest = new RequestTokenRequest()
            {
                OblerelConnectId = configStore.OblerelConnectId,
                TenantId = configStore.TenantId,
                PrimaryConnString = configStore.PrimaryConnString,
                FileName = fileName,
                ProductName = configStore.ProductName,
                FileCategory = prefixInPolicy
            };

            // Build target URL
            var requestUri = new Uri(configStore.BrokerUrl);

            // The request message is disposed when the method exits.
            using var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, requestUri)
            {
                Content = new StringContent(JsonConvert.SerializeObject(tokenRequest))
            };

            httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            var httpClient = new HttpClient();
            var result = await httpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
            var responseMsg = await result.Content.ReadAsStringAsync().ConfigureAwait(false);

            // The full message including the response body is used only for exceptions; the debug
            // log carries just the status code.
            var resultString = $"There result for requesting token: {result.StatusCode}, {responseMsg}.";
            logger.LogDebug($"There result for requesting token: {result.StatusCode}.");
            switch (result.StatusCode)
            {
                case HttpStatusCode.OK:

                    logger.LogDebug("  Request token took {0} ms.", timer.Elapsed.TotalMilliseconds);
                    return responseMsg;

                case HttpStatusCode.BadRequest:
                    {
                        // A 400 body is parsed for an error code. A known code means the
                        // configured IoT Hub connection string was rejected, so it is reported as
                        // a configuration error rather than an HTTP error.
                        var response = JsonConvert.DeserializeObject<RequestTokenResponse>(responseMsg);

                        // A body that deserializes to null gives a plain HTTP exception carrying
                        // the status and body.
                        if (response is null) throw new HttpRequestException(resultString);
                        else
                        {
                            if (response.ErrorCode == SyncJobConstants.KnownErrorCode)
                            {
                                StatusFileUtils.AddIoTHubConnectionStringInvalidErrorAsync();
                                logger.LogError("The primary IoT Hub connection string from config file is invalid.");

                                throw new ConfigurationErrorsException(resultString);
                            }

                            throw new HttpRequestException(resultString);
                        }
                    }

                default:
                    throw new HttpRequestException(resultString);
            }
        }

        private async Task RemoveAppLogsUploadErrorAsync(string source)
        {
            // Sources that are not application logs leave the app-log error flag untouched.
            if (MeldaLin.Connect.Common.AppLogUtils.IsAppLogs(source))
            {
                StatusFileUtils.RemoveAppLogsUploadErrorAsync();

                try
                {
                    // With no collector, a default status object is reported.
                    var monitoringStatus = systemStatusCollector?.CollectSystemStatus() ?? new();
                    if (monitoringStatusReporterProvider?.Reporter != null)
                    {
                        // The report is waited on synchronously, and any failure is only logged so
                        // that a successful upload is not turned into an error.
                        monitoringStatusReporterProvider.Reporter.ReportMonitoringStatusAsync(monitoringStatus)?.GetAwaiter().GetResult();
                    }
                }
                catch (Exception e)
                {
                    logger.LogError("Report monitoring status failed: {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// A failure to locate or list the log directory is logged and ends the method without
        /// uploading anything.
        /// </summary>
        public async Task UploadAppLogsAsync()
        {
            var logDirectory = string.Empty;
            string[] logs;
            try
            {
                logDirectory = AppLogUtils.GetLogDirectory();
                logs = Directory.GetFiles(logDirectory);
            }
            catch (Exception e)
            {
                // If GetLogDirectory itself threw, logDirectory is still empty in this message.
                logger.LogError(e, $"Failed to get application logs from {logDirectory}.");
                return;
            }

            foreach (var log in logs)
            {
                try
                {
                    var fileName = Path.GetFileName(log);
                    var fileSize = new FileInfo(log).Length;
                    try
                    {
                        // Each log is uploaded under its bare file name as the destination, with
                        // its path as both source and content and no stream, so the cloud reads
                        // the file from disk.
                        await UploadAsync(ImportantFileContainerName, ApplicationLogsDir, log, log, null, fileName, fileSize).ConfigureAwait(false);
                    }
                    catch (IOException e)
                    {
                        // An IOException gets one retry through a temporary copy, and the success
                        // message below is skipped for it.
                        await RemoveAppLogHandleError(e, log, fileName, fileSize).ConfigureAwait(false);
                        continue;
                    }

                    logger.LogInformation($"Application log {fileName} was uploaded to '{ApplicationLogsDir}' directory on Azure storage.");
                }
                catch (Exception e)
                {
                    // Any other failure affects only this file; the loop continues with the next
                    // log.
                    logger.LogError(e, $"Failed to upload application log {log}.");
                }
            }
        }

        /// <summary>
        /// The upload is retried only for that one HResult value; any other IOException is just
        /// logged.
        /// </summary>
        private async Task RemoveAppLogHandleError(IOException e, string sourceFileName, string fileName, long fileSize)
        {
            logger.LogError(e, $"Failed to upload application log {fileName}.");
            if (e.HResult == -2147024864)
            {
                // The copy keeps the same file name in the temp directory, so the destination name
                // and the application-log check stay the same.
                var copyFilePath = Path.Combine(Path.GetTempPath(), fileName);
                // Throws if a file with that name already exists in the temp directory, and
                // UploadAppLogsAsync's per-file catch then logs it.
                File.Copy(sourceFileName, copyFilePath);

                try
                {
                    await UploadAsync(ImportantFileContainerName, ApplicationLogsDir, copyFilePath, copyFilePath, null, fileName, fileSize).ConfigureAwait(false);
                }
                finally
                {
                    // The temporary copy is removed whether or not the retry succeeds.
                    File.Delete(copyFilePath);
                }
                logger.LogInformation($"Application log {fileName} was uploaded to '{ApplicationLogsDir}' directory on Azure storage after copy a new file.");
            }
        }
    }
}
