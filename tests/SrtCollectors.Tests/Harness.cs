using System.Collections.Concurrent;
using System.Diagnostics;
using CommunicationAPI;
using MeldaLin.Connect.Collectors.Common;
using MeldaLin.Connect.Collectors.CytoFlexSRT;
using MeldaLin.Connect.Common;
using MeldaLin.Connect.Sync;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SrtCollectors.Tests;

/// <summary>
/// The collectors as the Sync program registers them (Program.Main) from its shipped appsettings.sync.json, each test
/// with its own transfer and hub folders and the stand-in's port. The Sync host starts the collector service on Windows
/// only; here the test starts it.
/// </summary>
sealed class Collectors : IDisposable
{
    /// <summary>
    /// In this section, collector 0 is the device-log collector and collector 1 the parameter
    /// collector, as the settings loop below uses them.
    /// </summary>
    const string Srt = "OblerelConnect:Collectors:ProductCollectors:CytoFlexSRT:";
    readonly ServiceProvider _provider;
    readonly ManualResetEventSlim _connected = new();

    public Collectors(int port, int? logInterval = null, int? parameterInterval = null, int waitConnectionMs = 5000)
    {
        // The transfer root is given with a trailing separator.
        Environment.SetEnvironmentVariable("MELDALIN_CONNECT_TRANSFER", Root + Path.DirectorySeparatorChar);
        Environment.SetEnvironmentVariable("IOTHUB_STANDIN_FOLDER", Path.Combine(Root, "hub"));
        Directory.SetCurrentDirectory(AppContext.BaseDirectory); // as Program.Main: the plug-in is found next to the program
        var settings = new Dictionary<string, string>();
        foreach (var (i, interval) in new[] { (0, logInterval), (1, parameterInterval) })
        {
            settings[$"{Srt}{i}:Configuration:ServerPort"] = port.ToString();
            settings[$"{Srt}{i}:Configuration:WaitConnectionTimeMs"] = waitConnectionMs.ToString();
            if (interval != null) settings[$"{Srt}{i}:Configuration:Interval"] = interval.ToString();
        }
        // Walks up from the test output to the folder holding Connect.sln, so the tests must run
        // from inside the repository.
        var folder = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(folder.FullName, "Connect.sln"))) folder = folder.Parent;
        var configuration = new ConfigurationBuilder()
            .AddJsonFile(Path.Combine(folder.FullName, "010_MeldaLinConnectSync", "config", "appsettings.sync.json"))
            .AddInMemoryCollection(settings).Build();

        CommandDriverManagement.CmdDriver = null; // the driver is made once a process: this test's for its own stand-in
        var services = new ServiceCollection();
        services.AddSingleton<IConfiguration>(configuration);
        // Capture records every log line of every category into Log, as "Level: message".
        services.AddLogging(logging => logging.AddProvider(new Capture(Log)).AddCollectors());
        services.AddCollectors(configuration.GetSection("OblerelConnect:Collectors"), configuration["OblerelConnect:Product"]);
        services.AddSingleton<ICollectorService, CollectorService>();
        services.AddSingleton<ICollectorFileService, CollectorFileService>();
        services.AddSingleton<IDesiredPropertyChangedObservable, IoTHubService>();
        _provider = services.BuildServiceProvider();
        Service = _provider.GetRequiredService<ICollectorService>();
        Driver.ConnectChanged += (_, e) => { if (e.IsConnectd) _connected.Set(); }; // raised when the handshake is done
    }

    public string Root { get; } = Directory.CreateTempSubdirectory("srt-tests").FullName;
    public ConcurrentQueue<string> Log { get; } = new();
    public ICollectorService Service { get; }
    public IoTHubService Hub => (IoTHubService)_provider.GetRequiredService<IDesiredPropertyChangedObservable>();
    public static ICommandDriver Driver => CommandDriverManagement.CmdDriver;

    /// <summary>
    /// Starts the collector service. With the instrument there, it also waits until the driver's connection handshake is
    /// done: a command in flight when the driver stops is never answered (Kernel's ProcessCenter.Close drops it).
    /// </summary>
    public async Task StartAsync()
    {
        await Service.StartAsync(CancellationToken.None);
        // Without an instrument the driver is not connected, and this returns at once.
        if (Driver.Connected) Assert.True(WaitConnected());
    }

    public bool WaitConnected() => _connected.Wait(10000);

    /// <summary>The collection time a collector saved, or null while there is none.</summary>
    public DateTime? Time(string collector)
    {
        // Also returns null while the file is being written and does not parse yet.
        try { return DateTime.Parse(File.ReadAllText(Path.Combine(Root, "collectionTime", collector + ".txt"))); }
        catch (Exception e) when (e is IOException or FormatException) { return null; }
    }

    public void SaveTime(string collector, DateTime time)
    {
        Directory.CreateDirectory(Path.Combine(Root, "collectionTime"));
        // The round-trip "o" format keeps the kind and the fractions, so Time reads back the same
        // value.
        File.WriteAllText(Path.Combine(Root, "collectionTime", collector + ".txt"), time.ToString("o"));
    }

    /// <summary>Waits until the collector has saved a collection time later than <paramref name="after"/>.</summary>
    public async Task<DateTime> TimeAsync(string collector, DateTime? after = null)
    {
        // With no after, any saved time counts. A missing time (null) never compares greater, so
        // the wait goes on.
        Assert.True(await Until(() => Time(collector) > (after ?? DateTime.MinValue)), $"no new collection time of {collector}");
        return Time(collector).Value;
    }

    public string[] CsvFiles(string collector) =>
        Directory.Exists(Path.Combine(Root, "info", collector)) ? Directory.GetFiles(Path.Combine(Root, "info", collector), "*.csv") : [];

    /// <summary>Waits for a CSV file of the collector holding <paramref name="text"/>, and returns its lines.</summary>
    public async Task<string[]> CsvAsync(string collector, string text)
    {
        string[] lines = null;
        // lines is set inside the condition from the first file holding text. The content is
        // trimmed first, so a final newline adds no empty line.
        Assert.True(await Until(() => CsvFiles(collector).Select(File.ReadAllText).FirstOrDefault(c => c.Contains(text)) is { } csv
            && (lines = csv.TrimEnd().Split(Environment.NewLine)) != null), $"no CSV of {collector} with {text}");
        return lines;
    }

    public void SetDesired(string device, JObject instrument)
    {
        var folder = Path.Combine(Root, "hub", device);
        var file = Path.Combine(folder, "twin.json");
        var twin = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject { ["reported"] = new JObject() };
        twin["desired"] = new JObject { ["instrument"] = instrument };
        // The twin is written to a temp file and moved over twin.json, so a reader never sees half
        // a twin.
        File.WriteAllText(Path.Combine(folder, ".twin.tmp"), twin.ToString());
        File.Move(Path.Combine(folder, ".twin.tmp"), file, true);
    }

    /// <summary>
    /// Polls every 50 ms and gives up after the limit, 15 s by default.
    /// </summary>
    public static async Task<bool> Until(Func<bool> condition, int milliseconds = 15000)
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.ElapsedMilliseconds > milliseconds) return false;
            await Task.Delay(50);
        }
        return true;
    }

    public void Dispose()
    {
        // The service is stopped before the provider is disposed.
        Service.StopAsync(CancellationToken.None).Wait();
        foreach (var collector in _provider.GetServices<ICollector>().OfType<IDesiredPropertyChangedObserver>())
        {
            // Removing the observers keeps a disposed collector from being called by a later
            // test's hub.
            Hub.RemoveDesiredPropertyChangedObserver(collector); // the program's observer list is static
        }
        _provider.Dispose();
        // A folder still in use is left behind rather than failing the test.
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }

    sealed class Capture(ConcurrentQueue<string> log) : ILoggerProvider, ILogger
    {
        /// <summary>
        /// One instance is both the provider and the logger, shared by every category.
        /// </summary>
        public ILogger CreateLogger(string categoryName) => this;
        public IDisposable BeginScope<TState>(TState state) => null;
        public bool IsEnabled(LogLevel logLevel) => true;
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter) =>
            log.Enqueue($"{logLevel}: {formatter(state, exception)}");
        public void Dispose() { }
    }
}

/// <summary>The instrument control service stand-in, as its own process (setting CTRLSERVER_PORT).</summary>
sealed class StandIn : IDisposable
{
    readonly Process _process;

    public StandIn(int port = 0)
    {
        // Port 0 means a free port is picked.
        Port = port == 0 ? TestPorts.FreePort() : port;
        // DOTNET_HOST_PATH, when set, is the dotnet host running the tests; otherwise dotnet is
        // looked up on the path.
        var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", Path.Combine(AppContext.BaseDirectory, "CtrlServer.dll"))
        {
            RedirectStandardOutput = true
        };
        start.Environment["CTRLSERVER_PORT"] = Port.ToString();
        _process = Process.Start(start);
        while (_process.StandardOutput.ReadLine() is { } line && !line.StartsWith("CtrlServer listening")) { }
        _ = _process.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
    }

    public int Port { get; }

    public void Dispose()
    {
        _process.Kill();
        _process.WaitForExit();
        _process.Dispose();
    }
}
