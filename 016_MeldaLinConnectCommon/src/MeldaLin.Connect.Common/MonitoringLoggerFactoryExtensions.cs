using System;
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.Extensions.Logging;

/// <summary>
/// Sits in the Microsoft.Extensions.Logging namespace so AddMonitoring is visible wherever
/// ILoggingBuilder is. Both registrations are singletons, so one collector and one reporter
/// provider are shared across the container.
/// </summary>
public static class MonitoringLoggerFactoryExtensions
{
    /// <summary>
    /// Adds monitoring to the application's service container.
    /// </summary>
    /// <param name="builder">The logging builder to add the logging monitoring to.</param>
    /// <returns>The logging builder.</returns>
    /// <exception cref="ArgumentNullException">
    /// <paramref
    /// name="builder"
    /// ></paramref>
    /// is <see langword="null"/>.
    /// </exception>
    public static ILoggingBuilder AddMonitoring(this ILoggingBuilder builder)
    {
        if (builder == null)
        {
            throw new ArgumentNullException(nameof(builder));
        }

        // Adds system (CPU, Memory, Disk) monitoring service
        builder.Services.AddSingleton<MeldaLin.Connect.Common.Monitoring.ISystemStatusCollector, MeldaLin.Connect.Common.Monitoring.SystemStatusCollector>();

        // Adds MonitoringStatusReporterProvider
        builder.Services.AddSingleton<MeldaLin.Connect.Common.Monitoring.IMonitoringStatusReporterProvider, MeldaLin.Connect.Common.Monitoring.MonitoringStatusReporterProvider>();

        return builder;
    }
}
