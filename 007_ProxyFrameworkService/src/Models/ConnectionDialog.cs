namespace ProxyFramework.Models
{
    /// <summary>
    /// Represents the result of the no connection dialog
    /// </summary>
    public enum NoConnectionDialogResult
    {
        /// <summary>
        /// User chose to cancel
        /// </summary>
        Cancel,
        
        /// <summary>
        /// User chose to retry connection
        /// </summary>
        Retry,
        
        /// <summary>
        /// User chose to configure proxy
        /// </summary>
        ConfigureProxy
    }
}
