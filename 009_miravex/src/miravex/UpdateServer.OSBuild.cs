using System;
using Microsoft.Win32;

namespace miravex
{
    internal static partial class UpdateServer
    {
        /// <summary>
        /// Gets the build number of the operating system, sent with each update check: on Windows from the registry
        /// (major.minor.build.revision, e.g. 10.0.19045.3803, which Environment.OSVersion does not tell a .NET Framework
        /// program), elsewhere the version that the runtime reports.
        /// </summary>
        private static string GetOSBuildNumber()
        {
            try
            {
                using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                {
                    var build = registryKey?.GetValue("CurrentBuildNumber")?.ToString();
                    if (!string.IsNullOrEmpty(build))
                    {
                        return string.Format("{0}.{1}.{2}.{3}",
                                registryKey.GetValue("CurrentMajorVersionNumber") ?? 0,
                                registryKey.GetValue("CurrentMinorVersionNumber") ?? 0,
                                build,
                                registryKey.GetValue("UBR") ?? 0);
                    }
                }
            }
            catch
            {
                // no registry access: use the runtime's version
            }

            return Environment.OSVersion.Version.ToString();
        }
    }
}
