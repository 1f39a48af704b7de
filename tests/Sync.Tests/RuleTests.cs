using MeldaLin.Connect.Common;
using MeldaLin.Connect.Common.Monitoring;
using MeldaLin.Connect.Sync;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;

namespace Sync.Tests;

/// <summary>The rules the upload job rests on, through the executive and its queue item, with an uploader that records.</summary>
public class RuleTests
{
    private static readonly NullLogger Log = NullLogger.Instance;

    [Fact]
    public async Task BlobName_IsThePathBelowTheWatchedFolder_FlattenedOrNamedByTheHashByPolicy()
    {
        var folder = NewFolder();
        var file = Write(folder, "sub/dir/report.csv", "1,2");
        var names = new List<string>();
        foreach (var policy in new[]
        {
            new SyncFolderPolicy(Log), new SyncFolderPolicy(Log) { Flatten = true }, new SyncFolderPolicy(Log) { RenameFilesWithHash = true },
        })
        {
            policy.PreserveFilesAfterUpload = true;
            using var run = Run.Start();
            await run.Executive.AddToSyncQueueAsync(file, folder, policy, AddToQueueReason.InitialTraverseExistingFile);
            names.Add((await run.WaitForCallsAsync(1))[0].Destination);
        }

        Assert.Equal(["sub/dir/report.csv", "report.csv", $"sub/dir/{CommonUtils.HashFile(file)}.csv"], names);
    }

    [Fact]
    public async Task Exclusions_GlobalAndPolicyPatterns_CaseInsensitive_WithVariablesInsertedLiterally()
    {
        Environment.SetEnvironmentVariable("SYNC_TESTS_SKIPPED", "skip+1.txt");
        var folder = NewFolder();
        // A pattern still holding a #registry reference# is left out, so it excludes nothing.
        using var run = Run.Start(("Exclude:0", "%SYNC_TESTS_SKIPPED%$"), ("Exclude:1", "#InstrumentFolder#|keep"));
        var policy = new SyncFolderPolicy(Log).Configure(Config(("Exclude:0", @"\.bak$"), ("PreserveFilesAfterUpload", "true")));
        foreach (var name in new[] { "SKIP+1.TXT", "old.bak", "keep.txt" })
        {
            await run.Executive.AddToSyncQueueAsync(Write(folder, name, "x"), folder, policy, AddToQueueReason.InitialTraverseExistingFile);
        }

        await run.Executive.AddToSyncQueueAsync(Write(NewFolder(), "outside.txt", "x"), folder, policy, AddToQueueReason.InitialTraverseExistingFile);
        await run.WaitForCallsAsync(1);
        await Task.Delay(300);
        Assert.Equal(["keep.txt"], run.Calls.Select(c => c.Destination));
    }

    [Fact]
    public async Task HashSkip_AFileWithTheUploadedHashIsDeletedWithoutUpload_ChangedContentIsUploaded()
    {
        var folder = NewFolder();
        var hashes = Path.Combine(NewFolder(), "hash");
        var policy = new SyncFolderPolicy(Log) { HashFolder = hashes };
        using var run = Run.Start();

        async Task QueueAsync(string content)
        {
            var file = Write(folder, "sub/data.bin", content);
            await run.Executive.AddToSyncQueueAsync(file, folder, policy, AddToQueueReason.InitialTraverseExistingFile);
            Assert.True(await Env.WaitAsync(() => !File.Exists(file)));
        }

        await QueueAsync("first");
        var hashFile = Path.Combine(hashes, Path.GetRelativePath("/", folder), "sub", "data.bin.SHA256");
        Assert.Equal(CommonUtils.HashStream(new MemoryStream("first"u8.ToArray())), File.ReadAllText(hashFile));
        await QueueAsync("first");
        Assert.Single(run.Calls);
        await QueueAsync("second");
        Assert.Equal(2, run.Calls.Count);
    }

    [Fact]
    public async Task RetryDelay_IsTheRetryDelay_ThenOneSecondPerHttpFailure_TimesARandomHalfToOneAndAHalf()
    {
        var folder = NewFolder();
        using var run = Run.Start(("RetryDelay", "100"));
        run.Fail = count => count <= 2 ? new HttpRequestException("broker down") : null;
        await run.Executive.AddToSyncQueueAsync(Write(folder, "a.txt", "x"), folder, new SyncFolderPolicy(Log), AddToQueueReason.InitialTraverseExistingFile);

        var calls = await run.WaitForCallsAsync(3);
        var first = calls[1].Time - calls[0].Time;
        var second = calls[2].Time - calls[1].Time;
        Assert.InRange(first.TotalMilliseconds, 50, 500);
        Assert.InRange(second.TotalMilliseconds, 500, 2500);
    }

    [Fact]
    public async Task DueTime_IsTheTimeAddedPlusThePolicyDelayForAChangedFile()
    {
        var policy = new SyncFolderPolicy(Log) { Delay = 600, PreserveFilesAfterUpload = true };
        var now = DateTime.Now;
        var changed = new SyncQueueItem("/w/A.txt", "/w/", policy, now, AddToQueueReason.FileIsChanged);
        var existing = new SyncQueueItem("/w/b.txt", "/w/", policy, now, AddToQueueReason.InitialTraverseExistingFile);
        Assert.Equal(now.AddMilliseconds(600), changed.DueTime);
        Assert.False(changed.IsDue(now.AddMilliseconds(599)));
        Assert.True(existing.IsDue(now));
        Assert.True(changed.Matches("/W/a.TXT"));
        existing.AddReason(AddToQueueReason.FileIsChanged);
        changed.AddReason(AddToQueueReason.InitialTraverseExistingFile);
        Assert.Equal([AddToQueueReason.FileIsChanged, AddToQueueReason.FileIsChanged], new[] { existing.AddingReason, changed.AddingReason });

        var folder = NewFolder();
        using var run = Run.Start();
        var added = DateTime.Now;
        await run.Executive.AddToSyncQueueAsync(Write(folder, "c.txt", "x"), folder, policy, AddToQueueReason.FileIsChanged);
        Assert.True((await run.WaitForCallsAsync(1))[0].Time - added >= TimeSpan.FromMilliseconds(600));
    }

    [Fact]
    public void UploadSource_IsTheFile_OrATemporaryCopyDeletedAfterwardsOnceTheFileIsToBePreserved()
    {
        var file = Write(NewFolder(), "locked.txt", "content");
        var item = new SyncQueueItem(file, Path.GetDirectoryName(file), new SyncFolderPolicy(Log), DateTime.Now, AddToQueueReason.FileIsChanged);
        using (var source = new SyncUploadSource(item))
        {
            Assert.Equal(file, source.Filename);
        }

        item.SetPreserveFile(true);
        string copy;
        using (var source = new SyncUploadSource(item))
        {
            copy = source.Filename;
            Assert.NotEqual(file, copy);
            Assert.Equal("content", File.ReadAllText(copy));
        }

        Assert.False(File.Exists(copy));
        Assert.True(File.Exists(file));
    }

    [Fact]
    public async Task AppLogUploadFailure_WritesError1004_AndReportsTheMonitoringStatusToTheTwin()
    {
        var iot = new IoTHubService(NullLogger<IoTHubService>.Instance, new ConfigurationBuilder().Build());
        await iot.Connect("HostName=hub;DeviceId=monitoring-tests;SharedAccessKey=a2V5");
        var reporter = new MonitoringStatusReporterProvider();
        reporter.SetMonitoringStatusReporter(iot);
        var logs = AppLogUtils.GetLogDirectory();
        var recorder = new Recorder { Fail = _ => new HttpRequestException("broker down") };
        using var run = new Run(new SyncExecutive(Log, recorder, new SystemStatusCollector(), reporter) { RetryLimit = 0 }, recorder);
        await run.Executive.AddToSyncQueueAsync(Write(logs, "app.log", "x"), logs, new SyncFolderPolicy(Log), AddToQueueReason.InitialTraverseExistingFile);

        var twin = Path.Combine(Env.Root, "hub", "monitoring-tests", "twin.json");
        Assert.True(await Env.WaitAsync(() => ((string)Env.ReadJson(twin)?["reported"]?["instrument"]?["monitoring"])?.Contains("broker down") == true));
        var status = Env.ReadJson(Path.Combine(logs, "meldalin.connect.status"));
        Assert.Contains(1004, status["Errors"].Select(e => (int)e["ErrorCode"]));
    }

    private static string NewFolder() => Directory.CreateTempSubdirectory("sync-rules").FullName + Path.DirectorySeparatorChar;

    private static string Write(string folder, string name, string content)
    {
        var file = Path.Combine(folder, name);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, content);
        return file;
    }

    private static IConfiguration Config(params (string Key, string Value)[] values) =>
        new ConfigurationBuilder().AddInMemoryCollection(values.Select(v => KeyValuePair.Create(v.Key, v.Value))).Build();

    /// <summary>An executive configured from settings, uploading through a recorder, its upload loop running.</summary>
    private sealed class Run(SyncExecutive executive, Recorder recorder) : IDisposable
    {
        private readonly Task _loop = executive.UploadFilesAsync(CancellationToken.None);

        public SyncExecutive Executive => executive;

        public List<(string Destination, DateTime Time)> Calls => recorder.Calls;

        public Func<int, Exception> Fail { set => recorder.Fail = value; }

        public static Run Start(params (string Key, string Value)[] settings)
        {
            var recorder = new Recorder();
            return new Run(new SyncExecutive(Log, recorder).Configure(Config(settings)), recorder);
        }

        public async Task<List<(string Destination, DateTime Time)>> WaitForCallsAsync(int count)
        {
            Assert.True(await Env.WaitAsync(() => Calls.Count >= count, 5000));
            lock (Calls) return Calls.ToList();
        }

        public void Dispose()
        {
            executive.StopAsync().GetAwaiter().GetResult();
            _loop.GetAwaiter().GetResult();
        }
    }

    private sealed class Recorder : ISyncUploader
    {
        public List<(string Destination, DateTime Time)> Calls { get; } = new();

        public Func<int, Exception> Fail { get; set; } = _ => null;

        public void ReloadConfiguration(IInstrumentConfigStore configStore)
        {
        }

        public Task UploadAsync(string storageAccessTier, string prefixInPolicy, string source, string content, Stream sourceStream, string destination, long size,
            IDictionary<string, string> metadata, bool zip = false, int maximumExecutionTime = 0, CancellationToken cancellationToken = default)
        {
            lock (Calls)
            {
                Calls.Add((destination, DateTime.Now));
                return Fail(Calls.Count) is { } failure ? throw failure : Task.CompletedTask;
            }
        }

        public Task UploadAppLogsAsync() => Task.CompletedTask;
    }
}
