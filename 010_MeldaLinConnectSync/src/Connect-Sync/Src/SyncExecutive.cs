/*
 * Keeps an in-memory queue of files waiting to be uploaded through an ISyncUploader and runs a
 * consumer loop that takes each item once it is due. Producers (AddToSyncQueueAsync, RemoveAsync,
 * StopAsync, StartAsync) and the consumer share the queue under one async lock, and the consumer
 * sleeps on a condition variable. It is woken either by a Notify or by a timer armed for the
 * earliest due time. After an upload succeeds, the source file may be deleted and a stored hash
 * may be written so an unchanged file is skipped next time. IO, HTTP and storage failures put the
 * item back with a randomized delay. A watchdog kills the process when the queue grows too large
 * or no upload has started for too long.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MeldaLin.Connect.Common;
using MeldaLin.Connect.Common.Monitoring;
using MeldaLin.Connect.Common.StatusFile;
using Microsoft.Azure.Storage;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using Nito.AsyncEx;

namespace MeldaLin.Connect.Sync
{
    public class SyncExecutive : ISyncExecutive, IQueueStatusCollector, IDisposable
    {
        /// <summary>
        /// A negative limit means unlimited retries, because RetryAsync only gives up when
        /// RetryLimit &gt;= 0.
        /// </summary>
        public const int DefaultRetryLimit = -1;
        public const int DefaultRetryDelay = 500;
        /// <summary>
        /// Caps the growth of the retry delay: retryFailureCount * 1000 ms stops rising at 60
        /// seconds.
        /// </summary>
        public const int MaxRepeatRetryDelay = 60000;
        public const int DefaultSyncQueueMaxCapacity = int.MaxValue;
        /// <summary>
        /// Expressed in seconds: CheckSyncQueueAlive adds it with AddSeconds, so the default is one
        /// day.
        /// </summary>
        public const int DefaultSyncQueueTimeout = 24 * 60 * 60;
        /// <summary>
        /// Forwarded unchanged to the uploader with each upload; the expression is 12 hours counted
        /// in seconds.
        /// </summary>
        public const int DefaultMaximumExecutionTime = 12 * 60 * 60;

        /// <summary>
        /// Compared with IOException.HResult in ProcessUploadAsync to detect a file held open by
        /// another process.
        /// </summary>
        private const int ErrorSharingViolation = unchecked((int)0x80070020);

        /// <summary>
        /// Lower and upper bounds for the trigger delay in CalculateDueTime, so even an empty queue
        /// wakes the consumer every five minutes.
        /// </summary>
        private readonly TimeSpan MinUploadInterval = new TimeSpan(0, 0, 0, 0, 1 /* msec */);
        private readonly TimeSpan MaxUploadInterval = new TimeSpan(0, 5, 0); // 5 minutes
        private readonly TimeSpan MaxDueTime = new TimeSpan(uint.MaxValue - 1);
        private readonly ILogger logger;
        private readonly ISyncUploader uploader;
        private readonly ISystemStatusCollector systemStatusCollector;
        private readonly IMonitoringStatusReporterProvider monitoringStatusReporterProvider;
        /// <summary>
        /// Pending items in insertion order; every read and write goes through monitor, and an item
        /// being uploaded has already been removed from it.
        /// </summary>
        private readonly List<SyncQueueItem> queue;
        /// <summary>
        /// AsyncLock is not reentrant, so methods that take it (such as CollectQueueStatusAsync)
        /// must not be called while it is already held.
        /// </summary>
        private readonly AsyncLock monitor;
        /// <summary>
        /// Bound to monitor: WaitAsync releases the lock while waiting and holds it again when
        /// woken by Notify.
        /// </summary>
        private readonly AsyncConditionVariable notEmpty;
        /// <summary>
        /// Created without a due time; WaitForFileReadyAsync arms it for the earliest due item, and
        /// OnUploadTrigger turns its firing into a Notify.
        /// </summary>
        private readonly Timer trigger;
        private readonly Random random;
        private readonly SyncExclusionList exclude;
        private readonly Dictionary<string, string> metadata;

        private const string StateFolder = "state";
        /// <summary>
        /// Both watchdog limits start at int.MaxValue, which in effect disables CheckSyncQueueAlive
        /// until Configure sets them.
        /// </summary>
        private int syncQueueMaxCapacity = int.MaxValue;
        private int syncQueueTimeout = int.MaxValue;
        /// <summary>
        /// Stays 0 until Configure or ReloadMaximumExecutionTime assigns it.
        /// </summary>
        private int maximumExecutionTime;

        /// <summary>
        /// While set, new items, removals and retries are dropped and the consumer loop returns.
        /// </summary>
        private bool isStopping;
        /// <summary>
        /// Counts HTTP failures since the last successful upload; it both lengthens retry delays
        /// and turns on the shared hold-back in CalculateDueTime(item).
        /// </summary>
        private int retryFailureCount;
        /// <summary>
        /// Due time of the latest HTTP-failure retry; while failures are counted, no item is
        /// scheduled earlier than this.
        /// </summary>
        private DateTime retryLastUpload;
        private int retryLimit;
        private int retryDelay;
        /// <summary>
        /// Set to construction time so the watchdog's timeout is first counted from start-up;
        /// RecordUploadTime advances it before each upload attempt.
        /// </summary>
        private DateTime syncQueueLatestUploadTime = DateTime.Now;

        public SyncExecutive(ILogger logger,
                             ISyncUploader uploader,
                             ISystemStatusCollector systemStatusCollector = null,
                             IMonitoringStatusReporterProvider monitoringStatusReporterProvider = null)
        {
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.uploader = uploader ?? throw new ArgumentNullException(nameof(uploader));
            this.systemStatusCollector = systemStatusCollector;
            this.monitoringStatusReporterProvider = monitoringStatusReporterProvider;
            queue = new List<SyncQueueItem>();
            monitor = new AsyncLock();
            notEmpty = new AsyncConditionVariable(monitor);
            trigger = new Timer(OnUploadTrigger);
            random = new Random();
            exclude = new SyncExclusionList(logger);
            // Baseline metadata copied into every upload; sync_version may be null when there is
            // no entry assembly or version.
            metadata = new Dictionary<string, string>
            {
                ["os_version"] = Environment.OSVersion.VersionString,
                ["clr_version"] = Environment.Version.ToString(),
                ["sync_version"] = Assembly.GetEntryAssembly()?.GetName().Version?.ToString(),
                ["host"] = Environment.MachineName
            };
            // May be null when the registry key or value is missing, or empty when reading the
            // registry throws.
            this.metadata["instanceid"] = GetInstanceId();

            RetryLimit = DefaultRetryLimit;
            RetryDelay = DefaultRetryDelay;
        }

        ~SyncExecutive()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public ISyncExclusionList Exclude => exclude;

        public IDictionary<string, string> Metadata => metadata;

        public int RetryLimit
        {
            get => retryLimit;
            set => retryLimit = value;
        }

        public int RetryDelay
        {
            get => retryDelay;
            set => retryDelay = value;
        }

        public int SyncQueueMaxCapacity
        {
            get => syncQueueMaxCapacity;
            set => syncQueueMaxCapacity = value;
        }

        public int SyncQueueTimeout
        {
            get => syncQueueTimeout;
            set => syncQueueTimeout = value;
        }

        public int MaximumExecutionTime
        {
            get => maximumExecutionTime;
            set => maximumExecutionTime = value;
        }

        public async Task<string> CollectQueueStatusAsync()
        {
            using (await monitor.LockAsync().ConfigureAwait(false))
            {
                return $"Count: {queue.Count}";
            }
        }

        /// <summary>
        /// Files outside the watch folder or excluded by the global or per-policy lists are ignored
        /// before the lock is taken. A file already queued is merged rather than duplicated. This
        /// merge path does not Notify, so an earlier due time is seen only when the timer or
        /// another Notify wakes the consumer.
        /// </summary>
        public async Task AddToSyncQueueAsync(string filename, string folder, ISyncFolderPolicy policy, AddToQueueReason addingReason)
        {
            var now = DateTime.Now;

            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentNullException(nameof(filename));
            }

            if (string.IsNullOrEmpty(folder))
            {
                throw new ArgumentNullException(nameof(folder));
            }

            if (policy == null)
            {
                throw new ArgumentNullException(nameof(policy));
            }

            // The prefix check is case-insensitive, so C:\Data\x.log is accepted for a watch
            // folder C:\data.
            folder = CommonUtils.NormalizeFolder(folder);
            if (!filename.StartsWith(folder, true, CultureInfo.CurrentCulture))
            {
                logger.LogWarning("Ignore file outside watch folder : {0} ({1})", filename, folder);
                return;
            }

            if (Exclude.IsExcluded(filename) || policy.Exclude.IsExcluded(filename))
            {
                logger.LogDebug("Ignore excluded file : {0}", filename);
                return;
            }

            // isStopping is checked only under the lock, so nothing is queued once StopAsync has
            // returned.
            using (await monitor.LockAsync().ConfigureAwait(false))
            {
                if (isStopping)
                {
                    logger.LogDebug("Ignore file due to stop : {0}", filename);
                    return;
                }

                var item = queue.Find(i => i.Matches(filename));
                if (item != null)
                {
                    item.AddReason(addingReason);
                    item.SetTime(now);
                    // Only a content change makes the merged item due now; other reasons keep its
                    // existing due time.
                    if (addingReason == AddToQueueReason.FileIsChanged)
                    {
                        item.SetDueTime(now);
                    }

                    // After an HTTP failure this can push the due time back to retryLastUpload,
                    // even one that was just set to now.
                    CalculateDueTime(item);

                    return;
                }

                item = new SyncQueueItem(filename, folder, policy, now, addingReason);
                CalculateDueTime(item);

                queue.Add(item);
                logger.LogInformation("Add file for upload : {0} ({1})", filename, queue.Count);
                // Runs under the lock and may kill the process if this addition exceeds
                // SyncQueueMaxCapacity or the queue has waited past its timeout.
                CheckSyncQueueAlive(queue);

                logger.LogInformation($"before notEmpty trigger.");
                // Wakes a consumer blocked in WaitForFileReadyAsync so it rescans for due items.
                notEmpty.Notify();
                logger.LogInformation($"after notEmpty trigger.");
            }
        }

        public async Task RemoveAsync(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentNullException(nameof(filename));
            }

            using (await monitor.LockAsync().ConfigureAwait(false))
            {
                if (isStopping)
                {
                    logger.LogDebug("Ignore delete due to stop : {0}", filename);
                    return;
                }

                // Only the first match is removed. An item already taken by GetNextUploadFileAsync
                // is no longer in the list, so its in-flight upload is not cancelled.
                var index = queue.FindIndex(i => i.Matches(filename));
                if (index >= 0)
                {
                    queue.RemoveAt(index);
                    logger.LogInformation("Remove file from upload queue : {0} ({1})", filename, queue.Count);
                }
            }
        }

        /// <summary>
        /// Runs until the queue returns null on stop or the token is cancelled. A configuration
        /// error ends the loop by rethrowing, and any other exception is logged and the loop
        /// continues with the next item.
        /// </summary>
        public async Task UploadFilesAsync(CancellationToken cancellationToken)
        {
            while (true)
            {
                try
                {
                    logger.LogInformation("UploadFilesAsync GetNextUploadFileAsync");
                    var item = await GetNextUploadFileAsync(cancellationToken).ConfigureAwait(false);
                    // isStopping is also read here outside the lock, so a stop requested during
                    // the fetch still ends the loop.
                    if (item == null || isStopping)
                    {
                        logger.LogDebug("Upload terminated due to stop");
                        break;
                    }

                    logger.LogInformation("UploadFilesAsync UploadFileAsync: {0}", item.File);
                    await ProcessUploadAsync(item, cancellationToken).ConfigureAwait(false);
                }
                catch (ConfigurationErrorsException e)
                {
                    // Rethrown so the caller sees a configuration problem instead of the loop
                    // repeating the same failure.
                    logger.LogError(e, "Configuration error occurred and stop the uploading jobs.");
                    throw;
                }
                catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                {
                    logger.LogDebug("Upload terminated due to cancellation");
                    break;
                }
                catch (Exception e)
                {
                    // Swallowed so one bad item does not end the consumer loop.
                    logger.LogError(e, "Unexpected error during upload");
                }
            }
        }

        public void ReloadMetadataFromInstrumentConfig(IConfiguration configuration)
        {
            var keys = new string[] {
                "OblerelConnectId",
                "SerialNumber",
                "Product",
            };
            foreach (var key in keys)
            {
                // A missing key falls back to the literal ~Undefined~ before expansion; only a
                // non-empty expanded value overwrites the metadata entry.
                var value = CommonUtils.ExpandVariables(configuration.GetValue<string>(key, "~Undefined~"));
                if (!string.IsNullOrEmpty(value))
                {
                    metadata[key] = value;
                }
            }
        }

        /// <summary>
        /// Null configuration leaves every setting unchanged. Otherwise each setting is reset, and
        /// keys absent from configuration go back to their defaults, not to their previous values.
        /// </summary>
        public SyncExecutive Configure(IConfiguration configuration)
        {
            if (configuration == null)
            {
                return this;
            }

            RetryLimit = configuration.GetValue("RetryLimit", DefaultRetryLimit);
            RetryDelay = configuration.GetValue("RetryDelay", DefaultRetryDelay);
            SyncQueueMaxCapacity = configuration.GetValue("SyncQueueMaxCapacity", DefaultSyncQueueMaxCapacity);
            ReloadSyncQueueTimeout(configuration);
            ReloadMaximumExecutionTime(configuration);

            exclude.Configure(configuration.GetSection("Exclude"));

            // Initialize metadata after initializing exclusion list.
            ReloadMetadataFromInstrumentConfig(configuration);
            // Entries from the Metadata section run after the instrument keys, so a same-named key
            // here overwrites them and the built-in values; entries with an empty key or an empty
            // expanded value are skipped.
            foreach (var (key, value) in configuration.GetSection("Metadata").AsEnumerable(true))
            {
                var metadatakey = key;

                var expanded = CommonUtils.ExpandVariables(value);
                if (!string.IsNullOrEmpty(metadatakey) && !string.IsNullOrEmpty(expanded))
                {
                    metadata[metadatakey] = expanded;
                }
            }

            return this;
        }

        public void ReloadSyncQueueTimeout(IConfiguration configuration)
        {
            SyncQueueTimeout = configuration.GetValue("SyncQueueTimeout", DefaultSyncQueueTimeout);
        }

        public void ReloadMaximumExecutionTime(IConfiguration configuration)
        {
            MaximumExecutionTime = configuration.GetValue("MaximumExecutionTime", DefaultMaximumExecutionTime);
        }

        /// <summary>
        /// Notify wakes a waiting consumer so it sees the flag and returns null, which ends
        /// UploadFilesAsync.
        /// </summary>
        public async Task StopAsync()
        {
            using (await monitor.LockAsync().ConfigureAwait(false))
            {
                isStopping = true;
                notEmpty.Notify();
            }
        }

        /// <summary>
        /// Clearing the flag does not restart a loop that has already returned; UploadFilesAsync
        /// has to be called again.
        /// </summary>
        public async Task StartAsync()
        {
            using (await monitor.LockAsync().ConfigureAwait(false))
            {
                isStopping = false;
                notEmpty.Notify();
            }
        }

        /// <summary>
        /// Only the timer is released; the finalizer passes false, so it releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                trigger?.Dispose();
            }
        }

        /// <summary>
        /// Builds the remote name from three parts: the file's folder relative to the watch folder
        /// (unless the policy flattens), then the hash or the original base name, then the original
        /// extension. With a normalized watch folder C:\w\ and file C:\w\sub\a.txt, this gives
        /// sub/a.txt.
        /// </summary>
        private static string GetMetadataFilename(SyncQueueItem fileData, string uploadFile, ref Stream uploadedStream, string uploaded)
        {
            var filename = new StringBuilder();
            if (!fileData.Policy.Flatten)
            {
                var folder = CommonUtils.NormalizeFolder(Path.GetDirectoryName(fileData.File));
                // Assumes fileData.File lies under fileData.Folder, which AddToSyncQueueAsync
                // checks before queuing.
                var index = fileData.Folder.Length;
                filename.Append(folder.Substring(index));
            }

            if (fileData.Policy.RenameFilesWithHash)
            {
                // Reuses the hash that CheckHash already computed, so the file is not read twice.
                if (!string.IsNullOrEmpty(uploaded))
                {
                    filename.Append(uploaded);
                }
                else
                {
                    // When hashing opens the file here, the stream is handed back through
                    // uploadedStream so the uploader reads the same exclusive handle.
                    filename.Append(GetHash(uploadFile ?? fileData.File, ref uploadedStream));
                }
            }
            else
            {
                filename.Append(Path.GetFileNameWithoutExtension(fileData.File));
            }

            filename.Append(Path.GetExtension(fileData.File));

            // Remote names always use '/', whatever the local separator is.
            return filename.ToString().Replace(Path.DirectorySeparatorChar, '/');
        }

        /// <summary>
        /// Opens the file only if the caller has no stream yet, with FileShare.None. Another writer
        /// therefore raises an IOException that ProcessUploadAsync handles as a sharing violation.
        /// </summary>
        private static string GetHash(string filename, ref Stream fileStream)
        {
            if (fileStream == null)
            {
                fileStream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.None);
            }
            var hash = CommonUtils.HashStream(fileStream);
            // Rewinds so the uploader reads the stream from the start after hashing has consumed
            // it.
            fileStream.Position = 0;
            return hash;
        }

        /// <summary>
        /// Returns a path under the state folder beside the application base directory, creating
        /// that folder on first use.
        /// </summary>
        private static string GetStateFile(string filename)
        {
            var directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory ?? throw new InvalidOperationException(), StateFolder);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            return Path.Combine(directory, filename);
        }

        /// <summary>
        /// A relative hash folder is placed under the state folder. The file's directory path,
        /// without its root, is mirrored below it. For hash folder hashes and file
        /// D:\logs\run\a.log, the record is &lt;base&gt;\state\hashes\logs\run\a.log.SHA256.
        /// </summary>
        private static bool CheckHash(string uploadHashFolder, string filename, ref Stream uploadedStream, out string uploadHashFile, out string uploadHash)
        {
            var folder = uploadHashFolder;
            if (!Path.IsPathRooted(uploadHashFolder))
            {
                folder = GetStateFile(uploadHashFolder);
            }

            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            var filedir = Path.GetDirectoryName(filename);
            // Dropping the root lets files on different drives map into one hash tree.
            var relpath = Path.GetRelativePath(Path.GetPathRoot(filedir) ?? throw new InvalidOperationException(), filedir ?? throw new InvalidOperationException());
            var target = Path.Combine(folder, relpath);
            if (!Directory.Exists(target))
            {
                Directory.CreateDirectory(target);
            }

            var hashName = Path.GetFileName(filename) + ".SHA256";
            uploadHashFile = Path.Combine(target, hashName);
            // The hash and record path are returned even when there is no match, so
            // UploadFileAsync can write the record after a successful upload.
            uploadHash = GetHash(filename, ref uploadedStream);

            if (File.Exists(uploadHashFile))
            {
                var saveHash = File.ReadAllText(uploadHashFile);
                if (!string.IsNullOrEmpty(saveHash))
                {
                    // A match needs an existing, non-empty record equal to the current hash,
                    // ignoring case; a missing or empty record means the file is uploaded.
                    return string.Equals(saveHash, uploadHash, StringComparison.OrdinalIgnoreCase);
                }
            }

            return false;
        }

        /// <summary>
        /// Diagnostic dump of every queued item; any failure while formatting is logged at debug
        /// level and ignored.
        /// </summary>
        private static void LogItemsQueueInformation(ILogger logger, IList<SyncQueueItem> queue)
        {
            try
            {
                logger.LogInformation("LogItemsQueueInformation: [{0}] ({1})", DateTime.Now, queue.Count);
                var logMessage = new StringBuilder();
                foreach (var item in queue)
                {
                    logMessage.AppendFormat("File: {0}, Folder: {1}, AddingReason: {2}, Time: [{3}][{4}][{5}], Retry: {6}, {7};",
                                            item.File,
                                            item.Folder,
                                            item.AddingReason,
                                            item.AddedTime,
                                            item.Time,
                                            item.DueTime,
                                            item.RetryCount,
                                            item.Error);
                    logMessage.AppendLine();
                }

                logger.LogInformation("Queue items: {0}", logMessage.ToString());
            }
            catch (Exception e)
            {
                logger.LogDebug("LogItemsQueueInformation error: {0}", e.Message);
            }
        }

        /// <summary>
        /// Holds the lock for the whole search. Waiting inside WaitForFileReadyAsync releases the
        /// lock, and each wake-up rescans the queue. A cancelled token surfaces as
        /// OperationCanceledException, which UploadFilesAsync treats as the end of the loop.
        /// </summary>
        private async Task<SyncQueueItem> GetNextUploadFileAsync(CancellationToken cancellationToken)
        {
            using (await monitor.LockAsync(cancellationToken).ConfigureAwait(false))
            {
                while (true)
                {
                    if (isStopping)
                    {
                        logger.LogInformation("Upload terminated due to stop ({0}).", queue.Count);
                        return null;
                    }

                    var now = DateTime.Now;

                    logger.LogInformation("GetNextUploadFileAsync - FindIndex items: {0}, datetime: {1}", queue.Count, now);
                    // Takes the first due item in insertion order, not the one with the earliest
                    // due time.
                    var ready = queue.FindIndex(i => i.IsDue(now));
                    if (ready >= 0)
                    {
                        var item = queue[ready];
                        // Removed before uploading so producers cannot touch it during the upload;
                        // RetryAsync puts it back on failure.
                        queue.RemoveAt(ready);
                        logger.LogInformation("File ready for upload : {0} ({1})", item.File, queue.Count);
                        return item;
                    }

                    LogItemsQueueInformation(logger, queue);
                    logger.LogInformation("GetNextUploadFileAsync - no ready item found in {0} items", queue.Count);
                    logger.LogInformation("before WaitForFileReadyAsync - {0}", queue.Count);
                    // Returns after a Notify from a producer, a stop, a start or the timer; the
                    // loop then checks again.
                    await WaitForFileReadyAsync(cancellationToken).ConfigureAwait(false);
                    logger.LogInformation("after WaitForFileReadyAsync - {0}", queue.Count);
                }
            }
        }

        /// <summary>
        /// Must be called with monitor held, because the condition variable's wait releases and
        /// reacquires that lock.
        /// </summary>
        private async Task WaitForFileReadyAsync(CancellationToken cancellationToken)
        {
            logger.LogInformation("Upload waiting for files ({0}).", queue.Count);
            var due = CalculateDueTime();
            logger.LogDebug("Upload trigger set for {0} ms.", due.TotalMilliseconds);
            // Arms the timer for when the earliest item should be due, so the consumer wakes even
            // if no producer notifies.
            trigger.Change(due, MaxDueTime);
            await notEmpty.WaitAsync(cancellationToken).ConfigureAwait(false);
            logger.LogDebug("Disable upload trigger.");
            trigger.Change(MaxDueTime, MaxDueTime);
        }

        /// <summary>
        /// For example, the earliest due time 2 s ahead gives 2 s, an overdue item gives 1 ms, 10
        /// minutes ahead gives 5 minutes, and an empty queue gives 5 minutes.
        /// </summary>
        private TimeSpan CalculateDueTime()
        {
            if (queue.Count == 0)
            {
                return MaxUploadInterval;
            }

            // Earliest due time minus now, in ticks; negative when an item is already overdue.
            var maxticks = queue.Min(i => i.DueTime.Ticks) - DateTime.Now.Ticks;

            if (maxticks <= MinUploadInterval.Ticks)
            {
                return MinUploadInterval;
            }

            if (maxticks < MaxUploadInterval.Ticks)
            {
                return new TimeSpan(maxticks);
            }

            return MaxUploadInterval;
        }

        /// <summary>
        /// Timer callback: on each firing it runs the watchdog under the lock and wakes the
        /// consumer, which recomputes what is due.
        /// </summary>
        private async void OnUploadTrigger(object state)
        {
            logger.LogDebug("Upload trigger fired.");
            using (await monitor.LockAsync().ConfigureAwait(false))
            {
                CheckSyncQueueAlive(queue);
                logger.LogInformation("TriggerUpload - before notEmpty trigger.");
                notEmpty.Notify();
                logger.LogInformation("TriggerUpload - before notEmpty trigger.");
            }
        }

        /// <summary>
        /// Called just before each upload attempt, so the watchdog measures time since an upload
        /// last started, whether or not it succeeded.
        /// </summary>
        private void RecordUploadTime()
        {
            try
            {
                var now = DateTime.Now;
                if (syncQueueLatestUploadTime < now)
                {
                    logger.LogInformation("UploadLatestUploadTime: {0}/{1} - Update", syncQueueLatestUploadTime, now);
                    syncQueueLatestUploadTime = now;
                }
                else
                {
                    logger.LogDebug("UploadLatestUploadTime: {0}/{1}", syncQueueLatestUploadTime, now);
                }
            }
            catch (Exception e)
            {
                logger.LogError(e, "Error UploadLatestUploadTime");
            }
        }

        /// <summary>
        /// Runs one dequeued item. IO, HTTP and storage errors schedule a retry. A configuration
        /// error stops the consumer loop. Any other error is reported and the item is dropped. The
        /// source file is deleted only after a successful or hash-skipped upload when the policy
        /// does not preserve files.
        /// </summary>
        private async Task ProcessUploadAsync(SyncQueueItem item, CancellationToken cancellationToken)
        {
            var uploaded = false;
            try
            {
                using (var source = new SyncUploadSource(item))
                {
                    var uploadFile = source.Filename;
                    uploaded = await UploadFileAsync(item, uploadFile, cancellationToken).ConfigureAwait(false);
                    if (uploaded)
                    {
                        retryFailureCount = 0;
                    }
                }
            }
            catch (IOException e)
            {
                // A sharing violation passes the policy's preserve setting to the item before it
                // is retried.
                if (e.HResult == ErrorSharingViolation)
                {
                    item.SetPreserveFile(item.Policy.PreserveFilesAfterUpload);
                }
                await RetryAsync(item, e).ConfigureAwait(false);
                return;
            }
            catch (HttpRequestException e)
            {
                await RetryAsync(item, e).ConfigureAwait(false);
                return;
            }
            catch (StorageException e)
            {
                await RetryAsync(item, e).ConfigureAwait(false);
                return;
            }
            catch (ConfigurationErrorsException e)
            {
                // Rethrown so UploadFilesAsync stops the whole upload loop.
                logger.LogDebug(e, "UploadFileAsync - ConfigurationErrorsException : {0}", item.File);
                throw;
            }
            catch (Exception e)
            {
                logger.LogDebug(e, "UploadFileAsync - AddAppLogsUploadErrorAsync : {0}", item.File);
                await ReportUploadErrorAsync(item.File, e).ConfigureAwait(false);
                logger.LogError(e, "Error uploading file : {0}", item.File);
                return;
            }

            // Items skipped as directories, empty or too large return false, so they are neither
            // deleted nor retried.
            if (uploaded && !item.Policy.PreserveFilesAfterUpload)
            {
                DeleteFile(item.File);
            }
        }

        /// <summary>
        /// Returns false for skipped items and true for an upload or an unchanged-hash skip. Errors
        /// from the uploader or from writing the hash record propagate to ProcessUploadAsync. A
        /// stream opened during hashing is owned here and closed in finally.
        /// </summary>
        private async Task<bool> UploadFileAsync(SyncQueueItem item, string uploadFile, CancellationToken cancellationToken)
        {
            // Size checks use uploadFile when the upload source provides one, otherwise the queued
            // file.
            var info = new FileInfo(uploadFile ?? item.File);

            Stream uploadedStream = null;
            try
            {
                if ((info.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    logger.LogInformation("Ignore upload on directory : {0}", item.File);
                    return false;
                }

                if (info.Length == 0 && !item.Policy.IncludeEmptyFiles)
                {
                    logger.LogInformation("Ignore upload on empty file : {0}", item.File);
                    return false;
                }

                // A limit of zero or less disables the size check.
                if (item.Policy.FileSizeLimit > 0 && info.Length > item.Policy.FileSizeLimit)
                {
                    logger.LogInformation("Ignore upload on large file : {0} ({1})", item.File, info.Length);
                    return false;
                }

                string hashFile = null;
                string uploadHash = null;
                var hashFolder = item.Policy.HashFolder;
                if (!string.IsNullOrEmpty(hashFolder) && CheckHash(hashFolder, uploadFile, ref uploadedStream, out hashFile, out uploadHash))
                {
                    logger.LogInformation("UploadFileAsync - Hash matched : {0}", uploadFile);
                    // Counted as success, so the failure count resets and the source may be
                    // deleted as if uploaded.
                    return true;
                }

                // The stream is still null here unless hashing opened it; in that case the
                // uploader is given null.
                var filename = GetMetadataFilename(item, uploadFile, ref uploadedStream, uploadHash);
                var metadata = GetBuildInMetadata(item, info);
                var category = string.Empty;
                if (!string.IsNullOrWhiteSpace(item.Policy.Prefix))
                {
                    category = item.Policy.Prefix;
                    // Trailing separators are removed from the prefix, so logs/ becomes the
                    // category logs.
                    category = category.TrimEnd(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
                }
                var archive = item.Policy.Zip;

                try
                {
                    // Recorded before the call so a long or failing upload still counts as
                    // activity for the watchdog.
                    RecordUploadTime();
                    await uploader.UploadAsync(
                        item.Policy.StorageAccessTier,
                        category,
                        item.File,
                        uploadFile,
                        uploadedStream, // Always the latest. Do not re-open file in the uploader
                        filename,
                        info.Length,
                        metadata,
                        archive,
                        MaximumExecutionTime,
                        cancellationToken).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    logger.LogInformation("UploadFileAsync - Exception: {0}", e.Message);
                    throw;  // Exception from the upload operation. Caller will handle the error.
                }

                // The code that follows will be executed only if upload has succeeded.
                if (!string.IsNullOrEmpty(hashFolder)
                    && !string.IsNullOrEmpty(hashFile)
                    && !string.IsNullOrEmpty(uploadHash))
                {
                    try
                    {
                        // Written only after a successful upload, so a failed upload never leaves
                        // a record that would skip the file later.
                        File.WriteAllText(hashFile, uploadHash);
                    }
                    catch (Exception e)
                    {
                        logger.LogWarning("UploadFileAsync - Write hash file error: {0}", e.Message);
                        // The exception reaches ProcessUploadAsync like an upload error; an
                        // IOException there schedules the item again.
                        throw;  // File system error caused while saving hash. Stop immediately.
                    }
                }
            }
            finally
            {
                uploadedStream?.Close();
            }

            return true;
        }

        /// <summary>
        /// Gives up only when RetryLimit is non-negative and already reached. With a limit of 3,
        /// the attempt at RetryCount 3 fails and is dropped, which makes four attempts in total.
        /// Error reporting happens before the lock is taken because CollectQueueStatusAsync needs
        /// that lock.
        /// </summary>
        private async Task RetryAsync(SyncQueueItem item, Exception exception)
        {
            if (RetryLimit >= 0 && item.RetryCount >= RetryLimit)
            {
                await ReportUploadErrorAsync(item.File, exception).ConfigureAwait(false);
                logger.LogError("Unable to upload file, retry limit reached : {0} ({1}) : {2}", item.File, item.RetryCount, exception.Message);
                return;
            }

            using (await monitor.LockAsync().ConfigureAwait(false))
            {
                // The random factor scatters retries of files that failed at the same time.
                var delay = CalculateRetryDelay();

                // The count and due time change even when the item is then dropped because of a
                // stop.
                item.RetryCount++;
                item.SetDueTime(DateTime.Now + new TimeSpan(0, 0, 0, 0, delay));

                // Needs no Notify, because this runs on the consumer path and the next
                // GetNextUploadFileAsync scans the queue right away.
                if (isStopping)
                {
                    logger.LogError("Ignore retry due to stop : {0} ({1}) : {2}", item.File, item.RetryCount, exception.Message);
                    return;
                }

                // The same file may have been queued again during the upload; its entry is merged
                // rather than duplicated.
                var existing = queue.Find(i => i.Matches(item.File));
                if (existing == null)
                {
                    queue.Add(item);
                }
                else
                {
                    // The merged entry takes the failing item's retry state and keeps its own
                    // newer timing reasons in addition.
                    existing.RetryCount = item.RetryCount;
                    existing.SetDueTime(item.DueTime);
                    existing.AddReason(item.AddingReason);
                    existing.AddErrorMessageBegin(item.Error);
                }

                // Extra monitoring
                if (exception is HttpRequestException)
                {
                    // After an HTTP failure every pending item is held back to at least this
                    // retry's due time, so all uploads wait together.
                    retryFailureCount += 1;
                    retryLastUpload = item.DueTime;
                    foreach (var _item in queue)
                    {
                        CalculateDueTime(_item);
                    }
                }
            }
        }

        /// <summary>
        /// Only moves a due time later, and only while HTTP failures are being counted.
        /// </summary>
        private void CalculateDueTime(SyncQueueItem item)
        {
            if (retryFailureCount > 0 && item.DueTime < retryLastUpload)
            {
                item.SetDueTime(retryLastUpload);
            }
        }

        private int CalculateRetryDelay()
        {
            // Base is the larger of RetryDelay and retryFailureCount seconds (capped at 60 s),
            // times a factor in [0.5, 1.5). With RetryDelay 500: 0 failures gives 250 to 749 ms, 5
            // failures gives 2.5 to 7.5 s, and 60 or more gives 30 to 90 s.
            return (int)(Math.Max(RetryDelay, Math.Min(retryFailureCount * 1000, MaxRepeatRetryDelay)) * (random.NextDouble() + 0.5));
        }

        /// <summary>
        /// Starts from a copy of the instance metadata, then sets the per-file keys, which
        /// overwrite configured keys of the same name; times use the round-trip "o" format.
        /// </summary>
        private IDictionary<string, string> GetBuildInMetadata(SyncQueueItem fileData, FileSystemInfo info)
        {
            var metadata = new Dictionary<string, string>();
            foreach (var item in this.metadata)
            {
                metadata[item.Key] = item.Value;
            }
            // Times come from info, which describes uploadFile when one was given.
            var ctime = info.CreationTime;
            var mtime = info.LastWriteTime;

            // If file is added by changes and last modified is far before add time,
            // that is probably wrong. Use current time instead.
            if (fileData.AddingReason == AddToQueueReason.FileIsChanged
                && mtime <= fileData.Time - new TimeSpan(0, 0, 0, 0, 50 /* msec */))
            {
                // For example, mtime 10:00:00.000 with a queue time of 10:00:00.200 is 200 ms
                // earlier, at least the 50 ms margin, so the queue time is used.
                logger.LogDebug("File modification time suspect, replace with queue modified time : {0}", fileData.File);
                mtime = fileData.Time;
            }

            metadata["source"] = fileData.File;
            metadata["folder"] = fileData.Folder;
            metadata["prefix"] = fileData.Policy.Prefix ?? string.Empty;
            metadata["ctime"] = string.Format(CultureInfo.InvariantCulture, "{0:o}", ctime);
            metadata["mtime"] = string.Format(CultureInfo.InvariantCulture, "{0:o}", mtime);
            metadata["category"] = fileData.Policy.Category ?? string.Empty;

            return metadata;
        }

        /// <summary>
        /// A failed delete is logged and ignored; the file stays on disk and is not queued again by
        /// this method.
        /// </summary>
        private void DeleteFile(string filename)
        {
            using (new Common.Stopwatch())
            {
                try
                {
                    File.Delete(filename);
                    logger.LogInformation("Delete file after successful upload : {0}", filename);
                }
                catch (Exception e)
                {
                    logger.LogError(e, "Error deleting file after upload : {0}", filename);
                }
            }
        }

        /// <summary>
        /// App-log files record a status entry and send a monitoring report, waiting synchronously
        /// for it. On Windows, other files only record a status entry.
        /// </summary>
        private async Task ReportUploadErrorAsync(string filename, Exception exception)
        {
            if (AppLogUtils.IsAppLogs(filename))
            {
                StatusFileUtils.AddAppLogsUploadErrorAsync();
                try
                {
                    var status = systemStatusCollector?.CollectSystemStatus() ?? new MonitoringStatus();
                    status.Queue = await CollectQueueStatusAsync().ConfigureAwait(false);
                    status.Error = exception.Message;
                    if (monitoringStatusReporterProvider != null && monitoringStatusReporterProvider.Reporter != null)
                    {
                        // Reporting failures are logged here so they do not hide the original
                        // upload error.
                        monitoringStatusReporterProvider.Reporter.ReportMonitoringStatusAsync(status)?.GetAwaiter().GetResult();
                    }
                }
                catch (Exception e)
                {
                    logger.LogError("Report monitoring status failed: {0}", e.Message);
                }
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                StatusFileUtils.AddFilesUploadErrorAsync();
            }
        }

        /// <summary>
        /// Kills the current process when the queue exceeds SyncQueueMaxCapacity, or when it is
        /// non-empty and no upload has started within SyncQueueTimeout seconds. With the default of
        /// 86400 and a last start at 09:00, one item still queued at 09:00:01 the next day triggers
        /// the kill.
        /// </summary>
        private void CheckSyncQueueAlive(IList<SyncQueueItem> queue)
        {
            try
            {
                var now = DateTime.Now;
                logger.LogDebug("CheckSyncQueueAlive: {0}/{1}, datetime: [{2}]+({3})/[{4}]", queue.Count, SyncQueueMaxCapacity, syncQueueLatestUploadTime, SyncQueueTimeout, now);
                // An empty queue never trips the timeout, so idle periods without uploads do not
                // kill the process.
                if (queue != null &&
                    (queue.Count > SyncQueueMaxCapacity ||
                     (queue.Count > 0 && now > syncQueueLatestUploadTime.AddSeconds(SyncQueueTimeout))))
                {
                    LogItemsQueueInformation(logger, queue);
                    logger.LogInformation("CheckSyncQueueAlive - Process Kill");
                    Process.GetCurrentProcess().Kill();
                }
            }
            catch (Exception e)
            {
                logger.LogError(e, "Error CheckSyncQueueAlive");
            }

        }

        /// <summary>
        /// Reads the instance id from the 32-bit view of the local machine registry, with
        /// surrounding whitespace trimmed.
        /// </summary>
        private string GetInstanceId()
        {
            try
            {
                using (var registryKey32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    using (var subKey = registryKey32.OpenSubKey(@"SOFTWARE\Oblerel Dorvinia\OblerelConnect"))
                    {
                        return subKey?.GetValue("InstrumentId")?.ToString().Trim();
                    }
                }
            }
            catch
            {
                logger.LogWarning("Instance ID is not found in the registry.");
            }

            // Reached only when reading the registry throws.
            return "";
        }
    }
}
