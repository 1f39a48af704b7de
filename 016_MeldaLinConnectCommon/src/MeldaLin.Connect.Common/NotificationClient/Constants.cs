namespace MeldaLin;

/// <summary>
/// Folder names of the product under the common application data folder.
/// </summary>
public static class Constants
{
    public const string MELDALIN = "Oblerel Dorvinia";
    public const string ConnectAgent = "Connect";
    public const string CacheFolder = "config";
}
