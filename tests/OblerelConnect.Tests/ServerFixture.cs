using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using System.Text.RegularExpressions;
using CyvaLia;
using Grpc.Core;
using Grpc.Net.Client;
using MeldaLin.Connect;
using MeldaLin.Connect.Common;
using MeldaLin.Connect.Common.IoT;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.IdentityModel.Tokens;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OblerelConnect.Tests;

/// <summary>
/// The notification server joined as Program.Main joins it (the settings and instrument config that ship in
/// 011_OblerelConnect/config, the same services), on a free port of 127.0.0.1, with the IoT Hub stand-in in a temp folder.
/// </summary>
public sealed class ServerFixture : IAsyncLifetime
{
    /// <summary>
    /// Found by walking up from the test output folder to Connect.sln. Without that file, the walk
    /// reaches the root and Parent is null.
    /// </summary>
    public static readonly string Repo = FindRepo();

    /// <summary>The desktop client's (001 App) signing key: the tokens the client makes must be accepted.</summary>
    public static readonly string ClientKey = Regex.Match(
        File.ReadAllText(Path.Combine(Repo, "001_NotificationClientSkiaWpf", "src", "Skia.Wpf", "Source", "App.xaml.cs")),
        "GRPC_JWTTOKEN_KEY = \"([^\"]*)\"").Groups[1].Value;

    public readonly string Root = Directory.CreateTempSubdirectory("oblerelconnect-tests").FullName;
    private IHost _host = null!;

    public string Device => Path.Combine(Root, "hub", "oblerel-demo-instrument");
    public MessageContainer Messages { get; private set; } = null!;
    public NotificationService Service { get; private set; } = null!;
    public MeldaLin.Connect.ConnectService.ConnectServiceClient Client { get; private set; } = null!;

    public async Task InitializeAsync()
    {
        var config = CopyShippedConfig(Root, withInstrument: true);
        // These are process-wide variables, which is why test parallelization is off for this
        // assembly.
        Environment.SetEnvironmentVariable("MELDALIN_CONNECT_CONFIG", config);
        Environment.SetEnvironmentVariable("MELDALIN_CONNECT_LOG", Path.Combine(Root, "logs"));
        Environment.SetEnvironmentVariable("IOTHUB_STANDIN_FOLDER", Path.Combine(Root, "hub"));
        // Relative paths opened by the server now resolve against the test output folder.
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        var url = $"http://127.0.0.1:{TestPorts.FreePort()}";

        _host = new HostBuilder()
            .ConfigureAppConfiguration(builder =>
            {
                builder.SetBasePath(config).AddJsonFile("appsettings.service.json", false);
                // The configuration is built part-way because the instrument file's path comes
                // from appsettings.service.json and has to be known before that file is added.
                Program.InstrumentConfigFileFullPath = CommonUtils.GetInstrumentConfigFileFullPath(builder.Build());
                builder.AddJsonFile(Program.InstrumentConfigFileFullPath, true)
                    .AddInMemoryCollection(new Dictionary<string, string?> { ["Kestrel:Endpoints:Http:Url"] = url });
            })
            .ConfigureServices(services => services.AddLogging()
                .AddSingleton<MessageContainer>()
                .AddSingleton<IIoTHubService, IoTHubService>()
                .AddHostedService<NotificationService>())
            .Build();
        await _host.StartAsync();

        Messages = _host.Services.GetRequiredService<MessageContainer>();
        Service = _host.Services.GetServices<IHostedService>().OfType<NotificationService>().Single();
        Client = new MeldaLin.Connect.ConnectService.ConnectServiceClient(GrpcChannel.ForAddress(url,
            new GrpcChannelOptions { HttpHandler = new SocketsHttpHandler { UseProxy = false } }));

        // Connected: the hub holds the "Service started" event; listening: SayHello answers.
        await Until(() => Directory.Exists(Path.Combine(Device, "events")) && Directory.GetFiles(Path.Combine(Device, "events")).Length > 0);
        // SayHello is retried up to 50 times, 100 ms apart (about 5 s). The 51st failure is
        // thrown.
        for (var i = 0; ; i++)
        {
            try { await Client.SayHelloAsync(new HelloRequest()); break; }
            catch (RpcException) when (i < 50) { await Task.Delay(100); }
        }
    }

    public async Task DisposeAsync()
    {
        await _host.StopAsync();
        _host.Dispose();
    }

    /// <summary>Drops cloud-to-device messages into the device's inbox; returns once the server has taken them all.</summary>
    public async Task DeliverAsync(params string[] messages)
    {
        var inbox = Path.Combine(Device, "inbox");
        foreach (var message in messages)
        {
            // Ticks come first, so names sort in delivery order. The Guid keeps names unique
            // within the same tick.
            var name = $"{DateTime.UtcNow.Ticks}-{Guid.NewGuid():N}";
            // Each message is written under a dot name and then renamed, so it appears under its
            // final name only once complete.
            File.WriteAllText(Path.Combine(inbox, "." + name), message);
            File.Move(Path.Combine(inbox, "." + name), Path.Combine(inbox, name));
        }

        // This waits until the server has taken every file. Until fails after about 10 s.
        await Until(() => Directory.GetFiles(inbox).Length == 0);
    }

    public void DrainQueues()
    {
        Messages.MessagesNotification.Clear();
        Messages.MessagesRSU.Clear();
    }

    /// <summary>A bearer token made as the desktop client makes it (001 App.MakeJwtToken).</summary>
    public static Metadata Bearer(string key, DateTime? expires = null)
    {
        var claims = new[] { new Claim(ClaimTypes.Name, "client"), new Claim(ClaimTypes.NameIdentifier, "client") };
        var credentials = new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(key)), SecurityAlgorithms.HmacSha256);
        // By default the token expires 60 s from now. Its not-before time is five minutes earlier
        // than the expiry.
        var end = expires ?? DateTime.Now.AddSeconds(60);
        var token = new JwtSecurityToken("MeldaLin", "client", claims, end.AddMinutes(-5), end, credentials);
        return new Metadata { { "Authorization", "Bearer " + new JwtSecurityTokenHandler().WriteToken(token) } };
    }

    /// <summary>The first reply of a server stream; the call is then ended.</summary>
    public static async Task<string> FirstAsync(AsyncServerStreamingCall<IoTHubReply> call)
    {
        using (call)
        {
            // A stream that never replies is cancelled after 15 s, and the call throws.
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(15));
            // False means the server ended the stream without a reply.
            Assert.True(await call.ResponseStream.MoveNext(timeout.Token));
            return call.ResponseStream.Current.Message;
        }
    }

    /// <summary>Copies the shipped settings (and the instrument config) into a config folder under <paramref name="root"/>.</summary>
    public static string CopyShippedConfig(string root, bool withInstrument)
    {
        // The trailing separator is kept because the server's log joins the file name directly
        // onto this path.
        var config = Path.Combine(root, "config") + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(config);
        foreach (var file in withInstrument ? new[] { "appsettings.service.json", "instrument.json" } : new[] { "appsettings.service.json" })
        {
            File.Copy(Path.Combine(Repo, "011_OblerelConnect", "config", file), Path.Combine(config, file));
        }

        return config;
    }

    public static async Task Until(Func<bool> condition)
    {
        // Up to 100 polls, 100 ms apart (about 10 s). The condition is checked once more, so a
        // late success still passes.
        for (var i = 0; i < 100 && !condition(); i++) await Task.Delay(100);
        Assert.True(condition());
    }

    private static string FindRepo()
    {
        var folder = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(folder.FullName, "Connect.sln"))) folder = folder.Parent!;
        return folder.FullName;
    }
}
