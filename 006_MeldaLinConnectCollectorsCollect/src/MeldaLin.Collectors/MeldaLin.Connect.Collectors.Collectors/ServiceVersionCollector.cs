/*
 * Reports the file version of the executable behind one Windows service, chosen by an exact match
 * on ServiceName. CollectAsync finds the service, reads its ImagePath from the registry, strips
 * the quoting and takes the version from the file. The result is formatted as "Version: x". If no
 * service matches, it reports an empty version or uses the base collector's value, depending on
 * configuration.
 */
using System;
using System.Linq;
using System.ServiceProcess;
using System.Diagnostics;
using System.Threading.Tasks;
using Microsoft.Win32;
using Microsoft.Extensions.Logging;
using MeldaLin.Connect.Collectors.Common;

namespace MeldaLin.Connect.Collectors;

public class ServiceVersionCollector : TimedCollector<TimedCollectorConfiguration>
{
  /// <summary>
  /// Placeholder {0} receives the version text, or an empty string when ReportEmptyValue applies.
  /// </summary>
  public const string ReportValueFormat = "Version: {0}";

  public ServiceVersionCollector(
    ILogger<ServiceVersionCollector> logger,
    IServiceProvider serviceProvider,
    ICollectorFileService collectorFileService,
    IInfoReporterProvider reporterProvider)
    : base(logger, serviceProvider, collectorFileService, reporterProvider)
  {

  }

  private string serviceName;
  public string ServiceName
  {
    get { return serviceName; }
    set { serviceName = value; }
  }

  protected override async Task<string> CollectAsync()
  {
    var service = ServiceController.GetServices().FirstOrDefault(CheckService);
    if (service != null)
    {
      var path = RemoveQuotation(GetServicePath(service.ServiceName));
      var version = GetFileVersion(path);
      return string.Format(ReportValueFormat, version);
    }
    else
    {
      // With ReportEmptyValue set, the report is "Version: ".
      return Configuration.ReportEmptyValue ? string.Format(ReportValueFormat, String.Empty) : await base.CollectAsync();
    }
  }

  static string RemoveQuotation(string value)
  {
    if (value == null)
      return null;
    // For "\"C:\\A B\\s.exe\" -k x", the closing quote is at index 12, so 1..11 yields C:\A
    // B\s.exe and the arguments are dropped.
    var end = value.StartsWith("\"") ? value.IndexOf('"', 1) : -1;
    // An unquoted value, or a quote that is never closed, comes back whole except for quote
    // characters at either end.
    return end > 0 ? value.Substring(1, end - 1) : value.Trim('"');
  }

  static string GetFileVersion(string componentPath)
  {
    if (componentPath == null)
      return String.Empty;
    var fileVersionInfo = FileVersionInfo.GetVersionInfo(componentPath);
    return fileVersionInfo.FileVersion;
  }

  static string GetServicePath(string serviceName)
  {
    var registryPath = $@"SYSTEM\CurrentControlSet\Services\{serviceName}";
    RegistryKey key;

    // On a 64-bit OS the 64-bit view is tried first and the 32-bit view only if the key is missing
    // there.
    if (Environment.Is64BitOperatingSystem)
    {
      key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(registryPath);
      if (key == null)
        key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(registryPath);
    }
    else
    {
      key = Registry.LocalMachine.OpenSubKey(registryPath);
    }
    var result = key?.GetValue("ImagePath") as string;
    key?.Close();
    return result;
  }

  private bool CheckService(ServiceController serviceController)
  {
    // Ordinal, case-sensitive comparison, so the configured name must match the registered service
    // name exactly.
    return serviceController.ServiceName == ServiceName;
  }
}
