using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace MeldaLin.Connect.Common;

public static class TeamViewerHelper
{
    private static readonly string[] s_teamViewerKeys = [@"SOFTWARE\TeamViewer", @"SOFTWARE\WOW6432Node\TeamViewer"];

    /// <summary>
    /// Gets whether TeamViewer is installed on this machine (it registers itself under HKLM\SOFTWARE).
    /// </summary>
    public static bool IsTeamViewerInstalled()
    {
        if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            return false;
        }

        foreach (var keyName in s_teamViewerKeys)
        {
            using var key = Registry.LocalMachine.OpenSubKey(keyName);
            if (key != null)
            {
                return true;
            }
        }

        return false;
    }
}
