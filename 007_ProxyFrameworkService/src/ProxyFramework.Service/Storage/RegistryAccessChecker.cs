using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Microsoft.Win32;
using ProxyFramework.Helpers;
using Serilog;

namespace ProxyFramework.Storage
{
    /// <summary>
    /// Provides diagnostics to check registry access rights for HKLM and HKCU.
    /// </summary>
    public static class RegistryAccessChecker
    {
        /// <summary>
        /// Logger instance for diagnostic output. Shares the same instance as ProxyHelper.
        /// </summary>
        public static ILogger Logger
        {
            get => ProxyHelper.Logger;
            set => ProxyHelper.Logger = value;
        }

        /// <summary>
        /// Checks if the current user has administrator privileges
        /// </summary>
        /// <returns>True if user is administrator, false otherwise</returns>
        public static bool IsAdministrator()
        {
            try
            {
                // Non-Windows never counts as administrator and is checked first, so
                // WindowsIdentity is never called there.
                if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return false;
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    WindowsPrincipal principal = new(identity!);
                    // An unelevated process under UAC reports false here even for an administrator
                    // account.
                    return principal.IsInRole(WindowsBuiltInRole.Administrator);
                }
            }
            catch (Exception ex)
            {
                Logger?.Warning(ex, "Failed to check if user is administrator");
                return false;
            }
        }

        /// <summary>
        /// Checks if the current user has write access to the given registry hive and path
        /// </summary>
        /// <param name="hive">The registry hive to check</param>
        /// <param name="registryPath">The registry path to check</param>
        /// <returns>True if user has write access, false otherwise</returns>
        public static bool HasRegistryWriteAccess(RegistryHive hive, string registryPath)
        {
            // Opens the 64-bit view, so a 32-bit process tests the native key rather than the
            // WOW6432Node path that Registry.LocalMachine gives it.
            try
            {
                using RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64);
                
                // First check if key exists - if it does, try to write to it
                using RegistryKey? existingKey = baseKey.OpenSubKey(registryPath, true);
                if (existingKey != null)
                {
                    // Try to write a test value to the existing key
                    existingKey.SetValue("_AccessTest", "test", RegistryValueKind.String);
                    // Only a real write proves access; the probe value is removed at once, and a
                    // missing value does not throw.
                    existingKey.DeleteValue("_AccessTest", false);
                    return true;
                }
                
                // If key doesn't exist, try to create it and write
                using RegistryKey? newKey = baseKey.CreateSubKey(registryPath);
                // When the key was absent and creation succeeds, the new empty key is left in
                // place.
                if (newKey != null)
                {
                    // Try to write a test value
                    newKey.SetValue("_AccessTest", "test", RegistryValueKind.String);
                    newKey.DeleteValue("_AccessTest", false);
                    return true;
                }
                
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                // Denied access is the expected negative result and is not logged; other errors
                // are logged at Debug.
                return false;
            }
            catch (System.Security.SecurityException)
            {
                return false;
            }
            catch (Exception ex)
            {
                Logger?.Debug(ex, $"Failed to check registry write access to {hive}\\{registryPath}");
                return false;
            }
        }

        /// <summary>
        /// Checks if the current user has read access to the given registry hive and path
        /// </summary>
        /// <param name="hive">The registry hive to check</param>
        /// <param name="registryPath">The registry path to check</param>
        /// <returns>True if user has read access, false otherwise</returns>
        public static bool HasRegistryReadAccess(RegistryHive hive, string registryPath)
        {
            try
            {
                using RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64);
                using RegistryKey? key = baseKey.OpenSubKey(registryPath, false);
                // Only shows that the key opens; a key that does not exist also reports false.
                return key != null;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (System.Security.SecurityException)
            {
                return false;
            }
            catch (Exception ex)
            {
                Logger?.Debug(ex, $"Failed to check registry read access to {hive}\\{registryPath}");
                return false;
            }
        }

        /// <summary>
        /// Gets a comprehensive access report for registry operations
        /// </summary>
        /// <param name="registryPath">The registry path to check</param>
        /// <returns>Registry access report</returns>
        public static RegistryAccessReport GetAccessReport(string registryPath)
        {
            // Each read check runs before its write check, so a missing key reads false even if
            // the write check then creates it.
            RegistryAccessReport report = new()
            {
                IsAdministrator = IsAdministrator(),
                HKLMReadAccess = HasRegistryReadAccess(RegistryHive.LocalMachine, registryPath),
                HKLMWriteAccess = HasRegistryWriteAccess(RegistryHive.LocalMachine, registryPath),
                HKCUReadAccess = HasRegistryReadAccess(RegistryHive.CurrentUser, registryPath),
                HKCUWriteAccess = HasRegistryWriteAccess(RegistryHive.CurrentUser, registryPath)
            };

            Logger?.Information($"Registry Access Report: Admin={report.IsAdministrator}, " +
                              $"HKLM(R={report.HKLMReadAccess},W={report.HKLMWriteAccess}), " +
                              $"HKCU(R={report.HKCUReadAccess},W={report.HKCUWriteAccess})");

            return report;
        }
    }

    /// <summary>
    /// Contains results of registry access checks
    /// </summary>
    public class RegistryAccessReport
    {
        /// <summary>
        /// Snapshot filled once by GetAccessReport; the values do not refresh.
        /// </summary>
        public bool IsAdministrator { get; set; }
        public bool HKLMReadAccess { get; set; }
        public bool HKLMWriteAccess { get; set; }
        public bool HKCUReadAccess { get; set; }
        public bool HKCUWriteAccess { get; set; }

        /// <summary>
        /// Indicates if the user can read from any registry hive
        /// </summary>
        public bool CanReadFromAnyHive => HKLMReadAccess || HKCUReadAccess;

        /// <summary>
        /// Indicates if the user can write to any registry hive
        /// </summary>
        public bool CanWriteToAnyHive => HKLMWriteAccess || HKCUWriteAccess;
    }
}
