/*
 * Keeps one Azure IoT Hub device connection over MQTT-over-WebSockets, built from a connection
 * string and an optional proxy, and passes the text of cloud-to-device messages to MessageReceived
 * subscribers. The public Connect stores the settings under the lock, and the private Connect then
 * builds a client, opens it, registers the message and desired-property callbacks, and sends a
 * startup event before storing the client in _deviceClient. Reconnects come from three places: the
 * first call, a watchdog timer that fires every minute, and the status-change handler, which
 * disposes the client after five seconds. The _connecting flag and the null check on
 * _deviceClient, both read under _lock, let only one attempt run at a time. Each desired-property
 * change is answered by writing a UTC timestamp to the reported properties.
 */
using Microsoft.Azure.Devices.Client;
using Microsoft.Azure.Devices.Shared;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace MeldaLin.Connect.Common.IoT
{
    public class IoTHubService : IIoTHubService, IDisposable
    {
        /// <summary>
        /// Reported-property key written on each desired-property change; its value is the UTC time
        /// of that change.
        /// </summary>
        private const string MESSAGE_ID_TwinPropertyName = "DateTimeLastDesiredPropertyChangeReceived";
        private const int TWIN_FILE_CACHE_DURATION_MS = 60000;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Guards _deviceClient, _connecting, _connectionAttempts and the stored settings, which
        /// caller threads, timer callbacks and the recovery task all share.
        /// </summary>
        private readonly object _lock = new object();

        private string _connectionString;
        /// <summary>
        /// Set only after the open, the callback registration and the startup send all succeed, so
        /// a null value means a reconnect is needed.
        /// </summary>
        private DeviceClient? _deviceClient;
        private string? _baseIoTHubConnectionString;
        private IWebProxy? _proxy;
        private ConnectionStatus _lastConnectionStatus;
        private Timer? _watchdogTimer;
        private DateTime? _connectionEstablishedAt;
        private int _connectionAttempts = 0;
        /// <summary>
        /// True while an attempt is running, so the watchdog, the recovery task and callers cannot
        /// create clients in parallel.
        /// </summary>
        private bool _connecting;
        private const int WATCHDOG_INTERVAL_MS = 60000;

        public event EventHandler<string>? MessageReceived;

        private bool _disposing = true;

        public IoTHubService(ILogger<IoTHubService> logger, IConfiguration configuration)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        /// <summary>
        /// Calls Dispose(false), which releases nothing; the client and the timer are released only
        /// through Dispose().
        /// </summary>
        ~IoTHubService()
        {
            Dispose(false);
        }

        /// <summary>
        /// A failed attempt is logged inside the private Connect and not thrown, so this method
        /// returns normally even when unconnected and leaves the retry to the watchdog. New
        /// settings take effect only once _deviceClient is null.
        /// </summary>
        public async Task Connect(string connectionString, IWebProxy? proxy = null)
        {
            lock (_lock)
            {
                _baseIoTHubConnectionString = connectionString;
                _proxy = proxy;
            }

            await Connect();

            // Replacing any earlier timer means repeated calls leave a single watchdog, and its
            // first tick comes one minute after this attempt.
            _watchdogTimer?.Dispose();
            _watchdogTimer = new Timer(WatchdogCallback, null, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1));
        }

        /// <summary>
        /// Declared async void because Timer needs a void callback; the try/catch keeps exceptions
        /// off the thread pool.
        /// </summary>
        private async void WatchdogCallback(object? state)
        {
            try
            {
                lock (_lock)
                {
                    if (_deviceClient != null)
                        return;
                }

                _logger.LogWarning("Watchdog detected disconnection - attempting reconnect...");
                await Connect();
            }
            catch (Exception ex)
            {
                _logger.LogError("Watchdog retry failed: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// Bad_Credential forces a reconnect whatever the status, and Disconnected forces one
        /// unless the reason is Client_Close or Device_Disabled. For example, Disconnected with
        /// Retry_Expired reconnects, while Disconnected with Client_Close does not.
        /// </summary>
        private void ConnectionStatusHandler(ConnectionStatus status, ConnectionStatusChangeReason reason)
        {
            _logger.LogWarning("IoTHub Status Change: {Status}, Reason: {Reason}", status, reason);

            bool shouldForceReconnect = false;

            if (reason == ConnectionStatusChangeReason.Bad_Credential)
            {
                _logger.LogError("Bad_Credential detected - will attempt full reconnection");
                shouldForceReconnect = true;
            }
            else if (status == ConnectionStatus.Disconnected && reason != ConnectionStatusChangeReason.Client_Close && reason != ConnectionStatusChangeReason.Device_Disabled)
            {
                _logger.LogError("Permanent Disconnected status detected (Reason: {Reason}) - will attempt reconnection", reason);
                shouldForceReconnect = true;
            }

            if (shouldForceReconnect)
            {
                // Runs the recovery off the SDK callback so the handler returns at once, and waits
                // five seconds before tearing the client down.
                _ = Task.Run(async () =>
                {
                    try
                    {
                        await Task.Delay(5000);

                        lock (_lock)
                        {
                            // The field has to be cleared, because Connect returns at once while
                            // _deviceClient is set. Dispose errors are swallowed so that the
                            // clearing still happens.
                            if (_deviceClient != null)
                            {
                                _logger.LogDebug("Disposing failed client to force reconnection...");
                                try { _deviceClient.Dispose(); } catch { }
                                _deviceClient = null;
                            }
                        }

                        _logger.LogDebug("Immediate recovery attempt after {Reason}...", reason);
                        await Connect();
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "Failed to recover from connection failure (Reason: {Reason})", reason);
                    }
                });
            }
        }

        /// <summary>
        /// The client stays in a local until the last step, so a failure at any earlier step leaves
        /// _deviceClient null and the watchdog retries.
        /// </summary>
        private async Task Connect()
        {
            lock (_lock)
            {
                if (_deviceClient != null || _connecting)
                    return;

                _connecting = true;
                _connectionAttempts++;
            }

            DeviceClient? client = null;
            try
            {
                _logger.LogDebug("IoTHub connection attempt #{Attempt}... (Proxy: {ProxyStatus})", _connectionAttempts, _proxy != null ? "Yes" : "No");

                // WebSocket-only MQTT lets the optional proxy apply, with a 5-second keep-alive.
                var transportSettings = new Microsoft.Azure.Devices.Client.Transport.Mqtt.MqttTransportSettings(Microsoft.Azure.Devices.Client.TransportType.Mqtt_WebSocket_Only)
                {
                    Proxy = _proxy,
                    KeepAliveInSeconds = 5
                };

                client = DeviceClient.CreateFromConnectionString(_baseIoTHubConnectionString, new ITransportSettings[] { transportSettings });

                // The SDK's own retries wait between 10 seconds and 5 minutes, with the retry
                // count set to int.MaxValue.
                client.SetRetryPolicy(new ExponentialBackoff(
                    retryCount: int.MaxValue,
                    minBackoff: TimeSpan.FromSeconds(10),
                    maxBackoff: TimeSpan.FromMinutes(5),
                    deltaBackoff: TimeSpan.FromSeconds(5)
                ));

                // Registered before OpenAsync, so status changes raised while opening reach
                // ConnectionStatusHandler.
                client.SetConnectionStatusChangesHandler(ConnectionStatusHandler);

                await client.OpenAsync().ConfigureAwait(false);
                // Passing the client as context makes the callbacks complete messages and update
                // the twin on the client that received them, not on whatever _deviceClient holds
                // later.
                await client.SetReceiveMessageHandlerAsync(ReceiveMessageCallback, client);
                await client.SetDesiredPropertyUpdateCallbackAsync(DesiredPropertyChange, client);
                await SendMessageToIoTHubAsync(client);

                lock (_lock)
                {
                    _deviceClient = client;
                    _connectionEstablishedAt = DateTime.UtcNow;
                    // Clearing the local hands ownership to the field, so the catch block no
                    // longer disposes the client.
                    client = null;
                }

                _logger.LogInformation("IoTHub connected successfully at {Time} after {Attempts} attempts. Watchdog timer continues monitoring.", _connectionEstablishedAt, _connectionAttempts);
            }
            catch (Exception ex)
            {
                _logger.LogError("IoTHub connection failed (Attempt #{Attempt}): {Message}", _connectionAttempts, ex.Message);
                // Dispose errors are ignored so that the finally block still resets _connecting.
                try { client?.Dispose(); } catch { }
            }
            finally
            {
                lock (_lock)
                {
                    _connecting = false;
                }
            }
        }

        /// <summary>
        /// Sent on each successful connect, reconnects included, as a UTF-8 JSON body such as
        /// {"message":"Service started at ..."}.
        /// </summary>
        private static async Task SendMessageToIoTHubAsync(DeviceClient client)
        {
            var messageString = JsonConvert.SerializeObject(new
            {
                message = $"Service started at {DateTime.UtcNow}"
            });

            using var message = new Message(Encoding.UTF8.GetBytes(messageString))
            {
                ContentEncoding = "utf-8",
                ContentType = "application/json"
            };

            await client.SendEventAsync(message).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends a "Connected at" event, then registers the desired-property callback again on the
        /// given client.
        /// </summary>
        private async Task SyncToIoTHubAsync(DeviceClient client)
        {
            var messageString = JsonConvert.SerializeObject(new
            {
                message = $"Connected at {DateTime.UtcNow}"
            });

            using var message = new Message(Encoding.UTF8.GetBytes(messageString))
            {
                ContentEncoding = Encoding.UTF8.ToString(),
                ContentType = "application/json"
            };

            _logger.LogDebug($"Before send event to IoT Hub:{message}.");
            await client.SendEventAsync(message).ConfigureAwait(false);
            _logger.LogDebug($"After send event to IoT Hub:{message}.");
            await client.SetDesiredPropertyUpdateCallbackAsync(DesiredPropertyChange, client).ConfigureAwait(false);
            _logger.LogDebug("Sync to IoTHub successfully.");
        }

        /// <summary>
        /// The message is completed only when ProcessMessage returns without throwing and the
        /// context is a DeviceClient. On an exception the message is logged and not completed, and
        /// it is disposed in every case.
        /// </summary>
        private async Task ReceiveMessageCallback(Message message, object? context)
        {
            _logger.LogDebug($"{DateTime.Now}> C2D message callback - message received with Id={message.MessageId}.");

            try
            {
                ProcessMessage(message);
                if (context is DeviceClient deviceClient)
                {
                    await deviceClient.CompleteAsync(message);
                    _logger.LogDebug($"{DateTime.Now}> Completed C2D message with Id={message.MessageId}.");
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("Error processing C2D message: " + ex.Message);
            }
            finally
            {
                message.Dispose();
            }
        }

        /// <summary>
        /// Decodes the whole body as UTF-8 and raises the event synchronously on the SDK callback,
        /// so a subscriber that throws stops the completion.
        /// </summary>
        private void ProcessMessage(Message message)
        {
            _logger.LogDebug($"IoTHub -> Encoding.UTF8.GetString");
            var messageString = Encoding.UTF8.GetString(message.GetBytes());
            _logger.LogDebug($"IoTHub -> MessageReceived?.Invoke");
            MessageReceived?.Invoke(this, messageString);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The timer is disposed first so the watchdog stops scheduling reconnects before the
        /// client is released; with disposing false nothing is touched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _watchdogTimer?.Dispose();
                _watchdogTimer = null;

                lock (_lock)
                {
                    _deviceClient?.Dispose();
                    _deviceClient = null;
                }
            }
        }

        /// <summary>
        /// Reads the client under the lock and sends outside it. It throws
        /// InvalidOperationException instead of queueing when there is no client, and the body is
        /// raw UTF-8 with no content type set.
        /// </summary>
        public async Task SendMessageToIoTHubAsync(string message)
        {
            DeviceClient? client;
            lock (_lock)
            {
                client = _deviceClient;
            }

            if (client == null)
            {
                _logger.LogWarning("Cannot send message - DeviceClient not connected");
                throw new InvalidOperationException("DeviceClient is not connected");
            }

            using var msg = new Message(Encoding.UTF8.GetBytes(message));
            await client.SendEventAsync(msg);
        }

        /// <summary>
        /// Ignores the desired values themselves and only acknowledges the change through the
        /// reported-property timestamp.
        /// </summary>
        private async Task DesiredPropertyChange(TwinCollection desiredProperties, object context)
        {
            _logger.LogDebug("Desired property is changed, and before reading IoT Hub twin file.");

            if (context is DeviceClient deviceClient)
            {
                if (await UpdateLastDesiredPropertyChangeReceivedAsync(deviceClient).ConfigureAwait(false))
                {
                    _logger.LogDebug("UpdateReportedPropertiesAsync is called successfully.");
                }
                else
                {
                    _logger.LogDebug("Failed to call the UpdateReportedPropertiesAsync.");
                }
            }
        }

        /// <summary>
        /// Returns false for a null client or for any exception from the update, and true once the
        /// reported properties are written.
        /// </summary>
        public static async Task<bool> UpdateLastDesiredPropertyChangeReceivedAsync(DeviceClient deviceClient)
        {
            if (deviceClient == null)
            {
                return false;
            }

            try
            {
                TwinCollection reportedProperties = new TwinCollection();
                reportedProperties[MESSAGE_ID_TwinPropertyName] = DateTime.UtcNow;
                await deviceClient.UpdateReportedPropertiesAsync(reportedProperties).ConfigureAwait(false);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
