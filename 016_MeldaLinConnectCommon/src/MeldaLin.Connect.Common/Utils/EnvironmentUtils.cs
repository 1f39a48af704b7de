using System.Runtime.InteropServices;

namespace MeldaLin.Connect.Common.Utils;

public static class EnvironmentUtils
{
    /// <summary>
    /// Gets whether the operating system offers TLS 1.2 or newer by default: Windows 8 / Server 2012
    /// (NT 6.2) and later, and the other systems .NET runs on.
    /// </summary>
    public static bool IsTLSSupported() =>
        !RuntimeInformation.IsOSPlatform(OSPlatform.Windows) || Environment.OSVersion.Version >= new Version(6, 2);

    /// <summary>
    /// Gets whether this is Windows 10 or newer (where toast notifications exist).
    /// </summary>
    public static bool IsWindows10OrNewer() =>
        RuntimeInformation.IsOSPlatform(OSPlatform.Windows) && Environment.OSVersion.Version.Major >= 10;
}
