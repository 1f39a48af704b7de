/*
 * Hosted service that polls every configured data collector on a timer and changes the polling
 * rate by whether the last pass found more data. Startup work waits for ApplicationStarted:
 * OnStarted loads intervals, creates the IoT Hub service, builds collectors from the
 * "OblerelConnect" configuration and starts the timer. A configuration reload rebuilds the
 * collectors, and only when the id, product, decrypted connection string or collector settings
 * changed. Each timer tick stops the timer, skips collection once the spool folders pass the size
 * cap read from the device twin, runs every collector in turn and then reschedules using
 * GetNextTimerInterval. iotHubService must exist before either the collector rebuild or a tick
 * runs, because both use it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using MeldaLin.Connect.Common;
using MeldaLin.Connect.Common.Utils;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;

namespace MeldaLin.Connect.Data
{
    public class DataService : IHostedService, IDisposable
    {
        /// <summary>
        /// Intervals are in milliseconds, because they are passed to Timer.Change: 60000 busy,
        /// 300000 idle and 6000 minimum.
        /// </summary>
        public const int DefaultBusyInterval = 6 * 10000;
        public const int DefaultIdleInterval = 30 * 10000;
        public const int DefaultMinimumInterval = 6000;
        public const int DefaultEscalateThreshold = 10;

        private readonly IConfiguration configuration;
        private readonly IHostEnvironment environment;
        private readonly ILogger<DataService> logger;
        private readonly IHostApplicationLifetime appLifetime;

        private readonly IDataCollectorFactory dataFactory;

        private readonly Timer timer;

        private readonly ConcurrentBag<IDataCollector> collectors;
        /// <summary>
        /// Counts consecutive passes that reported more data, and resets to zero on the first pass
        /// that did not.
        /// </summary>
        private int escalateCount;

        private IDisposable registerCallback;

        /// <summary>
        /// The last applied configuration, compared on each reload to skip rebuilding when nothing
        /// changed.
        /// </summary>
        private string lastOblerelConnectId;
        private string lastProduct;
        private string lastIotConnectionString;
        private string lastDataCollectorsConfig;
        private IIoTHubService iotHubService;

        public DataService(IConfiguration configuration, IHostEnvironment environment, ILogger<DataService> logger, IHostApplicationLifetime appLifetime, IDataCollectorFactory dataFactory)
        {
            this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            this.environment = environment ?? throw new ArgumentNullException(nameof(environment));
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.appLifetime = appLifetime ?? throw new ArgumentNullException(nameof(appLifetime));
            this.dataFactory = dataFactory ?? throw new ArgumentNullException(nameof(dataFactory));

            // Created without a due time, so the timer stays idle until OnStarted calls Change.
            this.timer = new Timer(CollectDataAsync);
            this.collectors = new ConcurrentBag<IDataCollector>();

            this.BusyInterval = DefaultBusyInterval;
            this.IdleInterval = DefaultIdleInterval;
            this.MinimumInterval = DefaultMinimumInterval;
            this.EscalateThreshold = DefaultEscalateThreshold;
        }

        ~DataService()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public int BusyInterval { get; set; }

        public int IdleInterval { get; set; }

        public int MinimumInterval { get; set; }

        public int EscalateThreshold { get; set; }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            logger.LogInformation("DataService StartAsync method called.");
            logger.LogApplicationEnvironment(environment, configuration);

            // StartAsync only hooks the lifetime events, and the real setup happens in OnStarted
            // once the host has fully started.
            this.appLifetime.ApplicationStarted.Register(this.OnStarted);
            this.appLifetime.ApplicationStopping.Register(this.OnStopping);
            this.appLifetime.ApplicationStopped.Register(this.OnStopped);
            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            logger.LogInformation("DataService StopAsync method called.");
            return Task.CompletedTask;
        }

        /// <summary>
        /// Example with BusyInterval 60000, EscalateThreshold 10 and MinimumInterval 6000: at the
        /// 25th busy pass 25/10 is 2, so the divisor is 4 and the result is 15000 ms. At the 40th
        /// pass the divisor is 16, giving 3750, which the floor lifts to 6000.
        /// </summary>
        internal int GetNextTimerInterval(bool more)
        {
            int interval;
            if (!more)
            {
                this.escalateCount = 0;
                interval = this.IdleInterval;
            }
            else
            {
                this.escalateCount++;
                // A threshold of zero or less turns escalation off, so the busy interval is used
                // unchanged.
                if (this.EscalateThreshold <= 0)
                {
                    interval = this.BusyInterval;
                }
                else
                {
                    // Bit shifting to divide by two to the power only when interval is smaller than polling.
                    var divideBy = 1 << Math.Min(this.escalateCount / this.EscalateThreshold, 30);
                    interval = this.BusyInterval / divideBy;
                }
            }

            // The floor is MinimumInterval, or zero if that is negative, so the timer never gets a
            // negative period.
            return Math.Max(interval, Math.Max(this.MinimumInterval, 0));
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer?.Dispose();
                registerCallback?.Dispose();
                this.iotHubService?.Dispose();
            }
        }

        private void OnStarted()
        {
            logger.LogInformation("DataService OnStarted method called.");

            var section = this.configuration.GetSection("OblerelConnect");
            // Each key falls back to the current value, which is the constructor default unless
            // something set it earlier.
            this.BusyInterval = section.GetValue("BusyInterval", this.BusyInterval);
            this.IdleInterval = section.GetValue("IdleInterval", this.IdleInterval);
            this.MinimumInterval = section.GetValue("MinimumInterval", this.MinimumInterval);
            this.EscalateThreshold = section.GetValue("EscalateThreshold", this.EscalateThreshold);
            // Register callback when config is changed.
            var token = this.configuration.GetReloadToken();
            // The token is passed as the callback state, and ConfigChangeCallback replaces this
            // registration on every reload.
            registerCallback = token.RegisterChangeCallback(ConfigChangeCallback, token);

            // Must be created before InitCollectorsBasedOnConfig, which calls SyncWithTwinAsync on
            // it.
            this.iotHubService = new IoTHubService(logger);

            InitCollectorsBasedOnConfig();
            // Start the timer inside the method that is connected to started event.
            timer.Change(0, this.IdleInterval);
        }

        private void OnStopping()
        {
            logger.LogInformation("DataService OnStopping method called.");
            // Stop the timer inside the method that is connected to stopping event.
            this.timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        private void OnStopped()
        {
            logger.LogInformation("DataService OnStopped method called.");
        }

        /// <summary>
        /// Builds the collectors from the current configuration. If the IoT Hub connection string
        /// cannot be decrypted, it returns early and leaves the existing collectors and last-seen
        /// values as they were.
        /// </summary>
        private void InitCollectorsBasedOnConfig()
        {
            IConfigurationSection oblerelConnectSection = this.configuration.GetSection("OblerelConnect");
            string oblerelConnectId = oblerelConnectSection.GetValue("OblerelConnectId", "~Undefined~").ExpandVariables();
            string product = oblerelConnectSection.GetValue("Product", string.Empty).ExpandVariables();
            string iotPrimaryConnString = oblerelConnectSection.GetValue("PrimaryConnString", string.Empty);
            string iotConnectionString;
            try
            {
                // Two steps: the "AesString" value is decrypted first, and the result is then used
                // with "PrimaryConnString" to recover the IoT Hub connection string.
                string plainText = DecryptionUtils.DecryptString(oblerelConnectSection.GetValue("AesString", string.Empty));
                iotConnectionString = DecryptionUtils.DecryptStringWithAes(plainText, iotPrimaryConnString);
                logger.LogDebug("Extract IoT Hub connection string successfully.");
            }
            catch (Exception e)
            {
                logger.LogError(e, "Failed to extract IoT Hub conn string.");
                return;
            }

            // Flattens every key/value pair under DataCollectors into one string, so that a change
            // to any collector setting is noticed by the equality check below.
            string dataCollectorsConfig = string.Join(";", oblerelConnectSection.GetSection("DataCollectors").AsEnumerable());
            if (string.Equals(this.lastOblerelConnectId, oblerelConnectId, StringComparison.Ordinal) &&
                string.Equals(this.lastProduct, product, StringComparison.Ordinal) &&
                string.Equals(this.lastIotConnectionString, iotConnectionString, StringComparison.Ordinal) &&
                string.Equals(this.lastDataCollectorsConfig, dataCollectorsConfig, StringComparison.Ordinal))
            {
                logger.LogDebug("Read configuration but values are not changed.");
                return;
            }

            // The twin sync runs only when the connection string changes, so a reload that only
            // changes collector settings keeps the current device client and spool cap.
            if (!string.IsNullOrWhiteSpace(iotConnectionString) && !iotConnectionString.Equals(this.lastIotConnectionString, StringComparison.Ordinal))
            {
                try
                {
                    this.lastIotConnectionString = iotConnectionString;
                    // No await to improve performance.
                    this.iotHubService.SyncWithTwinAsync(iotConnectionString);
                }
                catch (Exception e)
                {
                    logger.LogError(e, "Failed to communicate with IoTHub service.");
                }
            }

            // All collectors are rebuilt from scratch, and a section that fails to build is logged
            // and left out while the others are still added.
            collectors.Clear();
            var configSection = oblerelConnectSection.GetSection("DataCollectors");
            foreach (var childSection in configSection.GetChildren())
            {
                try
                {
                    IDataCollector collector = this.dataFactory.Create(oblerelConnectId, product, childSection.Path);
                    collectors.Add(collector);
                }
                catch (Exception e)
                {
                    logger.LogError(e, "Error creating data collector from configuration.");
                }
            }

            // Saved only after a rebuild, so a run that returned early is tried again on the next
            // reload.
            this.lastOblerelConnectId = oblerelConnectId;
            this.lastProduct = product;
            this.lastDataCollectorsConfig = dataCollectorsConfig;
        }

        private void ConfigChangeCallback(object state)
        {
            this.logger.LogInformation("Detected the changes for instrument configuration file.");
            // A reload token fires only once, so the old registration is dropped and a new one is
            // made on a fresh token after the rebuild. Exceptions from the rebuild are caught, so
            // registration always happens again.
            this.registerCallback?.Dispose();
            try
            {
                InitCollectorsBasedOnConfig();
            }
            catch (Exception e)
            {
                this.logger.LogError(e, "Failed to initializing collectors based on instrument's configuration.");
            }

            var token = this.configuration.GetReloadToken();
            this.registerCallback = token.RegisterChangeCallback(ConfigChangeCallback, token);
        }

        /// <summary>
        /// Timer callback, declared async void because the timer needs a void delegate. The timer
        /// is stopped first so no tick fires while collectors are still being awaited, and it is
        /// set again at the end whatever happened.
        /// </summary>
        private async void CollectDataAsync(object state)
        {
            logger.LogInformation("DataService CollectDataAsync method called.");
            // Stop the timer inside the method that is connected to timer event.
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            using var stopwatch = new Stopwatch();

            bool more = false;
            double totalConsumedSizeInMb = 0;
            var stopCollectData = false;
            try
            {
                // If the spool size cannot be measured, collection is skipped for this tick, but
                // the timer is still rescheduled, at the idle interval because more stays false.
                totalConsumedSizeInMb = this.GetTotalConsumedSizeInMb();
                logger.LogDebug($"All data collectors consumed {totalConsumedSizeInMb} Mb disk space.");
            }
            catch (Exception e)
            {
                logger.LogError(e, "Failed to get total consumed size for spool data, so stop collecting data.");
                stopCollectData = true;
            }

            if (!stopCollectData && totalConsumedSizeInMb <= iotHubService.MaxSpoolSizeInMb)
            {
                // Collectors run one after another. A failing collector is logged and does not
                // stop the rest, and one true result is enough to make the next interval a busy
                // one.
                foreach (var c in collectors)
                {
                    logger.LogInformation("Collect data from {0}", c.Name);
                    try
                    {
                        bool result = await c.CollectDataAsync().ConfigureAwait(false);
                        more = more || result;
                    }
                    catch (Exception e)
                    {
                        logger.LogError(e, "  Error collecting data from {0}", c.Name);
                    }
                }

                logger.LogInformation("Data collection completed in {0} ms.", stopwatch.Elapsed.TotalMilliseconds);
            }
            else if (!stopCollectData)
            {
                logger.LogWarning($"Stop collecting data because spool data consumed {totalConsumedSizeInMb} Mb disk space now, but the defined cap is:{iotHubService.MaxSpoolSizeInMb} Mb).");
            }

            // Start the timer again.
            int nextInterval = this.GetNextTimerInterval(more);
            logger.LogInformation("Next collection event scheduled for {0} seconds.", nextInterval / 1000);
            // The same value is used as due time and period, but the next tick stops the timer
            // straight away and sets it again.
            timer.Change(nextInterval, nextInterval);
        }

        // This method will count the spool folders for each instrument and summary them up.
        private double GetTotalConsumedSizeInMb()
        {
            long size = 0L;
            List<string> spoolFolders = new List<string>();
            foreach (var c in collectors)
            {
                if (!Directory.Exists(c.Folder))
                {
                    logger.LogInformation("Directory " + c.Folder + " does not exist.");
                    continue;
                }

                // Collectors that share a folder are counted once. Example: two collectors on one
                // folder holding 1572864 bytes add up to 1.5 MB, not 3.
                if (spoolFolders.Contains(c.Folder))
                {
                    continue;
                }

                size += c.Folder.CalcDirectorySizeInBytes();
                spoolFolders.Add(c.Folder);
            }

            var totalConsumedSizeInMb = Math.Round(size / (1024.0 * 1024.0), 2);
            return totalConsumedSizeInMb;
        }
    }
}
