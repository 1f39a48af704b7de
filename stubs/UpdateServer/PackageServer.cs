// Stand-in for the Connect update server (the cloud service at ApiUris.GetUpdateServerUri()) that miravex (009) asks
// for updates: an HTTP server on 127.0.0.1 serving the update packages of a folder.
//   <folder>/apps-config.json        the components to check: [{"Name":..,"RegistryPath":..,"ApplicationId":..}, ...]
//   <folder>/<Name>-<a.b.c.d>.exe    a package (.exe or .msi) of the component Name, version a.b.c.d;
//   <folder>/<Name>-<a.b.c.d>.html   (or .txt) its release notes, if any.
// GET  /update/<api>/apps-config?Country=..&ProductLine=..&InstanceId=..   -> apps-config.json
// GET  /update/<api>/check-version?ClientVersion=..&InstanceId=..&TVVersion=..&OSBuildNumber=..
//      -> the newest package, if newer than ClientVersion: {"AppId","LastestVersion","DownloadUrl","UpdatePackageHash"
//         (SHA-1, hex),"ReleaseNoteUrl"}; else 404 "No update for instance <InstanceId> version <ClientVersion>".
//         The request names no component, so the answer is the newest package of the folder.
// HEAD/GET /packages/<file>   a package or its notes; GET with "Range: bytes=a-b" answers 206 with those bytes.
using System.Collections.Specialized;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UpdateServerStandIn;

public sealed class PackageServer : IDisposable
{
    private readonly HttpListener listener = new();
    private readonly string folder;

    public PackageServer(string folder, int port)
    {
        this.folder = folder;
        Url = $"http://127.0.0.1:{port}/";
        listener.Prefixes.Add(Url);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public string Url { get; }

    public void Dispose() => listener.Close();

    private void Serve()
    {
        try
        {
            while (true)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }
        catch (Exception) when (!listener.IsListening)
        {
            // closed by Dispose
        }
    }

    private void Answer(HttpListenerContext context)
    {
        var request = context.Request;
        var response = context.Response;
        try
        {
            var path = request.Url.AbsolutePath;
            if (path.StartsWith("/update/") && path.EndsWith("/apps-config"))
            {
                WriteText(response, 200, File.ReadAllText(Path.Combine(folder, "apps-config.json")), "application/json");
            }
            else if (path.StartsWith("/update/") && path.EndsWith("/check-version"))
            {
                CheckVersion(request.QueryString, response);
            }
            else if (path.StartsWith("/packages/") && File.Exists(Path.Combine(folder, Path.GetFileName(path))))
            {
                SendFile(request, response, Path.Combine(folder, Path.GetFileName(path)));
            }
            else
            {
                WriteText(response, 404, "Not found", "text/plain");
            }
        }
        catch (Exception ex)
        {
            try { WriteText(response, 500, ex.Message, "text/plain"); } catch (Exception) { }
        }
        finally
        {
            response.Close();
        }
    }

    private void CheckVersion(NameValueCollection query, HttpListenerResponse response)
    {
        var components = JArray.Parse(File.ReadAllText(Path.Combine(folder, "apps-config.json")));
        var newest = Directory.GetFiles(folder)
            .Where(f => f.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".msi", StringComparison.OrdinalIgnoreCase))
            .Select(f => (File: f, Name: Path.GetFileNameWithoutExtension(f)))
            .Select(p => (p.File, Component: p.Name.Substring(0, Math.Max(p.Name.LastIndexOf('-'), 0)), Version: ParseVersion(p.Name.Substring(p.Name.LastIndexOf('-') + 1))))
            .Where(p => p.Version != null && components.Any(c => (string)c["Name"] == p.Component))
            .OrderByDescending(p => p.Version)
            .FirstOrDefault();

        var clientVersion = query["ClientVersion"] ?? string.Empty;
        if (newest.File == null || (ParseVersion(clientVersion) is Version current && newest.Version <= current))
        {
            WriteText(response, 404, $"No update for instance {query["InstanceId"]} version {clientVersion}", "text/plain");
            return;
        }

        var baseName = Path.Combine(folder, Path.GetFileNameWithoutExtension(newest.File));
        var notes = new[] { ".html", ".txt" }.Select(extension => baseName + extension).FirstOrDefault(File.Exists);
        var reply = new
        {
            AppId = (string)components.First(c => (string)c["Name"] == newest.Component)["ApplicationId"],
            LastestVersion = newest.Version.ToString(),
            DownloadUrl = Url + "packages/" + Path.GetFileName(newest.File),
            UpdatePackageHash = Sha1(newest.File),
            ReleaseNoteUrl = notes == null ? null : Url + "packages/" + Path.GetFileName(notes),
        };
        WriteText(response, 200, JsonConvert.SerializeObject(reply), "application/json");
    }

    private static void SendFile(HttpListenerRequest request, HttpListenerResponse response, string file)
    {
        var bytes = File.ReadAllBytes(file);
        long start = 0, end = bytes.Length - 1;
        var range = request.Headers["Range"];
        if (range != null && range.StartsWith("bytes="))
        {
            var bounds = range.Substring("bytes=".Length).Split('-');
            start = long.Parse(bounds[0]);
            end = bounds[1].Length > 0 ? Math.Min(long.Parse(bounds[1]), end) : end;
            response.StatusCode = 206;
            response.AddHeader("Content-Range", $"bytes {start}-{end}/{bytes.Length}");
        }

        response.ContentType = "application/octet-stream";
        response.AddHeader("Accept-Ranges", "bytes");
        response.ContentLength64 = end - start + 1;
        if (request.HttpMethod != "HEAD")
        {
            response.OutputStream.Write(bytes, (int)start, (int)(end - start + 1));
        }
    }

    private static void WriteText(HttpListenerResponse response, int status, string text, string contentType)
    {
        var body = Encoding.UTF8.GetBytes(text);
        response.StatusCode = status;
        response.ContentType = contentType + "; charset=utf-8";
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
    }

    private static Version ParseVersion(string text) => Version.TryParse(text, out var version) ? version : null;

    private static string Sha1(string file)
    {
        using var sha1 = SHA1.Create();
        using var stream = File.OpenRead(file);
        return string.Concat(sha1.ComputeHash(stream).Select(b => b.ToString("x2")));
    }
}
