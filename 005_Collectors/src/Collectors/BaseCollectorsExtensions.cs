/*
 * Registers one InfoReporterProvider as the singleton IInfoReporterProvider on the logging
 * builder's service collection, so everything resolving it from that container shares one reporter
 * holder.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using System;

namespace MeldaLin.Connect.Collectors.Common
{
    public static class BaseCollectorsExtensions
    {
        public static ILoggingBuilder AddCollectors(this ILoggingBuilder builder)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }
            builder.Services.AddSingleton<IInfoReporterProvider, InfoReporterProvider>();

            return builder;
        }
    }
}
