/*
 * Base class for collectors that run on a timer. Each tick first checks the total spool size
 * against MaxSpoolSizeInMb, then calls the overridable CollectAsync. The text is sent either to a
 * file in the configured folder or to the info reporter. When a collection-time file is
 * configured, each tick also saves lastCollectionTime, which derived collectors set through
 * SetCollectionTime and read back with GetCollectionTimeAsync. Errors within a tick are logged and
 * do not end the timer.
 */
using MeldaLin.Connect.Common;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MeldaLin.Connect.Collectors.Common
{
    public abstract class TimedCollector<T> : BaseCollector<T>, ICollector
        where T : TimedCollectorConfiguration, new()
    {
        protected System.Threading.Timer timer;
        protected readonly ILogger logger;
        protected readonly string dataFolder;
        /// <summary>
        /// Stays at default(DateTime) until SetCollectionTime is called. SaveCollectionTimeAsync
        /// rejects that value, so a tick with a time file configured but no time set logs an error.
        /// </summary>
        protected DateTime lastCollectionTime;
        protected readonly string collectionTimeFile;

        private readonly ICollectorFileService collectorFileService;
        private readonly IInfoReporterProvider reporterProvider;
        protected IInfoReporterProvider ReporterProvider => reporterProvider;

        public TimedCollector(
            ILogger logger,
            IServiceProvider serviceProvider,
            ICollectorFileService collectorFileService,
            IInfoReporterProvider reporterProvider) : base(serviceProvider)
        {
            this.logger = logger;
            this.collectorFileService = collectorFileService;
            this.reporterProvider = reporterProvider;

            // A blank Folder leaves dataFolder null, and each tick then goes to the reporter
            // instead of a file. A configured folder is added to the file service, so it counts
            // toward the spool size.
            if (!string.IsNullOrWhiteSpace(Configuration.Folder))
            {
                dataFolder = Configuration.Folder.ExpandVariables();
                collectorFileService.AddPath(dataFolder);
            }

            if (!string.IsNullOrWhiteSpace(Configuration.CollectionTimeFile))
            {
                collectionTimeFile = Configuration.CollectionTimeFile.ExpandVariables();
            }
        }

        #region IDisposable
        ~TimedCollector()
        {
            Dispose(false);
        }

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the timer is released; the finalizer passes false and releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer?.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Runs once per timer tick. As an async void method it has no caller to observe failures,
        /// and an exception escaping it would be raised on the thread pool; the outer catch keeps
        /// every error inside the tick.
        /// </summary>
        protected virtual async void TimerTriggered(object state)
        {
            try
            {
                //Result to true if collect data directory size configured reached, anf then stop collecting.
                if (await GetStopCollectionAsync().ConfigureAwait(false))
                {
                    // Returning here also skips saving the collection time, so the time file keeps
                    // its previous value.
                    return;
                }

                string collectInfo = null;
                try
                {
                    // A failed collection leaves collectInfo null, which is still passed on when
                    // ReportEmptyValue is true.
                    collectInfo = await CollectAsync().ConfigureAwait(false);

                }
                catch (Exception ex)
                {
                    logger.LogError(ex, $"Failed in TimerTriggered - Collect() of [{Configuration.Name}] collector.");
                }

                // Reduces to this: pass the value on when it has text, or when ReportEmptyValue is
                // true. With the default of true, null and blank results are passed on as well.
                if (!string.IsNullOrWhiteSpace(collectInfo) || (string.IsNullOrWhiteSpace(collectInfo) && this.Configuration.ReportEmptyValue))
                {
                    //if Folder is configured, then write to file
                    if (!string.IsNullOrWhiteSpace(dataFolder))
                    {
                        try
                        {
                            // WriteToFile is async void, so this call returns before the write
                            // finishes. Its errors are logged inside WriteToFile, not caught here.
                            WriteToFile(collectInfo);
                        }
                        catch (Exception ex)
                        {
                            logger.LogError(ex, $"Failed in TimerTriggered - WriteToFile() of [{Configuration.Name}] collector.");
                        }
                    }
                    else //Folder is not configured, then write to reporter
                    {
                        try
                        {
                            WriteToReporter(collectInfo);
                        }
                        catch (Exception ex)
                        {
                            logger.LogError(ex, $"Failed in TimerTriggered - WriteToReporter() of [{Configuration.Name}] collector.");
                        }
                    }
                }

                if (!string.IsNullOrWhiteSpace(collectionTimeFile))
                {
                    // Saves the time set by the derived collector, not the current time. This runs
                    // even when the write failed.
                    await SaveCollectionTimeAsync(lastCollectionTime);
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"Failed in TimerTriggered of [{Configuration.Name}] collector.");
            }
        }

        protected virtual void WriteToReporter(string collectInfo)
        {
            // With no provider or no reporter set, the value is dropped. The report key comes from
            // GenerateFileName, so it follows the same Name format as file names.
            var reporter = reporterProvider?.Reporter;
            string fileName = GenerateFileName();

            if (null == reporter)
                return;

            reporter.Report(fileName, collectInfo);
        }

        /// <summary>
        /// Generate File Name by Configuration Name
        /// </summary>
        protected virtual string GenerateFileName()
        {
            // Name is a composite format string, and {0} receives the local time as
            // yyyy-MM-dd_HH-mm-ss. For example, "cpu_{0}.txt" becomes "cpu_" plus that timestamp
            // plus ".txt". A Name without {0} yields the same name on every tick. Characters that
            // Path.GetInvalidFileNameChars lists for the platform are then replaced by "_".
            var name = string.Format(Configuration.Name ?? string.Empty, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));

            //Change invalid characters to underline
            return Path.GetInvalidFileNameChars().Aggregate(name, (current, c) => current.Replace(c.ToString(), "_"));
        }

        protected virtual async void WriteToFile(string collectInfo)
        {
            // An empty Name would produce an empty file name, so the write is refused here.
            if (string.IsNullOrWhiteSpace(Configuration.Name))
            {
                logger.LogError($"Failed to write file, file name is empty.");
                return;
            }

            var fileName = GenerateFileName();

            if (!string.IsNullOrWhiteSpace(dataFolder))
            {
                // EnsureFolder logs instead of throwing, so a folder that cannot be created shows
                // up as a write error below.
                EnsureFolder(dataFolder);

                fileName = Path.Combine(dataFolder, fileName);
            }

            try
            {
                // WriteAllTextAsync replaces an existing file of the same name.
                await File.WriteAllTextAsync(fileName, collectInfo);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"Failed in {nameof(WriteToFile)} of [{Configuration.Name}] collector for file: [{fileName}].");
            }
        }

        /// <summary>
        /// Errors are logged and swallowed, and callers go on as if the folder exists.
        /// </summary>
        protected void EnsureFolder(string folder)
        {
            //Ensure folder exist
            try
            {
                if (!(Directory.Exists(folder)))
                {
                    Directory.CreateDirectory(folder);
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"Failed in {nameof(EnsureFolder)} of [{Configuration.Name}] collector for path: [{folder}].");
            }
        }

        /// <summary>
        /// Performs the collector logic, derived collector must override this method for specific collect behavior.
        /// </summary>
        protected virtual async Task<string> CollectAsync()
        {
            // The default result is null, which, with ReportEmptyValue true, is still passed on
            // each tick.
            return await Task.FromResult<string>(null);
        }

        /// <summary>
        /// Lets derived collectors reschedule, with values in milliseconds. It does nothing before
        /// StartAsync has created the timer.
        /// </summary>
        protected void ChangeTimer(int dueTime, int interval)
        {
            timer?.Change(dueTime, interval);
        }


        /// <summary>
        /// Throws if no file is configured. Falls back to eight hours before now when the file is
        /// missing, blank or unparsable. Parsing uses the current culture and accepts the
        /// round-trip format that SaveCollectionTimeAsync writes.
        /// </summary>
        public virtual async Task<DateTime> GetCollectionTimeAsync()
        {
            if (string.IsNullOrWhiteSpace(collectionTimeFile))
            {
                Exception ex = new Exception("CollectionTimeFile is not configured. Collector: " + Configuration.Name);
                logger.LogError(ex, ex.Message);
                throw ex;
            }

            if (!File.Exists(collectionTimeFile))
                return DateTime.Now.AddHours(-8);

            var timestamp = await File.ReadAllTextAsync(collectionTimeFile);

            if (string.IsNullOrWhiteSpace(timestamp) || !DateTime.TryParse(timestamp, out var collectionTime))
                return DateTime.Now.AddHours(-8);

            return collectionTime;
        }

        public virtual void SetCollectionTime(DateTime collectionTime)
        {
            lastCollectionTime = collectionTime;
        }

        /// <summary>
        /// Writes the time in the round-trip "o" format, which keeps its kind or offset, so
        /// GetCollectionTimeAsync reads back the same instant.
        /// </summary>
        public virtual async Task SaveCollectionTimeAsync(DateTime collectionTime)
        {
            if (string.IsNullOrWhiteSpace(collectionTimeFile))
            {
                Exception ex = new Exception("CollectionTimeFile is not configured. Collector: " + Configuration.Name);
                logger.LogError(ex, ex.Message);
                throw ex;
            }

            //maybe not set collectionTime
            if (DateTime.Equals(collectionTime,new DateTime()))
            {
                Exception ex = new Exception($"Collection time value is invalid. Collector: {Configuration.Name}, CollectionTime: {collectionTime}");
                logger.LogError(ex, ex.Message);
                throw ex;
            }

            //Make sure collection time file folder exists.
            var fileFolder = Path.GetDirectoryName(collectionTimeFile);
            if (!String.IsNullOrWhiteSpace(fileFolder))
            {
                EnsureFolder(fileFolder);
            }

            await File.WriteAllTextAsync(collectionTimeFile, collectionTime.ToString("o"));
        }


        /// <summary>
        /// Performs the validation, will stop collection if data directory size more then configured MaxSpoolSizeInMb
        /// </summary>
        public virtual async Task<bool> GetStopCollectionAsync()
        {
            // The size covers every path added to the injected file service, not only this
            // collector's folder. With the default limit of 1000, a total of 1000.00 MB already
            // stops collection.
            if (collectorFileService.GetCollectorDirectorySize() >= Configuration.MaxSpoolSizeInMb)
            {
                return true;
            }

            return await Task.FromResult(false);
        }

        #region ICollector
        public override async Task StartAsync(CancellationToken cancellationToken)
        {
            // The timer first fires after DueTime, which defaults to 0 so the first tick comes at
            // once. It then repeats every Interval milliseconds, by default 3,600,000, which is
            // one hour.
            await Task.Run(() =>
            {
                timer = new Timer(TimerTriggered);
                timer.Change(Configuration.DueTime, Configuration.Interval);

            }, cancellationToken);
        }

        public override async Task StopAsync(CancellationToken cancellationToken)
        {
            // Disposing ends further ticks; calling StartAsync again creates a new timer.
            if (timer != null)
                await timer.DisposeAsync().ConfigureAwait(false);
        }
        #endregion
    }
}
