using ProxyFramework.Models;

namespace ProxyFramework.Models
{
    /// <summary>
    /// Contains results of proxy configuration and connection testing
    /// </summary>
    public class ProxyConfigurationResult
    {
        public bool InitialConnectionSuccess { get; set; }
        public bool ExistingProxyConnectionSuccess { get; set; }
        public bool FinalConnectionSuccess { get; set; }
        public bool ProxyRequired { get; set; }
        public ProxySettings ProxySettings { get; set; }
        public string TestUrl { get; set; } = string.Empty;

        /// <summary>
        /// Whether the No Connection dialog was shown to the user
        /// </summary>
        public bool NoConnectionDialogShown { get; set; }

        /// <summary>
        /// User's choice if No Connection dialog was shown
        /// </summary>
        public NoConnectionDialogResult NoConnectionResult { get; set; }

        /// <summary>
        /// Whether user actually opened and interacted with proxy settings dialog
        /// </summary>
        public bool ProxyDialogShown { get; set; }

        /// <summary>
        /// Whether user actually changed proxy settings in the dialog
        /// </summary>
        public bool ProxyConfigurationChanged { get; set; }

        /// <summary>
        /// Whether user cancelled the entire process
        /// </summary>
        public bool UserCancelledProcess { get; set; }

        /// <summary>
        /// Whether user selected "Don't show again" option
        /// </summary>
        public bool DontShowAgainSelected { get; set; }

        /// <summary>
        /// ProxySettings starts as a fresh default instance (type None), so readers never see null
        /// here.
        /// </summary>
        public ProxyConfigurationResult()
        {
            TestUrl = string.Empty;
            ProxySettings = new ProxySettings();
        }

        /// <summary>
        /// Determines what actually happened during the process
        /// </summary>
        public string GetUserActionSummary()
        {
            // Checks run in order and the first match wins; a cancel outranks everything, even a
            // final success.
            if (UserCancelledProcess)
                return "User cancelled the connection process";

            if (!NoConnectionDialogShown && FinalConnectionSuccess)
                return "Connection successful without user intervention";

            if (NoConnectionDialogShown && NoConnectionResult == NoConnectionDialogResult.Retry && FinalConnectionSuccess)
                return "User retried connection successfully";

            // Reached only after the two earlier success cases miss, for example when the dialog
            // was shown and the choice was not Retry.
            if (ProxyConfigurationChanged && FinalConnectionSuccess)
                return "User configured proxy settings and connection succeeded";

            if (ProxyDialogShown && !ProxyConfigurationChanged)
                return "User opened proxy settings but made no changes";

            // Catch-all for any run that was neither cancelled nor an unchanged proxy dialog,
            // including a failure where no dialog was shown.
            return "Connection failed despite user intervention";
        }

        public string GetSummary()
        {
            var messages = new System.Collections.Generic.List<string>();

            // Only the first true flag in this chain is reported. Example: Initial and Final both
            // true gives just "Direct connection successful".
            if (InitialConnectionSuccess)
                messages.Add("Direct connection successful");
            else if (ExistingProxyConnectionSuccess)
                messages.Add("Connection successful with existing proxy");
            else if (FinalConnectionSuccess)
                messages.Add("Connection successful after user configuration");
            else
                messages.Add("Connection failed");

            if (NoConnectionDialogShown)
                messages.Add($"No connection dialog: {NoConnectionResult}");

            if (ProxyDialogShown)
                messages.Add(ProxyConfigurationChanged ? "Proxy configured" : "Proxy dialog cancelled");

            // Example: "Connection failed, No connection dialog: Retry, Proxy dialog cancelled".
            return string.Join(", ", messages);
        }
    }
}
