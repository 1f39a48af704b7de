/*
 * Reads the values of each configured registry key, turns each key into a JSON object string, and
 * bundles them into one JSON map from item name to that string. CollectAsync builds that combined
 * string. WriteToFile and WriteToReporter each parse it back with JsonToObject and walk
 * Configuration.Paths again, so they act only on items whose name appears in the map. File output
 * is one sanitized "<name>.json" per item, optionally placed under dataFolder. Reporting goes
 * through the provider's reporter only when it implements IRegistryReporter.
 */
using MeldaLin.Connect.Collectors.Common;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Runtime.Versioning;
using System.Text;
using System.Threading.Tasks;

namespace MeldaLin.Connect.Collectors.Registries;

[SupportedOSPlatform("windows")]
public class RegistryCollector : TimedCollector<RegistryCollectorConfiguration>
{
    public RegistryCollector(ILogger<RegistryCollector> logger, IServiceProvider serviceProvider, ICollectorFileService collectorFileService, IInfoReporterProvider reporterProvider)
        : base(logger, serviceProvider, collectorFileService, reporterProvider)
    {
    }

    /// <summary>
    /// Skips items with a blank path or a key that cannot be opened, and drops keys with no
    /// readable values. Example: item A at "HKEY_LOCAL_MACHINE\SOFTWARE\X" holding Ver="1" yields
    /// the map {"A":"{\"Ver\":\"1\"}"}.
    /// </summary>
    protected override async Task<string> CollectAsync()
    {
        var results = new Dictionary<string, string>();

        foreach (var item in Configuration.Paths)
        {
            if (string.IsNullOrWhiteSpace(item.Path))
            {
                logger.LogWarning("Registry path is null or empty for item: {ItemName}", item.Name);
                continue;
            }

            var registryKey = GetRegistryKeyFromPath(item.Path);
            if (registryKey == null)
            {
                logger.LogWarning("Registry key not found for path: {ItemPath}", item.Path);
                continue;
            }

            var data = SerializeRegistryKey(registryKey);
            if (!string.IsNullOrEmpty(data))
            {
                // Items sharing a name overwrite each other, so the last one in the list wins.
                results[item.Name] = data;
            }
        }

        return await Task.Run(() => ToJson(results));
    }

    /// <summary>
    /// Only the local machine and current user hives are recognised. The path must begin with the
    /// hive's full name and a backslash, case-sensitively, or null is returned.
    /// </summary>
    private RegistryKey? GetRegistryKeyFromPath(string path)
    {
        RegistryHive? hive;
        if (path.StartsWith(Registry.LocalMachine.Name + "\\"))
        {
            hive = RegistryHive.LocalMachine;
        }
        else if (path.StartsWith(Registry.CurrentUser.Name + "\\"))
        {
            hive = RegistryHive.CurrentUser;
        }
        else
        {
            return null;
        }

        // Strips the hive segment, e.g. "HKEY_CURRENT_USER\Software\App" becomes "Software\App".
        var subPath = path[(path.IndexOf('\\') + 1)..];
        if (!Environment.Is64BitOperatingSystem)
        {
            return RegistryKey.OpenBaseKey(hive.Value, RegistryView.Default)?.OpenSubKey(subPath);
        }

        // On a 64-bit OS the 64-bit view is tried first, then the 32-bit view, so keys that exist
        // only in either view are still found.
        var openKey = RegistryKey.OpenBaseKey(hive.Value, RegistryView.Registry64)?.OpenSubKey(subPath);
        if (openKey == null && RegistryKey.OpenBaseKey(hive.Value, RegistryView.Registry32) is { } keyView)
        {
            openKey = keyView.OpenSubKey(subPath);
        }

        return openKey;
    }

    /// <summary>
    /// Keeps each value name whose value reads non-null, including the unnamed default value when
    /// it is set. Returns an empty string when nothing remains, which makes CollectAsync omit the
    /// item.
    /// </summary>
    private string SerializeRegistryKey(RegistryKey key)
    {
        var keyHive = key.GetValueNames()
                         .Where(name => key.GetValue(name) != null)
                         .ToDictionary(name => name, name => key.GetValue(name));

        // The key is closed here after its values are read, so callers must not use it afterwards.
        key.Close();

        if (keyHive.Count <= 0)
        {
            return string.Empty;
        }

        return ToJson(keyHive);
    }

    /// <summary>
    /// A serializer is built per call for the object's runtime type. Simple dictionary format
    /// writes maps as JSON objects, and string[] is registered so multi-string registry values held
    /// as object can be serialized.
    /// </summary>
    private static string ToJson(object obj)
    {
        using var m = new MemoryStream();
        var jsonSerializer = new DataContractJsonSerializer(obj.GetType(), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true, KnownTypes = new[] { typeof(string[]) } });
        jsonSerializer.WriteObject(m, obj);
        return Encoding.Default.GetString(m.ToArray());
    }

    /// <summary>
    /// Reads only the outer name-to-string map. Each value stays as that key's JSON text, using the
    /// same Encoding.Default as ToJson.
    /// </summary>
    private static Dictionary<string, string>? JsonToObject(string jsonString)
    {
        using var m = new MemoryStream(Encoding.Default.GetBytes(jsonString));
        var deserializer = new DataContractJsonSerializer(typeof(Dictionary<string, string>), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });
        return (Dictionary<string, string>)deserializer.ReadObject(m);
    }

    /// <summary>
    /// Configured items missing from the map are warned about and skipped. A failed write is
    /// logged, and the loop carries on with the next item.
    /// </summary>
    protected override async void WriteToFile(string collectInfo)
    {
        if (string.IsNullOrWhiteSpace(collectInfo))
        {
            logger.LogError("Failed to write files, collectInfo is null or empty.");
            return;
        }

        var results = JsonToObject(collectInfo);
        foreach (var item in Configuration.Paths)
        {
            if (!results.TryGetValue(item.Name, out var result))
            {
                LogWarningForItem(item.Name);
                continue;
            }

            var fileLocation = GetFileLocation(item.Name);

            // Without a dataFolder the sanitized name is used as a relative path.
            if (!string.IsNullOrWhiteSpace(dataFolder))
            {
                EnsureFolder(dataFolder);
                fileLocation = Path.Combine(dataFolder, fileLocation);
            }

            try
            {
                await File.WriteAllTextAsync(fileLocation, result ?? string.Empty, default);
                logger.LogInformation("Successfully wrote registry data to file: {FileLocation}", fileLocation);
            }
            catch (Exception ex)
            {
                logger.LogError("Error writing to file: {FileLocation}. Exception: {Exception}", fileLocation, ex.Message);
            }
        }
    }

    private void LogWarningForItem(string itemName)
    {
        logger.LogWarning("No collected data found for registry item: {ItemName}", itemName);
    }

    /// <summary>
    /// Every character invalid in file names is replaced with "_", e.g. "My:Key" becomes
    /// "My_Key.json" on Windows.
    /// </summary>
    private string GetFileLocation(string name)
    {
        var fileName = $"{name}.json";
        return Path.GetInvalidFileNameChars().Aggregate(fileName, (current, c) => current.Replace(c.ToString(), "_"));
    }

    protected override void WriteToReporter(string collectInfo)
    {
        if (string.IsNullOrWhiteSpace(collectInfo))
        {
            logger.LogError("Cannot write to reporter. The collectInfo is null or empty.");
            return;
        }

        var results = JsonToObject(collectInfo);
        foreach (var item in Configuration.Paths)
        {
            // The reporter is checked for each item, so an unusable reporter produces one warning
            // per item.
            if (ReporterProvider?.Reporter is not IRegistryReporter reporter)
            {
                logger.LogWarning("Skipping reporting for registry item '{ItemName}' due to null reporter.", item.Name);
                continue;
            }

            if (!results.TryGetValue(item.Name, out var result))
            {
                LogWarningForItem(item.Name);
                continue;
            }

            try
            {
                // Passes the configured path and the key's JSON text unchanged.
                reporter.ReportValues(item.Name, item.Path, result);
                logger.LogInformation("Successfully reported values for registry item: {ItemName}", item.Name);
            }
            catch (Exception ex)
            {
                logger.LogError("Error reporting values for registry item '{ItemName}'. Exception: {Exception}", item.Name, ex.Message);
                continue;
            }
        }
    }

    public override void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
    }
}
