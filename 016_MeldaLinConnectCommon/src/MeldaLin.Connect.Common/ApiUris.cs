namespace MeldaLin.Connect.Common;

/// <summary>
/// Addresses of the product's cloud services. The update server is ProxyFramework's <c>ApiUris</c>;
/// the environment variable <c>MELDALIN_CONNECT_NOTIFICATION_SERVER</c>, when set, points the notification server
/// elsewhere (e.g. at a stand-in on this machine).
/// </summary>
public static class ApiUris
{
    private const string NotificationServerVariable = "MELDALIN_CONNECT_NOTIFICATION_SERVER";

    /// <summary>
    /// Gets the base address of the update server (apps-config, check-version and the update packages).
    /// </summary>
    public static string GetUpdateServerUri() => ProxyFramework.Helpers.ApiUris.GetUpdateServerUri();

    /// <summary>
    /// Gets the base address of the notification server (instrument warnings and the network mapper).
    /// </summary>
    public static string GetNotificationServerUri()
    {
        // Read on every call, so a change to the variable in this process takes effect on the next
        // call.
        var uri = Environment.GetEnvironmentVariable(NotificationServerVariable);
        // A blank or whitespace-only value counts as unset and gives the default. A set value has
        // surrounding spaces trimmed.
        return string.IsNullOrWhiteSpace(uri) ? "https://connectnotification.vendor.example" : uri.Trim();
    }
}
