namespace ProxyFramework.Helpers
{
    /// <summary>
    /// Centralized API endpoint URLs for the Connect Update Server.
    /// </summary>
    public static class ApiUris
    {
        public static string GetUpdateServerUri()
        {
            // MELDALIN_CONNECT_UPDATE_SERVER, when set, points at another update server (e.g. a stand-in on this machine).
            var uri = System.Environment.GetEnvironmentVariable("MELDALIN_CONNECT_UPDATE_SERVER");
            // Blank or whitespace-only values fall back to the built-in server; any set value is
            // trimmed before use.
            return string.IsNullOrWhiteSpace(uri) ? "https://connectupdate.vendor.example" : uri.Trim();
        }
    }
}
