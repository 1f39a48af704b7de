/*
 * Holds one collector's configuration section. The generic argument is the collector type, so each
 * collector gets its own closed type to register and resolve.
 */
using Microsoft.Extensions.Configuration;

namespace MeldaLin.Connect.Collectors.Common
{
    public class ConfigurationAccessor<T> : IConfigurationAccessor
        where T : ICollector
    {
        public IConfigurationSection Configuration { get; }

        public ConfigurationAccessor(IConfigurationSection configuration)
        {
            Configuration = configuration;
        }
    }
}
