// Stand-in for the upload-token broker (see TokenBroker.cs). Usage:
//   dotnet run --project stubs/UploadTokenBroker -- [--port 7071] [--storage <connection string>] [--container uploads] [--devices <file>]
// --storage defaults to Azurite's development account on this machine (UseDevelopmentStorage=true); --devices names a
// file with one known device connection string a line (default: devices.txt beside this program's sources).
using UploadTokenBroker;

var options = new Dictionary<string, string>
{
    ["--port"] = "7071",
    ["--storage"] = "UseDevelopmentStorage=true",
    ["--container"] = "uploads",
    ["--devices"] = Path.Combine(AppContext.BaseDirectory, "devices.txt"),
};
for (var i = 0; i + 1 < args.Length; i += 2)
{
    options[args[i]] = args[i + 1];
}

using var broker = new TokenBroker(int.Parse(options["--port"]), options["--storage"], options["--container"], File.ReadAllLines(options["--devices"]));
broker.Start();
Console.WriteLine($"Upload-token broker listening on http://127.0.0.1:{options["--port"]}/ (container {options["--container"]})");

var stop = new TaskCompletionSource();
Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.TrySetResult(); };
AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.TrySetResult();
await stop.Task;
