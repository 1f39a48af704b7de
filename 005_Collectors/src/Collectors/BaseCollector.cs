/*
 * Base class for collectors whose settings object starts with its default values and is then
 * filled from configuration. The constructor looks up the ConfigurationAccessor that is closed
 * over the runtime collector type and binds its "Configuration" child section onto Configuration.
 * Settings missing from that section keep their defaults. If the derived class also implements
 * IDesiredPropertyChangedObserver, it subscribes itself to the registered observable.
 */
using MeldaLin.Connect.Common;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace MeldaLin.Connect.Collectors.Common
{
    public abstract class BaseCollector<TCollectorConfiguration> : ICollector
        where TCollectorConfiguration : new()
    {
        public TCollectorConfiguration Configuration { get; } = new TCollectorConfiguration();

        public BaseCollector(IServiceProvider serviceProvider)
        {
            // Create the concrete type at runtime.
            var type = typeof(ConfigurationAccessor<>).MakeGenericType(this.GetType());

            // GetType() returns the most derived class, so the lookup matches the accessor
            // registered for that exact collector. If no accessor is registered, the default
            // settings are kept.
            var configurationAccessor = serviceProvider.GetService(type) as IConfigurationAccessor;
            if (configurationAccessor is not null)
            {
                var section = configurationAccessor.Configuration?.GetSection("Configuration");

                if (null != section)
                    ConfigurationBinder.Bind(section, Configuration);
            }

            if (this is IDesiredPropertyChangedObserver observer)
            {
                var observable = serviceProvider.GetService<IDesiredPropertyChangedObservable>();

                // Without a registered observable, only the subscription is skipped; nothing else
                // follows in the constructor.
                if (null == observable)
                    return;

                observable.AddDesiredPropertyChangedObserver(observer);
            }
        }

        #region ICollector
        public abstract Task StartAsync(CancellationToken cancellationToken);
        public abstract Task StopAsync(CancellationToken cancellationToken);
        #endregion

        #region IDisposable
        public abstract void Dispose();
        #endregion
    }
}
