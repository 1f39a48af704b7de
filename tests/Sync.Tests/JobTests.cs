using System.IO.Compression;
using MeldaLin.Connect.Collectors;
using MeldaLin.Connect.Collectors.Common;
using MeldaLin.Connect.Sync;
using Microsoft.Azure.Storage.Blob;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace Sync.Tests;

/// <summary>The Sync program's jobs, each through the program started from its Program.Main.</summary>
[Collection("program")]
public class JobTests(Azurite azurite)
{
    [Fact]
    public async Task UploadsWatchedFilesZippedWithMetadataAndTier_ThenDeletesOrPreserves()
    {
        using var program = new SyncProgram(azurite, args: "--OblerelConnect:Folders:Info:Policy:PreserveFilesAfterUpload=true");
        var file = program.Drop("data/sub/a.txt", "hello sync");
        var excluded = program.Drop("data/b.tmp", "excluded");
        var info = program.Drop("info/os.txt", "preserved");

        var blob = await azurite.WaitForBlobAsync($"{program.Id}/data/sub/a.txt.zip");
        Assert.Equal(StandardBlobTier.Cool, blob.Properties.StandardBlobTier);
        Assert.Equal(file, blob.Metadata["source"]);
        Assert.Equal("data", blob.Metadata["prefix"]);
        Assert.Equal("CytoFlexSRT", blob.Metadata["Product"]);
        Assert.Equal("DEMO0001", blob.Metadata["SerialNumber"]);
        using (var zip = new ZipArchive(new MemoryStream(await DownloadAsync(blob))))
        {
            Assert.Equal("hello sync", new StreamReader(zip.GetEntry("a.txt").Open()).ReadToEnd());
        }

        var plain = await azurite.WaitForBlobAsync($"{program.Id}/info/os.txt");
        Assert.Equal(StandardBlobTier.Hot, plain.Properties.StandardBlobTier);
        Assert.Equal("preserved", System.Text.Encoding.UTF8.GetString(await DownloadAsync(plain)));
        Assert.True(await Env.WaitAsync(() => !File.Exists(file)));
        Assert.True(File.Exists(info));

        // The same content again is known by its hash: deleted without a new upload. The excluded file stays.
        var requests = program.Broker.Requests;
        program.Drop("data/sub/a.txt", "hello sync");
        Assert.True(await Env.WaitAsync(() => !File.Exists(file)));
        Assert.Equal(requests, program.Broker.Requests);
        Assert.True(File.Exists(excluded));
        Assert.False(await azurite.Container.GetBlockBlobReference($"{program.Id}/data/b.tmp.zip").ExistsAsync());
        Assert.Equal(0, await program.StopAsync());
    }

    [Fact]
    public async Task UnknownDeviceWritesError1001AndStopsUploading_MissingInstrumentConfigWrites1005()
    {
        using (var program = new SyncProgram(azurite, knownDevice: false))
        {
            program.Drop("data/1.txt", "one");
            program.Drop("data/2.txt", "two");
            Assert.True(await Env.WaitAsync(() => ErrorCodes(program).Contains(1001)), program.Output);
            await Task.Delay(1000);
            Assert.Equal(1, program.Broker.Requests);
        }

        using (var program = new SyncProgram(null, instrumentConfig: false))
        {
            Assert.True(await Env.WaitAsync(() => ErrorCodes(program).Contains(1005)), program.Output);
            Assert.Equal(0, await program.StopAsync());
        }
    }

    [Fact]
    public async Task PullAppLogsUploadsTheLogFolder()
    {
        using var program = new SyncProgram(azurite);
        Assert.True(await program.StartedAsync(), program.Output);

        Env.WriteDesired(program.Device, new JObject { ["manualPullAppLogs"] = true });

        var status = await azurite.WaitForBlobAsync($"{program.Id}/pulledLogs/meldalin.connect.status");
        Assert.Equal(StandardBlobTier.Cool, status.Properties.StandardBlobTier);
        Assert.Contains("LastActivityTime", System.Text.Encoding.UTF8.GetString(await DownloadAsync(status)));
        await azurite.WaitForBlobAsync($"{program.Id}/pulledLogs/meldalin.connect.sync{DateTime.Now:yyyyMMdd}.log");
        Assert.Equal(0, await program.StopAsync());
    }

    [Fact]
    public async Task TwinStopsAndRestartsSyncing_SetsTheQueueTimeout_AndGetsTheRequestedFiles()
    {
        var network = Path.Combine(Env.Root, "network.json");
        File.WriteAllText(network, "{\"dhcp\":true}");
        using var program = new SyncProgram(azurite, args: [
            $"--OblerelConnect:NetworkSettingFile={network}",
            $"--OblerelConnect:SoftwareVersionFile={Path.Combine(Env.ShippedConfig, "instrument.json")}"]);
        Assert.True(await program.StartedAsync(), program.Output);
        Assert.Equal("{\"dhcp\":true}", (string)program.Reported["instrument"]["networkSetting"]);
        Assert.Contains("OblerelConnectId", (string)program.Reported["instrument"]["softwareVersions"]);

        await SetDesiredAsync(program, new JObject { ["enableSyncClient"] = false });
        var file = program.Drop("data/c.txt", "later");
        await Task.Delay(2000);
        Assert.Equal(0, program.Broker.Requests);

        await SetDesiredAsync(program, new JObject { ["enableSyncClient"] = true });
        await azurite.WaitForBlobAsync($"{program.Id}/data/c.txt.zip");
        Assert.True(await Env.WaitAsync(() => !File.Exists(file)));

        // A queue timeout of 0 s: the watchdog ends the process as soon as a file waits (the service manager restarts it).
        await SetDesiredAsync(program, new JObject { ["enableSyncClient"] = true, ["syncQueueTimeout"] = 0, ["maximumExecutionTime"] = 60 });
        program.Drop("data/d.txt", "waits");
        Assert.True(await Env.WaitAsync(() => program.HasExited), program.Output);
    }

    [Fact]
    public async Task StatusFileIsWrittenWithTheLastActivityTime_AndAProxysPasswordIsNotShown()
    {
        var started = DateTime.Now.AddSeconds(-1);
        using var program = new SyncProgram(azurite, httpsProxy: "operator:s3cret@127.0.0.1:3128");
        Assert.True(await Env.WaitAsync(() => (DateTime?)program.Status?["LastActivityTime"] > started), program.Output);
        Assert.True(await program.StartedAsync());
        Assert.Empty(program.Status["Errors"]);
        Assert.Contains("Using HTTPS_PROXY: operator:", program.Output);
        Assert.DoesNotContain("s3cret", program.Output);
        Assert.Equal(0, await program.StopAsync());
    }

    [Fact]
    public async Task CollectorsNamedInTheSettingsAreLoaded_StartedAndStopped_AndReportToTheIoTHubService()
    {
        // Registered as Program.Main does; the Sync host starts the collector service on Windows only, so it is started here.
        // There is no instrument here: the SRT collectors wait for it half a second instead of a minute, and their first
        // run is put off (tests/SrtCollectors.Tests runs them).
        var configuration = new ConfigurationBuilder().AddJsonFile(Path.Combine(Env.ShippedConfig, "appsettings.sync.json"))
            .AddInMemoryCollection(Enumerable.Range(0, 2).SelectMany(i => new[] { ("WaitConnectionTimeMs", "500"), ("DueTime", "3600000") }
                .Select(setting => KeyValuePair.Create($"OblerelConnect:Collectors:ProductCollectors:CytoFlexSRT:{i}:Configuration:{setting.Item1}", (string?)setting.Item2))))
            .Build();
        var services = new ServiceCollection();
        services.AddSingleton<IConfiguration>(configuration);
        services.AddLogging(logging => logging.AddMonitoring().AddCollectors());
        services.AddCollectors(configuration.GetSection("OblerelConnect:Collectors"), configuration["OblerelConnect:Product"]);
        services.AddSingleton<ICollectorService, CollectorService>();
        services.AddSingleton<ICollectorFileService, CollectorFileService>();
        services.AddSingleton<IIoTHubService, IoTHubService>();
        using var provider = services.BuildServiceProvider();
        var collectors = provider.GetServices<ICollector>().ToList();
        Assert.Equal(["SystemInformationCollector", "TeamViewerCollector", "RegistryCollector", "DeviceLogCollector", "DeviceParameterCollector"],
            collectors.Select(c => c.GetType().Name));

        var iot = provider.GetRequiredService<IIoTHubService>();
        await iot.Connect("HostName=hub;DeviceId=collectors-tests;SharedAccessKey=a2V5");
        provider.GetRequiredService<IInfoReporterProvider>().SetInfoReporter(iot);
        collectors.OfType<SystemInformationCollector>().Single().UseCmd = false; // there is no cmd.exe here
        var service = provider.GetRequiredService<ICollectorService>();
        await service.StartAsync(CancellationToken.None);

        var twin = Path.Combine(Env.Root, "hub", "collectors-tests", "twin.json");
        Assert.True(await Env.WaitAsync(() => (string)Env.ReadJson(twin)?["reported"]?["instrument"]?["collectors"]?["systemInformation"] == Environment.OSVersion.VersionString));
        await service.StopAsync(CancellationToken.None);
        service.Dispose();
    }

    private static IEnumerable<int> ErrorCodes(SyncProgram program) =>
        program.Status?["Errors"]?.Select(e => (int)e["ErrorCode"]) ?? [];

    /// <summary>Sets desired properties and waits until the program has handled them (it then reports the time it did).</summary>
    private static async Task SetDesiredAsync(SyncProgram program, JObject instrument)
    {
        var before = (string)program.Reported?["DateTimeLastDesiredPropertyChangeReceived"];
        Env.WriteDesired(program.Device, instrument);
        Assert.True(await Env.WaitAsync(() => (string)program.Reported?["DateTimeLastDesiredPropertyChangeReceived"] != before), program.Output);
    }

    private static async Task<byte[]> DownloadAsync(CloudBlockBlob blob)
    {
        using var stream = new MemoryStream();
        await blob.DownloadToStreamAsync(stream);
        return stream.ToArray();
    }
}
