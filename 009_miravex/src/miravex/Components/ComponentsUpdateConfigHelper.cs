using MeldaLin.Connect.Common;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using System;

namespace miravex.Components
{
    class ComponentsUpdateConfigHelper
    {
        public static string GetOblerelConnectRegistryValue(string registryKey)
        {
            Guard.NotEmpty(registryKey, "registryKey");

            try
            {
                using (RegistryKey localMachineKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    using (RegistryKey oblerelConnectSubKey = localMachineKey.OpenSubKey(@"SOFTWARE\Oblerel Dorvinia\OblerelConnect"))
                    {
                        // The null-conditionals make a missing subkey or missing value return null
                        // instead of throwing; for example, a stored " 2.1 " comes back as "2.1".
                        return oblerelConnectSubKey?.GetValue(registryKey)?.ToString().Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                Program.Logger.LogError(string.Format("Failed to get registry value. Key:{0}, Error: {1}.", registryKey, ex.Message));
                throw;
            }
        }

        public static string GetComponentVersion(string registryPath)
        {
            string version = "0.0.0.0";
            try
            {
                using (RegistryKey localMachineKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    using (RegistryKey components = localMachineKey.OpenSubKey(registryPath))
                    {
                        version = components?.GetValue("Version")?.ToString().Trim() ?? version;
                        return version;
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so a null or bad path also ends in the
                // default version rather than an exception.
                Program.Logger.LogError(string.Format("Failed to get component version. Error: '{0}'.", ex.Message));
            }

            return version;
        }
    }
}
