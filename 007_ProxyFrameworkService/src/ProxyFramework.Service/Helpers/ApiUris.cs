namespace ProxyFramework.Helpers
{
    /// <summary>
    /// Centralized API endpoint URLs for the Connect Update Server.
    /// </summary>
    public static class ApiUris
    {
        public static string GetUpdateServerUri()
        {
            return "https://connectupdate.oblerel.example";
        }
    }
}
