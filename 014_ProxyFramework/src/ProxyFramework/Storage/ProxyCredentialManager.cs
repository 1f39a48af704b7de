/*
 * Persists proxy configuration for the current user. Type, address and port go as JSON into one
 * HKCU registry value. Credentials are written three ways: to a Credential Manager entry under a
 * fixed target, to an entry targeted at the proxy address, and as a DPAPI-encrypted base64
 * registry value. Saving and clearing both call LoadProxySettings first, so they know which
 * per-address entry to remove. Loading rebuilds a ProxySettings from the JSON plus the fixed
 * Credential Manager entry. Logging goes through a logger shared with ProxyHelper.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProxyFramework.Models;
using Serilog;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace ProxyFramework.Storage
{
    public static class ProxyCredentialManager
    {
        /// <summary>
        /// The settings JSON and the encrypted credentials value both live under this
        /// HKEY_CURRENT_USER subkey, so they are per-user and cleared together by
        /// ClearProxySettings.
        /// </summary>
        private const string REGISTRY_KEY_PATH = @"SOFTWARE\OblerelConnect\ProxySettings";
        private const string SETTINGS_VALUE_NAME = "ProxyConfig";
        private const string CREDENTIALS_VALUE_NAME = "ProxyCredentials";
        /// <summary>
        /// Fixed target for the app-wide Credential Manager entry. The second, per-proxy entry uses
        /// the proxy address itself as its target name.
        /// </summary>
        private const string CREDENTIAL_TARGET = "OblerelConnectProxySettings";
        
        /// <summary>
        /// Win32 generic credential type and persistence levels; the writes below use the
        /// enterprise level, which lets an entry roam with a domain user profile.
        /// </summary>
        private const uint CRED_TYPE_GENERIC = 0x1;
        private const uint CRED_PERSIST_SESSION = 0x1;
        private const uint CRED_PERSIST_LOCAL_MACHINE = 0x2;
        private const uint CRED_PERSIST_ENTERPRISE = 0x3;

        /// <summary>
        /// Reads and writes the logger held by ProxyHelper, so setting it here also changes logging
        /// there, and the other way round.
        /// </summary>
        public static ILogger Logger 
        { 
            get => ProxyFramework.Helpers.ProxyHelper.Logger;
            set => ProxyFramework.Helpers.ProxyHelper.Logger = value;
        }
        
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read back the Win32 error code when
        /// CredWrite returns false.
        /// </summary>
        [DllImport("Advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CredWrite([In] ref CREDENTIAL userCredential, [In] uint flags);

        [DllImport("Advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CredRead(string target, uint type, uint reservedFlag, out IntPtr credentialPtr);

        [DllImport("Advapi32.dll", SetLastError = true)]
        private static extern bool CredDelete(string target, uint type, uint flags);

        /// <summary>
        /// Releases the buffer that CredRead allocates; that buffer comes from the system, not from
        /// the managed heap or AllocHGlobal.
        /// </summary>
        [DllImport("Advapi32.dll", SetLastError = true)]
        private static extern void CredFree([In] IntPtr cred);

        /// <summary>
        /// Managed mirror of the Win32 CREDENTIAL structure. Field order and types must match the
        /// native layout exactly, and the Unicode charset marshals the string fields as wide
        /// strings.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct CREDENTIAL
        {
            public uint Flags;
            public uint Type;
            public string TargetName;
            public string Comment;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastWritten;
            public uint CredentialBlobSize;
            /// <summary>
            /// Unmanaged memory: on writes the caller allocates and frees it, and on reads it lies
            /// inside the system buffer that CredFree releases.
            /// </summary>
            public IntPtr CredentialBlob;
            public uint Persist;
            public uint AttributeCount;
            public IntPtr Attributes;
            public string TargetAlias;
            public string UserName;
        }

        /// <summary>
        /// Checks if proxy settings exist in the registry.
        /// </summary>
        public static bool HasSavedProxySettings()
        {
            try
            {
                // A missing subkey yields null rather than throwing, which is the normal first-run
                // case.
                using (var key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY_PATH))
                {
                    if (key == null) return false;
                    var configValue = key.GetValue(SETTINGS_VALUE_NAME) as string;
                    // Counts as saved only when the value is a non-empty string; a value of
                    // another registry type casts to null and reads as not saved.
                    return !string.IsNullOrEmpty(configValue);
                }
            }
            catch
            {
                // Any registry error, such as a denied read, is reported as no saved settings.
                return false;
            }
        }

        /// <summary>
        /// Saves the proxy settings securely, encrypting any stored credentials.
        /// Settings are written to HKCU.
        /// </summary>
        /// <param name="settings">The proxy settings to save.</param>
        /// <param name="saveToBothHives">Not used; settings are always saved to HKCU.</param>
        public static void SaveProxySettings(ProxySettings settings, bool saveToBothHives = true)
        {
            try
            {
                // Get existing proxy address before overwriting (needed for old credential cleanup)
                var existingSettings = LoadProxySettings();
                // LoadProxySettings logs and returns defaults instead of throwing, so on first run
                // oldProxyAddress is simply empty and no cleanup follows.
                var oldProxyAddress = existingSettings.ProxyAddress;

                // Only type, address and port go into the JSON; username and password are stored
                // separately below. Newtonsoft writes ProxyType as its numeric enum value by
                // default, and LoadProxySettings tries that numeric form first.
                var configObject = new
                {
                    settings.ProxyType,
                    settings.ProxyAddress,
                    settings.Port
                };

                var json = JsonConvert.SerializeObject(configObject);

                // Always save to HKCU (current user context)
                using (var key = Registry.CurrentUser.CreateSubKey(REGISTRY_KEY_PATH))
                {
                    if (key != null)
                    {
                        // Written before any credential work, so the new address stays persisted
                        // even if a later Credential Manager write throws.
                        key.SetValue(SETTINGS_VALUE_NAME, json);
                        Logger?.Debug("Saved proxy settings to HKCU (user context)");
                    }
                    else
                    {
                        throw new InvalidOperationException("Failed to create registry key in HKCU.");
                    }
                }
                
                // If proxy address changed, clean up old credentials first
                if (!string.IsNullOrEmpty(oldProxyAddress) && oldProxyAddress != settings.ProxyAddress)
                {
                    DeleteProxyServerCredentials(oldProxyAddress);
                }

                // Either field alone is enough to store credentials; an empty username with a
                // password is kept as a blob that starts with the newline separator.
                if (!string.IsNullOrEmpty(settings.Username) || !string.IsNullOrEmpty(settings.Password))
                {
                    // Save to both Credential Manager and encrypted registry for reliability
                    SaveCredentialsToCredentialManager(settings.Username ?? string.Empty, settings.Password ?? string.Empty);
                    // The registry copy catches its own errors. A failed Credential Manager write
                    // just above throws instead and aborts the save through the outer catch.
                    SaveEncryptedCredentialsToRegistry(settings.Username ?? string.Empty, settings.Password ?? string.Empty);

                    if (!string.IsNullOrEmpty(settings.ProxyAddress))
                    {
                        // The per-address entry is written only when an address exists; if it
                        // fails, the failure is logged and the save continues.
                        SaveProxyServerCredentials(settings.ProxyAddress, settings.Username ?? string.Empty, settings.Password ?? string.Empty);
                    }
                }
                else
                {
                    // No credentials - clean everything including the current proxy
                    DeleteCredentialsFromCredentialManager();
                    // With no credentials, the fixed entry, the registry copy and the current
                    // address entry are all emptied, so a later load cannot return stale values.
                    DeleteEncryptedCredentialsFromRegistry();

                    if (!string.IsNullOrEmpty(settings.ProxyAddress))
                    {
                        DeleteProxyServerCredentials(settings.ProxyAddress);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including a Win32Exception from the Credential Manager write,
                // reaches the caller wrapped as InvalidOperationException, with the original as
                // its inner exception.
                Logger.Error(ex, "Failed to save proxy settings securely.");
                throw new InvalidOperationException("Failed to save proxy settings securely.", ex);
            }
        }

        /// <summary>
        /// Loads proxy settings from the registry and manually loads credentials from Credential Manager.
        /// </summary>
        public static ProxySettings LoadProxySettings()
        {
            // Constructor defaults (no proxy, empty address, port 8080) remain for any field
            // missing from storage, and they are what is returned if anything throws.
            var settings = new ProxySettings();
            try
            {
                // Read from HKCU
                using var key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY_PATH);
                // Without the subkey the method returns before reading Credential Manager, so
                // stored credentials are not loaded in that case.
                if (key == null)
                {
                    Logger?.Debug("No proxy settings found in HKCU (user registry)");
                    return settings;
                }

                var configValue = key.GetValue(SETTINGS_VALUE_NAME) as string;
                if (!string.IsNullOrEmpty(configValue))
                {
                    // Malformed JSON throws here and falls to the catch, so the defaults come back
                    // without credentials, since the credential read comes later.
                    var configObject = JsonConvert.DeserializeObject<JObject>(configValue);
                    
                    // Manually deserialize properties
                    if (configObject.TryGetValue("ProxyType", out var proxyTypeToken))
                    {
                        var proxyTypeString = proxyTypeToken.ToString();
                        
                        // Try parsing as integer first (numeric enum value)
                        if (int.TryParse(proxyTypeString, out int proxyTypeInt) && 
                            Enum.IsDefined(typeof(ProxyType), proxyTypeInt))
                        {
                            settings.ProxyType = (ProxyType)proxyTypeInt;
                        }
                        // Fall back to parsing as string (enum name)
                        else if (Enum.TryParse<ProxyType>(proxyTypeString, out var parsedEnum))
                        {
                            settings.ProxyType = parsedEnum;
                        }
                    }
                    
                    if (configObject.TryGetValue("ProxyAddress", out var addressToken))
                    {
                        // For a JSON string token, ToString gives the bare text without quotes.
                        settings.ProxyAddress = addressToken.ToString() ?? string.Empty;
                    }
                    if (configObject.TryGetValue("Port", out var portToken))
                    {
                        int.TryParse(portToken.ToString(), out var portValue);
                        settings.Port = portValue;
                    }
                }

                // Manually load from Credential Manager
                var (username, password) = LoadCredentialsFromCredentialManager();
                settings.Username = username;
                settings.Password = password;
            }
            catch (Exception ex)
            {
                Logger.Warning(ex, "Failed to load proxy settings.");
            }
            return settings;
        }

        /// <summary>
        /// Clears proxy settings from both the registry and Credential Manager.
        /// </summary>
        public static void ClearProxySettings()
        {
            try
            {
                // Get current proxy address before clearing for credential cleanup
                var currentSettings = LoadProxySettings();

                // Clear HKCU (current user)
                using (var key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY_PATH, true))
                {
                    // Null-conditional calls make clearing a no-op when the subkey is absent; the
                    // subkey itself stays in place.
                    key?.DeleteValue(SETTINGS_VALUE_NAME, throwOnMissingValue: false);
                    key?.DeleteValue(CREDENTIALS_VALUE_NAME, throwOnMissingValue: false);
                }
                Logger.Debug("Cleared proxy settings from HKCU (user context)");

                // Delete from Credential Manager (current user)
                DeleteCredentialsFromCredentialManager();

                // Delete proxy server credentials
                if (!string.IsNullOrEmpty(currentSettings.ProxyAddress))
                {
                    // Uses the address loaded before the registry value was deleted; loading
                    // afterwards would give the default empty address and skip this cleanup.
                    DeleteProxyServerCredentials(currentSettings.ProxyAddress);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to clear proxy settings.");
                throw new InvalidOperationException("Failed to clear proxy settings.", ex);
            }
        }

        /// <summary>
        /// Checks if proxy settings exist in the registry.
        /// </summary>
        public static bool ProxySettingsExist()
        {
            try
            {
                // Read from HKCU
                using var key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY_PATH);
                // Unlike HasSavedProxySettings, any value type and an empty string count as
                // existing here, because only null is rejected.
                var configValue = key?.GetValue(SETTINGS_VALUE_NAME);
                return configValue != null;
            }
            catch (Exception ex)
            {
                Logger.Warning(ex, "Failed to check if proxy settings exist.");
                return false;
            }
        }

        private static void SaveCredentialsToCredentialManager(string username, string password)
        {
            // The blob is username, a newline, then password, in UTF-16. Example: user "bob" and
            // password "pw" make 6 characters, so CredentialBlobSize is 12 bytes.
            byte[] credentialBlob = Encoding.Unicode.GetBytes(username + "\n" + password);
            var credential = new CREDENTIAL
            {
                Type = CRED_TYPE_GENERIC,
                TargetName = CREDENTIAL_TARGET,
                CredentialBlobSize = (uint)credentialBlob.Length,
                CredentialBlob = Marshal.AllocHGlobal(credentialBlob.Length),
                Persist = CRED_PERSIST_ENTERPRISE,
                AttributeCount = 0,
                Attributes = IntPtr.Zero,
                TargetAlias = string.Empty,
                UserName = username,
                Comment = "OblerelConnect Proxy Credentials"
            };

            // CredWrite reads the blob through this unmanaged pointer, so the bytes are copied in
            // before the call and the memory is freed right after it.
            Marshal.Copy(credentialBlob, 0, credential.CredentialBlob, credentialBlob.Length);

            bool result = CredWrite(ref credential, 0);
            Marshal.FreeHGlobal(credential.CredentialBlob);

            if (!result)
            {
                int error = Marshal.GetLastWin32Error();
                Logger.Error($"Failed to save credentials to Credential Manager. Error code: {error}");
                // Unlike the per-address write, a failure here throws, which makes
                // SaveProxySettings fail as a whole.
                throw new Win32Exception(error, "Failed to save credentials to Windows Credential Manager.");
            }
            
            Logger.Debug("Successfully saved credentials to Credential Manager");
        }
        
        private static Tuple<string, string> LoadCredentialsFromCredentialManager()
        {
            IntPtr credPtr;
            if (CredRead(CREDENTIAL_TARGET, CRED_TYPE_GENERIC, 0, out credPtr))
            {
                // Copies the native structure into managed fields; CredentialBlob still points
                // into the system buffer, so the bytes are copied out before CredFree.
                var credential = Marshal.PtrToStructure<CREDENTIAL>(credPtr);
                byte[] credentialBlob = new byte[credential.CredentialBlobSize];
                Marshal.Copy(credential.CredentialBlob, credentialBlob, 0, (int)credential.CredentialBlobSize);

                // Decode and split the username/password
                var credentials = Encoding.Unicode.GetString(credentialBlob).Split('\n');
                // Splitting on newline reverses the save format: "bob\npw" yields username "bob"
                // and password "pw". A blob with no newline yields that text as the username and
                // an empty password.
                var username = credentials.Length > 0 ? credentials[0] : string.Empty;
                var password = credentials.Length > 1 ? credentials[1] : string.Empty;

                CredFree(credPtr);
                return Tuple.Create(username, password);
            }
            
            // A missing entry or any other CredRead failure returns two empty strings rather than
            // null.
            return Tuple.Create(string.Empty, string.Empty);
        }

        private static void DeleteCredentialsFromCredentialManager()
        {
            // The return value is ignored, so deleting an entry that does not exist passes
            // silently.
            CredDelete(CREDENTIAL_TARGET, CRED_TYPE_GENERIC, 0);
        }
        
        /// <summary>
        /// Saves proxy server credentials in Credential Manager for Windows WebBrowser control.
        /// The WebBrowser control automatically retrieves credentials from Windows Credential Manager
        /// using the proxy server address as the target name.
        /// </summary>
        private static void SaveProxyServerCredentials(string proxyAddress, string username, string password)
        {
            try
            {
                // Use the proxy address directly as target name
                // WebBrowser control will look up credentials for this exact target
                string proxyTarget = proxyAddress;

                // Same UTF-16 username, newline, password layout as the fixed entry, so saving the
                // same credentials gives both entries identical blobs.
                byte[] credentialBlob = Encoding.Unicode.GetBytes(username + "\n" + password);
                var credential = new CREDENTIAL
                {
                    Type = CRED_TYPE_GENERIC,
                    TargetName = proxyTarget,
                    CredentialBlobSize = (uint)credentialBlob.Length,
                    CredentialBlob = Marshal.AllocHGlobal(credentialBlob.Length),
                    Persist = CRED_PERSIST_ENTERPRISE,
                    AttributeCount = 0,
                    Attributes = IntPtr.Zero,
                    TargetAlias = string.Empty,
                    UserName = username,
                    Comment = "OblerelConnect Proxy Server Credentials (for WebBrowser)"
                };

                Marshal.Copy(credentialBlob, 0, credential.CredentialBlob, credentialBlob.Length);

                bool result = CredWrite(ref credential, 0);
                Marshal.FreeHGlobal(credential.CredentialBlob);

                // Failure here is only logged, and SaveProxySettings carries on.
                if (!result)
                {
                    int error = Marshal.GetLastWin32Error();
                    Logger.Warning($"Failed to save proxy server credentials. Error code: {error}");
                }
                else
                {
                    Logger.Debug($"Saved proxy server credentials for WebBrowser control: {proxyAddress}");
                }
            }
            catch (Exception ex)
            {
                Logger.Warning(ex, $"Failed to save proxy server credentials for {proxyAddress}");
            }
        }

        /// <summary>
        /// Deletes proxy server credentials from Credential Manager.
        /// </summary>
        private static void DeleteProxyServerCredentials(string proxyAddress)
        {
            try
            {
                string proxyTarget = proxyAddress;
                // CredDelete reports failure through its return value, not an exception, so a
                // missing entry still reaches the debug message below.
                CredDelete(proxyTarget, CRED_TYPE_GENERIC, 0);
                Logger.Debug($"Deleted proxy server credentials: {proxyAddress}");
            }
            catch (Exception ex)
            {
                Logger.Warning(ex, $"Failed to delete proxy server credentials for {proxyAddress}");
            }
        }

        /// <summary>
        /// Saves credentials encrypted with DPAPI to the registry (user context).
        /// The MSI will copy these to HKLM if needed during installation.
        /// </summary>
        private static void SaveEncryptedCredentialsToRegistry(string username, string password)
        {
            try
            {
                // Same newline-joined text as the Credential Manager blob, but encoded as UTF-8
                // before encryption.
                var credentials = username + "\n" + password;
                // No extra entropy is passed; LocalMachine scope ties decryption to this computer
                // rather than to the current user account.
                var encrypted = ProtectedData.Protect(
                    Encoding.UTF8.GetBytes(credentials),
                    null,
                    DataProtectionScope.LocalMachine
                );
                // Base64 turns the encrypted bytes into text that fits a string registry value.
                var encryptedBase64 = Convert.ToBase64String(encrypted);

                // Save to HKCU (user context) - MSI will copy to HKLM during installation
                using (var key = Registry.CurrentUser.CreateSubKey(REGISTRY_KEY_PATH))
                {
                    // Stored beside the settings JSON in the same subkey, where ClearProxySettings
                    // also removes it.
                    key?.SetValue(CREDENTIALS_VALUE_NAME, encryptedBase64);
                }
                Logger?.Information("Saved DPAPI credentials to HKCU (user context, MSI will copy to HKLM)");
            }
            catch (Exception ex)
            {
                Logger?.Warning(ex, "Failed to encrypt and save credentials to HKCU");
            }
        }

        /// <summary>
        /// Deletes encrypted credentials from HKCU.
        /// </summary>
        private static void DeleteEncryptedCredentialsFromRegistry()
        {
            try
            {
                using (var key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY_PATH, true))
                {
                    // A missing subkey or value is tolerated; only the credentials value is
                    // removed, and the settings JSON stays.
                    key?.DeleteValue(CREDENTIALS_VALUE_NAME, throwOnMissingValue: false);
                }
                Logger?.Debug("Deleted DPAPI credentials from HKCU (user context)");
            }
            catch (Exception ex)
            {
                Logger?.Warning(ex, "Failed to delete DPAPI credentials from HKCU");
            }
        }
    }
}
