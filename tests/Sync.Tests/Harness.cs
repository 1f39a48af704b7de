using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Azure.Storage;
using Microsoft.Azure.Storage.Blob;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UploadTokenBroker;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sync.Tests;

/// <summary>Paths and helpers shared by the tests; the in-process tests get their own folders through the environment.</summary>
internal static class Env
{
    /// <summary>
    /// One temp root serves the whole test run; each SyncProgram also gets its own root.
    /// </summary>
    public static readonly string Root = Directory.CreateTempSubdirectory("sync-tests").FullName;
    public static readonly string RepoRoot = FindRepoRoot();
    public static readonly string ShippedConfig = Path.Combine(RepoRoot, "010_MeldaLinConnectSync", "config");
    public const string DemoDevice = "meldalin-sync-demo";

    /// <summary>
    /// Runs when the test assembly loads, so the variables are set before any test code reads them.
    /// </summary>
    [ModuleInitializer]
    internal static void Initialize()
    {
        Environment.SetEnvironmentVariable("MELDALIN_CONNECT_LOG", Path.Combine(Root, "logs") + Path.DirectorySeparatorChar);
        Environment.SetEnvironmentVariable("MELDALIN_CONNECT_TRANSFER", Path.Combine(Root, "transfer") + Path.DirectorySeparatorChar);
        Environment.SetEnvironmentVariable("IOTHUB_STANDIN_FOLDER", Path.Combine(Root, "hub"));
    }

    public static async Task<bool> WaitAsync(Func<bool> condition, int milliseconds = 60000)
    {
        var watch = Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.ElapsedMilliseconds > milliseconds) return false;
            await Task.Delay(100);
        }

        return true;
    }

    /// <summary>Reads a JSON file, times kept as written, or null while it is missing or being written.</summary>
    public static JObject ReadJson(string file)
    {
        // DateParseHandling.None keeps date strings as written instead of turning them into
        // DateTime values.
        try { return JsonConvert.DeserializeObject<JObject>(File.ReadAllText(file), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }); }
        catch (Exception e) when (e is IOException or JsonException) { return null; }
    }

    public static void WriteDesired(string deviceFolder, JObject instrument)
    {
        // A missing or unreadable twin starts over with an empty reported section.
        var twin = ReadJson(Path.Combine(deviceFolder, "twin.json")) ?? new JObject { ["reported"] = new JObject() };
        twin["desired"] = new JObject { ["instrument"] = instrument };
        // The twin is written to a temp file and moved over twin.json, so a reader never sees a
        // half-written twin.
        File.WriteAllText(Path.Combine(deviceFolder, ".twin.tmp"), twin.ToString());
        File.Move(Path.Combine(deviceFolder, ".twin.tmp"), Path.Combine(deviceFolder, "twin.json"), true);
    }

    private static string FindRepoRoot()
    {
        var folder = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(folder.FullName, "Connect.sln"))) folder = folder.Parent;
        return folder.FullName;
    }
}

/// <summary>Azurite's blob service on a free port, in memory, for the whole collection.</summary>
public sealed class Azurite : IAsyncLifetime
{
    private Process _process;

    public CloudBlobContainer Container { get; private set; }

    public string ConnectionString { get; private set; }

    public async Task InitializeAsync()
    {
        var port = TestPorts.FreePort();
        _process = Process.Start(new ProcessStartInfo(Path.Combine(Env.RepoRoot, ".tools", "node_modules", ".bin", "azurite-blob"))
        {
            ArgumentList = { "--blobHost", "127.0.0.1", "--blobPort", port.ToString(), "--inMemoryPersistence", "--silent" },
        });
        // This is the development account Azurite accepts, with the blob endpoint on the chosen
        // port.
        ConnectionString = "DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;"
            + "AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;"
            + $"BlobEndpoint=http://127.0.0.1:{port}/devstoreaccount1;";
        Container = CloudStorageAccount.Parse(ConnectionString).CreateCloudBlobClient().GetContainerReference("uploads");
        // Waits up to 30 s until the port accepts a TCP connection.
        Assert.True(await Env.WaitAsync(() => { try { using var c = new TcpClient("127.0.0.1", port); return true; } catch (SocketException) { return false; } }, 30000));
    }

    public Task DisposeAsync()
    {
        // The whole process tree is killed, child processes included.
        _process.Kill(true);
        return Task.CompletedTask;
    }

    public async Task<CloudBlockBlob> WaitForBlobAsync(string name)
    {
        // The program sets the access tier after the upload: wait for a tier that is no longer the account's default.
        var blob = Container.GetBlockBlobReference(name);
        // The async blob calls are waited on synchronously because the condition is a plain
        // Func<bool>.
        Assert.True(await Env.WaitAsync(() => blob.ExistsAsync().GetAwaiter().GetResult()
            && blob.FetchAttributesAsync().ContinueWith(_ => blob.Properties.BlobTierInferred == false).GetAwaiter().GetResult()), $"no blob {name}");
        return blob;
    }
}

/// <summary>
/// Tests in the "program" collection share one Azurite instance.
/// </summary>
[CollectionDefinition("program")]
public class ProgramCollection : ICollectionFixture<Azurite>
{
}

/// <summary>
/// The Sync program, started the way a user does (dotnet MeldaLin.Connect.Sync.dll) with the shipped settings copied into
/// its own config folder, its own transfer, log and IoT Hub stand-in folders, and an upload-token broker stand-in.
/// </summary>
internal sealed class SyncProgram : IDisposable
{
    private readonly Process _process;
    private readonly StringBuilder _output = new();

    public SyncProgram(Azurite azurite, bool knownDevice = true, bool instrumentConfig = true, string httpsProxy = null, params string[] args)
    {
        Root = Directory.CreateTempSubdirectory("sync-run").FullName;
        Directory.CreateDirectory(Path.Combine(Root, "config"));
        File.Copy(Path.Combine(Env.ShippedConfig, "appsettings.sync.json"), Path.Combine(Root, "config", "appsettings.sync.json"));
        // Without instrumentConfig, the program starts with no instrument.json.
        if (instrumentConfig) File.Copy(Path.Combine(Env.ShippedConfig, "instrument.json"), Path.Combine(Root, "config", "instrument.json"));

        var port = TestPorts.FreePort();
        // An unknown device leaves the broker with an empty device list.
        var devices = knownDevice ? File.ReadAllLines(Path.Combine(Env.RepoRoot, "stubs", "UploadTokenBroker", "devices.txt")) : [];
        // Without Azurite, the broker gets the development storage connection string.
        Broker = new TokenBroker(port, azurite?.ConnectionString ?? "UseDevelopmentStorage=true", "uploads", devices);
        Broker.Start();

        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "MeldaLin.Connect.Sync.dll"));
        // The fixed settings come after the caller's args, and for the same key the later
        // command-line value wins.
        foreach (var arg in args.Concat([
            $"--OblerelConnect:OblerelConnectId={Id}",
            $"--OblerelConnect:BrokerUrl=http://127.0.0.1:{port}/api/upload-token",
            $"--OblerelConnect:Folders:Data:Policy:HashFolder={Path.Combine(Root, "hash")}"]))
        {
            start.ArgumentList.Add(arg);
        }

        // The folders are given with a trailing separator.
        start.Environment["MELDALIN_CONNECT_CONFIG"] = Path.Combine(Root, "config") + Path.DirectorySeparatorChar;
        start.Environment["MELDALIN_CONNECT_TRANSFER"] = Transfer + Path.DirectorySeparatorChar;
        start.Environment["MELDALIN_CONNECT_LOG"] = Logs + Path.DirectorySeparatorChar;
        start.Environment["IOTHUB_STANDIN_FOLDER"] = Path.Combine(Root, "hub");
        // An inherited HTTPS_PROXY is removed, so the program sees a proxy only when the test
        // passes one.
        start.Environment.Remove("HTTPS_PROXY");
        if (httpsProxy != null) start.Environment["HTTPS_PROXY"] = httpsProxy;
        _process = Process.Start(start);
        // Output events arrive on other threads. The lock keeps appended lines from interleaving
        // with reads of Output.
        _process.OutputDataReceived += (_, e) => { lock (_output) _output.AppendLine(e.Data); };
        _process.ErrorDataReceived += (_, e) => { lock (_output) _output.AppendLine(e.Data); };
        _process.BeginOutputReadLine();
        _process.BeginErrorReadLine();
    }

    public string Root { get; }

    /// <summary>
    /// Each run gets a fresh id: "OC-" followed by 8 hex digits.
    /// </summary>
    public string Id { get; } = "OC-" + Guid.NewGuid().ToString("N")[..8];

    public string Transfer => Path.Combine(Root, "transfer");

    public string Logs => Path.Combine(Root, "logs");

    public string Device => Path.Combine(Root, "hub", Env.DemoDevice);

    public TokenBroker Broker { get; }

    public string Output { get { lock (_output) return _output.ToString(); } }

    public JObject Status => Env.ReadJson(Path.Combine(Logs, "meldalin.connect.status"));

    public JObject Reported => (JObject)Env.ReadJson(Path.Combine(Device, "twin.json"))?["reported"];

    public bool HasExited => _process.HasExited;

    /// <summary>
    /// The program counts as started once the host writes "Application started".
    /// </summary>
    public Task<bool> StartedAsync() => Env.WaitAsync(() => Output.Contains("Application started"));

    public string Drop(string relativePath, string content)
    {
        var file = Path.Combine(Transfer, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, content);
        return file;
    }

    /// <summary>Stops the program as the service manager or Ctrl+C does (SIGTERM) and returns its exit code.</summary>
    public async Task<int> StopAsync()
    {
        // Signal 15 is SIGTERM, and kill returns 0 on success. This works only where libc is
        // present.
        Assert.Equal(0, kill(_process.Id, 15));
        using var timeout = new CancellationTokenSource(20000);
        // After 20 s the wait throws instead of hanging the test.
        await _process.WaitForExitAsync(timeout.Token);
        return _process.ExitCode;
    }

    public void Dispose()
    {
        // A process still running after a test is killed together with its children.
        if (!_process.HasExited) _process.Kill(true);
        Broker.Dispose();
    }

    [DllImport("libc", SetLastError = true)]
    private static extern int kill(int pid, int signal);
}
