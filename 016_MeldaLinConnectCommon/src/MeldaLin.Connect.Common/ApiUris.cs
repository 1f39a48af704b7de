namespace MeldaLin.Connect.Common;

/// <summary>
/// Addresses of the product's cloud services. The update server's default is the one of ProxyFramework's
/// <c>ApiUris</c>; the environment variables <c>MELDALIN_CONNECT_UPDATE_SERVER</c> and
/// <c>MELDALIN_CONNECT_NOTIFICATION_SERVER</c>, when set, point them elsewhere (e.g. at a stand-in on this machine).
/// </summary>
public static class ApiUris
{
    private const string UpdateServerVariable = "MELDALIN_CONNECT_UPDATE_SERVER";
    private const string NotificationServerVariable = "MELDALIN_CONNECT_NOTIFICATION_SERVER";

    /// <summary>
    /// Gets the base address of the update server (apps-config, check-version and the update packages).
    /// </summary>
    public static string GetUpdateServerUri() => GetUri(UpdateServerVariable, "https://connectupdate.oblerel.example");

    /// <summary>
    /// Gets the base address of the notification server (instrument warnings and the network mapper).
    /// </summary>
    public static string GetNotificationServerUri() => GetUri(NotificationServerVariable, "https://connectnotification.oblerel.example");

    private static string GetUri(string variable, string defaultUri)
    {
        var uri = Environment.GetEnvironmentVariable(variable);
        return string.IsNullOrWhiteSpace(uri) ? defaultUri : uri.Trim();
    }
}
