using System.Diagnostics;
using System.Runtime.InteropServices;

namespace MeldaLin.Connect.Common.Utils;

public static class ProcessChecker
{
    /// <summary>
    /// Gets whether a process runs whose main module has the file description <paramref name="description"/>
    /// (the FileDescription of its version resource, e.g. "OblerelConnect" for the product's installer).
    /// </summary>
    public static bool IsProcessWithDescriptionRunning(string description)
    {
        // file descriptions are version resources of Windows executables
        if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            return false;
        }

        foreach (var process in Process.GetProcesses())
        {
            using (process)
            {
                try
                {
                    if (string.Equals(process.MainModule?.FileVersionInfo.FileDescription, description, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                    // a process of another user, a protected one, or one that has ended meanwhile
                }
            }
        }

        return false;
    }
}
