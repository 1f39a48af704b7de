#if NETFRAMEWORK
namespace MeldaLin.Connect.Common;

/// <summary>
/// The members of newer .NET that Common's files call and .NET Framework 4.8 lacks, for the net48 build (miravex).
/// </summary>
internal static class NetFrameworkExtensions
{
    extension(File)
    {
        public static Task<string> ReadAllTextAsync(string path) => Task.Run(() => File.ReadAllText(path));

        public static Task WriteAllTextAsync(string path, string contents) => Task.Run(() => File.WriteAllText(path, contents));
    }
}
#endif
