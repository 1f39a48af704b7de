using MeldaLin.Connect.Common;
using MeldaLin.Connect.Common.InstrumentConfig;
using MeldaLin.Connect.Common.IoT;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using ProxyFramework.Helpers;
using Serilog;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading.Tasks;

namespace CyvaLia;

/// <summary>
/// Used to configure and start hosted application
/// </summary>
[SupportedOSPlatform("windows")]
internal class Program
{
    /// <summary>
    /// The name of the settings file to be excluded from the application's build (i.e. build output folder in <c>bin</c>). Settings appearing in this file will
    /// related to the environment it running in. On the other side, settings. appearings in <c>appsettings.json</c> is for defaults,
    /// including options for HTTP endpoints used by Kestrel, are included in the application's build.
    /// </summary>
    const string ApplicationSettingsBase = "appsettings.service";

    /// <summary>
    /// Gets or sets InstrumentConfigFileName
    /// </summary>
    public static string? InstrumentConfigFileFullPath { get; set; }

    /// <summary>
    /// Defines the entry point of the application.
    /// </summary>
    /// <param name="args"></param>
    private static Task Main(string[] args)
    {
        try
        {
            var LogPath = MeldaLin.Connect.Common.AppLogUtils.GetLogDirectory();

            var appConfigFolder = MeldaLin.Connect.Common.CommonUtils.PublishAppConfigFolder("MELDALIN_CONNECT_CONFIG");

            // Service processes can start in a different working directory. This makes relative
            // paths, such as the default certificate name, resolve against the executable folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

            Directory.CreateDirectory(LogPath);

            IHostBuilder hostBuilder = new HostBuilder()
                .ConfigureHostConfiguration(configurationBuilder =>
                {
                    configurationBuilder.SetBasePath(appConfigFolder);
                    configurationBuilder.AddCommandLine(args);
                })
                .ConfigureAppConfiguration((hostBuilderContext, configurationBuilder) =>
                {
                    configurationBuilder.SetBasePath(appConfigFolder);
                    // This file is required. Building the configuration throws if it is absent
                    // from the config folder.
                    configurationBuilder.AddJsonFile($"{ApplicationSettingsBase}.json", false, reloadOnChange: false);

                    // Build() here sees only the sources added so far, so the instrument config
                    // path must come from the service settings file. The environment file and
                    // command line added later cannot supply it.
                    var path = CommonUtils.GetInstrumentConfigFileFullPath(configurationBuilder.Build());
                    InstrumentConfigFileFullPath = path;
                    // This file is optional and reloads on change. The environment file and
                    // command line are added after it, so they override any keys it shares with
                    // them.
                    configurationBuilder.AddJsonFile(path, true, reloadOnChange: true);

                    configurationBuilder.AddJsonFile($"{ApplicationSettingsBase}.{hostBuilderContext.HostingEnvironment.EnvironmentName}.json", optional: true, reloadOnChange: false);
                    configurationBuilder.AddCommandLine(args);
                })
                .ConfigureServices((_, serviceCollection) =>
                {
                    serviceCollection.AddLogging();
                    serviceCollection.AddSingleton<LocalMessageQueue>();
                    serviceCollection.AddSingleton<MessageContainer>();
                    serviceCollection.AddSingleton<IIoTHubService, IoTHubService>();
                    serviceCollection.AddHostedService<NotificationService>();

                })
                .ConfigureLogging((hostBuilderContext, loggingBuilder) =>
                {
                    //configure loader
                    var loggerCfg = new Serilog.LoggerConfiguration();
                    // Serilog sinks and levels come from the merged app configuration, so they
                    // follow the same source order as above.
                    loggerCfg.ReadFrom.Configuration(hostBuilderContext.Configuration);
                    var logger = loggerCfg.CreateLogger();
                    ProxyHelper.Logger = logger;

                    // dispose is false because ProxyHelper.Logger keeps using the same logger
                    // instance.
                    loggingBuilder.AddSerilog(logger: logger, dispose: false);

                    loggingBuilder.AddConsole();
                });

            // Any one of these runs the host in console mode. Otherwise it runs as a Windows
            // service.
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows) || Debugger.IsAttached || args.Contains("--console"))
            {
                return hostBuilder.RunConsoleAsync();
            }
            else
            {
                return hostBuilder.RunAsServiceAsync();
            }
        }
        catch (Exception)
        {
            throw;
        }
    }
}
