// Stand-in for the upload-token broker: the cloud service at instrument.json's BrokerUrl, which the Sync program asks for
// a place to upload each file. A small HTTP server on 127.0.0.1: a POST of {PrimaryConnString, OblerelConnectId, FileName,
// FileCategory, ExpireMinutes, ...} whose device connection string is one of the known devices is answered with a SAS URL
// (write and create) for the blob <OblerelConnectId>/<FileCategory>/<FileName> in the container, made with the served
// Microsoft.Azure.Storage.Blob package against the storage account (Azurite here); an unknown device gets
// 400 {"ErrorCode":10001}; anything else 400 without an error code.
using System.Net;
using System.Text;
using Microsoft.Azure.Storage;
using Microsoft.Azure.Storage.Blob;
using Newtonsoft.Json.Linq;

namespace UploadTokenBroker;

public sealed class TokenBroker : IDisposable
{
    private const int UnknownDeviceErrorCode = 10001;
    private const int DefaultExpireMinutes = 60;

    private readonly HttpListener _listener = new HttpListener();
    private readonly CloudBlobContainer _container;
    private readonly HashSet<string> _devices;
    private int _requests;

    public TokenBroker(int port, string storageConnectionString, string container, IEnumerable<string> devices)
    {
        _container = CloudStorageAccount.Parse(storageConnectionString).CreateCloudBlobClient().GetContainerReference(container);
        _devices = new HashSet<string>(devices.Select(d => d.Trim()).Where(d => d.Length > 0 && !d.StartsWith('#')), StringComparer.Ordinal);
        _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
    }

    /// <summary>The number of token requests received.</summary>
    public int Requests => _requests;

    public void Start()
    {
        _listener.Start();
        _ = Task.Run(ListenAsync);
    }

    public void Dispose() => _listener.Close();

    private async Task ListenAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync().ConfigureAwait(false);
            }
            catch (Exception) when (!_listener.IsListening)
            {
                return;
            }

            _ = Task.Run(() => AnswerAsync(context));
        }
    }

    private async Task AnswerAsync(HttpListenerContext context)
    {
        Interlocked.Increment(ref _requests);
        var (status, body) = (HttpStatusCode.BadRequest, string.Empty);
        try
        {
            using var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8);
            var request = context.Request.HttpMethod == "POST" ? JObject.Parse(await reader.ReadToEndAsync().ConfigureAwait(false)) : null;
            if (request == null)
            {
                status = HttpStatusCode.MethodNotAllowed;
            }
            else if (!_devices.Contains((string)request["PrimaryConnString"] ?? string.Empty))
            {
                body = new JObject { ["ErrorCode"] = UnknownDeviceErrorCode }.ToString();
            }
            else
            {
                (status, body) = (HttpStatusCode.OK, await GetUploadUrlAsync(request).ConfigureAwait(false));
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine($"Token request failed: {e.Message}");
        }

        Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url?.AbsolutePath} -> {(int)status}");
        var bytes = Encoding.UTF8.GetBytes(body);
        context.Response.StatusCode = (int)status;
        context.Response.ContentType = status == HttpStatusCode.OK ? "text/plain" : "application/json";
        await context.Response.OutputStream.WriteAsync(bytes).ConfigureAwait(false);
        context.Response.Close();
    }

    private async Task<string> GetUploadUrlAsync(JObject request)
    {
        var name = string.Join("/", new[] { (string)request["OblerelConnectId"], (string)request["FileCategory"], (string)request["FileName"] }
            .Where(part => !string.IsNullOrEmpty(part)));
        var minutes = (double?)request["ExpireMinutes"] is > 0 and double m ? m : DefaultExpireMinutes;

        await _container.CreateIfNotExistsAsync().ConfigureAwait(false);
        var blob = _container.GetBlockBlobReference(name);
        var sas = blob.GetSharedAccessSignature(new SharedAccessBlobPolicy
        {
            Permissions = SharedAccessBlobPermissions.Write | SharedAccessBlobPermissions.Create,
            SharedAccessExpiryTime = DateTimeOffset.UtcNow.AddMinutes(minutes),
        });
        return blob.Uri + sas;
    }
}
