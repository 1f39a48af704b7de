/*
 * Starts the data service host: it sets idle process priority, prepares the config, transfer and
 * log folders, and layers configuration from JSON files, environment variables and the command
 * line. It registers the collector factory and the DataService hosted service, and wires Serilog
 * plus console logging. The host then runs as a Windows service or as a console app, and any
 * startup failure is written to a log file before being rethrown.
 */
namespace MeldaLin.Connect.Data;

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using MeldaLin.Connect.Common;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Serilog;

internal class Program
{
    private const string ApplicationSettingsBase = "appsettings.data";

    private static async Task Main(string[] args)
    {
        var logFolder = AppLogUtils.GetLogDirectory();
        try
        {
            Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.Idle;
            var configFolder = CommonUtils.PublishAppConfigFolder("MELDALIN_CONNECT_CONFIG");
            CommonUtils.PublishTransferFolder("MELDALIN_CONNECT_TRANSFER");
            // Makes relative paths resolve against the application folder rather than wherever the
            // process was launched from.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            Directory.CreateDirectory(logFolder);
            var builder = new HostBuilder()
                .ConfigureHostConfiguration(_ =>
                {
                    _.SetBasePath(configFolder);
                    _.AddEnvironmentVariables("ASPNETCORE_");
                    _.AddCommandLine(args);
                })
                .ConfigureAppConfiguration((hostBuilderContext, _) =>
                {
                    _.SetBasePath(configFolder);
                    _.AddEnvironmentVariables("ASPNETCORE_");
                    _.AddJsonFile(
                        $"{ApplicationSettingsBase}.json", false);
                    // Builds the sources added so far, so the instrument config path can come from
                    // the base JSON file or ASPNETCORE_ variables, but not from the command line,
                    // which is added later.
                    var instrumentConfigFile = CommonUtils.GetInstrumentConfigFileFullPath(_.Build());
                    _.AddJsonFile(instrumentConfigFile, true, true);
                    _.AddJsonFile(
                        $"{ApplicationSettingsBase}.{hostBuilderContext.HostingEnvironment.EnvironmentName}.json",
                        true);
                    // Added last so command-line values override every JSON file above.
                    _.AddCommandLine(args);
                })
                .ConfigureServices((_, serviceCollection) => serviceCollection
                    .AddLogging()
                    .AddHttpClient()
                    .AddSingleton<IDataCollectorFactory, DataCollectorFactory>()
                    .AddHostedService<DataService>())
                .ConfigureLogging((hostBuilderContext, loggingBuilder) =>
                {
                    var logger = new LoggerConfiguration()
                        .ReadFrom.Configuration(hostBuilderContext.Configuration)
                        .CreateLogger();
                    loggingBuilder.AddSerilog(logger, false);
                    loggingBuilder.AddConsole();
                });
            // Runs as a service only on Windows with no debugger attached and no "--console"
            // argument; otherwise it runs in the console.
            await (RuntimeInformation.IsOSPlatform(OSPlatform.Windows) & !Debugger.IsAttached && !args.Contains("--console") 
                ? builder.RunAsServiceAsync() 
                : builder.RunConsoleAsync());
        }
        catch (Exception ex)
        {
            // Overwrites the file with one timestamped line and does not rely on the host's
            // logging.
            File.WriteAllText(
                Path.Combine(logFolder, "meldalin.connect.data.log"),
                $"{DateTime.Now:O}\tFailed to start the data service, and the detailed error is:{ex.Message}.");
            throw;
        }
    }
}
