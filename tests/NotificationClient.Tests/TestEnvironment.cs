using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

// The tests share process-wide environment variables (folders, server address): run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NotificationClient.Tests;

/// <summary>
/// Points the product's folders at a temporary folder, and makes a certificate authority that this process trusts
/// (in the user root store of a temporary HOME) for the HTTPS listeners on 127.0.0.x:443.
/// </summary>
internal static class TestEnvironment
{
    /// <summary>
    /// This is created once per process. Every folder below lives under it, and ProcessExit deletes
    /// it.
    /// </summary>
    public static readonly string Root = Directory.CreateTempSubdirectory("notificationclient-tests-").FullName;
    public static string ConfigFolder => Path.Combine(Root, "config");
    public static X509Certificate2 TrustedCertificate { get; private set; } = null!;
    public static X509Certificate2 UntrustedCertificate { get; private set; } = null!;

    /// <summary>
    /// A module initializer runs before any test code in this assembly, so the variables are set
    /// before the product first reads them.
    /// </summary>
    [ModuleInitializer]
    internal static void Initialize()
    {
        // HOME is set before the X509Store is opened. On Linux, .NET keeps the CurrentUser stores
        // under HOME, so the CA goes into the temporary home and not the user's own store.
        Environment.SetEnvironmentVariable("HOME", Path.Combine(Root, "home"));
        // The value ends with a separator, like the one CopyShippedConfig builds for the server
        // tests.
        Environment.SetEnvironmentVariable("MELDALIN_CONNECT_CONFIG", ConfigFolder + Path.DirectorySeparatorChar);
        Environment.SetEnvironmentVariable("MELDALIN_CONNECT_LOG", Path.Combine(Root, "logs"));
        Directory.CreateDirectory(ConfigFolder);
        // An IOException from a file still held open is swallowed, so the exit is not disturbed.
        AppDomain.CurrentDomain.ProcessExit += (_, _) => { try { Directory.Delete(Root, true); } catch (IOException) { } };

        using var caKey = RSA.Create(2048);
        var caRequest = new CertificateRequest("CN=NotificationClient test CA", caKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        // The CA flag is marked critical with no path length limit. Without it, chains through
        // this certificate are rejected.
        caRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        caRequest.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign, true));
        // Validity starts a day back, so a small clock difference can't make the CA not yet valid.
        using var ca = caRequest.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
        {
            store.Open(OpenFlags.ReadWrite);
            // Only the public certificate is loaded from RawData, so the store never holds the CA
            // key.
            store.Add(X509CertificateLoader.LoadCertificate(ca.RawData));
        }

        // Create needs a serial number. Certificates that share one only clash if the same issuer
        // signs them, and this issuer signs only this one.
        TrustedCertificate = CreateServerCertificate(request => request.Create(ca, DateTimeOffset.Now.AddHours(-1), DateTimeOffset.Now.AddHours(12), [1, 2, 3, 4]));
        UntrustedCertificate = CreateServerCertificate(request => request.CreateSelfSigned(DateTimeOffset.Now.AddHours(-1), DateTimeOffset.Now.AddHours(12)));
    }

    private static X509Certificate2 CreateServerCertificate(Func<CertificateRequest, X509Certificate2> create)
    {
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var names = new SubjectAlternativeNameBuilder();
        for (int i = 1; i <= 5; i++)
            names.AddIpAddress(IPAddress.Parse($"127.0.0.{i}"));
        request.CertificateExtensions.Add(names.Build());
        request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension([new Oid("1.3.6.1.5.5.7.3.1")], false));
        using var certificate = create(request);
        // The certificate that Create returns carries no private key, but CreateSelfSigned's does.
        // Only the first needs CopyWithPrivateKey.
        using var withKey = certificate.HasPrivateKey ? certificate : certificate.CopyWithPrivateKey(key);
        // The key and both certificates above are disposed when this method returns. Reloading
        // from PFX gives a certificate that doesn't depend on them.
        return X509CertificateLoader.LoadPkcs12(withKey.Export(X509ContentType.Pfx), null);
    }
}

/// <summary>
/// A small HTTP(S) server on this machine: answers each request with the status and body that <c>answer</c> gives for its path.
/// </summary>
internal sealed class LocalServer : IDisposable
{
    private readonly TcpListener _listener;

    public LocalServer(Func<string, (int Status, string Body)> answer, string address = "127.0.0.1", int port = 0, X509Certificate2? certificate = null)
    {
        _listener = new TcpListener(IPAddress.Parse(address), port);
        _listener.Start();
        // The accept loop runs unawaited. It ends when Dispose stops the listener and
        // AcceptTcpClientAsync throws.
        _ = AcceptAsync(answer, certificate);
    }

    public string Url => $"http://127.0.0.1:{((IPEndPoint)_listener.LocalEndpoint).Port}";

    private async Task AcceptAsync(Func<string, (int Status, string Body)> answer, X509Certificate2? certificate)
    {
        while (true)
        {
            TcpClient client;
            try { client = await _listener.AcceptTcpClientAsync(); }
            catch { return; }

            // Each connection runs on its own task, so a client that stalls doesn't block
            // accepting the next one.
            _ = Task.Run(async () =>
            {
                using (client)
                {
                    try
                    {
                        Stream stream = client.GetStream();
                        if (certificate != null)
                        {
                            var ssl = new SslStream(stream);
                            await ssl.AuthenticateAsServerAsync(certificate);
                            stream = ssl;
                        }
                        var reader = new StreamReader(stream, Encoding.ASCII);
                        var request = (await reader.ReadLineAsync() ?? string.Empty).Split(' ');
                        // Headers are read up to the blank line and dropped. A request body is
                        // never read.
                        while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
                        // The path keeps its query string, so an answer that compares the whole
                        // path matches only a request without a query.
                        var (status, body) = answer(request.Length > 1 ? request[1] : "/");
                        // HEAD gets the headers only, with Content-Length 0.
                        var bytes = request[0] == "HEAD" ? [] : Encoding.UTF8.GetBytes(body);
                        // There is one reply per connection, followed by Connection: close, so
                        // clients can't reuse the connection.
                        await stream.WriteAsync(Encoding.ASCII.GetBytes($"HTTP/1.1 {status} Answer\r\nContent-Type: application/json\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n"));
                        await stream.WriteAsync(bytes);
                        await stream.FlushAsync();
                    }
                    catch (Exception) { /* a client that gave up, or a handshake that it refused */ }
                }
            });
        }
    }

    public void Dispose() => _listener.Stop();
}
