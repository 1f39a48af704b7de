using System.Security.Cryptography;
using System.Text;
using MeldaLin.Connect.Common;
using MeldaLin.Connect.Common.InstrumentConfig;
using MeldaLin.Connect.Common.IoT;
using MeldaLin.Connect.Common.StatusFile;
using MeldaLin.Connect.Common.StatusFile.Internal;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Common.Tests;

public class CommonTests
{
    /// <summary>
    /// Created once for the whole class, so every test in it shares this folder.
    /// </summary>
    private static readonly string Root = Directory.CreateTempSubdirectory("common-tests").FullName;

    static CommonTests()
    {
        Environment.SetEnvironmentVariable("MELDALIN_CONNECT_LOG", Path.Combine(Root, "logs"));
        Environment.SetEnvironmentVariable("IOTHUB_STANDIN_FOLDER", Path.Combine(Root, "hub"));
    }

    [Fact]
    public async Task StatusFile_RecordsReplacesAndClearsErrors()
    {
        await StatusFileUtils.InitializeAsync();
        await StatusFileUtils.AddFilesUploadErrorAsync();
        await StatusFileUtils.AddFilesUploadErrorAsync();
        await StatusFileUtils.AddInstrumentConfigNotExistErrorAsync();

        var status = ReadStatus();
        // Two upload errors leave a single 1006 entry, and 1006 stays ahead of 1005 in the order
        // the errors were first added.
        Assert.Equal(new[] { 1006, 1005 }, status.Errors.Select(e => e.ErrorCode));

        await StatusFileUtils.RemoveFilesUploadErrorAsync();
        await StatusFileUtils.UpdateLastActivityTimeAsync();

        status = ReadStatus();
        Assert.Equal(1005, Assert.Single(status.Errors).ErrorCode);
        Assert.NotNull(status.LastActivityTime);
        // The status file lands in the folder named by MELDALIN_CONNECT_LOG.
        Assert.Equal(Path.Combine(Root, "logs", "meldalin.connect.status"), StatusFileWritter.LogFileWithFullPath);
    }

    [Fact]
    public void InstrumentConfigStore_ReadsValidFileAndRejectsEmptyField()
    {
        // The section holds the connection string encrypted; the store is expected to give it back
        // in plain text.
        var store = new InstrumentConfigStore().Configure(InstrumentSection("HostName=h;DeviceId=d;SharedAccessKey=k", "Lab-1"));
        Assert.True(store.IsValid);
        Assert.Equal("HostName=h;DeviceId=d;SharedAccessKey=k", store.PrimaryConnString);
        Assert.Equal("SN-42", store.SerialNumber);

        // An empty TenantId alone makes the section invalid.
        Assert.False(new InstrumentConfigStore().Configure(InstrumentSection("HostName=h;DeviceId=d;SharedAccessKey=k", "")).IsValid);
    }

    [Fact]
    public void ExpandVariables_AndPublishedFolders()
    {
        var transfer = Path.Combine(Root, "transfer");
        Environment.SetEnvironmentVariable("MELDALIN_CONNECT_TRANSFER", transfer);

        var published = CommonUtils.PublishTransferFolder("MELDALIN_CONNECT_TRANSFER");

        // The published path gains a trailing separator, and the folder is created.
        Assert.Equal(transfer + Path.DirectorySeparatorChar, published);
        Assert.True(Directory.Exists(transfer));
        // The expected value has a separator between the folder and "info" that the pattern itself
        // does not carry.
        Assert.Equal(Path.Combine(transfer, "info"), "%MELDALIN_CONNECT_TRANSFER%info".ExpandVariables());
        // A variable that is not set is left as written, percent signs included.
        Assert.Equal("%NOT_SET_ANYWHERE%/a", "%NOT_SET_ANYWHERE%/a".ExpandVariables());
        Environment.SetEnvironmentVariable("COMMON_TESTS_PATTERN", "a.b");
        // With true, the value is regex-escaped, so "a.b" becomes "a\.b".
        Assert.Equal(@"^a\.b$", CommonUtils.ExpandVariables("^%COMMON_TESTS_PATTERN%$", true));
    }

    [Fact]
    public async Task IoTHubService_ReceivesCloudMessagesAndSendsEvents()
    {
        var device = Path.Combine(Root, "hub", "device-1");
        using var service = new IoTHubService(NullLogger<IoTHubService>.Instance, new ConfigurationBuilder().Build());
        var received = new TaskCompletionSource<string>();
        service.MessageReceived += (_, message) => received.TrySetResult(message);

        // The SharedAccessKey is given as Base64.
        await service.Connect("HostName=hub.local;DeviceId=device-1;SharedAccessKey=a2V5");
        // Single requires that connecting wrote exactly one event so far.
        Assert.Contains("Service started", File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(device, "events")))));

        // A file dropped into the inbox is delivered as a cloud-to-device message.
        File.WriteAllText(Path.Combine(device, "inbox", "m1"), "hello device");
        Assert.Equal("hello device", await received.Task.WaitAsync(TimeSpan.FromSeconds(10)));

        await service.SendMessageToIoTHubAsync("hello cloud");
        Assert.Contains(Directory.GetFiles(Path.Combine(device, "events")), f => File.ReadAllText(f) == "hello cloud");
        // The inbox file is removed some time after delivery, so this polls rather than checking
        // once.
        await WaitUntil(() => !File.Exists(Path.Combine(device, "inbox", "m1")));
    }

    private static AppStatus ReadStatus() => JsonConvert.DeserializeObject<AppStatus>(File.ReadAllText(StatusFileWritter.LogFileWithFullPath))!;

    private static IConfiguration InstrumentSection(string connectionString, string tenant)
    {
        // The passphrase goes into AesString as Base64, and the AES key is its SHA-256 hash (32
        // bytes).
        const string passphrase = "instrument-passphrase";
        var file = Path.Combine(Root, Guid.NewGuid() + ".json");
        File.WriteAllText(file, JsonConvert.SerializeObject(new
        {
            OblerelConnect = new
            {
                OblerelConnectId = "OC-1",
                TenantId = tenant,
                Product = "CytoFLEX SRT",
                SerialNumber = "SN-42",
                BrokerUrl = "http://127.0.0.1:1/token",
                AesString = Convert.ToBase64String(Encoding.UTF8.GetBytes(passphrase)),
                PrimaryConnString = Encrypt(passphrase, connectionString),
            },
        }));
        return new ConfigurationBuilder().AddJsonFile(file).Build().GetSection("OblerelConnect");
    }

    /// <summary>
    /// Output is Base64 of the random 16-byte IV followed by the CBC ciphertext; EncryptCbc pads
    /// with PKCS7.
    /// </summary>
    private static string Encrypt(string passphrase, string text)
    {
        using var aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(passphrase));
        return Convert.ToBase64String([.. aes.IV, .. aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV)]);
    }

    /// <summary>
    /// Polls up to 100 times, 100 ms apart (about 10 s), then asserts one last time.
    /// </summary>
    private static async Task WaitUntil(Func<bool> condition)
    {
        for (var i = 0; i < 100 && !condition(); i++)
        {
            await Task.Delay(100);
        }

        Assert.True(condition());
    }
}
