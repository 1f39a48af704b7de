using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace MeldaLin.Connect.Common.IoT
{
    /// <summary>
    /// Reads the operating system's details: from the registry on Windows, from /etc/os-release elsewhere.
    /// </summary>
    public class OSInfoService : IOSInfoService
    {
        private const string WindowsVersionKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
        private const string OsReleaseFile = "/etc/os-release";

        public OSInfo GetOSInfo()
        {
            var info = new OSInfo
            {
                OSName = RuntimeInformation.OSDescription,
                OSVersion = Environment.OSVersion.Version.ToString(),
                OSArchitecture = RuntimeInformation.OSArchitecture.ToString(),
                OSVersionDetails = Environment.OSVersion.VersionString,
            };

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                using var key = Registry.LocalMachine.OpenSubKey(WindowsVersionKey);
                if (key != null)
                {
                    info.OSProductName = key.GetValue("ProductName") as string;
                    info.OSEdition = key.GetValue("EditionID") as string;
                    info.OSSerialNumber = key.GetValue("ProductId") as string;
                    info.OSVersionDetails = $"{key.GetValue("DisplayVersion")} (build {key.GetValue("CurrentBuild")}.{key.GetValue("UBR")})";
                    if (key.GetValue("InstallDate") is int installDate)
                    {
                        info.OSInstallDate = DateTimeOffset.FromUnixTimeSeconds((uint)installDate).UtcDateTime.ToString("u");
                    }
                }
            }
            else if (File.Exists(OsReleaseFile))
            {
                var release = File.ReadAllLines(OsReleaseFile)
                    .Select(line => line.Split('=', 2))
                    .Where(pair => pair.Length == 2)
                    .ToDictionary(pair => pair[0], pair => pair[1].Trim('"'));
                info.OSName = release.GetValueOrDefault("NAME", info.OSName);
                info.OSVersion = release.GetValueOrDefault("VERSION_ID", info.OSVersion);
                info.OSProductName = release.GetValueOrDefault("PRETTY_NAME");
                info.OSEdition = release.GetValueOrDefault("VARIANT");
            }

            return info;
        }
    }
}
