/*
 * Starts the sync process at idle CPU priority, builds a generic host and runs it either as a
 * console app or as a service. Configuration is layered from a config folder,
 * `ASPNETCORE_`-prefixed environment variables, JSON files and the command line. The host
 * registers collector and IoT hub services plus the hosted SyncService, and logs through Serilog
 * and the console. Before the host runs, proxy settings are applied: saved settings on Windows,
 * the HTTPS_PROXY variable elsewhere. Any exception during startup or run is written to the status
 * file as a cannot-start error and then rethrown.
 */
using MeldaLin.Connect.Common;
using MeldaLin.Connect.Collectors.Common;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Serilog;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using MeldaLin.Connect.Common.StatusFile;
using ProxyFramework.Helpers;
using ProxyFramework.Storage;

namespace MeldaLin.Connect.Sync
{
    class Program
    {
        private const string AppSettingsFileName = "appsettings.sync";
        /// <summary>
        /// Filled inside ConfigureAppConfiguration and read in ConfigureServices; the host always
        /// runs app configuration before service registration, so it is set by the time services
        /// read it.
        /// </summary>
        private static IConfigurationRoot _config;

        // Set instrument lis config json file name.
        public static string InstrumentConfigFileName { get; set; }

        static async Task Main(string[] args)
        {
            try
            {
                // Idle priority makes the sync give way to every other process competing for CPU
                // on the machine.
                Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.Idle;

                string logDirectory = AppLogUtils.GetLogDirectory();

                // This folder is the base path for every relative JSON file loaded below.
                var appConfigFolder = CommonUtils.PublishAppConfigFolder("MELDALIN_CONNECT_CONFIG");
                var transferFolder = CommonUtils.PublishTransferFolder("MELDALIN_CONNECT_TRANSFER");
                
                // Makes relative paths resolve against the executable's folder rather than
                // whatever directory the process was launched from.
                Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                Directory.CreateDirectory(logDirectory);

                var hostBuilder = new HostBuilder()
                    .ConfigureHostConfiguration(configHost =>
                    {
                        configHost.SetBasePath(appConfigFolder);
                        configHost.AddEnvironmentVariables(prefix: "ASPNETCORE_");
                        configHost.AddCommandLine(args);
                    })
                    .ConfigureAppConfiguration((hostContext, config) =>
                    {
                        config.SetBasePath(appConfigFolder);
                        config.AddEnvironmentVariables(prefix: "ASPNETCORE_");

                        // The main settings file is required and not reloaded; it is built alone
                        // first so the instrument config path can be read from it before the
                        // remaining sources are added.
                        config.AddJsonFile($"{AppSettingsFileName}.json", false, false);
                        _config = config.Build();

                        var instrumentConfFileFullPath = CommonUtils.GetInstrumentConfigFileFullPath(_config);
                        InstrumentConfigFileName = instrumentConfFileFullPath;
                        
                        // Later sources override earlier ones for the same key, so the optional
                        // instrument file (reloaded on change), then the environment-specific
                        // file, then command-line arguments each win over the main file and
                        // environment variables.
                        config.AddJsonFile(instrumentConfFileFullPath, true, true);
                        config.AddJsonFile($"{AppSettingsFileName}.{hostContext.HostingEnvironment.EnvironmentName}.json", true, false);
                        config.AddCommandLine(args);
                        // Rebuilds so that _config now holds the full layered configuration
                        // instead of the main file alone.
                        _config = config.Build();
                    })
                    .ConfigureServices((hostContext, services) =>
                    {
                        services.AddLogging();
                        string product = _config.GetValue<string>("OblerelConnect:Product");
                        services.AddCollectors(_config.GetSection("OblerelConnect:Collectors"), product);
                        services.AddSingleton<ICollectorService, CollectorService>();
                        services.AddSingleton<ICollectorFileService, CollectorFileService>();
                        // These two registrations each resolve to their own IoTHubService instance
                        // rather than one shared object.
                        services.AddSingleton<IIoTHubService, IoTHubService>();
                        services.AddSingleton<IDesiredPropertyChangedObservable, IoTHubService>();
                        services.AddHostedService<SyncService>();
                    })
                    .ConfigureLogging((hostingContext, logging) =>
                    {
                        var serilog = new LoggerConfiguration();

                        // Serilog sinks and levels come from the host's merged configuration, so
                        // they follow the same override order as other settings.
                        serilog.ReadFrom.Configuration(hostingContext.Configuration);
                        var logger = serilog.CreateLogger();
                        logging.AddSerilog(logger);
                        logging.AddConsole();
                        
                        // Set logger for ProxyHelper and Storage
                        ProxyHelper.Logger = logger;
                        // The same Serilog logger is handed to the static proxy classes, which
                        // cannot receive one through dependency injection.
                        ProxyCredentialManager.Logger = logger;
                        
                        logging.AddMonitoring();
                        logging.AddCollectors();
                    });

                // None of the lambdas above runs until the host is built inside RunConsoleAsync or
                // RunAsServiceAsync, so this proxy setup happens before them.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    ProxyFramework.Helpers.ProxyHelper.ApplySavedProxySettings();

                    string proxyConfig = ProxyFramework.Helpers.ProxyHelper.GetProxyConfigurationSummary();
                    Console.WriteLine($"[Proxy Configuration] {proxyConfig}");
                }
                else
                {
                    // Checks the upper-case variable first and falls back to the lower-case one.
                    var httpsProxy = Environment.GetEnvironmentVariable("HTTPS_PROXY")
                                     ?? Environment.GetEnvironmentVariable("HTTPS_PROXY".ToLower());
                    
                    var envProxy = ProxyHelpers.GetDefaultProxy(httpsProxy);
                    // Keeps the existing default proxy when no proxy could be built from the
                    // variable.
                    HttpClient.DefaultProxy = envProxy ?? HttpClient.DefaultProxy;
                    string proxyConfig = string.IsNullOrEmpty(httpsProxy) 
                        ? "No proxy (environment variable not set)" 
                        : $"Using HTTPS_PROXY: {ProxyHelpers.RedactPasswordFromUrl(httpsProxy)}";
                    Console.WriteLine($"[Proxy Configuration] {proxyConfig}");
                }

                // Console mode is used off Windows, under a debugger, or when `--console` is
                // passed; only a plain Windows launch runs as a service.
                if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows) || Debugger.IsAttached || args.Contains("--console"))
                {
                    await hostBuilder.RunConsoleAsync();
                }
                else
                {
                    await hostBuilder.RunAsServiceAsync();
                }
            }
            catch (Exception)
            {
                // Blocks on the status file calls so the error is recorded before the exception is
                // rethrown and the process ends.
                StatusFileUtils.InitializeAsync().Wait();
                StatusFileUtils.AddApplicationCannotStartedErrorAsync().Wait();
                throw;
            }
        }
    }
}
