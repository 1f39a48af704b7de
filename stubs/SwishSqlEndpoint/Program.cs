// Stand-in for the Swish SQL endpoint: starts SwishEndpoint until Ctrl+C.
// Usage: dotnet run --project stubs/SwishSqlEndpoint -- <sqlite file> [port, default 5180]
namespace SwishSqlEndpoint;

internal static class Program
{
    private static void Main(string[] args)
    {
        if (args.Length < 1 || !File.Exists(args[0]))
        {
            Console.Error.WriteLine("Usage: SwishSqlEndpoint <sqlite file> [port]");
            Environment.Exit(2);
        }

        using var endpoint = new SwishEndpoint(Path.GetFullPath(args[0]), args.Length > 1 ? int.Parse(args[1]) : 5180);
        Console.WriteLine($"Swish SQL endpoint stand-in on {endpoint.Url}query?sql= serving {Path.GetFullPath(args[0])}. Ctrl+C stops it.");
        var stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.Set();
        stop.Wait();
    }
}
