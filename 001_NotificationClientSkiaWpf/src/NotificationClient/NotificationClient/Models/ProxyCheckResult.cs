namespace NotificationClient.Services
{
    /// <summary>
    /// Represents the result of a proxy connectivity check with additional context
    /// </summary>
    public class ProxyCheckResult
    {
        /// <summary>
        /// Indicates whether the proxy dialog was shown to the user
        /// </summary>
        public bool DialogShown { get; set; }

        /// <summary>
        /// Indicates whether the user cancelled the dialog
        /// </summary>
        public bool UserCancelled { get; set; }

        /// <summary>
        /// Indicates whether the proxy configuration was changed by the user
        /// </summary>
        public bool ProxyConfigurationChanged { get; set; }

        /// <summary>
        /// Indicates whether connectivity was restored after proxy configuration change
        /// </summary>
        public bool ConnectivityRestoredAfterChange { get; set; }

        /// <summary>
        /// Contains error message if the operation failed
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
