namespace ProxyFramework.Models
{
    /// <summary>
    /// Comprehensive result of proxy configuration process
    /// </summary>
    public class ProxyConfigurationResult
    {
        /// <summary>
        /// Whether the initial connection test (direct or detected proxy) was successful
        /// </summary>
        public bool InitialConnectionSuccess { get; set; }
        
        /// <summary>
        /// Whether an existing stored proxy worked (when direct connection failed)
        /// </summary>
        public bool ExistingProxyConnectionSuccess { get; set; }
        
        /// <summary>
        /// Whether the final connection (after any user configuration) was successful
        /// </summary>
        public bool FinalConnectionSuccess { get; set; }
        
        /// <summary>
        /// Whether a proxy was ultimately required for successful connection
        /// </summary>
        public bool ProxyRequired { get; set; }
        
        /// <summary>
        /// The final proxy settings that resulted in successful connection (if any)
        /// </summary>
        public ProxySettings ProxySettings { get; set; }
        
        /// <summary>
        /// Whether the no connection dialog was shown to the user
        /// </summary>
        public bool NoConnectionDialogShown { get; set; }
        
        /// <summary>
        /// What the user chose in the no connection dialog
        /// </summary>
        public NoConnectionDialogResult NoConnectionResult { get; set; }
        
        /// <summary>
        /// Whether the proxy configuration dialog was shown to the user
        /// </summary>
        public bool ProxyDialogShown { get; set; }
        
        /// <summary>
        /// Whether the user made changes to proxy settings
        /// </summary>
        public bool ProxyConfigurationChanged { get; set; }
        
        /// <summary>
        /// URL that was used for connection testing
        /// </summary>
        public string TestUrl { get; set; } = string.Empty;
        
        /// <summary>
        /// Whether the user cancelled the entire connection process
        /// </summary>
        public bool UserCancelledProcess { get; set; }
        
        /// <summary>
        /// Whether the user selected "Don't Show Again"
        /// </summary>
        public bool DontShowAgainSelected { get; set; }
        
        /// <summary>
        /// ProxySettings starts as a non-null instance of type None, so readers need no null check
        /// even when no proxy was found.
        /// </summary>
        public ProxyConfigurationResult()
        {
            TestUrl = string.Empty;
            ProxySettings = new ProxySettings();
        }
        
        /// <summary>
        /// Get a summary of what happened during the connection process
        /// </summary>
        /// <returns>Human-readable summary string</returns>
        public string GetUserActionSummary()
        {
            // Checks run in priority order and the first match wins, so cancellation outranks
            // every success flag.
            if (UserCancelledProcess)
                return "User cancelled the connection process";
                
            if (!NoConnectionDialogShown && FinalConnectionSuccess)
                return "Connection successful without user intervention";
                
            // A successful Retry is reported here even if the proxy was also changed, because this
            // check comes before the configuration one.
            if (NoConnectionDialogShown && NoConnectionResult == NoConnectionDialogResult.Retry && FinalConnectionSuccess)
                return "User retried connection successfully";
                
            if (ProxyConfigurationChanged && FinalConnectionSuccess)
                return "User configured proxy settings and connection succeeded";
                
            // This check ignores FinalConnectionSuccess, so it can also describe a connection that
            // succeeded.
            if (ProxyDialogShown && !ProxyConfigurationChanged)
                return "User opened proxy settings but made no changes";
                
            return "Connection failed despite user intervention";
        }
        
        /// <summary>
        /// Gets a summary of the configuration result
        /// </summary>
        public string GetSummary()
        {
            var parts = new System.Collections.Generic.List<string>();
            
            // Exactly one outcome phrase is chosen, so parts is never empty. Example result:
            // "Connection successful after user configuration, No connection dialog: Retry, Proxy
            // configured".
            if (InitialConnectionSuccess)
                parts.Add("Direct connection successful");
            else if (ExistingProxyConnectionSuccess)
                parts.Add("Connection successful with existing proxy");
            else if (FinalConnectionSuccess)
                parts.Add("Connection successful after user configuration");
            else
                parts.Add("Connection failed");
            
            if (NoConnectionDialogShown)
                parts.Add($"No connection dialog: {NoConnectionResult}");
                
            if (ProxyDialogShown)
                parts.Add(ProxyConfigurationChanged ? "Proxy configured" : "Proxy dialog cancelled");
            
            return string.Join(", ", parts);
        }
    }
}
