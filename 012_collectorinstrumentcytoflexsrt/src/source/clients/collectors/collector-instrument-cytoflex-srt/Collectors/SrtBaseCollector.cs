/*
 * Base for the instrument collectors, tying a timed collector's lifecycle to the static
 * CommandDriverManagement driver that all collectors share. Construction creates that driver from
 * this collector's configuration only when none exists yet, so the first collector built decides
 * its settings. Starting a collector starts the driver before the timer. Stopping or disposing any
 * collector stops the driver for every collector.
 */
using Microsoft.Extensions.Logging;
using MeldaLin.Connect.Collectors.Common;
using System.Threading;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using MeldaLin.Connect.Common;

namespace MeldaLin.Connect.Collectors.CytoFlexSRT;

public class SrtBaseCollector<TConfiguration> : TimedCollector<TConfiguration>, IDesiredPropertyChangedObserver
    where TConfiguration : SrtCollectorConfiguration, new()
{
    const string MAX_SPOOL_SIZE_IN_MB_PATH = "instrument:maxSpoolSizeInMb";
    /// <summary>
    /// Desired-property keys this observer handles; subclasses append their own interval key in
    /// their constructors.
    /// </summary>
    public IList<string> ObservedProperties { get; set; } = new List<string>() { MAX_SPOOL_SIZE_IN_MB_PATH, };

    public SrtBaseCollector(
        ILogger logger,
        IServiceProvider serviceProvider,
        ICollectorFileService collectorFileService,
        IInfoReporterProvider reporterProvider)
        : base(logger, serviceProvider, collectorFileService, reporterProvider)
    {
        CommandDriverManagement.InitializeCommandDriver(Configuration.ServerIPAddress,
            Configuration.ServerPort, Configuration.CommandTimeOutMs,
            Configuration.DebugToolName, Configuration.DebugToolGuid, Configuration.WaitConnectionTimeMs);
    }
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && CommandDriverManagement.CmdDriver != null)
        {
            try
            {
                // A failure while stopping is logged and not rethrown, so disposal still
                // completes.
                CommandDriverManagement.StopCommandDriver();
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"Dispose CommandDriver erorr. Collector: {Configuration.Name}");
            }
        }
    }

    public override async Task StartAsync(CancellationToken cancellationToken)
    {
        CommandDriverManagement.StartCommandDriver();
        await base.StartAsync(cancellationToken);
    }

    public override async Task StopAsync(CancellationToken cancellationToken)
    {
        CommandDriverManagement.StopCommandDriver();
        await base.StopAsync(cancellationToken);
    }

    public virtual async Task OnPropertyChangedAsync(DesiredPropertyChangedArgs arg)
    {
        await Task.Run(() =>
        {
            var newProperties = arg.Properties;
            if (newProperties.TryGetValue(MAX_SPOOL_SIZE_IN_MB_PATH, out var maxSpool))
            {
                Configuration.MaxSpoolSizeInMb = Convert.ToDouble(maxSpool);
            }
        });
    }
}
