// Stand-in for the Connect update server: starts PackageServer until Ctrl+C.
// Usage: mono stubs/UpdateServer/bin/Debug/net48/UpdateServer.exe <package folder> [port, default 5190]
namespace UpdateServerStandIn;

internal static class Program
{
    private static void Main(string[] args)
    {
        if (args.Length < 1 || !Directory.Exists(args[0]))
        {
            Console.Error.WriteLine("Usage: UpdateServer <package folder> [port]");
            Environment.Exit(2);
        }

        using var server = new PackageServer(Path.GetFullPath(args[0]), args.Length > 1 ? int.Parse(args[1]) : 5190);
        Console.WriteLine($"Update server stand-in on {server.Url} serving {Path.GetFullPath(args[0])}. Ctrl+C stops it.");
        var stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.Set();
        stop.Wait();
    }
}
