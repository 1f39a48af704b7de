/*
 * Acts as the application object and event hub of a notification client. At launch it applies a
 * saved language, shows MainPage in a frame, starts a proxy checker service and opens a gRPC
 * connection whose server stream delivers notification messages. Listeners learn about logs,
 * titles, icon changes, connection state and messages only through the public events, each raised
 * by its matching On... method, and WriteLog turns every log line into a WriteApplicationLog
 * event. ConnectGrpc runs as a long-lived retry loop and reports its state through a callback. Its
 * messages and proxy checker notifications both reach subscribers through ShowNotificationMessage,
 * while the proxy checker field is shared by startup, suspension and the manual check methods.
 */
using MeldaLin.Connect.Common;
using MeldaLin.Connect;
using MeldaLin.Connect.Common.Utils;
using static MeldaLin.Connect.ConnectService;
using Grpc.Core;
using Grpc.Net.Client;
using Microsoft.IdentityModel.Tokens;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using NotificationClient.UI;
using ProxyFramework.Helpers;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Uno.Extensions;
using Uno.Foundation.Extensibility;
using Uno.UI;
using Uno.UI.DataBinding;
using Uno.UI.Helpers;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Resources;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Globalization;
using Windows.Storage;
using AppResources = NotificationClient.Properties.Resources;

namespace NotificationClient;

public sealed partial class App : Application
{
    /// <summary>
    /// Milliseconds ConnectGrpc waits once before its first attempt, 15 seconds when passed from
    /// InitializeApplicationAfterUIReady.
    /// </summary>
    public const int GRPC_DELAY = 15000;
    /// <summary>
    /// Milliseconds waited after each attempt ends, whether its stream finished or it failed; the
    /// retry log shows 60000 / 1000 = 60 by integer division.
    /// </summary>
    public const int GRPC_RETRY_DELAY = 60000;
    /// <summary>
    /// Used by MakeJwtToken as the HMAC-SHA256 secret, taken as its UTF-8 bytes, for the header
    /// sent when the server stream opens.
    /// </summary>
    public const string GRPC_JWTTOKEN_KEY = "OblerelConnect-NotificationServer-gRPC-JWT-SigningKey";

    private Window? m_window;
    /// <summary>
    /// Kept so the MainPage property can read the current page; null until OnLaunched runs.
    /// </summary>
    private Frame? m_rootFrame;
    /// <summary>
    /// Replaced on every connection attempt; the channel it wraps is disposed when that attempt's
    /// try block ends.
    /// </summary>
    private ConnectServiceClient? m_grpcClient;
    /// <summary>
    /// The loop in ConnectGrpc repeats only while this stays false.
    /// </summary>
    private bool m_bGrpcConnecting = false;
    /// <summary>
    /// Null before InitProxyChecker succeeds, after it fails and after suspension;
    /// TriggerManualProxyCheckAsync takes null as the cue to build it again.
    /// </summary>
    private NotificationClient.Services.IProxyCheckerService? m_proxyCheckerService;

    public Window? Window => m_window;
    /// <summary>
    /// Null until the frame has navigated, or when the frame shows a page of another type.
    /// </summary>
    public MainPage? MainPage => m_rootFrame?.Content as MainPage;

    public event EventHandler<EventArgs>? MainWindowClose;
    /// <summary>
    /// Each On... method invokes its event null-conditionally, so raising an event with no
    /// subscribers does nothing.
    /// </summary>
    public void OnMainWindowClose(EventArgs e) => MainWindowClose?.Invoke(this, e);

    public event EventHandler<EventArgs>? MainWindowVisibleToggle;
    public void OnMainWindowVisibleToggle(EventArgs e) => MainWindowVisibleToggle?.Invoke(this, e);

    public event EventHandler<NotificationMessageEventArgs>? NotificationMessage;
    public void OnNotificationMessage(NotificationMessageEventArgs e) => NotificationMessage?.Invoke(this, e);

    public event EventHandler<IconStatusEventArgs>? IconStatusChanged;
    public void OnIconStatusChanged(IconStatusEventArgs e) => IconStatusChanged?.Invoke(this, e);

    public event EventHandler<IconTextEventArgs>? IconTextChanged;
    public void OnIconTextChanged(IconTextEventArgs e) => IconTextChanged?.Invoke(this, e);

    public event EventHandler<WriteLogEventArgs>? WriteApplicationLog;
    public void OnWriteApplicationLog(WriteLogEventArgs e) => WriteApplicationLog?.Invoke(this, e);

    public event EventHandler<UpdateMainWindowTitleEventArgs>? UpdateMainWindowTitle;
    public void OnUpdateMainWindowTitle(UpdateMainWindowTitleEventArgs e) => UpdateMainWindowTitle?.Invoke(this, e);

    public event EventHandler<ConnectionStatusEventArgs>? ConnectionStatusChanged;
    public void OnConnectionStatusChanged(ConnectionStatusEventArgs e) => ConnectionStatusChanged?.Invoke(this, e);

    /// <summary>
    /// Logging exists only as the WriteApplicationLog event, so lines written before any handler
    /// subscribes are dropped; the level defaults to Debug.
    /// </summary>
    public void WriteLog(string message, LogEventLevel level = LogEventLevel.Debug)
    {
        OnWriteApplicationLog(new WriteLogEventArgs
        {
            Message = message,
            Level = level
        });
    }

    public App()
    {
        InitTLSConfigure();

        // Runs before InitializeComponent, so the language override and the PreferredFont resource
        // are set before the application's XAML is initialized.
        InitializeLogging();
        this.InitializeComponent();

        this.Suspending += OnSuspending;
    }

    protected override void OnLaunched(LaunchActivatedEventArgs args)
    {
        m_window = Microsoft.UI.Xaml.Window.Current;

        // Reuses a Frame already in the window; only a newly created frame gets the
        // NavigationFailed handler attached here.
        if (m_window.Content is not Frame rootFrame)
        {
            rootFrame = new Frame();
            rootFrame.NavigationFailed += OnNavigationFailed;

            m_window.Content = rootFrame;
        }

        m_rootFrame = rootFrame;

        // Navigates only when the frame is empty, so a frame already showing a page keeps it; the
        // launch arguments become MainPage's navigation parameter.
        if (rootFrame.Content == null)
        {
            _ = rootFrame.Navigate(typeof(MainPage), args.Arguments);
        }

        m_window.Activate();

        // Runs after Activate, so the window and page exist when the title event, proxy checker
        // and connection loop start.
        InitializeApplicationAfterUIReady();
    }

    private void InitializeLogging()
    {
        // A null culture skips the override, leaving the system language and the default font
        // resource unchanged.
        var cultureInfo = CommonUtils.GetLanguageSettingFromRegistry();
        WriteLog($"{AppResources.LocalizedMsg_RegistryLanguageCode}{cultureInfo}");

        if (cultureInfo != null)
        {
            var wstrCultureName = cultureInfo.Name;
            WriteLog($"{AppResources.LocalizedMsg_InitLanguageSetting}{wstrCultureName}");
            Windows.Globalization.ApplicationLanguages.PrimaryLanguageOverride = wstrCultureName;
            // Creates a MainViewModel only to read its PreferredFontFamily into the application
            // resource named PreferredFont.
            Microsoft.UI.Xaml.Application.Current.Resources["PreferredFont"] = (new MainViewModel()).PreferredFontFamily;
        }
    }

    private void InitializeApplicationAfterUIReady()
    {
        WriteLog(AppResources.LocalizedMsg_AppInitCompleted);
        UpdateWindowTitle();
        InitProxyChecker();
        // The returned Task is not awaited, so launch completes while the connect loop keeps
        // running; each state the loop reports is logged as a warning and forwarded as
        // ConnectionStatusChanged.
        ConnectGrpc(GRPC_DELAY, GRPC_RETRY_DELAY, isConnected =>
        {
            WriteLog(AppResources.LocalizedMsg_ConnectionStatus + (isConnected ? AppResources.LocalizedMsg_Connected : AppResources.LocalizedMsg_Disconnected),
                     LogEventLevel.Warning);
            OnConnectionStatusChanged(new ConnectionStatusEventArgs { IsConnected = isConnected });
        });
    }

    public void UpdateWindowTitle()
    {
        try
        {
            // Failures while loading the title are logged at Debug level and no title event is
            // raised.
            var resourceLoader = ResourceLoader.GetForViewIndependentUse();
            var titleMessage = resourceLoader.GetString("LocalizedMsg_MainPage_Title");
            OnUpdateMainWindowTitle(new UpdateMainWindowTitleEventArgs { Title = titleMessage });
        }
        catch (Exception ex)
        {
            WriteLog(ex.Message);
        }
    }

    private void InitProxyChecker()
    {
        try
        {
            WriteLog(AppResources.LocalizedMsg_InitializeProxyChecker, LogEventLevel.Information);

            // 로그 핸들러
            Action<string, LogEventLevel> logHandler = WriteLog;

            // NEW: Factory 패턴으로 안전하게 ProxyCheckerService 생성
            WriteLog(AppResources.LocalizedMsg_CreatingProxyService, LogEventLevel.Debug);

            // The check address is the update server base with the check path appended; 30 is the
            // interval argument, seconds per the comment.
            m_proxyCheckerService = NotificationClient.Services.ProxyCheckerServiceFactory.CreateProxyCheckerService(
                logHandler,
                ApiUris.GetUpdateServerUri() + AppResources.ProxyCheckPath,
                30 // 30초 체크 간격 명시
            );

            WriteLog(AppResources.LocalizedMsg_EventHandlerSetup, LogEventLevel.Debug);
            // Proxy detection reuses the notification path: OnDesiredProxyDetected passes the
            // message on to ShowNotificationMessage.
            m_proxyCheckerService.NotificationRequested += OnDesiredProxyDetected;

            WriteLog(AppResources.LocalizedMsg_EventHandlerRegistered, LogEventLevel.Debug);
            WriteLog(AppResources.LocalizedMsg_ProxyChecker_Initialized, LogEventLevel.Information);
            WriteLog(AppResources.LocalizedMsg_ProxiChecker_Is_Running + $"{m_proxyCheckerService.IsRunning}",
                     LogEventLevel.Information);
        }
        catch (Exception ex)
        {
            // Any failure leaves the field null, so later users such as OnSuspending and
            // TriggerManualProxyCheckAsync must cope with null.
            WriteLog(AppResources.LocalizedMsg_ProxyChecker_Initialize_Failed + ex.Message,
                     LogEventLevel.Error);
            WriteLog($"{AppResources.LocalizedMsg_FullExceptionDetails}{ex}",
                     LogEventLevel.Error);

            // NEW: 실패 시 명시적으로 null로 설정
            m_proxyCheckerService = null;
        }
    }

    private void OnDesiredProxyDetected(object? sender, string message)
    {
        WriteLog(AppResources.LocalizedMsg_DesiredProxyDetected_EventReceived + message,
                 LogEventLevel.Information);

        // UI 알림 등 추가 처리
        ShowNotificationMessage(message);
    }

    private void OnNavigationFailed(object sender, NavigationFailedEventArgs e)
    {
        // Turns a navigation failure into an exception carrying the page type and the original
        // exception text.
        throw new InvalidOperationException($"Failed to load page {e.SourcePageType.FullName}: {e.Exception}");
    }
    private void OnSuspending(object sender, SuspendingEventArgs e)
    {
        // The deferral holds suspension until the service is stopped and disposed; Complete comes
        // after the try/catch, so it is reached even when stopping throws.
        var deferral = e.SuspendingOperation.GetDeferral();
        try
        {
            m_proxyCheckerService?.StopPeriodicChecking();
            (m_proxyCheckerService as IDisposable)?.Dispose();
            // Cleared so a later TriggerManualProxyCheckAsync builds a fresh service instead of
            // calling the disposed one.
            m_proxyCheckerService = null;

            WriteLog(AppResources.LocalizedMsg_ApplicationSuspended, LogEventLevel.Information);
        }
        catch (Exception ex)
        {
            WriteLog(AppResources.LocalizedMsg_ApplicationSuspended_Failed + ex.Message, LogEventLevel.Error);
        }

        deferral.Complete();
    }

    /// <summary>
    /// Waits delay milliseconds once, then loops: build a proxy-aware handler, open a channel, call
    /// SayHelloAsync as a probe, report true, open the server stream with a JWT header and forward
    /// each message. When the stream ends or any step throws, it reports false and waits retryDelay
    /// milliseconds. A caller therefore sees true then false for each session that got past the
    /// greeting, and false alone for attempts that failed earlier.
    /// </summary>
    public async Task ConnectGrpc(int delay, int retryDelay, Action<bool> callback)
    {
        WriteLog(AppResources.LocalizedMsg_GrpcConnectionAttempt);
        await Task.Delay(delay);
        WriteLog(AppResources.LocalizedMsg_GrpcDelay);

        while (!m_bGrpcConnecting)
        {
            if (m_grpcClient != null)
            {
                m_grpcClient = null;
            }

            try
            {
                // The proxy settings are read again on every attempt, so settings saved between
                // attempts take effect on the next one.
                var handler = ProxyHelper.CreateHttpClientHandlerWithProxy(
                    ProxyHelper.GetSavedProxySettings()
                );

                handler.ServerCertificateCustomValidationCallback = (sender, cert, chain, errors) =>
                {
                    if (errors == System.Net.Security.SslPolicyErrors.None)
                        return true;

                    // RemoteCertificateChainErrors인 경우 상세 확인
                    if (errors == System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors)
                    {
                        foreach (var status in chain.ChainStatus)
                        {
                            // UntrustedRoot는 무시 (개발 환경)
                            if (status.Status != System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.NoError &&
                                status.Status != System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.UntrustedRoot)
                            {
                                return false;
                            }
                        }
                    }

                    return true;
                };

                // The address defaults to ConnectionUrl and switches to ConnectionUrl_TLS10 when
                // EnvironmentUtils.IsTLSSupported returns false.
                var protocol = AppResources.ConnectionUrl;

                // ─────────── TLS 1.3 가용 여부 확인 (체크 1) ───────────
                if (!EnvironmentUtils.IsTLSSupported())
                {
                    WriteLog(AppResources.LocalizedMsg_ApplyTLS10, LogEventLevel.Debug);

                    // TLS 1.0으로 강제 다운그레이드
                    AppContext.SetSwitch("System.Net.ServicePointManager.SecurityProtocol", true);
                    protocol = AppResources.ConnectionUrl_TLS10;
                }

                WriteLog(AppResources.LocalizedMsg_ConnectionHttpHandler);
                // The using declaration ties the channel to this try block, so each attempt
                // disposes its channel before the retry wait.
                using var channel = GrpcChannel.ForAddress(protocol, new GrpcChannelOptions
                {
                    HttpHandler = handler
                });

                WriteLog(AppResources.LocalizedMsg_ConnectionServiceClient);
                m_grpcClient = new ConnectServiceClient(channel);

                WriteLog(AppResources.LocalizedMsg_ConnctionTriggerStatement);

                // The greeting works as a connectivity probe: if it throws, the outer catch runs
                // and true is never reported for this attempt.
                var reply = await m_grpcClient.SayHelloAsync(new HelloRequest { Name = AppResources.LocalizedMsg_ConnectionGreeter });

                WriteLog($"{AppResources.LocalizedMsg_ConnectionGrpcGreeting}{reply.Message}");
                callback?.Invoke(true);

                var cts = new CancellationTokenSource();

                Metadata headers = new();
                // A new token, expiring 60 seconds after it is made, is created for each attempt
                // and sent once as a header when the stream opens.
                var jwt_token = MakeJwtToken(GRPC_JWTTOKEN_KEY, AppResources.LocalizedMsg_ConnectionGreeter);

                headers.Add(AppResources.JWT_TOKEN_KEY, $"{AppResources.JWT_TOKEN_PREFIX}{jwt_token}");
                // The streaming call object is disposed when this attempt's try block ends.
                using var request = m_grpcClient.ReceiveMessageFromIoTHub(new IoTHubRequest { Message = AppResources.LocalizedMsg_ConnectionGreeter }, headers, null, cts.Token);

                {

                    WriteLog(AppResources.LocalizedMsg_ConnctionTriggerStatement);
                    // Updated on each message, so the duration logged after the stream ends counts
                    // from the last message, or from the stream's start if none came; a stream
                    // that fails 300 seconds after its last message logs 300.
                    DateTime previous_signal = DateTime.Now;
                    try
                    {
                        // Each message is logged and raised as NotificationMessage; the loop ends
                        // when the server completes the stream or reading throws.
                        await foreach (var response in request.ResponseStream.ReadAllAsync())
                        {
                            // Connection Time
                            previous_signal = DateTime.Now;

                            WriteLog($"{AppResources.LocalizedMsg_ConnectionServerStreamMessage}{response.Message}");

                            ShowNotificationMessage(response.Message);

                        }
                        WriteLog(AppResources.LocalizedMsg_ConnectionServerStreaming_Completed);

                    }
                    catch (RpcException ex) when (ex.StatusCode == StatusCode.Cancelled)
                    {
                        WriteLog(AppResources.LocalizedMsg_ConnectionServerStreaming_Cancelled);
                    }
                    catch (RpcException ex) when (ex.StatusCode == StatusCode.Unavailable)
                    {
                        WriteLog(AppResources.LocalizedMsg_GrpcConnection_Disabled + ex.Status.Detail);
                    }
                    catch (Exception ex)
                    {
                        WriteLog(AppResources.LocalizedMsg_ReceivedMessage_ReadAll_Exception + ex.Message,
                                 LogEventLevel.Error);

                        // Both texts must appear in the message to count as a proxy CONNECT
                        // failure that opens the no-connection window; other errors are only
                        // logged.
                        if ((ex.Message.Contains(AppResources.LocalizedMsg_CannotConnectToProxy)) &&
                            (ex.Message.Contains(AppResources.LocalizedMsg_CONNECT_502)))
                        {
                            WriteLog(AppResources.LocalizedMsg_Connection_ProxyError + ex.Message,
                                     LogEventLevel.Error);
                            ProxyHelper.ShowNoConnectionWindowDetailed();
                        }
                    }

                    WriteLog(AppResources.LocalizedMsg_ReceivedMessage_SeqCompleted +
                        (DateTime.Now - previous_signal).TotalSeconds.ToString() +
                        AppResources.LocalizedMsg_ReceivedMessage_SecLong);
                }
            }
            catch (Exception ex)
            {
                // Handles failures before the stream starts, applying the same two-text test to
                // RpcException and HttpRequestException; anything else is logged with its type,
                // stack trace and any inner exception.
                if ((ex is RpcException rpcEx) &&
                    (rpcEx.Message.Contains(AppResources.LocalizedMsg_CannotConnectToProxy)) &&
                    (rpcEx.Message.Contains(AppResources.LocalizedMsg_CONNECT_502)))
                {
                     WriteLog($"{AppResources.LocalizedMsg_ConnectionProxyError}: {rpcEx.Message}, {rpcEx.GetType()}, {rpcEx.StackTrace}",
                             LogEventLevel.Error);
                    ProxyHelper.ShowNoConnectionWindowDetailed();
                }
                else if ((ex is HttpRequestException httpEx) &&
                    (httpEx.Message.Contains(AppResources.LocalizedMsg_CannotConnectToProxy)) &&
                    (httpEx.Message.Contains(AppResources.LocalizedMsg_CONNECT_502)))
                {
                    WriteLog($"{AppResources.LocalizedMsg_ConnectionProxyError}: {httpEx.Message}, {httpEx.GetType()}, {httpEx.StackTrace}",
                             LogEventLevel.Error);
                    ProxyHelper.ShowNoConnectionWindowDetailed();
                }
                else
                {
                    WriteLog(ex.Message, LogEventLevel.Error);
                    WriteLog($"{AppResources.LocalizedMsg_Connection_Exception}: {ex.Message}, {ex.GetType()}, {ex.StackTrace}",
                             LogEventLevel.Error);

                    if (ex.InnerException != null)
                    {
                        WriteLog($"{AppResources.LocalizedMsg_Connection_InnerException}: {ex.InnerException.Message}, {ex.InnerException.GetType()}, {ex.InnerException.StackTrace}",
                                 LogEventLevel.Error);
                    }
                }
            }

            WriteLog($"gRPC {retryDelay / 1000}{AppResources.LocalizedMsg_RetryConnectionAfterMorethan}",
                     LogEventLevel.Warning);
            // Reported after every attempt, including one that connected and whose stream later
            // ended.
            callback?.Invoke(false);

            WriteLog(AppResources.LocalizedMsg_ConnectionRetryStatement);
            // The loop condition is checked again only after this wait.
            await Task.Delay(retryDelay);
        }

        // Reached only when the flag is true at a loop check.
        WriteLog(AppResources.LocalizedMsg_UsingTLS10);
    }

    public void ShowNotificationMessage(string message)
    {
        // The one path by which gRPC stream messages and proxy checker notifications reach
        // NotificationMessage subscribers.
        OnNotificationMessage(new NotificationMessageEventArgs { Message = message });
    }

    /// <summary>
    /// Builds a signed JWT carrying userid as both its Name and NameIdentifier claims, with a fixed
    /// issuer, the audience from resources, HmacSha256 over the UTF-8 key bytes and an expiry 60
    /// seconds after local now; the handler serializes it to the compact token string.
    /// </summary>
    private string MakeJwtToken(string key, string userid)
    {
        // 서명용
        var secret = key;
        var securitykey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(secret));
        var claims = new Claim[]
        {
            new Claim(ClaimTypes.Name, userid),         //사용자 이름
            new Claim(ClaimTypes.NameIdentifier, userid)
        };

        var credentials = new SigningCredentials(securitykey, SecurityAlgorithms.HmacSha256);
        var token = new JwtSecurityToken(
            issuer: "MeldaLin",
            audience: AppResources.JWT_AUDIENCE,
            claims: claims,
            expires: DateTime.Now.AddSeconds(60),
            signingCredentials: credentials
        );

        //JwtSecurityHandler 클래스의 WriteToken 메서드로  JwtSecurityToken 클래스 인스턴스를 최종 토큰 문자열로 변환합니다.
        return new JwtSecurityTokenHandler().WriteToken(token);
    }

    /// <summary>
    /// Returns the result of one check, and false when the service still cannot be created or
    /// anything throws; a null service gets one rebuild attempt first.
    /// </summary>
    public async Task<bool> TriggerManualProxyCheckAsync()
    {
        try
        {
            // NEW: null 체크 강화 + 재생성 시도
            if (m_proxyCheckerService == null)
            {
                WriteLog(AppResources.LocalizedMsg_TriggerProxyCheck_InstanceIsNull,
                         LogEventLevel.Information);

                // NEW: 재초기화 시도
                InitializeProxyCheckerServiceManually();
            }

            // NEW: 서비스가 정상이면 호출
            if (m_proxyCheckerService != null)
            {
                WriteLog(AppResources.LocalizedMsg_TriggerProxyCheck_ServiceStart,
                         LogEventLevel.Information);
                return await m_proxyCheckerService.PerformSingleCheckAsync();
            }
            else
            {
                WriteLog(AppResources.LocalizedMsg_TriggerProxyCheck_ManualCheckStart,
                         LogEventLevel.Warning);
                return false;
            }
        }
        catch (Exception ex)
        {
            WriteLog(AppResources.LocalizedMsg_UnexpectedError_TriggerProxyCheck + ex.Message,
                     LogEventLevel.Error);
            return false;
        }
    }

    /// <summary>
    /// Builds the service only when it is absent, so repeated calls do not create a second service
    /// or subscribe twice to NotificationRequested.
    /// </summary>
    public void InitializeProxyCheckerServiceManually()
    {
        WriteLog(AppResources.LocalizedMsg_StartProxyCheckManual, LogEventLevel.Information);

        if (m_proxyCheckerService != null)
        {
            WriteLog(AppResources.LocalizedMsg_AlreadyProxyCheckInitilized,
                     LogEventLevel.Information);
        }
        else
        {
            InitProxyChecker();
        }
    }

    private static void InitTLSConfigure()
    {
    }

}
