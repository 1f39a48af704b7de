/*
 * Reports the operating system version string. It uses the output of "cmd /c ver" by default, or
 * the runtime's OSVersion string when UseCmd is false.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MeldaLin.Connect.Collectors.Common;
using CliWrap;
using CliWrap.Buffered;

namespace MeldaLin.Connect.Collectors;

public class SystemInformationCollector : TimedCollector<TimedCollectorConfiguration>
{
  public SystemInformationCollector(
    ILogger<SystemInformationCollector> logger, 
    IServiceProvider serviceProvider,
    ICollectorFileService collectorFileService,
    IInfoReporterProvider reporterProvider)
    : base(logger, serviceProvider, collectorFileService, reporterProvider)
  {

  }

  public bool UseCmd = true;

  protected override async Task<string> CollectAsync()
  {
    // Both branches run synchronously, and Task.FromResult only wraps the finished string.
    return await Task.FromResult(
      UseCmd ? GetOSVersionWithCmd() : Environment.OSVersion.VersionString);
  }

  public static string GetOSVersionWithCmd()
  {
    // Blocks the calling thread until cmd.exe exits, and keeps only the trimmed standard output.
    var result = Cli.Wrap("cmd.exe")
        .WithArguments("/c ver")
        .ExecuteBufferedAsync()
        .GetAwaiter()
        .GetResult();
    return result.StandardOutput.Trim();
  }
}
