/*
 * Builds a configured data collector for one configuration section, choosing the concrete type
 * from that section's "Type" value. DataService calls Create once for each child of
 * "DataCollectors" and passes that child's path. Each new collector gets the id, product and path
 * set before Configure runs, and Configure's result is returned.
 */
using MeldaLin.Connect.Common;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;

namespace MeldaLin.Connect.Data
{
    public class DataCollectorFactory : IDataCollectorFactory
    {
        private readonly IConfiguration configuration;
        private readonly ILogger<DataCollectorFactory> logger;
        private readonly IHttpClientFactory clientFactory;

        public DataCollectorFactory(IConfiguration configuration, ILogger<DataCollectorFactory> logger, IHttpClientFactory clientFactory)
        {
            this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
        }

        /// <summary>
        /// The match ignores case, so "Biomek" and "BIOMEK" both give a BiomekDataCollector. A
        /// missing "Type" key gives an empty string, and that or any unknown name throws
        /// InvalidOperationException, which the caller logs before going on to the next section.
        /// </summary>
        public IDataCollector Create(string oblerelConnectId, string product, string configurationPath)
        {
            return this.DataCollectorType(configurationPath).ToUpperInvariant() switch
            {
                "BIOMEK" => new BiomekDataCollector(configuration, logger)
                {
                    OblerelConnectId = oblerelConnectId,
                    Product = product,
                    ConfigurationPath = configurationPath
                }.Configure(),
                "SWISH" => new SwishDataCollector(configuration, logger, clientFactory)
                {
                    OblerelConnectId = oblerelConnectId,
                    Product = product,
                    ConfigurationPath = configurationPath
                }.Configure(),
                _ => throw new InvalidOperationException(),
            };
        }

        /// <summary>
        /// Reads "Type" from the given section with an empty-string default and then expands
        /// variables in it, so the type itself can come from a variable.
        /// </summary>
        private string DataCollectorType(string configurationPath)
        {
            var dataCollectorType = configuration.GetSection(configurationPath).GetValue("Type", string.Empty);
            return dataCollectorType.ExpandVariables();
        }
    }
}
