// Stand-in for Microsoft.Azure.Devices.Client (Azure IoT Hub device SDK, not served): only the members the suite calls.
// The hub is a folder on this machine, named by the environment variable IOTHUB_STANDIN_FOLDER
// (default: <temp>/iothub-standin). Each device has a folder <hub>/<DeviceId>/ holding
//   twin.json   {"desired":{...},"reported":{...}}: a change to "desired" raises the desired-property callback with the patch;
//                reported patches are merged into "reported" (a null value removes the key);
//   events/     each device-to-cloud event, as a file holding the message body;
//   inbox/      a file dropped here arrives as a cloud-to-device message; CompleteAsync deletes it.
using System.Text;
using Microsoft.Azure.Devices.Shared;
using Newtonsoft.Json.Linq;

namespace Microsoft.Azure.Devices.Client
{
    public enum TransportType
    {
        Amqp = 0,
        Http1 = 1,
        Amqp_WebSocket_Only = 2,
        Amqp_Tcp_Only = 3,
        Mqtt = 4,
        Mqtt_WebSocket_Only = 5,
        Mqtt_Tcp_Only = 6,
    }

    public enum ConnectionStatus
    {
        Disconnected,
        Connected,
        Disconnected_Retrying,
        Disabled,
    }

    public enum ConnectionStatusChangeReason
    {
        Connection_Ok,
        Expired_SAS_Token,
        Device_Disabled,
        Bad_Credential,
        Retry_Expired,
        No_Network,
        Communication_Error,
        Client_Close,
    }

    public delegate Task DesiredPropertyUpdateCallback(TwinCollection desiredProperties, object userContext);

    public delegate Task ReceiveMessageCallback(Message message, object userContext);

    public delegate void ConnectionStatusChangesHandler(ConnectionStatus status, ConnectionStatusChangeReason reason);

    public interface ITransportSettings
    {
    }

    public interface IRetryPolicy
    {
    }

    public class ClientOptions
    {
    }

    public class ExponentialBackoff : IRetryPolicy
    {
        public ExponentialBackoff(int retryCount, TimeSpan minBackoff, TimeSpan maxBackoff, TimeSpan deltaBackoff)
        {
        }
    }

    public sealed class Message : IDisposable
    {
        private readonly byte[] _body;

        public Message(byte[] byteArray) => _body = byteArray ?? throw new ArgumentNullException(nameof(byteArray));

        public string MessageId { get; set; }

        public string ContentType { get; set; }

        public string ContentEncoding { get; set; }

        internal string InboxFile { get; set; }

        public byte[] GetBytes() => _body;

        public void Dispose()
        {
        }
    }

    public sealed class DeviceClient : IDisposable
    {
        private const int PollIntervalMs = 200;
        private static readonly object s_fileLock = new object();

        private readonly string _deviceFolder;
        private readonly HashSet<string> _delivered = new HashSet<string>();
        private CancellationTokenSource _polling;
        private ConnectionStatusChangesHandler _statusHandler;
        private DesiredPropertyUpdateCallback _desiredCallback;
        private object _desiredContext;
        private ReceiveMessageCallback _messageCallback;
        private object _messageContext;
        private JObject _lastDesired;

        private DeviceClient(string connectionString)
        {
            if (connectionString == null) throw new ArgumentNullException(nameof(connectionString));
            var parts = connectionString.Split(';', StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split('=', 2))
                .ToDictionary(p => p[0].Trim(), p => p.Length > 1 ? p[1].Trim() : string.Empty, StringComparer.OrdinalIgnoreCase);
            if (!parts.TryGetValue("HostName", out var host) || host.Length == 0
                || !parts.TryGetValue("DeviceId", out var deviceId) || deviceId.Length == 0
                || !parts.TryGetValue("SharedAccessKey", out var key) || key.Length == 0)
            {
                throw new FormatException("The connection string must hold HostName, DeviceId and SharedAccessKey.");
            }

            var hub = Environment.GetEnvironmentVariable("IOTHUB_STANDIN_FOLDER");
            if (string.IsNullOrEmpty(hub)) hub = Path.Combine(Path.GetTempPath(), "iothub-standin");
            _deviceFolder = Path.Combine(hub, deviceId);
        }

        public static DeviceClient CreateFromConnectionString(string connectionString, TransportType transportType)
            => new DeviceClient(connectionString);

        public static DeviceClient CreateFromConnectionString(string connectionString, TransportType transportType, ClientOptions options)
            => new DeviceClient(connectionString);

        public static DeviceClient CreateFromConnectionString(string connectionString, ITransportSettings[] transportSettings)
            => new DeviceClient(connectionString);

        private string TwinFile => Path.Combine(_deviceFolder, "twin.json");

        private string EventsFolder => Path.Combine(_deviceFolder, "events");

        private string InboxFolder => Path.Combine(_deviceFolder, "inbox");

        public void SetRetryPolicy(IRetryPolicy retryPolicy)
        {
        }

        public void SetConnectionStatusChangesHandler(ConnectionStatusChangesHandler statusChangesHandler)
            => _statusHandler = statusChangesHandler;

        public Task OpenAsync()
        {
            EnsureOpen();
            return Task.CompletedTask;
        }

        public Task<Twin> GetTwinAsync()
        {
            EnsureOpen();
            var twin = ReadTwin();
            return Task.FromResult(new Twin
            {
                DeviceId = Path.GetFileName(_deviceFolder),
                Properties = new TwinProperties
                {
                    Desired = new TwinCollection((JObject)twin["desired"]),
                    Reported = new TwinCollection((JObject)twin["reported"]),
                },
            });
        }

        public Task UpdateReportedPropertiesAsync(TwinCollection reportedProperties)
        {
            EnsureOpen();
            lock (s_fileLock)
            {
                var twin = ReadTwin();
                Merge((JObject)twin["reported"], reportedProperties.JObject);
                WriteAtomically(TwinFile, twin.ToString());
            }

            return Task.CompletedTask;
        }

        public Task SendEventAsync(Message message)
        {
            EnsureOpen();
            var name = $"{DateTime.UtcNow:yyyyMMddHHmmssfffffff}-{Guid.NewGuid():N}.msg";
            WriteAtomically(Path.Combine(EventsFolder, name), message.GetBytes());
            return Task.CompletedTask;
        }

        public Task SetDesiredPropertyUpdateCallbackAsync(DesiredPropertyUpdateCallback callback, object userContext)
        {
            EnsureOpen();
            lock (_delivered)
            {
                _lastDesired ??= (JObject)ReadTwin()["desired"];
                _desiredCallback = callback;
                _desiredContext = userContext;
            }

            return Task.CompletedTask;
        }

        public Task SetReceiveMessageHandlerAsync(ReceiveMessageCallback messageHandler, object userContext)
        {
            EnsureOpen();
            _messageCallback = messageHandler;
            _messageContext = userContext;
            return Task.CompletedTask;
        }

        public Task CompleteAsync(Message message)
        {
            if (message.InboxFile != null)
            {
                File.Delete(message.InboxFile);
            }

            return Task.CompletedTask;
        }

        public void Dispose()
        {
            var polling = Interlocked.Exchange(ref _polling, null);
            if (polling != null)
            {
                polling.Cancel();
                _statusHandler?.Invoke(ConnectionStatus.Disabled, ConnectionStatusChangeReason.Client_Close);
            }
        }

        private void EnsureOpen()
        {
            if (_polling != null) return;
            Directory.CreateDirectory(EventsFolder);
            Directory.CreateDirectory(InboxFolder);
            var polling = new CancellationTokenSource();
            if (Interlocked.CompareExchange(ref _polling, polling, null) != null) return;
            _statusHandler?.Invoke(ConnectionStatus.Connected, ConnectionStatusChangeReason.Connection_Ok);
            _ = Task.Run(() => PollAsync(polling.Token));
        }

        private async Task PollAsync(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    await RaiseDesiredPatchAsync().ConfigureAwait(false);
                    await DeliverInboxAsync(token).ConfigureAwait(false);
                    await Task.Delay(PollIntervalMs, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                }
                catch (IOException)
                {
                    // A file being written by the other side: read it on the next round.
                }
            }
        }

        private async Task RaiseDesiredPatchAsync()
        {
            DesiredPropertyUpdateCallback callback;
            object context;
            JObject patch;
            lock (_delivered)
            {
                if (_desiredCallback == null) return;
                var desired = (JObject)ReadTwin()["desired"];
                patch = Diff(_lastDesired, desired);
                if (patch.Count == 0) return;
                _lastDesired = desired;
                callback = _desiredCallback;
                context = _desiredContext;
            }

            await callback(new TwinCollection(patch), context).ConfigureAwait(false);
        }

        private async Task DeliverInboxAsync(CancellationToken token)
        {
            if (_messageCallback == null) return;
            foreach (var file in Directory.GetFiles(InboxFolder).OrderBy(f => f, StringComparer.Ordinal))
            {
                var name = Path.GetFileName(file);
                if (name.StartsWith(".", StringComparison.Ordinal) || token.IsCancellationRequested || !_delivered.Add(file)) continue;
                var message = new Message(File.ReadAllBytes(file)) { MessageId = name, InboxFile = file };
                await _messageCallback(message, _messageContext).ConfigureAwait(false);
            }
        }

        private JObject ReadTwin()
        {
            lock (s_fileLock)
            {
                var twin = File.Exists(TwinFile) ? JObject.Parse(File.ReadAllText(TwinFile)) : new JObject();
                if (twin["desired"] is not JObject) twin["desired"] = new JObject();
                if (twin["reported"] is not JObject) twin["reported"] = new JObject();
                return twin;
            }
        }

        /// <summary>What changed from <paramref name="before"/> to <paramref name="after"/>; a removed key is null.</summary>
        private static JObject Diff(JObject before, JObject after)
        {
            var patch = new JObject();
            foreach (var property in after.Properties())
            {
                var old = before?[property.Name];
                if (JToken.DeepEquals(old, property.Value)) continue;
                patch[property.Name] = property.Value is JObject next && old is JObject previous
                    ? Diff(previous, next) : property.Value.DeepClone();
            }

            foreach (var property in before?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                if (!after.ContainsKey(property.Name)) patch[property.Name] = JValue.CreateNull();
            }

            return patch;
        }

        private static void Merge(JObject target, JObject patch)
        {
            foreach (var property in patch.Properties())
            {
                if (property.Value.Type == JTokenType.Null) target.Remove(property.Name);
                else if (property.Value is JObject child && target[property.Name] is JObject existing) Merge(existing, child);
                else target[property.Name] = property.Value.DeepClone();
            }
        }

        private static void WriteAtomically(string path, string text) => WriteAtomically(path, Encoding.UTF8.GetBytes(text));

        private static void WriteAtomically(string path, byte[] content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var temporary = Path.Combine(Path.GetDirectoryName(path), "." + Path.GetFileName(path) + ".tmp");
            File.WriteAllBytes(temporary, content);
            File.Move(temporary, path, true);
        }
    }
}
