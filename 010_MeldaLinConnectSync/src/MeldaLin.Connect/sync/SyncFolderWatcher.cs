/*
 * Watches one folder and feeds its files into the sync executive. OpenAsync checks Path and Policy
 * and optionally creates the directory; it then either starts watching or, if the directory is
 * absent, polls for it every five minutes. Starting a watch queues every file already present,
 * then uses FileSystemWatcher events to queue created, changed and renamed files and to ask the
 * executive to remove deleted ones. Configure must run, or Path and Policy be set, before
 * OpenAsync; Close detaches and disposes the current watcher.
 */
using MeldaLin.Connect.Common;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Timers;

namespace MeldaLin.Connect.Sync
{
    public class SyncFolderWatcher : ISyncFolderWatcher
    {
        private readonly ILogger _logger;
        private readonly ISyncExecutive _executive;
        private FileSystemWatcher _watcher;
        private System.Timers.Timer _timer;
        private string _path;
        private ISyncFolderPolicy _policy;

        public SyncFolderWatcher(ILogger logger, ISyncExecutive executive)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _executive = executive ?? throw new ArgumentNullException(nameof(executive));
        }

        public string Path
        {
            get => _path;
            set => _path = value;
        }

        public ISyncFolderPolicy Policy
        {
            get => _policy;
            set => _policy = value;
        }

        public async Task OpenAsync()
        {
            if (string.IsNullOrEmpty(Path))
            {
                throw new InvalidOperationException();
            }

            if (Policy == null)
            {
                throw new InvalidOperationException();
            }

            // The Path property hides System.IO.Path inside this class, so the static helper must
            // be named in full.
            if (Path.IndexOfAny(System.IO.Path.GetInvalidPathChars()) != -1)
            {
                throw new ArgumentException(nameof(Path));
            }

            _logger.LogInformation("Open folder watcher : {0}", Path);

            if (Policy.CreateIfMissing && !Directory.Exists(Path))
            {
                _logger.LogInformation("Construct missing directories : {0}", Path);
                Directory.CreateDirectory(Path);
            }

            // Reached when CreateIfMissing is false and the folder is absent; OpenAsync then
            // returns without a watcher and the timer retries.
            if (!Directory.Exists(Path))
            {
                _logger.LogWarning("The directory '" + Path + "' does not exist. Retrying in 5 minutes...");
                StartTimer();
                return;
            }

            _logger.LogWarning("Listening the directory '" + Path + "'");

            await InitializeAsync().ConfigureAwait(false);
        }

        private async Task InitializeAsync()
        {
            var watcher = new FileSystemWatcher
            {
                Path = Path,
                Filter = "*",
                IncludeSubdirectories = !Policy.IgnoreSubdirectories,
                NotifyFilter = (NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.Size | NotifyFilters.LastWrite | NotifyFilters.CreationTime),
                EnableRaisingEvents = true
            };

            // Disposes any watcher from an earlier start before the new one is stored, so a
            // repeated start leaves one watcher subscribed.
            Close();

            _watcher = watcher;
            _watcher.Changed += Watcher_Changed;
            // Created is routed to the change handler, so new and modified files are queued with
            // the same FileIsChanged reason.
            _watcher.Created += Watcher_Changed;
            _watcher.Renamed += Watcher_Renamed;
            _watcher.Deleted += Watcher_Deleted;

            // Mirrors the watcher's IncludeSubdirectories choice, so the initial scan covers the
            // same tree the events do.
            var option = Policy.IgnoreSubdirectories ? SearchOption.TopDirectoryOnly : SearchOption.AllDirectories;
            var files = Directory.GetFiles(_watcher.Path, "*", option);
            if (files.Length > 0)
            {
                _logger.LogInformation("Add existing files : {0}", Path);

                foreach (var file in files)
                {
                    // Files are queued one at a time in enumeration order; an exception from the
                    // executive ends the loop and propagates to OpenAsync or the timer handler.
                    await _executive.AddToSyncQueueAsync(file, Path, Policy, AddToQueueReason.InitialTraverseExistingFile).ConfigureAwait(false);
                }
            }
        }

        private void StartTimer()
        {
            // AutoReset keeps the timer firing every 300000 ms until OnTimedEvent finds the
            // directory and stops it.
            _timer = new System.Timers.Timer(TimeSpan.FromMinutes(5).TotalMilliseconds);
            _timer.Elapsed += OnTimedEvent;
            _timer.AutoReset = true;
            _timer.Start();
        }

        /// <summary>
        /// Because this is async void, the try/catch keeps an initialization failure from escaping
        /// as an unhandled exception. The timer is already stopped by then, so a failure is not
        /// retried.
        /// </summary>
        private async void OnTimedEvent(object sender, ElapsedEventArgs e)
        {
            if (Directory.Exists(Path))
            {
                _logger.LogWarning("The directory '" + Path + "' has been created.");
                _timer.Stop();
                _timer.Dispose();
                try
                {
                    await InitializeAsync().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Failed to initialize folder watcher : {0}", Path);
                }
            }
            else
            {
                _logger.LogInformation("The directory '" + Path + "' does not exist. Retrying in 5 minutes...");
            }
        }

        public void Close()
        {
            // A second call, or a call before any start, does nothing.
            if (_watcher == null)
            {
                return;
            }

            _logger.LogInformation("Close folder watcher : {0}", _watcher.Path);

            _watcher.EnableRaisingEvents = false;
            _watcher.Changed -= Watcher_Changed;
            _watcher.Created -= Watcher_Changed;
            _watcher.Renamed -= Watcher_Renamed;
            _watcher.Deleted -= Watcher_Deleted;
            _watcher.Dispose();

            _watcher = null;
        }

        public SyncFolderWatcher Configure(IConfiguration configuration)
        {
            if (configuration == null)
            {
                return this;
            }

            Path = CommonUtils.ExpandVariables(configuration.GetValue<string>(nameof(Path)), false);
            // The policy is rebuilt from the Policy subsection, replacing any policy set earlier.
            Policy = new SyncFolderPolicy(_logger).Configure(configuration.GetSection(nameof(Policy)));
            return this;
        }

        /// <summary>
        /// Queues the file under its new name; nothing is sent for the old path. Like the other
        /// handlers, it is async void and logs failures instead of letting them escape.
        /// </summary>
        private async void Watcher_Renamed(object sender, RenamedEventArgs e)
        {
            try
            {
                await _executive.AddToSyncQueueAsync(e.FullPath, _watcher.Path, Policy, AddToQueueReason.FileIsChanged).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Ignore rename due to error : {0}", e.FullPath);
            }
        }

        private async void Watcher_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                await _executive.AddToSyncQueueAsync(e.FullPath, _watcher.Path, Policy, AddToQueueReason.FileIsChanged).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Ignore change due to error : {0}", e.FullPath);
            }
        }

        private async void Watcher_Deleted(object sender, FileSystemEventArgs e)
        {
            try
            {
                // Deletions pass only the full path, with no root or policy, to RemoveAsync.
                await _executive.RemoveAsync(e.FullPath).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Ignore delete due to error : {0}", e.FullPath);
            }
        }
    }
}
