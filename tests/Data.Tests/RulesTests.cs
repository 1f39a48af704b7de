using MeldaLin.Connect.Data;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Data.Tests;

/// <summary>The rules the jobs rest on: which rows are new, the interval rule and the spool cap from the twin.</summary>
public class RulesTests : IDisposable
{
    private const string FirstCollectorPath = "OblerelConnect:DataCollectors:0";
    private readonly string root = Directory.CreateTempSubdirectory("data-rules").FullName;
    private readonly string name = "rules-" + Guid.NewGuid().ToString("N")[..8];

    public void Dispose()
    {
        // Thresholds are kept under the collector's upper-cased name next to the test binaries.
        // The random name keeps tests apart, and this removes the file.
        var state = Path.Combine(AppContext.BaseDirectory, "state", name.ToUpperInvariant() + ".json");
        if (File.Exists(state))
        {
            File.Delete(state);
        }

        // A file still held open can make the delete fail; what is left stays in the temp folder.
        try
        {
            Directory.Delete(root, true);
        }
        catch (IOException)
        {
        }
    }

    [Fact]
    public async Task NewRows_FollowEachTablesKey_SkipExcludedAndMultiKeyTables_AndResendTheVersionTable()
    {
        var db = DataRun.CreateDatabase(Path.Combine(root, "kinds.db"), "i-1", DataRun.Schema + """
            CREATE TABLE samples(code TEXT PRIMARY KEY, volume REAL);
            CREATE TABLE pairs(a INTEGER, b INTEGER, PRIMARY KEY(a, b));
            CREATE TABLE version(number TEXT);
            INSERT INTO runs(id, method) VALUES (10, 'a'), (20, 'b');
            INSERT INTO samples VALUES ('S1', 1.5);
            INSERT INTO events VALUES ('t1', NULL);
            INSERT INTO pairs VALUES (1, 2);
            INSERT INTO version VALUES ('3.1');
            """);

        Assert.False(await Biomek(db).CollectDataAsync());
        var data = Assert.Single(DataRun.Collected(Folder))["data"]!;
        // Order of the file's tables: pairs is left out for its two-column key, and settings
        // through Exclude.
        Assert.Equal(["runs", "events", "samples", "version"], ((JObject)data).Properties().Select(p => p.Name));
        Assert.Equal("""[[10,"a",null],[20,"b",null]]""", data["runs"]!["rows"]!.ToString(Formatting.None));
        Assert.Equal("""[[1,"t1",null]]""", data["events"]!["rows"]!.ToString(Formatting.None));
        // samples has a text key, so it is tracked by rowid like events.
        Assert.Equal("""[[1,"S1",1.5]]""", data["samples"]!["rows"]!.ToString(Formatting.None));

        // A new collector (as after a restart) reads the thresholds back: only new rows, and the whole version table.
        DataRun.Sql(db, "INSERT INTO runs(method) VALUES ('c'); INSERT INTO pairs VALUES (3, 4); UPDATE samples SET volume = 2;");
        // runs continues at 21 after 20. The new pairs row is skipped, and the updated samples row
        // keeps its rowid, so it is not new.
        Assert.False(await Biomek(db).CollectDataAsync());
        var files = DataRun.Collected(Folder);
        Assert.Equal(2, files.Count);
        Assert.Equal("""{"runs":[[21,"c",null]],"version":[[1,"3.1"]]}""",
            new JObject(((JObject)files[1]["data"]!).Properties().Select(p => new JProperty(p.Name, p.Value["rows"]))).ToString(Formatting.None));
    }

    [Fact]
    public async Task NewRows_ComeInBatchesOfTheLimit_AndStartOverForAnotherInstance()
    {
        var db = DataRun.CreateDatabase(Path.Combine(root, "limit.db"), "i-1");
        DataRun.Sql(db, "INSERT INTO runs(method) VALUES ('a'), ('b'), ('c');");

        var collector = Biomek(db, limit: 2);
        // Limit 2 with three rows: a full batch reports more and the single remaining row does
        // not. A pass with no rows writes no file.
        Assert.True(await collector.CollectDataAsync());
        Assert.False(await collector.CollectDataAsync());
        Assert.False(await collector.CollectDataAsync());
        Assert.Equal([2L, 1L], DataRun.Collected(Folder).Select(f => (long)f["rows"]!));

        // The database of another instrument instance: its rows are all new.
        DataRun.Sql(db, "UPDATE settings SET value = 'i-2';");
        // A new instance id restarts the thresholds, so rows 1 and 2 come again as a full batch.
        Assert.True(await Biomek(db, limit: 2).CollectDataAsync());
        var last = DataRun.Collected(Folder)[^1];
        Assert.Equal("i-2", last["instance"]);
        Assert.Equal("""[[1,"a",null],[2,"b",null]]""", last["data"]!["runs"]!["rows"]!.ToString(Formatting.None));
    }

    [Fact]
    public void Interval_IsIdleWithoutMore_AndHalvesTheBusyIntervalEachThresholdDownToTheMinimum()
    {
        using var host = new HostBuilder().Build();
        using var service = new DataService(new ConfigurationBuilder().Build(), host.Services.GetRequiredService<IHostEnvironment>(),
            NullLogger<DataService>.Instance, host.Services.GetRequiredService<IHostApplicationLifetime>(), Factory(new ConfigurationBuilder().Build()))
        {
            BusyInterval = 8000, IdleInterval = 60000, MinimumInterval = 1500, EscalateThreshold = 2,
        };

        bool[] more = [true, true, true, true, true, true, false, true];
        // Threshold 2: the busy interval halves after every second pass with more, giving 8000,
        // 4000 and 2000. The next step, 1000, is raised to the 1500 minimum. One pass without more
        // gives the idle 60000, and the next busy pass starts again at 8000.
        Assert.Equal([8000, 4000, 4000, 2000, 2000, 1500, 60000, 8000], more.Select(service.GetNextTimerInterval));

        service.EscalateThreshold = 0;
        // A threshold of 0 never escalates.
        Assert.Equal([8000, 8000, 8000], new[] { true, true, true }.Select(service.GetNextTimerInterval));
    }

    [Fact]
    public async Task SpoolCap_IsTheDefaultWithoutTheTwinsValue_ThenFollowsTheTwin_AndOutlivesPatchesWithoutIt()
    {
        // Set before the service is made, so each device's twin lands in a folder under root.
        Environment.SetEnvironmentVariable("IOTHUB_STANDIN_FOLDER", Path.Combine(root, "hub"));
        using var service = new IoTHubService(NullLogger.Instance);

        await service.SyncWithTwinAsync("HostName=localhost;DeviceId=no-cap;SharedAccessKey=a2V5");
        Assert.Equal(1024, service.MaxSpoolSizeInMb);

        var device = Path.Combine(root, "hub", "cap");
        WriteTwin(device, """{"instrument":{"maxSpoolSizeInMb":12.5}}""");
        await service.SyncWithTwinAsync("HostName=localhost;DeviceId=cap;SharedAccessKey=a2V5");
        Assert.Equal(12.5, service.MaxSpoolSizeInMb);

        WriteTwin(device, """{"instrument":{"maxSpoolSizeInMb":3}}""");
        // No sync call here: the new value has to arrive as a desired-property change.
        await Until(() => service.MaxSpoolSizeInMb == 3);
        // Waits until the change is reported, so the next twin write cannot overwrite one that has
        // not been handled.
        await Until(() => File.ReadAllText(Path.Combine(device, "twin.json")).Contains("DateTimeLastDesiredPropertyChangeReceived"));

        // A patch without the cap, outside the instrument node or inside it, keeps the cap.
        foreach (var desired in new[] { """{"instrument":{"maxSpoolSizeInMb":3},"note":1}""", """{"instrument":{"maxSpoolSizeInMb":3,"enableSyncClient":false},"note":1}""" })
        {
            WriteTwin(device, desired);
            // WriteTwin resets reported to empty, so the marker shows again only once this patch
            // has been handled.
            await Until(() => File.ReadAllText(Path.Combine(device, "twin.json")).Contains("DateTimeLastDesiredPropertyChangeReceived"));
            Assert.Equal(3, service.MaxSpoolSizeInMb);
        }
    }

    private string Folder => Path.Combine(root, "out");

    private static DataCollectorFactory Factory(IConfiguration configuration) => new(configuration, NullLogger<DataCollectorFactory>.Instance,
        new ServiceCollection().AddHttpClient().BuildServiceProvider().GetRequiredService<IHttpClientFactory>());

    private IDataCollector Biomek(string db, int limit = 5000)
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            [$"{FirstCollectorPath}:Type"] = "Biomek",
            [$"{FirstCollectorPath}:Name"] = name,
            [$"{FirstCollectorPath}:Source"] = db,
            [$"{FirstCollectorPath}:Instance"] = "SELECT [value] FROM [settings] WHERE [name] = 'InstanceId'",
            [$"{FirstCollectorPath}:Limit"] = limit.ToString(),
            [$"{FirstCollectorPath}:Folder"] = Folder,
            [$"{FirstCollectorPath}:Exclude:0"] = "settings",
        }).Build();
        return Factory(configuration).Create("OC-1", "Biomek", FirstCollectorPath);
    }

    private static void WriteTwin(string device, string desired)
    {
        Directory.CreateDirectory(device);
        // The twin is written beside the target and then moved over it, so it is never read half
        // written.
        File.WriteAllText(Path.Combine(device, ".twin.tmp"), "{\"desired\":" + desired + ",\"reported\":{}}");
        File.Move(Path.Combine(device, ".twin.tmp"), Path.Combine(device, "twin.json"), true);
    }

    private static async Task Until(Func<bool> condition)
    {
        // Up to 100 tries 50 ms apart, about 5 s, then the assert fails on a timeout.
        for (var i = 0; i < 100 && !condition(); i++)
        {
            await Task.Delay(50);
        }

        Assert.True(condition());
    }
}
