using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.Versioning;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using MeldaLin.Connect.Common;
using MeldaLin.Connect.Common.InstrumentConfig;
using MeldaLin.Connect.Common.IoT;
using MeldaLin.Connect.Common.Services;
using MeldaLin.Connect.Common.Utils;
using Grpc.AspNetCore.Server;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using ProxyFramework.Helpers;

namespace CyvaLia;

/// <summary>
/// The notification service. The concrete class handles start-up and shutting down of the service, including initializing gRPC for 
/// communicating to the Oblerel Connect application.
/// </summary>
/// <remarks>This implementation of the Notification Service is designed to be used in Windows.
/// Specifically used as WindowsService.</remarks>
[SupportedOSPlatform("windows")]
public class NotificationService : IHostedService, IDisposable
{
    /// <summary>
    /// The default certificate name.
    /// </summary>
    public const string DEFAULT_CERT_NAME = "notification-cert";

    /// <summary>
    /// The default password of gRPC server
    /// </summary>
    public const string DEFAULT_CERT_PASSWORD = "<CERT_PASSWORD>";

    /// <summary>
    /// The key to generate gRPC token
    /// </summary>
    public const string GRPC_JWTTOKEN_KEY = "OblerelConnect-NotificationServer-gRPC-JWT-SigningKey";

    /// <summary>
    /// Web application builder.
    /// </summary>
    private WebApplication? application = null;

    /// <summary>
    /// The logger.
    /// </summary>
    private ILogger<NotificationService>? logger = null;

    /// <summary>
    /// The IoT Hub service.
    /// </summary>
    private IIoTHubService? iotHubService = null;

    /// <summary>
    /// The notificatin server configuration.
    /// </summary>
    private readonly IConfiguration configuration;
    private readonly IHostEnvironment environment;
    private MessageContainer? messageContainer = null;
    private IInstrumentConfigStore? instrumentConfigStore = null;

    private Task? webHostTask = null;

    private ProxyConfigWatcherService? _proxyConfigWatcherService;

    /// <summary>
    /// Current web proxy instance in WebRequest.DefaultWebProxy.
    /// </summary>
    private IWebProxy? _currentWebProxy = null;

    /// <summary>
    /// Keeps last proxy configuration.
    /// </summary>
    private string? _lastProxyConfiguration = null;

    /// <summary>
    /// Tells if IoT Hub was connected to.
    /// </summary>
    private bool _isIoTHubStarted = false;

    /// <summary>
    /// Watches proxy_config.json for live proxy changes and restarts the process via Process.Kill().
    /// </summary>
    private ProxySettingsFileWatcherService? _proxySettingsFileWatcher;

    /// <summary>
    /// Initializes a new instance of the <see cref="NotificationService"/> class.
    /// </summary>
    /// <param name="configuration">The notification server configuration.</param>
    /// <param name="environment">The environment.</param>
    /// <param name="logger">The logger.</param>
    /// <param name="iotHubService">The IoT Hub service.</param>
    /// <exception cref="System.ArgumentNullException">configuration</exception>
    public NotificationService(IConfiguration configuration, IHostEnvironment environment, ILogger<NotificationService> logger, IIoTHubService iotHubService, MessageContainer messageContainer)
    {
        // Only configuration and environment are null-checked. The later uses of logger,
        // iotHubService and messageContainer assume they were supplied.
        this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        this.environment = environment ?? throw new ArgumentNullException(nameof(environment));
        this.logger = logger;
        this.iotHubService = iotHubService;
        this.messageContainer = messageContainer;
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="NotificationService"/> class.
    /// </summary>
    ~NotificationService() => this.Dispose(false);

    /// <summary>
    /// The dispose method that conform to the design rules for correctly implementing 'IDisposable'.
    /// </summary>
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The destructor to release the resources.
    /// </summary>
    /// <param name="disposing">Indicating invoking style; true, if deterministically; otherwise, false.</param>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            // application can already be null here when StopAsync has run.
            this.application?.DisposeAsync().GetAwaiter().GetResult();
            _proxyConfigWatcherService?.Dispose();
            _proxySettingsFileWatcher?.Dispose();
        }
    }

    /// <summary>
    /// Starts the gRPC host.
    /// </summary>
    /// <param name="args">Command line arguments.</param>
    /// <param name="url">The URL of the gRPC service; e.g. 'https://localhost:5001'.</param>
    /// <param name="cert">The certificate name; e.g. 'localhost-cert'.</param>
    public void StartGrpcHost(string[] args, string url, string cert, string key)
    {
        var builder = WebApplication.CreateBuilder(args);

        builder.Services.AddGrpc();
        // The inner web host gets the same instances as the outer host, so the gRPC service shares
        // state with this class.
        builder.Services.AddSingleton(iotHubService!);
        builder.Services.AddSingleton(messageContainer!);
        builder.Services
            .AddAuthentication("Bearer")
            .AddJwtBearer(options =>
            {
                // The signing key is the UTF-8 bytes of the key string, so tokens must be signed
                // with exactly the same string. Only the signature and the lifetime are checked;
                // issuer, audience and actor are not.
                var keyBytes = System.Text.Encoding.UTF8.GetBytes(key);
                options.TokenValidationParameters = new TokenValidationParameters
                {
                    IssuerSigningKey = new SymmetricSecurityKey(keyBytes),
                    ValidateIssuer = false,
                    ValidateAudience = false,
                    ValidateActor = false,
                    ValidateLifetime = true
                };
            });

        builder.Services.AddAuthorization(options =>
        {
            options.AddPolicy("Bearer", policy =>
            {
                // Endpoints using this policy reject a token that lacks a Name claim, even when
                // its signature is valid.
                policy.AddAuthenticationSchemes("Bearer");
                policy.RequireClaim(System.Security.Claims.ClaimTypes.Name);
            });
        });

        // An empty cert falls back to DEFAULT_CERT_NAME. That is a relative path, resolved against
        // the current directory Program sets at startup.
        builder.WebHost.UseSetting("Kestrel:Certificates:Default:Path", string.IsNullOrEmpty(cert) ? DEFAULT_CERT_NAME : cert);
        builder.WebHost.UseSetting("Kestrel:Certificates:Default:Password", DEFAULT_CERT_PASSWORD);

        if (!EnvironmentUtils.IsTLSSupported())
        {
            // Without TLS, Kestrel listens on localhost at the URL's port and speaks only HTTP/2.
            // Clients must therefore use HTTP/2 without negotiation.
            builder.WebHost.ConfigureKestrel(options =>
            {
                var port = GetPortFromUrl(url);
                options.ListenLocalhost(port, o => o.Protocols = HttpProtocols.Http2);
            });
        }

        var app = builder.Build();
        app.Urls.Add(url);
        app.UseAuthentication();
        app.UseAuthorization();
        app.MapGrpcService<ConnectService>();

        this.application = app;
        // RunAsync is not awaited, so this method returns while the server keeps running. The task
        // is kept so StopAsync can wait for it.
        this.webHostTask = app.RunAsync();
    }

    /// <summary>
    /// Gets the port from url.
    /// </summary>
    /// <param name="url">The URL.</param>
    /// <returns>int.</returns>
    public static int GetPortFromUrl(string url)
    {
        var uri = new Uri(url);
        return uri.Port;
    }
    /// <summary>
    /// Starts the iot hub service.
    /// </summary>
    /// <param name="connectionString">The connection string.</param>
    public void StartIotHubService(string connectionString)
    {
        // The handler is attached before Connect starts so early messages are not missed. Each
        // call adds another subscription.
        this.iotHubService!.MessageReceived += IotHubService_MessageReceived;
        // Connect runs in the background and its outcome is not awaited. The flag below is
        // therefore set even if the connection later fails.
        _ = Task.Run(() => this.iotHubService.Connect(connectionString, _currentWebProxy));
        _isIoTHubStarted = true;
        this.logger!.LogInformation("IoT Hub service started with connection string");
    }

    private void IotHubService_MessageReceived(object? sender, string message)
    {
        try
        {
            // Notifications specifically about missing TeamViewer should only be processed
            // when TeamViewer is not actually installed on the instrument machine.
            if (HandleTeamViewerMissingNotification(message))
            {
                // Message handled (either enqueued or ignored) — nothing more to do here.
                return;
            }

            // Non-JSON text goes to the notification queue via the catch below. A JSON object
            // tagged "RSUPATCH" goes to the RSU queue. Other well-formed JSON is not enqueued.
            using var document = JsonDocument.Parse(message);
            var root = document.RootElement;
            if (root.ValueKind == JsonValueKind.Object &&
                root.TryGetProperty("tag", out var tag) &&
                tag.ValueKind == JsonValueKind.String &&
                tag.GetString() == "RSUPATCH")
            {
                this.messageContainer!.MessagesRSU.Enqueue(message);
            }
        }
        catch (JsonException)
        {
            this.messageContainer!.MessagesNotification.Enqueue(message);
        }
    }

    /// <summary>
    /// Handles incoming notification messages that report TeamViewer as missing.
    /// These messages should only be enqueued when TeamViewer is NOT installed on the instrument machine.
    /// If TeamViewer is installed, the message is ignored.
    /// Returns true when the message was handled (either enqueued or ignored).
    /// </summary>
    /// <param name="message">The message text to inspect.</param>
    /// <returns>True if the message was handled due to TeamViewer-specific logic; false to continue normal handling.</returns>
    private bool HandleTeamViewerMissingNotification(string message)
    {
        const string expected = "Remote support software (TeamViewer) is no longer present on your system";
        if (string.IsNullOrEmpty(message)) return false;
        // The match is a case-insensitive substring search, so extra text around the phrase still
        // matches.
        if (message.IndexOf(expected, StringComparison.OrdinalIgnoreCase) < 0) return false;

        try
        {
            // If detection throws, the message is still enqueued. This method returns true on
            // every path past the text match.
            var installed = TeamViewerHelper.IsTeamViewerInstalled();
            if (installed)
            {
                this.logger!.LogDebug("Received TeamViewer-missing notification but TeamViewer is detected on the system. Ignoring message.");
                return true; // handled - ignore
            }

            this.logger!.LogDebug("Received TeamViewer-missing notification and TeamViewer not detected. Enqueuing message.");
            this.messageContainer!.MessagesNotification.Enqueue(message);
            return true;
        }
        catch (Exception ex)
        {
            // Defensive: if detection fails, log and still enqueue the message so we don't lose important notifications.
            this.logger!.LogWarning(ex, "Error while checking TeamViewer presence; enqueuing message to be safe.");
            this.messageContainer!.MessagesNotification.Enqueue(message);
            return true;
        }
    }

    /// <summary>
    /// Applies the saved proxy settings from registry and updates WebRequest.DefaultWebProxy.
    /// </summary>
    private void ApplySavedProxySettings()
    {
        try
        {
            ProxyFramework.Models.ProxySettings savedSettings = ProxyHelper.GetSavedProxySettings();
            IWebProxy? proxy = ProxyHelper.GetSavedWebProxy();
            string newConfiguration = savedSettings.GetDisplaySummary();

            // On the first call _lastProxyConfiguration is null, so the settings always count as
            // changed and get logged.
            bool configurationDiffers = _lastProxyConfiguration != newConfiguration;

            if (proxy != null)
            {
                // These are process-wide defaults, so they affect every WebRequest and default
                // HttpClient in the process.
                WebRequest.DefaultWebProxy = proxy;
                HttpClient.DefaultProxy = proxy;
                _currentWebProxy = proxy;

                if (configurationDiffers)
                {
                    this.logger!.LogWarning("Proxy configuration CHANGED: Type={ProxyType}, Config={ProxyConfig}, HasCredentials={HasCredentials}",
                        savedSettings.ProxyType,
                        newConfiguration,
                        !string.IsNullOrEmpty(savedSettings.Username));

                    if (!string.IsNullOrEmpty(savedSettings.Username))
                    {
                        this.logger!.LogWarning("Proxy configured with authentication for user: {Username}", savedSettings.Username);
                    }
                }
            }
            else
            {
                var systemProxy = WebRequest.GetSystemWebProxy();
                WebRequest.DefaultWebProxy = systemProxy;
                HttpClient.DefaultProxy = systemProxy;
                _currentWebProxy = systemProxy;

                if (configurationDiffers)
                {
                    this.logger!.LogWarning("Proxy configuration CHANGED: No proxy configured - using system default proxy settings");
                }
            }

            // IoTHub WebSocket client captures proxy at connection time, so reconnect after any proxy change.
            if (_isIoTHubStarted && configurationDiffers && instrumentConfigStore != null && !string.IsNullOrEmpty(instrumentConfigStore.PrimaryConnString))
            {
                this.logger!.LogWarning("Proxy changed - reconnecting IoTHub with updated proxy configuration...");
                // This captures the proxy in effect now. A later change triggers another reconnect
                // through this same path.
                _ = Task.Run(() => this.iotHubService!.Connect(instrumentConfigStore.PrimaryConnString, _currentWebProxy));
            }
            else if (configurationDiffers)
            {
                // This branch is also reached when the hub is started but no instrument config or
                // connection string is loaded.
                this.logger!.LogDebug("Proxy changed but IoT Hub not started yet - will apply on startup");
            }

            // This is updated only on success. After an exception the old value stays, so the next
            // call compares against it again.
            _lastProxyConfiguration = newConfiguration;
        }
        catch (Exception ex)
        {
            this.logger!.LogError("Failed to ApplySavedProxySettings: {Exception}", ex.Message);
            // The next IoT Hub connect then receives a null proxy.
            _currentWebProxy = null;
        }
    }

    /// <summary>
    /// Triggered when the host is ready to start the service.
    /// </summary>
    /// <param name="cancellationToken">Indicates that the start process has been aborted.</param>
    /// <returns>Task.</returns>
    /// <exception cref="System.IO.InvalidDataException">Config file {Program.InstrumentConfigFileFullPath} not found</exception>
    public Task StartAsync(CancellationToken cancellationToken)
    {
        this.logger!.LogInformation("NotificationService start.");

        // The proxy must be applied before StartIotHubService, which passes _currentWebProxy to
        // Connect. At this point instrumentConfigStore is still null, so no reconnect is
        // attempted.
        ApplySavedProxySettings();

        var proxyConfigFilePath = Path.Combine(CommonUtils.ApplicationData, "config", "proxycheckconfig.json");
        _proxyConfigWatcherService = new ProxyConfigWatcherService(proxyConfigFilePath, this.logger, ApplySavedProxySettings, "notificationserver", 3);

        // This watcher is separate from the one above. A proxy_config.json change ends the process
        // rather than reapplying the settings in place.
        _proxySettingsFileWatcher = new ProxySettingsFileWatcherService(logger!);
        _proxySettingsFileWatcher.Start();

        LoadConfig();
        // The store stays null only when the config file is missing. An invalid config still
        // leaves a non-null store, so startup continues with it.
        if (this.instrumentConfigStore == null)
        {
            throw new InvalidDataException($"Config file {Program.InstrumentConfigFileFullPath} not found");
        }

        this.logger!.LogInformation("OblerelConnectId: {OblerelConnectId}", instrumentConfigStore.OblerelConnectId);
        StartIotHubService(instrumentConfigStore!.PrimaryConnString);
        var url = this.configuration.GetValue<string>("Kestrel:Endpoints:Http:Url");
        var cert = this.configuration.GetValue<string>("Kestrel:Certificates:Default:Path");
        // The gRPC host starts last, after the IoT Hub connect has been launched.
        StartGrpcHost(null!, url!, cert!, GRPC_JWTTOKEN_KEY);
        return Task.CompletedTask;
    }

    private bool ReloadAndCheckInstrumentConfig(IConfiguration configuration)
    {
        // The store is replaced even when the new config is invalid. Callers see the result only
        // through the return value.
        instrumentConfigStore = new InstrumentConfigStore().Configure(configuration);
        return instrumentConfigStore.IsValid;
    }

    /// <summary>
    /// Loads the configuration.
    /// </summary>
    private void LoadConfig()
    {
        if (!File.Exists(Program.InstrumentConfigFileFullPath))
        {
            this.logger!.LogWarning("The configuration file is not prepared.");
            return;
        }

        var configSection = this.configuration.GetSection("OblerelConnect");

        if (!ReloadAndCheckInstrumentConfig(configSection))
        {
            this.logger!.LogError("The configuration file is prepared, but some field(s) is empty.");
            return;
        }
    }

    /// <summary>
    /// Triggered when the host is performing a graceful shutdown.
    /// </summary>
    /// <param name="cancellationToken">Indicates that the shutdown process should no longer be graceful.</param>
    /// <returns>Task.</returns>
    public Task StopAsync(CancellationToken cancellationToken)
    {
        this.logger!.LogInformation("NotificationService stop.");

        if (this.application != null)
        {
            // This blocks until the server stops. Setting the field to null keeps Dispose from
            // disposing it a second time.
            this.application.StopAsync(cancellationToken).GetAwaiter().GetResult();
            this.application.DisposeAsync().GetAwaiter().GetResult();
            this.application = null;
        }
        if (this.webHostTask != null)
        {
            // This waits for the RunAsync task to finish now that the server has been stopped.
            this.webHostTask.GetAwaiter().GetResult();
        }

        return Task.CompletedTask;
    }
}
