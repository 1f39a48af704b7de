using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace MeldaLin.Connect.Common;

public static class CommonUtils
{
    private const string CompanyName = "Oblerel Dorvinia";
    private const string ProductName = "Connect";
    private const string ConfigFolderName = "config";
    private const string TransferFolderName = "transfer";
    private const string ConfigFolderVariable = "MELDALIN_CONNECT_CONFIG";
    private const string InstrumentConfigFileName = "instrument.json";

    private static string s_instrumentConfigFileFullPath;

    /// <summary>
    /// Gets the product's folder under the common application data folder.
    /// </summary>
    public static string ApplicationData =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CompanyName, ProductName);

    /// <summary>
    /// Gets the instrument configuration file that <see cref="GetInstrumentConfigFileFullPath"/> found last.
    /// </summary>
    internal static string InstrumentConfigFileFullPath => s_instrumentConfigFileFullPath;

    /// <summary>
    /// Makes sure the application configuration folder exists, and publishes it in the environment
    /// variable <paramref name="environmentVariable"/>, so that settings can refer to it.
    /// </summary>
    public static string PublishAppConfigFolder(string environmentVariable) => PublishFolder(environmentVariable, ConfigFolderName);

    /// <summary>
    /// Makes sure the transfer folder (the folder whose files are uploaded) exists, and publishes it in the
    /// environment variable <paramref name="environmentVariable"/>, so that settings can refer to it.
    /// </summary>
    public static string PublishTransferFolder(string environmentVariable) => PublishFolder(environmentVariable, TransferFolderName);

    /// <summary>
    /// Gets the full path of the instrument configuration file: the setting <c>InstrumentConfigFile</c>,
    /// else <c>instrument.json</c>, relative to the application configuration folder.
    /// </summary>
    public static string GetInstrumentConfigFileFullPath(IConfiguration configuration)
    {
        var file = ExpandVariables(configuration.GetValue("InstrumentConfigFile", InstrumentConfigFileName));
        s_instrumentConfigFileFullPath = Path.GetFullPath(file, GetFolder(ConfigFolderVariable, ConfigFolderName));
        return s_instrumentConfigFileFullPath;
    }

    /// <summary>
    /// Writes the application, its version and its environment to the log.
    /// </summary>
    public static void LogApplicationEnvironment(this ILogger logger, IHostEnvironment environment, IConfiguration configuration)
    {
        var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
        logger.LogInformation(
            "{Application} {Version} ({Environment}) on {OS} {Architecture}, {Runtime}, process {ProcessId}, content root {ContentRoot}, configuration {ConfigFolder}",
            environment.ApplicationName,
            assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? assembly.GetName().Version?.ToString(),
            environment.EnvironmentName,
            RuntimeInformation.OSDescription,
            RuntimeInformation.OSArchitecture,
            RuntimeInformation.FrameworkDescription,
            Environment.ProcessId,
            environment.ContentRootPath,
            Environment.GetEnvironmentVariable(ConfigFolderVariable));
    }

    /// <summary>
    /// Returns the full path of <paramref name="folder"/>, ending with a directory separator.
    /// </summary>
    public static string NormalizeFolder(string folder)
    {
        var fullPath = Path.GetFullPath(folder);
        return Path.EndsInDirectorySeparator(fullPath) ? fullPath : fullPath + Path.DirectorySeparatorChar;
    }

    /// <summary>
    /// Replaces each %NAME% in <paramref name="value"/> with the environment variable's value;
    /// with <paramref name="escapeForRegex"/>, the inserted values are escaped for a regular expression.
    /// </summary>
    public static string ExpandVariables(this string value, bool escapeForRegex = false)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }

        return Regex.Replace(value, "%([^%]+)%", match =>
        {
            var variable = Environment.GetEnvironmentVariable(match.Groups[1].Value);
            return variable == null ? match.Value : escapeForRegex ? Regex.Escape(variable) : variable;
        });
    }

    /// <summary>
    /// Returns the SHA-256 hash, in hexadecimal, of what remains of <paramref name="stream"/>.
    /// </summary>
    public static string HashStream(Stream stream)
    {
        using var sha = SHA256.Create();
        return Convert.ToHexString(sha.ComputeHash(stream));
    }

    /// <summary>
    /// Returns the SHA-256 hash, in hexadecimal, of the file.
    /// </summary>
    public static string HashFile(string file)
    {
        using var stream = File.OpenRead(file);
        return HashStream(stream);
    }

    /// <summary>
    /// Gets whether the settings name a network setting file (<c>OblerelConnect:NetworkSettingFile</c>) to report.
    /// </summary>
    public static bool IsNetworkSettingRequested(this IConfiguration configuration) =>
        !string.IsNullOrEmpty(configuration.GetNetworkSettingFileFullPath());

    /// <summary>
    /// Gets the full path of the network setting file that is reported.
    /// </summary>
    public static string GetNetworkSettingFileFullPath(this IConfiguration configuration) =>
        ExpandVariables(configuration.GetValue("OblerelConnect:NetworkSettingFile", string.Empty));

    /// <summary>
    /// Gets whether the settings name a software version file (<c>OblerelConnect:SoftwareVersionFile</c>) to report.
    /// </summary>
    public static bool IsSoftwareVersionRequested(this IConfiguration configuration) =>
        !string.IsNullOrEmpty(configuration.GetSoftwareVersionFileFullPath());

    /// <summary>
    /// Gets the full path of the software version file that is reported.
    /// </summary>
    public static string GetSoftwareVersionFileFullPath(this IConfiguration configuration) =>
        ExpandVariables(configuration.GetValue("OblerelConnect:SoftwareVersionFile", string.Empty));

    /// <summary>
    /// Gets the folder that the environment variable names, else the product's folder <paramref name="defaultFolderName"/>.
    /// </summary>
    internal static string GetFolder(string environmentVariable, string defaultFolderName)
    {
        var folder = Environment.GetEnvironmentVariable(environmentVariable);
        return string.IsNullOrEmpty(folder) ? Path.Combine(ApplicationData, defaultFolderName) : folder;
    }

    private static string PublishFolder(string environmentVariable, string defaultFolderName)
    {
        var folder = NormalizeFolder(GetFolder(environmentVariable, defaultFolderName));
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable(environmentVariable, folder);
        return folder;
    }
}
