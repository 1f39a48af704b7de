using Microsoft.Extensions.Hosting;

namespace MeldaLin.Connect.Common;

public static class HostBuilderExtensions
{
    /// <summary>
    /// Runs the host as a Windows service, until the service manager stops it.
    /// </summary>
    public static Task RunAsServiceAsync(this IHostBuilder hostBuilder) => hostBuilder.UseWindowsService().Build().RunAsync();
}
