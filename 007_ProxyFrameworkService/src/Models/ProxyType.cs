namespace ProxyFramework.Models
{
    /// <summary>
    /// Supported proxy configuration types
    /// </summary>
    public enum ProxyType
    {
        /// <summary>
        /// No proxy - direct connection
        /// </summary>
        None,

        /// <summary>
        /// Automatically detect proxy settings
        /// </summary>
        AutoDetect,

        /// <summary>
        /// Manually configured proxy settings
        /// </summary>
        Manual
    }
}
