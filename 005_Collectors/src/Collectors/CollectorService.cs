/*
 * Hosted service that resolves every registered ICollector once, at construction, and starts or
 * stops them in registration order. Collectors are awaited one after another, so a collector that
 * throws ends the loop: later collectors are not reached, and the error is logged and rethrown.
 * Disposal stops the collectors unless StopAsync already completed, then drops the list, after
 * which start and stop return at once.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MeldaLin.Connect.Collectors.Common
{
    public class CollectorService : ICollectorService, IHostedService
    {
        private readonly ILogger logger;

        private IList<ICollector> collectors = new List<ICollector>();

        /// <summary>
        /// Set only after every collector stopped without error, and reset by StartAsync. Dispose
        /// uses it to avoid stopping the collectors twice.
        /// </summary>
        private bool stopped;

        public CollectorService(ILogger<CollectorService> logger, IServiceProvider serviceProvider)
        {
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // Get the IEnumerable<ICollector> of all registered collector.
            collectors = serviceProvider.GetServices<ICollector>().ToList();
        }

        #region IDisposable
        /// <summary>
        /// The finalizer passes false, so it touches no collectors; only an explicit Dispose stops
        /// them.
        /// </summary>
        ~CollectorService()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && null != collectors)
            {
                // Stop all collector first, unless they are already stopped.
                if (!stopped)
                {
                    try
                    {
                        // Blocks on the async stop because Dispose is synchronous. Failures are
                        // swallowed so that disposal still clears the list.
                        StopAsync(CancellationToken.None).GetAwaiter().GetResult();
                    }
                    catch (Exception)
                    {
                        // Already logged by StopAsync.
                    }
                }

                collectors.Clear();

                // A null list marks the service as disposed; StartAsync and StopAsync check for
                // it.
                collectors = null;
            }
        }
        #endregion

        #region IHostedService
        public async Task StartAsync(CancellationToken cancellationToken)
        {
            if (null == collectors)
            {
                return;
            }

            try
            {
                stopped = false;

                foreach (var collector in collectors)
                {
                    logger.LogWarning("Started the collector collector");

                    await collector.StartAsync(cancellationToken).ConfigureAwait(false);
                }

                return;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Failed in CollectorsService - Start.");

                throw;
            }
        }

        public async Task StopAsync(CancellationToken cancellationToken)
        {
            if (null == collectors)
            {
                return;
            }

            try
            {
                foreach (var collector in collectors)
                {
                    await collector.StopAsync(cancellationToken).ConfigureAwait(false);
                }

                stopped = true;

                return;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Failed in CollectorsService - Start.");

                throw;
            }
        }
        #endregion
    }
}
