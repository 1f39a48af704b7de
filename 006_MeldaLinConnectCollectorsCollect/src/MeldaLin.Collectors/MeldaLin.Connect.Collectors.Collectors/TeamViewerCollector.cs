/*
 * A ServiceVersionCollector preset to report the executable version of the service registered as
 * "TeamViewer".
 */
using System;
using Microsoft.Extensions.Logging;
using MeldaLin.Connect.Collectors.Common;

namespace MeldaLin.Connect.Collectors;

public class TeamViewerCollector : ServiceVersionCollector
{
  public TeamViewerCollector(
    ILogger<TeamViewerCollector> logger,
    IServiceProvider serviceProvider,
    ICollectorFileService collectorFileService,
    IInfoReporterProvider reporterProvider)
    : base(logger, serviceProvider, collectorFileService, reporterProvider)
  {
    ServiceName = "TeamViewer";
  }
}
