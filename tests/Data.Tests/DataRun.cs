using System.Data.SQLite;
using System.Diagnostics;
using MeldaLin.Connect.Common;
using Newtonsoft.Json.Linq;
using SwishSqlEndpoint;

namespace Data.Tests;

/// <summary>
/// A run of the Data program in a temporary folder: the shipped settings in config/, a Biomek database at the
/// shipped Source (config/biomek.db), a Swish database behind the Swish stand-in on a free port, and the IoT Hub
/// stand-in's folder. <see cref="Start"/> runs Program.Main in a child process with the environment pointing there.
/// </summary>
internal sealed class DataRun : IDisposable
{
    public const string Schema = """
        CREATE TABLE settings(name TEXT PRIMARY KEY, value TEXT);
        CREATE TABLE runs(id INTEGER PRIMARY KEY, method TEXT, status TEXT);
        CREATE TABLE events(time TEXT, message TEXT);
        """;

    private readonly SwishEndpoint endpoint;
    /// <summary>
    /// The first 8 hex characters of a GUID make this run's collector names and state files unique.
    /// </summary>
    private readonly string id = Guid.NewGuid().ToString("N")[..8];

    public DataRun()
    {
        Root = Directory.CreateTempSubdirectory("data-tests").FullName;
        // Kept with a trailing separator, as the transfer folder is at 633.
        Config = Path.Combine(Root, "config") + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(Config);
        // File.Copy throws if the target exists; the config folder is new, so nothing clashes.
        foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "shipped-config")))
        {
            File.Copy(file, Path.Combine(Config, Path.GetFileName(file)));
        }

        // The file name matches the Source in the shipped settings.
        BiomekDb = CreateDatabase(Path.Combine(Config, "biomek.db"), "biomek-1");
        SwishDb = CreateDatabase(Path.Combine(Root, "swish.db"), "swish-1");
        endpoint = new SwishEndpoint(SwishDb, TestPorts.FreePort());
        // Every run starts with a twin giving a 1024 MB spool limit.
        SetMaxSpoolSizeInMb(1024);
    }

    public string Root { get; }

    public string Config { get; }

    public string BiomekDb { get; }

    public string SwishDb { get; }

    public string BiomekFolder => Path.Combine(Root, "transfer", "biomek");

    public string SwishFolder => Path.Combine(Root, "transfer", "swish");

    public static string CreateDatabase(string file, string instance, string schema = Schema)
    {
        // One command runs the schema and the InstanceId row together.
        Sql(file, schema + $"INSERT INTO settings VALUES ('InstanceId', '{instance}');");
        return file;
    }

    public static void Sql(string file, string sql)
    {
        using var connection = new SQLiteConnection($"Data Source={file}");
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        command.ExecuteNonQuery();
    }

    /// <summary>The collected files of a folder, each checked to be named by the hash of its content, oldest first.</summary>
    public static List<JObject> Collected(string folder)
    {
        // A missing folder gives an empty list; files are ordered by last write time.
        var files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.json").OrderBy(File.GetLastWriteTimeUtc).ToList() : [];
        Assert.All(files, f => Assert.Equal(CommonUtils.HashFile(f) + ".json", Path.GetFileName(f)));
        return files.Select(f => JObject.Parse(File.ReadAllText(f))).ToList();
    }

    /// <summary>Sets the desired instrument.maxSpoolSizeInMb of the device named in the shipped instrument.json.</summary>
    public void SetMaxSpoolSizeInMb(double value)
    {
        // The folder name must equal the device named in the shipped instrument.json.
        var device = Path.Combine(Root, "hub", "data-device");
        Directory.CreateDirectory(device);
        var twin = new JObject { ["desired"] = new JObject { ["instrument"] = new JObject { ["maxSpoolSizeInMb"] = value } }, ["reported"] = new JObject() };
        // Written under a temporary name and then moved over twin.json, so the file is replaced in
        // one step rather than written in place.
        File.WriteAllText(Path.Combine(device, ".twin.tmp"), twin.ToString());
        File.Move(Path.Combine(device, ".twin.tmp"), Path.Combine(device, "twin.json"), true);
    }

    /// <summary>Starts the Data program; the collector names are unique to this run, so is their state.</summary>
    public RunningProgram Start(params string[] settings)
    {
        var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = Root,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "MeldaLin.Connect.Data.dll"));
        foreach (var setting in settings.Concat([
            $"--OblerelConnect:DataCollectors:0:Name=biomek-{id}",
            $"--OblerelConnect:DataCollectors:1:Name=swish-{id}",
            $"--OblerelConnect:DataCollectors:1:Source={endpoint.Url}query?sql="]))
        {
            start.ArgumentList.Add(setting);
        }

        start.Environment["MELDALIN_CONNECT_CONFIG"] = Config;
        // Ends with a separator, like the Config folder.
        start.Environment["MELDALIN_CONNECT_TRANSFER"] = Path.Combine(Root, "transfer") + Path.DirectorySeparatorChar;
        start.Environment["MELDALIN_CONNECT_LOG"] = Path.Combine(Root, "logs");
        start.Environment["IOTHUB_STANDIN_FOLDER"] = Path.Combine(Root, "hub");
        return new RunningProgram(Process.Start(start)!);
    }

    public void Dispose()
    {
        endpoint.Dispose();
        foreach (var name in new[] { "biomek", "swish" })
        {
            // The state files sit beside the test binaries, outside Root, so they are removed by
            // name: upper-cased <name>-<id>.json.
            File.Delete(Path.Combine(AppContext.BaseDirectory, "state", $"{name}-{id}.json".ToUpperInvariant()));
        }

        try
        {
            // A folder still in use is left behind rather than failing the test.
            Directory.Delete(Root, true);
        }
        catch (IOException)
        {
        }
    }
}

/// <summary>The Data program running in a child process; its console lines are gathered as they come.</summary>
internal sealed class RunningProgram : IDisposable
{
    private readonly Process process;
    private readonly List<string> lines = [];

    public RunningProgram(Process process)
    {
        this.process = process;
        // Output and error lines arrive on separate threads, so both lock the list; a null line
        // marks the end of the stream.
        process.OutputDataReceived += (_, e) => { lock (lines) { if (e.Data != null) lines.Add(e.Data.Trim()); } };
        process.ErrorDataReceived += (_, e) => { lock (lines) { if (e.Data != null) lines.Add(e.Data.Trim()); } };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    /// <summary>Waits until <paramref name="count"/> lines start with <paramref name="text"/>, and returns those lines.</summary>
    public async Task<List<string>> WaitForAsync(string text, int count = 1)
    {
        // Sixty seconds in all for the lines to appear.
        var deadline = DateTime.UtcNow.AddSeconds(60);
        while (true)
        {
            lock (lines)
            {
                var found = lines.Where(l => l.StartsWith(text, StringComparison.Ordinal)).ToList();
                if (found.Count >= count)
                {
                    return found;
                }

                // Fails at once if the process has exited, listing every line seen so far.
                Assert.False(process.HasExited || DateTime.UtcNow > deadline, $"No '{text}' x{count} in:\n{string.Join("\n", lines)}");
            }

            await Task.Delay(50);
        }
    }

    public void Dispose()
    {
        // Kill(true) ends the whole process tree, not only the Data program.
        process.Kill(true);
        process.WaitForExit();
        process.Dispose();
    }
}
