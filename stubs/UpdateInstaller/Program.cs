// Stand-in for an update package of the product (an installer such as UpdateInstaller or OblerelConnectSetup, which
// miravex downloads and runs as `<package> /log "<log file>"`): it installs nothing, writes the arguments it was given
// and the time into the log file, and exits with 0.
namespace UpdateInstallerStandIn;

internal static class Program
{
    private static int Main(string[] args)
    {
        var log = Array.IndexOf(args, "/log") is var index and >= 0 && index + 1 < args.Length ? args[index + 1] : null;
        if (log == null)
        {
            Console.Error.WriteLine("Usage: UpdateInstaller /log <log file>");
            return 2;
        }

        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(log)));
        File.AppendAllText(log, $"{DateTime.Now:o} update installer stand-in ran with: {string.Join(" ", args)}{Environment.NewLine}");
        return 0;
    }
}
