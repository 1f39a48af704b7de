namespace MeldaLin.Connect.Common;

public static class AppLogUtils
{
    private const string LogFolderVariable = "MELDALIN_CONNECT_LOG";
    private const string LogFolderName = "logs";

    /// <summary>
    /// Gets the folder of the application logs (and of the status file): the environment variable
    /// MELDALIN_CONNECT_LOG when it is set, else the product's log folder.
    /// </summary>
    public static string GetLogDirectory() => CommonUtils.GetFolder(LogFolderVariable, LogFolderName);

    /// <summary>
    /// Gets whether <paramref name="file"/> is one of the application logs.
    /// </summary>
    public static bool IsAppLogs(string file) =>
        !string.IsNullOrEmpty(file)
        && Path.GetFullPath(file).StartsWith(CommonUtils.NormalizeFolder(GetLogDirectory()), StringComparison.OrdinalIgnoreCase);
}
