using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProxyFramework.Helpers;
using ProxyFramework.Models;
using Serilog;
using System.IO;
using System.Reflection;

namespace ProxyFramework.Storage
{
    /// <summary>
    /// Manages secure storage and retrieval of proxy credentials
    /// </summary>
    public static class ProxyCredentialManager
    {
        // Registry configuration (matching Connect Logger implementation)
        private const string REGISTRY_KEY_PATH = @"SOFTWARE\OblerelConnect\ProxySettings";
        /// <summary>
        /// Holds JSON with ProxyType, ProxyAddress and Port only; credentials are stored separately
        /// under CREDENTIALS_VALUE_NAME.
        /// </summary>
        private const string SETTINGS_VALUE_NAME = "ProxyConfig";
        /// <summary>
        /// Holds base64 of the DPAPI-protected UTF-8 text "username\npassword".
        /// </summary>
        private const string CREDENTIALS_VALUE_NAME = "ProxyCredentials";
        private const string CREDENTIAL_TARGET = "OblerelConnectProxySettings";

        // Proxy config file - admin-editable JSON file at ProgramData\Oblerel Dorvinia\Connect\config\proxy_config.json
        // Takes priority over registry for basic settings (ProxyType, Address, Port)
        private const string PROXY_CONFIG_FILE_NAME = "proxy_config.json";

        /// <summary>
        /// Logger instance for diagnostic output. Shares the same instance as ProxyHelper.
        /// </summary>
        public static ILogger Logger
        {
            // Setting this replaces the shared ProxyHelper logger, changing logging for every
            // class that shares it.
            get => ProxyHelper.Logger;
            set => ProxyHelper.Logger = value;
        }

        /// <summary>
        /// Constructs the expected path for the proxy config JSON file.
        /// The file is at ProgramData\Oblerel Dorvinia\Connect\config\proxy_config.json.
        /// </summary>
        /// <returns>Full path to proxy_config.json.</returns>
        private static string GetProxyConfigFilePath()
        {
            // Resolves against the machine-wide application data folder, so every account reads
            // the same file.
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "Oblerel Dorvinia", "Connect", "config",
                PROXY_CONFIG_FILE_NAME);
        }

        /// <summary>
        /// Attempts to read proxy type, address, and port from the proxy_config.json file.
        /// If the file exists and contains valid data, these values override whatever was
        /// loaded from the registry (credentials are still loaded from registry/DPAPI).
        /// </summary>
        /// <param name="settings">The settings object to update with file values.</param>
        private static void TryOverrideBasicSettingsFromJsonFile(ProxySettings settings)
        {
            // Any read or parse error is logged and swallowed; the settings keep whatever the
            // registry supplied.
            try
            {
                string filePath = GetProxyConfigFilePath();
                if (!File.Exists(filePath))
                {
                    return;
                }

                string json = File.ReadAllText(filePath);
                JObject? jsonObj = JsonConvert.DeserializeObject<JObject>(json);
                if (jsonObj == null)
                {
                    return;
                }

                // Only keys present in the file override; missing keys leave the registry values
                // untouched.
                if (jsonObj.TryGetValue("ProxyType", out JToken? proxyTypeToken))
                {
                    string proxyTypeValue = proxyTypeToken.ToString();
                    // Support both numeric (0,1,2) and string ("None","Manual","AutoDetect") values
                    if (int.TryParse(proxyTypeValue, out int typeInt) && Enum.IsDefined(typeof(ProxyType), typeInt))
                    {
                        settings.ProxyType = (ProxyType)typeInt;
                    }
                    else if (Enum.TryParse<ProxyType>(proxyTypeValue, out ProxyType typeEnum))
                    {
                        // Name matching is case-sensitive, so "manual" does not match and leaves
                        // the type unchanged.
                        settings.ProxyType = typeEnum;
                    }
                }

                if (jsonObj.TryGetValue("ProxyAddress", out JToken? proxyAddressToken))
                {
                    // Any JSON value is stored as text; an empty string clears the address, and
                    // CreateWebProxy then returns null.
                    settings.ProxyAddress = proxyAddressToken.ToString() ?? string.Empty;
                }

                // A port that does not parse is ignored here, whereas the registry path below
                // turns it into 0.
                if (jsonObj.TryGetValue("Port", out JToken? portToken) && int.TryParse(portToken.ToString(), out int portValue))
                {
                    settings.Port = portValue;
                }

                // Logged whenever the file parsed, even if it held none of the three keys.
                Logger?.Debug($"LoadProxySettings: Basic settings overridden from '{PROXY_CONFIG_FILE_NAME}' — ProxyType={settings.ProxyType}, Address={settings.ProxyAddress}, Port={settings.Port}");
            }
            catch (Exception ex)
            {
                Logger?.Warning("LoadProxySettings: Could not read {FileName}, using registry settings: {Message}",
                    PROXY_CONFIG_FILE_NAME, ex.Message);
            }
        }

        /// <summary>
        /// Checks if proxy settings exist
        /// </summary>
        /// <returns>True if proxy settings are saved</returns>
        public static bool HasSavedProxySettings()
        {
            try
            {
                // True only for a non-empty ProxyConfig string; stored credentials alone do not
                // count.
                using var key = Registry.LocalMachine.OpenSubKey(REGISTRY_KEY_PATH);
                if (key == null)
                    return false;

                string? json = key.GetValue(SETTINGS_VALUE_NAME) as string;
                return !string.IsNullOrEmpty(json);
            }
            catch
            {
                // Errors such as denied access count as no saved settings.
                return false;
            }
        }

        /// <summary>
        /// Saves proxy settings to HKLM registry (service always runs as LocalSystem).
        /// </summary>
        /// <param name="settings">Proxy settings to save</param>
        /// <param name="saveToBothHives">Deprecated — always saves to HKLM only.</param>
        public static void SaveProxySettings(ProxySettings settings, bool saveToBothHives = true)
        {
            try
            {
                // Serialize ProxyConfig object to JSON (matching Connect Logger implementation)
                var proxyConfig = new
                {
                    ProxyType = settings.ProxyType,
                    ProxyAddress = settings.ProxyAddress,
                    Port = settings.Port
                };

                // Only type, address and port are serialized; credentials never go into this JSON.
                string json = JsonConvert.SerializeObject(proxyConfig);

                // HKLM write (service always runs as LocalSystem)
                using (var key = Registry.LocalMachine.CreateSubKey(REGISTRY_KEY_PATH))
                {
                    if (key != null)
                    {
                        key.SetValue(SETTINGS_VALUE_NAME, json);
                        Logger?.Information("Saved proxy settings to HKLM (service context, WOW6432Node auto-handled)");
                    }
                    else
                    {
                        // Caught below and rethrown wrapped, so callers see
                        // InvalidOperationException.
                        throw new InvalidOperationException("Failed to create registry key in HKLM.");
                    }
                }

                // HKLM-only: same hive as service (LocalSystem), one registry read path.
                // Credentials: save encrypted (DPAPI) to HKLM
                string username = settings.Username ?? string.Empty;
                string password = settings.Password ?? string.Empty;

                // Either field non-empty stores both. With both empty, earlier credentials are
                // removed so they cannot outlive the settings they belonged to.
                if (!string.IsNullOrEmpty(username) || !string.IsNullOrEmpty(password))
                {
                    // Credential save failures are logged inside and do not fail this method; the
                    // basic settings stay written.
                    SaveEncryptedCredentialsToRegistry(username, password);
                }
                else
                {
                    // Clear credentials from registry if empty
                    DeleteEncryptedCredentialsFromRegistry();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to save proxy settings securely.");
                // Callers see only InvalidOperationException, with the original error as inner
                // exception.
                throw new InvalidOperationException("Failed to save proxy settings securely.", ex);
            }
        }

        /// <summary>
        /// Loads proxy settings from registry
        /// </summary>
        /// <returns>Proxy settings or default empty settings if not found</returns>
        public static ProxySettings LoadProxySettings()
        {
            // Starts from defaults so a failure below still returns a usable object; fields set
            // before the failure are kept.
            ProxySettings settings = new();

            try
            {
                // Service always runs as LocalSystem - read from HKLM
                Logger?.Debug(@"LoadProxySettings: Opening registry key at HKEY_LOCAL_MACHINE\SOFTWARE\OblerelConnect\ProxySettings");
                using RegistryKey? key = Registry.LocalMachine.OpenSubKey(REGISTRY_KEY_PATH);
                if (key == null)
                {
                    Logger?.Information(@"LoadProxySettings: Registry key not found at HKEY_LOCAL_MACHINE\SOFTWARE\OblerelConnect\ProxySettings. No saved proxy settings.");
                    // The JSON file can supply settings even when the registry key was never
                    // created.
                    TryOverrideBasicSettingsFromJsonFile(settings);
                    return settings;
                }

                // Load ProxyConfig object (matching Connect Logger implementation)
                string? proxyConfigJson = key.GetValue(SETTINGS_VALUE_NAME) as string;
                Logger?.Debug($"LoadProxySettings: Read registry value 'ProxyConfig': {proxyConfigJson ?? "(null)"}");

                if (!string.IsNullOrEmpty(proxyConfigJson))
                {
                    // Malformed JSON, or the literal null, throws on use and lands in the outer
                    // catch, which skips credentials and the file override.
                    JObject jsonObj = JsonConvert.DeserializeObject<JObject>(proxyConfigJson)!;

                    // Extract ProxyType (handle both int and string values)
                    if (jsonObj.TryGetValue("ProxyType", out JToken? proxyTypeToken))
                    {
                        string proxyTypeValue = proxyTypeToken.ToString();

                        // Try to parse as a defined int first (for backward compatibility), then as enum string
                        if (int.TryParse(proxyTypeValue, out int proxyTypeInt) && Enum.IsDefined(typeof(ProxyType), proxyTypeInt))
                        {
                            settings.ProxyType = (ProxyType)proxyTypeInt;
                        }
                        else if (Enum.TryParse<ProxyType>(proxyTypeValue, out ProxyType proxyTypeEnum))
                        {
                            settings.ProxyType = proxyTypeEnum;
                        }
                    }

                    // Extract ProxyAddress
                    if (jsonObj.TryGetValue("ProxyAddress", out JToken? proxyAddressToken))
                    {
                        settings.ProxyAddress = proxyAddressToken.ToString() ?? string.Empty;
                    }

                    // Extract Port
                    if (jsonObj.TryGetValue("Port", out JToken? portToken))
                    {
                        // An unparsable port leaves portValue at 0, so Port becomes 0 here rather
                        // than staying 8080.
                        int.TryParse(portToken.ToString(), out int portValue);
                        settings.Port = portValue;
                    }
                }

                // Load credentials - service running as SYSTEM will use automatic DPAPI
                // (encrypted by Connect Logger running as the configured service user)
                Logger?.Debug("LoadProxySettings: Service attempting to load DPAPI credentials from registry");
                (string? username, string? password) = LoadEncryptedCredentialsFromRegistry(key);
                // Credentials come only from the registry; the JSON file never supplies them.
                settings.Username = username;
                settings.Password = password;

                // Override proxy type, address, and port with values from proxy_config.json
                // (if the file exists). The file-based file takes priority over registry ProxyConfig.
                TryOverrideBasicSettingsFromJsonFile(settings);

                // Logs only whether credentials are set, never their values.
                Logger?.Information($"LoadProxySettings: Loaded settings - ProxyType={settings.ProxyType}, Address={settings.ProxyAddress}, Port={settings.Port}, Username={(string.IsNullOrEmpty(settings.Username) ? "[EMPTY]" : "[SET]")}, Password={(string.IsNullOrEmpty(settings.Password) ? "[EMPTY]" : "[SET]")}");
            }
            catch (Exception ex)
            {
                Logger.Warning(ex, "Failed to load proxy settings.");
            }

            return settings;
        }

        /// <summary>
        /// Clears all saved proxy settings from HKLM.
        /// </summary>
        public static void ClearProxySettings()
        {
            try
            {
                LoadProxySettings();

                // Delete from HKLM only (service always runs as LocalSystem)
                using RegistryKey? key = Registry.LocalMachine.OpenSubKey(REGISTRY_KEY_PATH, writable: true);
                // Removes both values but leaves the key; an absent key or value is a no-op.
                key?.DeleteValue(SETTINGS_VALUE_NAME, throwOnMissingValue: false);
                key?.DeleteValue(CREDENTIALS_VALUE_NAME, throwOnMissingValue: false);

                Logger.Information("Cleared proxy settings from HKLM (service context)");
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to clear proxy settings from HKLM.");
                throw new InvalidOperationException("Failed to clear proxy settings.", ex);
            }
        }

        /// <summary>
        /// Checks if proxy settings exist in HKLM.
        /// </summary>
        public static bool ProxySettingsExist()
        {
            try
            {
                using RegistryKey? key = Registry.LocalMachine.OpenSubKey(REGISTRY_KEY_PATH);
                // Unlike HasSavedProxySettings, an empty string value counts as existing here.
                return key?.GetValue(SETTINGS_VALUE_NAME) != null;
            }
            catch (Exception ex)
            {
                Logger.Warning(ex, "Failed to check if proxy settings exist.");
                return false;
            }
        }

        /// <summary>
        /// Saves encrypted credentials to registry using DPAPI
        /// </summary>
        private static void SaveEncryptedCredentialsToRegistry(string username, string password)
        {
            try
            {
                // Encrypt credentials using DPAPI
                string credentialsCombined = $"{username}\n{password}";
                // The loader splits on every newline, so neither username nor password may contain
                // one.
                byte[] credentialsBytes = Encoding.UTF8.GetBytes(credentialsCombined);
                // LocalMachine scope lets any account on this machine decrypt the value; on
                // another machine decryption fails.
                byte[] encryptedBytes = ProtectedData.Protect(credentialsBytes, null, DataProtectionScope.LocalMachine);
                string encryptedBase64 = Convert.ToBase64String(encryptedBytes);

                using (var key = Registry.LocalMachine.CreateSubKey(REGISTRY_KEY_PATH))
                {
                    key?.SetValue(CREDENTIALS_VALUE_NAME, encryptedBase64);
                }
                Logger?.Information("Saved DPAPI credentials to HKLM (service context)");
            }
            catch (Exception ex)
            {
                // Failures are only logged; SaveProxySettings still completes normally.
                Logger?.Warning(ex, "Failed to encrypt and save credentials to HKLM");
            }
        }

        /// <summary>
        /// Deletes encrypted credentials from registry
        /// </summary>
        private static void DeleteEncryptedCredentialsFromRegistry()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(REGISTRY_KEY_PATH, true))
                {
                    key?.DeleteValue(CREDENTIALS_VALUE_NAME, false);
                }
                Logger?.Information("Deleted DPAPI credentials from HKLM (service context)");
            }
            catch (Exception ex)
            {
                Logger?.Warning(ex, "Failed to delete DPAPI credentials from HKLM");
            }
        }

        /// <summary>
        /// Loads encrypted credentials from registry and decrypts them using DPAPI
        /// </summary>
        /// <param name="key">The registry key containing the credentials</param>
        /// <returns>Tuple of (Username, Password)</returns>
        private static (string?, string?) LoadEncryptedCredentialsFromRegistry(RegistryKey? key)
        {
            try
            {
                string? encryptedBase64 = key?.GetValue(CREDENTIALS_VALUE_NAME) as string;
                if (string.IsNullOrEmpty(encryptedBase64))
                {
                    Logger?.Debug("No DPAPI credentials found in registry");
                    // Missing credentials yield empty strings, not null.
                    return (string.Empty, string.Empty);
                }

                byte[] encryptedBytes = Convert.FromBase64String(encryptedBase64);
                byte[] decryptedBytes = ProtectedData.Unprotect(encryptedBytes, null, DataProtectionScope.LocalMachine);
                string credentialsCombined = Encoding.UTF8.GetString(decryptedBytes);

                string[] parts = credentialsCombined.Split('\n');
                string username = parts.Length > 0 ? parts[0] : string.Empty;
                // Example: "user\nsecret" gives ("user", "secret"); text without a newline becomes
                // the username with an empty password.
                string password = parts.Length > 1 ? parts[1] : string.Empty;

                Logger?.Debug($"Loaded DPAPI credentials - Username={(string.IsNullOrEmpty(username) ? "[EMPTY]" : "[SET]")}, Password={(string.IsNullOrEmpty(password) ? "[EMPTY]" : "[SET]")}");
                return (username, password);
            }
            catch (CryptographicException ex)
            {
                // Data protected on another machine, or corrupted, fails here and is treated as no
                // credentials.
                Logger?.Warning(ex, "Failed to decrypt DPAPI credentials from registry");
                return (string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                // Covers errors such as invalid base64, again returning empty credentials.
                Logger?.Warning(ex, "Failed to load DPAPI credentials from registry");
                return (string.Empty, string.Empty);
            }
        }
    }
}
