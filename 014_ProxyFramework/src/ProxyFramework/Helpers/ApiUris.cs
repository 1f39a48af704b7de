namespace ProxyFramework.Helpers
{
    /// <summary>
    /// API URI definitions
    /// </summary>
    public static class ApiUris
    {
        /// <summary>
        /// Gets the update server URI
        /// </summary>
        public static string GetUpdateServerUri()
        {
            // Returned without a trailing slash, so callers add their own path separator.
            return "https://connectupdate.example";
        }
    }
}
