using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using CyvaLia;
using Grpc.Core;
using MeldaLin.Connect;
using MeldaLin.Connect.Common;
using Newtonsoft.Json.Linq;
using static OblerelConnect.Tests.ServerFixture;

namespace OblerelConnect.Tests;

/// <summary>
/// One server is shared by every test in the class, so messages queued by one test stay visible to
/// the next. This is why tests call DrainQueues.
/// </summary>
public class NotificationServerTests(ServerFixture server) : IClassFixture<ServerFixture>
{
    private const string RsuPatch = "{\"tag\":\"RSUPATCH\",\"version\":\"1.2.3\"}";
    private const string TeamViewerNotice = "Remote support software (TeamViewer) is no longer present on your system";

    [Fact]
    public async Task CloudMessagesAreStreamedToAnAuthorisedClientOnly()
    {
        // The queues are drained first, because the shared server may still hold another test's
        // messages.
        server.DrainQueues();
        await server.DeliverAsync("Maintenance is planned tonight", RsuPatch);

        // The call without a token is refused and takes no message. Both messages are still there
        // for the authorised calls below.
        var refused = await Assert.ThrowsAsync<RpcException>(() => FirstAsync(server.Client.ReceiveMessageFromIoTHub(new IoTHubRequest())));
        Assert.Equal(StatusCode.Unauthenticated, refused.StatusCode);

        Assert.Equal("Maintenance is planned tonight", await FirstAsync(server.Client.ReceiveMessageFromIoTHub(new IoTHubRequest(), Bearer(ClientKey))));
        Assert.Equal(RsuPatch, await FirstAsync(server.Client.GetRSUInformationFromIoTHub(new IoTHubRequest(), Bearer(ClientKey))));
    }

    [Fact]
    public async Task ClientMessagesReachTheHubAsEvents()
    {
        var headers = Bearer(ClientKey);
        Assert.Equal("Ok", (await server.Client.SendMessageToIoTHubAsync(new IoTHubRequest { Message = "client message" }, headers)).Message);
        Assert.Equal("System information sent", await FirstAsync(server.Client.SendSystemInformationToIoTHub(new IoTHubRequest { Message = "{\"cpu\":\"x64\"}" }, headers)));
        Assert.Equal("Patch status sent", await FirstAsync(server.Client.SendPatchStatusToIoTHub(new IoTHubRequest { Message = "{\"patch\":\"installed\"}" }, headers)));
        Assert.Equal("Patch logs sent", await FirstAsync(server.Client.SendPatchLogsToIoTHub(new IoTHubRequest { Message = "patch log lines" }, headers)));

        // Every event sent to the hub becomes a file under events. The hub also holds "Service
        // started" and other tests' events, so only containment is checked.
        var events = Directory.GetFiles(Path.Combine(server.Device, "events")).Select(File.ReadAllText).ToList();
        Assert.Subset(events.ToHashSet(), new HashSet<string> { "client message", "{\"cpu\":\"x64\"}", "{\"patch\":\"installed\"}", "patch log lines" });
    }

    [Fact]
    public async Task HelloOsInformationAndDownloadTrigger()
    {
        server.DrainQueues();
        Assert.Equal("Hello lab", (await server.Client.SayHelloAsync(new HelloRequest { Name = "lab" })).Message);

        var os = await server.Client.GetOSInformationAsync(new OSInfoRequest(), Bearer(ClientKey));
        // The server runs in this process, so its architecture is the test's own.
        Assert.Equal(RuntimeInformation.OSArchitecture.ToString(), os.OsArchitecture);
        Assert.NotEmpty(os.OsName);

        var download = await server.Client.StartDownloadAsync(new DownloadRequest { Reason = "user" }, Bearer(ClientKey));
        Assert.True(download.Success);
        // The queue was drained at the start, so the RSU stream's first reply is the trigger that
        // StartDownload queued.
        Assert.Equal("triggerAutoDownload", (string)JObject.Parse(await FirstAsync(server.Client.GetRSUInformationFromIoTHub(new IoTHubRequest(), Bearer(ClientKey))))["tag"]!);
    }

    [Fact]
    public async Task ProxyCheckFlagReappliesTheProxyThenIsCleared()
    {
        // This is the real application data file. Its content is saved and put back in finally.
        var file = Path.Combine(CommonUtils.ApplicationData, "config", "proxycheckconfig.json");
        var before = File.Exists(file) ? File.ReadAllText(file) : null;
        var saved = WebRequest.DefaultWebProxy;
        // What the watcher's 3-minute debounce timer calls.
        var watcher = typeof(NotificationService).GetField("_proxyConfigWatcherService", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(server.Service)!;
        // This reaches a private field and method by reflection. Renaming either one throws here.
        var handle = () => (Task)watcher.GetType().GetMethod("HandleProxyConfigChangeAsync", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(watcher, null)!;
        try
        {
            // Re-applying sets WebRequest.DefaultWebProxy to the saved proxy, else to the system's (on Linux: no proxy saved).
            var sentinel = WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
            // With notificationserver false, the proxy is left untouched.
            File.WriteAllText(file, "{\"InformedClients\":{\"notificationserver\":false,\"miravex\":true}}");
            await handle();
            Assert.Same(sentinel, WebRequest.DefaultWebProxy);

            // With notificationserver true, the proxy is applied again and only this server's flag
            // is reset. The miravex flag stays true.
            File.WriteAllText(file, "{\"InformedClients\":{\"notificationserver\":true,\"miravex\":true}}");
            await handle();
            Assert.NotSame(sentinel, WebRequest.DefaultWebProxy);
            var flags = JObject.Parse(File.ReadAllText(file))["InformedClients"]!;
            Assert.False((bool)flags["notificationserver"]!);
            Assert.True((bool)flags["miravex"]!);
        }
        finally
        {
            WebRequest.DefaultWebProxy = saved;
            if (before == null) File.Delete(file); else File.WriteAllText(file, before);
        }
    }

    [Fact]
    public void WithoutInstrumentConfigTheServerRefusesToStartAndLogsWhy()
    {
        var root = Directory.CreateTempSubdirectory("oblerelconnect-noconfig").FullName;
        // Only appsettings.service.json is copied, so instrument.json is missing.
        var config = CopyShippedConfig(root, withInstrument: false);
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "OblerelConnect.dll"));
        // A free port of its own keeps this process clear of the fixture's server.
        start.ArgumentList.Add($"--Kestrel:Endpoints:Http:Url=http://127.0.0.1:{TestPorts.FreePort()}");
        start.Environment["MELDALIN_CONNECT_CONFIG"] = config;
        start.Environment["MELDALIN_CONNECT_LOG"] = Path.Combine(root, "logs");
        start.Environment["IOTHUB_STANDIN_FOLDER"] = Path.Combine(root, "hub");

        using var process = Process.Start(start)!;
        // Both streams are read, so the child can't block on a full output pipe.
        _ = process.StandardOutput.ReadToEndAsync();
        _ = process.StandardError.ReadToEndAsync();
        if (!process.WaitForExit(60000)) process.Kill();

        Assert.NotEqual(0, process.ExitCode);
        var log = File.ReadAllText(Directory.GetFiles(Path.Combine(root, "logs")).Single());
        Assert.Contains("The configuration file is not prepared.", log);
        // The config path ends with a separator, so the logged path reads
        // ".../config/instrument.json".
        Assert.Contains($"Config file {config}instrument.json not found", log);
    }

    [Fact]
    public async Task CloudMessages_AreSortedIntoNotificationOrRsuQueue()
    {
        server.DrainQueues();
        // Of these, only the string tag "RSUPATCH" reaches the RSU queue. The other tag, the
        // numeric tag and the array end up in neither queue.
        await server.DeliverAsync("plain notice", RsuPatch, "{\"tag\":\"OTHER\"}", "{\"tag\":1}", "[\"RSUPATCH\"]");

        Assert.Equal(new[] { "plain notice" }, server.Messages.MessagesNotification);
        Assert.Equal(new[] { RsuPatch }, server.Messages.MessagesRSU);
        server.DrainQueues();
    }

    [Fact]
    public async Task TeamViewerNotice_IsANotificationOnlyWhenTeamViewerIsMissing()
    {
        server.DrainQueues();
        // The notice is upper-cased to show the match ignores case. Despite its RSUPATCH tag, it
        // never goes to the RSU queue.
        var notice = "{\"tag\":\"RSUPATCH\",\"text\":\"" + TeamViewerNotice.ToUpperInvariant() + "\"}";
        await server.DeliverAsync(notice);

        // The result depends on the machine: when the software is installed, the notice is
        // dropped.
        Assert.Equal(TeamViewerHelper.IsTeamViewerInstalled() ? [] : new[] { notice }, server.Messages.MessagesNotification);
        Assert.Empty(server.Messages.MessagesRSU);
        server.DrainQueues();
    }

    [Fact]
    public async Task Tokens_SignedWithAnotherKeyOrExpired_AreRefused()
    {
        // The first key is 32 bytes or more, which HS256 signing needs, and it differs from
        // ClientKey. The second token's expiry is ten minutes in the past.
        foreach (var headers in new[] { Bearer("another-key-that-is-long-enough-for-HS256!"), Bearer(ClientKey, DateTime.Now.AddMinutes(-10)) })
        {
            var refused = await Assert.ThrowsAsync<RpcException>(() => server.Client.GetOSInformationAsync(new OSInfoRequest(), headers).ResponseAsync);
            Assert.Equal(StatusCode.Unauthenticated, refused.StatusCode);
        }
    }
}
